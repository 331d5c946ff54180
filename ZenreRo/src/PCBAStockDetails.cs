using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GUI;
using GUI.Params;
using Tools;

namespace ZenreRo
{
    /// <summary>
    /// BOM-versus-stock view of one PCB(A): the PNs of its BOM with their stock, in one of the
    /// views of m_CBView. The constructor calls Show() itself, so creating an instance opens the
    /// window.
    /// </summary>
    public class PCBAStockDetails : FormTemplate
    {
        #region Attributes
        private readonly ManageDataBase m_ConnectedDataBase;
        private readonly RequestSimplifier m_RequestSimplifier;
        private readonly ManageStock m_StockManagement;
        private readonly MainActionPCBAStockDetails m_ActPCBAStockDetails;
        private CreateButtonArea m_BtnAreaBottom;
        /// <summary>
        /// Texts of m_CBView. The list parameters and exports share its index.
        /// </summary>
        private static readonly string[] m_strViews = { "All", "Details", "Sum", "In prep.", "Pot. return" };
        private const int m_iViewDetails = 1;
        private const int m_iViewSum = 2;
        private readonly SqlListParameters[] m_ParamsSqlListViews;
        private readonly ExportExcel[] m_ParamsExportViews;
        /// <summary>
        /// Fixed pixel height of the PCBA list; the stock list takes the rest.
        /// </summary>
        private readonly int m_iHeightSqlListPCBA = 45;
        private IContainer components = null;
        #endregion

        #region Properties
        /// <summary>
        /// The board name is stored in the title label text. Queries that use $CurrentPCB read it
        /// from here.
        /// </summary>
        public string PCBASelected
        {
            get { return m_lbTitlePCBA.Text; }
            set { m_lbTitlePCBA.Text = value; }
        }

        /// <summary>
        /// The PN of the selected row
        /// </summary>
        public string PartNumberSelected
        {
            get { return m_SqlListPCBAStock.GetData("Part Number"); }
        }

        /// <summary>
        /// State of the "On order" filter
        /// </summary>
        public CheckState OnOrderCheckedState
        {
            get { return m_CBOnOrder.CheckState; }
        }

        /// <summary>
        /// State of the "Reserved" filter
        /// </summary>
        public CheckState ReservedCheckedState
        {
            get { return m_CBReserved.CheckState; }
        }

