/*
 * Shows the stock figures for one part number and lists the matching rows in one of four views:
 * stock, on order, in preparation or potential return. The constructor wires the database, row
 * actions, button areas and events, then checks one radio button; its CheckedChanged handler calls
 * a SetOpt method, which loads the list through ChangeParams and fills the summary labels. GetData
 * fills the per-view totals, record counts and case picture, and is run again whenever the part
 * number or the reserved filter changes. Window size and position are kept in static fields shared
 * by every instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Tools;
using GUI;
using GUI.Params;

using ZenreRo.Properties;

namespace ZenreRo
{
    public partial class PNStockView : Form
    {
        /// <summary>
        /// Shared by all instances: stored at every ResizeEnd, and reapplied by the constructor
        /// only when x_previousSize is true and a size has already been stored.
        /// </summary>
        private static Size m_size = Size.Empty;
        private static Point m_location = Point.Empty;

        private readonly RequestSimplifier m_RequestSimplifier;
        private readonly ManageStock m_StockManagement;
        public ManageDataBase m_ConnectedDataBase;

        #region GUI
        private readonly CreateButtonArea m_BtnArea;
        private readonly CreateButtonArea m_BtnAreaBotPicture;

        #region Actions
        private readonly ActionSQlList m_ActionSqlList;
        #endregion

        #endregion

        #region Attributes
        private readonly List<STParamsButton> m_navigationTools;
        private readonly List<STParamsButton> m_ButtonArea = new List<STParamsButton>();

        private readonly SqlListParameters m_ParamsSqlListStock;
        private readonly SqlListParameters m_ParamsSqlListInPrep;
        private readonly SqlListParameters m_ParamsSqlListPotRet;
        private readonly SqlListParameters m_ParamsSqlListOnOrder;

        /// <summary>
        /// Assigned in the constructor and run on a double-click of the case picture, which opens
        /// the current case through the main form.
        /// </summary>
        private Action ActDClickPicture { get; set; }
        #endregion

        #region Getters/Setters
        public string CurrentCase => m_InfoCase.Case;

        public int RequiredQty { get; private set; }

        public string PartNumberSelected
        {
            get => m_lbTitlePN.Text;
            set => m_lbTitlePN.Text = value;
        }

        /// <summary>
        /// Write-only display of the list total: 1 gives "1 part", 3 gives "3 parts", both green; 0
        /// or a negative value gives "0 part" in red.
        /// </summary>
        private int ListSumPart
        {
            set
            {
                if (value > 0)
                {
                    m_lbListSumState.Text = value + " part" + (value > 1 ? "s" : "");
                    m_lbListSumState.ForeColor = Color.Green;
                }
                else
                {
                    m_lbListSumState.Text = "0 part";
                    m_lbListSumState.ForeColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// Write-only display of the record count: 2 gives "2 different locations"; 0 or less hides
        /// the label.
        /// </summary>
        private int ListSumRec
        {
            set
            {
                if (value > 0)
                {
                    m_lbListSumRec.Text = value + " different location" + (value > 1 ? "s" : "");
                    m_lbListSumRec.Show();
                }
                else
                {
                    m_lbListSumRec.Hide();
                }
            }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// The steps run in order: controls first, then the parameters, the stock manager and
        /// m_BtnArea, then InitEvent, and only then the radio check, whose handler reads all of
        /// these.
        /// </summary>
        internal PNStockView(MainForm x_main, string x_strPartNumber, SqlListParameters x_ParamsSqlListStock,
                             SqlListParameters x_ParamsSqlListInPrep, SqlListParameters x_ParamsSqlListPotRet,
                             SqlListParameters x_ParamsSqlListOnOrder, NavigationButtons.SqlNavigationListParam x_sqlListNavParam,
                             bool x_onOrder = false, CheckState x_reserved = CheckState.Indeterminate,
                             int x_requiredQty = -1, bool x_previousSize = false)
        {
            InitializeComponent();

            m_ConnectedDataBase = x_main.DVPELEC;
            PartNumberSelected = x_strPartNumber;

            #region Actions
            m_ActionSqlList = MainActionStockView.InitActionList(this, x_main);
            #endregion

            #region SQLList config
            m_SqlList.ConnectedDataBase = m_ConnectedDataBase;
            m_SqlList.RowSelection = false;
            m_SqlList.ActionOnList = m_ActionSqlList;
            #endregion

            #region Attributes
            m_ParamsSqlListStock = x_ParamsSqlListStock;
            m_ParamsSqlListInPrep = x_ParamsSqlListInPrep;
            m_ParamsSqlListPotRet = x_ParamsSqlListPotRet;
            m_ParamsSqlListOnOrder = x_ParamsSqlListOnOrder;
            // Replaces the empty list from the field initializer; its count sets how many buttons
            // m_BtnArea creates.
            m_ButtonArea = MainActionStockView.InitListStockView(this, x_main);

            // Creation of navigation buttons
            if (x_sqlListNavParam != null && x_sqlListNavParam.NavigationList != null)
            {
                // The delegate ignores its argument: it reads the new part number from
                // NavigationButtons.GetData, then reloads the totals and the list of whichever
                // view is selected.
                m_navigationTools = NavigationButtons.Init(delegate (string x_strPN) {
                    PartNumberSelected = NavigationButtons.GetData(x_sqlListNavParam);
                    GetData();
                    RefreshFromOpt();
                } , x_sqlListNavParam);

                #region BtnAreaBotPicture
                m_BtnAreaBotPicture = new CreateButtonArea(m_PanelBtnBotPicture);
                m_BtnAreaBotPicture.NbBtnPerCol = 2;
                m_BtnAreaBotPicture.WidthButton = 70;
                m_BtnAreaBotPicture.PaddingHorizontal = 5;
                m_BtnAreaBotPicture.PaddingVertical = 0;
                m_BtnAreaBotPicture.CreateButton(m_navigationTools.Count);
                m_BtnAreaBotPicture.ChangeParameter(m_navigationTools);
                #endregion
            }

            RequiredQty = x_requiredQty;
            // Both helpers use the connected database and must exist before the GetData call
            // below.
            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
            m_StockManagement = new ManageStock(m_ConnectedDataBase);
            #endregion

            #region CreateButtonArea
            m_BtnArea = new CreateButtonArea(m_PanelBtn);
            m_BtnArea.NbBtnPerCol = 6;
            m_BtnArea.WidthButton = 135;
            m_BtnArea.CreateButton(m_ButtonArea.Count);
            m_BtnArea.ChangeParameter(m_ButtonArea);
            #endregion

            #region Events
            ActDClickPicture = delegate { x_main.m_ActTabCase.ViewCase(CurrentCase, null); };
            InitEvent();
            #endregion

            #region Initialization of the view
            // Events are already attached, so a value other than Indeterminate fires
            // CheckStateChanged here and loads the stock list once.
            m_CheckBoxReserved.CheckState = x_reserved;
            // Checking the button fires its CheckedChanged handler, which loads the list for that
            // view.
            if (x_onOrder)
            {
                m_OptOnOrder.Checked = true;
            }
            else
            {
                m_OptStock.Checked = true;
            }
            GetData();
            #endregion

            SizeChanged += delegate { ResizeComponents(); };
            ResizeEnd += delegate
            {
                m_size = Size;
                m_location = Location;
            };
            // Setting Size fires SizeChanged, so the layout is recomputed for the restored size.
            if (x_previousSize && !m_size.IsEmpty)
            {
                Size = m_size;
                Location = m_location;
            }
            Show();
            #region Position Resizing
            ResizeComponents();
            #endregion
        }
        #endregion

        #region Functions
        /// <summary>
        /// The summary labels treat the second GetStock/GetStockPrep/GetStockPotRet argument as a
        /// switch: true feeds the "record(s)" labels, false feeds the list total next to each
        /// title. On-order figures always pass CheckState.Unchecked, so the reserved checkbox only
        /// affects stock figures.
        /// </summary>
        public void GetData()
        {
            int nbStock = m_StockManagement.GetStock(PartNumberSelected, true, false, m_CheckBoxReserved.CheckState);
            int onOrder = m_StockManagement.GetStock(PartNumberSelected, true, true, CheckState.Unchecked);
            int nbStockInPrep = m_StockManagement.GetStockPrep(PartNumberSelected, true);
            int nbStockPotRet = m_StockManagement.GetStockPotRet(PartNumberSelected, true);
            m_InfoCase.Init(m_ConnectedDataBase, PartNumberSelected);

            #region Stock
            m_lbListSumStock.Text = m_StockManagement.GetStock(PartNumberSelected, false, false, m_CheckBoxReserved.CheckState).ToString();
            m_lbStockRec.Text = nbStock + " record(s) ";
            m_lbStockRec.ForeColor = nbStock > 0 ? Color.Green : Color.Red;

            m_lbListSumInPrep.Text = m_StockManagement.GetStockPrep(PartNumberSelected, false).ToString();
            m_lbStockInPrepRec.Text = nbStockInPrep + " record(s) ";
            m_lbStockInPrepRec.ForeColor = nbStockInPrep > 0 ? Color.Green : Color.Red;

            m_lbListSumPotReturn.Text = m_StockManagement.GetStockPotRet(PartNumberSelected, false).ToString();
            m_lbStockPotRetRec.Text = nbStockPotRet + " record(s) ";
            m_lbStockPotRetRec.ForeColor = nbStockPotRet > 0 ? Color.Green : Color.Red;

            m_lbListSumOnOrder.Text = m_StockManagement.GetStock(PartNumberSelected, false, true, CheckState.Unchecked).ToString();
            m_lbStockOnOrderRec.Text = onOrder + " record(s) ";
            m_lbStockOnOrderRec.ForeColor = onOrder > 0 ? Color.Green : Color.Red;

            #endregion
            #region Picture
            m_CasePicture.ImageLocation = m_RequestSimplifier.GetCaseImagePathFromCase(m_InfoCase.Case);
            #region Image detection
            // An empty path from the case lookup shows the error image.
            if (m_CasePicture.ImageLocation == "")
            {
                m_CasePicture.Image = m_CasePicture.ErrorImage;
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Places the hint label 70 px above the bottom of the form and stretches the list down to
        /// 5 px above it: with a height of 532 the label sits at Y 462 and the list, starting at Y
        /// 252, gets a height of 462 - 252 - 5 = 205.
        /// </summary>
        public void ResizeComponents()
        {
            m_InfoCase.AutoResize();

            #region SqlList
            m_lbTuto.Location = new Point(6, Size.Height - 70);
            m_SqlList.AdjustSize(new Size(Size.Width - 4, m_lbTuto.Location.Y - m_SqlList.Location.Y - 5), 20, false);
            #endregion

            #region Picture
            m_CasePicture.SizeMode = PictureBoxSizeMode.Zoom;
            m_CasePicture.Cursor = Cursors.Hand;
            #endregion
        }

        /// <summary>
        /// Doubles backslashes and single quotes, so O'B\1 becomes O''B\\1; null returns null.
        /// </summary>
        private static string EscapeSqlValue(string x_strValue)
        {
            return x_strValue?.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Builds the SELECT from the given parameters, substitutes the escaped part number for the
        /// $CurrentPN placeholder, runs it and hands the resulting table to the list. Params is set
        /// as well so the list uses the same column definitions.
        /// </summary>
        public void ChangeParams(SqlListParameters x_SqlListParams)
        {
            string newRequest = MySQLRequestCreator.SelectInMultitable(x_SqlListParams.SqlList);
            m_SqlList.Params = x_SqlListParams.SqlList;
            newRequest = newRequest.Replace("$CurrentPN", EscapeSqlValue(PartNumberSelected));
            m_SqlList.CurrentDataTable = m_ConnectedDataBase.SendRequest(newRequest, default(ManageDataBase.Access));
        }

        /// <summary>
        /// Always uses the stock parameters. Checked or Unchecked drops the request's last
        /// character and appends an AND condition on Stock.Reserved (1 or 0) followed by ";".
        /// Indeterminate adds no filter, so reserved and unreserved rows are both listed.
        /// </summary>
        public void ChangeParams(CheckState x_reserved)
        {
            string newRequest = MySQLRequestCreator.SelectInMultitable(m_ParamsSqlListStock.SqlList);
            m_SqlList.Params = m_ParamsSqlListStock.SqlList;
            newRequest = newRequest.Replace("$CurrentPN", EscapeSqlValue(PartNumberSelected));
            if (x_reserved == CheckState.Checked)
                newRequest = newRequest.Remove(newRequest.Length - 1)
                           + " AND " + MySQLRequestCreator.CreateCondition("Stock", "Reserved", "1") + ";";
            else if (x_reserved == CheckState.Unchecked)
                newRequest = newRequest.Remove(newRequest.Length - 1)
                           + " AND " + MySQLRequestCreator.CreateCondition("Stock", "Reserved", "0") + ";";
            m_SqlList.CurrentDataTable = m_ConnectedDataBase.SendRequest(newRequest, default(ManageDataBase.Access));
        }

        #region Events
        /// <summary>
        /// Unchecking the previous radio button also raises CheckedChanged, so each handler acts
        /// only when its own button becomes checked. The reserved checkbox is enabled only while
        /// the stock view is selected.
        /// </summary>
        public void InitEvent()
        {
            #region RadioButton Events
            m_OptStock.CheckedChanged += delegate
            {
                if (m_OptStock.Checked)
                {
                    SetOptStock(false);
                    ResizeComponents();
                    m_CheckBoxReserved.Enabled = true;
                }
            };
            m_OptOnOrder.CheckedChanged += delegate
            {
                if (m_OptOnOrder.Checked)
                {
                    SetOptStock(true);
                    ResizeComponents();
                    m_CheckBoxReserved.Enabled = false;
                }
            };
            m_OptInPrep.CheckedChanged += delegate
            {
                if (m_OptInPrep.Checked)
                {
                    SetOptPrep();
                    ResizeComponents();
                    m_CheckBoxReserved.Enabled = false;
                }
            };
            m_OptPotRet.CheckedChanged += delegate
            {
                if (m_OptPotRet.Checked)
                {
                    SetOptRet();
                    ResizeComponents();
                    m_CheckBoxReserved.Enabled = false;
                }
            };
            // Any change of the filter reloads the stock list and recomputes the totals and record
            // counts.
            m_CheckBoxReserved.CheckStateChanged += delegate
            {
                SetOptStock(false);
                GetData();
            };
            #endregion
            #region Record labels click
            // Unchecking then rechecking raises CheckedChanged even if this view is already
            // selected, so a click always reruns the query.
            m_lbStockRec.Click += delegate
            {
                m_OptStock.Checked = false;
                m_OptStock.Checked = true;
            };
            m_lbStockInPrepRec.Click += delegate
            {
                m_OptInPrep.Checked = false;
                m_OptInPrep.Checked = true;
            };
            m_lbStockPotRetRec.Click += delegate
            {
                m_OptPotRet.Checked = false;
                m_OptPotRet.Checked = true;
            };
            m_lbStockOnOrderRec.Click += delegate
            {
                m_OptOnOrder.Checked = false;
                m_OptOnOrder.Checked = true;
            };
            #endregion
            m_CasePicture.DoubleClick += delegate
            {
                ActDClickPicture();
            };
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Reloads the list for the checked view without touching the buttons' Checked state; with
        /// no view checked nothing is reloaded.
        /// </summary>
        private void RefreshFromOpt()
        {
            if (m_OptStock.Checked)
                SetOptStock(false);
            else if (m_OptOnOrder.Checked)
                SetOptStock(true);
            else if (m_OptInPrep.Checked)
                SetOptPrep();
            else if (m_OptPotRet.Checked)
                SetOptRet();
        }

        /// <summary>
        /// On order uses its own parameters and counts with CheckState.Unchecked; stock goes
        /// through the reserved filter. The action list is restored because the prep and return
        /// views replace it with an empty one, and all four buttons are enabled again.
        /// </summary>
        public void SetOptStock(bool x_onOrder)
        {
            if (x_onOrder)
                ChangeParams(m_ParamsSqlListOnOrder);
            else
                ChangeParams(m_CheckBoxReserved.CheckState);
            m_SqlList.ActionOnList = m_ActionSqlList;
            ListSumPart = m_StockManagement.GetStock(PartNumberSelected, false, x_onOrder, x_onOrder ? CheckState.Unchecked : m_CheckBoxReserved.CheckState);
            ListSumRec = m_StockManagement.GetStock(PartNumberSelected, true, x_onOrder, x_onOrder ? CheckState.Unchecked : m_CheckBoxReserved.CheckState);

            m_BtnArea.EnableButton(new[] { true, true, true, true });
        }

        /// <summary>
        /// An empty ActionSQlList leaves no row actions on this list, and only the first button
        /// stays enabled.
        /// </summary>
        public void SetOptPrep()
        {
            ChangeParams(m_ParamsSqlListInPrep);
            m_SqlList.ActionOnList = new ActionSQlList { };
            ListSumPart = m_StockManagement.GetStockPrep(PartNumberSelected, false);
            ListSumRec = m_StockManagement.GetStockPrep(PartNumberSelected, true);

            m_BtnArea.EnableButton(new[] { true, false, false, false });
        }

        /// <summary>
        /// Same steps as SetOptPrep, using the potential-return parameters and counts.
        /// </summary>
        public void SetOptRet()
        {
            ChangeParams(m_ParamsSqlListPotRet);
            m_SqlList.ActionOnList = new ActionSQlList { };
            ListSumPart = m_StockManagement.GetStockPotRet(PartNumberSelected, false);
            ListSumRec = m_StockManagement.GetStockPotRet(PartNumberSelected, true);

            m_BtnArea.EnableButton(new[] { true, false, false, false });
        }

        /// <summary>
        /// Reads the given field from the list's current row through SqlList.GetData.
        /// </summary>
        public string GetInfoSelected(string x_strField)
        {
            return m_SqlList.GetData(x_strField);
        }

        /// <summary>
        /// Toggles the checked radio button so its handler reruns the query, then refreshes the
        /// totals, record counts and picture.
        /// </summary>
        public void RefreshAll()
        {
            RadioButton tmp = m_PanelOpt.Controls.OfType<RadioButton>().FirstOrDefault(x_RadioButton => x_RadioButton.Checked);
            tmp.Checked = false;
            tmp.Checked = true;

            GetData();
        }
        #endregion
        #endregion
    }
}
