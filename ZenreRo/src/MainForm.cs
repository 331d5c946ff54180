/*
 * Main window of the application. The constructor reads INI and JSON settings, tests one database
 * connection, repeats the login prompt, and builds four ManageTab list tabs. These tabs share
 * refresh, size-check and user-change callbacks, and a timer shows the workflow notice window.
 * Setup failures set a single flag, and that flag closes the form as soon as it loads. While the
 * form runs, resize, load and tab-change events call ResizeTab, and a tab change also reloads the
 * selected list through RefreshCurrentList while keeping the selection. At startup ManageVersion
 * compares the running build with the database's latest version and the user's stored version, and
 * may then copy files.
 */
using GUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tools;

namespace ZenreRo
{
    public partial class MainForm : Tools.FormTemplate
    {
        #region Ctor
        /// <summary>
        /// Setup runs in a fixed order. INI values come first, then GetParams
        /// (Params.LogInInformation feeds the database object), then InitializeComponent, which
        /// must run before anything touches m_tabControl or m_timer.
        /// </summary>
        public MainForm()
        {
            // Created first because both the INI path overrides and GetParams go through this
            // object.
            m_ManageParams = new ManageParameters();
            // bCloseApp is true when the app must close. Every failure below sets it or
            // ORs it in, and the form then closes on Load.
            bool bCloseApp = !Tools.IniFile.GetIniParams(ref IniParameters);
            // The four slots hold First, Last, Previous and Next at indices 0 to 3, whatever order
            // the assignments are written in.
            NavigationButtons.IconArray = new Icon[4];
            NavigationButtons.IconArray[0] = Properties.Resources.First;
            NavigationButtons.IconArray[1] = Properties.Resources.Last;
            NavigationButtons.IconArray[3] = Properties.Resources.Next;
            NavigationButtons.IconArray[2] = Properties.Resources.Previous;

            // A path overrides m_ManageParams only when the INI load succeeded and the entry is
            // non-empty. An empty entry keeps the value ManageParameters already holds.
            if (!bCloseApp && IniParameters.Path.CadenceInstallDir != "")
            {
                m_ManageParams.CadenceInstallDir = IniParameters.Path.CadenceInstallDir;
            }

            if (!bCloseApp && IniParameters.Path.Allegro != "")
            {
                m_ManageParams.Allegro = IniParameters.Path.Allegro;
            }

            if (!bCloseApp && IniParameters.Path.AllegroViewer != "")
            {
                m_ManageParams.AllegroViewer = IniParameters.Path.AllegroViewer;
            }

            // The |= keeps an earlier INI failure. GetParams also shows its own error box when it
            // fails.
            bCloseApp |= !GetParams();

            // Called on every path, including the closing one, so the controls exist when the Load
            // handler closes the form.
            InitializeComponent();
            if (!bCloseApp)
            {
                // The connection is opened and closed straight away. Only the result of Open is
                // used, as a connectivity test before anything else is built on DVPELEC.
                DVPELEC = new ManageDataBase(Params.LogInInformation);
                bCloseApp = !DVPELEC.Open();
                DVPELEC.Close();
                if (!bCloseApp)
                {
                    // These helpers all share the same DVPELEC instance.
                    RequestSimplifier = new RequestSimplifier(DVPELEC);
                    ToolsBOM = new ManageBOM(DVPELEC);
                    StockManagement = new ManageStock(DVPELEC);

                    // The action objects are built before the tabs because each ManageTab
                    // constructor below calls their Init methods for its button area and list
                    // actions.
                    m_ActTabPN = new MainActionTabPN(this);
                    m_ActTabMPN = new MainActionTabMPN(this);
                    m_ActTabCase = new MainActionTabCase(this);
                    m_ActTabPCBA = new MainActionTabPCBA(this);

                    m_ActPNDetails = new MainActionPNDetails(this);
                    m_ActStockView = new MainActionStockView(this);
                    m_ActCaseView = new MainActionCaseView(this);
                    m_ActSearchPNinPCBA = new MainActionSearchPNinPCBA(this);
                    m_ActPCBADetails = new MainActionPCBADetails(this);
                    m_ActPCBAStockDetails = new MainActionPCBAStockDetails(this);

                    m_ActMfrOrder = new MainActionMfrOrder(this);

                    m_ActPNCheckBox = new MainActionPNCheckBox(this);
                    m_ActPNReturnBox = new MainActionPNReturnBox(this);

                    m_ActBOMReference = new MainActionBOMReference(this);
                    m_ActMatesDetails = new MainActionMatesDetails(this);

                    m_ActAdminPanel = new MainActionAdminPanel(this);

                    // Created before the tabs, because their user-change callback and the FormX
                    // setters call into InitEvent.
                    InitEvent = new MainEventForm(this);

                    // The prompt is shown again for as long as the credentials are wrong. Only
                    // Connected, Cancel or Failed leave the loop.
                    Tools.LogIn.ConnectionStatus status = Tools.LogIn.Show(DVPELEC);
                    while (status == Tools.LogIn.ConnectionStatus.WrongUserOrPassword)
                        status = Tools.LogIn.Show(DVPELEC, "Wrong user name or password");

                    switch (status)
                    {
                        case Tools.LogIn.ConnectionStatus.Connected:
                            break;
                        case Tools.LogIn.ConnectionStatus.WrongUserOrPassword:
                            break;
                        case Tools.LogIn.ConnectionStatus.Cancel:
                        case Tools.LogIn.ConnectionStatus.Failed:
                            // A failed or cancelled login still finishes the setup below; the form
                            // is closed on Load.
                            bCloseApp = true;
                            break;
                    }

                    // Global objects are set up only after login. ManageVersion and the PCBA
                    // filter later read Tools.Global.UserAccess.
                    Tools.Global.InitGlobalObject(DVPELEC);

                    Tools.ManageLog.InitDataBase(DVPELEC);
                    Tools.ManageWorkflow.Init(DVPELEC);
                    Tools.ManageMail.Init(Params.MailingParams);

                    // The list exists only to give all four tabs the same AppVersion. It is
                    // dropped afterwards.
                    List<ZenreRo.ManageTab> listTabs = new List<ZenreRo.ManageTab>();
                    // Shared by every tab. It returns true while the form size differs from the
                    // last size ResizeTab handled, which means a resize is still pending.
                    Func<bool> evalSize = new Func<bool>(() => m_LastSizeTab != Size);
                    // The designer-built admin page is taken off the tab control. It stays
                    // reachable through its public field.
                    m_tabControl.TabPages.Remove(m_TabPageAdmin);

                    // The PN tab is the only one given the extra RefreshParams action. It starts
                    // on the Design SQL list, which matches index 0 in RefreshParams, and logs
                    // under the Part type.
                    MTabPN = new ZenreRo.ManageTab(this,
                                                     m_tabControl,
                                                     DVPELEC,
                                                     CreateParamsTab.ParamsPN(new Action(() => RefreshCurrentList()), m_ActTabPN.InitListPNTabButtonArea(), Params.FilterPN, Params.SqlListPNDesign, evalSize, new Action(() => RefreshParams())),
                                                     m_ActTabPN.InitActionSqlListMainPN(),
                                                     new Action(() => InitEvent.ChangeUser()),
                                                     Params,
                                                     true,
                                                     Tools.ManageLog.Type.Part,
                                                     Tools.ManageWorkflow.Type.Part);
                    listTabs.Add(MTabPN);

                    MTabMPN = new ZenreRo.ManageTab(this,
                                                     m_tabControl,
                                                     DVPELEC,
                                                     CreateParamsTab.ParamsMPN(new Action(() => RefreshCurrentList()), m_ActTabMPN.InitListMPNTabButtonArea(), Params.FilterMPN, Params.SqlListMPN, evalSize),
                                                     m_ActTabMPN.InitActionSqlListMainMPN(),
                                                     new Action(() => InitEvent.ChangeUser()),
                                                     Params,
                                                     true,
                                                     Tools.ManageLog.Type.Mates,
                                                     Tools.ManageWorkflow.Type.Mates);
                    listTabs.Add(MTabMPN);

                    MTabCase = new ZenreRo.ManageTab(this,
                                                       m_tabControl,
                                                       DVPELEC,
                                                       CreateParamsTab.ParamsCase(new Action(() => RefreshCurrentList()), m_ActTabCase.InitListCaseTabButtonArea(), Params.FilterCase, Params.SqlListCase, evalSize),
                                                       m_ActTabCase.InitActionListTabCase(),
                                                       new Action(() => InitEvent.ChangeUser()),
                                                       Params,
                                                       true,
                                                       Tools.ManageLog.Type.Case,
                                                       Tools.ManageWorkflow.Type.Case);
                    listTabs.Add(MTabCase);

                    // The PCBA tab passes none of the trailing flag, log-type or workflow-type
                    // arguments that the other three pass.
                    MTabPCBA = new ZenreRo.ManageTab(this,
                                                      m_tabControl,
                                                      DVPELEC,
                                                      CreateParamsTab.ParamsPCBA(new Action(() => RefreshCurrentList()), m_ActTabPCBA.InitListPCBATabButtonArea(), Params.FilterPCBA, Params.SqlListPCBA, evalSize),
                                                      m_ActTabPCBA.InitActionListTabPCBA(),
                                                      new Action(() => InitEvent.ChangeUser()),
                                                      Params);
                    listTabs.Add(MTabPCBA);

                    // Runs once, after login, because it reads the logged-in user's stored version
                    // and username.
                    string appVersion = ManageVersion();
                    foreach (ZenreRo.ManageTab tab in listTabs)
                        tab.AppVersion = appVersion;
                    listTabs = null;

                    // Locking the MPN tab makes CurrentList return null for it, so
                    // RefreshCurrentList leaves that list alone when its tab is selected.
                    MTabMPN.LockRefresh = true;

                    InitEvent.EnableGroupBox();
                    // ResizeEnd covers drag-resizing. The SizeChanged handler below catches the
                    // maximized state.
                    ResizeEnd += new EventHandler((_, __) => ResizeTab());
                    Load += new EventHandler((_, __) => ResizeTab());
                    FormClosing += new FormClosingEventHandler((_, x_FormClosed) => { CloseMain(x_FormClosed); Utils.DefaultCursor(); });
                    SizeChanged += new EventHandler((_, __) => { if (WindowState == FormWindowState.Maximized) ResizeTab(); });
                    // On a tab change the new page is sized first, then its list is reloaded with
                    // the selection restored.
                    m_tabControl.SelectedIndexChanged += new EventHandler((_, __) => { ResizeTab(); RefreshCurrentList(); });

                    // Reloads the JSON file again and applies the checked PN list if the PN tab is
                    // selected.
                    RefreshParams();
                    // Index 7 depends on the button order built by InitListPNTabButtonArea.
                    MTabPN.ButtonCreated[7].ForeColor = System.Drawing.Color.SlateGray;
                    MTabPCBA.RefreshList();
                    // After the load, the PCBA list is filtered to rows whose Designer is the
                    // logged-in username.
                    MTabPCBA.SetFilterValue("PCBAssembly", "Designer", Tools.Global.UserAccess.Username);
                    // Check if there is a request to do at startup, not done in the timer
                    m_timer.Interval = 1000; // Init at one second to activate at the begining the method
                    m_timer.Tick += new EventHandler((e, __) =>
                    {
                        // After the first tick the period becomes one day: 1000 * 60 * 60 * 24 =
                        // 86,400,000 ms.
                        m_timer.Interval = 1000 * 60 * 60 * 24;
                        // A new notice window is created when none exists or the previous one is
                        // no longer visible. Otherwise the open one is raised and reused. Either
                        // way its labels are refreshed.
                        if (m_workflowNotifyForm == null || m_workflowNotifyForm.Visible == false)
                        {
                            m_workflowNotifyForm = new WorkflowNotify(DVPELEC, RequestSimplifier, Tools.Global.UserAccess.Librarian);
                            m_workflowNotifyForm.Show();
                        }
                        else
                            m_workflowNotifyForm.BringToFront();
                        m_workflowNotifyForm.RefreshLabels();
                    });
                    m_timer.Start();
                }
            }
            // On failure the form closes during Load. CloseAlert is cleared first so CloseMain
            // skips the confirmation question.
            if (bCloseApp)
                Load += new EventHandler((_, __) =>
                {
                    CloseAlert = false;
                    Close();
                });
        }
        #endregion

