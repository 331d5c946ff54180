/*
 * Shows one part number's details in a window: its short description, case and part type, a
 * picture of its case, and a list of its mating part numbers with a picture of the case of the
 * selected mate. The constructor sets up the list with the PN filled into the list parameters,
 * refreshes the list, then calls GetData. GetData fills the labels and both pictures, and the list
 * must already be refreshed when it runs. The navigation buttons repeat that same
 * refresh-then-GetData sequence for a new PN. ResizeComponent places every control from the
 * current window size and from the panel sizes the constructor computed. The last size and
 * position the user chose are kept in static fields that every window of this type shares.
 */
namespace ZenreRo
{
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

    public class MatesDetails : FormTemplate
    {
        #region Attributes

        /// <summary>
        /// Taken from the main form. It feeds the list, the GetData query and the RequestSimplifier
        /// used for case image paths.
        /// </summary>
        private readonly ManageDataBase m_ConnectedDataBase = null;
        private readonly RequestSimplifier m_RequestSimplifier = null;

        /// <summary>
        /// The list parameters as the caller passed them. The constructor and the navigation action
        /// both hand them to ChangeSqlListParameters with a different PN.
        /// </summary>
        private readonly SqlListParameters m_ParamsList = null;

        private readonly CreateButtonArea m_BtnTools = null;
        private readonly CreateButtonArea m_BtnBottom = null;
        private readonly CreateButtonArea m_BtnAdd = null;

        /// <summary>
        /// Stays null when the constructor gets no navigation parameters, and no tool buttons are
        /// created in that case.
        /// </summary>
        private readonly List<STParamsButton> m_navigationTools = null;

        private Label m_lbTitlePN;
        private Label m_lbTitle;

        private Panel m_PanelInfo;
        private Label m_lbPartType;
        private Label m_lbPartTypeState;
        private Label m_lbCase;
        private Label m_lbCaseState;
        private Label m_lbShortDescState;
        private Label label3;
        private Label m_lbShortDesc;
        private PictureBox m_SelCasePicture;

        private Panel m_PanelBtnTools;
        private Panel m_PanelBtnBottom;
        public SmartSqlList m_SqlListPN;
        private PictureBox m_CurCasePicture;
        private Panel m_PanelBtnAdd;

        // Selected things //
        public string SelCase
        {
            // Reads the Case column of the list's selected row. Double-clicking the selected-case
            // picture uses it.
            get { return m_SqlListPN.GetData("Case"); }
        }
        public string SelPartNumber
        {
            get { return m_SqlListPN.GetData("Part Number"); }
        }
        public string SelShortDesc
        {
            get { return m_SqlListPN.GetData("Short Description"); }
        }

        /// <summary>
        /// Backed by the case label, so it holds whatever GetData last wrote there rather than a
        /// value from the database.
        /// </summary>
        private string CurCase
        {
            get { return m_lbCaseState.Text; }
            set { m_lbCaseState.Text = value; }
        }

        /// <summary>
        /// Backed by the title label, which the navigation action overwrites, so it follows the PN
        /// shown rather than the constructor's x_PN.
        /// </summary>
        public string CurPartNumber
        {
            get { return m_lbTitlePN.Text; }
        }

        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Method

        #region Constructor etc...

        internal MatesDetails(MainForm x_main, string x_PN, SqlListParameters x_ParamsSqlList,
                NavigationButtons.SqlNavigationListParam x_sqlListNavParam, bool x_previousSize = false)
        {
            // Must run first, because every later step reads or changes controls that the designer
            // code creates.
            InitializeComponent();
            
            // Attributes
            m_ConnectedDataBase = x_main.DVPELEC;
            m_ParamsList = x_ParamsSqlList;

            // Components
            m_lbTitlePN.Text = x_PN;

            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);

