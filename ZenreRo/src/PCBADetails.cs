/*
 * Shows one PCBA in a window: a small list for the board's own record at the top, a filter panel,
 * and a BOM list below it, with two rows of buttons built from parameters the caller supplies. The
 * constructor connects the filter, both lists and the color lookup to one database connection. It
 * puts the board name in place of the $CurrentPCB placeholder in both list parameter sets, then
 * refreshes and shows the form itself. RefreshLists is the central path: it builds the BOM
 * condition from the filter, can add an Added/Modified restriction, reloads both lists and then
 * reshapes the BOM table for the current view mode. ChangeView and UpdateCustomFilterAddModify
 * step those two states, and AddReference inserts checked BOM rows for one PN.
 */
using GUI;
using GUI.Params;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Tools;
using System.Data;
using Tools.CustomMessage;

namespace ZenreRo
{
    public class PCBADetails : FormTemplate
    {
        #region Attributes
        /// <summary>
        /// One connection shared by both lists, the filter, the workflow color lookup and the
        /// inserts in AddReference.
        /// </summary>
        private readonly ManageDataBase m_ConnectedDataBase;
        /// <summary>
        /// Built on the same connection; AddReference uses it to check that a PN exists and to read
        /// its short description.
        /// </summary>
        private readonly RequestSimplifier m_RequestSimplifier;
        private CreateButtonArea m_BtnAreaTitle;
        private CreateButtonArea m_BtnAreaBottom;
        /// <summary>
        /// ChangeView moves this through Detailled, Condensed, DashCondensed and back to Detailled;
        /// RefreshLists applies it after each reload.
        /// </summary>
        private ViewMode m_TViewMode = ViewMode.Detailled;
        /// <summary>
        /// When On, RefreshLists joins a Modified-or-Added condition to the filter condition with
        /// AND.
        /// </summary>
        private CustomFilterAddModify m_TStateCustomFilter = CustomFilterAddModify.Off;
        /// <summary>
        /// Passed to ManageDataTable.CondenseList in both condensed views.
        /// </summary>
        private readonly CondensedList m_ParamsCondenseList;
        /// <summary>
        /// Fixed height in pixels for the top PCBA list at each resize; the BOM list takes what is
        /// left.
        /// </summary>
        private readonly int m_iHeightSqlListPCBA = 100;
        private IContainer components = null;
        #endregion

