/*
 * Shows one part number in a window: its PN row, three status labels, stock counts, a case picture
 * and the list of attached MPNs, plus four button areas whose actions come from
 * MainActionPNDetails. The selected PN is held only as the title label's text, and every query
 * reads it back through PNSelected, so setting it and calling InitData reloads the whole window.
 * The constructor builds the button lists, wires both SqlLists to the main form's database, lays
 * out the buttons, shows the form and then loads the data. ResizeComponent recomputes every
 * position from current sizes and runs on each size change and after each list refresh. Window
 * size and position are kept in static fields shared by all instances.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
using Tools;
using GUI;
using ZenreRo.Properties;
using static Tools.MySQLRequestCreator;
using Access = Tools.ManageDataBase.Access;
using GUI.Params;

namespace ZenreRo
{
    public partial class PNDetails : FormTemplate
    {
        public string PNSelected
        {
            // The title label's text is the only store of the current PN, so writing this property
            // also changes what every later query filters on.
            get => m_lbTitlePN.Text;
            set => m_lbTitlePN.Text = value;
        }

        /// <summary>
        /// Read from the PN list's current data under the "Case" column; the case picture's
        /// double-click passes this value to the case view.
        /// </summary>
        public string CurrentCase =>
            m_SqlListPN.GetData("Case");

        /// <summary>
        /// Read from the MPN list's current row, so the value follows whatever row the MPN list has
        /// selected.
        /// </summary>
        public string CurrentMPN =>
            m_SqlListMPN.GetData("ID");

        public string CurrentMfrItemNo =>
            m_SqlListMPN.GetData("Mfr Item No");


        /// <summary>
        /// Exposed so the button actions built in MainActionPNDetails can reach the bottom buttons;
        /// it is null until CreateButton has run.
        /// </summary>
        public CreateButtonArea BtnAreaBottom => m_BtnAreaBottom;

        /// <summary>
        /// Write-only display property: the quantity goes straight into the label text and colour,
        /// and nothing is stored.
        /// </summary>
        private int Stock
        {
            set
            {
                m_lbStockState.Text = $"{value} part(s)";
                // Zero or negative shows red, anything above zero shows green; for example 0 gives
                // "0 part(s)" in red and 3 gives "3 part(s)" in green.
                m_lbStockState.ForeColor = value <= 0 ? Color.Red : Color.Green;
            }
        }

        private int StockOnOrder
        {
            set
            {
                m_lbOnOrderState.Text = $"{value} part(s)";
                m_lbOnOrderState.ForeColor = value <= 0 ? Color.Red : Color.Green;
            }
        }

        private int StockPrep
        {
            set
            {
                m_lbInPrepState.Text = $"{value} part(s)";
                m_lbInPrepState.ForeColor = value <= 0 ? Color.Red : Color.Green;
            }
        }

        private int StockPotRet
        {
            set
            {
                m_lbPotReturnState.Text = $"{value} part(s)";
                m_lbPotReturnState.ForeColor = value <= 0 ? Color.Red : Color.Green;
            }
        }

        /// <summary>
        /// The record-count setters hide their label when the count is zero or less, so only the
        /// quantity labels stay visible for a PN with no records.
        /// </summary>
        private int StockRecord
        {
            set
            {
                m_lbStockStateRecord.Text = $"{value} record(s)";
                m_lbStockStateRecord.Visible = value > 0;
            }
        }

        private int OnOrderRecord
        {
            set
            {
                m_lbOnOrderStateRecord.Text = $"{value} record(s)";
                m_lbOnOrderStateRecord.Visible = value > 0;
            }
        }

        private int StockPrepRecord
        {
            set
            {
                m_lbInPrepStateRecord.Text = $"{value} record(s)";
                m_lbInPrepStateRecord.Visible = value > 0;
            }
        }

        private int StockPotRetRecord
        {
            set
            {
                m_lbPotReturnStateRecord.Text = $"{value} record(s)";
                m_lbPotReturnStateRecord.Visible = value > 0;
            }
        }

        /// <summary>
        /// Fixed height handed to the PN list on every layout pass; the MPN list instead takes
        /// whatever height remains above the bottom buttons.
        /// </summary>
        private readonly int m_iHeightSqlListPN = 120;

        /// <summary>
        /// Static, so one saved size and location is shared by every PNDetails window; Size.Empty
        /// means no window has finished a resize yet.
        /// </summary>
        private static Size m_size = Size.Empty;
        private static Point m_location = Point.Empty;

        /// <summary>
        /// One action list per button area; the constructor replaces these initial empty lists with
        /// the ones returned by MainActionPNDetails.
        /// </summary>
        private readonly List<STParamsButton> m_ActBtnStock = new List<STParamsButton>();
        private readonly List<STParamsButton> m_ActToolsBtn = new List<STParamsButton>();
        private readonly List<STParamsButton> m_ActSoftwareAndNavToolsBtn = new List<STParamsButton>();
        private readonly List<STParamsButton> m_ActBottomBtn = new List<STParamsButton>();

        private readonly RequestSimplifier m_RequestSimplifier;
        private readonly ManageStock m_StockManagement;
        private CreateButtonArea m_BtnAreaStock;
        private CreateButtonArea m_BtnAreaTools;
        private CreateButtonArea m_BtnAreaLastTools;
        private CreateButtonArea m_BtnAreaBottom;
        private readonly ManageDataBase m_ConnectedDataBase;

        internal PNDetails(MainForm x_main, SqlListParameters x_ParamSqlListPN, SqlListParameters x_ParamSqlListMPN, 
            string x_strPN, NavigationButtons.SqlNavigationListParam x_sqlListNavParam, bool x_previousSize = false)
        {
            // Must come first, because every later line uses controls the designer creates here.
            InitializeComponent();

            // The same database object is handed to the request helper, the stock manager and both
            // SqlLists, so every query in this window goes through one connection.
            m_ConnectedDataBase = x_main.DVPELEC;
            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
            m_StockManagement = new ManageStock(m_ConnectedDataBase);

            PNSelected = x_strPN;


            // The bottom actions take the MPN list as an argument; the other three lists are built
            // from the form and the main form only.
            m_ActBottomBtn =
                MainActionPNDetails.InitListPNDetailsBottom(m_SqlListMPN, this, x_main);
            m_ActBtnStock =
                MainActionPNDetails.InitListPNDetailsStock(this, x_main);
            m_ActSoftwareAndNavToolsBtn =
                MainActionPNDetails.InitListPNDetailsSoftwareTools(this, x_main);
            m_ActToolsBtn = 
                MainActionPNDetails.InitListPNDetailsTools(this, x_main);

            Action<string> navAction;
            // Navigation is enabled only when a navigation parameter with a list is supplied;
            // otherwise the buttons are still added but get an action that does nothing.
            if (x_sqlListNavParam != null && x_sqlListNavParam.NavigationList != null)
            {
                navAction = (x_PN) =>
                    {
                        // The new PN is taken from the navigation parameter rather than from the
                        // lambda's argument, and InitData then reloads every label, count and list
                        // for it.
                        PNSelected = NavigationButtons.GetData(x_sqlListNavParam);
                        InitData();
                    };
            }
            else
            {
                navAction = (x_PN) => { };
            }

            // Navigation buttons are appended after the software tool buttons, so both sets end up
            // in the last-tools area built by CreateButton.
            m_ActSoftwareAndNavToolsBtn.AddRange(
                NavigationButtons.InitWithIndexes(navAction,
                    x_sqlListNavParam,
                    0, 1, 4, 5, 0
                ));


            m_SqlListPN.Params = x_ParamSqlListPN.SqlList;
            m_SqlListPN.ConnectedDataBase = m_ConnectedDataBase;
            // Overrides the designer value: the PN list shows a single part without row selection,
            // while the MPN list keeps it enabled.
            m_SqlListPN.RowSelection = false;
            m_SqlListPN.ActionOnList =
                MainActionPNDetails.InitActionSqlListPNDetailsPN(this, x_main);

            m_SqlListMPN.Params = x_ParamSqlListMPN.SqlList;
            m_SqlListMPN.ConnectedDataBase = m_ConnectedDataBase;
            m_SqlListMPN.RowSelection = true;
            m_SqlListMPN.ActionOnList =
                MainActionPNDetails.InitActionSqlListPNDetailsMPN(this, x_main);

            // Both workflow columns of the MPN list are coloured with the same workflow colour
            // map.
            m_SqlListMPN.SetFieldColor("MPN Workflow Status", ManageWorkflow.WorkflowColors);
            m_SqlListMPN.SetFieldColor("PN Ass. Workflow Status", ManageWorkflow.WorkflowColors);
            // Any quantity other than the text "1" is shown in bold, which flags MPNs used more
            // than once.
            m_SqlListMPN.SetFieldBold("Quantity", str => str != "1");

            this.m_CasePicture.DoubleClick += (sender, e) =>
            {
                x_main.m_ActTabCase.ViewCase(CurrentCase, null);
            };

            // Registered before the width change below, so that change already triggers a layout
            // pass.
            this.SizeChanged += (_, __) => ResizeComponent();

            // Size and location are saved only when the user finishes a resize or move, not on
            // every intermediate size change.
            this.ResizeEnd += (_, __) =>
            {
                m_size = this.Size;
                m_location = this.Location;
            };

            this.Width += 20;

            // Builds the buttons and sizes their panels; it has to run before InitData, which
            // reads m_BtnAreaBottom and would fail on a null reference without it.
            CreateButton();
            // The previous window geometry is reused only when the caller asks for it and some
            // window has already stored one.
            if (x_previousSize && !m_size.IsEmpty)
            {
                base.Size = m_size;
                base.Location = m_location;
            }

            this.Show();

            // Data is loaded after Show, so the window appears first and then fills; InitData ends
            // with RefreshLists, which lays everything out again.
            InitData();
        }

        /// <summary>
        /// Places every control from the current form size and the real sizes of labels and panels;
        /// each position is derived from the control placed before it, so the steps must keep this
        /// order.
        /// </summary>
        public void ResizeComponent()
        {
            // Centres the title plus the PN label as one block; with a width of 1200, a 204-wide
            // title and a 141-wide PN label, X is (1200 - 204 - 141) / 2 = 427.
            m_lbTitle.Location = new Point((Size.Width - m_lbTitle.Size.Width - m_lbTitlePN.Size.Width) / 2, 0);
            // Vertically centres the smaller PN label against the title: heights 32 and 25 give an
            // offset of (32 - 25) / 2 = 3 with integer division.
            m_lbTitlePN.Location = new Point(m_lbTitle.Location.X + m_lbTitle.Size.Width, m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitlePN.Size.Height) / 2);

            m_lbTitleSqlListPN.Location = new Point(1, m_lbTitle.Size.Height + m_lbTitle.Location.Y);
            m_SqlListPN.Location = new Point(1, m_lbTitleSqlListPN.Location.Y + m_lbTitleSqlListPN.Height);
            m_SqlListPN.AdjustSize(new Size(Size.Width, m_iHeightSqlListPN), 0, true);

            m_PanelInfo.Location = new Point(1, m_SqlListPN.Location.Y + m_SqlListPN.Size.Height);
            // Width is the widest label-plus-state pair, for example max(130+84, 88+84, 108+84) =
            // 214; height is the three label heights plus 22 pixels of spacing.
            m_PanelInfo.Size = new Size(new[] { m_lbMultiSourceStatus.Width + m_lbMultiSourceStatusState.Width,
                                                m_lbECADStatus.Width + m_lbECADStatusState.Width,
                                                m_lbWorkflowStatus.Width + m_lbWorkflowStatusState.Width}
                                         .Max(),
                m_lbMultiSourceStatus.Height + m_lbECADStatus.Height + m_lbWorkflowStatus.Height + 22);
            m_GBStockInfo.Location = new Point(1, m_PanelInfo.Size.Height + m_PanelInfo.Location.Y);

            // Positions inside the panel are relative to the panel; each status row sits 5 pixels
            // below the previous one, and each state label starts at the right edge of its
            // caption.
            m_lbMultiSourceStatus.Location = new Point(0, 10);
            m_lbECADStatus.Location = new Point(1, m_lbMultiSourceStatus.Location.Y + m_lbMultiSourceStatus.Size.Height + 5);
            m_lbWorkflowStatus.Location = new Point(1, m_lbECADStatus.Location.Y + m_lbECADStatus.Size.Height + 5);

            m_lbMultiSourceStatusState.Location = new Point(m_lbMultiSourceStatus.Location.X + m_lbMultiSourceStatus.Size.Width, m_lbMultiSourceStatus.Location.Y);
            m_lbECADStatusState.Location = new Point(m_lbECADStatus.Location.X + m_lbECADStatus.Size.Width, m_lbECADStatus.Location.Y);
            m_lbWorkflowStatusState.Location = new Point(m_lbWorkflowStatus.Location.X + m_lbWorkflowStatus.Size.Width, m_lbWorkflowStatus.Location.Y);


            // X is the larger of the stock group box's right edge and the multi-source state
            // label's right edge, so the tools panel does not overlap either.
            m_PanelBtnTools.Location = new Point(new[] { 
                m_GBStockInfo.Location.X + m_GBStockInfo.Size.Width, 
                m_lbMultiSourceStatusState.Location.X + m_lbMultiSourceStatusState.Size.Width }.Max(),
                m_SqlListPN.Size.Height + m_SqlListPN.Location.Y);
            m_PanelBtnLastTools.Location = new Point(m_PanelBtnTools.Location.X + m_PanelBtnTools.Size.Width + 10, m_PanelBtnTools.Location.Y);
            // The picture sits 10 pixels right of the last-tools panel and 20 pixels lower, with a
            // fixed width of 150 and a height 40 less than the tools panel.
            m_CasePicture.Location = new Point(m_PanelBtnLastTools.Location.X + m_PanelBtnLastTools.Size.Width + 10, m_PanelBtnLastTools.Location.Y + 20);
            m_CasePicture.Size = new Size(150, m_PanelBtnTools.Size.Height - 40);
            m_CasePicture.Cursor = Cursors.Hand;

            m_lbTitleSqlListMPN.Location = new Point(1, m_GBStockInfo.Location.Y + m_GBStockInfo.Height);
            // The bottom buttons are pinned 125 pixels above the form's bottom edge, and the MPN
            // list below takes the space left over.
            this.m_PanelBtnBottom.Location = new Point(1, this.Size.Height - 125);
            this.m_SqlListMPN.Location = new Point(1, m_lbTitleSqlListMPN.Location.Y + m_lbTitleSqlListMPN.Height);
            // Fills from the list's top down to 5 pixels above the bottom buttons; with the
            // buttons at Y 575 and the list at Y 340, the height is 575 - 340 - 5 = 230.
            this.m_SqlListMPN.AdjustSize(new Size(Size.Width, m_PanelBtnBottom.Location.Y - m_SqlListMPN.Location.Y - 5), 20, false);
        }

        /// <summary>
        /// Reloads everything for the current PNSelected; navigation calls it again after changing
        /// the PN.
        /// </summary>
        public void InitData()
        {
            GetMultiSourceStatus();
            GetECADStatus();
            GetWorkflowStatus();

            // Each quantity goes through a write-only property that sets both the label text and
            // the colour.
            Stock = m_StockManagement.GetStock(PNSelected, false);
            StockOnOrder = m_StockManagement.GetStock(PNSelected, onOrder: true);
            StockPrep = m_StockManagement.GetStockPrep(PNSelected);
            StockPotRet = m_StockManagement.GetStockPotRet(PNSelected);
            
            // The calls with true as their second argument feed the record-count labels, which the
            // setters hide when the count is zero.
            StockRecord = m_StockManagement.GetStock(PNSelected, true);
            OnOrderRecord = m_StockManagement.GetStock(PNSelected, true, true);
            StockPrepRecord = m_StockManagement.GetStockPrep(PNSelected, true);
            StockPotRetRecord = m_StockManagement.GetStockPotRet(PNSelected, true);

            m_CasePicture.ImageLocation = m_RequestSimplifier.GetCaseImagePathFromPN(PNSelected);
            m_CasePicture.SizeMode = PictureBoxSizeMode.Zoom;

            // When the lookup gives no path, the error image is shown directly in place of loading
            // one.
            if (m_CasePicture.ImageLocation == "")
            {
                m_CasePicture.Image = m_CasePicture.ErrorImage;
            }

            RefreshLists();

            // With no attached MPN, buttons from index 2 onwards are disabled and only the first
            // two stay usable.
            if (m_SqlListMPN.TotalRow == 0)
            {
                for (var i = 2; i < m_BtnAreaBottom.ButtonCreated.Length; i++)
                {
                    m_BtnAreaBottom.ButtonCreated[i].Enabled = false;
                }
            }
            else
            {
                m_BtnAreaBottom.EnableAllButton();
                // Removing before adding keeps exactly one handler even though InitData runs again
                // on each navigation.
                m_timer.Tick -= OnMPNSelectionTimerTick;
                m_timer.Tick += OnMPNSelectionTimerTick;
                // A 10 ms one-shot tick runs the MPN selection action after the current message
                // has been handled, instead of inside InitData.
                m_timer.Interval = 10;
                m_timer.Enabled = true;
            }
        }

        private void OnMPNSelectionTimerTick(object sender, EventArgs e)
        {
            // Disabled first so the tick fires only once per InitData.
            m_timer.Enabled = false;
            m_SqlListMPN.ActionOnList.m_ActSelectedIndexChanged();
        }

        private void RefreshLists()
        {
            // The PN list is filtered on PartNumber's "Part Number" and the MPN list on
            // PartNumberAssembly's "Part Number", both equal to the selected PN.
            m_SqlListPN.RefreshData(CreateCondition("PartNumber", "Part Number", PNSelected));
            m_SqlListMPN.RefreshData(CreateCondition("PartNumberAssembly", "Part Number", PNSelected));
            // Layout runs again because the lists have just been refilled.
            ResizeComponent();
        }

        /// <summary>
        /// For each area, the code creates one button per action, applies the actions, and then
        /// resizes the host panel to the area's size, so ResizeComponent works from the real panel
        /// sizes.
        /// </summary>
        private void CreateButton()
        {
            // No padding here, so the stock buttons fit inside the stock group box.
            m_BtnAreaStock = new CreateButtonArea(m_PanelBtnStock)
            {
                PaddingHorizontal = 0,
                PaddingVertical = 0,
                WidthButton = 80,
            };
            m_BtnAreaStock.CreateButton(m_ActBtnStock.Count);
            m_BtnAreaStock.ChangeParameter(m_ActBtnStock);
            m_PanelBtnStock.Size = m_BtnAreaStock.GetSize();

            m_BtnAreaTools = new CreateButtonArea(m_PanelBtnTools)
            {
                PaddingHorizontal = 10,
                WidthButton = 145,
                NbBtnPerCol = 5
            };
            m_BtnAreaTools.CreateButton(m_ActToolsBtn.Count);
            m_BtnAreaTools.ChangeParameter(m_ActToolsBtn);
            m_PanelBtnTools.Size = m_BtnAreaTools.GetSize();

            m_BtnAreaLastTools = new CreateButtonArea(m_PanelBtnLastTools)
            {
                PaddingHorizontal = 5,
                WidthButton = 80,
                NbBtnPerCol = 4
            };
            m_BtnAreaLastTools.CreateButton(m_ActSoftwareAndNavToolsBtn.Count);
            m_BtnAreaLastTools.ChangeParameter(m_ActSoftwareAndNavToolsBtn);
            m_PanelBtnLastTools.Size = m_BtnAreaLastTools.GetSize();

            // Two buttons per column with automatic alignment; InitData later enables or disables
            // these buttons depending on whether any MPN is attached.
            m_BtnAreaBottom = new CreateButtonArea(m_PanelBtnBottom)
            {
                PaddingHorizontal = 10,
                WidthButton = 140,
                NbBtnPerCol = 2,
                AutoAlign = true
            };
            m_BtnAreaBottom.CreateButton(m_ActBottomBtn.Count);
            m_BtnAreaBottom.ChangeParameter(m_ActBottomBtn);
            m_PanelBtnBottom.Size = m_BtnAreaBottom.GetSize();
        }

        /// <summary>
        /// Joins PartNumber to MultiSourceStatus on PartNumber."Multi-Source Status" =
        /// MultiSourceStatus.ID, filtered on the selected PN.
        /// </summary>
        public void GetMultiSourceStatus()
        {
            var dt = m_ConnectedDataBase.SendRequest(SelectInMultitable(new[]{
                    new Table
                    {
                        TableName = "MultiSourceStatus",
                        Columns = new[] { new Column { Field = "Multi-source status" },
                                         new Column { Field = "Color"} },
                    },
                    new Table
                    {
                        TableName = "PartNumber",
                        Columns = new[]{ new Column { Field = "Part Number"} }
                    }
                }, new[]
                {
                    new Association
                    {
                        TableName1 = "PartNumber",
                        TableName2 = "MultiSourceStatus",
                        Field1 = "Multi-Source Status",
                        Field2 = "ID"
                    }
                }, CreateCondition("PartNumber", "Part Number", PNSelected)));

            // Only the first row is used; the code reads column 0 as the status text and column 1
            // as its colour string.
            if (dt.Rows.Count > 0)
            {
                m_lbMultiSourceStatusState.Text = dt.Rows[0][0].ToString();
                m_lbMultiSourceStatusState.ForeColor = Utils.TryConvertColor(dt.Rows[0][1].ToString());
            }
            else
            {
                // No matching row shows a black "PN not found".
                m_lbMultiSourceStatusState.Text = "PN not found";
                m_lbMultiSourceStatusState.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Follows the same pattern as the multi-source query, joining on PartNumber."ECAD Status"
        /// = ECADStatus.ID.
        /// </summary>
        public void GetECADStatus()
        {
            var dt = m_ConnectedDataBase.SendRequest(SelectInMultitable(new[]{
                    new Table
                    {
                        TableName = "ECADStatus",
                        Columns = new[] { new Column { Field = "ECAD status" },
                                         new Column { Field = "Color" } },
                    },
                    new Table
                    {
                        TableName = "PartNumber",
                        Columns = new[]{ new Column { Field = "ECAD Status" } }
                    }
                }, new[]
                {
                    new Association
                    {
                        TableName1 = "PartNumber",
                        TableName2 = "ECADStatus",
                        Field1 = "ECAD Status",
                        Field2 = "ID"
                    }
                }, CreateCondition("PartNumber", "Part Number", PNSelected)));

            // First row only; column 0 gives the ECAD status text and column 1 its colour.
            if (dt.Rows.Count > 0)
            {
                m_lbECADStatusState.Text = dt.Rows[0][0].ToString();
                m_lbECADStatusState.ForeColor = Utils.TryConvertColor(dt.Rows[0][1].ToString());
            }
            else
            {
                m_lbECADStatusState.Text = "PN not found";
                m_lbECADStatusState.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Follows the same pattern, joining on PartNumber.WorkflowStatus = WorkflowStatus.ID.
        /// </summary>
        public void GetWorkflowStatus()
        {
            var dt = m_ConnectedDataBase.SendRequest(SelectInMultitable(new[]{
                    new Table
                    {
                        TableName = "WorkflowStatus",
                        Columns = new[] { new Column { Field = "Workflow Status" },
                                         new Column { Field = "Color" } },
                    },
                    new Table
                    {
                        TableName = "PartNumber",
                        Columns = new[]{ new Column { Field = "WorkflowStatus" } }
                    }
                }, new[]
                {
                    new Association
                    {
                        TableName1 = "PartNumber",
                        TableName2 = "WorkflowStatus",
                        Field1 = "WorkflowStatus",
                        Field2 = "ID"
                    }
                }, CreateCondition("PartNumber", "Part Number", PNSelected)));

            // No matching row falls back to a black "PN not found", as in the other two status
            // queries.
            if (dt.Rows.Count > 0)
            {
                m_lbWorkflowStatusState.Text = dt.Rows[0][0].ToString();
                m_lbWorkflowStatusState.ForeColor = Utils.TryConvertColor(dt.Rows[0][1].ToString());
            }
            else
            {
                m_lbWorkflowStatusState.Text = "PN not found";
                m_lbWorkflowStatusState.ForeColor = Color.Black;
            }
        }
    }
}