            // Without navigation parameters, m_BtnTools and m_navigationTools stay null and
            // m_PanelBtnTools keeps its designer size. ResizeComponent still uses that size for
            // layout.
            if (x_sqlListNavParam != null && x_sqlListNavParam.NavigationList != null)
            {
                m_navigationTools = NavigationButtons.Init(
                    new Action<string>(
                        x_strPN =>
                            {
                                // The PN comes from the navigation parameters, and the x_strPN
                                // argument passed to the action is not used.
                                string strPn = NavigationButtons.GetData(x_sqlListNavParam);
                                m_lbTitlePN.Text = strPn;
                                // The list is rebuilt for the new PN before GetData, because
                                // GetData reads the list's selected row.
                                var temp = Utils.ChangeSqlListParameters(m_ParamsList, InitWildChar(strPn), true);
                                m_SqlListPN.Params = temp.SqlList;
                                m_SqlListPN.RefreshAll();

                                GetData(strPn);
                            }),
                    x_sqlListNavParam);

                // Tool buttons: two per column and 80 pixels wide. The panel is then shrunk or
                // grown to fit them, so that ResizeComponent lays out the list below the real
                // button block.
                m_BtnTools = new CreateButtonArea(m_PanelBtnTools)
                                 {
                                     NbBtnPerCol = 2,
                                     PaddingHorizontal = 2,
                                     PaddingVertical = 2,
                                     WidthButton = 80
                                 };
                m_BtnTools.CreateButton(m_navigationTools.Count);
                m_BtnTools.ChangeParameter(m_navigationTools);
                m_PanelBtnTools.Size = m_BtnTools.GetSize();
            }

            var listM_BtnAdd = MainActionMatesDetails.InitListMatesDetailsAdd(this, x_main);
            // Same layout as the tool buttons but 130 pixels wide. GetSize again sets the panel
            // size that ResizeComponent uses to place this panel left of the tools.
            m_BtnAdd = new CreateButtonArea(m_PanelBtnAdd)
            {
                NbBtnPerCol = 2,
                PaddingHorizontal = 2,
                PaddingVertical = 2,
                WidthButton = 130
            };
            m_BtnAdd.CreateButton(listM_BtnAdd.Count);
            m_BtnAdd.ChangeParameter(listM_BtnAdd);
            m_PanelBtnAdd.Size = m_BtnAdd.GetSize();

            var listM_BtnBottom = MainActionMatesDetails.InitListMatesDetailsBottom(this, x_main);
            // Bottom buttons are 150 pixels wide. ResizeComponent pins this panel 125 pixels above
            // the window's bottom edge whatever its computed height.
            m_BtnBottom = new CreateButtonArea(m_PanelBtnBottom)
            {
                NbBtnPerCol = 2,
                PaddingHorizontal = 2,
                PaddingVertical = 2,
                WidthButton = 150
            };
            m_BtnBottom.CreateButton(listM_BtnBottom.Count);
            m_BtnBottom.ChangeParameter(listM_BtnBottom);
            m_PanelBtnBottom.Size = m_BtnBottom.GetSize();

            // The designer leaves ConnectedDataBase and Params null, so both must be set before
            // the first RefreshAll.
            m_SqlListPN.ConnectedDataBase = m_ConnectedDataBase;
            var l_Params = Utils.ChangeSqlListParameters(m_ParamsList, InitWildChar(x_PN), true);
            m_SqlListPN.Params = l_Params.SqlList;
            m_SqlListPN.m_ParamsSmartList = l_Params.SmartSqlList;
            // Replaces the designer's ActionSQlList instance. The selection handler assigned
            // further down is attached to this new object.
            m_SqlListPN.ActionOnList = MainActionMatesDetails.InitActionSqlListMatesDetails(this, x_main);
            m_SqlListPN.Desc = "Mating PN(s)";
            m_SqlListPN.RefreshAll();

            GetData(x_PN);

            // Writes the static fields, so the window's last resize or move becomes the size and
            // position for the next window opened with x_previousSize.
            ResizeEnd += delegate {
                                      m_size = Size;
                                      m_location = Location;
                                  };

            // Layout depends on the current Size, so it is redone on every size change. The call
            // that follows does the first layout.
            SizeChanged += delegate
                    {
                        ResizeComponent();
                    };
            ResizeComponent();
            
