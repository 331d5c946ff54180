/*
 * A Windows Forms window that lists the PCBAs whose BOM contains a given part number, with that
 * part's case details and picture shown above the list. The constructor connects the pieces: the
 * database and request helper taken from the main form, optional navigation buttons, a filter
 * whose validation reloads the list, and a bottom button area. GetData reloads the case panel and
 * picture for PartNumberSelected. RefreshList reloads rows either for the part number or for the
 * filter condition, and CondenseList switches between detailed and condensed rows. Window size and
 * position are kept in static fields, so a later window can reopen in the same place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GUI;
using Newtonsoft.Json;
using Tools;
using static ZenreRo.MainActionSearchPNinPCBA;
using static Tools.ManageDataBase;
using static Tools.ManageDataTable;
using static Tools.MySQLRequestCreator;


namespace ZenreRo
{
    public class SearchPNinPCBA : FormTemplate
    {
        /// <summary>
        /// Set at construction and on each navigation step; unlike PartNumberSelected, it does not
        /// follow the row selected in the list.
        /// </summary>
        public string InitialPartNumber;

        /// <summary>
        /// The title label's text is the only storage for the selected part number, so reading it
        /// before InitializeComponent would fail.
        /// </summary>
        public string PartNumberSelected
        { get { return m_lbTitlePN.Text; } set { m_lbTitlePN.Text = value; } }

        public string CurrentCase
        { get { return m_InfoCase.Case; } }

        /// <summary>
        /// Reads the PCB column of the list's current row.
        /// </summary>
        public string SelectedPCBA
        { get { return m_SmartSqlList.GetData("PCB"); } }


        readonly RequestSimplifier m_RequestSimplifier;
        readonly ManageDataBase m_ConnectedDataBase;
        readonly List<GUI.Params.STParamsButton> m_navigationTools;

        readonly CreateButtonArea m_BtnAreaSelect;
        readonly CreateButtonArea m_BtnAreaBottom;

        Label m_lbTitlePN;
        Label m_lbTitle;
        InfoCase m_InfoCase;
        public SmartSqlList m_SmartSqlList;
        Panel m_PanelBtnSelect;
        PictureBox m_CasePicture;
        Panel m_PanelBottomBtn;

        /// <summary>
        /// Shared by every instance and written only on ResizeEnd, so they stay Empty until some
        /// window of this type has been resized.
        /// </summary>
        private static System.Drawing.Size m_size = Size.Empty;
        private static System.Drawing.Point m_location = Point.Empty;
        ManageFilter m_FilterPCB;

        bool m_IsCondensed = false;
        Label m_lbInfo;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The order matters: controls exist only after InitializeComponent, and data is loaded
        /// before Show. ResizeComponents runs last because it lays controls out around the filled
        /// grid.
        /// </summary>
        internal SearchPNinPCBA(MainForm x_main, string x_strPartNumber, SqlListParameters x_ParamsSqlList, GUI.NavigationButtons.SqlNavigationListParam x_sqlListNavParam
            , FilterParameters x_ParamFilter, bool x_previousSize = false)
        {
            InitializeComponent();
            m_ConnectedDataBase = x_main.DVPELEC;
            m_RequestSimplifier = x_main.RequestSimplifier;

            PartNumberSelected = x_strPartNumber;
            InitialPartNumber = PartNumberSelected;

            m_SmartSqlList.ConnectedDataBase = m_ConnectedDataBase;
            // Without a navigation list, m_navigationTools and m_BtnAreaSelect stay null.
            // ResizeComponents checks for that case.
            if (x_sqlListNavParam != null && x_sqlListNavParam.NavigationList != null)
            {

                m_navigationTools = GUI.NavigationButtons.Init((string x_strPN) =>
                {

                    // The new part number is read from x_sqlListNavParam rather than from the
                    // callback argument. In condensed mode the detailed rows are reloaded first
                    // and then condensed again. DetailedView does its own refresh.
                    PartNumberSelected = GUI.NavigationButtons.GetData(x_sqlListNavParam);
                    InitialPartNumber = PartNumberSelected;
                    GetData();
                    if (m_IsCondensed)
                    {
                        RefreshList(m_FilterPCB.Condition);
                        CondensedView();
                    }
                    else
                        DetailedView();

                }, x_sqlListNavParam);

                m_BtnAreaSelect = new CreateButtonArea(m_PanelBtnSelect);
                m_BtnAreaSelect.NbBtnPerCol = 2;
                m_BtnAreaSelect.WidthButton = 80;
                m_BtnAreaSelect.PaddingVertical = 5;
                m_BtnAreaSelect.PaddingHorizontal = 10;
                m_BtnAreaSelect.CreateButton(m_navigationTools.Count);
                m_BtnAreaSelect.ChangeParameter(m_navigationTools);
            }

            m_SmartSqlList.Params = x_ParamsSqlList.SqlList;
            m_SmartSqlList.m_ParamsSmartList = x_ParamsSqlList.SmartSqlList;
            // ActionOnList has to be assigned here, before its m_ActSelectedIndexChanged is set
            // further down.
            m_SmartSqlList.ActionOnList = MainActionSearchPNinPCBA.InitActionSqlListSearchPNinPCBA(this, x_main);


            m_SmartSqlList.Desc = " PN(s) in PCBA(s)";

            m_FilterPCB.ClearAllFilter();
            m_FilterPCB.ConnectedDatabase = m_ConnectedDataBase;
            m_FilterPCB.Params = x_ParamFilter.Filter;
            m_FilterPCB.TextBoxAssociation.AddRange(x_ParamFilter.TextBox);
            m_FilterPCB.Initialize(0, true);
            // Validating a filter text box replaces the part-number restriction with the filter's
            // condition.
            m_FilterPCB.ActValidationTextBox = () =>
            {
                RefreshList(m_FilterPCB.Condition);
            };
            m_FilterPCB.AutoAdjustColumn();

            m_BtnAreaBottom = new CreateButtonArea(m_PanelBottomBtn);
            m_BtnAreaBottom.NbBtnPerCol = 4;
            m_BtnAreaBottom.WidthButton = 130;
            m_BtnAreaBottom.PaddingVertical = 5;
            m_BtnAreaBottom.PaddingHorizontal = 10;

            List<GUI.Params.STParamsButton> listBtn = InitListSearchInPCBABottomBtn(this, x_main);

            m_BtnAreaBottom.CreateButton(listBtn.Count);
            m_BtnAreaBottom.ChangeParameter(listBtn);

            // Double-clicking the picture opens the current case in the main form's case tab.
            m_CasePicture.DoubleClick += (_, __) =>
            {
                x_main.m_ActTabCase.ViewCase(CurrentCase, null);
            };

            m_SmartSqlList.ActionOnList.m_ActSelectedIndexChanged = () =>
            {

                // The comparison ignores case. Only the case panel and picture are reloaded, and
                // the list keeps its rows.
                string strPN = m_SmartSqlList.GetData("Part Number");
                if (strPN != null)
                {
                    if (strPN.ToUpper() != PartNumberSelected.ToUpper())
                    {
                        PartNumberSelected = strPN;
                        GetData();
                    }
                }
            };

            SizeChanged += (_, __) => ResizeComponents();
            ResizeEnd += (_, __) =>
            {
                m_size = Size;
                m_location = Location;
            };

            GetData();
            RefreshList(null);

            // The saved geometry is used only when the caller asks for it and some earlier window
            // recorded a size.
            if (x_previousSize && !m_size.IsEmpty)
            {
                Size = m_size;
                Location = m_location;
            }

            Show();

            // Need the grid for calculating
            ResizeComponents();
        }


        /// <summary>
        /// Loads case details for PartNumberSelected, then asks the request helper for that case's
        /// image path.
        /// </summary>
        void GetData()
        {
            // Info case Detail
            m_InfoCase.Init(m_ConnectedDataBase, PartNumberSelected);

            m_CasePicture.ImageLocation = m_RequestSimplifier.GetCaseImagePathFromCase(m_InfoCase.Case);
            // An empty path gets the error image, so the picture box is not left blank.
            if (m_CasePicture.ImageLocation == "")
            {
                m_CasePicture.Image = m_CasePicture.ErrorImage;
            }

        }

        /// <summary>
        /// A null, empty or "1" condition is treated as no filter: rows are restricted to BOM
        /// entries for PartNumberSelected, and the filter text boxes are cleared so they match.
        /// </summary>
        public void RefreshList(string x_strCondition)
        {
            if (x_strCondition == null || x_strCondition == "" || x_strCondition == "1")
            {
                m_SmartSqlList.RefreshAll(CreateCondition("BOM", "Part Number", PartNumberSelected));
                m_FilterPCB.ClearAllTextBox();
            }
            else
            {
                m_SmartSqlList.RefreshAll(x_strCondition);
            }

            m_SmartSqlList.AdjustSize();
        }

        void ResizeComponents()
        {
            // Title and part-number labels are centred as a pair. For example, a width of 1093
            // with labels 210 and 146 wide gives X = (1093 - 356) / 2 = 368, so the part-number
            // label starts at 578, lowered by (32 - 25) / 2 = 3.
            m_lbTitle.Location = new Point((Size.Width - m_lbTitle.Size.Width - m_lbTitlePN.Size.Width) / 2, 0);
            m_lbTitlePN.Location = new Point(m_lbTitle.Location.X + m_lbTitle.Size.Width, m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitlePN.Size.Height) / 2);

            m_InfoCase.AutoResize();
            m_InfoCase.Location = new Point(0, m_lbTitle.Location.Y + m_lbTitle.Size.Height + 20);

            m_CasePicture.SizeMode = PictureBoxSizeMode.Zoom;
            m_CasePicture.Size = new Size(100, 100);
            m_CasePicture.BorderStyle = BorderStyle.FixedSingle;
            m_CasePicture.Cursor = System.Windows.Forms.Cursors.Hand;
            m_CasePicture.Location = new Point(Size.Width - m_CasePicture.Size.Width - 20, 0);

            // Without navigation buttons, the panel keeps its designer size, 308 by 100.
            if( m_BtnAreaSelect!=null)    m_PanelBtnSelect.Size = m_BtnAreaSelect.GetSize();
            m_PanelBtnSelect.Location = new Point(Size.Width - m_PanelBtnSelect.Size.Width - 20, m_CasePicture.Location.Y + m_CasePicture.Size.Height);

            m_PanelBottomBtn.Size = m_BtnAreaBottom.GetSize();
            // The bottom buttons sit a fixed 235 pixels above the window's bottom edge.
            m_PanelBottomBtn.Location = new Point(0, Size.Height - 235);

            // The list starts HeaderHeight above the bottom of the select panel. Its height then
            // runs down to 5 pixels above the bottom buttons.
            m_SmartSqlList.Location = new Point(0, m_PanelBtnSelect.Location.Y + m_PanelBtnSelect.Size.Height - m_SmartSqlList.m_ParamsSmartList.HeaderHeight);
            m_SmartSqlList.AdjustSize(new Size(Size.Width, m_PanelBottomBtn.Location.Y - m_SmartSqlList.Location.Y - 5), 20);

            // The info label is aligned on the sixth bottom button, so the bottom button list must
            // create at least six buttons.
            m_lbInfo.Location = new Point(m_BtnAreaBottom.ButtonCreated[5].Location.X + m_PanelBottomBtn.Location.X - 0, m_BtnAreaBottom.ButtonCreated[5].Location.Y + m_PanelBottomBtn.Location.Y);

            m_FilterPCB.Location = new Point(m_lbInfo.Location.X, m_lbInfo.Location.Y + m_lbInfo.Size.Height);
            m_FilterPCB.BorderStyle = BorderStyle.None;
            

        }

        /// <summary>
        /// Flips between the two views. The flag is updated after the view has been built.
        /// </summary>
        public void CondenseList()
        {
            if (m_IsCondensed)
            {
                DetailedView();
                m_IsCondensed = false;
            }
            else
            {
                CondensedView();
                m_IsCondensed = true;
            }
        }

        /// <summary>
        /// Reloading with the current filter condition brings back the full rows that condensing
        /// had replaced.
        /// </summary>
        void DetailedView()
        {
            m_SmartSqlList.Desc = " PN(s) in PCBA(s)";
            RefreshList(m_FilterPCB.Condition);

            m_BtnAreaBottom.ChangeText(0, "Condensed list");
        }

        void CondensedView()
        {
            // No query runs here. It condenses the rows already loaded, keyed on Part Number, PCB
            // and Short Description, with Part Reference as the first column argument, and keeps
            // only Item1 of the result. Any later RefreshList undoes it.
            m_SmartSqlList.CurrentDataTable = ManageDataTable.CondenseList(m_SmartSqlList.CurrentDataTable, new Column { Alias = "Part Reference" }
                            , new Column[]{
                                    new Column { Alias = "Part Number" }
                                    , new Column { Alias = "PCB" }
                                    , new Column { Alias = "Short Description" }
                            }
                            , null).Item1;
            m_SmartSqlList.Desc = " PCBA(s)";
            m_SmartSqlList.RefreshHeader();


            m_BtnAreaBottom.ChangeText(0, "View Detailed");
        }

        /// <summary>
        /// Releases the designer container, if any, before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Most positions and sizes set here are overwritten by ResizeComponents
        /// once the window is shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lbTitlePN = new Label();
            this.m_lbTitle = new Label();
            this.m_PanelBtnSelect = new Panel();
            this.m_CasePicture = new PictureBox();
            this.m_SmartSqlList = new SmartSqlList();
            this.m_InfoCase = new InfoCase();
            this.m_PanelBottomBtn = new Panel();
            this.m_FilterPCB = new ManageFilter();
            this.m_lbInfo = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_CasePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lbTitlePN
            // 
            this.m_lbTitlePN.AutoSize = true;
            this.m_lbTitlePN.Font = new Font("Microsoft Sans Serif", 15.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.m_lbTitlePN.ForeColor = Color.FromArgb(255, 192, 128);
            this.m_lbTitlePN.Location = new Point(685, 15);
            this.m_lbTitlePN.Name = "m_lbTitlePN";
            this.m_lbTitlePN.Size = new Size(146, 25);
            this.m_lbTitlePN.TabIndex = 5;
            this.m_lbTitlePN.Text = "Not initialized";
            // 
            // m_lbTitle
            // 
            this.m_lbTitle.AutoSize = true;
            this.m_lbTitle.Font = new Font("Microsoft Sans Serif", 20.3F, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, 0);
            this.m_lbTitle.ForeColor = Color.FromArgb(255, 128, 0);
            this.m_lbTitle.Location = new Point(474, 9);
            this.m_lbTitle.Name = "m_lbTitle";
            this.m_lbTitle.Size = new Size(210, 32);
            this.m_lbTitle.TabIndex = 4;
            this.m_lbTitle.Text = "PN in PCBAs :";
            // 
            // m_PanelBtnSelect
            // 
            this.m_PanelBtnSelect.Location = new Point(762, 149);
            this.m_PanelBtnSelect.Name = "m_PanelBtnSelect";
            this.m_PanelBtnSelect.Size = new Size(308, 100);
            this.m_PanelBtnSelect.TabIndex = 8;
            // 
            // m_CasePicture
            // 
            this.m_CasePicture.ErrorImage = Properties.Resources.ErrorImage;
            this.m_CasePicture.Location = new Point(892, 15);
            this.m_CasePicture.Margin = new Padding(0);
            this.m_CasePicture.Name = "m_CasePicture";
            this.m_CasePicture.Size = new Size(123, 101);
            this.m_CasePicture.TabIndex = 9;
            this.m_CasePicture.TabStop = false;
            // 
            // m_SmartSqlList
            // 
            this.m_SmartSqlList.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.m_SmartSqlList.Location = new Point(12, 149);
            this.m_SmartSqlList.RowSelection = true;
            this.m_SmartSqlList.Desc = "Total";
            this.m_SmartSqlList.Margin = new Padding(2, 4, 2, 4);
            this.m_SmartSqlList.Name = "m_SmartSqlList";
            this.m_SmartSqlList.Size = new Size(606, 300);
            this.m_SmartSqlList.TabIndex = 7;
            // 
            // m_InfoCase
            // 
            this.m_InfoCase.Location = new Point(12, 66);
            this.m_InfoCase.Name = "m_InfoCase";
            this.m_InfoCase.Size = new Size(246, 90);
            this.m_InfoCase.TabIndex = 6;
            // 
            // m_PanelBottomBtn
            // 
            this.m_PanelBottomBtn.Location = new Point(12, 455);
            this.m_PanelBottomBtn.Name = "m_PanelBottomBtn";
            this.m_PanelBottomBtn.Size = new Size(101, 131);
            this.m_PanelBottomBtn.TabIndex = 10;
            // 
            // m_FilterPCB
            // 
            this.m_FilterPCB.BorderStyle = BorderStyle.FixedSingle;
            this.m_FilterPCB.Location = new Point(119, 484);
            this.m_FilterPCB.Name = "m_FilterPCB";
            this.m_FilterPCB.Size = new Size(499, 131);
            this.m_FilterPCB.TabIndex = 11;
            // 
            // m_lbInfo
            // 
            this.m_lbInfo.AutoSize = true;
            this.m_lbInfo.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
            this.m_lbInfo.Location = new Point(119, 455);
            this.m_lbInfo.Name = "m_lbInfo";
            this.m_lbInfo.Size = new Size(416, 26);
            this.m_lbInfo.TabIndex = 12;
            this.m_lbInfo.Text = "When you make a reasearch with the filter, it will erase the current restriction on the PN\r\nYou can come back to the previous PN restriction with the button search back PN\r\n";
            // 
            // SearchPNinPCBA
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new Size(1077, 818);
            this.Controls.Add(this.m_lbInfo);
            this.Controls.Add(this.m_FilterPCB);
            this.Controls.Add(this.m_PanelBottomBtn);
            this.Controls.Add(this.m_CasePicture);
            this.Controls.Add(this.m_PanelBtnSelect);
            this.Controls.Add(this.m_SmartSqlList);
            this.Controls.Add(this.m_InfoCase);
            this.Controls.Add(this.m_lbTitlePN);
            this.Controls.Add(this.m_lbTitle);
            this.Name = "SearchInPCBA";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SearchInPCBA";
            ((System.ComponentModel.ISupportInitialize)(this.m_CasePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
