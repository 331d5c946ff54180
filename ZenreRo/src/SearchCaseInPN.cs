/*
 * Shows one case with its PCB footprint, comment and picture above a list of the part numbers that
 * use it. Optional navigation buttons step to another case, and a row of action buttons sits at
 * the bottom. The constructor wires the list to the database and feeds the current case into its
 * parameters through the $CurrentCase wildcard. RefreshData then reloads the list and reads the
 * case row back into the labels. Window size and position are kept in static fields so a later
 * window can reopen in the same place.
 */
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GUI;
using GUI.Params;
using static GUI.NavigationButtons;
using Tools;
using ZenreRo.Properties;

namespace ZenreRo
{
    public class SearchCaseInPN : FormTemplate
    {

        #region Parameters
        /// <summary>
        /// Shared by all instances: updated at the end of each user resize and reused only when a
        /// caller asks for the previous size.
        /// </summary>
        private static Size m_size = Size.Empty;
        private static Point m_location = Point.Empty;

        private readonly CreateButtonArea m_BtnBottom;
        private readonly CreateButtonArea m_BtnTools;
        private readonly ManageDataBase m_ConnectedDataBase;
        private readonly SqlListParameters m_ParamsList;
        private readonly List<STParamsButton> m_navigationTools;

        /// <summary>
        /// Case doubles as the title label text, so the current case name lives in the label and is
        /// read back from it by InitWildChar and the picture handler.
        /// </summary>
        public string Case { get => m_lbTitleCase.Text; set => m_lbTitleCase.Text = value; }
        public string PCBfootprint { get => m_lbPCBfpState.Text; set => m_lbPCBfpState.Text = value; }
        public string Comment { get => m_lbCommentState.Text; set => m_lbCommentState.Text = value; }
        public string SelectedPN => m_SqlListCase.GetData("Part Number");
        public string SelectShortDesc => m_SqlListCase.GetData("Short Description");
        #endregion

        #region Init Dialog
        internal SearchCaseInPN(
            MainForm x_main,
            string x_strCase,
            SqlListParameters x_ParamsSqlList,
            SqlNavigationListParam x_sqlListNavParam,
            bool x_previousSize = false)
            : base()
        {
            InitializeComponent();
            m_ConnectedDataBase = x_main.DVPELEC;
            Case = x_strCase;
            m_ParamsList = x_ParamsSqlList;

            // Navigation buttons exist only when both the parameter and its list are given;
            // otherwise m_navigationTools and m_BtnTools stay null and the tools panel keeps its
            // designer size, which still counts in the layout.
            if (x_sqlListNavParam != null && x_sqlListNavParam.NavigationList != null)
            {
                m_navigationTools = NavigationButtons.Init((string x_strPN) =>
                {
                    // Stepping to another case changes Case first, so the rebuilt parameters carry
                    // the new case before the list and header are refreshed.
                    Case = NavigationButtons.GetData(x_sqlListNavParam);
                    SqlListParameters x_params = Utils.ChangeSqlListParameters(m_ParamsList, InitWildChar(), true);
                    m_SqlListCase.Params = x_params.SqlList;
                    RefreshData();
                }, x_sqlListNavParam);
                m_BtnTools = new CreateButtonArea(m_PanelBtnTools);
                m_BtnTools.NbBtnPerCol = 2;
                m_BtnTools.PaddingHorizontal = 2;
                m_BtnTools.PaddingVertical = 2;
                m_BtnTools.WidthButton = 80;
                m_BtnTools.CreateButton(m_navigationTools.Count);
                m_BtnTools.ChangeParameter(m_navigationTools);
                m_PanelBtnTools.Size = m_BtnTools.GetSize();
            }

            List<STParamsButton> m_ListParamsButtonsBottom = MainActionSearchCaseInPN.InitListButtonBottom(this, x_main);

            m_BtnBottom = new CreateButtonArea(m_PanelBtnBottom);
            m_BtnBottom.NbBtnPerCol = 1;
            m_BtnBottom.PaddingHorizontal = 20;
            m_BtnBottom.PaddingVertical = 2;
            m_BtnBottom.WidthButton = 140;
            m_BtnBottom.CreateButton(m_ListParamsButtonsBottom.Count);
            m_BtnBottom.ChangeParameter(m_ListParamsButtonsBottom);
            m_PanelBtnBottom.Size = m_BtnBottom.GetSize();

            // The database must be set and the parameters built from the current Case before the
            // first RefreshData, which queries through the list.
            m_SqlListCase.ConnectedDataBase = m_ConnectedDataBase;
            SqlListParameters x_list = Utils.ChangeSqlListParameters(m_ParamsList, InitWildChar(), true);
            m_SqlListCase.Params = x_list.SqlList;
            m_SqlListCase.m_ParamsSmartList = x_list.SmartSqlList;
            m_SqlListCase.Desc = "PN(s)";
            m_SqlListCase.ActionOnList = MainActionSearchCaseInPN.InitActionSqlList(this, x_main);

            RefreshData();

            SizeChanged += (_, __) => ResizeComponent();
            // Only resizes finished by the user are remembered; size changes made from code update
            // the layout but not the stored values.
            ResizeEnd += (_, __) => { m_size = Size; m_location = Location; };
            ResizeComponent();

            m_CasePicture.DoubleClick += (_, __) => 
            {
                x_main.m_ActTabCase.ViewCase(Case, m_SqlListCase);
            };

            // Applied after the layout has been wired, so the SizeChanged handler lays the
            // controls out again for the remembered size.
            if (x_previousSize && !m_size.IsEmpty)
            {
                Size = m_size;
                Location = m_location;
            }

            Show();
        }
        /// <summary>
        /// Maps the $CurrentCase token to the text currently shown as the case title; the map is
        /// handed to Utils.ChangeSqlListParameters whenever the list parameters are rebuilt.
        /// </summary>
        public Dictionary<string,string> InitWildChar()
        {
            Dictionary<string, string> x_WildChar = new Dictionary<string, string>();
            x_WildChar.Add("$CurrentCase", Case);
            return x_WildChar;
        }
        /// <summary>
        /// The list is refreshed before GetData, which may rewrite Case from the database row or
        /// clear it when no row matches.
        /// </summary>
        public void RefreshData()
        {
            m_SqlListCase.RefreshAll();
            GetData();
        }
        #endregion

