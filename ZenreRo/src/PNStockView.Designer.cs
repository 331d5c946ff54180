using System.Drawing;
using System.Windows.Forms;

namespace ZenreRo
{
    partial class PNStockView: Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label m_lbTitlePN;
        private Label m_lbTitle;
        private Label m_lbListSum;
        private Label m_lbListSumState;
        private Label m_lbStockRec;
        private Label m_lbStock;
        private Label m_lbStockInPrepRec;
        private Label m_lbStockInPrep;
        private Label m_lbStockPotRetRec;
        private Label m_lbStockPotRet;
        private RadioButton m_OptStock;
        private Panel m_PanelOpt;
        private RadioButton m_OptPotRet;
        private RadioButton m_OptInPrep;
        private GUI.SqlList m_SqlList;
        private Panel m_PanelInfoStock;
        private Label m_lbListSumRec;
        private Label m_lbTuto;
        private Panel m_PanelBtn;
        private PictureBox m_CasePicture;
        private Panel m_PanelBtnBotPicture;
        private GUI.InfoCase m_InfoCase;
        private RadioButton m_OptOnOrder;
        private Label m_lbOnOrder;
        private Label m_lbStockOnOrderRec;
        private CheckBox m_CheckBoxReserved;
        private Label m_lbListSumPotReturn;
        private Label m_lbListSumInPrep;
        private Label m_lbListSumOnOrder;
        private Label m_lbListSumStock;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Tools.ActionSQlList actionSQlList1 = new Tools.ActionSQlList();
            this.m_lbTitlePN = new System.Windows.Forms.Label();
            this.m_lbTitle = new System.Windows.Forms.Label();
            this.m_lbListSum = new System.Windows.Forms.Label();
            this.m_lbListSumState = new System.Windows.Forms.Label();
            this.m_lbStockRec = new System.Windows.Forms.Label();
            this.m_lbStock = new System.Windows.Forms.Label();
            this.m_lbStockInPrepRec = new System.Windows.Forms.Label();
            this.m_lbStockInPrep = new System.Windows.Forms.Label();
            this.m_lbStockPotRetRec = new System.Windows.Forms.Label();
            this.m_lbStockPotRet = new System.Windows.Forms.Label();
            this.m_OptStock = new System.Windows.Forms.RadioButton();
            this.m_PanelOpt = new System.Windows.Forms.Panel();
            this.m_OptOnOrder = new System.Windows.Forms.RadioButton();
            this.m_OptPotRet = new System.Windows.Forms.RadioButton();
            this.m_OptInPrep = new System.Windows.Forms.RadioButton();
            this.m_PanelInfoStock = new System.Windows.Forms.Panel();
            this.m_lbOnOrder = new System.Windows.Forms.Label();
            this.m_lbStockOnOrderRec = new System.Windows.Forms.Label();
            this.m_lbListSumRec = new System.Windows.Forms.Label();
            this.m_lbListSumPotReturn = new System.Windows.Forms.Label();
            this.m_lbListSumInPrep = new System.Windows.Forms.Label();
            this.m_lbListSumOnOrder = new System.Windows.Forms.Label();
            this.m_lbListSumStock = new System.Windows.Forms.Label();
            this.m_SqlList = new GUI.SqlList();
            this.m_lbTuto = new System.Windows.Forms.Label();
            this.m_PanelBtn = new System.Windows.Forms.Panel();
            this.m_CasePicture = new System.Windows.Forms.PictureBox();
            this.m_PanelBtnBotPicture = new System.Windows.Forms.Panel();
            this.m_InfoCase = new GUI.InfoCase();
            this.m_CheckBoxReserved = new System.Windows.Forms.CheckBox();
            this.m_PanelOpt.SuspendLayout();
            this.m_PanelInfoStock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CasePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lbTitlePN
            // 
            this.m_lbTitlePN.AutoSize = true;
            this.m_lbTitlePN.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitlePN.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.m_lbTitlePN.Location = new System.Drawing.Point(362, 15);
            this.m_lbTitlePN.Name = "m_lbTitlePN";
            this.m_lbTitlePN.Size = new System.Drawing.Size(141, 25);
            this.m_lbTitlePN.TabIndex = 5;
            this.m_lbTitlePN.Text = "Not initialized";
            // 
            // m_lbTitle
            // 
            this.m_lbTitle.AutoSize = true;
            this.m_lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.3F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.m_lbTitle.Location = new System.Drawing.Point(173, 9);
            this.m_lbTitle.Name = "m_lbTitle";
            this.m_lbTitle.Size = new System.Drawing.Size(183, 32);
            this.m_lbTitle.TabIndex = 4;
            this.m_lbTitle.Text = "STOCK PN :";
            // 
            // m_lbListSum
            // 
            this.m_lbListSum.AutoSize = true;
            this.m_lbListSum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbListSum.Location = new System.Drawing.Point(3, 12);
            this.m_lbListSum.Name = "m_lbListSum";
            this.m_lbListSum.Size = new System.Drawing.Size(61, 13);
            this.m_lbListSum.TabIndex = 12;
            this.m_lbListSum.Text = "List sum :";
            // 
            // m_lbListSumState
            // 
            this.m_lbListSumState.AutoSize = true;
            this.m_lbListSumState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbListSumState.Location = new System.Drawing.Point(67, 12);
            this.m_lbListSumState.Name = "m_lbListSumState";
            this.m_lbListSumState.Size = new System.Drawing.Size(84, 13);
            this.m_lbListSumState.TabIndex = 13;
            this.m_lbListSumState.Text = "Not initialized";
            // 
            // m_lbStockRec
            // 
            this.m_lbStockRec.AutoSize = true;
            this.m_lbStockRec.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_lbStockRec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStockRec.Location = new System.Drawing.Point(150, 36);
            this.m_lbStockRec.Name = "m_lbStockRec";
            this.m_lbStockRec.Size = new System.Drawing.Size(86, 15);
            this.m_lbStockRec.TabIndex = 15;
            this.m_lbStockRec.Text = "Not initialized";
            // 
            // m_lbStock
            // 
            this.m_lbStock.AutoSize = true;
            this.m_lbStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStock.Location = new System.Drawing.Point(3, 37);
            this.m_lbStock.Name = "m_lbStock";
            this.m_lbStock.Size = new System.Drawing.Size(48, 13);
            this.m_lbStock.TabIndex = 14;
            this.m_lbStock.Text = "Stock :";
            // 
            // m_lbStockInPrepRec
            // 
            this.m_lbStockInPrepRec.AutoSize = true;
            this.m_lbStockInPrepRec.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_lbStockInPrepRec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStockInPrepRec.Location = new System.Drawing.Point(150, 59);
            this.m_lbStockInPrepRec.Name = "m_lbStockInPrepRec";
            this.m_lbStockInPrepRec.Size = new System.Drawing.Size(86, 15);
            this.m_lbStockInPrepRec.TabIndex = 17;
            this.m_lbStockInPrepRec.Text = "Not initialized";
            // 
            // m_lbStockInPrep
            // 
            this.m_lbStockInPrep.AutoSize = true;
            this.m_lbStockInPrep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStockInPrep.Location = new System.Drawing.Point(3, 59);
            this.m_lbStockInPrep.Name = "m_lbStockInPrep";
            this.m_lbStockInPrep.Size = new System.Drawing.Size(59, 13);
            this.m_lbStockInPrep.TabIndex = 16;
            this.m_lbStockInPrep.Text = "In prep. :";
            // 
            // m_lbStockPotRetRec
            // 
            this.m_lbStockPotRetRec.AutoSize = true;
            this.m_lbStockPotRetRec.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_lbStockPotRetRec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStockPotRetRec.Location = new System.Drawing.Point(442, 59);
            this.m_lbStockPotRetRec.Name = "m_lbStockPotRetRec";
            this.m_lbStockPotRetRec.Size = new System.Drawing.Size(86, 15);
            this.m_lbStockPotRetRec.TabIndex = 19;
            this.m_lbStockPotRetRec.Text = "Not initialized";
            // 
            // m_lbStockPotRet
            // 
            this.m_lbStockPotRet.AutoSize = true;
            this.m_lbStockPotRet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStockPotRet.Location = new System.Drawing.Point(280, 59);
            this.m_lbStockPotRet.Name = "m_lbStockPotRet";
            this.m_lbStockPotRet.Size = new System.Drawing.Size(75, 13);
            this.m_lbStockPotRet.TabIndex = 18;
            this.m_lbStockPotRet.Text = "Pot. return :";
            // 
            // m_OptStock
            // 
            this.m_OptStock.AutoSize = true;
            this.m_OptStock.Location = new System.Drawing.Point(4, 7);
            this.m_OptStock.Name = "m_OptStock";
            this.m_OptStock.Size = new System.Drawing.Size(53, 17);
            this.m_OptStock.TabIndex = 20;
            this.m_OptStock.Text = "Stock";
            this.m_OptStock.UseVisualStyleBackColor = true;
            // 
            // m_PanelOpt
            // 
            this.m_PanelOpt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_PanelOpt.Controls.Add(this.m_OptOnOrder);
            this.m_PanelOpt.Controls.Add(this.m_OptPotRet);
            this.m_PanelOpt.Controls.Add(this.m_OptInPrep);
            this.m_PanelOpt.Controls.Add(this.m_OptStock);
            this.m_PanelOpt.Location = new System.Drawing.Point(556, 154);
            this.m_PanelOpt.Name = "m_PanelOpt";
            this.m_PanelOpt.Size = new System.Drawing.Size(128, 91);
            this.m_PanelOpt.TabIndex = 21;
            // 
            // m_OptOnOrder
            // 
            this.m_OptOnOrder.AutoSize = true;
            this.m_OptOnOrder.Location = new System.Drawing.Point(4, 28);
            this.m_OptOnOrder.Name = "m_OptOnOrder";
            this.m_OptOnOrder.Size = new System.Drawing.Size(68, 17);
            this.m_OptOnOrder.TabIndex = 23;
            this.m_OptOnOrder.Text = "On Order";
            this.m_OptOnOrder.UseVisualStyleBackColor = true;
            // 
            // m_OptPotRet
            // 
            this.m_OptPotRet.AutoSize = true;
            this.m_OptPotRet.Location = new System.Drawing.Point(4, 70);
            this.m_OptPotRet.Name = "m_OptPotRet";
            this.m_OptPotRet.Size = new System.Drawing.Size(122, 17);
            this.m_OptPotRet.TabIndex = 22;
            this.m_OptPotRet.Text = "Potential MFR return";
            this.m_OptPotRet.UseVisualStyleBackColor = true;
            // 
            // m_OptInPrep
            // 
            this.m_OptInPrep.AutoSize = true;
            this.m_OptInPrep.Location = new System.Drawing.Point(4, 49);
            this.m_OptInPrep.Name = "m_OptInPrep";
            this.m_OptInPrep.Size = new System.Drawing.Size(61, 17);
            this.m_OptInPrep.TabIndex = 21;
            this.m_OptInPrep.Text = "In prep.";
            this.m_OptInPrep.UseVisualStyleBackColor = true;
            // 
            // m_PanelInfoStock
            // 
            this.m_PanelInfoStock.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_PanelInfoStock.Controls.Add(this.m_lbOnOrder);
            this.m_PanelInfoStock.Controls.Add(this.m_lbStockOnOrderRec);
            this.m_PanelInfoStock.Controls.Add(this.m_lbListSumRec);
            this.m_PanelInfoStock.Controls.Add(this.m_lbListSum);
            this.m_PanelInfoStock.Controls.Add(this.m_lbListSumPotReturn);
            this.m_PanelInfoStock.Controls.Add(this.m_lbListSumInPrep);
            this.m_PanelInfoStock.Controls.Add(this.m_lbListSumOnOrder);
            this.m_PanelInfoStock.Controls.Add(this.m_lbListSumStock);
            this.m_PanelInfoStock.Controls.Add(this.m_lbListSumState);
            this.m_PanelInfoStock.Controls.Add(this.m_lbStock);
            this.m_PanelInfoStock.Controls.Add(this.m_lbStockPotRetRec);
            this.m_PanelInfoStock.Controls.Add(this.m_lbStockRec);
            this.m_PanelInfoStock.Controls.Add(this.m_lbStockPotRet);
            this.m_PanelInfoStock.Controls.Add(this.m_lbStockInPrep);
            this.m_PanelInfoStock.Controls.Add(this.m_lbStockInPrepRec);
            this.m_PanelInfoStock.Location = new System.Drawing.Point(12, 154);
            this.m_PanelInfoStock.Name = "m_PanelInfoStock";
            this.m_PanelInfoStock.Size = new System.Drawing.Size(538, 91);
            this.m_PanelInfoStock.TabIndex = 23;
            // 
            // m_lbOnOrder
            // 
            this.m_lbOnOrder.AutoSize = true;
            this.m_lbOnOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbOnOrder.Location = new System.Drawing.Point(280, 37);
            this.m_lbOnOrder.Name = "m_lbOnOrder";
            this.m_lbOnOrder.Size = new System.Drawing.Size(70, 13);
            this.m_lbOnOrder.TabIndex = 22;
            this.m_lbOnOrder.Text = "On Order  :";
            // 
            // m_lbStockOnOrderRec
            // 
            this.m_lbStockOnOrderRec.AutoSize = true;
            this.m_lbStockOnOrderRec.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_lbStockOnOrderRec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStockOnOrderRec.Location = new System.Drawing.Point(442, 36);
            this.m_lbStockOnOrderRec.Name = "m_lbStockOnOrderRec";
            this.m_lbStockOnOrderRec.Size = new System.Drawing.Size(86, 15);
            this.m_lbStockOnOrderRec.TabIndex = 23;
            this.m_lbStockOnOrderRec.Text = "Not initialized";
            // 
            // m_lbListSumRec
            // 
            this.m_lbListSumRec.AutoSize = true;
            this.m_lbListSumRec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbListSumRec.Location = new System.Drawing.Point(151, 12);
            this.m_lbListSumRec.Name = "m_lbListSumRec";
            this.m_lbListSumRec.Size = new System.Drawing.Size(84, 13);
            this.m_lbListSumRec.TabIndex = 21;
            this.m_lbListSumRec.Text = "Not initialized";
            // 
            // m_lbListSumPotReturn
            // 
            this.m_lbListSumPotReturn.AutoSize = true;
            this.m_lbListSumPotReturn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbListSumPotReturn.Location = new System.Drawing.Point(354, 59);
            this.m_lbListSumPotReturn.Name = "m_lbListSumPotReturn";
            this.m_lbListSumPotReturn.Size = new System.Drawing.Size(69, 13);
            this.m_lbListSumPotReturn.TabIndex = 13;
            this.m_lbListSumPotReturn.Text = "Not initialized";
            // 
            // m_lbListSumInPrep
            // 
            this.m_lbListSumInPrep.AutoSize = true;
            this.m_lbListSumInPrep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbListSumInPrep.Location = new System.Drawing.Point(68, 59);
            this.m_lbListSumInPrep.Name = "m_lbListSumInPrep";
            this.m_lbListSumInPrep.Size = new System.Drawing.Size(69, 13);
            this.m_lbListSumInPrep.TabIndex = 13;
            this.m_lbListSumInPrep.Text = "Not initialized";
            // 
            // m_lbListSumOnOrder
            // 
            this.m_lbListSumOnOrder.AutoSize = true;
            this.m_lbListSumOnOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbListSumOnOrder.Location = new System.Drawing.Point(354, 37);
            this.m_lbListSumOnOrder.Name = "m_lbListSumOnOrder";
            this.m_lbListSumOnOrder.Size = new System.Drawing.Size(69, 13);
            this.m_lbListSumOnOrder.TabIndex = 13;
            this.m_lbListSumOnOrder.Text = "Not initialized";
            // 
            // m_lbListSumStock
            // 
            this.m_lbListSumStock.AutoSize = true;
            this.m_lbListSumStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbListSumStock.Location = new System.Drawing.Point(68, 37);
            this.m_lbListSumStock.Name = "m_lbListSumStock";
            this.m_lbListSumStock.Size = new System.Drawing.Size(69, 13);
            this.m_lbListSumStock.TabIndex = 13;
            this.m_lbListSumStock.Text = "Not initialized";
            // 
            // m_SqlList
            // 
            this.m_SqlList.ActionOnList = actionSQlList1;
            this.m_SqlList.ConnectedDataBase = null;
            this.m_SqlList.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlList.Location = new System.Drawing.Point(11, 252);
            this.m_SqlList.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlList.Name = "m_SqlList";
            this.m_SqlList.Params = null;
            this.m_SqlList.RowSelection = true;
            this.m_SqlList.Size = new System.Drawing.Size(943, 250);
            this.m_SqlList.TabIndex = 22;
            // 
            // m_lbTuto
            // 
            this.m_lbTuto.AutoSize = true;
            this.m_lbTuto.Location = new System.Drawing.Point(9, 506);
            this.m_lbTuto.Name = "m_lbTuto";
            this.m_lbTuto.Size = new System.Drawing.Size(430, 13);
            this.m_lbTuto.TabIndex = 24;
            this.m_lbTuto.Text = "You can click on record(s) nb labels to display the Stock/On Order/In prep./Pot. r" +
    "eturn list";
            // 
            // m_PanelBtn
            // 
            this.m_PanelBtn.Location = new System.Drawing.Point(719, 0);
            this.m_PanelBtn.Name = "m_PanelBtn";
            this.m_PanelBtn.Size = new System.Drawing.Size(173, 200);
            this.m_PanelBtn.TabIndex = 25;
            // 
            // m_CasePicture
            // 
            this.m_CasePicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_CasePicture.ErrorImage = global::ZenreRo.Properties.Resources.ErrorImage;
            this.m_CasePicture.Location = new System.Drawing.Point(895, 9);
            this.m_CasePicture.Margin = new System.Windows.Forms.Padding(0);
            this.m_CasePicture.Name = "m_CasePicture";
            this.m_CasePicture.Size = new System.Drawing.Size(139, 134);
            this.m_CasePicture.TabIndex = 26;
            this.m_CasePicture.TabStop = false;
            // 
            // m_PanelBtnBotPicture
            // 
            this.m_PanelBtnBotPicture.Location = new System.Drawing.Point(885, 154);
            this.m_PanelBtnBotPicture.Name = "m_PanelBtnBotPicture";
            this.m_PanelBtnBotPicture.Size = new System.Drawing.Size(149, 88);
            this.m_PanelBtnBotPicture.TabIndex = 27;
            // 
            // m_InfoCase
            // 
            this.m_InfoCase.Location = new System.Drawing.Point(12, 51);
            this.m_InfoCase.Name = "m_InfoCase";
            this.m_InfoCase.Size = new System.Drawing.Size(538, 92);
            this.m_InfoCase.TabIndex = 28;
            // 
            // m_CheckBoxReserved
            // 
            this.m_CheckBoxReserved.AutoSize = true;
            this.m_CheckBoxReserved.Checked = true;
            this.m_CheckBoxReserved.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.m_CheckBoxReserved.Location = new System.Drawing.Point(692, 227);
            this.m_CheckBoxReserved.Name = "m_CheckBoxReserved";
            this.m_CheckBoxReserved.Size = new System.Drawing.Size(72, 17);
            this.m_CheckBoxReserved.TabIndex = 30;
            this.m_CheckBoxReserved.Text = "Reserved";
            this.m_CheckBoxReserved.ThreeState = true;
            this.m_CheckBoxReserved.UseVisualStyleBackColor = true;
            // 
            // PNStockView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1046, 532);
            this.Controls.Add(this.m_CheckBoxReserved);
            this.Controls.Add(this.m_InfoCase);
            this.Controls.Add(this.m_PanelBtnBotPicture);
            this.Controls.Add(this.m_CasePicture);
            this.Controls.Add(this.m_PanelBtn);
            this.Controls.Add(this.m_lbTuto);
            this.Controls.Add(this.m_PanelInfoStock);
            this.Controls.Add(this.m_SqlList);
            this.Controls.Add(this.m_PanelOpt);
            this.Controls.Add(this.m_lbTitlePN);
            this.Controls.Add(this.m_lbTitle);
            this.Name = "PNStockView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PNStockView";
            this.m_PanelOpt.ResumeLayout(false);
            this.m_PanelOpt.PerformLayout();
            this.m_PanelInfoStock.ResumeLayout(false);
            this.m_PanelInfoStock.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CasePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