        #region Attributes
        private readonly ManageParameters m_ManageParams;
        private readonly string m_strPathFileParameters = "Parameters.JSON";
        public MainActionTabPN m_ActTabPN;
        public MainActionTabMPN m_ActTabMPN;
        public MainActionTabCase m_ActTabCase;
        public MainActionTabPCBA m_ActTabPCBA;
        public MainActionPNDetails m_ActPNDetails;
        public MainActionStockView m_ActStockView;
        public MainActionSearchPNinPCBA m_ActSearchPNinPCBA;
        public MainActionCaseView m_ActCaseView;
        public MainActionPCBADetails m_ActPCBADetails;
        public MainActionPCBAStockDetails m_ActPCBAStockDetails;
        public MainActionMfrOrder m_ActMfrOrder;
        public MainActionPNCheckBox m_ActPNCheckBox;
        public MainActionPNReturnBox m_ActPNReturnBox;
        public MainActionBOMReference m_ActBOMReference;
        public MainActionMatesDetails m_ActMatesDetails;
        public MainActionAdminPanel m_ActAdminPanel;
        /// <summary>
        /// Kept across timer ticks so the same notice window can be brought to front instead of
        /// opening a second one.
        /// </summary>
        private WorkflowNotify m_workflowNotifyForm; 
        public Tools.IniFile.IniParameters IniParameters;
        #endregion