        #region Resize Comportment
        public void ResizeComponent()
        {
            // Text Case
            m_lbTitle.Location = new Point((Size.Width - m_lbTitle.Size.Width - m_lbTitleCase.Size.Width) / 2, 0);
            // In a window 1101 pixels wide with the designer label sizes, the title starts at
            // (1101 - 204 - 146) / 2 = 375, and the case label follows it, lowered by (32 - 25) /
            // 2 = 3 to center it on the title.
            m_lbTitleCase.Location = new Point(m_lbTitle.Location.X + m_lbTitle.Size.Width, m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitleCase.Size.Height) / 2);

            // Case picture
            m_CasePicture.Location = new Point(Size.Width - m_CasePicture.Size.Width - 20, 0);

            // Button Panel
            m_PanelBtnTools.Location = new Point(Size.Width - m_PanelBtnTools.Size.Width - 20, m_CasePicture.Location.Y + m_CasePicture.Size.Height);

            // Case Info panel
            m_PanelInfo.Location = new Point(0, m_lbTitleCase.Location.Y + m_lbTitleCase.Size.Height);

            // Bottom Panel positions
            m_PanelBtnBottom.Location = new Point(0, Size.Height - 95);

            // Case In PN List
            m_SqlListCase.Location = new Point(0, new int[]{ m_PanelInfo.Location.Y + m_PanelInfo.Size.Height, m_PanelBtnTools.Location.Y + m_PanelBtnTools.Size.Height }.Max());
            // The list starts below whichever is lower, the info panel or the tools panel, and
            // stretches down to 5 pixels above the bottom buttons, which sit 95 pixels above the
            // window's outer bottom edge.
            m_SqlListCase.AdjustSize(new Size(Size.Width, m_PanelBtnBottom.Location.Y - m_SqlListCase.Location.Y - 5), 20);
        }
        #endregion

