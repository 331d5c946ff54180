namespace GUI
{
    partial class SmartTextBox
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox m_TBCond;
        private System.Windows.Forms.Label m_lbField;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_TBCond = new System.Windows.Forms.TextBox();
            this.m_lbField = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_TBCond
            // 
            this.m_TBCond.AllowDrop = true;
            this.m_TBCond.Location = new System.Drawing.Point(52, 3);
            this.m_TBCond.Name = "m_TBCond";
            this.m_TBCond.Size = new System.Drawing.Size(100, 20);
            this.m_TBCond.TabIndex = 0;
            // 
            // m_lbField
            // 
            this.m_lbField.AutoSize = true;
            this.m_lbField.Location = new System.Drawing.Point(3, 6);
            this.m_lbField.Name = "m_lbField";
            this.m_lbField.Size = new System.Drawing.Size(29, 13);
            this.m_lbField.TabIndex = 1;
            this.m_lbField.Text = "Field";
            // 
            // SmartTextBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_lbField);
            this.Controls.Add(this.m_TBCond);
            this.Name = "SmartTextBox";
            this.Size = new System.Drawing.Size(175, 32);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