        #region Properties
        public Tools.JSONParameters Params { get; set; }
        public MainEventForm InitEvent { get; set; }
        /// <summary>
        /// When true, closing the form asks for confirmation in CloseMain.
        /// </summary>
        public bool CloseAlert { get; set; } = true;
        public ManageTab MTabPN { get; set; }
        public ManageTab MTabMPN { get; set; }
        public ManageTab MTabCase { get; set; }
        public ManageTab MTabPCBA { get; set; }
        public ManageDataBase DVPELEC { get; set; }
        public RequestSimplifier RequestSimplifier { get; set; }
        public ManageBOM ToolsBOM { get; set; }
        public ManageStock StockManagement { get; set; }
        /// <summary>
        /// Keyed by window Text. The FormX getters below read it to find the window that is active.
        /// </summary>
        public Dictionary<string, object> ListForms { get; set; } = new Dictionary<string, object>();
        /// <summary>
        /// If the active window is exactly this type, its Text is looked up in ListForms, and a
        /// missing key gives null. Otherwise the first open window of the type is returned, or null
        /// if none is open. The setter passes the window to InitEvent.InitEvent so it can wire it
        /// up; the same pattern repeats for each property below.
        /// </summary>
        public AddInDataBase FormAdd { get => (ActiveForm?.GetType() == typeof(AddInDataBase)) ? (ListForms.ContainsKey(ActiveForm?.Text) ? (AddInDataBase)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<AddInDataBase>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public PNDetails FormPNDetails { get => (ActiveForm?.GetType() == typeof(PNDetails)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (PNDetails)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<PNDetails>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public MPNDetails FormMPNDetails { get => (ActiveForm?.GetType() == typeof(MPNDetails)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (MPNDetails)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<MPNDetails>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public MatesDetails FormMatesDetails { get => (ActiveForm?.GetType() == typeof(MatesDetails)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (MatesDetails)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<MatesDetails>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public WorkflowValidate FormWorkflowValidate { get => (ActiveForm?.GetType() == typeof(WorkflowValidate)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (WorkflowValidate)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<WorkflowValidate>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public PNStockView FormViewStockPN { get => (ActiveForm?.GetType() == typeof(PNStockView)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (PNStockView)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<PNStockView>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public SearchPNinPCBA FormSearchPNinPCBA { get => (ActiveForm?.GetType() == typeof(SearchPNinPCBA)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (SearchPNinPCBA)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<SearchPNinPCBA>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public PCBADetails FormPCBADetails { get => (ActiveForm?.GetType() == typeof(PCBADetails)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (PCBADetails)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<PCBADetails>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public PCBAStockDetails FormPCBAStockDetails { get => (ActiveForm?.GetType() == typeof(PCBAStockDetails)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (PCBAStockDetails)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<PCBAStockDetails>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public ManufacturingOrder FormManufacturingOrder { get => (ActiveForm?.GetType() == typeof(ManufacturingOrder)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (ManufacturingOrder)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<ManufacturingOrder>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public PNCheckBox FormPNCheckBox { get => (ActiveForm?.GetType() == typeof(PNCheckBox)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (PNCheckBox)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<PNCheckBox>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public SearchCaseInPN FormSearchCaseInPN { get => (ActiveForm?.GetType() == typeof(SearchCaseInPN)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (SearchCaseInPN)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<SearchCaseInPN>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public PNreturnBox FormPNReturnBox { get => (ActiveForm?.GetType() == typeof(PNreturnBox)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (PNreturnBox)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<PNreturnBox>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        public TableViewer FormTableViewer { get => (ActiveForm?.GetType() == typeof(TableViewer)) ? (ListForms.ContainsKey(ActiveForm.Text) ? (TableViewer)ListForms[ActiveForm.Text] : null) : Application.OpenForms.OfType<TableViewer>().FirstOrDefault(); set => InitEvent.InitEvent(value); }
        #endregion

        /// <summary>
        /// Starts as an empty Size, so the first ResizeTab call runs unless the form size is also
        /// empty.
        /// </summary>
        private Size m_LastSizeTab = new Size();
        /// <summary>
        /// Needs exactly four dot-separated integers. "1.0.0.1054" gives {1,0,0,1054}, while
        /// "1.2.3" or "1.a.0.0" gives null.
        /// </summary>
        internal static int[] GetVersion(string x_version)
        {
            string[] strVersion = x_version.Split('.');
            if (strVersion.Length == 4)
            {
                int[] output = new int[4];
                for (int i = 0; i < 4; i++)
                    if (!Int32.TryParse(strVersion[i], out output[i]))
                        return null;
                return output;
            }
            return null;
        }

        /// <summary>
        /// Compares the four parts in order, with the first part most significant. It returns 0, 1
        /// when left is greater, or -1. Example: {1,2,0,0} vs {1,1,9,9} gives 1 because the second
        /// part decides. It throws when either array's length is not 4.
        /// </summary>
        internal static int CompareVersion(int[] x_left, int[] x_right)
        {
            if (x_right.Length != 4 || x_left.Length != 4)
                throw new ArgumentException("Version should be of length = 4");

            if (x_left[0] == x_right[0] && x_left[1] == x_right[1] && x_left[2] == x_right[2] && x_left[3] == x_right[3])
                return 0;
            if ((x_left[0] > x_right[0]) || (x_left[0] == x_right[0] && x_left[1] > x_right[1]) ||
                (x_left[0] == x_right[0] && x_left[1] == x_right[1] && x_left[2] > x_right[2]) ||
                (x_left[0] == x_right[0] && x_left[1] == x_right[1] && x_left[2] == x_right[2] && x_left[3] > x_right[3]))
                return 1;
            return -1;
        }

        internal static string GetVersionToString(int[] x_version)
        {
            if (x_version == null || x_version.Length != 4)
                return "0.0.0.0";
            return string.Format("{0}.{1}.{2}.{3}", x_version[0], x_version[1], x_version[2], x_version[3]);
        }

        /// <summary>
        /// Null becomes an empty string. Backslashes are doubled first, then single quotes.
        /// Example: a'b\c becomes a''b\\c.
        /// </summary>
        private static string EscapeSqlValue(string x_strValue)
        {
            return (x_strValue ?? "").Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Returns the running build as a string and, as side effects, warns about a mismatch with
        /// the database's latest version, syncs the user's stored version and may update files.
        /// </summary>
        private string ManageVersion()
        {
            int[] localVersion = GetCurrentAppVersion();
            string strLocalVersion = GetVersionToString(localVersion);
            // Reads LatestVersion from the first row of DBProperties. No rows means the check
            // fails with an error box, and startup continues.
            DataTable dtLatestVersion = DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("DBProperties", new string[] { "LatestVersion" }), ManageDataBase.Access.Read);
            if (dtLatestVersion.Rows.Count > 0)
            {
                string strLatestVersion = dtLatestVersion.Rows[0]["LatestVersion"].ToString();
                // This is a plain string comparison, so any textual difference triggers the
                // prompt, whether the database version is newer or older. OK opens the folder of
                // Params.Applications.Versions.
                if (strLatestVersion != strLocalVersion)
                    if (MessageBox.Show("You are not using the latest version of the Electronic Parts Database, please install the latest one (" + strLatestVersion + ")." +
                                        "\nDo you want to open the location of the latest version to download it manually?",
                                        "Latest DB version Check",
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Exclamation) == DialogResult.OK)
                        Tools.Utils.OpenFile(Path.GetDirectoryName(Params.Applications.Versions));
            }
            else
                MessageBox.Show("Impossible to get the latest version of the Electronic Parts Database, please contact administrator (you can still use the DB)",
                                "Latest DB version Check",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);

            int[] userVersion = GetVersion(Tools.Global.UserAccess.Version);

            // If the stored version cannot be parsed, the running version is written and the
            // stored one is treated as 0.0.0.0. The comparison below then finds the running build
            // newer whenever any of its parts is above zero, and the file update runs.
            if (userVersion == null)
            {
                MessageBox.Show("Impossible to parse the User Version '" + Tools.Global.UserAccess.Version + "', please contact administrator (you can still use the DB)",
                                "Update User Version",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                DVPELEC.SendUpdateRequest("UPDATE `Users` SET `Version` = '" + EscapeSqlValue(strLocalVersion) + "' WHERE `Users`.`Username` = '" + EscapeSqlValue(Tools.Global.UserAccess.Username) + "'", ManageDataBase.Access.Write);
                userVersion = new int[4];
            }

            // Runs only when the running build is newer than the stored one. Example: running
            // 1.0.0.1060 against stored 1.0.0.1050 writes 1.0.0.1060 and calls
            // UpdateFilesFromVersion with {1,0,0,1050}.
            if (CompareVersion(localVersion, userVersion) > 0)
            {
                DVPELEC.SendUpdateRequest("UPDATE `Users` SET `Version` = '" + EscapeSqlValue(strLocalVersion) + "' WHERE `Users`.`Username` = '" + EscapeSqlValue(Tools.Global.UserAccess.Username) + "'", ManageDataBase.Access.Write);
                UpdateFilesFromVersion(userVersion);
            }

            return strLocalVersion;
        }

        /// <summary>
        /// Copies two files, overwriting the targets, only for users whose stored version is below
        /// 1.0.0.1054. The targets are built from two environment variables. Any exception, such as
        /// a missing source or an unset variable, is reported in a message box and startup
        /// continues.
        /// </summary>
        private void UpdateFilesFromVersion(int[] x_userVersion)
        {
            int[] strNewVersion = null;
            try
            {
                strNewVersion = new int[] { 1, 0, 0, 1054 };

                if (CompareVersion(x_userVersion, strNewVersion) < 0)
                {
                    File.Copy(@"L:\_install\CadenceInstallDorlafen\share\local\pcb\skill\UGElib.il", Environment.GetEnvironmentVariable("CDSROOT") + @"\share\local\pcb\skill\UGElib.il", true);
                    File.Copy(@"L:\_install\pcbenv\allegro.ilinit", Environment.GetEnvironmentVariable("ALLEGRO_PCBENV") + @"\allegro.ilinit", true);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Impossible to update automatically files from user version " + GetVersionToString(x_userVersion) + " to " + GetVersionToString(strNewVersion) + ", please contact administrator (you can still use the DB)",
                                "Update User Version",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The first three parts come from the executing assembly's file version. The fourth is the
        /// largest of its file private part and the MinorRevision of the first loaded assemblies
        /// whose full names start with "Tools" and "GUI". Example: 1054, 1060 and 1049 give fourth
        /// part 1060. First throws if no matching assembly is loaded.
        /// </summary>
        internal static int[] GetCurrentAppVersion()
        {
            FileVersionInfo vInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            int[] versions = new int[] {
                vInfo.FilePrivatePart,
                Thread.GetDomain().GetAssemblies().First(x => x.FullName.StartsWith("Tools")).GetName().Version.MinorRevision,
                Thread.GetDomain().GetAssemblies().First(x => x.FullName.StartsWith("GUI")).GetName().Version.MinorRevision
            };
            return new int[] { vInfo.FileMajorPart, vInfo.FileMinorPart, vInfo.FileBuildPart, versions.Max() };
        }

        /// <summary>
        /// Cancels the close when CloseAlert is set and the user does not answer OK.
        /// </summary>
        private void CloseMain(FormClosingEventArgs x_FormClosing)
        {
            if (CloseAlert && MessageBox.Show("Do you want to close the application ?", "Main exit", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                x_FormClosing.Cancel = true;
            }
        }

        /// <summary>
        /// The indices 12 and 13 match the PCBA button area order. Values are compared with
        /// true.ToString(), which is "True". Example: Protected "True" and Archived "False" gives
        /// "Unprotect Folder", button 12 enabled, and "Archive PCBA".
        /// </summary>
        public void ChangeButtonStatePCBA()
        {
            if (MTabPCBA != null)
            {
                MTabPCBA.ButtonCreated[12].Text = (MTabPCBA.GetSelectedValue("Protected") == true.ToString()) ? "Unprotect Folder" : "Protect Folder";
                MTabPCBA.ButtonCreated[12].Enabled = MTabPCBA.GetSelectedValue("Archived") == true.ToString() || MTabPCBA.GetSelectedValue("Protected") == true.ToString();
                MTabPCBA.ButtonCreated[13].Text = (MTabPCBA.GetSelectedValue("Archived") == true.ToString()) ? "Unarchive PCBA" : "Archive PCBA";
            }
        }

        #region Others method
        /// <summary>
        /// Reloads Params from the JSON file and resets global user access. It returns false with
        /// the same error box whether the file gives null or fails CheckParams.
        /// </summary>
        public bool GetParams()
        {
            bool bReturn = true;
            Params = m_ManageParams.GetParams(m_strPathFileParameters);
            Tools.Global.ResetUserAccess(DVPELEC);

            if (Params != null)
            {
                if (!m_ManageParams.CheckParams(Params))
                {
                    bReturn = false;
                    MessageBox.Show("Failed to load JSON parameters", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                bReturn = false;
                MessageBox.Show("Failed to load JSON parameters", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bReturn;
        }

        /// <summary>
        /// Runs when the form size changed or a refresh is forced. The tab control gets the form
        /// size minus two margins and the padding of the selected page, then minus the control's
        /// padding plus item height plus 10 vertically. Example with zero margins and paddings and
        /// item height 18: a 1204x900 form gives 1204x872.
        /// </summary>
        private void ResizeTab(bool x_bForRefresh = false)
        {
            if (m_LastSizeTab != Size || x_bForRefresh)
            {
                m_tabControl.Size = new Size(0, 0); // Need to do that for the application to be resized according to all scenarios -> wth
                m_tabControl.Size = Size - m_tabControl.SelectedTab.Margin.Size - m_tabControl.SelectedTab.Margin.Size - m_tabControl.SelectedTab.Padding.Size - new Size(m_tabControl.Padding.X, m_tabControl.Padding.Y  + m_tabControl.ItemSize.Height + 10);
                // Recorded so repeated events at the same size do nothing, and so evalSize reports
                // no pending resize.
                m_LastSizeTab = Size;
            }
        }

        /// <summary>
        /// Reloads the JSON settings. If the PN tab is selected, it switches its list to match the
        /// checked option: All gives index 1, Stock 2, Quality 3, and Design or anything unknown
        /// gives 0.
        /// </summary>
        public void RefreshParams()
        {
            if (GetParams())
            {
                if (m_tabControl.TabPages["m_tabPN"].Name == m_tabControl.SelectedTab.Name)
                {
                    switch (MTabPN.ParamsChecked())
                    {
                        case "All":
                            MTabPN.ChangeParams(Params.SqlListPNAll, 1);
                            break;
                        case "Stock":
                            MTabPN.ChangeParams(Params.SqlListPNStock, 2);
                            break;
                        case "Quality":
                            MTabPN.ChangeParams(Params.SqlListPNQuality, 3);
                            break;
                        case "Design":
                        default:
                            MTabPN.ChangeParams(Params.SqlListPNDesign, 0);
                            break;
                    }
                }
            }
            else
            {
                MessageBox.Show("Failed to load JSON parameters", "Sorry something wrong happened", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        #region Request event
        /// <summary>
        /// Finds the selected tab by comparing page names. It returns null for a locked tab or any
        /// other page, and callers treat null as nothing to refresh.
        /// </summary>
        private SmartSqlList CurrentList()
        {
            SmartSqlList currentList;
            if (m_tabControl.TabPages["m_tabPN"].Name == m_tabControl.SelectedTab.Name)
            {
                currentList = (MTabPN.LockRefresh) ? null : MTabPN.GetList();
            }
            else if (m_tabControl.TabPages["m_tabMPN"].Name == m_tabControl.SelectedTab.Name)
            {
                currentList = (MTabMPN.LockRefresh) ? null : MTabMPN.GetList();
            }
            else if (m_tabControl.TabPages["m_tabCase"].Name == m_tabControl.SelectedTab.Name)
            {
                currentList = (MTabCase.LockRefresh) ? null : MTabCase.GetList();
            }
            else if (m_tabControl.TabPages["m_tabPCBA"].Name == m_tabControl.SelectedTab.Name)
            {
                currentList = (MTabPCBA.LockRefresh) ? null : MTabPCBA.GetList();
            }
            else
            {
                currentList = null;
            }
            return currentList;
        }

        /// <summary>
        /// Returns the selected tab's filter, or "1" when the selected page is not one of the four
        /// list tabs.
        /// </summary>
        private string GetCurrentFilterCondition()
        {
            if (m_tabControl.TabPages["m_tabPN"].Name == m_tabControl.SelectedTab.Name)
                return MTabPN.FilterCondition;
            else if (m_tabControl.TabPages["m_tabMPN"].Name == m_tabControl.SelectedTab.Name)
                return MTabMPN.FilterCondition;
            else if (m_tabControl.TabPages["m_tabCase"].Name == m_tabControl.SelectedTab.Name)
                return MTabCase.FilterCondition;
            else if (m_tabControl.TabPages["m_tabPCBA"].Name == m_tabControl.SelectedTab.Name)
                return MTabPCBA.FilterCondition;
            else
                return "1";
        }

        /// <summary>
        /// Reloads the selected list with its filter and picks the row to reselect by comparing row
        /// counts before and after. The wait cursor is set for the duration.
        /// </summary>
        private void RefreshCurrentList()
        {
            Tools.Utils.WaitCursor();
            SmartSqlList currentList = CurrentList();
            if (currentList != null)
            {
                // Values are captured before RefreshAll: the first-column value of the selected
                // row, the row count, the row just above, and the old table.
                string strPreviousValue = currentList.GetData(0, currentList.CurrentRowSelect);
                int rowCountBefore = currentList.TotalRow;
                string lineBefore = currentList.GetData(0, currentList.CurrentRowSelect - 1);
                string strNextPrevValue;
                DataTable currentDataTable = currentList.CurrentDataTable;
                currentList.RefreshAll(GetCurrentFilterCondition());
                // Example: 10 rows before and 9 after counts as a deletion and moves to the row
                // above. 11 after counts as an addition and moves to the new row found by
                // DifferentValue. Any other count goes back to the previously selected value.
                if (rowCountBefore - 1 == currentList.TotalRow) // Detect deletion
                    strNextPrevValue = lineBefore;
                else if (rowCountBefore + 1 == currentList.TotalRow) // Detect addition
                    strNextPrevValue = currentList.DifferentValue(currentDataTable);
                else
                    strNextPrevValue = strPreviousValue;
                currentList.GoToRowWithValue(currentList.GetColumnName(0), strNextPrevValue);
            }
            Tools.Utils.DefaultCursor();
        }

        /// <summary>
        /// The name must match a TabPage Name, such as "m_tabPN".
        /// </summary>
        public void SetTabFocus(string x_strTabName)
        {
            m_tabControl.SelectedTab = m_tabControl.TabPages[x_strTabName];
        }

        /// <summary>
        /// Each tab that has been created shows the name with the "Log as : " prefix. Tabs that are
        /// still null, as before construction finishes, are skipped.
        /// </summary>
        public void ChangeUserName(string x_strUserName)
        {
            string strLabel = "Log as : ";
            if (MTabPN != null)
            {
                MTabPN.UserName = strLabel + x_strUserName;
            }
            if (MTabMPN != null)
            {
                MTabMPN.UserName = strLabel + x_strUserName;
            }
            if (MTabCase != null)
            {
                MTabCase.UserName = strLabel + x_strUserName;
            }
            if (MTabPCBA != null)
            {
                MTabPCBA.UserName = strLabel + x_strUserName;
            }
        }
        #endregion
    }
}
