/*
 * Builds one tab page with a header (title, filter hint, clear button, logo, version and user
 * labels, tools buttons), a filter control, a panel of configurable buttons plus fixed log,
 * workflow, navigation and refresh buttons, and a database-backed list below. Both constructors
 * funnel into ManageTabCtor, which adds the page to the given TabControl, stores the
 * collaborators, runs CreateComponent to build every control and then AutosizeComponents to place
 * them. Filter validation and the Refresh button lead to RefreshList, which reloads the list with
 * the filter condition and keeps a sensible row selected. LockRefresh blocks that reload except
 * while those handlers lift it. Layout is recomputed on every resize of the page, and on entering
 * it when the tab parameters flag a size change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace ZenreRo
{
	/// <summary>
	/// Keeps references to every control it creates so that layout, refresh and parameter changes
	/// can reach them after construction.
	/// </summary>
	public class ManageTab
	{
		// Private fields
		private TabPage m_TabPage;
		/// <summary>
		/// Shared by the list, the filter, the PCB path lookup and the log, workflow and
		/// workflow-library windows opened from buttons.
		/// </summary>
		private Tools.ManageDataBase m_ConnectedDataBase;
		
		private GUI.SmartSqlList m_SmartSqlList;
		private GUI.ManageFilter m_Filter;
		private GUI.CreateButtonArea m_ButtonArea;
		/// <summary>
		/// Holds the six fixed buttons (log, workflow, hidden slot, first, last, refresh), placed
		/// at the right edge of the button panel.
		/// </summary>
		private GUI.CreateButtonArea m_LastButtonArea;
		/// <summary>
		/// Tools buttons in the header, laid out two per column to the left of the version label.
		/// </summary>
		private GUI.CreateButtonArea m_ToolsButton;
		
		private Panel m_PanelButtonArea;
		private Panel m_PanelLastButton;
		/// <summary>
		/// Hidden unless the tab parameters supply radio options.
		/// </summary>
		private GroupBox m_GroupOptions;
		private Panel m_PanelBtnTools;

		private Label LblFilter;
		private Button BtnClearAllFilter;
		private PictureBox DramedorImage;
		private Label LblInfo;
		private Label LblUserName;
		private Label LblTitle;

		/// <summary>
		/// Stays null when no radio options are given; AutosizeComponents checks for null before
		/// sizing the option group.
		/// </summary>
		private RadioButton[] m_aRadioButtonOpt;
		
		private Tools.ActionSQlList m_OnSQLList;
		private Tools.JSONParameters m_JSONParams;

		/// <summary>
		/// Starts as a no-op; the constructor replaces it with the caller's action, which runs on a
		/// double-click of the user name label.
		/// </summary>
		private Action m_OnDClickLabelUsername = () => {};

		/// <summary>
		/// Header height in pixels: the filter starts at this Y and the 70-pixel logo is centred in
		/// it, at (80-70)/2 = 5.
		/// </summary>
		private int HeightHeader { get; } = 80;
		private int WidthButtonTools { get; } = 150;
		/// <summary>
		/// Also fixes the button panel height in AutosizeComponents: 3 * (25 + PaddingVertical) +
		/// 10.
		/// </summary>
		private int BtnPerColumn { get; } = 3;
		private int HeightButton { get; } = 25;

		private ParamsTab m_paramsTab;

		/// <summary>
		/// While true, RefreshList returns without reloading; the filter validation handler and the
		/// Refresh button clear it only for their own call and then restore the previous value.
		/// </summary>
		public bool LockRefresh { get; set; } = false;

		// Constructor
		public ManageTab(MainForm x_main, TabControl x_TabControl, Tools.ManageDataBase x_ConnectedDataBase, ParamsTab x_Params, Tools.ActionSQlList x_Action, Action x_ActionDClickUsername, Tools.JSONParameters x_JsonParam)
		{
			// Short form without workflow buttons: the Test log type and LaunchPcb workflow type
			// only reach buttons that are hidden or disabled.
			ManageTabCtor(x_main, x_TabControl, x_ConnectedDataBase, x_Params, x_Action, x_ActionDClickUsername, x_JsonParam, false, Tools.ManageLog.Type.Test, Tools.ManageWorkflow.Type.LaunchPcb);
		}

		public ManageTab(MainForm x_main, TabControl x_TabControl, Tools.ManageDataBase x_ConnectedDataBase, ParamsTab x_Params, Tools.ActionSQlList x_Action, Action x_ActionDClickUsername, Tools.JSONParameters x_JsonParam, 
			bool x_createWorkflowButton, Tools.ManageLog.Type x_logType, Tools.ManageWorkflow.Type x_workflowType) {
			ManageTabCtor(x_main, x_TabControl, x_ConnectedDataBase, x_Params, x_Action, x_ActionDClickUsername, x_JsonParam, x_createWorkflowButton, x_logType, x_workflowType);
		}

		/// <summary>
		/// Controls are created while the page layout is suspended and laid out once before
		/// ResumeLayout; CreateComponent must run before the title text and button parameters are
		/// set because it creates those controls.
		/// </summary>
		private void ManageTabCtor(MainForm x_main, TabControl x_TabControl, Tools.ManageDataBase x_ConnectedDataBase, ParamsTab x_Params, Tools.ActionSQlList x_Action, Action x_ActionDClickUsername, Tools.JSONParameters x_JsonParam,
			bool x_createWorkflowButton, Tools.ManageLog.Type x_logType, Tools.ManageWorkflow.Type x_workflowType)
		{
			m_paramsTab = x_Params;

			m_TabPage = new TabPage(m_paramsTab.TabTitle);
			m_TabPage.SuspendLayout();
			// Puts the page just below the tab headers.
			m_TabPage.Location = new System.Drawing.Point(0, x_TabControl.ItemSize.Height);
			m_TabPage.Name = "m_tab" + m_paramsTab.TabTitle;
			m_TabPage.UseVisualStyleBackColor = true;
			x_TabControl.TabPages.Add(m_TabPage);

			// Events
			m_TabPage.Enter += (object sender, EventArgs e) =>
			{
				// Entering the tab relayouts only when the parameters flag a size change, whereas
				// a resize always relayouts.
				if (m_paramsTab.SizeChange)
					AutosizeComponents();
			};
			m_TabPage.SizeChanged += (object sender, EventArgs e) => {
				AutosizeComponents();
			};

			// Init variable
			m_ConnectedDataBase = x_ConnectedDataBase;
			m_OnSQLList = x_Action;
			m_OnDClickLabelUsername = x_ActionDClickUsername;
			m_JSONParams = x_JsonParam;
			
			// Calling methods
			CreateComponent(x_main, x_createWorkflowButton, x_logType, x_workflowType);
			// The main area's buttons were created in CreateComponent with NbButtons from the same
			// parameters; this assigns their texts and actions.
			m_ButtonArea.ChangeParameter(m_paramsTab.ParamsButton);
			LblTitle.Text = m_paramsTab.Title;
			if (m_paramsTab.RadioOption != null) {
				AddParametersOption(m_paramsTab.RadioOption, "View");
			}
			// Must follow CreateComponent and AddParametersOption, since it reads sizes of the
			// controls they create.
			AutosizeComponents();

			m_TabPage.ResumeLayout(false);
		}

		// Public properties
		public string UserName
		{
			get { return LblUserName.Text; }
			set { LblUserName.Text = value; }
		}

		/// <summary>
		/// Only the main area's buttons; the fixed and tools buttons are not included.
		/// </summary>
		public Button[] ButtonCreated
		{
			get { return m_ButtonArea.ButtonCreated; }
		}

		public string AppVersion {
			set { LblInfo.Text = "Version " + value; }
		}

		/// <summary>
		/// After "Clear All Filters" this holds "1" until the filter builds a new condition.
		/// </summary>
		public string FilterCondition {
			get { return m_Filter.Condition; }
		}

		/// <summary>
		/// Builds all controls. The button lambdas read m_SmartSqlList only when clicked, so
		/// creating the list near the end does not break them.
		/// </summary>
		void CreateComponent(MainForm x_main, bool x_createWorkflowButton, Tools.ManageLog.Type x_logType, Tools.ManageWorkflow.Type x_workflowType) {
			// Create label for 'Find'
			LblTitle = new Label();
			LblTitle.AutoSize = true;
			LblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			LblTitle.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
			LblTitle.Name = "m_lbTitle";
			LblTitle.Text = "Find";

			// Create label for filter PN
			LblFilter = new Label();
			LblFilter.AutoSize = true;
			LblFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			LblFilter.ForeColor = System.Drawing.Color.Red;
			LblFilter.Name = "m_lbFilterPN";
			// With the label's default mnemonic handling, "&&" is shown as a single "&".
			LblFilter.Text = "Filter : *&&|VOID!<>";

			// Create 'Clear all filters' button
			BtnClearAllFilter = new Button();
			BtnClearAllFilter.AutoSize = true;
			BtnClearAllFilter.Name = "m_btnClearAllFilter";
			BtnClearAllFilter.Text = "Clear All Filters";
			BtnClearAllFilter.Click += (object sender, EventArgs e) =>
			{
				// Clears the boxes, stores "1" as the condition used by later RefreshList calls,
				// and reloads the list through RefreshAll without a condition argument.
				m_Filter.ClearAllTextBox();
				m_Filter.Condition = "1";
                m_SmartSqlList.RefreshAll();

				// Focusing the second box and then the first leaves focus on the first;
				// InputTextBox needs at least two entries here.
				m_Filter.InputTextBox[1].Focus();
				m_Filter.InputTextBox[0].Focus();
			};

			// Create picture icon
			DramedorImage = new PictureBox();
			DramedorImage.Image = Properties.Resources.university_of_renbevik_science_image;
			DramedorImage.Size = new System.Drawing.Size(70, 70);
			DramedorImage.SizeMode = PictureBoxSizeMode.StretchImage;
			DramedorImage.BorderStyle = BorderStyle.None;

			// Create label with version
			LblInfo = new Label();
			LblInfo.AutoSize = true;
			LblInfo.ForeColor = System.Drawing.Color.CornflowerBlue;
			LblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			LblInfo.Name = "m_lbInfo";
			// Create label with Username
			LblUserName = new Label();
			LblUserName.AutoSize = true;
			LblUserName.ForeColor = System.Drawing.Color.CornflowerBlue;
			LblUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			LblUserName.Name = "m_lbUserName";
			LblUserName.Cursor = Cursors.Hand;
			LblUserName.Text = UserName;
			LblUserName.DoubleClick += (object sender, EventArgs e) =>
			{
				m_OnDClickLabelUsername();
			};

			// Create filter object
			m_Filter = new GUI.ManageFilter();
			// Full initialisation (x_preserve false) with enable index 0, wiring the filter to the
			// database and the tab's filter parameters.
			InitFilter(0, false);
			
			// Create areas for buttons
			m_PanelButtonArea = new Panel();
			m_PanelButtonArea.TabStop = false;
			m_PanelButtonArea.Name = "m_ButtonAreaPN";
			m_PanelButtonArea.BorderStyle = BorderStyle.None;
			m_ButtonArea = new GUI.CreateButtonArea(m_PanelButtonArea);
			m_ButtonArea.PaddingHorizontal = 5;
			m_ButtonArea.WidthButton = WidthButtonTools;
			m_ButtonArea.NbBtnPerCol = BtnPerColumn;
			m_ButtonArea.HeightButton = HeightButton;
			m_ButtonArea.AutoAlign = true;
			// Only creates the buttons; their texts and actions are applied later in the
			// constructor.
			m_ButtonArea.CreateButton(m_paramsTab.NbButtons);

			m_PanelLastButton = new Panel();
			m_PanelLastButton.TabStop = false;
			m_PanelLastButton.Name = "m_ButtonAreaPN";
			m_PanelLastButton.BorderStyle = BorderStyle.None;

			m_GroupOptions = new GroupBox();
			m_GroupOptions.TabStop = false;
			m_GroupOptions.Name = "m_groupOptions";
			m_GroupOptions.FlatStyle = FlatStyle.Standard;
			// Made visible by AddParametersOption.
			m_GroupOptions.Visible = false;

			m_LastButtonArea = new GUI.CreateButtonArea(m_PanelLastButton);
			m_LastButtonArea.PaddingHorizontal = 7;
			m_LastButtonArea.WidthButton = 80;

			// Log viewer action, active only with workflow buttons. It does nothing on an empty
			// list. Otherwise it takes the log conditions for the first column of the selected
			// row, copies them into filter fields through LogFilterIndex (key = position in the
			// condition array, value = filter field), and locks those fields. For example, an
			// entry 2 → 5 puts r[2] into filter field 5 and makes field 5 read-only.
			Action act;
			if (x_createWorkflowButton) {
				act = () => {
					if (m_SmartSqlList.TotalRow == 0)
						return;

					string[] r = Tools.ManageLog.GetCurrentConditions(x_logType, m_SmartSqlList.GetData(0));
					Dictionary<int, string> d = new Dictionary<int, string>();
					foreach (var kvp in Tools.ManageLog.LogFilterIndex)
						d.Add(kvp.Value, r[(int) kvp.Key]);
					// Lets the viewer turn a row of its own list into a log field dictionary for
					// this workflow type.
					Func<GUI.SqlList, Dictionary<int, string>> f = (x) => WorkflowValidate.GetLogFieldsDictionary(x_workflowType, x);

					// The navigation parameter hands the viewer this list and column 0, linking it
					// to the main list's rows.
					GUI.TableViewer tableViewer = new GUI.TableViewer(m_ConnectedDataBase, Tools.ManageLog.FilterParams, Tools.ManageLog.SqlListParams, null, d, x_logType + " Log", null, null, new GUI.NavigationButtons.SqlNavigationListParam(m_SmartSqlList, 0), f);
					foreach (var kvp in Tools.ManageLog.LogFilterIndex)
						tableViewer.Filter.SetReadOnly(kvp.Value);
				};
			} else {
				act = () => { };
			}
			// Same pattern as the log action, but uses the workflow condition and index tables, a
			// workflow-specific title and WorkflowValidate.TableViewerColorAction.
			Action act2;
			if (x_createWorkflowButton) {
				act2 = () => {
					if (m_SmartSqlList.TotalRow == 0)
						return;

					string[] r = Tools.ManageWorkflow.GetCurrentConditions(x_workflowType, m_SmartSqlList.GetData(0));
					Dictionary<int, string> d = new Dictionary<int, string>();
					foreach (var kvp in Tools.ManageWorkflow.WorkflowLogFilterIndex)
						d.Add(kvp.Value, r[(int) kvp.Key]);
					Func<GUI.SqlList, Dictionary<int, string>> f = (x) => WorkflowValidate.GetWorkflowLogFieldsDictionary(x_workflowType, x);

					GUI.TableViewer tableViewer = new GUI.TableViewer(m_ConnectedDataBase, Tools.ManageWorkflow.FilterParams, Tools.ManageWorkflow.SqlListParams, null, d, x_workflowType + " Workflow Log", null, WorkflowValidate.TableViewerColorAction, new GUI.NavigationButtons.SqlNavigationListParam(m_SmartSqlList, 0), f);
					foreach (var kvp in Tools.ManageWorkflow.WorkflowLogFilterIndex)
						tableViewer.Filter.SetReadOnly(kvp.Value);
				};
			} else {
				act2 = () => { };
			}

			// Creating button
			List<GUI.Params.STParamsButton> btnParams = new GUI.Params.STParamsButton[] {
				new GUI.Params.STParamsButton() {
					m_iIndex = 0,
					m_ActButton = act,
					m_bEnable   = true,
					m_strBtnText = x_logType.ToString(),
					m_bHide = !x_createWorkflowButton,
					m_icon = Properties.Resources.Log,
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 1,
					m_ActButton = act2,
					m_bEnable   = true,
					m_strBtnText = "Workflow",
					m_bHide = !x_createWorkflowButton,
					m_icon = Properties.Resources.Log,
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 2,
					m_ActButton = () => {},
					m_bEnable   = false,
					m_bHide     = true,
					m_strBtnText = "Hidden",
					m_icon = Properties.Resources.First,
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 3,
					m_ActButton = () => { m_SmartSqlList.GoTo1stRow(); },
					m_bEnable   = true,
					m_strBtnText = "First",
					m_icon = Properties.Resources.First,
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 4,
					m_ActButton = () => { m_SmartSqlList.GoToLastRow(); },
					m_bEnable   = true,
					m_strBtnText = "Last",
					m_icon = Properties.Resources.Last,
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 5,
					m_ActButton = () => {
						// Lifts LockRefresh so that a RefreshList reached from OnRefresh is not
						// skipped, then restores the caller's state. OnRefresh may be null, in
						// which case nothing runs.
						bool swap = LockRefresh;
						LockRefresh = false;
						m_paramsTab.OnRefresh?.Invoke();
						LockRefresh = swap;
					},
					m_bEnable   = true,
					m_strBtnText = "Refresh",
					m_icon = Properties.Resources.Refresh,
				}
			}.ToList();
			// Creates exactly as many buttons as parameter entries; CreateButton must come before
			// ChangeParameter.
			m_LastButtonArea.CreateButton(btnParams.Count);	// Create last buttons 
			m_LastButtonArea.ChangeParameter(btnParams);

			//
			// Creating area for tools button
			//
			m_PanelBtnTools = new Panel();
			m_PanelBtnTools.TabStop = false;
			m_PanelBtnTools.Name = "m_ButtonAreaTools";
			m_PanelBtnTools.BorderStyle = BorderStyle.None;

			m_ToolsButton = new GUI.CreateButtonArea(m_PanelBtnTools);
			m_ToolsButton.PaddingHorizontal = 5;
			m_ToolsButton.WidthButton = 100;
			// Two per column, so the six tools buttons form three columns.
			m_ToolsButton.NbBtnPerCol = 2;
			
			// Create params for buttons
			List<GUI.Params.STParamsButton> toolsBtnParams = new GUI.Params.STParamsButton[] {
				new GUI.Params.STParamsButton() {
					m_iIndex = 0,
					m_ActButton = () => {
						// The config path is looked up only on tabs without workflow buttons;
						// otherwise PCB Tools opens with an empty string.
						string strConfigFile = "";
						if (!x_createWorkflowButton) {
							// Takes the first-column value of the selected row and asks the
							// database for its "Path". If that folder exists, it looks two levels
							// up for an "allegro" folder. For example, C:\a\b\c gives
							// C:\a\allegro; a trailing separator, as in C:\a\b\c\, gives
							// C:\a\b\allegro.
							string strCAU_PCBA = m_SmartSqlList.GetData(0);
							Tools.RequestSimplifier m_Request = new Tools.RequestSimplifier(m_ConnectedDataBase);
							string strPath = m_Request.DataPCBA(strCAU_PCBA, "Path");
							if (Directory.Exists(strPath)) {
								strConfigFile = Directory.GetParent(Directory.GetParent(strPath).FullName).FullName + "\\allegro";
								if (Directory.Exists(strConfigFile)) {
									string[] files = Directory.GetFiles(strConfigFile, "*.cfg");
									// With several .cfg files the user picks from file names only,
									// and the full path is taken from the same index. A negative
									// result, or a folder with no .cfg file, leaves strConfigFile
									// as the folder path.
									if (files.Length > 1) {
										string[] shortfile = new string[files.Length];
										for (int i=0; i<files.Length; ++i)
											shortfile[i] = Path.GetFileName(files[i]);
										int ind = Tools.CustomMessage.ListMessage.Show("Config. file", "Please select a config. file in the list", shortfile, MessageBoxIcon.Question);
										if (ind >= 0)
											strConfigFile = files[ind];
									} else if (files.Length == 1) {
										strConfigFile = files[0];
									}
								} else
									strConfigFile = "";
							}
						}
						// Opens a window owned by the main form without blocking.
						PCBTools tools = new PCBTools(x_main, strConfigFile);
						tools.Show(x_main);
					},
					m_bEnable = true,
					m_strBtnText = "PCB Tools",
					m_icon = Properties.Resources.Tools,
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 1,
					m_ActButton = () => {
						OpenUserGuides();
					},
					m_bEnable = true,
					m_strBtnText = "User Guides",
					m_icon = Properties.Resources.Pdf,
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 2,
					m_ActButton = () => {
						// Versions and Bug Report open paths taken from the JSON parameters.
						Tools.Utils.OpenFile(m_JSONParams.Applications.Versions);
					},
					m_bEnable = true,
					m_relWidth = -20,
					m_strBtnText = "Versions...",
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 3,
					m_ActButton = () => {
						Tools.Utils.OpenFile(m_JSONParams.Applications.BugReport);
					},
					m_bEnable = true,
					m_relWidth = -20,
					m_strBtnText = "Bug Report...",
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 4,
					m_ActButton = () => {
						string firstLot = m_SmartSqlList.GetData(0);
						// LaunchPcb workflows filter on a single PWB, and every other type filters
						// on a single launch lot: either way the type and the item are locked.
						WorkflowValidate.FilteringMode filteringMode = WorkflowValidate.FilteringMode.TypeAndItem;
						// The window is stored on the main form and linked to this list's column 0
						// for navigation.
						x_main.FormWorkflowValidate = new WorkflowValidate(x_main, m_ConnectedDataBase, x_workflowType, firstLot, new GUI.NavigationButtons.SqlNavigationListParam(m_SmartSqlList, 0), filteringMode, false);
					},
					m_bEnable = x_createWorkflowButton,
					m_relWidth = 0,
					m_strBtnText = "Workflow...",
					m_icon = Properties.Resources.Workflow,
					m_bHide = !x_createWorkflowButton
				},
				new GUI.Params.STParamsButton() {
					m_iIndex = 5,
					m_ActButton = () => {
						string firstLot = m_SmartSqlList.GetData(0);
						// Library mode: no item, no navigation, no filtering and true as the last
						// argument. The button shows only to users with librarian access on
						// workflow tabs.
						x_main.FormWorkflowValidate = new WorkflowValidate(x_main, m_ConnectedDataBase, x_workflowType, "", null, WorkflowValidate.FilteringMode.None, true);
					},
					m_bEnable = x_createWorkflowButton,
					m_relWidth = 0,
					m_strBtnText = "Workflow LIB",
					m_icon = Properties.Resources.Workflow,
					m_bHide = !x_createWorkflowButton || !Tools.Global.UserAccess.Librarian
				},
			}.ToList();
			// The font changes address buttons 0 to 3 by index, deriving each new font from that
			// button's current font: bold and underlined for PCB Tools and User Guides, italic for
			// Versions and Bug Report.
			m_ToolsButton.CreateButton(toolsBtnParams.Count);
			m_ToolsButton.ChangeParameter(toolsBtnParams);
			m_ToolsButton.ChangeFont(0, new System.Drawing.Font(m_ToolsButton.ButtonCreated[0].Font, System.Drawing.FontStyle.Bold|System.Drawing.FontStyle.Underline));
			m_ToolsButton.ChangeFont(1, new System.Drawing.Font(m_ToolsButton.ButtonCreated[1].Font, System.Drawing.FontStyle.Bold|System.Drawing.FontStyle.Underline));
			m_ToolsButton.ChangeFont(2, new System.Drawing.Font(m_ToolsButton.ButtonCreated[2].Font, System.Drawing.FontStyle.Italic));
			m_ToolsButton.ChangeFont(3, new System.Drawing.Font(m_ToolsButton.ButtonCreated[3].Font, System.Drawing.FontStyle.Italic));

			// Create SqlList
			m_SmartSqlList = new GUI.SmartSqlList();
			InitSqlList();

			if (x_createWorkflowButton)
				m_SmartSqlList.SetColumnColor("Workflow Status", Tools.ManageWorkflow.WorkflowColors, x_workflowType == Tools.ManageWorkflow.Type.LaunchLot ? 1 : 0);

			// Adding all element to header
			m_TabPage.Controls.Add(LblTitle);
			m_TabPage.Controls.Add(LblFilter);
			m_TabPage.Controls.Add(BtnClearAllFilter);
			m_TabPage.Controls.Add(DramedorImage);
			m_TabPage.Controls.Add(LblInfo);
			m_TabPage.Controls.Add(LblUserName);
			m_TabPage.Controls.Add(m_Filter);
			m_TabPage.Controls.Add(m_PanelButtonArea);
			m_TabPage.Controls.Add(m_PanelBtnTools);
			m_TabPage.Controls.Add(m_SmartSqlList);
			m_PanelButtonArea.Controls.Add(m_PanelLastButton);
			m_PanelButtonArea.Controls.Add(m_GroupOptions);
		}

		/// <summary>
		/// With several guides the user picks one, and a negative result opens nothing. A single
		/// guide opens directly, and an empty list does nothing.
		/// </summary>
		void OpenUserGuides() {
			string[] UGs = m_JSONParams.Applications.UserGuides;
			if (UGs.Length > 1) {
				int ind = Tools.CustomMessage.ListMessage.Show("User Guides", "Please select a guide in the list", UGs, MessageBoxIcon.Question);
				if (ind >= 0)
					Tools.Utils.OpenFile(UGs[ind]);
			} else if (UGs.Length == 1) {
				Tools.Utils.OpenFile(UGs[0]);
			}
		}

		/// <summary>
		/// Records the selected row's first-column value, the row count and the previous row's
		/// value, and keeps a copy of the table taken before the reload. After reloading with the
		/// filter condition it chooses where to go. One row fewer selects the previous row's value
		/// (10 rows with row 4 selected, then 9 rows, goes to row 3's value). One row more selects
		/// the value DifferentValue finds against the copy. Any other count keeps the old value.
		/// </summary>
		public void RefreshList() {
			if (!LockRefresh) {
				string strCurrent = m_SmartSqlList.GetData(0, m_SmartSqlList.CurrentRowSelect);
				int nbInitialRow = m_SmartSqlList.TotalRow;
				string strPrevious = m_SmartSqlList.GetData(0, m_SmartSqlList.CurrentRowSelect - 1);

				string strToGo;
				// A copy is needed because RefreshAll reloads CurrentDataTable, so only the copy
				// still holds the pre-reload rows.
				DataTable dataTableCurrentFilter = m_SmartSqlList.CurrentDataTable.Copy();
				m_SmartSqlList.RefreshAll(m_Filter.Condition);
				if (nbInitialRow - 1 == m_SmartSqlList.TotalRow)    // if one row has be removed
					strToGo = strPrevious;
				else if (nbInitialRow + 1 == m_SmartSqlList.TotalRow)   // if one row has be added
					strToGo = m_SmartSqlList.DifferentValue(dataTableCurrentFilter);
				else
					strToGo = strCurrent;

				// Looks the chosen value up in column 0, the same column the values were read
				// from.
				m_SmartSqlList.GoToRowWithValue(m_SmartSqlList.GetColumnName(0), strToGo);
			}
		}

		/// <summary>
		/// Creates one radio button per option in the option group. An entry containing ';' shows
		/// the text before the first ';' and starts checked, so "A;x" displays "A" checked.
		/// </summary>
		void AddParametersOption(string[] x_strOption, string x_title) {
			m_aRadioButtonOpt = new RadioButton[x_strOption.Length];
			m_GroupOptions.Visible = true;
			m_GroupOptions.Text = x_title;
			for (int i=0; i<x_strOption.Length; ++i) {
				m_aRadioButtonOpt[i] = new RadioButton();
				m_aRadioButtonOpt[i].AutoSize = true;
				m_aRadioButtonOpt[i].Name = "m_RadioButtonOpt" + i.ToString();
				m_aRadioButtonOpt[i].TabIndex = i;
				m_aRadioButtonOpt[i].TabStop = true;
				if (x_strOption[i].Split(';').Length > 1) {
					m_aRadioButtonOpt[i].Text = x_strOption[i].Split(';')[0];
					m_aRadioButtonOpt[i].Checked = true;
				}
				else
					m_aRadioButtonOpt[i].Text = x_strOption[i];
				m_aRadioButtonOpt[i].UseVisualStyleBackColor = true;
				m_aRadioButtonOpt[i].Size = new System.Drawing.Size(80, 17);
				// Two options per column, 80 pixels apart. Option i goes to x = 80 * (i / 2) + 10
				// and y = panel height / 4 times 1 or 2; for i = 3 that is x = 90 with y at half
				// the panel height. The button panel's height at call time is used.
				m_aRadioButtonOpt[i].Location = new System.Drawing.Point(m_aRadioButtonOpt[i].Width * (i/2) + 10, m_PanelButtonArea.Height/4*(i%2+1));
				m_GroupOptions.Controls.Add(m_aRadioButtonOpt[i]);
				// CheckedChanged fires for both the button losing the check and the one gaining
				// it; the Checked test makes OnRadioButtonChanged run once per change, from the
				// newly checked button.
				m_aRadioButtonOpt[i].CheckedChanged += (object x_sender, EventArgs e) => {
					RadioButton rdB = (RadioButton) x_sender;
					if (rdB.Checked) {
						m_paramsTab.OnRadioButtonChanged?.Invoke();
					}
				};
			}
		}

		/// <summary>
		/// Returns the text of the last checked option, or "" if none is checked. Options must have
		/// been added, otherwise the array is null.
		/// </summary>
		public string ParamsChecked()
		{
			string r = "";
			for (int i = 0; i < m_aRadioButtonOpt.Length; ++i)
			{
				if (m_aRadioButtonOpt[i].Checked)
				{
					r = m_aRadioButtonOpt[i].Text;
				}
			}
			return r;
		}

		/// <summary>
		/// With the page wider than the filter's maximum width, it places every control. The header
		/// goes left to right (logo, filter hint, clear button with the title above it), then the
		/// version, user name and tools panel from the right edge. Below come the filter, then the
		/// button panel, and the list fills the rest. A narrower page only resizes the list to the
		/// filter's maximum width and turns on scrolling.
		/// </summary>
		void AutosizeComponents()
		{
			if (m_TabPage.Size.Width > m_Filter.WidthMax)
			{
				m_TabPage.AutoScroll = false;

				DramedorImage.Location = new System.Drawing.Point(5, (HeightHeader - DramedorImage.Height) / 2);
				// Puts the filter hint at y = 80 / 2 + 15 = 55, in the lower half of the header.
				LblFilter.Location = new System.Drawing.Point(DramedorImage.Size.Width + 20, HeightHeader / 2 + 15);
				BtnClearAllFilter.Location = new System.Drawing.Point(LblFilter.Location.X + LblFilter.Size.Width + 5, LblFilter.Location.Y);
				LblTitle.Location = new System.Drawing.Point(BtnClearAllFilter.Location.X, 5);

				LblInfo.Location = new System.Drawing.Point(m_TabPage.Size.Width - LblInfo.Size.Width - 15, 5);
				LblUserName.Location = new System.Drawing.Point(LblInfo.Location.X, LblInfo.Location.Y + LblInfo.Size.Height);
				// The size is set first because the location below depends on the panel width.
				m_PanelBtnTools.Size = m_ToolsButton.GetSize();
				m_PanelBtnTools.Location = new System.Drawing.Point(LblInfo.Location.X - m_PanelBtnTools.Size.Width, 0);

				m_Filter.Location = new System.Drawing.Point(0, HeightHeader);
				m_Filter.AutoAdjustSize(new System.Drawing.Size(m_TabPage.Size.Width - 5, m_TabPage.Height));

				m_PanelButtonArea.Location = new System.Drawing.Point(0, m_Filter.Location.Y + m_Filter.Size.Height + 2);
				m_PanelButtonArea.Size = new System.Drawing.Size(m_TabPage.Size.Width - 5, m_ButtonArea.NbBtnPerCol * (m_ButtonArea.HeightButton + m_ButtonArea.PaddingVertical) + 10);
				if (m_aRadioButtonOpt != null) {
					m_GroupOptions.Location = new System.Drawing.Point(m_ButtonArea.GetWidth() + 15, 10);
					// Width is the number of two-option columns times 80: 5 options need 3
					// columns, so 240 pixels.
					m_GroupOptions.Size = new System.Drawing.Size((m_aRadioButtonOpt.Length%2==0 ? m_aRadioButtonOpt.Length/2 : m_aRadioButtonOpt.Length/2 + 1) * 80, m_PanelButtonArea.Size.Height - 20);
				}
				m_PanelLastButton.Size = new System.Drawing.Size(m_LastButtonArea.GetWidth(), m_PanelButtonArea.Size.Height);
				// Right-aligns the fixed buttons to the filter's width.
				m_PanelLastButton.Location = new System.Drawing.Point(m_Filter.Width - m_PanelLastButton.Size.Width, 0);

				m_SmartSqlList.Location = new System.Drawing.Point(0, m_PanelButtonArea.Location.Y + m_PanelButtonArea.Size.Height + 10);
				// Gives the list all remaining height below the button panel.
				m_SmartSqlList.MaxSize(new System.Drawing.Size(m_TabPage.Size.Width, m_TabPage.Size.Height - m_SmartSqlList.Location.Y));
			}
			else
			{
				// Height leaves room for a scrollbar and adds 10; scrolling then takes over for
				// the whole page.
				m_SmartSqlList.AdjustSize(new System.Drawing.Size(m_Filter.WidthMax, m_TabPage.Size.Height - m_SmartSqlList.Location.Y - SystemInformation.VerticalScrollBarWidth + 10), 0);
				m_TabPage.AutoScroll = true;
			}

		}

		/// <summary>
		/// Swaps the list parameters and rebinds the list without reloading it, then only
		/// re-enables filters with the new index; the filter's own parameters are not rebuilt.
		/// </summary>
		public void ChangeParams(Tools.SqlListParameters x_ParamsSqlList, byte x_enableIndex)
		{
			m_paramsTab.ParamsSqlList = x_ParamsSqlList;
			InitSqlList(false);
			InitFilter(x_enableIndex, true);
		}

		/// <summary>
		/// Binds the list to the database, to the current parameters and to the row action; passing
		/// false skips the reload.
		/// </summary>
		void InitSqlList(bool x_refresh = true)
		{
			m_SmartSqlList.ConnectedDataBase = m_ConnectedDataBase;
			m_SmartSqlList.Params = m_paramsTab.ParamsSqlList.SqlList;
			m_SmartSqlList.m_ParamsSmartList = m_paramsTab.ParamsSqlList.SmartSqlList;
			m_SmartSqlList.ActionOnList = m_OnSQLList;
			m_SmartSqlList.RowSelection = true;
			if (x_refresh) m_SmartSqlList.RefreshAll();
		}

		/// <summary>
		/// Without x_preserve the filter is cleared and fully rebuilt from the tab parameters; with
		/// it, only the enabled filters change.
		/// </summary>
		void InitFilter(byte x_enableIndex, bool x_preserve = false) {
			if (!x_preserve) {
				m_Filter.ClearAllFilter();
				m_Filter.ConnectedDatabase = m_ConnectedDataBase;
				m_Filter.Params = m_paramsTab.ParamsFilter.Filter;
				m_Filter.TextBoxAssociation.AddRange(m_paramsTab.ParamsFilter.TextBox);
				m_Filter.Initialize(x_enableIndex, false);
				// Runs RefreshList even while the tab is locked, then restores the lock state.
				m_Filter.ActValidationTextBox = () => {
					bool swap = LockRefresh;
					LockRefresh = false;
					RefreshList();
					LockRefresh = swap;
				};
				m_Filter.AutoAdjustColumn();
			} else {
				m_Filter.EnableAllFilter(x_enableIndex);
			}
		}

		/// <summary>
		/// Unlike RefreshList, this can search any column by name.
		/// </summary>
		public void GoToRow(string x_strColumn, string x_strValue)
		{
			m_SmartSqlList.GoToRowWithValue(x_strColumn, x_strValue);
		}

		public void AutoSizeList()
		{
			m_SmartSqlList.AutoAdjust();
		}

		public string GetSelectedValue(string x_strCol)
		{
			// Reads the named column of the selected row.
			return m_SmartSqlList.GetData(x_strCol);
		}

		public GUI.SmartSqlList GetList()
		{
			return m_SmartSqlList;
		}
        
        public void SetFilterValue(string x_strTable, string x_strField, string x_strValue)
		{
			// Forwards to the filter with false as the last argument.
			m_Filter.SetValue(x_strTable, x_strField, x_strValue, false);
		}
	}
}