        /// <summary>
        /// Filter of the stock: the three-state boxes; reserved and on order stock counts when it
        /// is for the PCBA (Cabinet/Shelf, resp. Remark, equal to the PCBA), as in the pick dialog.
        /// </summary>
        private ManageStock.ExtraFilter ExtraFilter
        {
            get
            {
                return new ManageStock.ExtraFilter()
                {
                    m_reserved = m_CBReserved.CheckState,
                    m_reservedCriteria = PCBASelected,
                    m_onOrder = m_CBOnOrder.CheckState,
                    m_onOrderCriteria = PCBASelected,
                    m_paterNoster = CheckState.Indeterminate
                };
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds and shows the window. x_ParamsSqlList is the PCBA list at the top; the views
        /// and their exports are given one by one (All, Details, Sum, In prep., Pot. return).
        /// </summary>
        public PCBAStockDetails(ManageDataBase x_DataBase, string x_strPCB, SqlListParameters x_ParamsSqlList, ActionSQlList x_ActionSqlList,
            SqlListParameters x_ParamsSqlListAll, SqlListParameters x_ParamsSqlListDetails, SqlListParameters x_ParamsSqlListSum,
            SqlListParameters x_ParamsSqlListInPrep, SqlListParameters x_ParamsSqlListPotRet, MainActionPCBAStockDetails x_ActPCBAStockDetails,
            ExportExcel x_ExportDetails, ExportExcel x_ExportSum, ExportExcel x_ExportInPrep, ExportExcel x_ExportPotRet, ExportExcel x_ExportAll)
        {
            InitializeComponent();

            m_ConnectedDataBase = x_DataBase;
            PCBASelected = x_strPCB;
            m_ActPCBAStockDetails = x_ActPCBAStockDetails;
            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
            m_StockManagement = new ManageStock(m_ConnectedDataBase);
            m_ParamsSqlListViews = new SqlListParameters[] { x_ParamsSqlListAll, x_ParamsSqlListDetails, x_ParamsSqlListSum, x_ParamsSqlListInPrep, x_ParamsSqlListPotRet };
            m_ParamsExportViews = new ExportExcel[] { x_ExportAll, x_ExportDetails, x_ExportSum, x_ExportInPrep, x_ExportPotRet };

            // A copy gets the board name, so the shared parameters keep their $CurrentPCB.
            m_SqlListPCBA.Params = Utils.ChangeSqlListParameters(x_ParamsSqlList, GetValueWildChar(), true).SqlList;
            m_SqlListPCBA.m_ParamsSmartList = x_ParamsSqlList.SmartSqlList;
            m_SqlListPCBA.ConnectedDataBase = m_ConnectedDataBase;
            m_SqlListPCBA.RowSelection = false;

            m_SqlListPCBAStock.ConnectedDataBase = m_ConnectedDataBase;
            m_SqlListPCBAStock.ActionOnList = x_ActionSqlList;

            // One PN box; its value is applied to the PN column of each view (see PNCondition).
            m_FilterPN.ClearAllFilter();
            m_FilterPN.ConnectedDatabase = m_ConnectedDataBase;
            m_FilterPN.Params = new ParamsFilter() { NbTextBox = 1, NbColumn = 1, VerticalSpace = -3, HorizontalSpace = 10, HorizontalPaddingLeft = 10, WidthColumn = new int[] { 230 } };
            m_FilterPN.TextBoxAssociation.Add(new ParamsTextBox() { TableName = "BOM", Field = "Part Number", Type = ParamsTextBox.InputType.eInputTextBox, Description = "", Enabled = new bool[] { true }, DefaultValue = "" });
            m_FilterPN.Initialize(0, true);
            m_FilterPN.ActValidationTextBox = () => { UpdateParams(false); };

            m_CBReserved.Text = "Reserved (" + PCBASelected + ")";
            m_CBOnOrder.Text = "On order (" + PCBASelected + ")";
            m_CBView.Items.AddRange(m_strViews);
            m_CBView.SelectedIndex = m_iViewSum;
            m_CBView.SelectedIndexChanged += (object sender, EventArgs e) => { ShowView(false); };
            m_CBReserved.CheckStateChanged += (object sender, EventArgs e) => { ShowView(true); };
            m_CBOnOrder.CheckStateChanged += (object sender, EventArgs e) => { ShowView(true); };

            List<STParamsButton> l_Buttons = x_ActPCBAStockDetails.InitListPCBAStockDetailsButtonBottom();
            m_BtnAreaBottom = new CreateButtonArea(m_PanelBtnBottom);
            m_BtnAreaBottom.PaddingHorizontal = 10;
            m_BtnAreaBottom.PaddingVertical = 5;
            m_BtnAreaBottom.WidthButton = 170;
            m_BtnAreaBottom.NbBtnPerCol = 2;
            m_BtnAreaBottom.CreateButton(l_Buttons.Count);
            m_BtnAreaBottom.ChangeParameter(l_Buttons);
            m_PanelBtnBottom.Size = m_BtnAreaBottom.GetSize();

            UpdateParams(false);
            this.SizeChanged += (object sender, EventArgs e) => { ResizeComponents(); };

            this.Show();
            ResizeComponents();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Reloads the PCBA and the current view; x_bStockChanged (the stock was changed
        /// elsewhere) keeps the same PN selected when it is still listed.
        /// </summary>
        public void UpdateParams(bool x_bStockChanged)
        {
            m_SqlListPCBA.RefreshAll();
            ShowView(x_bStockChanged);
        }

        /// <summary>
        /// Puts the selected PN into the filter, or clears the filter when it holds one; the
        /// button text says which one the next click does.
        /// </summary>
        public void FastSearchPN()
        {
            if (m_FilterPN.GetDataTextBox(0) == "")
            {
                if (PartNumberSelected != "") m_FilterPN.SetValue("BOM", "Part Number", PartNumberSelected);
            }
            else m_FilterPN.SetValue("BOM", "Part Number", "");
        }

        /// <summary>
        /// Exports the current view into an excel file (optionally a PDF too) with the export
        /// parameters of the view, proposed in the folder of the PCBA.
        /// </summary>
        public void ExportCurrentTable()
        {
            int l_iView = m_CBView.SelectedIndex;
            Dictionary<string, string> l_DicTitle = new Dictionary<string, string>();
            l_DicTitle.Add("$CurrentPCB", PCBASelected);
            l_DicTitle.Add("$PCBDesc", m_RequestSimplifier.DataPCBA(PCBASelected, "Description"));
            l_DicTitle.Add("$Date", Global.CurrentDate);
            ExportExcel l_Params = Utils.ChangeExcelParam(m_ParamsExportViews[l_iView], l_DicTitle);

            string l_strFileName = PCBASelected + "_Stock_" + m_strViews[l_iView].Replace(" ", "").Replace(".", "");
            bool l_bPDF = MessageBox.Show("Export also into a PDF file ?", "Export view", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

            ManageStock.ExportTable(m_SqlListPCBAStock.CurrentDataTable, l_Params, m_RequestSimplifier.DataPCBA(PCBASelected, "Path"), false, l_strFileName, l_bPDF);
        }
        #endregion

        #region Methods
        private Dictionary<string, string> GetValueWildChar()
        {
            Dictionary<string, string> l_DicWildChars = new Dictionary<string, string>();
            l_DicWildChars.Add("$CurrentPCB", PCBASelected);
            return l_DicWildChars;
        }

        /// <summary>
        /// Condition of the PN filter on the column shown as "Part Number" in the view (BOM or
        /// BOMorder), "1" when the filter is empty.
        /// </summary>
        private string PNCondition(ParamsSqlList x_Params)
        {
            string l_strPN = m_FilterPN.GetDataTextBox(0);
            if (l_strPN == "") return "1";
            Table l_Table = x_Params.Tables.First(x_Table => x_Table.Columns.Any(x_Column => (x_Column.Alias ?? x_Column.Field) == "Part Number"));
            return MySQLRequestCreator.CreateCondition(l_Table.TableName, l_Table.Columns.First(x_Column => (x_Column.Alias ?? x_Column.Field) == "Part Number").Field, l_strPN);
        }

        /// <summary>
        /// Loads the view chosen in m_CBView. The Reserved/On order boxes filter the stock of the
        /// Details and Sum views only.
        /// </summary>
        private void ShowView(bool x_bKeepSelection)
        {
            string l_strPN = PartNumberSelected;
            int l_iView = m_CBView.SelectedIndex;
            SqlListParameters l_Params = m_ParamsSqlListViews[l_iView];

            // A copy gets the board name, so the shared parameters keep their $CurrentPCB.
            m_SqlListPCBAStock.Params = Utils.ChangeSqlListParameters(l_Params, GetValueWildChar(), true).SqlList;
            m_SqlListPCBAStock.m_ParamsSmartList = l_Params.SmartSqlList;
            m_CBReserved.Enabled = m_CBOnOrder.Enabled = (l_iView == m_iViewDetails || l_iView == m_iViewSum);

            string l_strCondition = "1";
            if (l_iView == m_iViewDetails)
            {
                // CreateExtraCondition adds the AND conditions to the list and gives the OR part
                // (" OR (...)"), so both are kept together inside the parentheses.
                List<Condition> l_lstCondition = new List<Condition>();
                string l_strOtherCondition = m_StockManagement.CreateExtraCondition(l_lstCondition, ExtraFilter);
                l_strCondition = "(" + MySQLRequestCreator.CreateCondition(l_lstCondition.ToArray(), true) + ")" + l_strOtherCondition;
            }
            m_SqlListPCBAStock.RefreshAll(l_strCondition, new string[] { PNCondition(m_SqlListPCBAStock.Params) });
            if (l_iView == m_iViewSum) m_SqlListPCBAStock.ChangeDataSource(SumStock(m_SqlListPCBAStock.CurrentDataTable));

            m_BtnAreaBottom.ChangeText(m_ActPCBAStockDetails.IndexButtonGetPNClearFilter, m_FilterPN.GetDataTextBox(0) == "" ? "get PN (S+DClic)" : "Clear filter (S+DClic)");
            if (x_bKeepSelection) m_SqlListPCBAStock.GoToRowWithValue("Part Number", l_strPN);
            else m_SqlListPCBAStock.GoTo1stRow();
            ResizeComponents();
        }

        /// <summary>
        /// Adds to the PNs of the Sum view their stock (filtered as the boxes say) and the
        /// quantity in preparation or sent (every order), with ManageStock.SumStockPN and
        /// SumSentInPrepRqst. A PN without any gets 0.
        /// </summary>
        private Tuple<DataTable, Dictionary<string, int>> SumStock(DataTable x_dtPN)
        {
            string[] l_strPNs = x_dtPN.AsEnumerable().Select(x_Row => x_Row["Part Number"].ToString()).Where(x_strPN => x_strPN != "").Distinct().ToArray();
            DataTable l_dtStock = m_StockManagement.SumStockPN(l_strPNs, ExtraFilter);
            DataTable l_dtPrep = m_ConnectedDataBase.SendRequest(m_StockManagement.SumSentInPrepRqst(l_strPNs), ManageDataBase.Access.Read);

            x_dtPN.Columns.Add("Stock Qty", typeof(int));
            x_dtPN.Columns.Add("In prep/Sent Qty", typeof(int));
            foreach (DataRow l_Row in x_dtPN.Rows)
            {
                DataRow l_RowStock = l_dtStock.AsEnumerable().FirstOrDefault(x_Row => x_Row["Part Number"].ToString() == l_Row["Part Number"].ToString());
                DataRow l_RowPrep = l_dtPrep.AsEnumerable().FirstOrDefault(x_Row => x_Row["Part Number"].ToString() == l_Row["Part Number"].ToString());
                l_Row["Stock Qty"] = l_RowStock == null ? 0 : Convert.ToInt32(l_RowStock["Stock Qty"]);
                l_Row["In prep/Sent Qty"] = l_RowPrep == null ? 0 : Convert.ToInt32(l_RowPrep["In prep/Sent Qty"]);
            }

            Dictionary<string, int> l_DicWidth = ManageDataTable.OrdereringTable(ManageDataTable.InitDictionnary(m_SqlListPCBAStock.Params.Tables))
                .ToDictionary(x_Table => x_Table.Columns[0].Alias ?? x_Table.Columns[0].Field, x_Table => x_Table.Columns[0].Width);
            l_DicWidth.Add("Stock Qty", 70);
            l_DicWidth.Add("In prep/Sent Qty", 90);
            return new Tuple<DataTable, Dictionary<string, int>>(x_dtPN, l_DicWidth);
        }

        /// <summary>
        /// Positions each control below the previous one, so the order of these lines matters.
        /// </summary>
        private void ResizeComponents()
        {
            m_lbTitle.Location = new Point((this.ClientSize.Width - m_lbTitle.Size.Width - m_lbTitlePCBA.Size.Width) / 2, 0);
            m_lbTitlePCBA.Location = new Point(m_lbTitle.Location.X + m_lbTitle.Size.Width, m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitlePCBA.Size.Height) / 2);
            m_SqlListPCBA.Location = new Point(0, m_lbTitle.Location.Y + m_lbTitle.Size.Height + 5);
            m_SqlListPCBA.AdjustSize(new Size(this.ClientSize.Width - 20, m_iHeightSqlListPCBA), 0, true);

            // Filter, view and stock boxes on one row under the PCBA
            m_FilterPN.AutoAdjustColumn();
            int l_iPosY = m_SqlListPCBA.Location.Y + m_iHeightSqlListPCBA + 8;
            m_FilterPN.Location = new Point(0, l_iPosY);
            m_lbView.Location = new Point(m_FilterPN.Location.X + m_FilterPN.Width + 10, l_iPosY + 3);
            m_CBView.Location = new Point(m_lbView.Location.X + m_lbView.Width + 3, l_iPosY);
            m_CBReserved.Location = new Point(m_CBView.Location.X + m_CBView.Width + 20, l_iPosY);
            m_CBOnOrder.Location = new Point(m_CBReserved.Location.X + m_CBReserved.Width + 10, l_iPosY);

            // The bottom button panel stays at the bottom; the stock list fills the space above.
            m_PanelBtnBottom.Location = new Point(0, this.ClientSize.Height - m_PanelBtnBottom.Height - 5);
            m_SqlListPCBAStock.Location = new Point(0, l_iPosY + Math.Max(m_FilterPN.Height, m_CBView.Height) + 5);
            m_SqlListPCBAStock.AdjustSize(new Size(this.ClientSize.Width - 20, m_PanelBtnBottom.Location.Y - m_SqlListPCBAStock.Location.Y - 5), 20);
        }
        #endregion

        #region Visual Studio Generated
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
            this.m_lbTitlePCBA = new System.Windows.Forms.Label();
            this.m_lbTitle = new System.Windows.Forms.Label();
            this.m_SqlListPCBA = new GUI.SmartSqlList();
            this.m_FilterPN = new GUI.ManageFilter();
            this.m_lbView = new System.Windows.Forms.Label();
            this.m_CBView = new System.Windows.Forms.ComboBox();
            this.m_CBReserved = new System.Windows.Forms.CheckBox();
            this.m_CBOnOrder = new System.Windows.Forms.CheckBox();
            this.m_SqlListPCBAStock = new GUI.SmartSqlList();
            this.m_PanelBtnBottom = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_lbTitlePCBA
            // 
            this.m_lbTitlePCBA.AutoSize = true;
            this.m_lbTitlePCBA.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitlePCBA.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.m_lbTitlePCBA.Location = new System.Drawing.Point(500, 20);
            this.m_lbTitlePCBA.Name = "m_lbTitlePCBA";
            this.m_lbTitlePCBA.Size = new System.Drawing.Size(146, 25);
            this.m_lbTitlePCBA.TabIndex = 1;
            this.m_lbTitlePCBA.Text = "Not initialized";
            // 
            // m_lbTitle
            // 
            this.m_lbTitle.AutoSize = true;
            this.m_lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.3F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.m_lbTitle.Location = new System.Drawing.Point(250, 13);
            this.m_lbTitle.Name = "m_lbTitle";
            this.m_lbTitle.Size = new System.Drawing.Size(240, 32);
            this.m_lbTitle.TabIndex = 0;
            this.m_lbTitle.Text = "PCBA STOCK :";
            // 
            // m_SqlListPCBA
            // 
            this.m_SqlListPCBA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListPCBA.Location = new System.Drawing.Point(15, 55);
            this.m_SqlListPCBA.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListPCBA.Name = "m_SqlListPCBA";
            this.m_SqlListPCBA.Size = new System.Drawing.Size(1000, 45);
            this.m_SqlListPCBA.TabIndex = 2;
            // 
            // m_FilterPN
            // 
            this.m_FilterPN.Location = new System.Drawing.Point(15, 110);
            this.m_FilterPN.Name = "m_FilterPN";
            this.m_FilterPN.Size = new System.Drawing.Size(260, 30);
            this.m_FilterPN.TabIndex = 3;
            // 
            // m_lbView
            // 
            this.m_lbView.AutoSize = true;
            this.m_lbView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbView.Location = new System.Drawing.Point(290, 113);
            this.m_lbView.Name = "m_lbView";
            this.m_lbView.Size = new System.Drawing.Size(40, 13);
            this.m_lbView.TabIndex = 4;
            this.m_lbView.Text = "View :";
            // 
            // m_CBView
            // 
            this.m_CBView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBView.Location = new System.Drawing.Point(335, 110);
            this.m_CBView.Name = "m_CBView";
            this.m_CBView.Size = new System.Drawing.Size(110, 21);
            this.m_CBView.TabIndex = 5;
            // 
            // m_CBReserved
            // 
            this.m_CBReserved.AutoSize = true;
            this.m_CBReserved.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.m_CBReserved.Location = new System.Drawing.Point(465, 112);
            this.m_CBReserved.Name = "m_CBReserved";
            this.m_CBReserved.Size = new System.Drawing.Size(160, 17);
            this.m_CBReserved.TabIndex = 6;
            this.m_CBReserved.Text = "Reserved";
            this.m_CBReserved.ThreeState = true;
            this.m_CBReserved.UseVisualStyleBackColor = true;
            // 
            // m_CBOnOrder
            // 
            this.m_CBOnOrder.AutoSize = true;
            this.m_CBOnOrder.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.m_CBOnOrder.Location = new System.Drawing.Point(640, 112);
            this.m_CBOnOrder.Name = "m_CBOnOrder";
            this.m_CBOnOrder.Size = new System.Drawing.Size(160, 17);
            this.m_CBOnOrder.TabIndex = 7;
            this.m_CBOnOrder.Text = "On order";
            this.m_CBOnOrder.ThreeState = true;
            this.m_CBOnOrder.UseVisualStyleBackColor = true;
            // 
            // m_SqlListPCBAStock
            // 
            this.m_SqlListPCBAStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListPCBAStock.Location = new System.Drawing.Point(15, 145);
            this.m_SqlListPCBAStock.RowSelection = true;
            this.m_SqlListPCBAStock.Desc = "PN(s)";
            this.m_SqlListPCBAStock.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListPCBAStock.Name = "m_SqlListPCBAStock";
            this.m_SqlListPCBAStock.Size = new System.Drawing.Size(1000, 480);
            this.m_SqlListPCBAStock.TabIndex = 8;
            // 
            // m_PanelBtnBottom
            // 
            this.m_PanelBtnBottom.Location = new System.Drawing.Point(15, 650);
            this.m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            this.m_PanelBtnBottom.Size = new System.Drawing.Size(1000, 100);
            this.m_PanelBtnBottom.TabIndex = 9;
            // 
            // PCBAStockDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 800);
            this.Controls.Add(this.m_PanelBtnBottom);
            this.Controls.Add(this.m_SqlListPCBAStock);
            this.Controls.Add(this.m_CBOnOrder);
            this.Controls.Add(this.m_CBReserved);
            this.Controls.Add(this.m_CBView);
            this.Controls.Add(this.m_lbView);
            this.Controls.Add(this.m_FilterPN);
            this.Controls.Add(this.m_SqlListPCBA);
            this.Controls.Add(this.m_lbTitlePCBA);
            this.Controls.Add(this.m_lbTitle);
            this.Name = "PCBAStockDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PCBAStockDetails";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private Label m_lbTitlePCBA;
        private Label m_lbTitle;
        private SmartSqlList m_SqlListPCBA;
        private ManageFilter m_FilterPN;
        private Label m_lbView;
        private ComboBox m_CBView;
        private CheckBox m_CBReserved;
        private CheckBox m_CBOnOrder;
        /// <summary>
        /// The stock list of the PCBA (public, the actions pass it to the PN windows)
        /// </summary>
        public SmartSqlList m_SqlListPCBAStock;
        private Panel m_PanelBtnBottom;
    }
}
