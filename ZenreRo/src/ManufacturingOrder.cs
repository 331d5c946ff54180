using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GUI;
using Tools;

namespace ZenreRo
{
    /// <summary>
    /// Manufacturing orders of one PCBA, their delivery notes (DN) and the parts prepared for them
    /// (BOMorder). The constructor calls Show() itself, so creating an instance opens the window.
    /// </summary>
    public class ManufacturingOrder : FormTemplate
    {
        #region Attributes
        private readonly ManageDataBase m_ConnectedDataBase;
        private readonly RequestSimplifier m_RequestSimplifier;
        private readonly ManageStock m_StockManagement;
        private CreateButtonArea m_BtnAreaBottom;
        /// <summary>
        /// Texts of m_CBQtyFilter. The list parameters and exports share its index. "Remaining"
        /// and "To return" are computed here from the BOM and the prepared parts, so they have no
        /// list parameters of their own.
        /// </summary>
        private static readonly string[] m_strViews = { "Stock only", "Sent only", "In prep.", "Supplied by MFR", "Synthesis", "All", "Returned", "Remaining", "To return" };
        private const int m_iViewSynthesis = 4;
        private const int m_iViewRemaining = 7;
        private const int m_iViewToReturn = 8;
        private readonly SqlListParameters[] m_ParamsSqlListDelivery;
        private readonly ExportExcel[] m_ParamsExportDelivery;
        private readonly ExportExcel m_ParamsExportDeliveryNote;
        /// <summary>
        /// Computed views of the loaded manufacturing order, see ComputeViews.
        /// </summary>
        private DataTable m_dtRemaining = new DataTable();
        private DataTable m_dtToReturn = new DataTable();
        private string m_strMFGOrderLoaded = null;
        /// <summary>
        /// Set while the lists are reloaded, so the selection events of the reload do nothing.
        /// </summary>
        private bool m_bRefreshing = false;
        /// <summary>
        /// Fixed pixel height of the manufacturing order list; the delivery list takes the rest.
        /// </summary>
        private readonly int m_iHeightSqlListMfr = 130;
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
        /// The manufacturing order selected in the upper list
        /// </summary>
        public string SelectedMFGOrder
        {
            get { return m_SqlListMfr.GetData("MFG Order"); }
        }

        /// <summary>
        /// The PN of the selected row of the delivery list
        /// </summary>
        public string PartNumberSelected
        {
            get { return m_SqlListDelivery.GetData("Part Number"); }
        }

        /// <summary>
        /// The delivery note chosen in the drop-down list (new preparations go into it)
        /// </summary>
        public string DeliveryNoteSelected
        {
            get { return m_CBDN.Text; }
        }

        /// <summary>
        /// The DN of the selected row when the view has one (prepared, sent, to return...),
        /// otherwise the delivery note of the drop-down list.
        /// </summary>
        public string SelectedDN
        {
            get
            {
                string l_strDN = m_SqlListDelivery.GetData("DN N°");
                return l_strDN != "" ? l_strDN : m_CBDN.Text;
            }
        }

        /// <summary>
        /// The preparation (BOMorder N°) of the selected row; for the views without N° it is
        /// guessed from the PN, the DN and the delivered quantity (null when not found).
        /// </summary>
        public string BOMorderID
        {
            get
            {
                string l_strID = m_SqlListDelivery.GetData("N°");
                if (l_strID == "" && PartNumberSelected != "")
                    l_strID = m_RequestSimplifier.GuessBOMorderID(PartNumberSelected, SelectedDN, m_SqlListDelivery.GetData("Delivered Qty"));
                return l_strID;
            }
        }

        /// <summary>
        /// The PCBA whose reserved and on order stock is offered by the pick dialog: the PCBA of
        /// this window.
        /// </summary>
        public string PCBAforPotReturn
        {
            get { return PCBASelected; }
        }

        /// <summary>
        /// Quantity of the selected PN still to be prepared for the manufacturing order, 0 when
        /// none is (see the "Remaining" view).
        /// </summary>
        public int RemainQuantity
        {
            get
            {
                DataRow l_Row = m_dtRemaining.AsEnumerable().FirstOrDefault(x_Row => x_Row.Field<string>("Part Number") == PartNumberSelected);
                return l_Row == null ? 0 : l_Row.Field<int>("Remaining Qty");
            }
        }

