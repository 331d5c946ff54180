namespace GUI
{
    partial class SmartSqlList
    {
        private System.ComponentModel.IContainer components = null;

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
            this.m_lbTotal = new System.Windows.Forms.Label();
            this.m_lbDesSearch = new System.Windows.Forms.Label();
            this.m_lbSearchRes = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lbTotal
            // 
            this.m_lbTotal.AutoSize = true;
            this.m_lbTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTotal.Location = new System.Drawing.Point(3, 0);
            this.m_lbTotal.Name = "m_lbTotal";
            this.m_lbTotal.Size = new System.Drawing.Size(36, 13);
            this.m_lbTotal.TabIndex = 1;
            this.m_lbTotal.Text = "Total";
            // 
            // m_lbDesSearch
            // 
            this.m_lbDesSearch.AutoSize = true;
            this.m_lbDesSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbDesSearch.Location = new System.Drawing.Point(152, 0);
            this.m_lbDesSearch.Name = "m_lbDesSearch";
            this.m_lbDesSearch.Size = new System.Drawing.Size(96, 13);
            this.m_lbDesSearch.TabIndex = 2;
            this.m_lbDesSearch.Text = "Search results :";
            // 
            // m_lbSearchRes
            // 
            this.m_lbSearchRes.AutoSize = true;
            this.m_lbSearchRes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbSearchRes.ForeColor = System.Drawing.Color.Red;
            this.m_lbSearchRes.Location = new System.Drawing.Point(254, 0);
            this.m_lbSearchRes.Name = "m_lbSearchRes";
            this.m_lbSearchRes.Size = new System.Drawing.Size(42, 13);
            this.m_lbSearchRes.TabIndex = 3;
            this.m_lbSearchRes.Text = "10000";
            // 
            // SmartSqlList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_lbSearchRes);
            this.Controls.Add(this.m_lbDesSearch);
            this.Controls.Add(this.m_lbTotal);
            this.Name = "SmartSqlList";
            this.Size = new System.Drawing.Size(600, 300);
            this.Controls.SetChildIndex(this.m_lbTotal, 0);
            this.Controls.SetChildIndex(this.m_lbDesSearch, 0);
            this.Controls.SetChildIndex(this.m_lbSearchRes, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