            // Set after the first refresh, so the initial selected-case picture comes from GetData
            // rather than from this handler.
            m_SqlListPN.ActionOnList.m_ActSelectedIndexChanged = () =>
                    {
                        m_SelCasePicture.ImageLocation = m_RequestSimplifier.GetCaseImagePathFromPN(m_SqlListPN.GetData("Part Number"));
                        m_SelCasePicture.SizeMode = PictureBoxSizeMode.Zoom;
                        // An empty image path shows the error image instead of leaving the
                        // previous picture in place.
                        if (m_SelCasePicture.ImageLocation == "")
                            m_SelCasePicture.Image = m_SelCasePicture.ErrorImage;
                    };
            m_SelCasePicture.DoubleClick += delegate
                    {
                        x_main.m_ActTabCase.ViewCase(SelCase, m_SqlListPN);
                    };
            m_CurCasePicture.DoubleClick += delegate
                    {
                        // CurCase is read from the case label, so this passes whatever GetData
                        // last wrote there, including "PN not found".
                        x_main.m_ActTabCase.ViewCase(CurCase, m_SqlListPN);
                    };

            // Display properly components //
            m_PanelInfo.SendToBack();

            // A window asking for its previous size keeps the designer size until a MatesDetails
            // window has been resized or moved at least once.
            if (x_previousSize && !m_size.IsEmpty)
            {
                Size = m_size;
                Location = m_location;
            }

            // The constructor displays the window itself, so callers only create it.
            Show();
        }

        /// <summary>
        /// Re-runs the list query only. The labels and pictures keep the values GetData last set.
        /// </summary>
        public void RefreshList()
        {
            m_SqlListPN.RefreshAll();
        }
        #endregion

        #region Multi-purpose methodes

        /// <summary>
        /// "$CurrentPN" is the placeholder that the list parameters replace with the given PN.
        /// </summary>
        private Dictionary<string, string> InitWildChar(string x_PN)
        {
            var initWild = new Dictionary<string, string>();
            initWild.Add("$CurrentPN", x_PN);
            return initWild;
        }