        #region Properties
        /// <summary>
        /// Returns the table the BOM list holds now, so in the condensed views it is the condensed
        /// table set by RefreshLists, not the raw query result.
        /// </summary>
        public DataTable CurrentDataBOM
        {
            get
            {
                return this.m_SqlListBOM.CurrentDataTable;
            }
        }
        public string SelectedBOMID
        {
            get
            {
                return this.m_SqlListBOM.GetData("BOM ID");
            }
        }
        public string PartNumberSelected
        {
            get
            {
                return this.m_SqlListBOM.GetData("Part Number");
            }
        }
        /// <summary>
        /// The board name is kept only in the title label's text; GetValueWildChar and AddReference
        /// read it back from there.
        /// </summary>
        public string PCBASelected
        {
            get { return m_lbTitlePCBA.Text; }
            set{ m_lbTitlePCBA.Text = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Order matters: InitializeComponent creates the controls, and PCBASelected must be set
        /// before GetValueWildChar builds the parameters for both lists. The buttons are created
        /// before the first RefreshLists, and the form shows itself at the end.
        /// </summary>
        public PCBADetails(ManageDataBase x_DataBase, string x_strPCBA, SqlListParameters x_ParamsSqlListPCBA, ActionSQlList x_ActSqlListPCBA,
                            FilterParameters x_ParamsFilterBOM, SqlListParameters x_ParamsSqlListBOM, CondensedList x_ParamsCondenseList,
                            ActionSQlList x_ActSqlListBOM, List<STParamsButton> x_ActBtnTitle, List<STParamsButton> x_ActBtnBottom)
        {
            {
                InitializeComponent();

                m_ConnectedDataBase = x_DataBase;
                PCBASelected = x_strPCBA;
                m_ParamsCondenseList = x_ParamsCondenseList;

                m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);

                // The $CurrentPCB placeholder in the list parameters is replaced with the board
                // name from GetValueWildChar.
                m_SqlListPCBA.Params = Utils.ChangeSqlListParameters(x_ParamsSqlListPCBA, this.GetValueWildChar(), false).SqlList;
                m_SqlListPCBA.ConnectedDataBase = m_ConnectedDataBase;
                m_SqlListPCBA.RowSelection = false;
                m_SqlListPCBA.ActionOnList = x_ActSqlListPCBA;

                this.m_FilterBOM.ClearAllFilter();
                this.m_FilterBOM.ConnectedDatabase = this.m_ConnectedDataBase;
                this.m_FilterBOM.Params = x_ParamsFilterBOM.Filter;
                this.m_FilterBOM.TextBoxAssociation.AddRange(x_ParamsFilterBOM.TextBox);
                this.m_FilterBOM.Initialize(0, true);
                // Confirming a filter text box reloads both lists with the new filter condition.
                this.m_FilterBOM.ActValidationTextBox = () => { this.RefreshLists(); };

                m_SqlListBOM.Params = Utils.ChangeSqlListParameters(x_ParamsSqlListBOM, this.GetValueWildChar(), false).SqlList;
                m_SqlListBOM.m_ParamsSmartList = x_ParamsSqlListBOM.SmartSqlList;
                m_SqlListBOM.ConnectedDataBase = m_ConnectedDataBase;
                m_SqlListBOM.ActionOnList = x_ActSqlListBOM;
                m_SqlListBOM.Desc = "part(s)";
                m_SqlListBOM.SetFieldColor("Imported Workflow Status", ManageWorkflow.WorkflowColors);

                // To Set Color to specific cell
                Func<string, byte> l_func = (x_pn) =>
                {
                    // Finds the WorkflowStatus of a part number in the PartNumber table, used for
                    // each cell when the Part Number column is colored. Backslashes and single
                    // quotes are doubled before the PN goes into the quoted literal, so O'R
                    // becomes O''R. A null PN is treated as an empty string, and when no row
                    // matches the status is 0.
                    string l_strSafePN = (x_pn ?? "").Replace("\\", "\\\\").Replace("'", "''");
                    DataTable l_dtRes = m_ConnectedDataBase.SendRequest($"SELECT `WorkflowStatus` FROM `PartNumber` WHERE `Part Number` = '{l_strSafePN}'");
                    return (byte)((l_dtRes.Rows.Count > 0) ? (int)l_dtRes.Rows[0][0] : 0);
                };

                ToolTip toolTip1 = new ToolTip();

                toolTip1.SetToolTip(this.m_btColorEn, "Set current worklow status color to the PN of each reference (Workflow Status column display color when BOM has been imported)");

                // Checking the box installs the per-PN color lookup and reloads so the colors
                // apply; unchecking only resets the row text colors and does not reload.
                m_btColorEn.Click += (object _, EventArgs __) =>
                {
                    if (this.m_btColorEn.Checked)
                    {
                        m_SqlListBOM.SetFieldColor("Part Number", ManageWorkflow.WorkflowColorsArray, l_func);
                        this.RefreshLists();
                    }
                    else this.m_SqlListBOM.ResetRowsForeColor();
                };
                
                // The button rows must exist before ChangeView or UpdateCustomFilterAddModify
                // relabel one of them by index.
                CreateButton(x_ActBtnTitle, x_ActBtnBottom);

                RefreshLists();
                this.SizeChanged += (object sender, EventArgs e) => { ResizeComponents(); };
            }

            // Changing the width raises SizeChanged, which was subscribed just above, so the first
            // ResizeComponents layout runs before Show.
            this.Width += 20; // For The scroll bar
            this.Show();
        }

        /// <summary>
        /// Each area creates as many buttons as its parameter list has entries, three per column,
        /// then applies the entries. Each panel is resized to its area's computed size so
        /// ResizeComponents can place the controls below the title panel and above the bottom
        /// panel.
        /// </summary>
        private void CreateButton(List<STParamsButton> x_buttonParamTitleArea, List<STParamsButton> x_buttonParamBottomArea)
        {
            m_BtnAreaTitle = new CreateButtonArea(m_PanelBtnTitle);
            m_BtnAreaTitle.PaddingHorizontal = 5;
            m_BtnAreaTitle.PaddingVertical = 5;
            m_BtnAreaTitle.WidthButton = 100;
            m_BtnAreaTitle.NbBtnPerCol = 3;
            m_BtnAreaTitle.CreateButton(x_buttonParamTitleArea.Count);
            m_BtnAreaTitle.ChangeParameter(x_buttonParamTitleArea);
            m_PanelBtnTitle.Size = m_BtnAreaTitle.GetSize();

            m_BtnAreaBottom = new CreateButtonArea(m_PanelBtnBottom);
            m_BtnAreaBottom.PaddingHorizontal = 30;
            m_BtnAreaBottom.PaddingVertical = 5;
            m_BtnAreaBottom.WidthButton = 160;
            m_BtnAreaBottom.NbBtnPerCol = 3;
            m_BtnAreaBottom.CreateButton(x_buttonParamBottomArea.Count);
            m_BtnAreaBottom.ChangeParameter(x_buttonParamBottomArea);
            m_PanelBtnBottom.Size = m_BtnAreaBottom.GetSize();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Placeholder map for Utils.ChangeSqlListParameters, with the single key "$CurrentPCB"
        /// mapped to the current board name.
        /// </summary>
        private Dictionary<string, string> GetValueWildChar()
        {
            Dictionary<string, string> dictionaryResult = new Dictionary<string, string>();
            dictionaryResult.Add("$CurrentPCB", this.PCBASelected);
            return dictionaryResult;
        }
        /// <summary>
        /// Lays the controls out from top to bottom. The title and board labels are centered
        /// together, the title buttons sit to their right, and each later control starts where the
        /// one above ends. Example: with a form width of 1240, a title width of 245 and a board
        /// label width of 146, the title X is (1240-245-146)/2 = 424 and the board label X is 669.
        /// The bottom buttons are fixed 155 px above the form's bottom edge.
        /// </summary>
        void ResizeComponents()
        {
            m_lbTitle.Location = new Point((this.Size.Width - m_lbTitle.Size.Width - m_lbTitlePCBA.Size.Width) / 2, 0);
            m_lbTitlePCBA.Location = new Point(m_lbTitle.Location.X + m_lbTitle.Size.Width, m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitlePCBA.Size.Height) / 2);
            m_PanelBtnTitle.Location = new Point(m_lbTitlePCBA.Location.X + m_lbTitlePCBA.Size.Width + 10, 0);
            m_lbTitleSqlListPCBA.Location = new Point(0, m_PanelBtnTitle.Size.Height + m_PanelBtnTitle.Location.Y);
            m_SqlListPCBA.Location = new Point(0, m_lbTitleSqlListPCBA.Location.Y + m_lbTitleSqlListPCBA.Height);
            m_SqlListPCBA.AdjustSize(new Size(this.Size.Width, m_iHeightSqlListPCBA), 0, true);

            m_FilterBOM.AutoAdjustColumn();
            m_FilterBOM.Location = new Point(0, m_SqlListPCBA.Location.Y + m_SqlListPCBA.Size.Height);
            m_PanelBtnBottom.Location = new Point(0, this.Size.Height - 155);

            m_SqlListBOM.Location = new Point(0, m_FilterBOM.Location.Y + m_FilterBOM.Height);
            // The BOM list fills the space between the filter and the bottom buttons less 5 px,
            // and is 20 px narrower than the form.
            m_SqlListBOM.AdjustSize(new Size(this.Size.Width - 20, m_PanelBtnBottom.Location.Y - m_SqlListBOM.Location.Y - 5), 20);
        }
        /// <summary>
        /// An empty filter condition is replaced by "1", which is true for every row, so the
        /// combined condition stays valid SQL. Example: with an empty filter and the custom filter
        /// On, the BOM condition becomes "1 AND (Modified condition OR Added condition)".
        /// </summary>
        public void RefreshLists()
        {
            // Cond to get Added or modified  BOM
            string l_strCondAddModif =
                $"{MySQLRequestCreator.CreateCondition("BOM", "Modified", "1")} OR {MySQLRequestCreator.CreateCondition("BOM", "Added", "1")}";
            // The parentheses keep the OR together once it is joined to the filter condition with
            // AND.
            l_strCondAddModif = "(" + l_strCondAddModif + ")";

            if (this.m_FilterBOM.Condition == "")
            {
                this.m_FilterBOM.Condition = "1";
            }

            // The PCBA list reloads with its own parameters; only the BOM list gets the filter
            // condition.
            m_SqlListPCBA.RefreshData();
            m_SqlListBOM.RefreshAll(this.m_FilterBOM.Condition + ((m_TStateCustomFilter == CustomFilterAddModify.On) ? " AND " + l_strCondAddModif : ""));

            switch (m_TViewMode)
            {
                case ViewMode.Detailled:
                    m_SqlListBOM.Desc = "part(s)";
                    break;
                // The table just loaded is swapped for its condensed form, so CurrentDataBOM then
                // returns condensed data and the count label reads PNs. DashCondensed also
                // collapses the condensed table on Part Reference, as in the button label's R1-R10
                // example.
                case ViewMode.Condensed:
                    m_SqlListBOM.Desc = "PNs";
                    m_SqlListBOM.ChangeDataSource(ManageDataTable.CondenseList(m_SqlListBOM.CurrentDataTable, m_ParamsCondenseList));
                    break;
                case ViewMode.DashCondensed:
                    m_SqlListBOM.Desc = "PNs";
                    m_SqlListBOM.ChangeDataSource(ManageDataTable.DashCondensed(ManageDataTable.CondenseList(m_SqlListBOM.CurrentDataTable, m_ParamsCondenseList), "Part Reference"));
                    break;
                default:
                    MessageBox.Show("Error switch PCBADetails.cs l196");
                    break;
            }
        }
        /// <summary>
        /// Each call moves to the next mode, sets the clicked bottom button's text to the mode the
        /// next click will give, and reloads. x_iIndexButton is that button's index in the bottom
        /// area.
        /// </summary>
        public void ChangeView(int x_iIndexButton)
        {
            switch (m_TViewMode)
            {
                case ViewMode.Detailled:
                    m_BtnAreaBottom.ChangeText(x_iIndexButton, "View Dash condensed\n(R1-R10)");
                    m_TViewMode = ViewMode.Condensed;
                    break;
                case ViewMode.Condensed:
                    m_BtnAreaBottom.ChangeText(x_iIndexButton, "View Detailed");
                    m_TViewMode = ViewMode.DashCondensed;
                    break;
                case ViewMode.DashCondensed:
                    m_BtnAreaBottom.ChangeText(x_iIndexButton, "View Condensed");
                    m_TViewMode = ViewMode.Detailled;
                    break;
                default:
                    MessageBox.Show("Error switch PCBADetails.cs l180");
                    break;
            }
            RefreshLists();
        }
        /// <summary>
        /// Switches the Added/Modified restriction, sets the button's text to the state the next
        /// click will give, and reloads.
        /// </summary>
        public void UpdateCustomFilterAddModify(int x_iIndexButton)
        {
            switch (m_TStateCustomFilter)
            {
                case CustomFilterAddModify.On:
                    m_BtnAreaBottom.ChangeText(x_iIndexButton, "View Added/Modified Ref.");
                    m_TStateCustomFilter = CustomFilterAddModify.Off;
                    break;
                case CustomFilterAddModify.Off:
                    m_BtnAreaBottom.ChangeText(x_iIndexButton, "View All Ref.");
                    m_TStateCustomFilter = CustomFilterAddModify.On;
                    break;
                default:
                    MessageBox.Show("Error switch PCBADetails.cs l199");
                    break;
            }
            RefreshLists();
        }

        /// <summary>
        /// Asks for one PN, then for part references separated by spaces. Each reference is checked
        /// and inserted on its own, so valid ones are added even when others are rejected. Returns
        /// true when at least one row was inserted. A cancelled prompt becomes an empty string
        /// through the null checks.
        /// </summary>
        public bool AddReference()
        {
            bool l_bChkResult = false;
            int l_iNbRefAdded = 0;
            DataTable l_dtDataSelectPN, l_dtDataCheckBOM;

            string l_strInputPN = InputMessage.Show("Enter the PN for the new reference(s) to be added :", "", "Add BOM reference", false, 0, true, false, true)?.ToString() ?? "";

            // Verify if the PN to be added exist
            if (!m_RequestSimplifier.PNExist(l_strInputPN))
            {
                MessageBox.Show("The PN '" + l_strInputPN + "' does not exist, impossible to ADD a reference with a wrong PN", "Add BOM reference", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The prompt shows the PN's short description so the user can confirm it is the
            // intended part.
            string l_strInputPartReference = InputMessage.Show("Enter the Part Reference(s) for the PN '" + l_strInputPN + "'\n" +
                "(" + m_RequestSimplifier.DataPartNumber(l_strInputPN, "Short Description") + ").\n" +
                "NB:Multiple references can be added and must be separated with space", "", "Add BOM reference", false, 0, true, false, true)?.ToString() ?? "";

            // Parsing String with space and verify the validity of each part reference

            string[] lineInput = l_strInputPartReference.Split(' ');
            // Splitting on single spaces gives empty entries for repeated spaces, and those
            // entries go through the same checks.
            for (int iter1 = 0; iter1 < lineInput.Length; iter1++)
            {
                // The result's [0,0] is compared as the letter part and [1,0] as the number part.
                // Example: VIS32 passes when these are VIS and 32, and a reference equal to only
                // one of them lacks the other part.
                string[,] splitPartRefLetter = Utils.GetLetterNumberPart(lineInput[iter1]);

                // The format checks run in order and only the first failure is shown; l_bChkResult
                // marks the current reference as rejected.
                if (lineInput[iter1] != splitPartRefLetter[0, 0] + splitPartRefLetter[1, 0])
                {
                    MessageBox.Show("The part reference (" + lineInput[iter1] + ") must have a part letter followed by a number part.\ni.e. LLNN and not LLNLN neither NNLL (e.g. VIS32 and not VI3S2 neither 3VIS).\n" +
                        " Impossible to add this reference", "Wrong part reference", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    l_bChkResult = true;
                }
                else if (lineInput[iter1] == splitPartRefLetter[0, 0])
                {
                    MessageBox.Show("The part reference (" + lineInput[iter1] + ") doesn't have a numeric part.\n Impossible to add this reference", "Wrong part reference", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    l_bChkResult = true;
                }
                else if (lineInput[iter1] == splitPartRefLetter[1, 0])
                {
                    MessageBox.Show("The part reference (" + lineInput[iter1] + ") doesn't have a letter part.\n Impossible to add this reference", "Wrong part reference", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    l_bChkResult = true;
                }

                // Only references that passed the format checks are looked up in BOM by this PCB
                // and Part Reference. An existing row is reported with its PN, description and
                // item number; otherwise the user must confirm with Yes.
                if (!l_bChkResult)
                {
                    // Request to verify if the reference exist in the PCB
                    l_dtDataCheckBOM = m_ConnectedDataBase.SendRequest(
                        MySQLRequestCreator.SelectInTable(
                            "BOM",
                            new string[] { "Part Number", "Item Number", "Short Description" },
                            MySQLRequestCreator.CreateCondition(new Condition[] {
                                                                                    new Condition() { Table = "BOM",Restriction="PCB=" + PCBASelected},
                                                                                    new Condition() { Table = "BOM",Restriction="Part Reference=" + lineInput[iter1]}
                                                                                },
                            true)));

                    //Verify if the input part reference exist
                    if (l_dtDataCheckBOM.Rows.Count > 0)
                    {
                        MessageBox.Show(string.Format("The part reference ({0}) already exists.\nCorresponding to the PN {1} : ({2}) with the item number : {3}.\n Impossible to add this reference",
                            lineInput[iter1], l_dtDataCheckBOM.Rows[0]["Part Number"], l_dtDataCheckBOM.Rows[0]["Short Description"], l_dtDataCheckBOM.Rows[0]["Item Number"]), "Wrong part reference", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        l_bChkResult = true;
                    }
                    else if (!l_bChkResult) //if value is false (i.e. verification passed up to now), ask the user
                    {
                        DialogResult l_resultUserInput = MessageBox.Show("Do you want to add this ref : " + lineInput[iter1] + " to the PN " + l_strInputPN + " ?", "Add part reference", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (l_resultUserInput != DialogResult.Yes)
                        {
                            l_bChkResult = true;
                        }
                    }
                }

                // Inserts one BOM row for one reference with Quantity 1, Item Number 0, and
                // Modified and Added set to 1, so the row shows under the Added/Modified view.
                // Value, description, footprint and ALT_SYMBOLS are copied from the PN's row, and
                // Rows[0] relies on PNExist having found that PN earlier.
                if (!l_bChkResult)
                {
                    // Select Data from PN
                    l_dtDataSelectPN = m_ConnectedDataBase.SendRequest(
                        MySQLRequestCreator.SelectInTable("PartNumber",
                        new string[] { "Part Number", "Value", "Short Description", "PCB_Footprint", "ALT_SYMBOLS" },
                        MySQLRequestCreator.CreateCondition(
                            new Condition[] { new Condition() { Table = "PartNumber", Restriction = "Part Number=" + l_strInputPN } },
                            true)));

                    m_ConnectedDataBase.SendRequest(MySQLRequestCreator.InsertInTable("BOM",
                    new string[]{   "PCB="+PCBASelected,
                                    "Item Number=" + "0",
                                    "Quantity=" + "1",
                                    string.Format("Value={0}",l_dtDataSelectPN.Rows[0]["Value"]),
                                    string.Format("Short Description={0}",l_dtDataSelectPN.Rows[0]["Short Description"]),
                                    "Part Number="+ l_strInputPN,
                                    "Part Reference="+lineInput[iter1],
                                    "BOM ID=NULL",//- Value to be defined
                                    string.Format("PCB Footprint={0}",l_dtDataSelectPN.Rows[0]["PCB_Footprint"]),
                                    string.Format("ALT_SYMBOLS={0}",l_dtDataSelectPN.Rows[0]["ALT_SYMBOLS"]),
                                    "Comment=NULL",
                                    "NoExport=0",
                                    "Modified=1",
                                    "Added=1",
                                    "SC_PN=NULL"
                                    }), ManageDataBase.Access.Write);
                    l_iNbRefAdded++;
                }

                // Cleared so that each reference is judged on its own.
                l_bChkResult = false;
            }
            return l_iNbRefAdded > 0;
        }
        #endregion

        /// <summary>
        /// Selects whether RefreshLists limits the BOM to rows flagged Added or Modified.
        /// </summary>
        private enum CustomFilterAddModify//Filter on Compo which change between 2 imports
        {
            On,
            Off
        }

        /// <summary>
        /// The three BOM presentations applied by RefreshLists, in the order ChangeView cycles
        /// through them.
        /// </summary>
        public enum ViewMode
        {
            Detailled,
            Condensed,
            DashCondensed
        }

        #region Visual Studio Generated
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lbTitlePCBA = new System.Windows.Forms.Label();
            this.m_lbTitle = new System.Windows.Forms.Label();
            this.m_lbTitleSqlListPCBA = new System.Windows.Forms.Label();
            this.m_PanelBtnTitle = new System.Windows.Forms.Panel();
            this.m_PanelBtnBottom = new System.Windows.Forms.Panel();
            this.m_SqlListBOM = new GUI.SmartSqlList();
            this.m_FilterBOM = new GUI.ManageFilter();
            this.m_SqlListPCBA = new GUI.SqlList();
            this.m_btColorEn = new System.Windows.Forms.CheckBox();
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
            this.m_lbTitlePCBA.TabIndex = 5;
            this.m_lbTitlePCBA.Text = "Not initialized";
            // 
            // m_lbTitle
            // 
            this.m_lbTitle.AutoSize = true;
            this.m_lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.3F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.m_lbTitle.Location = new System.Drawing.Point(394, 13);
            this.m_lbTitle.Name = "m_lbTitle";
            this.m_lbTitle.Size = new System.Drawing.Size(245, 32);
            this.m_lbTitle.TabIndex = 4;
            this.m_lbTitle.Text = "PCBA DETAILS :";
            // 
            // m_lbTitleSqlListPCBA
            // 
            this.m_lbTitleSqlListPCBA.AutoSize = true;
            this.m_lbTitleSqlListPCBA.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitleSqlListPCBA.Location = new System.Drawing.Point(12, 65);
            this.m_lbTitleSqlListPCBA.Name = "m_lbTitleSqlListPCBA";
            this.m_lbTitleSqlListPCBA.Size = new System.Drawing.Size(113, 17);
            this.m_lbTitleSqlListPCBA.TabIndex = 7;
            this.m_lbTitleSqlListPCBA.Text = "PCBA Details :";
            // 
            // m_PanelBtnTitle
            // 
            this.m_PanelBtnTitle.Location = new System.Drawing.Point(990, 3);
            this.m_PanelBtnTitle.Name = "m_PanelBtnTitle";
            this.m_PanelBtnTitle.Size = new System.Drawing.Size(200, 100);
            this.m_PanelBtnTitle.TabIndex = 10;
            // 
            // m_PanelBtnBottom
            // 
            this.m_PanelBtnBottom.Location = new System.Drawing.Point(15, 651);
            this.m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            this.m_PanelBtnBottom.Size = new System.Drawing.Size(1046, 100);
            this.m_PanelBtnBottom.TabIndex = 11;
            // 
            // m_SqlListBOM
            // 
            this.m_SqlListBOM.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListBOM.Location = new System.Drawing.Point(15, 281);
            this.m_SqlListBOM.RowSelection = true;
            this.m_SqlListBOM.Desc = "Total";
            this.m_SqlListBOM.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListBOM.Name = "m_SqlListBOM";
            this.m_SqlListBOM.Size = new System.Drawing.Size(1212, 416);
            this.m_SqlListBOM.TabIndex = 9;
            // 
            // m_FilterBOM
            // 
            this.m_FilterBOM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_FilterBOM.Location = new System.Drawing.Point(15, 157);
            this.m_FilterBOM.Name = "m_FilterBOM";
            this.m_FilterBOM.Size = new System.Drawing.Size(712, 118);
            this.m_FilterBOM.TabIndex = 8;
            // 
            // m_SqlListPCBA
            // 
            this.m_SqlListPCBA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListPCBA.Location = new System.Drawing.Point(15, 85);
            this.m_SqlListPCBA.RowSelection = true;
            this.m_SqlListPCBA.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListPCBA.Name = "m_SqlListPCBA";
            this.m_SqlListPCBA.Size = new System.Drawing.Size(1144, 56);
            this.m_SqlListPCBA.TabIndex = 6;
            // 
            // m_btColorEn
            // 
            this.m_btColorEn.AutoSize = true;
            this.m_btColorEn.Location = new System.Drawing.Point(15, 3);
            this.m_btColorEn.Name = "m_btColorEn";
            this.m_btColorEn.Size = new System.Drawing.Size(55, 17);
            this.m_btColorEn.TabIndex = 12;
            this.m_btColorEn.Text = "Current Worklow Colors";
            this.m_btColorEn.UseVisualStyleBackColor = true;
            // 
            // PCBADetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1240, 893);
            this.Controls.Add(this.m_btColorEn);
            this.Controls.Add(this.m_PanelBtnBottom);
            this.Controls.Add(this.m_PanelBtnTitle);
            this.Controls.Add(this.m_SqlListBOM);
            this.Controls.Add(this.m_FilterBOM);
            this.Controls.Add(this.m_lbTitleSqlListPCBA);
            this.Controls.Add(this.m_SqlListPCBA);
            this.Controls.Add(this.m_lbTitlePCBA);
            this.Controls.Add(this.m_lbTitle);
            this.Name = "PCBADetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PCBADetails";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
        private Label m_lbTitlePCBA;
        private Label m_lbTitle;
        private Label m_lbTitleSqlListPCBA;
        private SqlList m_SqlListPCBA;
        private ManageFilter m_FilterBOM;
        /// <summary>
        /// Public, so code outside the form can reach the BOM list directly.
        /// </summary>
        public SmartSqlList m_SqlListBOM;
        private Panel m_PanelBtnTitle;
        private Panel m_PanelBtnBottom;
        private CheckBox m_btColorEn;
    }
}
