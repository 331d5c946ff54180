namespace ZenreRo
{
    partial class MPNDetails
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            Tools.ActionSQlList actionSQlList1 = new Tools.ActionSQlList();
            this.m_lbTitleMPN = new System.Windows.Forms.Label();
            this.m_lbTitle = new System.Windows.Forms.Label();
            this.m_PanelInfo = new System.Windows.Forms.Panel();
            this.m_lbPurchQualStatus = new System.Windows.Forms.Label();
            this.m_lbPurchQualStatusState = new System.Windows.Forms.Label();
            this.m_lbMPN = new System.Windows.Forms.Label();
            this.m_lbMPNState = new System.Windows.Forms.Label();
            this.m_lbManufacturerState = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_lbManufacturer = new System.Windows.Forms.Label();
            this.m_CasePicture = new System.Windows.Forms.PictureBox();
            this.m_PanelBtnTools = new System.Windows.Forms.Panel();
            this.m_PanelBtnBottom = new System.Windows.Forms.Panel();
            this.m_SqlListMPN = new GUI.SmartSqlList();
            this.m_lbWorkflowStatus = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_PanelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CasePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lbTitleMPN
            // 
            this.m_lbTitleMPN.AutoSize = true;
            this.m_lbTitleMPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            this.m_lbTitleMPN.ForeColor = System.Drawing.Color.FromArgb(255, 192, 128);
            this.m_lbTitleMPN.Location = new System.Drawing.Point(505, 15);
            this.m_lbTitleMPN.Name = "m_lbTitleMPN";
            this.m_lbTitleMPN.Size = new System.Drawing.Size(141, 25);
            this.m_lbTitleMPN.TabIndex = 5;
            this.m_lbTitleMPN.Text = "Not initialized";
            // 
            // m_lbTitle
            // 
            this.m_lbTitle.AutoSize = true;
            this.m_lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.3F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);
            this.m_lbTitle.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.m_lbTitle.Location = new System.Drawing.Point(402, 9);
            this.m_lbTitle.Name = "m_lbTitle";
            this.m_lbTitle.Size = new System.Drawing.Size(96, 32);
            this.m_lbTitle.TabIndex = 4;
            this.m_lbTitle.Text = "MPN :";
            // 
            // m_PanelInfo
            // 
            this.m_PanelInfo.Controls.Add(this.label2);
            this.m_PanelInfo.Controls.Add(this.m_lbPurchQualStatus);
            this.m_PanelInfo.Controls.Add(this.m_lbWorkflowStatus);
            this.m_PanelInfo.Controls.Add(this.m_lbPurchQualStatusState);
            this.m_PanelInfo.Controls.Add(this.m_lbMPN);
            this.m_PanelInfo.Controls.Add(this.m_lbMPNState);
            this.m_PanelInfo.Controls.Add(this.m_lbManufacturerState);
            this.m_PanelInfo.Controls.Add(this.label3);
            this.m_PanelInfo.Controls.Add(this.m_lbManufacturer);
            this.m_PanelInfo.Location = new System.Drawing.Point(2, 108);
            this.m_PanelInfo.Name = "m_PanelInfo";
            this.m_PanelInfo.Size = new System.Drawing.Size(409, 105);
            this.m_PanelInfo.TabIndex = 6;
            // 
            // m_lbPurchQualStatus
            // 
            this.m_lbPurchQualStatus.AutoSize = true;
            this.m_lbPurchQualStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.m_lbPurchQualStatus.Location = new System.Drawing.Point(3, 47);
            this.m_lbPurchQualStatus.Name = "m_lbPurchQualStatus";
            this.m_lbPurchQualStatus.Size = new System.Drawing.Size(186, 13);
            this.m_lbPurchQualStatus.TabIndex = 9;
            this.m_lbPurchQualStatus.Text = "Purchasing and Quality Status :";
            // 
            // m_lbPurchQualStatusState
            // 
            this.m_lbPurchQualStatusState.AutoSize = true;
            this.m_lbPurchQualStatusState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.m_lbPurchQualStatusState.Location = new System.Drawing.Point(195, 48);
            this.m_lbPurchQualStatusState.Name = "m_lbPurchQualStatusState";
            this.m_lbPurchQualStatusState.Size = new System.Drawing.Size(84, 13);
            this.m_lbPurchQualStatusState.TabIndex = 8;
            this.m_lbPurchQualStatusState.Text = "Not initialized";
            // 
            // m_lbMPN
            // 
            this.m_lbMPN.AutoSize = true;
            this.m_lbMPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.m_lbMPN.Location = new System.Drawing.Point(25, 30);
            this.m_lbMPN.Name = "m_lbMPN";
            this.m_lbMPN.Size = new System.Drawing.Size(164, 13);
            this.m_lbMPN.TabIndex = 7;
            this.m_lbMPN.Text = "Manufacturer Part Number :";
            // 
            // m_lbMPNState
            // 
            this.m_lbMPNState.AutoSize = true;
            this.m_lbMPNState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.m_lbMPNState.Location = new System.Drawing.Point(195, 31);
            this.m_lbMPNState.Name = "m_lbMPNState";
            this.m_lbMPNState.Size = new System.Drawing.Size(84, 13);
            this.m_lbMPNState.TabIndex = 6;
            this.m_lbMPNState.Text = "Not initialized";
            // 
            // m_lbManufacturerState
            // 
            this.m_lbManufacturerState.AutoSize = true;
            this.m_lbManufacturerState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.m_lbManufacturerState.Location = new System.Drawing.Point(195, 14);
            this.m_lbManufacturerState.Name = "m_lbManufacturerState";
            this.m_lbManufacturerState.Size = new System.Drawing.Size(84, 13);
            this.m_lbManufacturerState.TabIndex = 5;
            this.m_lbManufacturerState.Text = "Not initialized";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(-296, -10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "label1";
            // 
            // m_lbManufacturer
            // 
            this.m_lbManufacturer.AutoSize = true;
            this.m_lbManufacturer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.m_lbManufacturer.Location = new System.Drawing.Point(99, 13);
            this.m_lbManufacturer.Name = "m_lbManufacturer";
            this.m_lbManufacturer.Size = new System.Drawing.Size(90, 13);
            this.m_lbManufacturer.TabIndex = 5;
            this.m_lbManufacturer.Text = "Manufacturer :";
            // 
            // m_CasePicture
            // 
            this.m_CasePicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_CasePicture.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_CasePicture.ErrorImage = global::ZenreRo.Properties.Resources.ErrorImage;
            this.m_CasePicture.Location = new System.Drawing.Point(893, 7);
            this.m_CasePicture.Name = "m_CasePicture";
            this.m_CasePicture.Size = new System.Drawing.Size(100, 100);
            this.m_CasePicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_CasePicture.TabIndex = 10;
            this.m_CasePicture.TabStop = false;
            // 
            // m_PanelBtnTools
            // 
            this.m_PanelBtnTools.Location = new System.Drawing.Point(792, 113);
            this.m_PanelBtnTools.Name = "m_PanelBtnTools";
            this.m_PanelBtnTools.Size = new System.Drawing.Size(200, 100);
            this.m_PanelBtnTools.TabIndex = 11;
            // 
            // m_PanelBtnBottom
            // 
            this.m_PanelBtnBottom.Location = new System.Drawing.Point(18, 462);
            this.m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            this.m_PanelBtnBottom.Size = new System.Drawing.Size(974, 54);
            this.m_PanelBtnBottom.TabIndex = 13;
            // 
            // m_SqlListMPN
            // 
            this.m_SqlListMPN.ActionOnList = actionSQlList1;
            this.m_SqlListMPN.ConnectedDataBase = null;
            this.m_SqlListMPN.Desc = "Total";
            this.m_SqlListMPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.m_SqlListMPN.Location = new System.Drawing.Point(18, 220);
            this.m_SqlListMPN.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListMPN.Name = "m_SqlListMPN";
            this.m_SqlListMPN.Params = null;
            this.m_SqlListMPN.RowSelection = true;
            this.m_SqlListMPN.Size = new System.Drawing.Size(974, 235);
            this.m_SqlListMPN.TabIndex = 14;
            // 
            // m_lbWorkflowStatus
            // 
            this.m_lbWorkflowStatus.AutoSize = true;
            this.m_lbWorkflowStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.m_lbWorkflowStatus.Location = new System.Drawing.Point(195, 65);
            this.m_lbWorkflowStatus.Name = "m_lbWorkflowStatus";
            this.m_lbWorkflowStatus.Size = new System.Drawing.Size(84, 13);
            this.m_lbWorkflowStatus.TabIndex = 8;
            this.m_lbWorkflowStatus.Text = "Not initialized";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.Location = new System.Drawing.Point(81, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(108, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Workflow Status :";
            // 
            // MPNDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1017, 528);
            this.Controls.Add(this.m_SqlListMPN);
            this.Controls.Add(this.m_PanelBtnBottom);
            this.Controls.Add(this.m_PanelBtnTools);
            this.Controls.Add(this.m_CasePicture);
            this.Controls.Add(this.m_PanelInfo);
            this.Controls.Add(this.m_lbTitleMPN);
            this.Controls.Add(this.m_lbTitle);
            this.Name = "MPNDetails";
            this.Text = "MPNDetails";
            this.m_PanelInfo.ResumeLayout(false);
            this.m_PanelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CasePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_lbTitleMPN;
        private System.Windows.Forms.Label m_lbTitle;
        private System.Windows.Forms.Panel m_PanelInfo;
        private System.Windows.Forms.Label m_lbPurchQualStatus;
        private System.Windows.Forms.Label m_lbPurchQualStatusState;
        private System.Windows.Forms.Label m_lbMPN;
        private System.Windows.Forms.Label m_lbMPNState;
        private System.Windows.Forms.Label m_lbManufacturerState;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label m_lbManufacturer;
        private System.Windows.Forms.PictureBox m_CasePicture;
        private System.Windows.Forms.Panel m_PanelBtnTools;
        private System.Windows.Forms.Panel m_PanelBtnBottom;
        public GUI.SmartSqlList m_SqlListMPN;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label m_lbWorkflowStatus;
    }
}
