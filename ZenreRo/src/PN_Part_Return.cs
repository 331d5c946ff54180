/*
 * Two WinForms dialogs over the part-number stock table. PNChooseStockBox lets the user pick or
 * create a PT storage location for a part number and returns its stock ID. PNreturnBox records
 * parts put back into stock against a delivery note. Both fill a SqlList from caller-supplied list
 * parameters, with $CurrentPN replaced by the part number, lay out their buttons through
 * CreateButtonArea, and after each data reload run EnableButtons and then ResizeComponent.
 * PNchooseStockBox is modal and returns the ID kept by its OK button, while PNreturnBox shows
 * itself from its constructor and writes to the Stock and BOMorder tables through UpdateStock and
 * CleanAllPotReturn.
 */
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using Tools;
using GUI;
using Params = GUI.Params;
using System.ComponentModel;
using System.Drawing;
using ZenreRo.Properties;
using static Tools.PaterNoster;
using static Tools.Utils;

namespace ZenreRo
{

    /// <summary>
    /// Create a box to choose the PN stock
    /// </summary>
    public class PNChooseStockBox : FormTemplate
    {
        /// <summary>
        /// Single-column grid of six buttons built by InitBtnChooseStockBoxBottom; button positions
        /// in EnableButtons follow the m_iIndex values set there.
        /// </summary>
        readonly CreateButtonArea m_BtnAreaBottom;
        readonly MainForm m_Main;
        private SqlList m_SqlListStock;
        private Label m_lbDescSqlList;
        private Panel m_PanelBtnBottom;
        /// <summary>
        /// Result handed back by ShowDialog. Only the OK button assigns it, so Cancel or closing
        /// the window leaves it null.
        /// </summary>
        string m_stockID = null;
        private Label m_lblRemark;
        private IContainer components = null;
        /// <summary>
        /// Get the selected stock ID
        /// </summary>
        private string StockID
        {
            // Read on every access from the row currently selected in the list, so each button
            // action uses the selection at the moment it is clicked.
            get { return m_SqlListStock.GetData("ID"); }
        }
        /// <summary>
        /// SET the remark
        /// </summary>
        public string Remark
        {
            // There is no getter. The label starts hidden in InitializeComponent and becomes
            // visible the first time a remark is set.
            set
            {
                m_lblRemark.Text = value;
                m_lblRemark.Visible = true;
            }
        }

        //------------------------------------------------------------------------------------------

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x_Main"></param>
        /// <param name="x_ParamsListStock"></param>
        /// <param name="x_strPartNumber"></param>
        public PNChooseStockBox(MainForm x_Main, SqlListParameters x_ParamsListStock, string x_strPartNumber)
        {
            // Must run first, because the panel and list used below are created there.
            InitializeComponent();
            m_Main = x_Main;
            m_BtnAreaBottom = new CreateButtonArea(m_PanelBtnBottom);
            // One button per column lays the buttons out side by side; the panel is then sized to
            // whatever GetSize reports for that grid.
            m_BtnAreaBottom.NbBtnPerCol = 1;
            m_BtnAreaBottom.HeightButton = 25;
            m_BtnAreaBottom.PaddingVertical = 0;
            m_BtnAreaBottom.WidthButton = 120;
            List<Params.STParamsButton> ParamsBtnBottom = InitBtnChooseStockBoxBottom(x_strPartNumber);
            m_BtnAreaBottom.CreateButton(ParamsBtnBottom.Count);
            m_BtnAreaBottom.ChangeParameter(ParamsBtnBottom);
            m_PanelBtnBottom.Size = m_BtnAreaBottom.GetSize();

            m_SqlListStock.ConnectedDataBase = x_Main.DVPELEC;
            // The $CurrentPN wild character in the caller's parameters is replaced by this part
            // number, so the list shows stock rows for that PN only.
            m_SqlListStock.Params = Utils.ChangeSqlListParameters(x_ParamsListStock, InitDictionnaryWildChar(x_strPartNumber), false).SqlList;

            // Keeps the list and button panel fitted to the window after every resize.
            SizeChanged += (sender, e) => { ResizeComponent(); };
        }