        #region Get Case Data
        private void GetData()
        {
            ManageDataBase x_DataBase = m_ConnectedDataBase;

            // Reads the Case row whose Case column equals the current title text, using read
            // access.
            DataTable x_result = x_DataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new ParamsSqlList
            {
                Tables = new[]
                {
                    new Table
                    {
                        TableName = "Case",
                        Columns = new []
                        {
                            new Column{Field = "Case"},
                            new Column{Field = "Comment"},
                            new Column{Field = "Image"},
                            new Column{Field = "Allegro_PCB_Footprint"},
                        }
                    }
                },
                Conditions = new[]
                {
                    new Condition { Table = "Case", Restriction = "Case=" + Case }
                }
            }),
            ManageDataBase.Access.Read);

            // With no matching row every field is cleared, including Case itself, so a later
            // InitWildChar returns an empty case.
            if (x_result.Rows.Count > 0)
            { 
                Case = x_result.Rows[0]["Case"].ToString();
                PCBfootprint = x_result.Rows[0]["Allegro_PCB_Footprint"].ToString();
                Comment = x_result.Rows[0]["Comment"].ToString();
                m_CasePicture.ImageLocation = x_result.Rows[0]["Image"].ToString();
            }
            else
            { 
                Case = "";
                PCBfootprint = "";
                Comment = "";
                m_CasePicture.ImageLocation = "";
            }

            // An empty image path would leave the box blank, so the error image is shown instead.
            m_CasePicture.SizeMode = PictureBoxSizeMode.Zoom;
            if (m_CasePicture.ImageLocation == "")
                m_CasePicture.Image = m_CasePicture.ErrorImage;
        }
        #endregion

        #region Designer
        private Panel m_PanelInfo;
        private Label m_lbComment;
        private Label m_lbCommentState;
        private Label m_lbPCBfpState;
        private Label label3;
        private Label m_lbPCBfp;
        private Label m_lbTitleCase;
        private Label m_lbTitle;
        private Panel m_PanelBtnBottom;
        private Panel m_PanelBtnTools;
        private PictureBox m_CasePicture;
        public SmartSqlList m_SqlListCase;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_PanelInfo = new Panel();
            m_lbComment = new Label();
            m_lbCommentState = new Label();
            m_lbPCBfpState = new Label();
            label3 = new Label();
            m_lbPCBfp = new Label();
            m_lbTitleCase = new Label();
            m_lbTitle = new Label();
            m_PanelBtnBottom = new Panel();
            m_PanelBtnTools = new Panel();
            m_CasePicture = new PictureBox();
            m_SqlListCase = new SmartSqlList();
            m_PanelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)m_CasePicture).BeginInit();
            SuspendLayout();
            // 
            // m_PanelInfo
            // 
            m_PanelInfo.Controls.Add(m_lbComment);
            m_PanelInfo.Controls.Add(m_lbCommentState);
            m_PanelInfo.Controls.Add(m_lbPCBfpState);
            m_PanelInfo.Controls.Add(label3);
            m_PanelInfo.Controls.Add(m_lbPCBfp);
            m_PanelInfo.Location = new Point(8, 108);
            m_PanelInfo.Name = "m_PanelInfo";
            m_PanelInfo.Size = new Size(391, 71);
            m_PanelInfo.TabIndex = 17;
            // 
            // m_lbComment
            // 
            m_lbComment.AutoSize = true;
            m_lbComment.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            m_lbComment.Location = new Point(31, 45);
            m_lbComment.Name = "m_lbComment";
            m_lbComment.Size = new Size(66, 13);
            m_lbComment.TabIndex = 7;
            m_lbComment.Text = "Comment :";
            // 
            // m_lbCommentState
            // 
            m_lbCommentState.AutoSize = true;
            m_lbCommentState.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            m_lbCommentState.Location = new Point(103, 45);
            m_lbCommentState.Name = "m_lbCommentState";
            m_lbCommentState.Size = new Size(86, 13);
            m_lbCommentState.TabIndex = 6;
            m_lbCommentState.Text = "Not initialized";
            // 
            // m_lbPCBfpState
            // 
            m_lbPCBfpState.AutoSize = true;
            m_lbPCBfpState.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            m_lbPCBfpState.Location = new Point(103, 15);
            m_lbPCBfpState.Name = "m_lbPCBfpState";
            m_lbPCBfpState.Size = new Size(86, 13);
            m_lbPCBfpState.TabIndex = 5;
            m_lbPCBfpState.Text = "Not initialized";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(-296, -10);
            label3.Name = "label3";
            label3.Size = new Size(35, 13);
            label3.TabIndex = 5;
            label3.Text = "label1";
            // 
            // m_lbPCBfp
            // 
            m_lbPCBfp.AutoSize = true;
            m_lbPCBfp.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            m_lbPCBfp.Location = new Point(7, 15);
            m_lbPCBfp.Name = "m_lbPCBfp";
            m_lbPCBfp.Size = new Size(90, 13);
            m_lbPCBfp.TabIndex = 5;
            m_lbPCBfp.Text = "PCB footprint :";
            // 
            // m_lbTitleCase
            // 
            m_lbTitleCase.AutoSize = true;
            m_lbTitleCase.Font = new Font("Microsoft Sans Serif", 15.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
            m_lbTitleCase.ForeColor = Color.FromArgb(255, 192, 128);
            m_lbTitleCase.Location = new Point(554, 15);
            m_lbTitleCase.Name = "m_lbTitleCase";
            m_lbTitleCase.Size = new Size(146, 25);
            m_lbTitleCase.TabIndex = 16;
            m_lbTitleCase.Text = "Not initialized";
            // 
            // m_lbTitle
            // 
            m_lbTitle.AutoSize = true;
            m_lbTitle.Font = new Font("Microsoft Sans Serif", 20.3F, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, 0);
            m_lbTitle.ForeColor = Color.FromArgb(255, 128, 0);
            m_lbTitle.Location = new Point(344, 9);
            m_lbTitle.Name = "m_lbTitle";
            m_lbTitle.Size = new Size(204, 32);
            m_lbTitle.TabIndex = 15;
            m_lbTitle.Text = "Case in PNs :";
            // 
            // m_PanelBtnBottom
            // 
            m_PanelBtnBottom.Location = new Point(8, 462);
            m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            m_PanelBtnBottom.Size = new Size(974, 54);
            m_PanelBtnBottom.TabIndex = 21;
            // 
            // m_PanelBtnTools
            // 
            m_PanelBtnTools.Location = new Point(782, 113);
            m_PanelBtnTools.Name = "m_PanelBtnTools";
            m_PanelBtnTools.Size = new Size(200, 100);
            m_PanelBtnTools.TabIndex = 19;
            // 
            // m_CasePicture
            // 
            m_CasePicture.BorderStyle = BorderStyle.FixedSingle;
            m_CasePicture.Cursor = Cursors.Hand;
            m_CasePicture.ErrorImage = Resources.ErrorImage;
            m_CasePicture.Location = new Point(895, 7);
            m_CasePicture.Name = "m_CasePicture";
            m_CasePicture.Size = new Size(100, 100);
            m_CasePicture.SizeMode = PictureBoxSizeMode.Zoom;
            m_CasePicture.TabIndex = 18;
            m_CasePicture.TabStop = false;
            // 
            // m_SqlListCase
            // 
            m_SqlListCase.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            m_SqlListCase.Location = new Point(8, 250);
            m_SqlListCase.RowSelection = true;
            m_SqlListCase.Desc = "Total";
            m_SqlListCase.Margin = new Padding(2, 4, 2, 4);
            m_SqlListCase.Name = "m_SqlListCase";
            m_SqlListCase.Size = new Size(974, 205);
            m_SqlListCase.TabIndex = 23;
            // 
            // SearchCaseInPN
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            ClientSize = new Size(1101, 554);
            Controls.Add(m_SqlListCase);
            Controls.Add(m_PanelInfo);
            Controls.Add(m_lbTitleCase);
            Controls.Add(m_lbTitle);
            Controls.Add(m_PanelBtnBottom);
            Controls.Add(m_PanelBtnTools);
            Controls.Add(m_CasePicture);
            Name = "SearchCaseInPN";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SearchCaseInPN";
            m_PanelInfo.ResumeLayout(false);
            m_PanelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)m_CasePicture).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