        /// <summary>
        /// Potential return of the selected PN for the selected DN, 0 when there is none (see the
        /// "To return" view).
        /// </summary>
        public int PotentialReturned
        {
            get
            {
                DataRow l_Row = m_dtToReturn.AsEnumerable().FirstOrDefault(x_Row => x_Row.Field<string>("Part Number") == PartNumberSelected && x_Row.Field<string>("DN N°") == SelectedDN);
                return l_Row == null ? 0 : l_Row.Field<int>("Pot. Return");
            }
        }

        /// <summary>
        /// Selects the next row of the delivery list and gives its PN; null on the last row.
        /// </summary>
        public string NextPN
        {
            get
            {
                if (m_SqlListDelivery.CurrentRowSelect >= m_SqlListDelivery.TotalRow - 1) return null;
                return m_SqlListDelivery.GetNextData("Part Number");
            }
        }

        /// <summary>
        /// Selects the previous row of the delivery list and gives its PN; null on the first row.
        /// </summary>
        public string PreviousPN
        {
            get
            {
                if (m_SqlListDelivery.CurrentRowSelect <= 0) return null;
                return m_SqlListDelivery.GetPreviousData("Part Number");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds and shows the window. The delivery lists and their exports are given in the
        /// order of m_strViews; x_ExportDeliveryNote is the delivery note sent to the manufacturer.
        /// </summary>
        public ManufacturingOrder(ManageDataBase x_DataBase, string x_strPCB, SqlListParameters x_ParamsSqlListMfr, ActionSQlList x_ActionSqlListDelivery,
            SqlListParameters x_ParamsStockOnly, SqlListParameters x_ParamsSentOnly, SqlListParameters x_ParamsInPrep, SqlListParameters x_ParamsSuppliedByMfr,
            SqlListParameters x_ParamsSynthesis, SqlListParameters x_ParamsStockAll, SqlListParameters x_ParamsReturned, MainActionMfrOrder x_ActMfrOrder,
            ExportExcel x_ExportStockOnly, ExportExcel x_ExportSentOnly, ExportExcel x_ExportInPrep, ExportExcel x_ExportSuppliedByMfr, ExportExcel x_ExportSynthesis,
            ExportExcel x_ExportAll, ExportExcel x_ExportReturned, ExportExcel x_ExportRemaining, ExportExcel x_ExportToReturn, ExportExcel x_ExportDeliveryNote)
        {
            InitializeComponent();

            m_ConnectedDataBase = x_DataBase;
            PCBASelected = x_strPCB;
            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
            m_StockManagement = new ManageStock(m_ConnectedDataBase);
            m_ParamsSqlListDelivery = new SqlListParameters[] { x_ParamsStockOnly, x_ParamsSentOnly, x_ParamsInPrep, x_ParamsSuppliedByMfr, x_ParamsSynthesis, x_ParamsStockAll, x_ParamsReturned, null, null };
            m_ParamsExportDelivery = new ExportExcel[] { x_ExportStockOnly, x_ExportSentOnly, x_ExportInPrep, x_ExportSuppliedByMfr, x_ExportSynthesis, x_ExportAll, x_ExportReturned, x_ExportRemaining, x_ExportToReturn };
            m_ParamsExportDeliveryNote = x_ExportDeliveryNote;

            // The delivery list is set up first: selecting a manufacturing order loads it.
            m_SqlListDelivery.ConnectedDataBase = m_ConnectedDataBase;
            m_SqlListDelivery.ActionOnList = x_ActionSqlListDelivery;

            // A copy gets the board name, so the shared parameters keep their $CurrentPCB.
            m_SqlListMfr.Params = Utils.ChangeSqlListParameters(x_ParamsSqlListMfr, GetValueWildChar(), true).SqlList;
            m_SqlListMfr.m_ParamsSmartList = x_ParamsSqlListMfr.SmartSqlList;
            m_SqlListMfr.ConnectedDataBase = m_ConnectedDataBase;
            m_SqlListMfr.ActionOnList = new ActionSQlList()
            {
                m_ActSelectedIndexChanged = () => { if (!m_bRefreshing && SelectedMFGOrder != m_strMFGOrderLoaded) RefreshDelivery(false); }
            };

            m_CBQtyFilter.Items.AddRange(m_strViews);
            m_CBQtyFilter.SelectedIndex = m_iViewRemaining;
            m_CBQtyFilter.SelectedIndexChanged += (object sender, EventArgs e) => { if (!m_bRefreshing) ShowView(false); };
            m_CBDN.SelectedIndexChanged += (object sender, EventArgs e) => { UpdateDNState(); };

            List<GUI.Params.STParamsButton> l_Buttons = x_ActMfrOrder.InitListMfrOrderButton();
            m_BtnAreaBottom = new CreateButtonArea(m_PanelBtnBottom);
            m_BtnAreaBottom.PaddingHorizontal = 10;
            m_BtnAreaBottom.PaddingVertical = 5;
            m_BtnAreaBottom.WidthButton = 170;
            m_BtnAreaBottom.NbBtnPerCol = 3;
            m_BtnAreaBottom.CreateButton(l_Buttons.Count);
            m_BtnAreaBottom.ChangeParameter(l_Buttons);
            m_PanelBtnBottom.Size = m_BtnAreaBottom.GetSize();

            RefreshMfgList(false, true);
            this.SizeChanged += (object sender, EventArgs e) => { ResizeComponents(); };

            this.Show();
            ResizeComponents();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Reloads the delivery list and the delivery notes; x_bAllLists also reloads the
        /// manufacturing orders. With x_bKeepSelection the same PN stays selected when it is
        /// still listed.
        /// </summary>
        public void RefreshMfgList(bool x_bKeepSelection, bool x_bAllLists)
        {
            if (x_bAllLists)
            {
                string l_strMFGOrder = SelectedMFGOrder;
                m_bRefreshing = true;
                m_SqlListMfr.RefreshAll();
                m_SqlListMfr.GoToRowWithValue("MFG Order", l_strMFGOrder);
                m_bRefreshing = false;
            }
            RefreshDelivery(x_bKeepSelection);
        }

        /// <summary>
        /// Adds a delivery note to the selected manufacturing order and selects it.
        /// </summary>
        public void NewDeliveryNote()
        {
            string l_strMFGOrder = SelectedMFGOrder;
            if (!m_RequestSimplifier.FieldValueExists("MFGorder", "MFG Order", l_strMFGOrder))
            {
                MessageBox.Show("Manufacturing order not found, please select one in the list", "New Delivery Note", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show("Create a new delivery note for the manufacturing order '" + l_strMFGOrder + "' ?", "New Delivery Note", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;

            // The DN number is given by the database (auto increment).
            string l_strDN = m_ConnectedDataBase.SendInsertRequest(MySQLRequestCreator.InsertInTable("BL", "MFG Order=" + l_strMFGOrder, "Sent=0"), ManageDataBase.Access.Write).ToString();
            m_CBDN.Items.Add(l_strDN);
            m_CBDN.Text = l_strDN;
            RefreshDelivery(true);
        }

        /// <summary>
        /// Deletes the delivery note of the drop-down list. Only a DN not sent and without any
        /// prepared part can be deleted, so no stock is lost.
        /// </summary>
        public void DeleteDeliveryNote()
        {
            string l_strDN = DeliveryNoteSelected;
            if (m_RequestSimplifier.IsDNSent(l_strDN) != 0)
            {
                MessageBox.Show("Please select a delivery note in preparation (not sent yet)", "Delete Delivery Note", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOMorder", new string[] { "N°" }, MySQLRequestCreator.CreateCondition("BOMorder", "DN N°", l_strDN)), ManageDataBase.Access.Read).Rows.Count > 0)
            {
                MessageBox.Show("The delivery note n°" + l_strDN + " has prepared PN(s), please put them back into stock before ('Check PN' then 'Back all')", "Delete Delivery Note", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show("Are you sure you want to delete the delivery note n°" + l_strDN + " ?", "Delete Delivery Note", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;

            m_ConnectedDataBase.SendRequest(MySQLRequestCreator.DeleteTableRowFromCond("BL", MySQLRequestCreator.CreateCondition("BL", "DN N°", l_strDN)), ManageDataBase.Access.Write);
            RefreshDelivery(true);
        }

        /// <summary>
        /// Exports the delivery note of the drop-down list (Excel and PDF) and sets it as sent,
        /// through ManageStock.SentDeliveryNote. Every PN of the BOM must be verified or approved.
        /// </summary>
        public void SendDeliveryNote()
        {
            string l_strDN = DeliveryNoteSelected;
            if (m_RequestSimplifier.IsDNSent(l_strDN) != 0)
            {
                MessageBox.Show("Please select a delivery note in preparation (not sent yet)", "Send Delivery Note", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show("Export the delivery note n°" + l_strDN + " and set it as sent ?\nNB: its prepared parts can't be changed afterwards", "Send Delivery Note", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;

            // The BOM of the PCBA whose workflow status is checked before the export; the same
            // references as the delivered parts (no NC, TP, VIS, nor NoExport).
            Condition[] l_BOMCondition = new Condition[]
            {
                new Condition() { Table = "BOM", Restriction = "PCB=$CurrentPCB" },
                new Condition() { Table = "BOM", Restriction = "NoExport=0" },
                new Condition() { Table = "BOM", Restriction = "Value=!TP" },
                new Condition() { Table = "BOM", Restriction = "Value=!VIS" }
            };
            if (m_StockManagement.SentDeliveryNote(l_strDN, m_ParamsExportDeliveryNote, l_BOMCondition))
            {
                MessageBox.Show("The delivery note n°" + l_strDN + " has been sent", "Send Delivery Note", MessageBoxButtons.OK, MessageBoxIcon.Information);
                RefreshDelivery(true);
            }
        }

        /// <summary>
        /// Exports the current view into an excel file (optionally a PDF too) with the export
        /// parameters of the view; the title fields are those of the delivery note of the
        /// drop-down list.
        /// </summary>
        public void ExportCurrentTable()
        {
            int l_iView = m_CBQtyFilter.SelectedIndex;
            DataTable l_DataTable = (l_iView == m_iViewRemaining) ? m_dtRemaining : (l_iView == m_iViewToReturn) ? m_dtToReturn : m_SqlListDelivery.CurrentDataTable;
            ExportExcel l_Params = Utils.ChangeCharAllParamExportDeliveryNote(m_ParamsExportDelivery[l_iView], DeliveryNoteSelected, m_ConnectedDataBase);

            // Files go into the Delivery_Notes folder of the PCBA, as the sent delivery notes.
            string l_strPath = m_RequestSimplifier.DataPCBA(PCBASelected, "Path");
            bool l_bCreateDirectory = !string.IsNullOrEmpty(l_strPath);
            if (l_bCreateDirectory) l_strPath = l_strPath.TrimEnd('\\') + "\\Delivery_Notes";
            string l_strFileName = PCBASelected + "_ODR" + SelectedMFGOrder + "_" + m_strViews[l_iView].Replace(" ", "").Replace(".", "");
            bool l_bPDF = MessageBox.Show("Export also into a PDF file ?", "Export view", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

            ManageStock.ExportTable(l_DataTable, l_Params, l_strPath, l_bCreateDirectory, l_strFileName, l_bPDF);
        }
        #endregion

        #region Methods
        private Dictionary<string, string> GetValueWildChar()
        {
            Dictionary<string, string> l_DicWildChars = new Dictionary<string, string>();
            l_DicWildChars.Add("$CurrentPCB", PCBASelected);
            l_DicWildChars.Add("$CurrentMFGOrder", SelectedMFGOrder);
            return l_DicWildChars;
        }

        /// <summary>
        /// Loads everything that depends on the selected manufacturing order: its delivery notes,
        /// the computed views and the current view.
        /// </summary>
        private void RefreshDelivery(bool x_bKeepSelection)
        {
            m_bRefreshing = true;
            m_strMFGOrderLoaded = SelectedMFGOrder;

            // The chosen DN is kept when it still exists, else the last one (the newest) is taken.
            string l_strDN = m_CBDN.Text;
            m_CBDN.Items.Clear();
            m_CBDN.Items.AddRange(m_RequestSimplifier.GetDNFromMfgOrder(m_strMFGOrderLoaded));
            if (m_CBDN.Items.Contains(l_strDN)) m_CBDN.Text = l_strDN;
            else if (m_CBDN.Items.Count > 0) m_CBDN.SelectedIndex = m_CBDN.Items.Count - 1;
            else m_CBDN.Text = "";
            UpdateDNState();

            ComputeViews();
            ShowView(x_bKeepSelection);
            m_bRefreshing = false;
        }

        /// <summary>
        /// Shows whether the delivery note of the drop-down list is sent.
        /// </summary>
        private void UpdateDNState()
        {
            switch (m_RequestSimplifier.IsDNSent(m_CBDN.Text))
            {
                case 1:
                    m_lbDNState.Text = "Sent " + m_RequestSimplifier.GetDNData(m_CBDN.Text, "Emission Date");
                    m_lbDNState.ForeColor = Color.Green;
                    break;
                case 0:
                    m_lbDNState.Text = "In preparation";
                    m_lbDNState.ForeColor = Color.DarkOrange;
                    break;
                default:
                    m_lbDNState.Text = "No delivery note";
                    m_lbDNState.ForeColor = Color.Red;
                    break;
            }
        }

        /// <summary>
        /// Builds the two computed views of the loaded manufacturing order.
        /// Remaining: per PN of the BOM (SC/RP references count for their SC_PN), unitary qty x
        /// boards qty less every quantity already delivered for the order (in prep., sent or
        /// supplied by MFR); only rows above 0. Example: 3 references, 10 boards and 25 delivered
        /// give 5 remaining.
        /// To return: per sent DN and PN taken from stock and not returned yet, the quantity
        /// delivered less unitary qty x boards qty; only rows above 0 (as ManageStock.GetStockPotRet).
        /// </summary>
        private void ComputeViews()
        {
            int l_iBoardsQty = Utils.StringToInt(m_RequestSimplifier.GetMFGData(m_strMFGOrderLoaded, "Boards Qty"));

            // Parts prepared for the delivery notes of the order
            DataTable l_dtPrep = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(
                new Table[] {
                    new Table() { TableName = "BOMorder", Columns = new Column[] { new Column() { Field = "DN N°" }, new Column() { Field = "PN" }, new Column() { Field = "Delivered Qty" }, new Column() { Field = "Unitary Qty" }, new Column() { Field = "Returned" }, new Column() { Field = "SuppliedMFR" } } },
                    new Table() { TableName = "BL", Columns = new Column[] { new Column() { Field = "Sent" } } } },
                new Association[] { new Association() { TableName1 = "BOMorder", Field1 = "DN N°", TableName2 = "BL", Field2 = "DN N°" } },
                MySQLRequestCreator.CreateCondition("BL", "MFG Order", m_strMFGOrderLoaded)), ManageDataBase.Access.Read);

            // References of the BOM; NC, TP and VIS are not delivered (same rule as RequestSimplifier.CountPNInPrep).
            DataTable l_dtBOM = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new string[] { "Part Number", "Value", "SC_PN", "Short Description" },
                MySQLRequestCreator.CreateCondition("BOM", "PCB=" + PCBASelected, "NoExport=0")), ManageDataBase.Access.Read);

            m_dtRemaining = new DataTable();
            m_dtRemaining.Columns.Add("Part Number", typeof(string));
            m_dtRemaining.Columns.Add("Short Description", typeof(string));
            m_dtRemaining.Columns.Add("Unitary Qty", typeof(int));
            m_dtRemaining.Columns.Add("Required Qty", typeof(int));
            m_dtRemaining.Columns.Add("Delivered Qty", typeof(int));
            m_dtRemaining.Columns.Add("Remaining Qty", typeof(int));
            // Nothing is required before a manufacturing order is selected.
            if (!string.IsNullOrEmpty(m_strMFGOrderLoaded))
            {
                var l_PNs = l_dtBOM.AsEnumerable()
                    .Where(x_Row => !new string[] { "NC", "TP", "VIS" }.Contains(x_Row["Value"].ToString()))
                    .GroupBy(x_Row => (x_Row["Value"].ToString() == "SC" || x_Row["Value"].ToString() == "RP") ? x_Row["SC_PN"].ToString() : x_Row["Part Number"].ToString())
                    .Where(x_Group => x_Group.Key != "")
                    .OrderBy(x_Group => x_Group.Key);
                foreach (var l_PN in l_PNs)
                {
                    int l_iRequired = l_PN.Count() * l_iBoardsQty;
                    int l_iDelivered = l_dtPrep.AsEnumerable().Where(x_Row => x_Row["PN"].ToString() == l_PN.Key).Sum(x_Row => Convert.ToInt32(x_Row["Delivered Qty"]));
                    if (l_iRequired - l_iDelivered > 0)
                        m_dtRemaining.Rows.Add(l_PN.Key, l_PN.First()["Short Description"].ToString(), l_PN.Count(), l_iRequired, l_iDelivered, l_iRequired - l_iDelivered);
                }
            }

            m_dtToReturn = new DataTable();
            m_dtToReturn.Columns.Add("DN N°", typeof(string));
            m_dtToReturn.Columns.Add("Part Number", typeof(string));
            m_dtToReturn.Columns.Add("Delivered Qty", typeof(int));
            m_dtToReturn.Columns.Add("Unitary Qty", typeof(int));
            m_dtToReturn.Columns.Add("Boards Qty", typeof(int));
            m_dtToReturn.Columns.Add("Pot. Return", typeof(int));
            var l_Sent = l_dtPrep.AsEnumerable()
                .Where(x_Row => Convert.ToBoolean(x_Row["Sent"]) && !Convert.ToBoolean(x_Row["SuppliedMFR"]) && !Convert.ToBoolean(x_Row["Returned"]))
                .GroupBy(x_Row => new { DN = x_Row["DN N°"].ToString(), PN = x_Row["PN"].ToString() })
                .OrderBy(x_Group => x_Group.Key.DN).ThenBy(x_Group => x_Group.Key.PN);
            foreach (var l_DNPN in l_Sent)
            {
                int l_iDelivered = l_DNPN.Sum(x_Row => Convert.ToInt32(x_Row["Delivered Qty"]));
                int l_iUnitaryQty = Convert.ToInt32(l_DNPN.First()["Unitary Qty"]);
                if (l_iDelivered - l_iUnitaryQty * l_iBoardsQty > 0)
                    m_dtToReturn.Rows.Add(l_DNPN.Key.DN, l_DNPN.Key.PN, l_iDelivered, l_iUnitaryQty, l_iBoardsQty, l_iDelivered - l_iUnitaryQty * l_iBoardsQty);
            }
        }

        /// <summary>
        /// Loads the view chosen in m_CBQtyFilter. The computed views keep the Synthesis list
        /// parameters for the list header.
        /// </summary>
        private void ShowView(bool x_bKeepSelection)
        {
            string l_strPN = PartNumberSelected;
            int l_iView = m_CBQtyFilter.SelectedIndex;
            SqlListParameters l_Params = m_ParamsSqlListDelivery[l_iView] ?? m_ParamsSqlListDelivery[m_iViewSynthesis];

            // A copy gets the order, so the shared parameters keep their $CurrentMFGOrder.
            m_SqlListDelivery.Params = Utils.ChangeSqlListParameters(l_Params, GetValueWildChar(), true).SqlList;
            m_SqlListDelivery.m_ParamsSmartList = l_Params.SmartSqlList;
            switch (l_iView)
            {
                case m_iViewRemaining:
                    m_SqlListDelivery.ChangeDataSource(new Tuple<DataTable, Dictionary<string, int>>(m_dtRemaining,
                        new Dictionary<string, int> { { "Part Number", 110 }, { "Short Description", 260 }, { "Unitary Qty", 60 }, { "Required Qty", 70 }, { "Delivered Qty", 70 }, { "Remaining Qty", 80 } }));
                    break;
                case m_iViewToReturn:
                    m_SqlListDelivery.ChangeDataSource(new Tuple<DataTable, Dictionary<string, int>>(m_dtToReturn,
                        new Dictionary<string, int> { { "DN N°", 50 }, { "Part Number", 110 }, { "Delivered Qty", 70 }, { "Unitary Qty", 60 }, { "Boards Qty", 60 }, { "Pot. Return", 70 } }));
                    break;
                default:
                    m_SqlListDelivery.RefreshAll();
                    break;
            }
            if (x_bKeepSelection) m_SqlListDelivery.GoToRowWithValue("Part Number", l_strPN);
            else m_SqlListDelivery.GoTo1stRow();
            ResizeComponents();
        }

        /// <summary>
        /// Positions each control below the previous one, so the order of these lines matters.
        /// </summary>
        private void ResizeComponents()
        {
            m_lbTitle.Location = new Point((this.ClientSize.Width - m_lbTitle.Size.Width - m_lbTitlePCBA.Size.Width) / 2, 0);
            m_lbTitlePCBA.Location = new Point(m_lbTitle.Location.X + m_lbTitle.Size.Width, m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitlePCBA.Size.Height) / 2);
            m_lbTitleSqlListMfr.Location = new Point(0, m_lbTitle.Location.Y + m_lbTitle.Size.Height + 5);
            m_SqlListMfr.Location = new Point(0, m_lbTitleSqlListMfr.Location.Y + m_lbTitleSqlListMfr.Height);
            m_SqlListMfr.AdjustSize(new Size(this.ClientSize.Width - 20, m_iHeightSqlListMfr), 20);

            // Delivery note and view choice on one row under the manufacturing orders
            int l_iPosY = m_SqlListMfr.Location.Y + m_iHeightSqlListMfr + 8;
            m_lbDN.Location = new Point(3, l_iPosY + 3);
            m_CBDN.Location = new Point(m_lbDN.Location.X + m_lbDN.Width + 3, l_iPosY);
            m_lbDNState.Location = new Point(m_CBDN.Location.X + m_CBDN.Width + 5, l_iPosY + 3);
            m_lbQtyFilter.Location = new Point(m_lbDNState.Location.X + 230, l_iPosY + 3);
            m_CBQtyFilter.Location = new Point(m_lbQtyFilter.Location.X + m_lbQtyFilter.Width + 3, l_iPosY);

            // The bottom button panel stays at the bottom; the delivery list fills the space above.
            m_PanelBtnBottom.Location = new Point(0, this.ClientSize.Height - m_PanelBtnBottom.Height - 5);
            m_SqlListDelivery.Location = new Point(0, l_iPosY + m_CBDN.Height + 5);
            m_SqlListDelivery.AdjustSize(new Size(this.ClientSize.Width - 20, m_PanelBtnBottom.Location.Y - m_SqlListDelivery.Location.Y - 5), 20);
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
            this.m_lbTitleSqlListMfr = new System.Windows.Forms.Label();
            this.m_SqlListMfr = new GUI.SmartSqlList();
            this.m_lbDN = new System.Windows.Forms.Label();
            this.m_CBDN = new System.Windows.Forms.ComboBox();
            this.m_lbDNState = new System.Windows.Forms.Label();
            this.m_lbQtyFilter = new System.Windows.Forms.Label();
            this.m_CBQtyFilter = new System.Windows.Forms.ComboBox();
            this.m_SqlListDelivery = new GUI.SmartSqlList();
            this.m_PanelBtnBottom = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_lbTitlePCBA
            // 
            this.m_lbTitlePCBA.AutoSize = true;
            this.m_lbTitlePCBA.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitlePCBA.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.m_lbTitlePCBA.Location = new System.Drawing.Point(645, 20);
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
            this.m_lbTitle.Size = new System.Drawing.Size(390, 32);
            this.m_lbTitle.TabIndex = 0;
            this.m_lbTitle.Text = "MANUFACTURING ORDER :";
            // 
            // m_lbTitleSqlListMfr
            // 
            this.m_lbTitleSqlListMfr.AutoSize = true;
            this.m_lbTitleSqlListMfr.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitleSqlListMfr.Location = new System.Drawing.Point(12, 55);
            this.m_lbTitleSqlListMfr.Name = "m_lbTitleSqlListMfr";
            this.m_lbTitleSqlListMfr.Size = new System.Drawing.Size(180, 17);
            this.m_lbTitleSqlListMfr.TabIndex = 2;
            this.m_lbTitleSqlListMfr.Text = "Manufacturing orders :";
            // 
            // m_SqlListMfr
            // 
            this.m_SqlListMfr.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListMfr.Location = new System.Drawing.Point(15, 75);
            this.m_SqlListMfr.RowSelection = true;
            this.m_SqlListMfr.Desc = "order(s)";
            this.m_SqlListMfr.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListMfr.Name = "m_SqlListMfr";
            this.m_SqlListMfr.Size = new System.Drawing.Size(1000, 130);
            this.m_SqlListMfr.TabIndex = 3;
            // 
            // m_lbDN
            // 
            this.m_lbDN.AutoSize = true;
            this.m_lbDN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbDN.Location = new System.Drawing.Point(3, 215);
            this.m_lbDN.Name = "m_lbDN";
            this.m_lbDN.Size = new System.Drawing.Size(95, 13);
            this.m_lbDN.TabIndex = 4;
            this.m_lbDN.Text = "Delivery note :";
            // 
            // m_CBDN
            // 
            this.m_CBDN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBDN.Location = new System.Drawing.Point(100, 212);
            this.m_CBDN.Name = "m_CBDN";
            this.m_CBDN.Size = new System.Drawing.Size(90, 21);
            this.m_CBDN.TabIndex = 5;
            // 
            // m_lbDNState
            // 
            this.m_lbDNState.AutoSize = true;
            this.m_lbDNState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbDNState.Location = new System.Drawing.Point(195, 215);
            this.m_lbDNState.Name = "m_lbDNState";
            this.m_lbDNState.Size = new System.Drawing.Size(84, 13);
            this.m_lbDNState.TabIndex = 6;
            this.m_lbDNState.Text = "Not initialized";
            // 
            // m_lbQtyFilter
            // 
            this.m_lbQtyFilter.AutoSize = true;
            this.m_lbQtyFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbQtyFilter.Location = new System.Drawing.Point(430, 215);
            this.m_lbQtyFilter.Name = "m_lbQtyFilter";
            this.m_lbQtyFilter.Size = new System.Drawing.Size(40, 13);
            this.m_lbQtyFilter.TabIndex = 7;
            this.m_lbQtyFilter.Text = "View :";
            // 
            // m_CBQtyFilter
            // 
            this.m_CBQtyFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBQtyFilter.Location = new System.Drawing.Point(475, 212);
            this.m_CBQtyFilter.Name = "m_CBQtyFilter";
            this.m_CBQtyFilter.Size = new System.Drawing.Size(130, 21);
            this.m_CBQtyFilter.TabIndex = 8;
            // 
            // m_SqlListDelivery
            // 
            this.m_SqlListDelivery.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListDelivery.Location = new System.Drawing.Point(15, 240);
            this.m_SqlListDelivery.RowSelection = true;
            this.m_SqlListDelivery.Desc = "PN(s)";
            this.m_SqlListDelivery.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListDelivery.Name = "m_SqlListDelivery";
            this.m_SqlListDelivery.Size = new System.Drawing.Size(1000, 400);
            this.m_SqlListDelivery.TabIndex = 9;
            // 
            // m_PanelBtnBottom
            // 
            this.m_PanelBtnBottom.Location = new System.Drawing.Point(15, 650);
            this.m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            this.m_PanelBtnBottom.Size = new System.Drawing.Size(1000, 100);
            this.m_PanelBtnBottom.TabIndex = 10;
            // 
            // ManufacturingOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 800);
            this.Controls.Add(this.m_PanelBtnBottom);
            this.Controls.Add(this.m_SqlListDelivery);
            this.Controls.Add(this.m_CBQtyFilter);
            this.Controls.Add(this.m_lbQtyFilter);
            this.Controls.Add(this.m_lbDNState);
            this.Controls.Add(this.m_CBDN);
            this.Controls.Add(this.m_lbDN);
            this.Controls.Add(this.m_SqlListMfr);
            this.Controls.Add(this.m_lbTitleSqlListMfr);
            this.Controls.Add(this.m_lbTitlePCBA);
            this.Controls.Add(this.m_lbTitle);
            this.Name = "ManufacturingOrder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ManufacturingOrder";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private Label m_lbTitlePCBA;
        private Label m_lbTitle;
        private Label m_lbTitleSqlListMfr;
        private SmartSqlList m_SqlListMfr;
        private Label m_lbDN;
        private ComboBox m_CBDN;
        private Label m_lbDNState;
        private Label m_lbQtyFilter;
        /// <summary>
        /// View of the delivery list (public: the return dialog switches it to "To return")
        /// </summary>
        public ComboBox m_CBQtyFilter;
        /// <summary>
        /// The delivery list (public: the actions pass it to the PN windows)
        /// </summary>
        public SmartSqlList m_SqlListDelivery;
        private Panel m_PanelBtnBottom;
    }
}