        /// <summary>
        /// Init the bottom buttons
        /// </summary>
        private List<Params.STParamsButton> InitBtnChooseStockBoxBottom(string x_strPartNumber)
        {
            // Index order matters: EnableButtons addresses buttons by position, so reordering
            // these entries changes which buttons it turns off.
            List<Params.STParamsButton> l_ParamButtons = new List<Params.STParamsButton>();
            // RefreshData runs after NewPT even when the user cancels the prompt or no empty
            // location is found; it only reloads the list.
            l_ParamButtons.Add(new Params.STParamsButton
            {
                m_ActButton = () => { NewPT(x_strPartNumber); RefreshData(); },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "New PT",
                m_strToolTipText = "Add a new automatically filled PT location for this PN",
                m_icon = Resources.New
            });
            // The refresh is passed as a callback, so the list reloads only when the stock view
            // invokes it.
            l_ParamButtons.Add(new Params.STParamsButton
            {
                m_ActButton = () => { m_Main.m_ActStockView.NewStockPN(x_strPartNumber, () => { RefreshData(); }, -1); },
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "New Location",
                m_strToolTipText = "Add a new location for this PN",
                m_icon = Resources.Add
            });
            l_ParamButtons.Add(new Params.STParamsButton
            {
                m_ActButton = () => { m_Main.m_ActStockView.EditStockPN(x_strPartNumber, StockID, () => { RefreshData(); }, -1); },
                m_bEnable = true,
                m_iIndex = 2,
                m_strBtnText = "Edit Location",
                m_strToolTipText = "Edit the current location",
                m_icon = Resources.EditDoc
            });
            // Starts enabled or disabled according to the hardware setting in the ini parameters.
            l_ParamButtons.Add(new Params.STParamsButton
            {
                m_ActButton = () => { DriveSM902(m_Main, m_SqlListStock, StockID); },
                m_bEnable = m_Main.IniParameters.Hardware.SM902driveEnable,
                m_iIndex = 3,
                m_strBtnText = "SM902 Drive",
                m_icon = Resources.DriveSM902,
                m_relWidth = -10
            });
            // Saves the current selection before closing, which is how ShowDialog gets its return
            // value.
            l_ParamButtons.Add(new Params.STParamsButton
            {
                m_ActButton = () => { m_stockID = StockID; Close(); },
                m_bEnable = true,
                m_iIndex = 4,
                m_strBtnText = "OK",
                m_strToolTipText = "Choose the stock selection and close the form",
                m_icon = Resources.Check,
                m_relWidth = -20
            });
            l_ParamButtons.Add(new Params.STParamsButton
            {
                m_ActButton = () => { Close(); },
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "Cancel",
                m_strToolTipText = "Cancel the stock selection and close the form",
                m_icon = Resources.Delete,
                m_relWidth = -20
            });
            return l_ParamButtons;
        }

