/*
 * Shows, in a fixed-size dialog, how many PN, MPN, Case and attachment (PNA) records sit in each
 * workflow status, first for the current user and, when the librarian flag is set, for every user.
 * The constructor builds the controls, prepares the parameters for the PNA table viewer, sizes the
 * form for the chosen mode, wires the buttons and then calls InitLabels, which maps each status to
 * its count label in per-type dictionaries. RefreshLabels walks those dictionaries and asks
 * GetNumber for each count; GetNumber builds a COUNT query and sends it through the shared
 * ManageDataBase. The constructor does not refresh, so the count labels show their initial text
 * "0" until RefreshLabels runs, and RefreshLabels needs InitLabels to have filled the dictionaries
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Tools;
using static Tools.ManageWorkflow;

namespace GUI
{
    public class WorkflowNotify : Form
    {
        /// <summary>
        /// Each user map links a workflow status to a label. The LabelStatus map holds the row
        /// captions that InitLabels colors, and the PN, MPN, Case and PNA maps hold the count
        /// labels that RefreshLabels writes. All five user maps use the same six statuses.
        /// </summary>
        private Dictionary<WorkflowStatus, Label> m_dictUserLabelStatus;
        private Dictionary<WorkflowStatus, Label> m_dictUserPNstatus;
        private Dictionary<WorkflowStatus, Label> m_dictUserMPNstatus;
        private Dictionary<WorkflowStatus, Label> m_dictUserCaseStatus;
        private Dictionary<WorkflowStatus, Label> m_dictUserPNAstatus;
        /// <summary>
        /// Librarian maps use five statuses, include Verified instead of New and Modified, and are
        /// built only when m_librarian is true; otherwise they stay null.
        /// </summary>
        private Dictionary<WorkflowStatus, Label> m_dictLibLabelStatus;
        private Dictionary<WorkflowStatus, Label> m_dictLibPNstatus;
        private Dictionary<WorkflowStatus, Label> m_dictLibMPNstatus;
        private Dictionary<WorkflowStatus, Label> m_dictLibCaseStatus;
        private Dictionary<WorkflowStatus, Label> m_dictLibPNAstatus;
        /// <summary>
        /// Supplies the status colors read in InitLabels, so it must be assigned before InitLabels
        /// runs.
        /// </summary>
        private RequestSimplifier m_requestSimplifier;
        private ManageDataBase m_db;
        /// <summary>
        /// Set once in the constructor. InitLabels and RefreshLabels both test it and must agree,
        /// since RefreshLabels reads the librarian maps only when it is true.
        /// </summary>
        private bool m_librarian;

        /// <summary>
        /// Component container released in Dispose.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Controls created by InitializeComponent; the labelN fields are the bold column headings,
        /// group titles and the TBD legend.
        /// </summary>
        private Button m_btOk;
        private GroupBox m_gbUser;
        private Label m_lbToBeDeletedCase;
        private Label m_lbRejectedCase;
        private Label m_lbToBeDeletedMPN;
        private Label m_lbUpdatedCase;
        private Label m_lbRejectedMPN;
        private Label m_lbToBeDeletedPN;
        private Label m_lbUpdatedMPN;
        private Label m_lbRejectedPN;
        private Label m_lbUpdatedPN;
        private Label m_lToBeDeleted;
        private Label m_lRejected;
        private Label m_lUpdated;
        private Label m_lbModifiedCase;
        private Label m_lbToBeVerifiedCase;
        private Label m_lbModifiedMPN;
        private Label m_lbToBeVerifiedMPN;
        private Label m_lbModifiedPN;
        private Label m_lbToBeDeletedPNA;
        private Label m_lbNewPNA;
        private Label m_lbNewCase;
        private Label m_lbToBeVerifiedPN;
        private Label m_lbNewMPN;
        private Label m_lModified;
        private Label m_lbNewPN;
        private Label m_lToBeVerified;
        private Label label20;
        private Label label6;
        private Label label3;
        private Label label13;
        private Label m_lNew;
        private GroupBox m_gbLibrarian;
        private Label m_lblToBeDeletedCase;
        private Label m_lblToBeDeletedMPN;
        private Label m_lblUpdatedCase;
        private Label m_lblToBeDeletedPN;
        private Label m_lblUpdatedMPN;
        private Label m_lblUpdatedPN;
        private Label m_llToBeDeleted;
        private Label m_llUpdated;
        private Label m_lblToBeVerifiedCase;
        private Label m_lblToBeVerifiedMPN;
        private Label m_lblToBeDeletedPNA;
        private Label m_lblToBeVerifiedPN;
        private Label m_llToBeVerified;
        private Label label36;
        private Label label37;
        private Label label38;
        private Label label39;
        private Label m_lblVerifiedCase;
        private Label m_lblVerifiedMPN;
        private Label m_lblVerifiedPN;
        private Label m_llVerified;
        private Button m_btRefresh;
        private Label m_lbRejectedPNA;
        private Label m_lbUpdatedPNA;
        private Label m_lbModifiedPNA;
        private Label m_lbToBeVerifiedPNA;
        private Label m_lblUpdatedPNA;
        private Label m_lblVerifiedPNA;
        private Label m_lblToBeVerifiedPNA;
        private Label label1;
        private Label label2;
        private Label label4;
        private Button m_btPNAlist;
        private Label m_lblRejectedPNA;
        private Label m_lblRejectedCase;
        private Label m_lblRejectedMPN;
        private Label m_lblRejectedPN;
        private Label m_llRejected;

        /// <summary>
        /// Built once by InitTableViewer and handed unchanged to every TableViewer opened by the
        /// PNA list button.
        /// </summary>
        FilterParameters FilterParams { get; set; }
        SqlListParameters SqlListParams { get; set; }

        // create the viewer for the Tables on the FormWorkflowNotify with the Verified/Approved PNs and associated New PNAs Table
        private void InitTableViewer()
        {
            // Define Filter Parameters
            FilterParams = new FilterParameters
            {
                TextBox = new ParamsTextBox[] {
                    new ParamsTextBox {
                        // The first, second and last boxes filter text on a named table and field.
                        // The third is a drop-down offering an empty entry plus the Verified and
                        // Approved names, and it applies to the Workflow Status field of the
                        // DTRefFK_t0 alias, which is the PN status and not the PNA status.
                        TableName = "PartNumber",
                        Field = "Part Number",
                        Type = ParamsTextBox.InputType.Text,
                        Description = "",
                        Enabled = new bool[] { true }
                    },new ParamsTextBox {
                        TableName = "PartNumber",
                        Field = "Short Description",
                        Type = ParamsTextBox.InputType.Text,
                        Description = "",
                        Enabled = new bool[] { true }
                    },
                    new ParamsTextBox{
                        OverwrittenListElements = new string[] { "", $"{WorkflowStatus.Verified}", $"{WorkflowStatus.Approved}" },
                        Type = ParamsTextBox.InputType.List,
                        Description = "PN Status",
                        Enabled = new bool[] { true },
                        OverwrittenTableNameCondition = "DTRefFK_t0",
                        OverwrittenFieldCondition = "Workflow Status"
                    },
                    new ParamsTextBox {
                        TableName = "MfrPartNumber",
                        Field = "Mfr Item No",
                        Type = ParamsTextBox.InputType.Text,
                        Description = "",
                        Enabled = new bool[] { true }
                    }
                }
            };
            // NbTextBox follows the array length, so adding a box above needs no change here;
            // WidthColumn gives one width for each of the NbColumn = 2 columns.
            FilterParams.Filter = new ParamsFilter
            {
                NbTextBox = FilterParams.TextBox.Length,
                NbColumn = 2,
                VerticalSpace = -3,
                HorizontalSpace = 10,
                HorizontalPaddingLeft = 10,
                WidthColumn = new[] { 350, 250 }
            };

            // In each Column, the second arguments run 0 to 6 over the seven columns with none
            // repeated. The fourth argument "PN Status" or "PNA Status" is the same text
            // FormWorkflowNotify_SetTableViewerColor passes to SetFieldColor, so the two places
            // must stay equal.
            SqlListParams = new SqlListParameters()
            {
                SqlList = new ParamsSqlList()
                {
                    Tables = new Table[] {
                        new Table {
                            // DTRefFK_t0 and DTRefFK_t1 are two aliases of the same lookup, joined
                            // below, so one Workflow Status column shows the PN status and the
                            // other the PNA status.
                            TableName = "PartNumberAssembly",
                            Columns = new Column[] {
                                new Column("Part Number", 0, 100),
                                new Column("Mfr Part Number ID", 3, 50, "MPN ID"),
                                new Column("Quantity", 6, 70)
                            }
                        },
                        new Table {
                            TableName = "PartNumber",
                            Columns = new Column[]
                            {
                                new Column("Short Description", 1, 200)
                            }
                        },
                        new Table {
                            TableName = "MfrPartNumber",
                            Columns = new Column[]
                            {
                                new Column("Mfr Item No", 4, 140)
                            }
                        },
                        new Table {
                            TableName = "DTRefFK_t0",
                            Columns = new Column[]
                            {
                                new Column("Workflow Status", 2, 70, "PN Status")
                            }
                        },
                        new Table {
                            TableName = "DTRefFK_t1",
                            Columns = new Column[]
                            {
                                new Column("Workflow Status", 5, 70, "PNA Status")
                            }
                        }
                    },
                    Associations = new Association[] {
                        new Association {
                            // Links PNs and MPNs to the assembly rows, then resolves each
                            // WorkflowStatus number through its own alias. PartNumber goes through
                            // t0 and PartNumberAssembly through t1, which keeps the two status
                            // columns apart.
                            TableName1 = "PartNumber",
                            Field1 = "Part Number",
                            TableName2 = "PartNumberAssembly",
                            Field2 = "Part Number"
                        },
                        new Association {
                            TableName1 = "MfrPartNumber",
                            Field1 = "ID",
                            TableName2 = "PartNumberAssembly",
                            Field2 = "Mfr Part Number ID"
                        },
                        new Association {
                            TableName1 = "PartNumber",
                            Field1 = "WorkflowStatus",
                            TableName2 = "DTRefFK_t0",
                            Field2 = "ID",
                            Alias = "WorkflowStatus"
                        },
                        new Association {
                            TableName1 = "PartNumberAssembly",
                            Field1 = "WorkflowStatus",
                            TableName2 = "DTRefFK_t1",
                            Field2 = "ID",
                            Alias = "WorkflowStatus"
                        }
                    },
                    Conditions = new Condition[] {
                        new Condition {
                            // Keeps only assembly rows in status New whose PN is Verified or
                            // Approved; the PN rule lists both status integers joined by |.
                            Table = "PartNumberAssembly",
                            Restriction = $"WorkflowStatus={(int)WorkflowStatus.New}"
                        },
                        new Condition {
                            Table = "PartNumber",
                            Restriction = $"WorkflowStatus={(int)WorkflowStatus.Verified}|{(int)WorkflowStatus.Approved}"
                        }
                    }
                },
                SmartSqlList = new ParamsSmartSqlList()
                {
                    HeaderHeight = 20,
                    SpaceBetweenLabel = 100,
                    TextToDisplay = "Total:"
                }
            };
        }

        //Accessible through viewer of the Verified/Approved PNs and associated New PNAs Table
        private void FormWorkflowNotify_SetTableViewerColor(SqlList x_sql)
        {
            // Both names are the column captions set in SqlListParams, so the coloring follows the
            // status value shown in each of the two status columns.
            x_sql.SetFieldColor("PN Status", ManageWorkflow.WorkflowColors);
            x_sql.SetFieldColor("PNA Status", ManageWorkflow.WorkflowColors);
        }

        public WorkflowNotify(ManageDataBase x_db, RequestSimplifier x_rs, bool x_librarian)
        {
            // Must come first, since every statement below touches controls it creates.
            InitializeComponent();
            
            // Builds FilterParams and SqlListParams before the PNA list button can be clicked.
            InitTableViewer();

            // m_requestSimplifier must be set here because InitLabels, called at the end, reads it
            // for the colors.
            m_requestSimplifier = x_rs;
            m_db = x_db;
            m_librarian = x_librarian;
            // The initial layout puts the buttons at y 319 under the librarian group. The
            // user-only branch hides that group and moves the buttons to y 170, just below the
            // user group (12 + 151 = 163), then shrinks the form.
            if (!m_librarian)
            {
                m_gbLibrarian.Visible = false;
                m_btPNAlist.Visible = false;
                m_btOk.Location = new Point(107, 170);
                m_btRefresh.Location = new Point(188, 170);
                Size = new Size(416, 240);
            }
            else
            {
                m_gbLibrarian.Visible = true;
                m_btPNAlist.Visible = true;
                m_btOk.Location = new Point(107, 319);
                m_btRefresh.Location = new Point(188, 319);
                Size = new Size(416, 392);
            }

            // add the SqlList Color as an action
            Action<SqlList> l_tableViewerColorAction = new Action<SqlList>(FormWorkflowNotify_SetTableViewerColor);

            // manage events
            {
                // Refresh reruns every count query. The PNA list handler opens a new TableViewer
                // on each click, passing the same parameter objects and the color action.
                m_btRefresh.Click += (_, __) => RefreshLabels();
                m_btOk.Click += (_, __) => Close();
                m_btPNAlist.Click += (_, __) => { new TableViewer(m_db, FilterParams, SqlListParams, null, null, "Verified/Approved PNs && New PNAs", new TableViewer.ClipboardData(0, "PN"), l_tableViewerColorAction); };
            }

            // manage ToolTip
            {
                // The tooltip is set even when the PNA list button is hidden for non-librarians.
                ToolTip l_toolTip = new ToolTip();
                l_toolTip.SetToolTip(m_btPNAlist, "Show the Verified/Approved PNs and associated New PNAs Table");
            }

            // Called last, after m_librarian and m_requestSimplifier are set, because it reads
            // both.
            InitLabels();
        }

        /// <summary>
        /// Builds the status-to-label maps. The keys of each map decide which queries RefreshLabels
        /// runs, so adding a status row means adding it to every map of that group.
        /// </summary>
        private void InitLabels()
        {
            m_dictUserLabelStatus = new Dictionary<WorkflowStatus, Label>()
            {
                { WorkflowStatus.New, m_lNew },
                { WorkflowStatus.ToBeVerified, m_lToBeVerified },
                { WorkflowStatus.Modified, m_lModified },
                { WorkflowStatus.Updated, m_lUpdated },
                { WorkflowStatus.Rejected, m_lRejected },
                { WorkflowStatus.ToBeDeleted, m_lToBeDeleted }
            };
            // Only the row captions are recolored and made bold, using the color GetWorkflowColor
            // returns for the status, converted by Utils.TryConvertColor. Each pass builds a new
            // Font from the current one, so this is meant to run once per form.
            foreach(KeyValuePair<WorkflowStatus, Label> pair in m_dictUserLabelStatus)
            {
                pair.Value.ForeColor = Utils.TryConvertColor(m_requestSimplifier.GetWorkflowColor(pair.Key));
                pair.Value.Font = new Font(pair.Value.Font, FontStyle.Bold);
            }

            m_dictUserPNstatus = new Dictionary<WorkflowStatus, Label>()
            {
                { WorkflowStatus.New, m_lbNewPN },
                { WorkflowStatus.ToBeVerified, m_lbToBeVerifiedPN },
                { WorkflowStatus.Modified, m_lbModifiedPN },
                { WorkflowStatus.Updated, m_lbUpdatedPN },
                { WorkflowStatus.Rejected, m_lbRejectedPN },
                { WorkflowStatus.ToBeDeleted, m_lbToBeDeletedPN }
            };

            m_dictUserMPNstatus = new Dictionary<WorkflowStatus, Label>()
            {
                { WorkflowStatus.New, m_lbNewMPN },
                { WorkflowStatus.ToBeVerified, m_lbToBeVerifiedMPN },
                { WorkflowStatus.Modified, m_lbModifiedMPN },
                { WorkflowStatus.Updated, m_lbUpdatedMPN },
                { WorkflowStatus.Rejected, m_lbRejectedMPN },
                { WorkflowStatus.ToBeDeleted, m_lbToBeDeletedMPN }
            };

            m_dictUserCaseStatus = new Dictionary<WorkflowStatus, Label>()
            {
                { WorkflowStatus.New, m_lbNewCase },
                { WorkflowStatus.ToBeVerified, m_lbToBeVerifiedCase },
                { WorkflowStatus.Modified, m_lbModifiedCase },
                { WorkflowStatus.Updated, m_lbUpdatedCase },
                { WorkflowStatus.Rejected, m_lbRejectedCase },
                { WorkflowStatus.ToBeDeleted, m_lbToBeDeletedCase }
            };

            m_dictUserPNAstatus = new Dictionary<WorkflowStatus, Label>()
            {
                { WorkflowStatus.New, m_lbNewPNA },
                { WorkflowStatus.ToBeVerified, m_lbToBeVerifiedPNA },
                { WorkflowStatus.Modified, m_lbModifiedPNA },
                { WorkflowStatus.Updated, m_lbUpdatedPNA },
                { WorkflowStatus.Rejected, m_lbRejectedPNA },
                { WorkflowStatus.ToBeDeleted, m_lbToBeDeletedPNA }
            };

            // The librarian maps stay null for other users, and RefreshLabels repeats the same
            // test before reading them.
            if (m_librarian)
            {
                m_dictLibLabelStatus = new Dictionary<WorkflowStatus, Label>()
                {
                    { WorkflowStatus.ToBeVerified, m_llToBeVerified },
                    { WorkflowStatus.Verified, m_llVerified },
                    { WorkflowStatus.Updated, m_llUpdated },
                    { WorkflowStatus.ToBeDeleted, m_llToBeDeleted },
                    { WorkflowStatus.Rejected, m_llRejected }
                };
                foreach (KeyValuePair<WorkflowStatus, Label> pair in m_dictLibLabelStatus)
                {
                    pair.Value.ForeColor = Utils.TryConvertColor(m_requestSimplifier.GetWorkflowColor(pair.Key));
                    pair.Value.Font = new Font(pair.Value.Font, FontStyle.Bold);
                }

                m_dictLibPNstatus = new Dictionary<WorkflowStatus, Label>()
                {
                    { WorkflowStatus.ToBeVerified, m_lblToBeVerifiedPN },
                    { WorkflowStatus.Verified, m_lblVerifiedPN },
                    { WorkflowStatus.Updated, m_lblUpdatedPN },
                    { WorkflowStatus.ToBeDeleted, m_lblToBeDeletedPN },
                    { WorkflowStatus.Rejected, m_lblRejectedPN }
                };

                m_dictLibMPNstatus = new Dictionary<WorkflowStatus, Label>()
                {
                    { WorkflowStatus.ToBeVerified, m_lblToBeVerifiedMPN },
                    { WorkflowStatus.Verified, m_lblVerifiedMPN },
                    { WorkflowStatus.Updated, m_lblUpdatedMPN },
                    { WorkflowStatus.ToBeDeleted, m_lblToBeDeletedMPN },
                    { WorkflowStatus.Rejected, m_lblRejectedMPN }
                };

                m_dictLibCaseStatus = new Dictionary<WorkflowStatus, Label>()
                {
                    { WorkflowStatus.ToBeVerified, m_lblToBeVerifiedCase },
                    { WorkflowStatus.Verified, m_lblVerifiedCase },
                    { WorkflowStatus.Updated, m_lblUpdatedCase },
                    { WorkflowStatus.ToBeDeleted, m_lblToBeDeletedCase },
                    { WorkflowStatus.Rejected, m_lblRejectedCase }
                };

                m_dictLibPNAstatus = new Dictionary<WorkflowStatus, Label>()
                {
                    { WorkflowStatus.ToBeVerified, m_lblToBeVerifiedPNA },
                    { WorkflowStatus.Verified, m_lblVerifiedPNA },
                    { WorkflowStatus.Updated, m_lblUpdatedPNA },
                    { WorkflowStatus.ToBeDeleted, m_lblToBeDeletedPNA },
                    { WorkflowStatus.Rejected, m_lblRejectedPNA }
                };
            }
        }

        /// <summary>
        /// Replaces each count label's text with GetNumber's result. User maps match the current
        /// user name; librarian maps use "%", which LIKE treats as any value. A librarian refresh
        /// sends 55 queries: for the user maps, 6 statuses × 3 plain types = 18, plus 6 × 2 for PNA
        /// = 12; for the librarian maps, 5 × 3 = 15 and 5 × 2 = 10.
        /// </summary>
        public void RefreshLabels()
        {
            // The queries run one after another in this call, and the cursor is reset only after
            // the last label is filled.
            Utils.WaitCursor();

            foreach (KeyValuePair<WorkflowStatus, Label> pair in m_dictUserPNstatus)
            {
                pair.Value.Text = GetNumber(ManageWorkflow.Type.PN, pair.Key, Global.UserAccess.Username);
            }
            foreach (KeyValuePair<WorkflowStatus, Label> pair in m_dictUserMPNstatus)
            {
                pair.Value.Text = GetNumber(ManageWorkflow.Type.MPN, pair.Key, Global.UserAccess.Username);
            }
            foreach (KeyValuePair<WorkflowStatus, Label> pair in m_dictUserCaseStatus)
            {
                pair.Value.Text = GetNumber(ManageWorkflow.Type.Case, pair.Key, Global.UserAccess.Username);
            }
            foreach (KeyValuePair<WorkflowStatus, Label> pair in m_dictUserPNAstatus)
            {
                pair.Value.Text = GetNumber(ManageWorkflow.Type.PNA, pair.Key, Global.UserAccess.Username);
            }

            if (m_librarian)
            {
                foreach (KeyValuePair<WorkflowStatus, Label> pair in m_dictLibPNstatus)
                {
                    pair.Value.Text = GetNumber(ManageWorkflow.Type.PN, pair.Key, "%");
                }
                foreach (KeyValuePair<WorkflowStatus, Label> pair in m_dictLibMPNstatus)
                {
                    pair.Value.Text = GetNumber(ManageWorkflow.Type.MPN, pair.Key, "%");
                }
                foreach (KeyValuePair<WorkflowStatus, Label> pair in m_dictLibCaseStatus)
                {
                    pair.Value.Text = GetNumber(ManageWorkflow.Type.Case, pair.Key, "%");
                }
                foreach (KeyValuePair<WorkflowStatus, Label> pair in m_dictLibPNAstatus)
                {
                    pair.Value.Text = GetNumber(ManageWorkflow.Type.PNA, pair.Key, "%");
                }
            }

            Utils.DefaultCursor();
        }

        /// <summary>
        /// Returns the count text for one type, status and user pattern. It returns "N/A" without
        /// querying when the type has no entry in TableDictionary, and also "N/A" when a query
        /// returns no rows.
        /// </summary>
        private string GetNumber(ManageWorkflow.Type x_type, WorkflowStatus x_status, string x_user)
        {
            if (!TableDictionary.TryGetValue(x_type, out string l_table))
                return "N/A";

            // Doubles backslashes and single quotes so the name fits inside the quoted LIKE
            // literal, for example x'y becomes x''y; a null user becomes an empty pattern.
            string l_user = (x_user ?? "").Replace("\\", "\\\\").Replace("'", "''");

            // PNA counts are grouped by the user and status of the parent PN, not by the assembly
            // row's own status. This branch therefore builds its own join of PartNumberAssembly to
            // PartNumber instead of using l_table, though the type must still be in
            // TableDictionary.
            if (x_type == ManageWorkflow.Type.PNA)
            {
                // First count: assembly rows in status New whose PN has this user and status.
                string l_request = "SELECT COUNT(`PartNumberAssembly`.`WorkflowStatus`) AS NB FROM `PartNumberAssembly` LEFT JOIN `PartNumber` ON `PartNumberAssembly`.`Part Number` = `PartNumber`.`Part Number` " +
                    $"WHERE `PartNumber`.`WorkflowUser` LIKE '{l_user}' AND `PartNumber`.`WorkflowStatus` = '{(int)x_status}' " +
                    $"AND `PartNumberAssembly`.`WorkflowStatus` = '{(int)WorkflowStatus.New}'";
                DataTable l_result = m_db.SendRequest(l_request);
                // The "New:" prefix is kept even when no row comes back, so the label still shows
                // which part is missing.
                string l_final = l_result.Rows.Count > 0 ? $"New: {l_result.Rows[0][0]}" : $"New: N/A";
                // Second count uses the same filter with assembly status ToBeDeleted. The label
                // then reads, for example, "New: 3, TBD: 1", and the legend label at the bottom of
                // the form explains TBD.
                l_request = "SELECT COUNT(`PartNumberAssembly`.`WorkflowStatus`) AS NB FROM `PartNumberAssembly` LEFT JOIN `PartNumber` ON `PartNumberAssembly`.`Part Number` = `PartNumber`.`Part Number` " +
                    $"WHERE `PartNumber`.`WorkflowUser` LIKE '{l_user}' AND `PartNumber`.`WorkflowStatus` = '{(int)x_status}' " +
                    $"AND `PartNumberAssembly`.`WorkflowStatus` = '{(int)WorkflowStatus.ToBeDeleted}'";
                l_result = m_db.SendRequest(l_request);
                l_final += ", " + (l_result.Rows.Count > 0 ? $"TBD: {l_result.Rows[0][0]}" : $"TBD: N/A");
                return (l_final);
            }

            // The status is compared as its integer value in quotes. Rows whose WorkflowUser is
            // NULL never satisfy LIKE, so even the librarian's "%" pattern leaves them out.
            string l_sql = $"SELECT COUNT(`WorkflowStatus`) AS NB FROM `{l_table}` " +
                $"WHERE `WorkflowUser` LIKE '{l_user}' AND `WorkflowStatus` = '{(int)x_status}'";
            DataTable l_res = m_db.SendRequest(l_sql);
            return l_res.Rows.Count > 0 ? $"{l_res.Rows[0][0]}" : $"N/A";
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Only the component container is released here; the labels and buttons are children
            // of the form and are disposed through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the librarian-sized layout (buttons at y 319, client area 400 × 353), which the
        /// constructor keeps for librarians and overrides otherwise. The control fields created
        /// here are the ones InitLabels places in its maps.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkflowNotify));
            this.m_btOk = new System.Windows.Forms.Button();
            this.m_gbUser = new System.Windows.Forms.GroupBox();
            this.m_lbRejectedPNA = new System.Windows.Forms.Label();
            this.m_lbUpdatedPNA = new System.Windows.Forms.Label();
            this.m_lbModifiedPNA = new System.Windows.Forms.Label();
            this.m_lbToBeVerifiedPNA = new System.Windows.Forms.Label();
            this.m_lbToBeDeletedCase = new System.Windows.Forms.Label();
            this.m_lbRejectedCase = new System.Windows.Forms.Label();
            this.m_lbToBeDeletedMPN = new System.Windows.Forms.Label();
            this.m_lbUpdatedCase = new System.Windows.Forms.Label();
            this.m_lbRejectedMPN = new System.Windows.Forms.Label();
            this.m_lbToBeDeletedPN = new System.Windows.Forms.Label();
            this.m_lbUpdatedMPN = new System.Windows.Forms.Label();
            this.m_lbRejectedPN = new System.Windows.Forms.Label();
            this.m_lbUpdatedPN = new System.Windows.Forms.Label();
            this.m_lToBeDeleted = new System.Windows.Forms.Label();
            this.m_lRejected = new System.Windows.Forms.Label();
            this.m_lUpdated = new System.Windows.Forms.Label();
            this.m_lbModifiedCase = new System.Windows.Forms.Label();
            this.m_lbToBeVerifiedCase = new System.Windows.Forms.Label();
            this.m_lbModifiedMPN = new System.Windows.Forms.Label();
            this.m_lbToBeVerifiedMPN = new System.Windows.Forms.Label();
            this.m_lbModifiedPN = new System.Windows.Forms.Label();
            this.m_lbToBeDeletedPNA = new System.Windows.Forms.Label();
            this.m_lbNewPNA = new System.Windows.Forms.Label();
            this.m_lbNewCase = new System.Windows.Forms.Label();
            this.m_lbToBeVerifiedPN = new System.Windows.Forms.Label();
            this.m_lbNewMPN = new System.Windows.Forms.Label();
            this.m_lModified = new System.Windows.Forms.Label();
            this.m_lbNewPN = new System.Windows.Forms.Label();
            this.m_lToBeVerified = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.m_lNew = new System.Windows.Forms.Label();
            this.m_gbLibrarian = new System.Windows.Forms.GroupBox();
            this.m_lblToBeDeletedCase = new System.Windows.Forms.Label();
            this.m_lblToBeDeletedMPN = new System.Windows.Forms.Label();
            this.m_lblUpdatedCase = new System.Windows.Forms.Label();
            this.m_lblToBeDeletedPN = new System.Windows.Forms.Label();
            this.m_lblUpdatedMPN = new System.Windows.Forms.Label();
            this.m_lblUpdatedPN = new System.Windows.Forms.Label();
            this.m_llToBeDeleted = new System.Windows.Forms.Label();
            this.m_llUpdated = new System.Windows.Forms.Label();
            this.m_lblVerifiedCase = new System.Windows.Forms.Label();
            this.m_lblUpdatedPNA = new System.Windows.Forms.Label();
            this.m_lblVerifiedPNA = new System.Windows.Forms.Label();
            this.m_lblToBeVerifiedPNA = new System.Windows.Forms.Label();
            this.m_lblToBeVerifiedCase = new System.Windows.Forms.Label();
            this.m_lblVerifiedMPN = new System.Windows.Forms.Label();
            this.m_lblToBeVerifiedMPN = new System.Windows.Forms.Label();
            this.m_lblVerifiedPN = new System.Windows.Forms.Label();
            this.m_lblToBeDeletedPNA = new System.Windows.Forms.Label();
            this.m_lblToBeVerifiedPN = new System.Windows.Forms.Label();
            this.m_llVerified = new System.Windows.Forms.Label();
            this.m_llToBeVerified = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btRefresh = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.m_btPNAlist = new System.Windows.Forms.Button();
            this.m_lblRejectedPNA = new System.Windows.Forms.Label();
            this.m_lblRejectedCase = new System.Windows.Forms.Label();
            this.m_lblRejectedMPN = new System.Windows.Forms.Label();
            this.m_lblRejectedPN = new System.Windows.Forms.Label();
            this.m_llRejected = new System.Windows.Forms.Label();
            this.m_gbUser.SuspendLayout();
            this.m_gbLibrarian.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btOk
            // 
            this.m_btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btOk.Location = new System.Drawing.Point(107, 319);
            this.m_btOk.Name = "m_btOk";
            this.m_btOk.Size = new System.Drawing.Size(75, 23);
            this.m_btOk.TabIndex = 0;
            this.m_btOk.Text = "Ok";
            this.m_btOk.UseVisualStyleBackColor = true;
            // 
            // m_gbUser
            // 
            this.m_gbUser.Controls.Add(this.m_lbRejectedPNA);
            this.m_gbUser.Controls.Add(this.m_lbUpdatedPNA);
            this.m_gbUser.Controls.Add(this.m_lbModifiedPNA);
            this.m_gbUser.Controls.Add(this.m_lbToBeVerifiedPNA);
            this.m_gbUser.Controls.Add(this.m_lbToBeDeletedCase);
            this.m_gbUser.Controls.Add(this.m_lbRejectedCase);
            this.m_gbUser.Controls.Add(this.m_lbToBeDeletedMPN);
            this.m_gbUser.Controls.Add(this.m_lbUpdatedCase);
            this.m_gbUser.Controls.Add(this.m_lbRejectedMPN);
            this.m_gbUser.Controls.Add(this.m_lbToBeDeletedPN);
            this.m_gbUser.Controls.Add(this.m_lbUpdatedMPN);
            this.m_gbUser.Controls.Add(this.m_lbRejectedPN);
            this.m_gbUser.Controls.Add(this.m_lbUpdatedPN);
            this.m_gbUser.Controls.Add(this.m_lToBeDeleted);
            this.m_gbUser.Controls.Add(this.m_lRejected);
            this.m_gbUser.Controls.Add(this.m_lUpdated);
            this.m_gbUser.Controls.Add(this.m_lbModifiedCase);
            this.m_gbUser.Controls.Add(this.m_lbToBeVerifiedCase);
            this.m_gbUser.Controls.Add(this.m_lbModifiedMPN);
            this.m_gbUser.Controls.Add(this.m_lbToBeVerifiedMPN);
            this.m_gbUser.Controls.Add(this.m_lbModifiedPN);
            this.m_gbUser.Controls.Add(this.m_lbToBeDeletedPNA);
            this.m_gbUser.Controls.Add(this.m_lbNewPNA);
            this.m_gbUser.Controls.Add(this.m_lbNewCase);
            this.m_gbUser.Controls.Add(this.m_lbToBeVerifiedPN);
            this.m_gbUser.Controls.Add(this.m_lbNewMPN);
            this.m_gbUser.Controls.Add(this.m_lModified);
            this.m_gbUser.Controls.Add(this.m_lbNewPN);
            this.m_gbUser.Controls.Add(this.m_lToBeVerified);
            this.m_gbUser.Controls.Add(this.label20);
            this.m_gbUser.Controls.Add(this.label6);
            this.m_gbUser.Controls.Add(this.label3);
            this.m_gbUser.Controls.Add(this.label1);
            this.m_gbUser.Controls.Add(this.label13);
            this.m_gbUser.Controls.Add(this.m_lNew);
            this.m_gbUser.Location = new System.Drawing.Point(12, 12);
            this.m_gbUser.Name = "m_gbUser";
            this.m_gbUser.Size = new System.Drawing.Size(376, 151);
            this.m_gbUser.TabIndex = 6;
            this.m_gbUser.TabStop = false;
            this.m_gbUser.Text = "User status:";
            // 
            // m_lbRejectedPNA
            // 
            this.m_lbRejectedPNA.AutoSize = true;
            this.m_lbRejectedPNA.Location = new System.Drawing.Point(266, 107);
            this.m_lbRejectedPNA.Name = "m_lbRejectedPNA";
            this.m_lbRejectedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lbRejectedPNA.TabIndex = 12;
            this.m_lbRejectedPNA.Text = "0";
            // 
            // m_lbUpdatedPNA
            // 
            this.m_lbUpdatedPNA.AutoSize = true;
            this.m_lbUpdatedPNA.Location = new System.Drawing.Point(266, 90);
            this.m_lbUpdatedPNA.Name = "m_lbUpdatedPNA";
            this.m_lbUpdatedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lbUpdatedPNA.TabIndex = 12;
            this.m_lbUpdatedPNA.Text = "0";
            // 
            // m_lbModifiedPNA
            // 
            this.m_lbModifiedPNA.AutoSize = true;
            this.m_lbModifiedPNA.Location = new System.Drawing.Point(266, 73);
            this.m_lbModifiedPNA.Name = "m_lbModifiedPNA";
            this.m_lbModifiedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lbModifiedPNA.TabIndex = 12;
            this.m_lbModifiedPNA.Text = "0";
            // 
            // m_lbToBeVerifiedPNA
            // 
            this.m_lbToBeVerifiedPNA.AutoSize = true;
            this.m_lbToBeVerifiedPNA.Location = new System.Drawing.Point(266, 56);
            this.m_lbToBeVerifiedPNA.Name = "m_lbToBeVerifiedPNA";
            this.m_lbToBeVerifiedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lbToBeVerifiedPNA.TabIndex = 11;
            this.m_lbToBeVerifiedPNA.Text = "0";
            // 
            // m_lbToBeDeletedCase
            // 
            this.m_lbToBeDeletedCase.AutoSize = true;
            this.m_lbToBeDeletedCase.Location = new System.Drawing.Point(213, 124);
            this.m_lbToBeDeletedCase.Name = "m_lbToBeDeletedCase";
            this.m_lbToBeDeletedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lbToBeDeletedCase.TabIndex = 7;
            this.m_lbToBeDeletedCase.Text = "0";
            // 
            // m_lbRejectedCase
            // 
            this.m_lbRejectedCase.AutoSize = true;
            this.m_lbRejectedCase.Location = new System.Drawing.Point(213, 107);
            this.m_lbRejectedCase.Name = "m_lbRejectedCase";
            this.m_lbRejectedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lbRejectedCase.TabIndex = 7;
            this.m_lbRejectedCase.Text = "0";
            // 
            // m_lbToBeDeletedMPN
            // 
            this.m_lbToBeDeletedMPN.AutoSize = true;
            this.m_lbToBeDeletedMPN.Location = new System.Drawing.Point(160, 124);
            this.m_lbToBeDeletedMPN.Name = "m_lbToBeDeletedMPN";
            this.m_lbToBeDeletedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbToBeDeletedMPN.TabIndex = 7;
            this.m_lbToBeDeletedMPN.Text = "0";
            // 
            // m_lbUpdatedCase
            // 
            this.m_lbUpdatedCase.AutoSize = true;
            this.m_lbUpdatedCase.Location = new System.Drawing.Point(213, 90);
            this.m_lbUpdatedCase.Name = "m_lbUpdatedCase";
            this.m_lbUpdatedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lbUpdatedCase.TabIndex = 7;
            this.m_lbUpdatedCase.Text = "0";
            // 
            // m_lbRejectedMPN
            // 
            this.m_lbRejectedMPN.AutoSize = true;
            this.m_lbRejectedMPN.Location = new System.Drawing.Point(160, 107);
            this.m_lbRejectedMPN.Name = "m_lbRejectedMPN";
            this.m_lbRejectedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbRejectedMPN.TabIndex = 7;
            this.m_lbRejectedMPN.Text = "0";
            // 
            // m_lbToBeDeletedPN
            // 
            this.m_lbToBeDeletedPN.AutoSize = true;
            this.m_lbToBeDeletedPN.Location = new System.Drawing.Point(107, 124);
            this.m_lbToBeDeletedPN.Name = "m_lbToBeDeletedPN";
            this.m_lbToBeDeletedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbToBeDeletedPN.TabIndex = 7;
            this.m_lbToBeDeletedPN.Text = "0";
            // 
            // m_lbUpdatedMPN
            // 
            this.m_lbUpdatedMPN.AutoSize = true;
            this.m_lbUpdatedMPN.Location = new System.Drawing.Point(160, 90);
            this.m_lbUpdatedMPN.Name = "m_lbUpdatedMPN";
            this.m_lbUpdatedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbUpdatedMPN.TabIndex = 7;
            this.m_lbUpdatedMPN.Text = "0";
            // 
            // m_lbRejectedPN
            // 
            this.m_lbRejectedPN.AutoSize = true;
            this.m_lbRejectedPN.Location = new System.Drawing.Point(107, 107);
            this.m_lbRejectedPN.Name = "m_lbRejectedPN";
            this.m_lbRejectedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbRejectedPN.TabIndex = 7;
            this.m_lbRejectedPN.Text = "0";
            // 
            // m_lbUpdatedPN
            // 
            this.m_lbUpdatedPN.AutoSize = true;
            this.m_lbUpdatedPN.Location = new System.Drawing.Point(107, 90);
            this.m_lbUpdatedPN.Name = "m_lbUpdatedPN";
            this.m_lbUpdatedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbUpdatedPN.TabIndex = 7;
            this.m_lbUpdatedPN.Text = "0";
            // 
            // m_lToBeDeleted
            // 
            this.m_lToBeDeleted.AutoSize = true;
            this.m_lToBeDeleted.Location = new System.Drawing.Point(6, 124);
            this.m_lToBeDeleted.Name = "m_lToBeDeleted";
            this.m_lToBeDeleted.Size = new System.Drawing.Size(79, 13);
            this.m_lToBeDeleted.TabIndex = 7;
            this.m_lToBeDeleted.Text = "To Be Deleted:";
            // 
            // m_lRejected
            // 
            this.m_lRejected.AutoSize = true;
            this.m_lRejected.Location = new System.Drawing.Point(6, 107);
            this.m_lRejected.Name = "m_lRejected";
            this.m_lRejected.Size = new System.Drawing.Size(53, 13);
            this.m_lRejected.TabIndex = 7;
            this.m_lRejected.Text = "Rejected:";
            // 
            // m_lUpdated
            // 
            this.m_lUpdated.AutoSize = true;
            this.m_lUpdated.Location = new System.Drawing.Point(6, 90);
            this.m_lUpdated.Name = "m_lUpdated";
            this.m_lUpdated.Size = new System.Drawing.Size(51, 13);
            this.m_lUpdated.TabIndex = 7;
            this.m_lUpdated.Text = "Updated:";
            // 
            // m_lbModifiedCase
            // 
            this.m_lbModifiedCase.AutoSize = true;
            this.m_lbModifiedCase.Location = new System.Drawing.Point(213, 73);
            this.m_lbModifiedCase.Name = "m_lbModifiedCase";
            this.m_lbModifiedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lbModifiedCase.TabIndex = 8;
            this.m_lbModifiedCase.Text = "0";
            // 
            // m_lbToBeVerifiedCase
            // 
            this.m_lbToBeVerifiedCase.AutoSize = true;
            this.m_lbToBeVerifiedCase.Location = new System.Drawing.Point(213, 56);
            this.m_lbToBeVerifiedCase.Name = "m_lbToBeVerifiedCase";
            this.m_lbToBeVerifiedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lbToBeVerifiedCase.TabIndex = 9;
            this.m_lbToBeVerifiedCase.Text = "0";
            // 
            // m_lbModifiedMPN
            // 
            this.m_lbModifiedMPN.AutoSize = true;
            this.m_lbModifiedMPN.Location = new System.Drawing.Point(160, 73);
            this.m_lbModifiedMPN.Name = "m_lbModifiedMPN";
            this.m_lbModifiedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbModifiedMPN.TabIndex = 8;
            this.m_lbModifiedMPN.Text = "0";
            // 
            // m_lbToBeVerifiedMPN
            // 
            this.m_lbToBeVerifiedMPN.AutoSize = true;
            this.m_lbToBeVerifiedMPN.Location = new System.Drawing.Point(160, 56);
            this.m_lbToBeVerifiedMPN.Name = "m_lbToBeVerifiedMPN";
            this.m_lbToBeVerifiedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbToBeVerifiedMPN.TabIndex = 9;
            this.m_lbToBeVerifiedMPN.Text = "0";
            // 
            // m_lbModifiedPN
            // 
            this.m_lbModifiedPN.AutoSize = true;
            this.m_lbModifiedPN.Location = new System.Drawing.Point(107, 73);
            this.m_lbModifiedPN.Name = "m_lbModifiedPN";
            this.m_lbModifiedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbModifiedPN.TabIndex = 8;
            this.m_lbModifiedPN.Text = "0";
            // 
            // m_lbToBeDeletedPNA
            // 
            this.m_lbToBeDeletedPNA.AutoSize = true;
            this.m_lbToBeDeletedPNA.Location = new System.Drawing.Point(266, 124);
            this.m_lbToBeDeletedPNA.Name = "m_lbToBeDeletedPNA";
            this.m_lbToBeDeletedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lbToBeDeletedPNA.TabIndex = 10;
            this.m_lbToBeDeletedPNA.Text = "0";
            // 
            // m_lbNewPNA
            // 
            this.m_lbNewPNA.AutoSize = true;
            this.m_lbNewPNA.Location = new System.Drawing.Point(266, 39);
            this.m_lbNewPNA.Name = "m_lbNewPNA";
            this.m_lbNewPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lbNewPNA.TabIndex = 10;
            this.m_lbNewPNA.Text = "0";
            // 
            // m_lbNewCase
            // 
            this.m_lbNewCase.AutoSize = true;
            this.m_lbNewCase.Location = new System.Drawing.Point(213, 39);
            this.m_lbNewCase.Name = "m_lbNewCase";
            this.m_lbNewCase.Size = new System.Drawing.Size(13, 13);
            this.m_lbNewCase.TabIndex = 10;
            this.m_lbNewCase.Text = "0";
            // 
            // m_lbToBeVerifiedPN
            // 
            this.m_lbToBeVerifiedPN.AutoSize = true;
            this.m_lbToBeVerifiedPN.Location = new System.Drawing.Point(107, 56);
            this.m_lbToBeVerifiedPN.Name = "m_lbToBeVerifiedPN";
            this.m_lbToBeVerifiedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbToBeVerifiedPN.TabIndex = 9;
            this.m_lbToBeVerifiedPN.Text = "0";
            // 
            // m_lbNewMPN
            // 
            this.m_lbNewMPN.AutoSize = true;
            this.m_lbNewMPN.Location = new System.Drawing.Point(160, 39);
            this.m_lbNewMPN.Name = "m_lbNewMPN";
            this.m_lbNewMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbNewMPN.TabIndex = 10;
            this.m_lbNewMPN.Text = "0";
            // 
            // m_lModified
            // 
            this.m_lModified.AutoSize = true;
            this.m_lModified.Location = new System.Drawing.Point(6, 73);
            this.m_lModified.Name = "m_lModified";
            this.m_lModified.Size = new System.Drawing.Size(50, 13);
            this.m_lModified.TabIndex = 8;
            this.m_lModified.Text = "Modified:";
            // 
            // m_lbNewPN
            // 
            this.m_lbNewPN.AutoSize = true;
            this.m_lbNewPN.Location = new System.Drawing.Point(107, 39);
            this.m_lbNewPN.Name = "m_lbNewPN";
            this.m_lbNewPN.Size = new System.Drawing.Size(13, 13);
            this.m_lbNewPN.TabIndex = 10;
            this.m_lbNewPN.Text = "0";
            // 
            // m_lToBeVerified
            // 
            this.m_lToBeVerified.AutoSize = true;
            this.m_lToBeVerified.Location = new System.Drawing.Point(6, 56);
            this.m_lToBeVerified.Name = "m_lToBeVerified";
            this.m_lToBeVerified.Size = new System.Drawing.Size(77, 13);
            this.m_lToBeVerified.TabIndex = 9;
            this.m_lToBeVerified.Text = "To Be Verified:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label20.Location = new System.Drawing.Point(266, 14);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(77, 13);
            this.label20.TabIndex = 10;
            this.label20.Text = "Attachments";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(213, 14);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Case";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(160, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "MPN";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "User Status:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(107, 14);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(24, 13);
            this.label13.TabIndex = 10;
            this.label13.Text = "PN";
            // 
            // m_lNew
            // 
            this.m_lNew.AutoSize = true;
            this.m_lNew.Location = new System.Drawing.Point(6, 39);
            this.m_lNew.Name = "m_lNew";
            this.m_lNew.Size = new System.Drawing.Size(32, 13);
            this.m_lNew.TabIndex = 10;
            this.m_lNew.Text = "New:";
            // 
            // m_gbLibrarian
            // 
            this.m_gbLibrarian.Controls.Add(this.m_lblRejectedPNA);
            this.m_gbLibrarian.Controls.Add(this.m_lblRejectedCase);
            this.m_gbLibrarian.Controls.Add(this.m_lblRejectedMPN);
            this.m_gbLibrarian.Controls.Add(this.m_lblRejectedPN);
            this.m_gbLibrarian.Controls.Add(this.m_llRejected);
            this.m_gbLibrarian.Controls.Add(this.m_lblToBeDeletedCase);
            this.m_gbLibrarian.Controls.Add(this.m_lblToBeDeletedMPN);
            this.m_gbLibrarian.Controls.Add(this.m_lblUpdatedCase);
            this.m_gbLibrarian.Controls.Add(this.m_lblToBeDeletedPN);
            this.m_gbLibrarian.Controls.Add(this.m_lblUpdatedMPN);
            this.m_gbLibrarian.Controls.Add(this.m_lblUpdatedPN);
            this.m_gbLibrarian.Controls.Add(this.m_llToBeDeleted);
            this.m_gbLibrarian.Controls.Add(this.m_llUpdated);
            this.m_gbLibrarian.Controls.Add(this.m_lblVerifiedCase);
            this.m_gbLibrarian.Controls.Add(this.m_lblUpdatedPNA);
            this.m_gbLibrarian.Controls.Add(this.m_lblVerifiedPNA);
            this.m_gbLibrarian.Controls.Add(this.m_lblToBeVerifiedPNA);
            this.m_gbLibrarian.Controls.Add(this.m_lblToBeVerifiedCase);
            this.m_gbLibrarian.Controls.Add(this.m_lblVerifiedMPN);
            this.m_gbLibrarian.Controls.Add(this.m_lblToBeVerifiedMPN);
            this.m_gbLibrarian.Controls.Add(this.m_lblVerifiedPN);
            this.m_gbLibrarian.Controls.Add(this.m_lblToBeDeletedPNA);
            this.m_gbLibrarian.Controls.Add(this.m_lblToBeVerifiedPN);
            this.m_gbLibrarian.Controls.Add(this.m_llVerified);
            this.m_gbLibrarian.Controls.Add(this.m_llToBeVerified);
            this.m_gbLibrarian.Controls.Add(this.label36);
            this.m_gbLibrarian.Controls.Add(this.label37);
            this.m_gbLibrarian.Controls.Add(this.label38);
            this.m_gbLibrarian.Controls.Add(this.label39);
            this.m_gbLibrarian.Controls.Add(this.label2);
            this.m_gbLibrarian.Location = new System.Drawing.Point(12, 169);
            this.m_gbLibrarian.Name = "m_gbLibrarian";
            this.m_gbLibrarian.Size = new System.Drawing.Size(376, 133);
            this.m_gbLibrarian.TabIndex = 6;
            this.m_gbLibrarian.TabStop = false;
            this.m_gbLibrarian.Text = "Librarian status:";
            // 
            // m_lblToBeDeletedCase
            // 
            this.m_lblToBeDeletedCase.AutoSize = true;
            this.m_lblToBeDeletedCase.Location = new System.Drawing.Point(213, 109);
            this.m_lblToBeDeletedCase.Name = "m_lblToBeDeletedCase";
            this.m_lblToBeDeletedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lblToBeDeletedCase.TabIndex = 7;
            this.m_lblToBeDeletedCase.Text = "0";
            // 
            // m_lblToBeDeletedMPN
            // 
            this.m_lblToBeDeletedMPN.AutoSize = true;
            this.m_lblToBeDeletedMPN.Location = new System.Drawing.Point(160, 109);
            this.m_lblToBeDeletedMPN.Name = "m_lblToBeDeletedMPN";
            this.m_lblToBeDeletedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblToBeDeletedMPN.TabIndex = 7;
            this.m_lblToBeDeletedMPN.Text = "0";
            // 
            // m_lblUpdatedCase
            // 
            this.m_lblUpdatedCase.AutoSize = true;
            this.m_lblUpdatedCase.Location = new System.Drawing.Point(213, 75);
            this.m_lblUpdatedCase.Name = "m_lblUpdatedCase";
            this.m_lblUpdatedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lblUpdatedCase.TabIndex = 7;
            this.m_lblUpdatedCase.Text = "0";
            // 
            // m_lblToBeDeletedPN
            // 
            this.m_lblToBeDeletedPN.AutoSize = true;
            this.m_lblToBeDeletedPN.Location = new System.Drawing.Point(107, 109);
            this.m_lblToBeDeletedPN.Name = "m_lblToBeDeletedPN";
            this.m_lblToBeDeletedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblToBeDeletedPN.TabIndex = 7;
            this.m_lblToBeDeletedPN.Text = "0";
            // 
            // m_lblUpdatedMPN
            // 
            this.m_lblUpdatedMPN.AutoSize = true;
            this.m_lblUpdatedMPN.Location = new System.Drawing.Point(160, 75);
            this.m_lblUpdatedMPN.Name = "m_lblUpdatedMPN";
            this.m_lblUpdatedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblUpdatedMPN.TabIndex = 7;
            this.m_lblUpdatedMPN.Text = "0";
            // 
            // m_lblUpdatedPN
            // 
            this.m_lblUpdatedPN.AutoSize = true;
            this.m_lblUpdatedPN.Location = new System.Drawing.Point(107, 75);
            this.m_lblUpdatedPN.Name = "m_lblUpdatedPN";
            this.m_lblUpdatedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblUpdatedPN.TabIndex = 7;
            this.m_lblUpdatedPN.Text = "0";
            // 
            // m_llToBeDeleted
            // 
            this.m_llToBeDeleted.AutoSize = true;
            this.m_llToBeDeleted.Location = new System.Drawing.Point(6, 109);
            this.m_llToBeDeleted.Name = "m_llToBeDeleted";
            this.m_llToBeDeleted.Size = new System.Drawing.Size(79, 13);
            this.m_llToBeDeleted.TabIndex = 7;
            this.m_llToBeDeleted.Text = "To Be Deleted:";
            // 
            // m_llUpdated
            // 
            this.m_llUpdated.AutoSize = true;
            this.m_llUpdated.Location = new System.Drawing.Point(6, 75);
            this.m_llUpdated.Name = "m_llUpdated";
            this.m_llUpdated.Size = new System.Drawing.Size(51, 13);
            this.m_llUpdated.TabIndex = 7;
            this.m_llUpdated.Text = "Updated:";
            // 
            // m_lblVerifiedCase
            // 
            this.m_lblVerifiedCase.AutoSize = true;
            this.m_lblVerifiedCase.Location = new System.Drawing.Point(213, 58);
            this.m_lblVerifiedCase.Name = "m_lblVerifiedCase";
            this.m_lblVerifiedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lblVerifiedCase.TabIndex = 8;
            this.m_lblVerifiedCase.Text = "0";
            // 
            // m_lblUpdatedPNA
            // 
            this.m_lblUpdatedPNA.AutoSize = true;
            this.m_lblUpdatedPNA.Location = new System.Drawing.Point(266, 75);
            this.m_lblUpdatedPNA.Name = "m_lblUpdatedPNA";
            this.m_lblUpdatedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lblUpdatedPNA.TabIndex = 9;
            this.m_lblUpdatedPNA.Text = "0";
            // 
            // m_lblVerifiedPNA
            // 
            this.m_lblVerifiedPNA.AutoSize = true;
            this.m_lblVerifiedPNA.Location = new System.Drawing.Point(266, 58);
            this.m_lblVerifiedPNA.Name = "m_lblVerifiedPNA";
            this.m_lblVerifiedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lblVerifiedPNA.TabIndex = 9;
            this.m_lblVerifiedPNA.Text = "0";
            // 
            // m_lblToBeVerifiedPNA
            // 
            this.m_lblToBeVerifiedPNA.AutoSize = true;
            this.m_lblToBeVerifiedPNA.Location = new System.Drawing.Point(266, 41);
            this.m_lblToBeVerifiedPNA.Name = "m_lblToBeVerifiedPNA";
            this.m_lblToBeVerifiedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lblToBeVerifiedPNA.TabIndex = 9;
            this.m_lblToBeVerifiedPNA.Text = "0";
            // 
            // m_lblToBeVerifiedCase
            // 
            this.m_lblToBeVerifiedCase.AutoSize = true;
            this.m_lblToBeVerifiedCase.Location = new System.Drawing.Point(213, 41);
            this.m_lblToBeVerifiedCase.Name = "m_lblToBeVerifiedCase";
            this.m_lblToBeVerifiedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lblToBeVerifiedCase.TabIndex = 9;
            this.m_lblToBeVerifiedCase.Text = "0";
            // 
            // m_lblVerifiedMPN
            // 
            this.m_lblVerifiedMPN.AutoSize = true;
            this.m_lblVerifiedMPN.Location = new System.Drawing.Point(160, 58);
            this.m_lblVerifiedMPN.Name = "m_lblVerifiedMPN";
            this.m_lblVerifiedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblVerifiedMPN.TabIndex = 8;
            this.m_lblVerifiedMPN.Text = "0";
            // 
            // m_lblToBeVerifiedMPN
            // 
            this.m_lblToBeVerifiedMPN.AutoSize = true;
            this.m_lblToBeVerifiedMPN.Location = new System.Drawing.Point(160, 41);
            this.m_lblToBeVerifiedMPN.Name = "m_lblToBeVerifiedMPN";
            this.m_lblToBeVerifiedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblToBeVerifiedMPN.TabIndex = 9;
            this.m_lblToBeVerifiedMPN.Text = "0";
            // 
            // m_lblVerifiedPN
            // 
            this.m_lblVerifiedPN.AutoSize = true;
            this.m_lblVerifiedPN.Location = new System.Drawing.Point(107, 58);
            this.m_lblVerifiedPN.Name = "m_lblVerifiedPN";
            this.m_lblVerifiedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblVerifiedPN.TabIndex = 8;
            this.m_lblVerifiedPN.Text = "0";
            // 
            // m_lblToBeDeletedPNA
            // 
            this.m_lblToBeDeletedPNA.AutoSize = true;
            this.m_lblToBeDeletedPNA.Location = new System.Drawing.Point(266, 109);
            this.m_lblToBeDeletedPNA.Name = "m_lblToBeDeletedPNA";
            this.m_lblToBeDeletedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lblToBeDeletedPNA.TabIndex = 10;
            this.m_lblToBeDeletedPNA.Text = "0";
            // 
            // m_lblToBeVerifiedPN
            // 
            this.m_lblToBeVerifiedPN.AutoSize = true;
            this.m_lblToBeVerifiedPN.Location = new System.Drawing.Point(107, 41);
            this.m_lblToBeVerifiedPN.Name = "m_lblToBeVerifiedPN";
            this.m_lblToBeVerifiedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblToBeVerifiedPN.TabIndex = 9;
            this.m_lblToBeVerifiedPN.Text = "0";
            // 
            // m_llVerified
            // 
            this.m_llVerified.AutoSize = true;
            this.m_llVerified.Location = new System.Drawing.Point(6, 58);
            this.m_llVerified.Name = "m_llVerified";
            this.m_llVerified.Size = new System.Drawing.Size(45, 13);
            this.m_llVerified.TabIndex = 8;
            this.m_llVerified.Text = "Verified:";
            // 
            // m_llToBeVerified
            // 
            this.m_llToBeVerified.AutoSize = true;
            this.m_llToBeVerified.Location = new System.Drawing.Point(6, 41);
            this.m_llToBeVerified.Name = "m_llToBeVerified";
            this.m_llToBeVerified.Size = new System.Drawing.Size(77, 13);
            this.m_llToBeVerified.TabIndex = 9;
            this.m_llToBeVerified.Text = "To Be Verified:";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label36.Location = new System.Drawing.Point(265, 17);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(77, 13);
            this.label36.TabIndex = 10;
            this.label36.Text = "Attachments";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label37.Location = new System.Drawing.Point(212, 17);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(35, 13);
            this.label37.TabIndex = 10;
            this.label37.Text = "Case";
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label38.Location = new System.Drawing.Point(159, 17);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(34, 13);
            this.label38.TabIndex = 10;
            this.label38.Text = "MPN";
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label39.Location = new System.Drawing.Point(106, 17);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(24, 13);
            this.label39.TabIndex = 10;
            this.label39.Text = "PN";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Librarian Status:";
            // 
            // m_btRefresh
            // 
            this.m_btRefresh.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btRefresh.Location = new System.Drawing.Point(188, 319);
            this.m_btRefresh.Name = "m_btRefresh";
            this.m_btRefresh.Size = new System.Drawing.Size(75, 23);
            this.m_btRefresh.TabIndex = 0;
            this.m_btRefresh.Text = "Refresh";
            this.m_btRefresh.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(277, 324);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(110, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "TBD = To Be Deleted";
            // 
            // m_btPNAlist
            // 
            this.m_btPNAlist.Location = new System.Drawing.Point(12, 319);
            this.m_btPNAlist.Name = "m_btPNAlist";
            this.m_btPNAlist.Size = new System.Drawing.Size(57, 23);
            this.m_btPNAlist.TabIndex = 0;
            this.m_btPNAlist.Text = "PNA list";
            this.m_btPNAlist.UseVisualStyleBackColor = true;
            // 
            // m_lblRejectedPNA
            // 
            this.m_lblRejectedPNA.AutoSize = true;
            this.m_lblRejectedPNA.Location = new System.Drawing.Point(266, 92);
            this.m_lblRejectedPNA.Name = "m_lblRejectedPNA";
            this.m_lblRejectedPNA.Size = new System.Drawing.Size(13, 13);
            this.m_lblRejectedPNA.TabIndex = 17;
            this.m_lblRejectedPNA.Text = "0";
            // 
            // m_lblRejectedCase
            // 
            this.m_lblRejectedCase.AutoSize = true;
            this.m_lblRejectedCase.Location = new System.Drawing.Point(213, 92);
            this.m_lblRejectedCase.Name = "m_lblRejectedCase";
            this.m_lblRejectedCase.Size = new System.Drawing.Size(13, 13);
            this.m_lblRejectedCase.TabIndex = 13;
            this.m_lblRejectedCase.Text = "0";
            // 
            // m_lblRejectedMPN
            // 
            this.m_lblRejectedMPN.AutoSize = true;
            this.m_lblRejectedMPN.Location = new System.Drawing.Point(160, 92);
            this.m_lblRejectedMPN.Name = "m_lblRejectedMPN";
            this.m_lblRejectedMPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblRejectedMPN.TabIndex = 14;
            this.m_lblRejectedMPN.Text = "0";
            // 
            // m_lblRejectedPN
            // 
            this.m_lblRejectedPN.AutoSize = true;
            this.m_lblRejectedPN.Location = new System.Drawing.Point(107, 92);
            this.m_lblRejectedPN.Name = "m_lblRejectedPN";
            this.m_lblRejectedPN.Size = new System.Drawing.Size(13, 13);
            this.m_lblRejectedPN.TabIndex = 15;
            this.m_lblRejectedPN.Text = "0";
            // 
            // m_llRejected
            // 
            this.m_llRejected.AutoSize = true;
            this.m_llRejected.Location = new System.Drawing.Point(6, 92);
            this.m_llRejected.Name = "m_llRejected";
            this.m_llRejected.Size = new System.Drawing.Size(53, 13);
            this.m_llRejected.TabIndex = 16;
            this.m_llRejected.Text = "Rejected:";
            // 
            // WorkflowNotify
            // 
            this.AcceptButton = this.m_btOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 353);
            this.Controls.Add(this.m_gbLibrarian);
            this.Controls.Add(this.m_gbUser);
            this.Controls.Add(this.m_btRefresh);
            this.Controls.Add(this.m_btPNAlist);
            this.Controls.Add(this.m_btOk);
            this.Controls.Add(this.label4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WorkflowNotify";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Workflow Notifications";
            this.m_gbUser.ResumeLayout(false);
            this.m_gbUser.PerformLayout();
            this.m_gbLibrarian.ResumeLayout(false);
            this.m_gbLibrarian.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