        private void GetData(string x_PN)
        {
            // Selects three columns from the PartNumber table where Part Number equals x_PN. Only
            // the first returned row is read.
            DataTable dtable = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumber",
                    new[] { "Short Description", "Case", "Part Type" },
                    MySQLRequestCreator.CreateCondition("PartNumber", "Part Number", x_PN)));
            // Column indexes follow the order of the selected columns: 0 is Short Description, 1
            // is Case, 2 is Part Type. With no matching row all three labels read "PN not found",
            // and CurCase then returns that text.
            m_lbShortDescState.Text = dtable.Rows.Count > 0 ? dtable.Rows[0][0].ToString() : "PN not found";
            m_lbCaseState.Text = dtable.Rows.Count > 0 ? dtable.Rows[0][1].ToString() : "PN not found";
            m_lbPartTypeState.Text = dtable.Rows.Count > 0 ? dtable.Rows[0][2].ToString() : "PN not found";

            // Uses the list's current selection, so the list must be refreshed with the new PN
            // before GetData runs, as in the constructor and the navigation action.
            m_SelCasePicture.ImageLocation = m_RequestSimplifier.GetCaseImagePathFromPN(m_SqlListPN.GetData("Part Number"));
            m_SelCasePicture.SizeMode = PictureBoxSizeMode.Zoom;
            if (m_SelCasePicture.ImageLocation == "")
                m_SelCasePicture.Image = m_SelCasePicture.ErrorImage;
            // The current-case picture depends only on x_PN, not on the list selection. An empty
            // path gets the same error-image fallback as the selected picture.
            m_CurCasePicture.ImageLocation = m_RequestSimplifier.GetCaseImagePathFromPN(x_PN);
            m_CurCasePicture.SizeMode = PictureBoxSizeMode.Zoom;
            if (m_CurCasePicture.ImageLocation == "")
                m_CurCasePicture.Image = m_CurCasePicture.ErrorImage;
        }
        #endregion

        #region Redimensionnement de l'interface graphique

        /// <summary>
        /// Uses Size, the outer window size, not ClientSize. Panel sizes come from the constructor,
        /// so a call before they are set lays out with designer sizes.
        /// </summary>
        public void ResizeComponent()
        {
            // Centres the title and PN labels as one pair. With a width of 1070, a title of 73 and
            // a PN of 141, X is (1070 - 214) / 2 = 428.
            m_lbTitle.Location = new Point((Size.Width - m_lbTitle.Size.Width - m_lbTitlePN.Size.Width) / 2, 0);
            // Vertically centres the PN on the title. With heights of 32 and 25, the PN sits 3
            // pixels lower.
            m_lbTitlePN.Location = new Point(m_lbTitle.Location.X + m_lbTitle.Size.Width,
                    m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitlePN.Size.Height) / 2);

            // Both pictures sit on the top row. The selected-mate picture is 40 pixels in from the
            // right edge, and the current-PN picture is 20 pixels in from the left.
            m_SelCasePicture.Location = new Point(Size.Width - m_SelCasePicture.Size.Width - 40, 0);
            m_CurCasePicture.Location = new Point(20, 0);

            // The tools panel sits directly below the selected picture, its right edge 60 pixels
            // in from the window's. With a width of 1070, a panel width of 200 and a picture
            // height of 100, it lands at (810, 100), so the add panel of width 157 goes to X = 810
            // - 157 - 100 = 553.
            m_PanelBtnTools.Location = new Point(Size.Width - m_PanelBtnTools.Size.Width - 60,
                    m_SelCasePicture.Location.Y + m_SelCasePicture.Size.Height);
            // The add panel sits 100 pixels to the left of the tools panel, on the same row.
            m_PanelBtnAdd.Location = new Point(m_PanelBtnTools.Location.X - m_PanelBtnAdd.Size.Width - 100, m_PanelBtnTools.Location.Y);

            // The info panel starts at the left edge, on the same Y as the tools panel.
            m_PanelInfo.Location = new Point(0, m_SelCasePicture.Location.Y + m_SelCasePicture.Size.Height);

            // With a window height of 567 the bottom panel is at Y = 442. If the info panel ends
            // at 184 and the tools panel at 200, the list starts at 200 and gets height 442 - 200
            // - 5 = 237.
            m_PanelBtnBottom.Location = new Point(0, Size.Height - 125);
            // The list starts below whichever is lower, the info panel or the tools panel, so it
            // overlaps neither.
            m_SqlListPN.Location = new Point(0, new[] { m_PanelInfo.Location.Y + m_PanelInfo.Size.Height, m_PanelBtnTools.Location.Y + m_PanelBtnTools.Size.Height }.Max());
            // The list height fills down to 5 pixels above the bottom buttons, which sit 125
            // pixels above the window's bottom edge.
            m_SqlListPN.AdjustSize(new Size(Size.Width - 20, m_PanelBtnBottom.Location.Y - m_SqlListPN.Location.Y - 5), 20);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The standard designer dispose pattern: the component container is released only on
            // an explicit dispose, then the base form cleans up.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Designer layout. The constructor and ResizeComponent replace most positions, the "Not
        /// initialized" texts and the list's database, parameters and actions.
        /// </summary>
        private void InitializeComponent()
        {
            Tools.ActionSQlList actionSQlList1 = new Tools.ActionSQlList();
            this.m_lbTitlePN = new System.Windows.Forms.Label();
            this.m_lbTitle = new System.Windows.Forms.Label();
            this.m_PanelInfo = new System.Windows.Forms.Panel();
            this.m_lbPartType = new System.Windows.Forms.Label();
            this.m_lbPartTypeState = new System.Windows.Forms.Label();
            this.m_lbCase = new System.Windows.Forms.Label();
            this.m_lbCaseState = new System.Windows.Forms.Label();
            this.m_lbShortDescState = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_lbShortDesc = new System.Windows.Forms.Label();
            this.m_SelCasePicture = new System.Windows.Forms.PictureBox();
            this.m_PanelBtnTools = new System.Windows.Forms.Panel();
            this.m_PanelBtnBottom = new System.Windows.Forms.Panel();
            this.m_SqlListPN = new GUI.SmartSqlList();
            this.m_CurCasePicture = new System.Windows.Forms.PictureBox();
            this.m_PanelBtnAdd = new System.Windows.Forms.Panel();
            this.m_PanelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SelCasePicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_CurCasePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lbTitlePN
            // 
            this.m_lbTitlePN.AutoSize = true;
            this.m_lbTitlePN.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitlePN.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.m_lbTitlePN.Location = new System.Drawing.Point(505, 15);
            this.m_lbTitlePN.Name = "m_lbTitlePN";
            this.m_lbTitlePN.Size = new System.Drawing.Size(141, 25);
            this.m_lbTitlePN.TabIndex = 5;
            this.m_lbTitlePN.Text = "Not initialized";
            // 
            // m_lbTitle
            // 
            this.m_lbTitle.AutoSize = true;
            this.m_lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.3F, ((System.Drawing.FontStyle.Bold)
                        | (System.Drawing.FontStyle.Underline)), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.m_lbTitle.Location = new System.Drawing.Point(402, 9);
            this.m_lbTitle.Name = "m_lbTitle";
            this.m_lbTitle.Size = new System.Drawing.Size(73, 32);
            this.m_lbTitle.TabIndex = 4;
            this.m_lbTitle.Text = "PN :";
            // 
            // m_PanelInfo
            // 
            this.m_PanelInfo.Controls.Add(this.m_lbPartType);
            this.m_PanelInfo.Controls.Add(this.m_lbPartTypeState);
            this.m_PanelInfo.Controls.Add(this.m_lbCase);
            this.m_PanelInfo.Controls.Add(this.m_lbCaseState);
            this.m_PanelInfo.Controls.Add(this.m_lbShortDescState);
            this.m_PanelInfo.Controls.Add(this.label3);
            this.m_PanelInfo.Controls.Add(this.m_lbShortDesc);
            this.m_PanelInfo.Location = new System.Drawing.Point(2, 113);
            this.m_PanelInfo.Name = "m_PanelInfo";
            this.m_PanelInfo.Size = new System.Drawing.Size(578, 84);
            this.m_PanelInfo.TabIndex = 6;
            // 
            // m_lbPartType
            // 
            this.m_lbPartType.AutoSize = true;
            this.m_lbPartType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbPartType.Location = new System.Drawing.Point(20, 58);
            this.m_lbPartType.Name = "m_lbPartType";
            this.m_lbPartType.Size = new System.Drawing.Size(70, 13);
            this.m_lbPartType.TabIndex = 9;
            this.m_lbPartType.Text = "Part Type :";
            // 
            // m_lbPartTypeState
            // 
            this.m_lbPartTypeState.AutoSize = true;
            this.m_lbPartTypeState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbPartTypeState.Location = new System.Drawing.Point(96, 58);
            this.m_lbPartTypeState.Name = "m_lbPartTypeState";
            this.m_lbPartTypeState.Size = new System.Drawing.Size(69, 13);
            this.m_lbPartTypeState.TabIndex = 8;
            this.m_lbPartTypeState.Text = "Not initialized";
            // 
            // m_lbCase
            // 
            this.m_lbCase.AutoSize = true;
            this.m_lbCase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbCase.Location = new System.Drawing.Point(47, 35);
            this.m_lbCase.Name = "m_lbCase";
            this.m_lbCase.Size = new System.Drawing.Size(43, 13);
            this.m_lbCase.TabIndex = 7;
            this.m_lbCase.Text = "Case :";
            // 
            // m_lbCaseState
            // 
            this.m_lbCaseState.AutoSize = true;
            this.m_lbCaseState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbCaseState.Location = new System.Drawing.Point(96, 35);
            this.m_lbCaseState.Name = "m_lbCaseState";
            this.m_lbCaseState.Size = new System.Drawing.Size(69, 13);
            this.m_lbCaseState.TabIndex = 6;
            this.m_lbCaseState.Text = "Not initialized";
            // 
            // m_lbShortDescState
            // 
            this.m_lbShortDescState.AutoSize = true;
            this.m_lbShortDescState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbShortDescState.Location = new System.Drawing.Point(96, 13);
            this.m_lbShortDescState.Name = "m_lbShortDescState";
            this.m_lbShortDescState.Size = new System.Drawing.Size(69, 13);
            this.m_lbShortDescState.TabIndex = 5;
            this.m_lbShortDescState.Text = "Not initialized";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(-296, -10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "label1";
            // 
            // m_lbShortDesc
            // 
            this.m_lbShortDesc.AutoSize = true;
            this.m_lbShortDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lbShortDesc.Location = new System.Drawing.Point(10, 13);
            this.m_lbShortDesc.Name = "m_lbShortDesc";
            this.m_lbShortDesc.Size = new System.Drawing.Size(80, 13);
            this.m_lbShortDesc.TabIndex = 5;
            this.m_lbShortDesc.Text = "Short desc. :";
            // 
            // m_SelCasePicture
            // 
            this.m_SelCasePicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_SelCasePicture.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_SelCasePicture.ErrorImage = global::ZenreRo.Properties.Resources.ErrorImage;
            this.m_SelCasePicture.Location = new System.Drawing.Point(892, 7);
            this.m_SelCasePicture.Name = "m_SelCasePicture";
            this.m_SelCasePicture.Size = new System.Drawing.Size(100, 100);
            this.m_SelCasePicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_SelCasePicture.TabIndex = 10;
            this.m_SelCasePicture.TabStop = false;
            // 
            // m_PanelBtnTools
            // 
            this.m_PanelBtnTools.Location = new System.Drawing.Point(792, 113);
            this.m_PanelBtnTools.Name = "m_PanelBtnTools";
            this.m_PanelBtnTools.Size = new System.Drawing.Size(200, 100);
            this.m_PanelBtnTools.TabIndex = 11;
            // 
            // m_PanelBtnBottom
            // 
            this.m_PanelBtnBottom.Location = new System.Drawing.Point(18, 462);
            this.m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            this.m_PanelBtnBottom.Size = new System.Drawing.Size(974, 54);
            this.m_PanelBtnBottom.TabIndex = 13;
            // 
            // m_SqlListPN
            // 
            this.m_SqlListPN.Desc = "Total";
            this.m_SqlListPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListPN.Location = new System.Drawing.Point(18, 220);
            this.m_SqlListPN.ActionOnList = actionSQlList1;
            this.m_SqlListPN.ConnectedDataBase = null;
            this.m_SqlListPN.Params = null;
            this.m_SqlListPN.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.m_SqlListPN.Name = "m_SqlListPN";
            this.m_SqlListPN.RowSelection = true;
            this.m_SqlListPN.Size = new System.Drawing.Size(974, 235);
            this.m_SqlListPN.TabIndex = 14;
            // 
            // m_CurCasePicture
            // 
            this.m_CurCasePicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_CurCasePicture.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_CurCasePicture.ErrorImage = global::ZenreRo.Properties.Resources.ErrorImage;
            this.m_CurCasePicture.Location = new System.Drawing.Point(2, 7);
            this.m_CurCasePicture.Name = "m_CurCasePicture";
            this.m_CurCasePicture.Size = new System.Drawing.Size(100, 100);
            this.m_CurCasePicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_CurCasePicture.TabIndex = 15;
            this.m_CurCasePicture.TabStop = false;
            // 
            // m_PanelBtnAdd
            // 
            this.m_PanelBtnAdd.Location = new System.Drawing.Point(586, 113);
            this.m_PanelBtnAdd.Name = "m_PanelBtnAdd";
            this.m_PanelBtnAdd.Size = new System.Drawing.Size(157, 100);
            this.m_PanelBtnAdd.TabIndex = 16;
            // 
            // MatesDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1054, 528);
            this.Controls.Add(this.m_PanelBtnAdd);
            this.Controls.Add(this.m_CurCasePicture);
            this.Controls.Add(this.m_SqlListPN);
            this.Controls.Add(this.m_PanelBtnBottom);
            this.Controls.Add(this.m_PanelBtnTools);
            this.Controls.Add(this.m_SelCasePicture);
            this.Controls.Add(this.m_PanelInfo);
            this.Controls.Add(this.m_lbTitlePN);
            this.Controls.Add(this.m_lbTitle);
            this.Name = "MatesDetails";
            this.Text = "MatesDetails";
            this.m_PanelInfo.ResumeLayout(false);
            this.m_PanelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SelCasePicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_CurCasePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Static, so every MatesDetails window shares one remembered size and position. Only
        /// ResizeEnd writes it, which WinForms raises when the user finishes resizing or moving the
        /// window.
        /// </summary>
        private static System.Drawing.Size m_size = Size.Empty;

        /// <summary>
        /// Shared across windows like m_size. It is restored together with m_size and only while
        /// m_size is non-empty.
        /// </summary>
        private static System.Drawing.Point m_location = Point.Empty;
    }
}