        /// <summary>
        /// Static method to drive the SM902 using the information of a given stock
        /// </summary>
        /// <param name="x_main"></param>
        /// <param name="x_list"></param>
        /// <param name="x_strStockID"></param>
        public static void DriveSM902(MainForm x_main, SqlList x_list, string x_strStockID)
        {
            // Checking the ID against the Stock table also covers the case where no row is
            // selected and the ID is empty or null, which shows the "Please select" message.
            if (x_main.RequestSimplifier.FieldValueExists("Stock", "ID", x_strStockID))
            {
                // Cabinet, drawer and box come from the list's selected row, not from the database
                // row matched above.
                string l_strCab = x_list.GetData("Cabinet/Shelf");
                string l_strDrw = x_list.GetData("Drawer");
                string l_strBox = x_list.GetData("Box");
                // Only PT and CA-prefixed cabinets can be driven. For example "PT" uses the PT
                // port, "CA3" uses the CA port, and "B2" gets the error box.
                if (l_strCab == "PT" || l_strCab.StartsWith("CA"))
                {
                    string l_strPort = l_strCab == "PT" ? x_main.IniParameters.Hardware.SM902PTdrivePort : x_main.IniParameters.Hardware.SM902CAdrivePort;
                    Drive(l_strCab, l_strDrw, l_strBox, l_strPort); //Actualy driving SM902
                }
                else
                    MessageBox.Show("The 'Cabinet/Shelf' location should be 'PT' or starting with 'CA' in order to drive the SM902", "Drive SM902", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                MessageBox.Show("Please select a PN Location in the list\nOr add a new location if the list is empty", "Drive SM902", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Find the 1st empty PT location
        /// Ask to user if it is OK
        /// Update the PT location
        /// </summary>
        private void NewPT(string x_pn)
        {
            // The returned array holds the drawer at index 0 and the box at index 1. An empty
            // drawer means no free PT slot was found.
            string[] l_Tabdrawerbox = getFirstEmptyPT(m_Main.DVPELEC);

            if (string.IsNullOrEmpty(l_Tabdrawerbox[0]))
                MessageBox.Show("The 1st empty PT drawer/box has not been found", "Get 1st Empty PT drawer/box");
            else if (MessageBox.Show("Set the stock location to 1st empty PT location found : PT/" + l_Tabdrawerbox[0] + "/" + l_Tabdrawerbox[1] + " ?", "Get 1st Empty PT drawer/box", MessageBoxButtons.OKCancel)
                == DialogResult.OK)
            {
                // The new location is inserted with zero stock and a conditioning of 1, in cabinet
                // PT at the found drawer and box. For example, drawer 4 and box 7 give PT/4/7.
                string[] l_tab = { "Part Number=" + x_pn,
                                       "Stock=" + "0",
                                       "Cabinet/Shelf=" + "PT",
                                       "Drawer=" + l_Tabdrawerbox[0],
                                       "Box=" + l_Tabdrawerbox[1],
                                       "Conditioning=" + "1"};
                // Only inserts the row; the caller's RefreshData makes it appear in the list.
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.InsertInTable("Stock", l_tab), ManageDataBase.Access.Write);
            }
        }

        /// <summary>
        /// Show the dialog then return the results
        /// </summary>
        /// <returns></returns>
        public new string ShowDialog()
        {
            // Loads the list and sets button states before the window opens, so the first view is
            // current.
            RefreshData();
            Utils.DefaultCursor();

            // Blocks until the form closes through OK, Cancel or the window frame; the dialog
            // result itself is ignored.
            base.ShowDialog();

            //Return results
            return m_stockID;
        }

        /// <summary>
        /// Initialiaze the dictionnary with the wild characteres for the stock list
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> InitDictionnaryWildChar(string x_strPartNumber)
        {
            // Same key as used by PNreturnBox, so both lists can share list parameters that filter
            // on $CurrentPN.
            Dictionary<string, string> l_DicWildChars = new Dictionary<string, string>();
            l_DicWildChars.Add("$CurrentPN", x_strPartNumber);
            return l_DicWildChars;
        }

        /// <summary>
        /// Update the PG elements
        /// </summary>
        void RefreshData()
        {
            // The filter keeps only rows that are not on order and sit in cabinet PT, so a
            // location added elsewhere through New Location does not show up here.
            m_SqlListStock.RefreshData("`On Order`=0 AND `Cabinet/Shelf`='PT'");
            EnableButtons();
            ResizeComponent();
        }

        /// <summary>
        /// Enable or not the buttons
        /// </summary>
        void EnableButtons()
        {
            // With an empty list the flags map by index: New PT and New Location on, Edit Location
            // and SM902 Drive off because both need a selected row, OK on.
            if (m_SqlListStock.TotalRow <= 0)
                m_BtnAreaBottom.EnableButton(new bool[] { true, true, false, false, true });
            else
                m_BtnAreaBottom.EnableAllButton();
        }

        /// <summary>
        /// Get information thought the right field name
        /// </summary>
        public string GetInfoSelected(string x_strField)
        {
            // Returns the named column of the selected row, so the caller must use the list's
            // column titles, such as "Drawer" or "Box".
            return m_SqlListStock.GetData(x_strField);
        }

        /// <summary>
        /// Adjust the forms
        /// </summary>
        private void ResizeComponent()
        {
            // Pins the button panel 95 pixels above the bottom of the window's outer size. For
            // example, a height of 300 puts it at Y=205.
            m_PanelBtnBottom.Location = new Point(0, this.Size.Height - 95);
            // The list fills the space above the panel. With the panel at Y=205 and the list at
            // Y=20, the height is 205-20-5=180, and the width is the window width minus 20.
            m_SqlListStock.AdjustSize(new Size(this.Size.Width - 20, m_PanelBtnBottom.Location.Y - m_SqlListStock.Location.Y - 5), 20, false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in the shown code, so only the base disposal normally
            // runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls in designer style. The list and button panel positions set here are
        /// replaced by ResizeComponent whenever the size changes.
        /// </summary>
        private void InitializeComponent()
        {
            ActionSQlList l_actionSqlList = new ActionSQlList();
            this.m_lbDescSqlList = new Label();
            this.m_SqlListStock = new SqlList();
            this.m_PanelBtnBottom = new Panel();
            this.m_lblRemark = new Label();
            this.SuspendLayout();
            // 
            // m_lbDescSqlList
            // 
            this.m_lbDescSqlList.AutoSize = true;
            this.m_lbDescSqlList.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.m_lbDescSqlList.Location = new Point(4, 4);
            this.m_lbDescSqlList.Name = "m_lbDescSqlList";
            this.m_lbDescSqlList.Size = new Size(68, 13);
            this.m_lbDescSqlList.TabIndex = 5;
            this.m_lbDescSqlList.Text = "PT Stock :";
            // 
            // m_SqlListStock
            // 
            this.m_SqlListStock.ActionOnList = l_actionSqlList;
            this.m_SqlListStock.ConnectedDataBase = null;
            this.m_SqlListStock.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListStock.Location = new Point(7, 20);
            this.m_SqlListStock.Margin = new Padding(2, 4, 2, 4);
            this.m_SqlListStock.Name = "m_SqlListStock";
            this.m_SqlListStock.Params = null;
            this.m_SqlListStock.RowSelection = true;
            this.m_SqlListStock.Size = new Size(612, 100);
            this.m_SqlListStock.TabIndex = 6;
            // 
            // m_PanelBtnBottom
            // 
            this.m_PanelBtnBottom.Location = new Point(7, 126);
            this.m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            this.m_PanelBtnBottom.Size = new Size(200, 48);
            this.m_PanelBtnBottom.TabIndex = 7;
            // 
            // m_lblRemark
            // 
            this.m_lblRemark.AutoSize = true;
            this.m_lblRemark.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_lblRemark.Location = new Point(139, 4);
            this.m_lblRemark.Name = "m_lblRemark";
            this.m_lblRemark.Size = new Size(47, 13);
            this.m_lblRemark.TabIndex = 5;
            this.m_lblRemark.Text = "Remark:";
            this.m_lblRemark.Visible = false;
            // 
            // PNChooseStockBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(841, 193);
            this.Controls.Add(this.m_PanelBtnBottom);
            this.Controls.Add(this.m_SqlListStock);
            this.Controls.Add(this.m_lblRemark);
            this.Controls.Add(this.m_lbDescSqlList);
            this.Name = "PNChooseStockBox";
            this.Text = "Choose Stock";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Create a box to put back parts in the stock
    /// </summary>
    public class PNreturnBox : FormTemplate
    {
        /// <summary>
        /// Connection used for the list, the request simplifier and every read and write in
        /// UpdateStock and CleanAllPotReturn.
        /// </summary>
        ManageDataBase m_ConnectedDataBase;
        CreateButtonArea m_BtnAreaTextBox;
        CreateButtonArea m_BtnAreaBottom;
        /// <summary>
        /// Quantity the manufacturer is expected to send back. It is shown in the expected-quantity
        /// label and used as the default in the returned-quantity box.
        /// </summary>
        int m_iPotRetMax;
        RequestSimplifier m_RequestSimplifier;
        /// <summary>
        /// Delivery note number that UpdateStock and CleanAllPotReturn use to find the
        /// manufacturing order and the BOMorder rows.
        /// </summary>
        string m_strDN;
        private Panel m_PanelBtnTextBox;
        private SqlList m_SqlListStock;
        private Label m_lbDescSqlList;
        private Label m_lbQtyExpected;
        private IntTextBox m_TBReturned;
        private Label m_lbDescRet;
        private Label m_lbDescQtyExpected;
        string m_strCurrentPCB;
        string m_strMFGOrder;
        public string CurrentPartNumber;
        private Panel m_PanelBtnBottom;
        private IContainer components = null;
        /// <summary>
        /// Static, so the window size and location are shared by every PNreturnBox and survive
        /// after an instance closes. Empty until the first ResizeEnd.
        /// </summary>
        private static Size m_size = Size.Empty;
        private static Point m_location = Point.Empty;

        /// <summary>
        /// Get the SelectedStock ID
        /// </summary>
        public string StrStockID
        {
            // Follows the list's current row selection, like StockID in the choose box.
            get { return m_SqlListStock.GetData("ID"); }
        }

        //------------------------------------------------------------------------------------------

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="x_DataBase"></param>
        /// <param name="x_ParamsListStock"></param>
        /// <param name="x_strPartNumber"></param>
        /// <param name="x_strPCB"></param>
        /// <param name="x_iPotRetMax"></param>
        /// <param name="x_strDN"></param>
        /// <param name="x_strMFGOrder"></param>
        /// <param name="x_ParamsBtnTextBox"></param>
        /// <param name="x_ParamsBtnBottom"></param>
        public PNreturnBox(ManageDataBase x_DataBase, SqlListParameters x_ParamsListStock, string x_strPartNumber,
            string x_strPCB, int x_iPotRetMax, string x_strDN, string x_strMFGOrder, List<Params.STParamsButton> x_ParamsBtnTextBox, List<Params.STParamsButton> x_ParamsBtnBottom, bool x_previousSize = false)
        {
            // Creates the controls that the rest of the constructor configures.
            InitializeComponent();

            //Init variables
            CurrentPartNumber = x_strPartNumber;
            m_strCurrentPCB = x_strPCB;
            m_ConnectedDataBase = x_DataBase;
            m_iPotRetMax = x_iPotRetMax;
            m_strDN = x_strDN;
            m_strMFGOrder = x_strMFGOrder;

            //Create the grid to have the buttons Textbox organized
            m_BtnAreaTextBox = new CreateButtonArea(m_PanelBtnTextBox);
            // Three buttons per column in a 85x25 grid with 4 pixels of vertical padding. The
            // number of buttons comes from the caller's list.
            m_BtnAreaTextBox.NbBtnPerCol = 3;
            m_BtnAreaTextBox.HeightButton = 25;
            m_BtnAreaTextBox.PaddingVertical = 4;
            m_BtnAreaTextBox.WidthButton = 85;

            //Create the buttons
            m_BtnAreaTextBox.CreateButton(x_ParamsBtnTextBox.Count);

            //Set the buttons parameters
            m_BtnAreaTextBox.ChangeParameter(x_ParamsBtnTextBox);

            //Ajust the panel size to contain all the buttons on the grid
            m_PanelBtnTextBox.Size = m_BtnAreaTextBox.GetSize();

            //Create the grid to have the buttons bottom organized
            m_BtnAreaBottom = new CreateButtonArea(m_PanelBtnBottom);
            // The caller's bottom buttons go side by side in one row of 120-pixel buttons.
            // EnableButtons assumes at least two of them.
            m_BtnAreaBottom.NbBtnPerCol = 1;
            m_BtnAreaBottom.HeightButton = 25;
            m_BtnAreaBottom.PaddingVertical = 0;
            m_BtnAreaBottom.WidthButton = 120;

            //Create the buttons
            m_BtnAreaBottom.CreateButton(x_ParamsBtnBottom.Count);

            //Set the buttons parameters
            m_BtnAreaBottom.ChangeParameter(x_ParamsBtnBottom);

            //Ajust the panel size to contain all the buttons on the grid
            m_PanelBtnBottom.Size = m_BtnAreaBottom.GetSize();

            //Object to simplify the request
            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);

            //Initialize the stock list
            m_SqlListStock.ConnectedDataBase = m_ConnectedDataBase;
            // Must come after CurrentPartNumber is set, because the wild-character dictionary
            // reads it.
            m_SqlListStock.Params = Utils.ChangeSqlListParameters(x_ParamsListStock, InitDictionnaryWildChar(), false).SqlList;

            //Initialize the minimum qty expected for return
            m_lbQtyExpected.Text = m_iPotRetMax.ToString();

            //Initialize the maximum qty expected for return
            m_TBReturned.iValue = m_iPotRetMax;
            // When a negative number is typed, the box resets to 0 and selects its text so the
            // next keystroke replaces it.
            m_TBReturned.m_ActNegativeValue = () =>
            {
                m_TBReturned.iValue = 0;
                m_TBReturned.SelectAll();
            };

            SizeChanged += (_, __) => { ResizeComponent(); };
            // Saves size and location only at the end of a user move or resize, for reuse by later
            // instances.
            ResizeEnd += (_, __) => { m_size = Size; m_location = Location; };

            // Loads data and lays out controls before any saved size is applied.
            RefreshData();
            // The saved bounds are restored only when the caller asks and a previous instance has
            // recorded them. Setting Size raises SizeChanged, which lays the controls out again.
            if (x_previousSize && !m_size.IsEmpty)
            {
                Size = m_size;
                Location = m_location;
            }

            // Non-modal show, so the constructor returns with the window open and the caller's
            // buttons drive the rest.
            Show();
        }

        /// <summary>
        /// Initialiaze the dictionnary with the wild characteres for the stock list
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> InitDictionnaryWildChar()
        {
            Dictionary<string, string> l_DicWildChars = new Dictionary<string, string>();
            // The list parameters use $CurrentPN as a placeholder; it is replaced here by the part
            // number given to the constructor.
            l_DicWildChars.Add("$CurrentPN", CurrentPartNumber);
            return l_DicWildChars;
        }

        /// <summary>
        /// OvveridenTemplate Method
        /// Refresh the data
        /// </summary>
        public void RefreshData()
        {
            // Unlike the choose box, only on-order rows are hidden, so locations in every cabinet
            // are listed.
            m_SqlListStock.RefreshData("`On Order`=0");
            EnableButtons();
            ResizeComponent();
        }

        /// <summary>
        /// Adjust the forms
        /// </summary>
        private void ResizeComponent()
        {
            // Same layout rule as in PNChooseStockBox: the panel sits 95 pixels above the bottom,
            // and the list stretches between its own top and 5 pixels above the panel.
            m_PanelBtnBottom.Location = new Point(0, this.Size.Height - 95);
            m_SqlListStock.AdjustSize(new Size(this.Size.Width - 20, m_PanelBtnBottom.Location.Y - m_SqlListStock.Location.Y - 5), 20, false);
        }

        /// <summary>
        /// Enable or not the right buttons
        /// </summary>
        private void EnableButtons()
        {
            // With no stock row, the quantity box is locked and the caller's buttons are set by
            // position: text-box buttons 1, 2 and 5 stay on, and of the bottom pair only the first
            // stays on.
            if (m_SqlListStock.TotalRow <= 0)
            {
                m_TBReturned.Enabled = false;
                m_BtnAreaTextBox.EnableButton(new bool[] { false, true, true, false, false, true });
                m_BtnAreaBottom.EnableButton(new bool[] { true, false });
            }
            else
            {
                m_TBReturned.Enabled = true;
                m_BtnAreaTextBox.EnableAllButton();
                m_BtnAreaBottom.EnableAllButton();
            }
        }

        /// <summary>
        /// Quote and escape a value to be used as a SQL literal
        /// </summary>
        private static string SqlQuote(string x_value)
        {
            // Wraps the value in single quotes after doubling each backslash and each single
            // quote; null becomes ''. For example, O'Neil becomes 'O''Neil'.
            return "'" + (x_value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Correct the Potential return in the DN N° given
        /// </summary>
        /// <returns></returns>
        public bool CleanAllPotReturn()
        {
            // Stays false on the empty-DN path. The other paths return directly.
            bool l_bDone = false;
            if (!string.IsNullOrEmpty(m_strDN))
            {
                //Create FROM SQL Request
                string l_strFROM = "`BOMorder` LEFT JOIN `BL` ON `BOMorder`.`DN N°`=`BL`.`DN N°` LEFT JOIN `MFGorder` ON `BL`.`MFG Order`=`MFGorder`.`MFG Order`, ";
                // Derived table MYSUMTABLE lists, for the sent delivery note, each PN whose summed
                // delivered quantity exceeds unitary quantity times board count. For example, 10+5
                // delivered, 2 per board and 6 boards gives 15-12=3, so the PN is kept.
                l_strFROM += "(SELECT `BOMorder`.`PN`, SUM(IFNULL(`BOMorder`.`Delivered Qty`, 0)) AS `Delivered Qty`, `BOMorder`.`Unitary Qty`, `MFGorder`.`Boards Qty` ";
                l_strFROM += "FROM `BOMorder` LEFT JOIN `BL` ON `BOMorder`.`DN N°`=`BL`.`DN N°` LEFT JOIN `MFGorder` ON `BL`.`MFG Order`=`MFGorder`.`MFG Order` ";
                l_strFROM += "WHERE `BOMorder`.`SuppliedMFR`= '0' AND `BOMorder`.`Returned`= '0' AND `BL`.`Sent`= '1' AND `BL`.`DN N°` = " + SqlQuote(m_strDN);
                l_strFROM += " GROUP BY `BOMorder`.`DN N°`, `BOMorder`.`PN` ";
                l_strFROM += "HAVING SUM(IFNULL(`BOMorder`.`Delivered Qty`, 0)) -`BOMorder`.`Unitary Qty`*`MFGorder`.`Boards Qty`> '0') AS MYSUMTABLE ";

                //Create WHERE SQL Request
                string l_strWhere = "WHERE `BOMorder`.`SuppliedMFR`='0' AND `BOMorder`.`Returned`='0' AND `BL`.`Sent`='1' AND `BL`.`DN N°` = " + SqlQuote(m_strDN);
                // Joins each BOMorder row to the over-delivered PN list, so only rows for those
                // PNs match.
                l_strWhere += " AND `BOMorder`.`PN`= MYSUMTABLE.`PN`";

                //Send the request to debug if there is any potential return part to update
                DataTable l_tableRequest = m_ConnectedDataBase.SendRequest("SELECT `BOMorder`.`N°` FROM " + l_strFROM + l_strWhere, ManageDataBase.Access.Read);

                // The SELECT uses the same FROM and WHERE as the later UPDATE, so the count shown
                // to the user matches the rows that will be changed.
                if (l_tableRequest.Rows.Count == 0)
                {
                    MessageBox.Show("No Potential return part(s) found for the DN '" + m_strDN + "', impossible to update the stock", "Clean Potential Return", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else if (MessageBox.Show(string.Format("WARNING : '{0}' potential return part(s) have been found for the DN '{1}', ARE YOU SURE you want to clean ALL of them ? NB: this will remove them form the list and WILL NOT UPDATE THE STOCK", l_tableRequest.Rows.Count, m_strDN),
                        "Clean Potential Return", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return false;

                // The multi-table UPDATE reuses the joined FROM clause and sets Returned=1 on the
                // matching rows without changing any Stock value. The returned count is reported
                // to the user.
                int l_iRowCountUpdated = m_ConnectedDataBase.SendUpdateRequest("UPDATE " + l_strFROM + "SET `Returned`=1 " + l_strWhere, ManageDataBase.Access.Write);

                MessageBox.Show(string.Format("'{0}' potential return part(s) have been returned automatically", l_iRowCountUpdated), "Clean Potential Return", MessageBoxButtons.OK);
                return true;
            }
            else
            {
                // Reached when the delivery note string is null or empty; no query is sent.
                MessageBox.Show("No Delivery Note found for the DN '" + m_strDN + "', impossible to update the stock", "Clean Potential Return", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return l_bDone;
        }

        /// <summary>
        /// Update the PN stock
        /// </summary>
        public bool UpdateStock()
        {
            // Result is true only when the stock row was written.
            bool l_bUpdated = false;
            // Taken from the quantity box, which defaults to the expected quantity and is reset to
            // 0 if a negative value is typed.
            int l_iUpdatedStock = m_TBReturned.iValue;
            // The ID of the selected row is used. The write below only runs if the list has at
            // least one row and a row is selected.
            string stockId = m_SqlListStock.GetData("ID");
            // A negative quantity, an empty stock list or no selected row skips every write, and
            // the method returns false.
            if (l_iUpdatedStock >= 0 && m_SqlListStock.TotalRow > 0 && !string.IsNullOrEmpty(stockId))
            {
                //Get the Manufacturing order in the Delivery Note (DN)
                DataTable l_table = m_ConnectedDataBase.SendRequest("SELECT `MFG Order` FROM `BL` WHERE `DN N°`= " + SqlQuote(m_strDN), ManageDataBase.Access.Read);

                // Without a BL row for the delivery note, nothing is written and the stock is left
                // unchanged.
                if (l_table.Rows.Count == 0)
                {
                    MessageBox.Show("No Manufacturing order found for the DN '" + m_strDN + "', impossible to update the stock", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // Only the first BL row's manufacturing order is used when several rows match.
                string strMFG = l_table.Rows[0][0].ToString();

                //Update the Returned cell to true
                SetReturned(m_ConnectedDataBase, strMFG, CurrentPartNumber);

                // Current quantity comes from the list as it was last refreshed, not from a fresh
                // database read.
                int iStockValue = Utils.StringToInt(m_SqlListStock.GetData("Stock"));

                // Adds the returned quantity to the listed one. For example, 12 in stock plus 5
                // returned writes Stock=17 for the selected ID.
                m_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("Stock",
                    new string[] { "Stock=" + (iStockValue + l_iUpdatedStock) },
                    MySQLRequestCreator.CreateCondition("Stock", "ID", stockId)), ManageDataBase.Access.Write);
                l_bUpdated = true;
            }
            return l_bUpdated;
        }

        /// <summary>
        /// Set the returned SQL row to 1 for all the given table "PN" "MFG Order
        /// </summary>
        /// <param name="x_db"></param>
        /// <param name="x_mfgOrder"></param>
        public static void SetReturned(ManageDataBase x_db, string x_mfgOrder, string x_PN) 
        {
            // Gathers every delivery note of the manufacturing order; an order with none makes no
            // change.
            DataTable l_table = x_db.SendRequest("SELECT `DN N°` FROM `BL` WHERE `MFG Order`= " + SqlQuote(x_mfgOrder), ManageDataBase.Access.Read);
            // One UPDATE per delivery note, each limited to rows of this PN on that note.
            for (int i = 0; i < l_table.Rows.Count; i++)
            {
                x_db.SendRequest(MySQLRequestCreator.UpdateTable("BOMorder", new string[] { "Returned=1" },
                    MySQLRequestCreator.CreateCondition("BOMorder", "PN", x_PN) + " AND " + MySQLRequestCreator.CreateCondition("BOMorder", "DN N°", l_table.Rows[i][0].ToString())),
                    ManageDataBase.Access.Write);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is left null in the shown code, so this normally only calls the base
            // disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. The expected-quantity label and box start at 0, and the stock
        /// list and bottom panel are moved by ResizeComponent once the form is sized.
        /// </summary>
        private void InitializeComponent()
        {
            ActionSQlList l_actionSqlList = new ActionSQlList();
            this.m_PanelBtnTextBox = new Panel();
            this.m_lbDescSqlList = new Label();
            this.m_lbQtyExpected = new Label();
            this.m_lbDescRet = new Label();
            this.m_lbDescQtyExpected = new Label();
            this.m_SqlListStock = new SqlList();
            this.m_TBReturned = new IntTextBox();
            this.m_PanelBtnBottom = new Panel();
            this.SuspendLayout();
            // 
            // m_PanelBtnTextBox
            // 
            this.m_PanelBtnTextBox.Location = new Point(258, 3);
            this.m_PanelBtnTextBox.Name = "m_PanelBtnTextBox";
            this.m_PanelBtnTextBox.Size = new Size(127, 81);
            this.m_PanelBtnTextBox.TabIndex = 4;
            // 
            // m_lbDescSqlList
            // 
            this.m_lbDescSqlList.AutoSize = true;
            this.m_lbDescSqlList.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.m_lbDescSqlList.Location = new Point(4, 120);
            this.m_lbDescSqlList.Name = "m_lbDescSqlList";
            this.m_lbDescSqlList.Size = new Size(48, 13);
            this.m_lbDescSqlList.TabIndex = 5;
            this.m_lbDescSqlList.Text = "Stock :";
            // 
            // m_lbQtyExpected
            // 
            this.m_lbQtyExpected.AutoSize = true;
            this.m_lbQtyExpected.Location = new Point(190, 46);
            this.m_lbQtyExpected.Name = "m_lbQtyExpected";
            this.m_lbQtyExpected.Size = new Size(13, 13);
            this.m_lbQtyExpected.TabIndex = 1;
            this.m_lbQtyExpected.Text = "0";
            // 
            // m_lbDescRet
            // 
            this.m_lbDescRet.AutoSize = true;
            this.m_lbDescRet.Location = new Point(12, 69);
            this.m_lbDescRet.Name = "m_lbDescRet";
            this.m_lbDescRet.Size = new Size(146, 13);
            this.m_lbDescRet.TabIndex = 2;
            this.m_lbDescRet.Text = "Quantity put back into stock :";
            // 
            // m_lbDescQtyExpected
            // 
            this.m_lbDescQtyExpected.AutoSize = true;
            this.m_lbDescQtyExpected.Location = new Point(12, 46);
            this.m_lbDescQtyExpected.Name = "m_lbDescQtyExpected";
            this.m_lbDescQtyExpected.Size = new Size(148, 13);
            this.m_lbDescQtyExpected.TabIndex = 0;
            this.m_lbDescQtyExpected.Text = "Quantity expected from MFR :";
            // 
            // m_SqlListStock
            // 
            this.m_SqlListStock.ActionOnList = l_actionSqlList;
            this.m_SqlListStock.ConnectedDataBase = null;
            this.m_SqlListStock.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListStock.Location = new Point(7, 136);
            this.m_SqlListStock.Margin = new Padding(2, 4, 2, 4);
            this.m_SqlListStock.Name = "m_SqlListStock";
            this.m_SqlListStock.Params = null;
            this.m_SqlListStock.RowSelection = true;
            this.m_SqlListStock.Size = new Size(612, 100);
            this.m_SqlListStock.TabIndex = 6;
            // 
            // m_TBReturned
            // 
            this.m_TBReturned.iValue = 0;
            this.m_TBReturned.Location = new Point(190, 68);
            this.m_TBReturned.Name = "m_TBReturned";
            this.m_TBReturned.Size = new Size(59, 20);
            this.m_TBReturned.TabIndex = 3;
            // 
            // m_PanelBtnBottom
            // 
            this.m_PanelBtnBottom.Location = new Point(7, 242);
            this.m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            this.m_PanelBtnBottom.Size = new Size(200, 48);
            this.m_PanelBtnBottom.TabIndex = 7;
            // 
            // PNreturnBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1007, 306);
            this.Controls.Add(this.m_PanelBtnBottom);
            this.Controls.Add(this.m_PanelBtnTextBox);
            this.Controls.Add(this.m_SqlListStock);
            this.Controls.Add(this.m_lbDescSqlList);
            this.Controls.Add(this.m_lbQtyExpected);
            this.Controls.Add(this.m_TBReturned);
            this.Controls.Add(this.m_lbDescRet);
            this.Controls.Add(this.m_lbDescQtyExpected);
            this.Name = "PNreturnBox";
            this.Text = "PNreturnBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
