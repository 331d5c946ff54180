/*
 * Shows a dialog with counts of workflow items per status, split by item type, for the current
 * user and, when the librarian flag is set, a second panel with counts across all users. The
 * constructor sizes the form for the chosen mode and wires the buttons. It then calls InitLabels,
 * which builds dictionaries that map each status to the label showing its count. RefreshLabels
 * walks those dictionaries and fills every label through GetNumber, which runs COUNT queries
 * through m_db. The constructor does not call RefreshLabels, so each count label keeps its
 * designer text "0" until the caller invokes it or Refresh is clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace Tools
{
    /// <summary>
    /// Modal-style notification form; the counts come from the database on each refresh, and
    /// nothing here caches them between refreshes.
    /// </summary>
    public class WorkflowNotify : Form
    {
        /// <summary>
        /// Maps each user status to its row caption label; it is used only in InitLabels to color
        /// and bold those captions.
        /// </summary>
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictUserLabelStatus;
        /// <summary>
        /// The keys of each count dictionary decide which statuses get queried for that item type,
        /// since RefreshLabels iterates them directly.
        /// </summary>
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictUserPNstatus;
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictUserMPNstatus;
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictUserCaseStatus;
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictUserPNAstatus;
        /// <summary>
        /// All librarian dictionaries stay null when m_librarian is false; RefreshLabels checks the
        /// same flag before touching them.
        /// </summary>
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictLibLabelStatus;
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictLibPNstatus;
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictLibMPNstatus;
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictLibCaseStatus;
        private Dictionary<ManageWorkflow.WorkflowStatus, Label> m_dictLibPNAstatus;

        /// <summary>
        /// Supplies the color for each workflow status shown in the caption labels.
        /// </summary>
        private RequestSimplifier m_requestSimplifier;
        /// <summary>
        /// Runs every count query with read access.
        /// </summary>
        private ManageDataBase    m_db;
        /// <summary>
        /// Fixed at construction; it controls the form layout, which dictionaries exist and which
        /// queries run.
        /// </summary>
        private bool              m_librarian;

        private Button   m_btOk;
        private GroupBox m_gbUser;
        private Label    m_lbToBeDeletedCase;
        private Label    m_lbRejectedCase;
        private Label    m_lbToBeDeletedMPN;
        private Label    m_lbUpdatedCase;
        private Label    m_lbRejectedMPN;
        private Label    m_lbToBeDeletedPN;
        private Label    m_lbUpdatedMPN;
        private Label    m_lbRejectedPN;
        private Label    m_lbUpdatedPN;
        private Label    m_lToBeDeleted;
        private Label    m_lRejected;
        private Label    m_lUpdated;
        private Label    m_lbModifiedCase;
        private Label    m_lbToBeVerifiedCase;
        private Label    m_lbModifiedMPN;
        private Label    m_lbToBeVerifiedMPN;
        private Label    m_lbModifiedPN;
        private Label    m_lbToBeDeletedPNA;
        private Label    m_lbNewPNA;
        private Label    m_lbNewCase;
        private Label    m_lbToBeVerifiedPN;
        private Label    m_lbNewMPN;
        private Label    m_lModified;
        private Label    m_lbNewPN;
        private Label    m_lToBeVerified;
        private Label    label20;
        private Label    label6;
        private Label    label3;
        private Label    label13;
        private Label    m_lNew;
        private GroupBox m_gbLibrarian;
        private Label    m_lblToBeDeletedCase;
        private Label    m_lblToBeDeletedMPN;
        private Label    m_lblUpdatedCase;
        private Label    m_lblToBeDeletedPN;
        private Label    m_lblUpdatedMPN;
        private Label    m_lblUpdatedPN;
        private Label    m_llToBeDeleted;
        private Label    m_llUpdated;
        private Label    m_lblToBeVerifiedCase;
        private Label    m_lblToBeVerifiedMPN;
        private Label    m_lblToBeDeletedPNA;
        private Label    m_lblToBeVerifiedPN;
        private Label    m_llToBeVerified;
        private Label    label36;
        private Label    label37;
        private Label    label38;
        private Label    label39;
        private Label    m_lblVerifiedCase;
        private Label    m_lblVerifiedMPN;
        private Label    m_lblVerifiedPN;
        private Label    m_llVerified;
        private Button   m_btRefresh;
        private Label    m_lbRejectedPNA;
        private Label    m_lbUpdatedPNA;
        private Label    m_lbModifiedPNA;
        private Label    m_lbToBeVerifiedPNA;
        private Label    m_lblUpdatedPNA;
        private Label    m_lblVerifiedPNA;
        private Label    m_lblToBeVerifiedPNA;
        private Label    label1;
        private Label    label2;
        private Label    label4;
        private IContainer components = null;
        // ****************************************************************************
        public WorkflowNotify(ManageDataBase x_db, RequestSimplifier x_rs, bool x_librarian)
        {
            // Must run first, because everything below reads or moves controls that
            // InitializeComponent creates.
            InitializeComponent();
            m_requestSimplifier = x_rs;
            m_db                = x_db;
            m_librarian         = x_librarian;
            // The user group box spans y=12 to 163 (12 + 151), so without the librarian panel the
            // buttons move to y=170 and the form shrinks to 240 high.
            if(!m_librarian)
            {
                m_gbLibrarian.Visible = false;
                m_btOk.Location = new Point(86, 170);
                m_btRefresh.Location = new Point(167, 170);
                Size = new Size(416, 240);
            }
            else
            {
                // The librarian box spans y=169 to 290 (169 + 121), so the buttons sit at y=300
                // below it and the form grows to 370 high.
                m_gbLibrarian.Visible = true;
                m_btOk.Location = new Point(86, 300);
                m_btRefresh.Location = new Point(167, 300);
                Size = new Size(416, 370);
            }
            // Refresh re-queries every count on demand; Ok just closes the form.
            m_btRefresh.Click      += (_, __) => RefreshLabels();
            m_btOk.Click           += (_, __) => Close();
            // Runs after m_librarian and m_requestSimplifier are assigned, since InitLabels reads
            // both.
            InitLabels();
        }
        // ****************************************************************************
        private void InitLabels()
        {
            // Six user statuses are shown: New, ToBeVerified, Modified, Updated, Rejected and
            // ToBeDeleted.
            m_dictUserLabelStatus   = new Dictionary<ManageWorkflow.WorkflowStatus, Label> {
                                        { ManageWorkflow.WorkflowStatus.New, m_lNew },
                                        { ManageWorkflow.WorkflowStatus.ToBeVerified, m_lToBeVerified },
                                        { ManageWorkflow.WorkflowStatus.Modified, m_lModified },
                                        { ManageWorkflow.WorkflowStatus.Updated, m_lUpdated },
                                        { ManageWorkflow.WorkflowStatus.Rejected, m_lRejected },
                                        { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_lToBeDeleted } };
            // Each caption gets its status color, converted by Utils.TryConvertColor. It is made
            // bold by building a new Font from the label's current one, so the family and size are
            // kept.
            foreach(KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictUserLabelStatus)
            {
                pair.Value.ForeColor = Utils.TryConvertColor(m_requestSimplifier.GetWorkflowColor(pair.Key));
                pair.Value.Font      = new Font(pair.Value.Font, FontStyle.Bold);
            }

            // Part-number counts, one label per user status, filled with plain numbers by
            // RefreshLabels.
            m_dictUserPNstatus    = new Dictionary<ManageWorkflow.WorkflowStatus, Label> {
                                        { ManageWorkflow.WorkflowStatus.New, m_lbNewPN },
                                        { ManageWorkflow.WorkflowStatus.ToBeVerified, m_lbToBeVerifiedPN },
                                        { ManageWorkflow.WorkflowStatus.Modified, m_lbModifiedPN },
                                        { ManageWorkflow.WorkflowStatus.Updated, m_lbUpdatedPN },
                                        { ManageWorkflow.WorkflowStatus.Rejected, m_lbRejectedPN },
                                        { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_lbToBeDeletedPN } };

            m_dictUserMPNstatus   = new Dictionary<ManageWorkflow.WorkflowStatus, Label> {
                                        { ManageWorkflow.WorkflowStatus.New, m_lbNewMPN },
                                        { ManageWorkflow.WorkflowStatus.ToBeVerified, m_lbToBeVerifiedMPN },
                                        { ManageWorkflow.WorkflowStatus.Modified, m_lbModifiedMPN },
                                        { ManageWorkflow.WorkflowStatus.Updated, m_lbUpdatedMPN },
                                        { ManageWorkflow.WorkflowStatus.Rejected, m_lbRejectedMPN },
                                        { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_lbToBeDeletedMPN } };

            m_dictUserCaseStatus  = new Dictionary<ManageWorkflow.WorkflowStatus, Label> {
                                        { ManageWorkflow.WorkflowStatus.New, m_lbNewCase },
                                        { ManageWorkflow.WorkflowStatus.ToBeVerified, m_lbToBeVerifiedCase },
                                        { ManageWorkflow.WorkflowStatus.Modified, m_lbModifiedCase },
                                        { ManageWorkflow.WorkflowStatus.Updated, m_lbUpdatedCase },
                                        { ManageWorkflow.WorkflowStatus.Rejected, m_lbRejectedCase },
                                        { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_lbToBeDeletedCase } };
            
            // The attachment labels receive a combined text such as "New: 3, TBD: 1" rather than a
            // single number; see the PNAssembly branch of GetNumber.
            m_dictUserPNAstatus    = new Dictionary<ManageWorkflow.WorkflowStatus, Label> {
                                        { ManageWorkflow.WorkflowStatus.New, m_lbNewPNA },
                                        { ManageWorkflow.WorkflowStatus.ToBeVerified, m_lbToBeVerifiedPNA },
                                        { ManageWorkflow.WorkflowStatus.Modified, m_lbModifiedPNA },
                                        { ManageWorkflow.WorkflowStatus.Updated, m_lbUpdatedPNA },
                                        { ManageWorkflow.WorkflowStatus.Rejected, m_lbRejectedPNA },
                                        { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_lbToBeDeletedPNA } };

            // The librarian view uses only four statuses, ToBeVerified, Verified, Updated and
            // ToBeDeleted, so no queries run for New, Modified or Rejected there.
            if (m_librarian)
            {
                m_dictLibLabelStatus = new Dictionary<ManageWorkflow.WorkflowStatus, Label>
                                    {   { ManageWorkflow.WorkflowStatus.ToBeVerified, m_llToBeVerified },
                                        { ManageWorkflow.WorkflowStatus.Verified, m_llVerified },
                                        { ManageWorkflow.WorkflowStatus.Updated, m_llUpdated },
                                        { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_llToBeDeleted } };
                // Same coloring and bolding as the user captions, applied to the librarian row
                // captions.
                foreach (KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictLibLabelStatus)
                {
                    pair.Value.ForeColor = Utils.TryConvertColor(m_requestSimplifier.GetWorkflowColor(pair.Key));
                    pair.Value.Font = new Font(pair.Value.Font, FontStyle.Bold);
                }

                // Each of the four librarian count dictionaries has the same four keys. Adding a
                // status here also requires a matching label in InitializeComponent.
                m_dictLibPNstatus    = new Dictionary<ManageWorkflow.WorkflowStatus, Label> {
                                            { ManageWorkflow.WorkflowStatus.ToBeVerified, m_lblToBeVerifiedPN },
                                            { ManageWorkflow.WorkflowStatus.Verified, m_lblVerifiedPN },
                                            { ManageWorkflow.WorkflowStatus.Updated, m_lblUpdatedPN },
                                            { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_lblToBeDeletedPN } };

                m_dictLibMPNstatus   = new Dictionary<ManageWorkflow.WorkflowStatus, Label> {
                                            { ManageWorkflow.WorkflowStatus.ToBeVerified, m_lblToBeVerifiedMPN },
                                            { ManageWorkflow.WorkflowStatus.Verified, m_lblVerifiedMPN },
                                            { ManageWorkflow.WorkflowStatus.Updated, m_lblUpdatedMPN },
                                            { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_lblToBeDeletedMPN } };

                m_dictLibCaseStatus  = new Dictionary<ManageWorkflow.WorkflowStatus, Label> {
                                            { ManageWorkflow.WorkflowStatus.ToBeVerified, m_lblToBeVerifiedCase },
                                            { ManageWorkflow.WorkflowStatus.Verified, m_lblVerifiedCase },
                                            { ManageWorkflow.WorkflowStatus.Updated, m_lblUpdatedCase },
                                            { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_lblToBeDeletedCase } };

                m_dictLibPNAstatus    = new Dictionary<ManageWorkflow.WorkflowStatus, Label> {
                                            { ManageWorkflow.WorkflowStatus.ToBeVerified, m_lblToBeVerifiedPNA },
                                            { ManageWorkflow.WorkflowStatus.Verified, m_lblVerifiedPNA },
                                            { ManageWorkflow.WorkflowStatus.Updated, m_lblUpdatedPNA },
                                            { ManageWorkflow.WorkflowStatus.ToBeDeleted, m_lblToBeDeletedPNA } };
            }
        }

        // ****************************************************************************
        public void RefreshLabels()
        {
            Utils.WaitCursor();
            // User counts pass the logged-in username, which GetNumber matches with LIKE against
            // the WorkflowUser column.
            foreach(KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictUserPNstatus)
            {
                pair.Value.Text = GetNumber(ManageWorkflow.Type.PN, pair.Key, Global.UserAccess.Username);
            }
            foreach (KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictUserMPNstatus)
            {
                pair.Value.Text = GetNumber(ManageWorkflow.Type.MPN, pair.Key, Global.UserAccess.Username);
            }
            foreach (KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictUserCaseStatus)
            {
                pair.Value.Text = GetNumber(ManageWorkflow.Type.Case, pair.Key, Global.UserAccess.Username);
            }
            foreach (KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictUserPNAstatus)
            {
                pair.Value.Text = GetNumber(ManageWorkflow.Type.PNAssembly, pair.Key, Global.UserAccess.Username);
            }
            // Librarian counts run only when the librarian dictionaries were built in InitLabels.
            if (m_librarian)
            {
                foreach(KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictLibPNstatus)
                {
                    // "%" as the user makes the LIKE match every non-NULL WorkflowUser, so these
                    // are totals over all users. Rows whose WorkflowUser is NULL are not counted,
                    // because LIKE never matches NULL.
                    pair.Value.Text = GetNumber(ManageWorkflow.Type.PN, pair.Key, "%");
                }
                foreach (KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictLibMPNstatus)
                {
                    pair.Value.Text = GetNumber(ManageWorkflow.Type.MPN, pair.Key, "%");
                }
                foreach (KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictLibCaseStatus)
                {
                    pair.Value.Text = GetNumber(ManageWorkflow.Type.Case, pair.Key, "%");
                }
                foreach (KeyValuePair<ManageWorkflow.WorkflowStatus, Label> pair in m_dictLibPNAstatus)
                {
                    pair.Value.Text = GetNumber(ManageWorkflow.Type.PNAssembly, pair.Key, "%");
                }
            }

            Utils.DefaultCursor();
        }

        // ****************************************************************************
        private string GetNumber(ManageWorkflow.Type x_type, ManageWorkflow.WorkflowStatus x_status, string x_user)
        {
            string table;
            // A null user becomes an empty pattern, which matches only an empty WorkflowUser.
            // EscapeString escapes quote characters so the name stays inside its quoted SQL
            // literal.
            string user = x_user == null ? "" : MySqlHelper.EscapeString(x_user);
            // A type missing from TableDictionary yields "N/A" without querying. For PNAssembly
            // the looked-up table name is not used, because that branch names its tables itself.
            if (!ManageWorkflow.TableDictionary.TryGetValue(x_type, out table))
                return "N/A";
            else if (x_type == ManageWorkflow.Type.PNAssembly)
            {
                // Counts attachment rows whose parent PartNumber has the given user and status and
                // whose own status is New. The WHERE clause on PartNumber columns drops
                // attachments with no matching parent, so the LEFT JOIN acts like an inner join.
                // Statuses are compared by their int value written as a quoted literal.
                string sql = "SELECT COUNT(`PartNumberAssembly`.`WorkflowStatus`) AS NB FROM `PartNumberAssembly` LEFT JOIN `PartNumber` ON `PartNumberAssembly`.`Part Number` = `PartNumber`.`Part Number` "
                           + $"WHERE `PartNumber`.`WorkflowUser` LIKE '{user}' AND `PartNumber`.`WorkflowStatus` = '{(int)x_status}' "
                           + $"AND `PartNumberAssembly`.`WorkflowStatus` = '{(int)ManageWorkflow.WorkflowStatus.New}'";
                DataTable dt = m_db.SendRequest(sql, ManageDataBase.Access.Read);
                // Reads the single COUNT cell. "N/A" appears only when no row comes back.
                string message = dt.Rows.Count > 0 ? "New: " + dt.Rows[0][0].ToString() : "New: N/A";

                // Same filter as above but counting attachments marked ToBeDeleted. Example: 3 New
                // and 1 ToBeDeleted attachments under ToBeVerified parts gives "New: 3, TBD: 1".
                sql = "SELECT COUNT(`PartNumberAssembly`.`WorkflowStatus`) AS NB FROM `PartNumberAssembly` LEFT JOIN `PartNumber` ON `PartNumberAssembly`.`Part Number` = `PartNumber`.`Part Number` "
                           + $"WHERE `PartNumber`.`WorkflowUser` LIKE '{user}' AND `PartNumber`.`WorkflowStatus` = '{(int)x_status}' "
                           + $"AND `PartNumberAssembly`.`WorkflowStatus` = '{(int)ManageWorkflow.WorkflowStatus.ToBeDeleted}'";
                dt = m_db.SendRequest(sql, ManageDataBase.Access.Read);
                message += ", " + (dt.Rows.Count > 0 ? "TBD: " + dt.Rows[0][0].ToString() : "TBD: N/A");

                return message;
            }
            else
            {
                // The table name comes from TableDictionary and is wrapped in backquotes. The user
                // and the status int are inserted as quoted literals, as in the attachment
                // queries.
                string sql = "SELECT COUNT(`WorkflowStatus`) AS NB FROM `" + table + "` "
                           + $"WHERE `WorkflowUser` LIKE '{user}' AND `WorkflowStatus` = '{(int)x_status}'";
                DataTable dt = m_db.SendRequest(sql, ManageDataBase.Access.Read);
                // COUNT yields one row, so the normal result is a number such as "0". "N/A"
                // appears only when the request returns no rows.
                return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "N/A";
            }

        }

        // ****************************************************************************
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and it was created; base.Dispose
            // still runs in every case to release the form's own handles and child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // ****************************************************************************
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkflowNotify));
            m_btOk = new Button();
            m_gbUser = new GroupBox();
            m_lbRejectedPNA = new Label();
            m_lbUpdatedPNA = new Label();
            m_lbModifiedPNA = new Label();
            m_lbToBeVerifiedPNA = new Label();
            m_lbToBeDeletedCase = new Label();
            m_lbRejectedCase = new Label();
            m_lbToBeDeletedMPN = new Label();
            m_lbUpdatedCase = new Label();
            m_lbRejectedMPN = new Label();
            m_lbToBeDeletedPN = new Label();
            m_lbUpdatedMPN = new Label();
            m_lbRejectedPN = new Label();
            m_lbUpdatedPN = new Label();
            m_lToBeDeleted = new Label();
            m_lRejected = new Label();
            m_lUpdated = new Label();
            m_lbModifiedCase = new Label();
            m_lbToBeVerifiedCase = new Label();
            m_lbModifiedMPN = new Label();
            m_lbToBeVerifiedMPN = new Label();
            m_lbModifiedPN = new Label();
            m_lbToBeDeletedPNA = new Label();
            m_lbNewPNA = new Label();
            m_lbNewCase = new Label();
            m_lbToBeVerifiedPN = new Label();
            m_lbNewMPN = new Label();
            m_lModified = new Label();
            m_lbNewPN = new Label();
            m_lToBeVerified = new Label();
            label20 = new Label();
            label6 = new Label();
            label3 = new Label();
            label1 = new Label();
            label13 = new Label();
            m_lNew = new Label();
            m_gbLibrarian = new GroupBox();
            m_lblToBeDeletedCase = new Label();
            m_lblToBeDeletedMPN = new Label();
            m_lblUpdatedCase = new Label();
            m_lblToBeDeletedPN = new Label();
            m_lblUpdatedMPN = new Label();
            m_lblUpdatedPN = new Label();
            m_llToBeDeleted = new Label();
            m_llUpdated = new Label();
            m_lblVerifiedCase = new Label();
            m_lblUpdatedPNA = new Label();
            m_lblVerifiedPNA = new Label();
            m_lblToBeVerifiedPNA = new Label();
            m_lblToBeVerifiedCase = new Label();
            m_lblVerifiedMPN = new Label();
            m_lblToBeVerifiedMPN = new Label();
            m_lblVerifiedPN = new Label();
            m_lblToBeDeletedPNA = new Label();
            m_lblToBeVerifiedPN = new Label();
            m_llVerified = new Label();
            m_llToBeVerified = new Label();
            label36 = new Label();
            label37 = new Label();
            label38 = new Label();
            label39 = new Label();
            label2 = new Label();
            m_btRefresh = new Button();
            label4 = new Label();
            m_gbUser.SuspendLayout();
            m_gbLibrarian.SuspendLayout();
            SuspendLayout();
            // 
            // m_btOk
            // 
            m_btOk.DialogResult = DialogResult.OK;
            m_btOk.Location = new Point(86, 300);
            m_btOk.Name = "m_btOk";
            m_btOk.Size = new Size(75, 23);
            m_btOk.TabIndex = 0;
            m_btOk.Text = "Ok";
            m_btOk.UseVisualStyleBackColor = true;
            // 
            // m_gbUser
            // 
            m_gbUser.Controls.Add(m_lbRejectedPNA);
            m_gbUser.Controls.Add(m_lbUpdatedPNA);
            m_gbUser.Controls.Add(m_lbModifiedPNA);
            m_gbUser.Controls.Add(m_lbToBeVerifiedPNA);
            m_gbUser.Controls.Add(m_lbToBeDeletedCase);
            m_gbUser.Controls.Add(m_lbRejectedCase);
            m_gbUser.Controls.Add(m_lbToBeDeletedMPN);
            m_gbUser.Controls.Add(m_lbUpdatedCase);
            m_gbUser.Controls.Add(m_lbRejectedMPN);
            m_gbUser.Controls.Add(m_lbToBeDeletedPN);
            m_gbUser.Controls.Add(m_lbUpdatedMPN);
            m_gbUser.Controls.Add(m_lbRejectedPN);
            m_gbUser.Controls.Add(m_lbUpdatedPN);
            m_gbUser.Controls.Add(m_lToBeDeleted);
            m_gbUser.Controls.Add(m_lRejected);
            m_gbUser.Controls.Add(m_lUpdated);
            m_gbUser.Controls.Add(m_lbModifiedCase);
            m_gbUser.Controls.Add(m_lbToBeVerifiedCase);
            m_gbUser.Controls.Add(m_lbModifiedMPN);
            m_gbUser.Controls.Add(m_lbToBeVerifiedMPN);
            m_gbUser.Controls.Add(m_lbModifiedPN);
            m_gbUser.Controls.Add(m_lbToBeDeletedPNA);
            m_gbUser.Controls.Add(m_lbNewPNA);
            m_gbUser.Controls.Add(m_lbNewCase);
            m_gbUser.Controls.Add(m_lbToBeVerifiedPN);
            m_gbUser.Controls.Add(m_lbNewMPN);
            m_gbUser.Controls.Add(m_lModified);
            m_gbUser.Controls.Add(m_lbNewPN);
            m_gbUser.Controls.Add(m_lToBeVerified);
            m_gbUser.Controls.Add(label20);
            m_gbUser.Controls.Add(label6);
            m_gbUser.Controls.Add(label3);
            m_gbUser.Controls.Add(label1);
            m_gbUser.Controls.Add(label13);
            m_gbUser.Controls.Add(m_lNew);
            m_gbUser.Location = new Point(12, 12);
            m_gbUser.Name = "m_gbUser";
            m_gbUser.Size = new Size(376, 151);
            m_gbUser.TabIndex = 6;
            m_gbUser.TabStop = false;
            m_gbUser.Text = "User status:";
            // 
            // m_lbRejectedPNA
            // 
            m_lbRejectedPNA.AutoSize = true;
            m_lbRejectedPNA.Location = new Point(266, 107);
            m_lbRejectedPNA.Name = "m_lbRejectedPNA";
            m_lbRejectedPNA.Size = new Size(13, 13);
            m_lbRejectedPNA.TabIndex = 12;
            m_lbRejectedPNA.Text = "0";
            // 
            // m_lbUpdatedPNA
            // 
            m_lbUpdatedPNA.AutoSize = true;
            m_lbUpdatedPNA.Location = new Point(266, 90);
            m_lbUpdatedPNA.Name = "m_lbUpdatedPNA";
            m_lbUpdatedPNA.Size = new Size(13, 13);
            m_lbUpdatedPNA.TabIndex = 12;
            m_lbUpdatedPNA.Text = "0";
            // 
            // m_lbModifiedPNA
            // 
            m_lbModifiedPNA.AutoSize = true;
            m_lbModifiedPNA.Location = new Point(266, 73);
            m_lbModifiedPNA.Name = "m_lbModifiedPNA";
            m_lbModifiedPNA.Size = new Size(13, 13);
            m_lbModifiedPNA.TabIndex = 12;
            m_lbModifiedPNA.Text = "0";
            // 
            // m_lbToBeVerifiedPNA
            // 
            m_lbToBeVerifiedPNA.AutoSize = true;
            m_lbToBeVerifiedPNA.Location = new Point(266, 56);
            m_lbToBeVerifiedPNA.Name = "m_lbToBeVerifiedPNA";
            m_lbToBeVerifiedPNA.Size = new Size(13, 13);
            m_lbToBeVerifiedPNA.TabIndex = 11;
            m_lbToBeVerifiedPNA.Text = "0";
            // 
            // m_lbToBeDeletedCase
            // 
            m_lbToBeDeletedCase.AutoSize = true;
            m_lbToBeDeletedCase.Location = new Point(213, 124);
            m_lbToBeDeletedCase.Name = "m_lbToBeDeletedCase";
            m_lbToBeDeletedCase.Size = new Size(13, 13);
            m_lbToBeDeletedCase.TabIndex = 7;
            m_lbToBeDeletedCase.Text = "0";
            // 
            // m_lbRejectedCase
            // 
            m_lbRejectedCase.AutoSize = true;
            m_lbRejectedCase.Location = new Point(213, 107);
            m_lbRejectedCase.Name = "m_lbRejectedCase";
            m_lbRejectedCase.Size = new Size(13, 13);
            m_lbRejectedCase.TabIndex = 7;
            m_lbRejectedCase.Text = "0";
            // 
            // m_lbToBeDeletedMPN
            // 
            m_lbToBeDeletedMPN.AutoSize = true;
            m_lbToBeDeletedMPN.Location = new Point(160, 124);
            m_lbToBeDeletedMPN.Name = "m_lbToBeDeletedMPN";
            m_lbToBeDeletedMPN.Size = new Size(13, 13);
            m_lbToBeDeletedMPN.TabIndex = 7;
            m_lbToBeDeletedMPN.Text = "0";
            // 
            // m_lbUpdatedCase
            // 
            m_lbUpdatedCase.AutoSize = true;
            m_lbUpdatedCase.Location = new Point(213, 90);
            m_lbUpdatedCase.Name = "m_lbUpdatedCase";
            m_lbUpdatedCase.Size = new Size(13, 13);
            m_lbUpdatedCase.TabIndex = 7;
            m_lbUpdatedCase.Text = "0";
            // 
            // m_lbRejectedMPN
            // 
            m_lbRejectedMPN.AutoSize = true;
            m_lbRejectedMPN.Location = new Point(160, 107);
            m_lbRejectedMPN.Name = "m_lbRejectedMPN";
            m_lbRejectedMPN.Size = new Size(13, 13);
            m_lbRejectedMPN.TabIndex = 7;
            m_lbRejectedMPN.Text = "0";
            // 
            // m_lbToBeDeletedPN
            // 
            m_lbToBeDeletedPN.AutoSize = true;
            m_lbToBeDeletedPN.Location = new Point(107, 124);
            m_lbToBeDeletedPN.Name = "m_lbToBeDeletedPN";
            m_lbToBeDeletedPN.Size = new Size(13, 13);
            m_lbToBeDeletedPN.TabIndex = 7;
            m_lbToBeDeletedPN.Text = "0";
            // 
            // m_lbUpdatedMPN
            // 
            m_lbUpdatedMPN.AutoSize = true;
            m_lbUpdatedMPN.Location = new Point(160, 90);
            m_lbUpdatedMPN.Name = "m_lbUpdatedMPN";
            m_lbUpdatedMPN.Size = new Size(13, 13);
            m_lbUpdatedMPN.TabIndex = 7;
            m_lbUpdatedMPN.Text = "0";
            // 
            // m_lbRejectedPN
            // 
            m_lbRejectedPN.AutoSize = true;
            m_lbRejectedPN.Location = new Point(107, 107);
            m_lbRejectedPN.Name = "m_lbRejectedPN";
            m_lbRejectedPN.Size = new Size(13, 13);
            m_lbRejectedPN.TabIndex = 7;
            m_lbRejectedPN.Text = "0";
            // 
            // m_lbUpdatedPN
            // 
            m_lbUpdatedPN.AutoSize = true;
            m_lbUpdatedPN.Location = new Point(107, 90);
            m_lbUpdatedPN.Name = "m_lbUpdatedPN";
            m_lbUpdatedPN.Size = new Size(13, 13);
            m_lbUpdatedPN.TabIndex = 7;
            m_lbUpdatedPN.Text = "0";
            // 
            // m_lToBeDeleted
            // 
            m_lToBeDeleted.AutoSize = true;
            m_lToBeDeleted.Location = new Point(6, 124);
            m_lToBeDeleted.Name = "m_lToBeDeleted";
            m_lToBeDeleted.Size = new Size(79, 13);
            m_lToBeDeleted.TabIndex = 7;
            m_lToBeDeleted.Text = "To Be Deleted:";
            // 
            // m_lRejected
            // 
            m_lRejected.AutoSize = true;
            m_lRejected.Location = new Point(6, 107);
            m_lRejected.Name = "m_lRejected";
            m_lRejected.Size = new Size(53, 13);
            m_lRejected.TabIndex = 7;
            m_lRejected.Text = "Rejected:";
            // 
            // m_lUpdated
            // 
            m_lUpdated.AutoSize = true;
            m_lUpdated.Location = new Point(6, 90);
            m_lUpdated.Name = "m_lUpdated";
            m_lUpdated.Size = new Size(51, 13);
            m_lUpdated.TabIndex = 7;
            m_lUpdated.Text = "Updated:";
            // 
            // m_lbModifiedCase
            // 
            m_lbModifiedCase.AutoSize = true;
            m_lbModifiedCase.Location = new Point(213, 73);
            m_lbModifiedCase.Name = "m_lbModifiedCase";
            m_lbModifiedCase.Size = new Size(13, 13);
            m_lbModifiedCase.TabIndex = 8;
            m_lbModifiedCase.Text = "0";
            // 
            // m_lbToBeVerifiedCase
            // 
            m_lbToBeVerifiedCase.AutoSize = true;
            m_lbToBeVerifiedCase.Location = new Point(213, 56);
            m_lbToBeVerifiedCase.Name = "m_lbToBeVerifiedCase";
            m_lbToBeVerifiedCase.Size = new Size(13, 13);
            m_lbToBeVerifiedCase.TabIndex = 9;
            m_lbToBeVerifiedCase.Text = "0";
            // 
            // m_lbModifiedMPN
            // 
            m_lbModifiedMPN.AutoSize = true;
            m_lbModifiedMPN.Location = new Point(160, 73);
            m_lbModifiedMPN.Name = "m_lbModifiedMPN";
            m_lbModifiedMPN.Size = new Size(13, 13);
            m_lbModifiedMPN.TabIndex = 8;
            m_lbModifiedMPN.Text = "0";
            // 
            // m_lbToBeVerifiedMPN
            // 
            m_lbToBeVerifiedMPN.AutoSize = true;
            m_lbToBeVerifiedMPN.Location = new Point(160, 56);
            m_lbToBeVerifiedMPN.Name = "m_lbToBeVerifiedMPN";
            m_lbToBeVerifiedMPN.Size = new Size(13, 13);
            m_lbToBeVerifiedMPN.TabIndex = 9;
            m_lbToBeVerifiedMPN.Text = "0";
            // 
            // m_lbModifiedPN
            // 
            m_lbModifiedPN.AutoSize = true;
            m_lbModifiedPN.Location = new Point(107, 73);
            m_lbModifiedPN.Name = "m_lbModifiedPN";
            m_lbModifiedPN.Size = new Size(13, 13);
            m_lbModifiedPN.TabIndex = 8;
            m_lbModifiedPN.Text = "0";
            // 
            // m_lbToBeDeletedPNA
            // 
            m_lbToBeDeletedPNA.AutoSize = true;
            m_lbToBeDeletedPNA.Location = new Point(266, 124);
            m_lbToBeDeletedPNA.Name = "m_lbToBeDeletedPNA";
            m_lbToBeDeletedPNA.Size = new Size(13, 13);
            m_lbToBeDeletedPNA.TabIndex = 10;
            m_lbToBeDeletedPNA.Text = "0";
            // 
            // m_lbNewPNA
            // 
            m_lbNewPNA.AutoSize = true;
            m_lbNewPNA.Location = new Point(266, 39);
            m_lbNewPNA.Name = "m_lbNewPNA";
            m_lbNewPNA.Size = new Size(13, 13);
            m_lbNewPNA.TabIndex = 10;
            m_lbNewPNA.Text = "0";
            // 
            // m_lbNewCase
            // 
            m_lbNewCase.AutoSize = true;
            m_lbNewCase.Location = new Point(213, 39);
            m_lbNewCase.Name = "m_lbNewCase";
            m_lbNewCase.Size = new Size(13, 13);
            m_lbNewCase.TabIndex = 10;
            m_lbNewCase.Text = "0";
            // 
            // m_lbToBeVerifiedPN
            // 
            m_lbToBeVerifiedPN.AutoSize = true;
            m_lbToBeVerifiedPN.Location = new Point(107, 56);
            m_lbToBeVerifiedPN.Name = "m_lbToBeVerifiedPN";
            m_lbToBeVerifiedPN.Size = new Size(13, 13);
            m_lbToBeVerifiedPN.TabIndex = 9;
            m_lbToBeVerifiedPN.Text = "0";
            // 
            // m_lbNewMPN
            // 
            m_lbNewMPN.AutoSize = true;
            m_lbNewMPN.Location = new Point(160, 39);
            m_lbNewMPN.Name = "m_lbNewMPN";
            m_lbNewMPN.Size = new Size(13, 13);
            m_lbNewMPN.TabIndex = 10;
            m_lbNewMPN.Text = "0";
            // 
            // m_lModified
            // 
            m_lModified.AutoSize = true;
            m_lModified.Location = new Point(6, 73);
            m_lModified.Name = "m_lModified";
            m_lModified.Size = new Size(50, 13);
            m_lModified.TabIndex = 8;
            m_lModified.Text = "Modified:";
            // 
            // m_lbNewPN
            // 
            m_lbNewPN.AutoSize = true;
            m_lbNewPN.Location = new Point(107, 39);
            m_lbNewPN.Name = "m_lbNewPN";
            m_lbNewPN.Size = new Size(13, 13);
            m_lbNewPN.TabIndex = 10;
            m_lbNewPN.Text = "0";
            // 
            // m_lToBeVerified
            // 
            m_lToBeVerified.AutoSize = true;
            m_lToBeVerified.Location = new Point(6, 56);
            m_lToBeVerified.Name = "m_lToBeVerified";
            m_lToBeVerified.Size = new Size(77, 13);
            m_lToBeVerified.TabIndex = 9;
            m_lToBeVerified.Text = "To Be Verified:";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label20.Location = new Point(266, 14);
            label20.Name = "label20";
            label20.Size = new Size(77, 13);
            label20.TabIndex = 10;
            label20.Text = "Attachments";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new Point(213, 14);
            label6.Name = "label6";
            label6.Size = new Size(35, 13);
            label6.TabIndex = 10;
            label6.Text = "Case";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label3.Location = new Point(160, 14);
            label3.Name = "label3";
            label3.Size = new Size(34, 13);
            label3.TabIndex = 10;
            label3.Text = "MPN";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new Point(6, 0);
            label1.Name = "label1";
            label1.Size = new Size(77, 13);
            label1.TabIndex = 10;
            label1.Text = "User Status:";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label13.Location = new Point(107, 14);
            label13.Name = "label13";
            label13.Size = new Size(24, 13);
            label13.TabIndex = 10;
            label13.Text = "PN";
            // 
            // m_lNew
            // 
            m_lNew.AutoSize = true;
            m_lNew.Location = new Point(6, 39);
            m_lNew.Name = "m_lNew";
            m_lNew.Size = new Size(32, 13);
            m_lNew.TabIndex = 10;
            m_lNew.Text = "New:";
            // 
            // m_gbLibrarian
            // 
            m_gbLibrarian.Controls.Add(m_lblToBeDeletedCase);
            m_gbLibrarian.Controls.Add(m_lblToBeDeletedMPN);
            m_gbLibrarian.Controls.Add(m_lblUpdatedCase);
            m_gbLibrarian.Controls.Add(m_lblToBeDeletedPN);
            m_gbLibrarian.Controls.Add(m_lblUpdatedMPN);
            m_gbLibrarian.Controls.Add(m_lblUpdatedPN);
            m_gbLibrarian.Controls.Add(m_llToBeDeleted);
            m_gbLibrarian.Controls.Add(m_llUpdated);
            m_gbLibrarian.Controls.Add(m_lblVerifiedCase);
            m_gbLibrarian.Controls.Add(m_lblUpdatedPNA);
            m_gbLibrarian.Controls.Add(m_lblVerifiedPNA);
            m_gbLibrarian.Controls.Add(m_lblToBeVerifiedPNA);
            m_gbLibrarian.Controls.Add(m_lblToBeVerifiedCase);
            m_gbLibrarian.Controls.Add(m_lblVerifiedMPN);
            m_gbLibrarian.Controls.Add(m_lblToBeVerifiedMPN);
            m_gbLibrarian.Controls.Add(m_lblVerifiedPN);
            m_gbLibrarian.Controls.Add(m_lblToBeDeletedPNA);
            m_gbLibrarian.Controls.Add(m_lblToBeVerifiedPN);
            m_gbLibrarian.Controls.Add(m_llVerified);
            m_gbLibrarian.Controls.Add(m_llToBeVerified);
            m_gbLibrarian.Controls.Add(label36);
            m_gbLibrarian.Controls.Add(label37);
            m_gbLibrarian.Controls.Add(label38);
            m_gbLibrarian.Controls.Add(label39);
            m_gbLibrarian.Controls.Add(label2);
            m_gbLibrarian.Location = new Point(12, 169);
            m_gbLibrarian.Name = "m_gbLibrarian";
            m_gbLibrarian.Size = new Size(376, 121);
            m_gbLibrarian.TabIndex = 6;
            m_gbLibrarian.TabStop = false;
            m_gbLibrarian.Text = "Librarian status:";
            // 
            // m_lblToBeDeletedCase
            // 
            m_lblToBeDeletedCase.AutoSize = true;
            m_lblToBeDeletedCase.Location = new Point(212, 92);
            m_lblToBeDeletedCase.Name = "m_lblToBeDeletedCase";
            m_lblToBeDeletedCase.Size = new Size(13, 13);
            m_lblToBeDeletedCase.TabIndex = 7;
            m_lblToBeDeletedCase.Text = "0";
            // 
            // m_lblToBeDeletedMPN
            // 
            m_lblToBeDeletedMPN.AutoSize = true;
            m_lblToBeDeletedMPN.Location = new Point(159, 92);
            m_lblToBeDeletedMPN.Name = "m_lblToBeDeletedMPN";
            m_lblToBeDeletedMPN.Size = new Size(13, 13);
            m_lblToBeDeletedMPN.TabIndex = 7;
            m_lblToBeDeletedMPN.Text = "0";
            // 
            // m_lblUpdatedCase
            // 
            m_lblUpdatedCase.AutoSize = true;
            m_lblUpdatedCase.Location = new Point(212, 75);
            m_lblUpdatedCase.Name = "m_lblUpdatedCase";
            m_lblUpdatedCase.Size = new Size(13, 13);
            m_lblUpdatedCase.TabIndex = 7;
            m_lblUpdatedCase.Text = "0";
            // 
            // m_lblToBeDeletedPN
            // 
            m_lblToBeDeletedPN.AutoSize = true;
            m_lblToBeDeletedPN.Location = new Point(106, 92);
            m_lblToBeDeletedPN.Name = "m_lblToBeDeletedPN";
            m_lblToBeDeletedPN.Size = new Size(13, 13);
            m_lblToBeDeletedPN.TabIndex = 7;
            m_lblToBeDeletedPN.Text = "0";
            // 
            // m_lblUpdatedMPN
            // 
            m_lblUpdatedMPN.AutoSize = true;
            m_lblUpdatedMPN.Location = new Point(159, 75);
            m_lblUpdatedMPN.Name = "m_lblUpdatedMPN";
            m_lblUpdatedMPN.Size = new Size(13, 13);
            m_lblUpdatedMPN.TabIndex = 7;
            m_lblUpdatedMPN.Text = "0";
            // 
            // m_lblUpdatedPN
            // 
            m_lblUpdatedPN.AutoSize = true;
            m_lblUpdatedPN.Location = new Point(106, 75);
            m_lblUpdatedPN.Name = "m_lblUpdatedPN";
            m_lblUpdatedPN.Size = new Size(13, 13);
            m_lblUpdatedPN.TabIndex = 7;
            m_lblUpdatedPN.Text = "0";
            // 
            // m_llToBeDeleted
            // 
            m_llToBeDeleted.AutoSize = true;
            m_llToBeDeleted.Location = new Point(6, 92);
            m_llToBeDeleted.Name = "m_llToBeDeleted";
            m_llToBeDeleted.Size = new Size(79, 13);
            m_llToBeDeleted.TabIndex = 7;
            m_llToBeDeleted.Text = "To Be Deleted:";
            // 
            // m_llUpdated
            // 
            m_llUpdated.AutoSize = true;
            m_llUpdated.Location = new Point(6, 75);
            m_llUpdated.Name = "m_llUpdated";
            m_llUpdated.Size = new Size(51, 13);
            m_llUpdated.TabIndex = 7;
            m_llUpdated.Text = "Updated:";
            // 
            // m_lblVerifiedCase
            // 
            m_lblVerifiedCase.AutoSize = true;
            m_lblVerifiedCase.Location = new Point(212, 58);
            m_lblVerifiedCase.Name = "m_lblVerifiedCase";
            m_lblVerifiedCase.Size = new Size(13, 13);
            m_lblVerifiedCase.TabIndex = 8;
            m_lblVerifiedCase.Text = "0";
            // 
            // m_lblUpdatedPNA
            // 
            m_lblUpdatedPNA.AutoSize = true;
            m_lblUpdatedPNA.Location = new Point(265, 75);
            m_lblUpdatedPNA.Name = "m_lblUpdatedPNA";
            m_lblUpdatedPNA.Size = new Size(13, 13);
            m_lblUpdatedPNA.TabIndex = 9;
            m_lblUpdatedPNA.Text = "0";
            // 
            // m_lblVerifiedPNA
            // 
            m_lblVerifiedPNA.AutoSize = true;
            m_lblVerifiedPNA.Location = new Point(265, 58);
            m_lblVerifiedPNA.Name = "m_lblVerifiedPNA";
            m_lblVerifiedPNA.Size = new Size(13, 13);
            m_lblVerifiedPNA.TabIndex = 9;
            m_lblVerifiedPNA.Text = "0";
            // 
            // m_lblToBeVerifiedPNA
            // 
            m_lblToBeVerifiedPNA.AutoSize = true;
            m_lblToBeVerifiedPNA.Location = new Point(265, 41);
            m_lblToBeVerifiedPNA.Name = "m_lblToBeVerifiedPNA";
            m_lblToBeVerifiedPNA.Size = new Size(13, 13);
            m_lblToBeVerifiedPNA.TabIndex = 9;
            m_lblToBeVerifiedPNA.Text = "0";
            // 
            // m_lblToBeVerifiedCase
            // 
            m_lblToBeVerifiedCase.AutoSize = true;
            m_lblToBeVerifiedCase.Location = new Point(212, 41);
            m_lblToBeVerifiedCase.Name = "m_lblToBeVerifiedCase";
            m_lblToBeVerifiedCase.Size = new Size(13, 13);
            m_lblToBeVerifiedCase.TabIndex = 9;
            m_lblToBeVerifiedCase.Text = "0";
            // 
            // m_lblVerifiedMPN
            // 
            m_lblVerifiedMPN.AutoSize = true;
            m_lblVerifiedMPN.Location = new Point(159, 58);
            m_lblVerifiedMPN.Name = "m_lblVerifiedMPN";
            m_lblVerifiedMPN.Size = new Size(13, 13);
            m_lblVerifiedMPN.TabIndex = 8;
            m_lblVerifiedMPN.Text = "0";
            // 
            // m_lblToBeVerifiedMPN
            // 
            m_lblToBeVerifiedMPN.AutoSize = true;
            m_lblToBeVerifiedMPN.Location = new Point(159, 41);
            m_lblToBeVerifiedMPN.Name = "m_lblToBeVerifiedMPN";
            m_lblToBeVerifiedMPN.Size = new Size(13, 13);
            m_lblToBeVerifiedMPN.TabIndex = 9;
            m_lblToBeVerifiedMPN.Text = "0";
            // 
            // m_lblVerifiedPN
            // 
            m_lblVerifiedPN.AutoSize = true;
            m_lblVerifiedPN.Location = new Point(106, 58);
            m_lblVerifiedPN.Name = "m_lblVerifiedPN";
            m_lblVerifiedPN.Size = new Size(13, 13);
            m_lblVerifiedPN.TabIndex = 8;
            m_lblVerifiedPN.Text = "0";
            // 
            // m_lblToBeDeletedPNA
            // 
            m_lblToBeDeletedPNA.AutoSize = true;
            m_lblToBeDeletedPNA.Location = new Point(265, 92);
            m_lblToBeDeletedPNA.Name = "m_lblToBeDeletedPNA";
            m_lblToBeDeletedPNA.Size = new Size(13, 13);
            m_lblToBeDeletedPNA.TabIndex = 10;
            m_lblToBeDeletedPNA.Text = "0";
            // 
            // m_lblToBeVerifiedPN
            // 
            m_lblToBeVerifiedPN.AutoSize = true;
            m_lblToBeVerifiedPN.Location = new Point(106, 41);
            m_lblToBeVerifiedPN.Name = "m_lblToBeVerifiedPN";
            m_lblToBeVerifiedPN.Size = new Size(13, 13);
            m_lblToBeVerifiedPN.TabIndex = 9;
            m_lblToBeVerifiedPN.Text = "0";
            // 
            // m_llVerified
            // 
            m_llVerified.AutoSize = true;
            m_llVerified.Location = new Point(6, 58);
            m_llVerified.Name = "m_llVerified";
            m_llVerified.Size = new Size(45, 13);
            m_llVerified.TabIndex = 8;
            m_llVerified.Text = "Verified:";
            // 
            // m_llToBeVerified
            // 
            m_llToBeVerified.AutoSize = true;
            m_llToBeVerified.Location = new Point(6, 41);
            m_llToBeVerified.Name = "m_llToBeVerified";
            m_llToBeVerified.Size = new Size(77, 13);
            m_llToBeVerified.TabIndex = 9;
            m_llToBeVerified.Text = "To Be Verified:";
            // 
            // label36
            // 
            label36.AutoSize = true;
            label36.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label36.Location = new Point(265, 17);
            label36.Name = "label36";
            label36.Size = new Size(77, 13);
            label36.TabIndex = 10;
            label36.Text = "Attachments";
            // 
            // label37
            // 
            label37.AutoSize = true;
            label37.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label37.Location = new Point(212, 17);
            label37.Name = "label37";
            label37.Size = new Size(35, 13);
            label37.TabIndex = 10;
            label37.Text = "Case";
            // 
            // label38
            // 
            label38.AutoSize = true;
            label38.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label38.Location = new Point(159, 17);
            label38.Name = "label38";
            label38.Size = new Size(34, 13);
            label38.TabIndex = 10;
            label38.Text = "MPN";
            // 
            // label39
            // 
            label39.AutoSize = true;
            label39.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label39.Location = new Point(106, 17);
            label39.Name = "label39";
            label39.Size = new Size(24, 13);
            label39.TabIndex = 10;
            label39.Text = "PN";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label2.Location = new Point(6, 0);
            label2.Name = "label2";
            label2.Size = new Size(100, 13);
            label2.TabIndex = 10;
            label2.Text = "Librarian Status:";
            // 
            // m_btRefresh
            // 
            m_btRefresh.DialogResult = DialogResult.OK;
            m_btRefresh.Location = new Point(167, 300);
            m_btRefresh.Name = "m_btRefresh";
            m_btRefresh.Size = new Size(75, 23);
            m_btRefresh.TabIndex = 0;
            m_btRefresh.Text = "Refresh";
            m_btRefresh.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new Point(277, 305);
            label4.Name = "label4";
            label4.Size = new Size(110, 13);
            label4.TabIndex = 9;
            label4.Text = "TBD = To Be Deleted";
            // 
            // WorkflowNotify
            // 
            AcceptButton = m_btOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(400, 331);
            Controls.Add(m_gbLibrarian);
            Controls.Add(m_gbUser);
            Controls.Add(m_btRefresh);
            Controls.Add(m_btOk);
            Controls.Add(label4);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WorkflowNotify";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Workflow Notifications";
            m_gbUser.ResumeLayout(false);
            m_gbUser.PerformLayout();
            m_gbLibrarian.ResumeLayout(false);
            m_gbLibrarian.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
