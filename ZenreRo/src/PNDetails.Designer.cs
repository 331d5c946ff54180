using System.Windows.Forms;
using ZenreRo.Properties;

namespace ZenreRo
{
    partial class PNDetails
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Tools.ActionSQlList actionSQlList1 = new Tools.ActionSQlList();
            Tools.ActionSQlList actionSQlList2 = new Tools.ActionSQlList();
            this.m_lbTitle = new System.Windows.Forms.Label();
            this.m_lbTitleSqlListPN = new System.Windows.Forms.Label();
            this.m_lbTitlePN = new System.Windows.Forms.Label();
            this.m_PanelInfo = new System.Windows.Forms.Panel();
            this.m_lbWorkflowStatus = new System.Windows.Forms.Label();
            this.m_lbWorkflowStatusState = new System.Windows.Forms.Label();
            this.m_lbECADStatus = new System.Windows.Forms.Label();
            this.m_lbECADStatusState = new System.Windows.Forms.Label();
            this.m_lbMultiSourceStatusState = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_lbMultiSourceStatus = new System.Windows.Forms.Label();
            this.m_GBStockInfo = new System.Windows.Forms.GroupBox();
            this.m_lbOnOrderStateRecord = new System.Windows.Forms.Label();
            this.m_lbOnOrderState = new System.Windows.Forms.Label();
            this.m_lbOnOrder = new System.Windows.Forms.Label();
            this.m_PanelBtnStock = new System.Windows.Forms.Panel();
            this.m_lbPotReturnStateRecord = new System.Windows.Forms.Label();
            this.m_lbInPrepStateRecord = new System.Windows.Forms.Label();
            this.m_lbStockStateRecord = new System.Windows.Forms.Label();
            this.m_lbPotReturnState = new System.Windows.Forms.Label();
            this.m_lbInPrepState = new System.Windows.Forms.Label();
            this.m_lbInPrep = new System.Windows.Forms.Label();
            this.m_lbPotReturn = new System.Windows.Forms.Label();
            this.m_lbStockState = new System.Windows.Forms.Label();
            this.m_lbStock = new System.Windows.Forms.Label();
            this.m_PanelBtnTools = new System.Windows.Forms.Panel();
            this.m_PanelBtnLastTools = new System.Windows.Forms.Panel();
            this.m_SqlListPN = new GUI.SqlList();
            this.m_CasePicture = new System.Windows.Forms.PictureBox();
            this.m_lbTitleSqlListMPN = new System.Windows.Forms.Label();
            this.m_SqlListMPN = new GUI.SqlList();
            this.m_PanelBtnBottom = new System.Windows.Forms.Panel();
            this.m_timer = new System.Windows.Forms.Timer(this.components);
            this.m_PanelInfo.SuspendLayout();
            this.m_GBStockInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CasePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lbTitle
            // 
            this.m_lbTitle.AutoSize = true;
            this.m_lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.3F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.m_lbTitle.Location = new System.Drawing.Point(540, 13);
            this.m_lbTitle.Name = "m_lbTitle";
            this.m_lbTitle.Size = new System.Drawing.Size(204, 32);
            this.m_lbTitle.TabIndex = 1;
            this.m_lbTitle.Text = "PN DETAILS :";
            // 
            // m_lbTitleSqlListPN
            // 
            this.m_lbTitleSqlListPN.AutoSize = true;
            this.m_lbTitleSqlListPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitleSqlListPN.Location = new System.Drawing.Point(32, 44);
            this.m_lbTitleSqlListPN.Name = "m_lbTitleSqlListPN";
            this.m_lbTitleSqlListPN.Size = new System.Drawing.Size(94, 17);
            this.m_lbTitleSqlListPN.TabIndex = 2;
            this.m_lbTitleSqlListPN.Text = "PN Details :";
            // 
            // m_lbTitlePN
            // 
            this.m_lbTitlePN.AutoSize = true;
            this.m_lbTitlePN.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitlePN.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.m_lbTitlePN.Location = new System.Drawing.Point(751, 19);
            this.m_lbTitlePN.Name = "m_lbTitlePN";
            this.m_lbTitlePN.Size = new System.Drawing.Size(141, 25);
            this.m_lbTitlePN.TabIndex = 3;
            this.m_lbTitlePN.Text = "Not Initialized";
            // 
            // m_PanelInfo
            // 
            this.m_PanelInfo.Controls.Add(this.m_lbWorkflowStatus);
            this.m_PanelInfo.Controls.Add(this.m_lbWorkflowStatusState);
            this.m_PanelInfo.Controls.Add(this.m_lbECADStatus);
            this.m_PanelInfo.Controls.Add(this.m_lbECADStatusState);
            this.m_PanelInfo.Controls.Add(this.m_lbMultiSourceStatusState);
            this.m_PanelInfo.Controls.Add(this.label3);
            this.m_PanelInfo.Controls.Add(this.m_lbMultiSourceStatus);
            this.m_PanelInfo.Location = new System.Drawing.Point(35, 155);
            this.m_PanelInfo.Name = "m_PanelInfo";
            this.m_PanelInfo.Size = new System.Drawing.Size(377, 56);
            this.m_PanelInfo.TabIndex = 4;
            // 
            // m_lbWorkflowStatus
            // 
            this.m_lbWorkflowStatus.AutoSize = true;
            this.m_lbWorkflowStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbWorkflowStatus.Location = new System.Drawing.Point(3, 40);
            this.m_lbWorkflowStatus.Name = "m_lbWorkflowStatus";
            this.m_lbWorkflowStatus.Size = new System.Drawing.Size(108, 13);
            this.m_lbWorkflowStatus.TabIndex = 9;
            this.m_lbWorkflowStatus.Text = "Workflow Status :";
            // 
            // m_lbWorkflowStatusState
            // 
            this.m_lbWorkflowStatusState.AutoSize = true;
            this.m_lbWorkflowStatusState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbWorkflowStatusState.Location = new System.Drawing.Point(114, 40);
            this.m_lbWorkflowStatusState.Name = "m_lbWorkflowStatusState";
            this.m_lbWorkflowStatusState.Size = new System.Drawing.Size(84, 13);
            this.m_lbWorkflowStatusState.TabIndex = 8;
            this.m_lbWorkflowStatusState.Text = "Not initialized";
            // 
            // m_lbECADStatus
            // 
            this.m_lbECADStatus.AutoSize = true;
            this.m_lbECADStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbECADStatus.Location = new System.Drawing.Point(3, 23);
            this.m_lbECADStatus.Name = "m_lbECADStatus";
            this.m_lbECADStatus.Size = new System.Drawing.Size(88, 13);
            this.m_lbECADStatus.TabIndex = 7;
            this.m_lbECADStatus.Text = "ECAD Status :";
            // 
            // m_lbECADStatusState
            // 
            this.m_lbECADStatusState.AutoSize = true;
            this.m_lbECADStatusState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbECADStatusState.Location = new System.Drawing.Point(92, 23);
            this.m_lbECADStatusState.Name = "m_lbECADStatusState";
            this.m_lbECADStatusState.Size = new System.Drawing.Size(84, 13);
            this.m_lbECADStatusState.TabIndex = 6;
            this.m_lbECADStatusState.Text = "Not initialized";
            // 
            // m_lbMultiSourceStatusState
            // 
            this.m_lbMultiSourceStatusState.AutoSize = true;
            this.m_lbMultiSourceStatusState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbMultiSourceStatusState.Location = new System.Drawing.Point(139, 6);
            this.m_lbMultiSourceStatusState.Name = "m_lbMultiSourceStatusState";
            this.m_lbMultiSourceStatusState.Size = new System.Drawing.Size(84, 13);
            this.m_lbMultiSourceStatusState.TabIndex = 5;
            this.m_lbMultiSourceStatusState.Text = "Not initialized";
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
            // m_lbMultiSourceStatus
            // 
            this.m_lbMultiSourceStatus.AutoSize = true;
            this.m_lbMultiSourceStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbMultiSourceStatus.Location = new System.Drawing.Point(3, 6);
            this.m_lbMultiSourceStatus.Name = "m_lbMultiSourceStatus";
            this.m_lbMultiSourceStatus.Size = new System.Drawing.Size(130, 13);
            this.m_lbMultiSourceStatus.TabIndex = 5;
            this.m_lbMultiSourceStatus.Text = "Multi-sources Status :";
            // 
            // m_GBStockInfo
            // 
            this.m_GBStockInfo.Controls.Add(this.m_lbOnOrderStateRecord);
            this.m_GBStockInfo.Controls.Add(this.m_lbOnOrderState);
            this.m_GBStockInfo.Controls.Add(this.m_lbOnOrder);
            this.m_GBStockInfo.Controls.Add(this.m_PanelBtnStock);
            this.m_GBStockInfo.Controls.Add(this.m_lbPotReturnStateRecord);
            this.m_GBStockInfo.Controls.Add(this.m_lbInPrepStateRecord);
            this.m_GBStockInfo.Controls.Add(this.m_lbStockStateRecord);
            this.m_GBStockInfo.Controls.Add(this.m_lbPotReturnState);
            this.m_GBStockInfo.Controls.Add(this.m_lbInPrepState);
            this.m_GBStockInfo.Controls.Add(this.m_lbInPrep);
            this.m_GBStockInfo.Controls.Add(this.m_lbPotReturn);
            this.m_GBStockInfo.Controls.Add(this.m_lbStockState);
            this.m_GBStockInfo.Controls.Add(this.m_lbStock);
            this.m_GBStockInfo.Location = new System.Drawing.Point(35, 211);
            this.m_GBStockInfo.Margin = new System.Windows.Forms.Padding(0);
            this.m_GBStockInfo.Name = "m_GBStockInfo";
            this.m_GBStockInfo.Size = new System.Drawing.Size(377, 95);
            this.m_GBStockInfo.TabIndex = 5;
            this.m_GBStockInfo.TabStop = false;
            // 
            // m_lbOnOrderStateRecord
            // 
            this.m_lbOnOrderStateRecord.AutoSize = true;
            this.m_lbOnOrderStateRecord.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbOnOrderStateRecord.ForeColor = System.Drawing.Color.Black;
            this.m_lbOnOrderStateRecord.Location = new System.Drawing.Point(177, 34);
            this.m_lbOnOrderStateRecord.Name = "m_lbOnOrderStateRecord";
            this.m_lbOnOrderStateRecord.Size = new System.Drawing.Size(69, 13);
            this.m_lbOnOrderStateRecord.TabIndex = 20;
            this.m_lbOnOrderStateRecord.Text = "Not initialized";
            // 
            // m_lbOnOrderState
            // 
            this.m_lbOnOrderState.AutoSize = true;
            this.m_lbOnOrderState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbOnOrderState.Location = new System.Drawing.Point(84, 34);
            this.m_lbOnOrderState.Name = "m_lbOnOrderState";
            this.m_lbOnOrderState.Size = new System.Drawing.Size(69, 13);
            this.m_lbOnOrderState.TabIndex = 18;
            this.m_lbOnOrderState.Text = "Not initialized";
            // 
            // m_lbOnOrder
            // 
            this.m_lbOnOrder.AutoSize = true;
            this.m_lbOnOrder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbOnOrder.Location = new System.Drawing.Point(3, 34);
            this.m_lbOnOrder.Name = "m_lbOnOrder";
            this.m_lbOnOrder.Size = new System.Drawing.Size(66, 13);
            this.m_lbOnOrder.TabIndex = 19;
            this.m_lbOnOrder.Text = "On Order :";
            // 
            // m_PanelBtnStock
            // 
            this.m_PanelBtnStock.Location = new System.Drawing.Point(277, 10);
            this.m_PanelBtnStock.Margin = new System.Windows.Forms.Padding(0);
            this.m_PanelBtnStock.Name = "m_PanelBtnStock";
            this.m_PanelBtnStock.Size = new System.Drawing.Size(92, 76);
            this.m_PanelBtnStock.TabIndex = 17;
            // 
            // m_lbPotReturnStateRecord
            // 
            this.m_lbPotReturnStateRecord.AutoSize = true;
            this.m_lbPotReturnStateRecord.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbPotReturnStateRecord.ForeColor = System.Drawing.Color.Black;
            this.m_lbPotReturnStateRecord.Location = new System.Drawing.Point(177, 70);
            this.m_lbPotReturnStateRecord.Name = "m_lbPotReturnStateRecord";
            this.m_lbPotReturnStateRecord.Size = new System.Drawing.Size(69, 13);
            this.m_lbPotReturnStateRecord.TabIndex = 16;
            this.m_lbPotReturnStateRecord.Text = "Not initialized";
            // 
            // m_lbInPrepStateRecord
            // 
            this.m_lbInPrepStateRecord.AutoSize = true;
            this.m_lbInPrepStateRecord.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbInPrepStateRecord.ForeColor = System.Drawing.Color.Black;
            this.m_lbInPrepStateRecord.Location = new System.Drawing.Point(177, 52);
            this.m_lbInPrepStateRecord.Name = "m_lbInPrepStateRecord";
            this.m_lbInPrepStateRecord.Size = new System.Drawing.Size(69, 13);
            this.m_lbInPrepStateRecord.TabIndex = 15;
            this.m_lbInPrepStateRecord.Text = "Not initialized";
            // 
            // m_lbStockStateRecord
            // 
            this.m_lbStockStateRecord.AutoSize = true;
            this.m_lbStockStateRecord.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStockStateRecord.ForeColor = System.Drawing.Color.Black;
            this.m_lbStockStateRecord.Location = new System.Drawing.Point(177, 16);
            this.m_lbStockStateRecord.Name = "m_lbStockStateRecord";
            this.m_lbStockStateRecord.Size = new System.Drawing.Size(69, 13);
            this.m_lbStockStateRecord.TabIndex = 14;
            this.m_lbStockStateRecord.Text = "Not initialized";
            // 
            // m_lbPotReturnState
            // 
            this.m_lbPotReturnState.AutoSize = true;
            this.m_lbPotReturnState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbPotReturnState.Location = new System.Drawing.Point(84, 70);
            this.m_lbPotReturnState.Name = "m_lbPotReturnState";
            this.m_lbPotReturnState.Size = new System.Drawing.Size(69, 13);
            this.m_lbPotReturnState.TabIndex = 12;
            this.m_lbPotReturnState.Text = "Not initialized";
            // 
            // m_lbInPrepState
            // 
            this.m_lbInPrepState.AutoSize = true;
            this.m_lbInPrepState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbInPrepState.Location = new System.Drawing.Point(84, 52);
            this.m_lbInPrepState.Name = "m_lbInPrepState";
            this.m_lbInPrepState.Size = new System.Drawing.Size(69, 13);
            this.m_lbInPrepState.TabIndex = 10;
            this.m_lbInPrepState.Text = "Not initialized";
            // 
            // m_lbInPrep
            // 
            this.m_lbInPrep.AutoSize = true;
            this.m_lbInPrep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbInPrep.Location = new System.Drawing.Point(3, 52);
            this.m_lbInPrep.Name = "m_lbInPrep";
            this.m_lbInPrep.Size = new System.Drawing.Size(59, 13);
            this.m_lbInPrep.TabIndex = 11;
            this.m_lbInPrep.Text = "In prep. :";
            // 
            // m_lbPotReturn
            // 
            this.m_lbPotReturn.AutoSize = true;
            this.m_lbPotReturn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbPotReturn.Location = new System.Drawing.Point(3, 70);
            this.m_lbPotReturn.Name = "m_lbPotReturn";
            this.m_lbPotReturn.Size = new System.Drawing.Size(75, 13);
            this.m_lbPotReturn.TabIndex = 13;
            this.m_lbPotReturn.Text = "Pot. return :";
            // 
            // m_lbStockState
            // 
            this.m_lbStockState.AutoSize = true;
            this.m_lbStockState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStockState.Location = new System.Drawing.Point(84, 16);
            this.m_lbStockState.Name = "m_lbStockState";
            this.m_lbStockState.Size = new System.Drawing.Size(69, 13);
            this.m_lbStockState.TabIndex = 8;
            this.m_lbStockState.Text = "Not initialized";
            // 
            // m_lbStock
            // 
            this.m_lbStock.AutoSize = true;
            this.m_lbStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbStock.Location = new System.Drawing.Point(3, 16);
            this.m_lbStock.Name = "m_lbStock";
            this.m_lbStock.Size = new System.Drawing.Size(48, 13);
            this.m_lbStock.TabIndex = 9;
            this.m_lbStock.Text = "Stock :";
            // 
            // m_PanelBtnTools
            // 
            this.m_PanelBtnTools.Location = new System.Drawing.Point(425, 160);
            this.m_PanelBtnTools.Name = "m_PanelBtnTools";
            this.m_PanelBtnTools.Size = new System.Drawing.Size(305, 131);
            this.m_PanelBtnTools.TabIndex = 6;
            // 
            // m_PanelBtnLastTools
            // 
            this.m_PanelBtnLastTools.Location = new System.Drawing.Point(756, 183);
            this.m_PanelBtnLastTools.Name = "m_PanelBtnLastTools";
            this.m_PanelBtnLastTools.Size = new System.Drawing.Size(200, 100);
            this.m_PanelBtnLastTools.TabIndex = 7;
            // 
            // m_SqlListPN
            // 
            this.m_SqlListPN.ActionOnList = actionSQlList1;
            this.m_SqlListPN.ConnectedDataBase = null;
            this.m_SqlListPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListPN.Location = new System.Drawing.Point(35, 64);
            this.m_SqlListPN.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListPN.Name = "m_SqlListPN";
            this.m_SqlListPN.Params = null;
            this.m_SqlListPN.RowSelection = true;
            this.m_SqlListPN.Size = new System.Drawing.Size(1144, 80);
            this.m_SqlListPN.TabIndex = 0;
            // 
            // m_CasePicture
            // 
            this.m_CasePicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_CasePicture.ErrorImage = global::ZenreRo.Properties.Resources.ErrorImage;
            this.m_CasePicture.Location = new System.Drawing.Point(965, 155);
            this.m_CasePicture.Name = "m_CasePicture";
            this.m_CasePicture.Size = new System.Drawing.Size(214, 143);
            this.m_CasePicture.TabIndex = 8;
            this.m_CasePicture.TabStop = false;
            // 
            // m_lbTitleSqlListMPN
            // 
            this.m_lbTitleSqlListMPN.AutoSize = true;
            this.m_lbTitleSqlListMPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitleSqlListMPN.Location = new System.Drawing.Point(38, 318);
            this.m_lbTitleSqlListMPN.Name = "m_lbTitleSqlListMPN";
            this.m_lbTitleSqlListMPN.Size = new System.Drawing.Size(123, 17);
            this.m_lbTitleSqlListMPN.TabIndex = 10;
            this.m_lbTitleSqlListMPN.Text = "Attached MPNs:";
            // 
            // m_SqlListMPN
            // 
            this.m_SqlListMPN.ActionOnList = actionSQlList2;
            this.m_SqlListMPN.ConnectedDataBase = null;
            this.m_SqlListMPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListMPN.Location = new System.Drawing.Point(35, 339);
            this.m_SqlListMPN.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListMPN.Name = "m_SqlListMPN";
            this.m_SqlListMPN.Params = null;
            this.m_SqlListMPN.RowSelection = true;
            this.m_SqlListMPN.Size = new System.Drawing.Size(1144, 250);
            this.m_SqlListMPN.TabIndex = 9;
            // 
            // m_PanelBtnBottom
            // 
            this.m_PanelBtnBottom.Location = new System.Drawing.Point(35, 596);
            this.m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            this.m_PanelBtnBottom.Size = new System.Drawing.Size(918, 54);
            this.m_PanelBtnBottom.TabIndex = 11;
            // 
            // PNDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1204, 662);
            this.Controls.Add(this.m_PanelBtnBottom);
            this.Controls.Add(this.m_lbTitleSqlListMPN);
            this.Controls.Add(this.m_SqlListMPN);
            this.Controls.Add(this.m_CasePicture);
            this.Controls.Add(this.m_PanelBtnLastTools);
            this.Controls.Add(this.m_PanelBtnTools);
            this.Controls.Add(this.m_GBStockInfo);
            this.Controls.Add(this.m_PanelInfo);
            this.Controls.Add(this.m_lbTitlePN);
            this.Controls.Add(this.m_lbTitleSqlListPN);
            this.Controls.Add(this.m_lbTitle);
            this.Controls.Add(this.m_SqlListPN);
            this.Name = "PNDetails";
            this.Text = "PNDetails";
            this.m_PanelInfo.ResumeLayout(false);
            this.m_PanelInfo.PerformLayout();
            this.m_GBStockInfo.ResumeLayout(false);
            this.m_GBStockInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CasePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public GUI.SqlList m_SqlListPN;
        private Label m_lbTitle;
        private Label m_lbTitleSqlListPN;
        private Label m_lbTitlePN;
        private Panel m_PanelInfo;
        private Label label3;
        private Label m_lbMultiSourceStatusState;
        private Label m_lbMultiSourceStatus;
        private Label m_lbECADStatus;
        private Label m_lbECADStatusState;
        private GroupBox m_GBStockInfo;
        private Label m_lbPotReturnState;
        private Label m_lbInPrepState;
        private Label m_lbInPrep;
        private Label m_lbPotReturn;
        private Label m_lbStockState;
        private Label m_lbStock;
        private Label m_lbPotReturnStateRecord;
        private Label m_lbInPrepStateRecord;
        private Label m_lbStockStateRecord;
        private Panel m_PanelBtnStock;
        private Panel m_PanelBtnTools;
        private Panel m_PanelBtnLastTools;
        private PictureBox m_CasePicture;
        private Label m_lbTitleSqlListMPN;
        public GUI.SqlList m_SqlListMPN;
        private Panel m_PanelBtnBottom;
        private Label m_lbOnOrderStateRecord;
        private Label m_lbOnOrderState;
        private Label m_lbOnOrder;
        private Label m_lbWorkflowStatus;
        private Label m_lbWorkflowStatusState;
        private Timer m_timer;
    }
}
