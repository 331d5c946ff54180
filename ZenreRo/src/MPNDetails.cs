/*
 * Shows the details of one manufacturer part number, identified by the id string held in
 * m_strMPNID. The constructor builds optional navigation buttons and the bottom buttons,
 * configures the part-number list by substituting that id for the $CurrentMFGID placeholder,
 * refreshes the list, and only then calls GetData. GetData fills the header labels from a joined
 * read query and sets the case picture from the selected row's Part Number. Navigation replaces
 * the id and repeats the refresh-then-GetData sequence. Size and location live in static fields
 * shared by every instance, so a new form can reopen where the last one was resized.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GUI;
using GUI.Params;


namespace ZenreRo
{
    public partial class MPNDetails : Tools.FormTemplate
    {
        ///////////////
        //Attributs
        //////////////

        static private Size m_size = Size.Empty;
        /// <summary>
        /// Static, so written by any instance's ResizeEnd and read by later constructors; both stay
        /// empty until a first resize ends.
        /// </summary>
        static private Point m_location = Point.Empty;

        private readonly Tools.ManageDataBase m_ConnectedDataBase;
        private readonly Tools.RequestSimplifier m_RequestSimplifier;
        private readonly Tools.SqlListParameters m_ParamsList;
        private readonly CreateButtonArea m_BtnTools;
        private readonly CreateButtonArea m_BtnBottom;
        /// <summary>
        /// Part Number for which GetData last ran; the selection handler compares against it so
        /// that moving within rows of the same Part Number does not reload.
        /// </summary>
        private string m_strOldPartNumber;
        /// <summary>
        /// Not readonly because navigation replaces it; InitWildChar reads it for the list filter
        /// and GetData parses it for the header query.
        /// </summary>
        private string m_strMPNID;
        /// <summary>
        /// Stays null, as does m_BtnTools, when no navigation list is supplied to the constructor.
        /// </summary>
        private readonly List<STParamsButton> m_navigationTools;

        ////////////////
        //Getter Setter
        ////////////////

        #region Getter_Setter

        public String Case
        {
            // Reads the Case column of the list's current row; the picture double-click passes it
            // to the case view.
            get { return m_SqlListMPN.GetData("Case"); }
        }

        public String PartNumber
        {
            get { return m_SqlListMPN.GetData("Part Number"); }
        }

        public String ShortDesc
        {
            get { return m_SqlListMPN.GetData("Short Description"); }
        }
        #endregion //Getter_Setter

        //////////////////////
        //Windows Delegate
        //////////////////////

        #region
        internal MPNDetails(MainForm x_main, string x_strMPNID,
            Tools.SqlListParameters x_ParamsSqlList, GUI.NavigationButtons.SqlNavigationListParam x_sqlListNavParam, bool x_previousSize = false)
        { 
            //Init
            InitializeComponent();

            m_ConnectedDataBase = x_main.DVPELEC;
            m_strMPNID = x_strMPNID;
            m_ParamsList = x_ParamsSqlList;

            m_RequestSimplifier = new Tools.RequestSimplifier(m_ConnectedDataBase);

            //Navigation tools
            if (x_sqlListNavParam != null && x_sqlListNavParam.NavigationList != null)
            {
                // The callback ignores its x_strPN argument and takes the new id from
                // x_sqlListNavParam. m_strMPNID must be updated before InitWildChar runs, and the
                // list must be refreshed before GetData, which reads the new row's Part Number for
                // the image.
                m_navigationTools = GUI.NavigationButtons.Init((x_strPN) => 
                {
                    m_strMPNID = GUI.NavigationButtons.GetData(x_sqlListNavParam);

                    // Rebuilds from m_ParamsList, the constructor's parameters, with the current
                    // id as $CurrentMFGID.
                    Tools.SqlListParameters navParam = Tools.Utils.ChangeSqlListParameters(m_ParamsList, InitWildChar(), true);
                    m_SqlListMPN.Params = navParam.SqlList;

                    m_SqlListMPN.RefreshAll();
                    m_strOldPartNumber = m_SqlListMPN.GetData("Part Number");
                    GetData();
                }, x_sqlListNavParam);
                m_BtnTools = new CreateButtonArea(m_PanelBtnTools);
                m_BtnTools.NbBtnPerCol = 2;
                m_BtnTools.PaddingHorizontal = 2;
                m_BtnTools.PaddingVertical = 2;
                m_BtnTools.WidthButton = 80;
                // Buttons are created first and then given their parameters, one button per
                // navigation entry.
                m_BtnTools.CreateButton(m_navigationTools.Count);
                m_BtnTools.ChangeParameter(m_navigationTools);
                // The panel takes the size computed by the button area: two buttons per column,
                // each 80 wide, with 2-pixel padding.
                m_PanelBtnTools.Size = m_BtnTools.GetSize();
            }

            //Bottom buttons
            List<STParamsButton> listParams = MainActionMPNDetails.InitListMPNDetailsBottom(this, x_main);
            // Bottom buttons are created whether or not navigation exists: three per column, 150
            // wide.
            m_BtnBottom = new CreateButtonArea(m_PanelBtnBottom);
            m_BtnBottom.NbBtnPerCol = 3;
            m_BtnBottom.PaddingHorizontal = 15;
            m_BtnBottom.PaddingVertical = 2;
            m_BtnBottom.WidthButton = 150;
            m_BtnBottom.CreateButton(listParams.Count);
            m_BtnBottom.ChangeParameter(listParams);
            m_PanelBtnBottom.Size = m_BtnBottom.GetSize();

            //SqlList
            m_SqlListMPN.ConnectedDataBase = m_ConnectedDataBase;

            var param = Tools.Utils.ChangeSqlListParameters(m_ParamsList, InitWildChar(), true);
            m_SqlListMPN.Params = param.SqlList;

            m_SqlListMPN.m_ParamsSmartList = param.SmartSqlList;
            m_SqlListMPN.ActionOnList = MainActionMPNDetails.InitActionSqlListMPNDetails(this, x_main);

            m_SqlListMPN.Desc = "PN(s)";
            // Cells of the PN Workflow Status column are coloured using the workflow colour map.
            m_SqlListMPN.SetFieldColor("PN Workflow Status", Tools.ManageWorkflow.WorkflowColors);
            m_SqlListMPN.RefreshAll();

            // Recorded before GetData so the first selection change has a value to compare with.
            m_strOldPartNumber = m_SqlListMPN.GetData("Part Number");
            GetData();

            //Events
            this.ResizeEnd += (_, __) =>
            {
                // Remembered for the next MPNDetails opened with x_previousSize set.
                m_size = Size;
                m_location = Location;
            };
            this.SizeChanged += (_, __) => { ResizeComponent(); };
            // Lays the controls out once, since SizeChanged has not fired yet.
            ResizeComponent();
            // Replaces the list's selection handler. The header query depends only on m_strMPNID,
            // so a reload here mainly updates the case picture for the newly selected Part Number.
            m_SqlListMPN.ActionOnList.m_ActSelectedIndexChanged = delegate {
                if(m_strOldPartNumber != m_SqlListMPN.GetData("Part Number"))
                {
                    m_strOldPartNumber = m_SqlListMPN.GetData("Part Number");
                    GetData();
                }
            };
            // Double-clicking the picture opens the case view for the current row's Case.
            m_CasePicture.DoubleClick += (_, __) =>
            {
                x_main.m_ActTabCase.ViewCase(Case, m_SqlListMPN);
            };

            m_PanelInfo.SendToBack();
            // Restores the shared size only when asked and when some earlier form has recorded
            // one.
            if(x_previousSize && !m_size.IsEmpty)
            {
                Size = m_size;
                Location = m_location;
            }
            // The constructor shows the form itself.
            Show();
        }
        #endregion //Windows_Delegate

        /////////////////
        //Public method
        /////////////////
        #region
        public void RefreshList()
        {
            // Re-runs the list query only; the header labels and picture are left unchanged.
            m_SqlListMPN.RefreshAll();
        }
        #endregion //Public method

        /////////////////
        //Private method
        /////////////////
        #region
        void GetData()
        {
            Tools.ManageDataBase DB = m_ConnectedDataBase;
            DataTable consulted;
            long lMPNID;
            // On a failed parse lMPNID stays 0, so the query filters on ID=0.
            long.TryParse(m_strMPNID, out lMPNID);
            // Joins MfrPartNumber to MfrName, PurchasingQualityStatus and WorkflowStatus through
            // their ID fields. The two Color columns are aliased ColorPQS and ColorWS so they can
            // both be read by name.
            consulted = DB.SendRequest(Tools.MySQLRequestCreator.SelectInMultitable(new Tools.ParamsSqlList
            {
                Tables = new Tools.Table[] {
                    new Tools.Table{ TableName = "MfrPartNumber", Columns = new Tools.Column[]{
                        new Tools.Column{ Field = "Mfr Item No"} } },
                    new Tools.Table{ TableName = "MfrName", Columns = new Tools.Column[] {
                        new Tools.Column{ Field = "Manufacturer Name"} } },
                    new Tools.Table{ TableName = "PurchasingQualityStatus", Columns = new Tools.Column[] {
                        new Tools.Column{ Field = "Purchasing and quality status" },
                        new Tools.Column{ Field = "Color", Alias = "ColorPQS" } } },
                    new Tools.Table{ TableName = "WorkflowStatus", Columns = new Tools.Column[] {
                        new Tools.Column{ Field = "Workflow Status" },
                        new Tools.Column{ Field = "Color", Alias = "ColorWS" } } } },
                Associations = new Tools.Association[] {
                    new Tools.Association{ TableName1 = "MfrPartNumber", Field1 = "Manufacturer Name",
                        TableName2 = "MfrName", Field2 = "ID"},
                    new Tools.Association{ TableName1 = "MfrPartNumber", Field1 = "Purchasing & Quality Status",
                        TableName2 = "PurchasingQualityStatus", Field2 = "ID"},
                    new Tools.Association{ TableName1 = "MfrPartNumber", Field1 = "WorkflowStatus",
                        TableName2 = "WorkflowStatus", Field2 = "ID"} },
                Conditions = new Tools.Condition[]{ new Tools.Condition{ Table = "MfrPartNumber", Restriction = "ID="+lMPNID } }
            }), Tools.ManageDataBase.Access.Read);

            // Only the first row is used. An empty result clears the texts but keeps the previous
            // status colours.
            if (consulted.Rows.Count > 0)
            {
                m_lbManufacturerState.Text = consulted.Rows[0]["Manufacturer Name"].ToString();
                m_lbTitleMPN.Text = m_lbMPNState.Text = consulted.Rows[0]["Mfr Item No"].ToString();
                m_lbPurchQualStatusState.Text = consulted.Rows[0]["Purchasing and quality status"].ToString();

                m_lbWorkflowStatus.Text = consulted.Rows[0]["Workflow Status"].ToString();
                // The colour text stored with each status is converted to the label's text colour.
                m_lbPurchQualStatusState.ForeColor = Tools.Utils.TryConvertColor(consulted.Rows[0]["ColorPQS"].ToString());
                m_lbWorkflowStatus.ForeColor = Tools.Utils.TryConvertColor(consulted.Rows[0]["ColorWS"].ToString());
            }
            else
            {
                m_lbManufacturerState.Text = "";
                m_lbTitleMPN.Text = m_lbMPNState.Text = "";
                m_lbPurchQualStatusState.Text = "";
                m_lbWorkflowStatus.Text = "";
            }

            //Image of case
            m_CasePicture.ImageLocation = m_RequestSimplifier.GetCaseImagePathFromPN( m_SqlListMPN.GetData("Part Number"));
            m_CasePicture.SizeMode = PictureBoxSizeMode.Zoom;
            // An empty image path shows ErrorImage instead of leaving the picture blank.
            if (m_CasePicture.ImageLocation == "")
            {
                m_CasePicture.Image = m_CasePicture.ErrorImage;
            }
        }

        /// <summary>
        /// Called afresh each time so the placeholder always carries the current m_strMPNID.
        /// </summary>
        Dictionary<string, string> InitWildChar()
        {
            Dictionary<string, string> WildChar = new Dictionary<string, string>();
            WildChar.Add("$CurrentMFGID", m_strMPNID);
            return WildChar;
        }
        #endregion //Private_method

        //////////////
        //GUI Method
        //////////////
        #region
        public void ResizeComponent()
        {
            // Centres the title and MPN labels together: a 1017-wide form with 96- and 141-wide
            // labels gives x = (1017-96-141)/2 = 390.
            m_lbTitle.Location = new Point((Size.Width - m_lbTitle.Size.Width - m_lbTitleMPN.Size.Width) / 2, 0);
            // The MPN label sits just right of the title, centred vertically: (32-25)/2 = 3 pixels
            // lower.
            m_lbTitleMPN.Location = new Point(m_lbTitle.Location.X + m_lbTitle.Size.Width, m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitleMPN.Size.Height) / 2);  
            // The picture is kept 20 pixels from the right edge, at the top.
            m_CasePicture.Location = new Point((Size.Width - m_CasePicture.Size.Width)-20, 0);
            // The tools panel sits right-aligned directly under the picture.
            m_PanelBtnTools.Location = new Point((Size.Width - m_PanelBtnTools.Size.Width) - 20, m_CasePicture.Location.Y + m_CasePicture.Size.Height);
            m_PanelInfo.Location = new Point(0, m_lbTitleMPN.Location.Y + m_lbTitleMPN.Size.Height);
            // The offset of 155 is taken from the form's outer Size, which includes the borders.
            m_PanelBtnBottom.Location = new Point(0, Size.Height - 155);
            // The list starts below whichever ends lower, the info panel or the tools panel.
            m_SqlListMPN.Location = new Point(0, new List<int>(new int[] {m_PanelInfo.Location.Y + m_PanelInfo.Size.Height, m_PanelBtnTools.Location.Y + m_PanelBtnTools.Size.Height}).Max());
            // Fills the height down to 5 pixels above the bottom panel; for example, a bottom
            // panel at 373 and a list at 213 give a height of 155.
            m_SqlListMPN.AdjustSize(new Size(Size.Width, m_PanelBtnBottom.Location.Y - m_SqlListMPN.Location.Y-5), 20);
        }
        #endregion //GUI_Method
    }
}
