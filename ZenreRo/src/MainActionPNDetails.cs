/*
 * Carries out the PN detail actions of the application. It attaches and detaches MPNs to a PN
 * through the workflow, lets a librarian approve or reject pending links, detaches or deletes all
 * MPNs of a PN in bulk, copies MPN datasheet paths to a case, and builds the buttons and list
 * handlers of the PNDetails form. The instance methods work through the MainForm kept in m_Main,
 * using its DVPELEC database connection, its RequestSimplifier queries and its MPN and PN tab
 * actions. The static builders return buttons whose lambdas read the form's current PN and MPN
 * when clicked and call back into the instance through x_main.m_ActPNDetails; they show a
 * WorkflowException in a message box. Most changes end with
 * UpdateMultiSourceStatusAndRefreshLists, so the main PN list and every open PNDetails and
 * MPNDetails form show the new state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tools;
using Tools.CustomMessage;

namespace ZenreRo
{
    /// <summary>
    /// The only instance state is the main form reference. The button lambdas built by the static
    /// methods reach an instance through x_main.m_ActPNDetails rather than capturing one
    /// themselves.
    /// </summary>
    public class MainActionPNDetails
    {
        /// <summary>
        /// Main form that provides the database connection (DVPELEC), the query helper
        /// (RequestSimplifier), the MPN and PN tab actions and the main PN tab that gets refreshed.
        /// It is set once in the constructor and never replaced.
        /// </summary>
        readonly MainForm m_Main;
        /// <summary>
        /// Position of the "Approve Attach" button in the bottom button area.
        /// InitListPNDetailsBottom assigns it as m_iIndex, and the MPN list selection handler uses
        /// it to index ButtonCreated, so both places depend on this single value.
        /// </summary>
        const int _APPROVE_ATTACH_INDEX = 14;
        /// <summary>
        /// Position of the "Reject Attach" button, used the same way as the approve index: as
        /// m_iIndex when the button is built and as the ButtonCreated index when the selection
        /// changes.
        /// </summary>
        const int _REJECT_ATTACH_INDEX = 15;
        public MainActionPNDetails(MainForm x_Main)
        {
            m_Main = x_Main;
        }

        /// <summary>
        /// Update the Multi-Source Status of the given PN (or all)
        /// Refresh the list in PNDetails forms and in MPNDetails forms
        /// </summary>
        /// <param name="x_PN">PN to update (null to update all PN)</param>
        public void UpdateMultiSourceStatusAndRefreshLists(string x_PN = null)
        {
            // Without Update access the method does nothing at all. The multi-source status is not
            // recomputed and no list or open form is refreshed.
            if (Global.UserAccess.Update)
            {
                // A null PN selects the update of every PN; any other value, including an empty
                // string, goes to the single-PN update.
                if (x_PN != null)
                    m_Main.RequestSimplifier.UpdateMultiSourceStatusPN(x_PN);
                else
                    m_Main.RequestSimplifier.UpdateMultiSourceStatusAll();
                // The main PN tab is refreshed once, whether one PN or all PNs were updated.
                m_Main.MTabPN.RefreshList();
                // Application.OpenForms is filtered only by type, so every open PNDetails form
                // reloads its data through InitData, not just the one showing x_PN.
                foreach (PNDetails l_PNDetailsForm in Application.OpenForms.OfType<PNDetails>())
                {
                    l_PNDetailsForm.InitData();
                }

                // Each open MPNDetails form refreshes its list as well, after the PNDetails forms.
                foreach (MPNDetails l_MPNDetailsDetails in Application.OpenForms.OfType<MPNDetails>())
                {
                    l_MPNDetailsDetails.RefreshList();
                }
            }
        }

        /// <summary>
        /// Attach new MPN manufacturer to the PartNumberAssembly
        /// </summary>
        /// <param name="x_strPartNumber">MPN Part Number selected</param>
        public void AttachNewMPN(string x_strPartNumber)
        {
            // The PN is checked before the add dialog opens, so an unknown or empty PN never leads
            // to a new MPN being created from this path; the user only gets the error at the end.
            if (m_Main.RequestSimplifier.PNExist(x_strPartNumber))
            {
                //add the quantity textbox to the AddInDataBase form
                Action<AddInDataBase> l_actAddInDataBase = x_a =>
                {
                    // The extra quantity box, prefilled with "1", is captured by the closing
                    // handler below, which reads its text only when the dialog closes.
                    TextBox l_TBQuantity = x_a.AddExtraTextBox("Quantity :", "1", 100);
                    // This handler runs after the AddInDataBase form closes, which is after
                    // AttachNewMPN has returned, so the caller's try/catch cannot see errors
                    // raised here; they are caught and shown inside the handler instead.
                    x_a.OnAfterClosing += () =>
                    {
                        // If the dialog closes without saving (HasBeenSentToDB false), nothing is
                        // created and nothing is attached.
                        if (x_a.HasBeenSentToDB)
                        {
                            //Update the multi source status of the MPN
                            m_Main.m_ActTabMPN.UpdateMFRPurchAndQualityStatus(x_a.LastAutoInsertedId);
                            // AttachMPN throws WorkflowException for an unknown PN or MPN, an
                            // existing link or a workflow refusal. With x_verbose false there is
                            // no confirmation and no quantity prompt, and an empty quantity box
                            // becomes "1" inside AttachMPN.
                            try
                            {
                                //attach the new MPN to the selected PN
                                AttachMPN(x_strPartNumber, x_a.GetValue("MfrPartNumber", "ID"), l_TBQuantity.Text, false);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(e.Message, "Attach New MPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    };
                };

                // The action above configures the AddInDataBase form that AddMPN shows; the
                // quantity box and the closing handler are added to that form.
                m_Main.m_ActTabMPN.AddMPN(null, l_actAddInDataBase, false);

            }
            else
                MessageBox.Show("Part Number '" + x_strPartNumber + "' not found" +
                                        "\nPlease select a Part Number or check if it exists", "Attach new MPN",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Attach one MPN to a PN
        /// </summary>
        /// <param name="x_PN">PN name</param>
        /// <param name="x_MPNID">MPN ID</param>
        /// <param name="x_quantity">Quantity</param>
        /// <param name="x_verbose">Request confirmation</param>
        /// <param name="x_refreshList">Refresh MPN list</param>
        /// <exception cref="ManageWorkflow.WorkflowException">MPN can't be attached</exception>
        /// <returns>True if the MPN was attached</returns>
        public bool AttachMPN(string x_PN, string x_MPNID, string x_quantity, bool x_verbose, bool x_refreshList = true)
        {
            ManageDataBase l_Db = m_Main.DVPELEC;
            int l_MPNIDValue;
            // A non-numeric or empty x_MPNID leaves l_MPNIDValue at 0. The parsed number, not the
            // raw text, goes into the condition: "42" gives "ID=42" and "abc" gives "ID=0".
            int.TryParse(x_MPNID, out l_MPNIDValue);
            // Joins MfrPartNumber to MfrName where MfrPartNumber."Manufacturer Name" equals
            // MfrName.ID, returning the MPN ID, its item number and the manufacturer's name. The
            // row count proves that the MPN exists; the three values are only used in the verbose
            // confirmation text.
            var l_dbRes = l_Db.SendRequest(MySQLRequestCreator.SelectInMultitable(new ParamsSqlList()
            {
                Tables = new[]
                {
                    new Table()
                    {
                        TableName = "MfrPartNumber",
                        Columns = new[] { new Column() { Field = "ID" }, new Column() { Field = "Mfr Item No" } }
                    },
                    new Table()
                    {
                        TableName = "MfrName",
                        Columns = new[] { new Column() { Field = "Manufacturer Name" } }
                    }
                },
                Associations = new[]
                {
                    new Association()
                    {
                        TableName1 = "MfrPartNumber", Field1 = "Manufacturer Name",
                        TableName2 = "MfrName", Field2 = "ID"
                    }
                },
                Conditions = new[]
                {
                    new Condition() { Table = "MfrPartNumber", Restriction = "ID=" + l_MPNIDValue }
                }
            }));

            // Fails when the MPN row is not found or the PN does not exist. The extra message
            // lines are added only for empty arguments, so a filled-in but unknown ID gets only
            // the first line.
            if (l_dbRes.Rows.Count == 0 || !m_Main.RequestSimplifier.PNExist(x_PN))
                throw new ManageWorkflow.WorkflowException("Please select a PN and a MPN\n" +
                            (string.IsNullOrEmpty(x_MPNID) ? "MPN not found\n" : "") +
                            (string.IsNullOrEmpty(x_PN) ? "PN not found" : ""));

            // Looks for a PartNumberAssembly row with this PN and this MPN ID (the two conditions
            // are joined by AND). Any such row counts as already attached, whatever its workflow
            // status.
            bool l_MPNalreadyAttached = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable(
                "PartNumberAssembly", new[] {"Mfr Part Number ID"},
                MySQLRequestCreator.CreateCondition("PartNumberAssembly", "Part Number", x_PN) + " AND " + 
                MySQLRequestCreator.CreateCondition("PartNumberAssembly", "Mfr Part Number ID", x_MPNID))).Rows.Count > 0;

            if (l_MPNalreadyAttached)
                throw new ManageWorkflow.WorkflowException(
                    "The MPN '" +
                    m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No") +
                    "' is already attached to this PN.\nRefresh the list if you don't see it");

            // Non-verbose callers supply the quantity directly; in verbose mode the user's answer
            // below replaces it.
            string l_quantity = x_quantity;

            // In verbose mode the user confirms first and then types a quantity. Cancel on the
            // confirmation returns false before anything is written; that is the only false
            // return, since every other failure throws.
            if (x_verbose)
            {
                if (MessageBox.Show(string.Format("Attach the MPN : ID={0}, MFR item ={1}, MFR={2}" + "\nTo the PN={3}",
                                        l_dbRes.Rows[0]["ID"],
                            l_dbRes.Rows[0]["Mfr Item No"],
                            l_dbRes.Rows[0]["Manufacturer Name"],
                            x_PN), "Attach MPN", MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question) == DialogResult.Cancel)
                   return false;

                // A null answer from the input box becomes "" here and then "1" at the next step;
                // the text is not checked for being numeric.
                l_quantity = InputMessage.Show("Enter a quantity", "1", "Attach MPN")?.ToString() ?? "";
            }

            // An empty quantity defaults to one: "" becomes "1", while "5" stays "5".
            l_quantity = string.IsNullOrEmpty(l_quantity) ? "1" : l_quantity;

            // The workflow layer creates the link; a false result is turned into an exception that
            // names the MPN's item number.
            if (!ManageWorkflow.AttachMPN(x_PN, x_MPNID, l_quantity))
                throw new ManageWorkflow.WorkflowException(
                    "Error during workflow attachment of MPN '" +
                    m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No") +
                    "'");

            // Bulk callers can pass false to skip the refresh; otherwise this PN's multi-source
            // status is recomputed and the open views are refreshed.
            if (x_refreshList)
                UpdateMultiSourceStatusAndRefreshLists(x_PN);

            return true;
        }
        /// <summary>
        /// Librarian decision on a pending MPN-PN link. A link with workflow status New is a
        /// pending attachment, and any other non-Approved status is a pending detachment. The
        /// decision either keeps the link as Approved or removes its PartNumberAssembly row, with
        /// an optional follow-up change to the MPN when it would be left without a PN. Every
        /// refusal is shown in a message box and returns without changes, whereas AttachMPN and
        /// DetachMPN throw.
        /// </summary>
        public void ApproveRejectAttachmentDetachment(string x_PN, string x_MPNID, bool x_approve)
        {
            // Used in every message box title, giving for example "Approve MPN
            // attachment/detachment".
            string l_approveReject = x_approve ? "Approve" : "Reject";

            // Both items must exist. As in AttachMPN, the detail lines of the message only reflect
            // empty arguments.
            if (!m_Main.RequestSimplifier.PNExist(x_PN) || !m_Main.RequestSimplifier.MPNExists(x_MPNID))
            {
                MessageBox.Show("Please select a PN and a MPN\n" + (string.IsNullOrEmpty(x_MPNID) ? "MPN not found\n" : "") +
                                            (string.IsNullOrEmpty(x_PN) ? "PN not found" : ""), l_approveReject + " MPN attachment/detachment", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // ManageWorkflow checks the PN's own workflow status and the user's role; the message
            // lists the conditions expected.
            if (!ManageWorkflow.IsApproveRejectAttachmentDetachmentAllowed(x_PN))
            {
                MessageBox.Show("Impossible to change attachment or detachment status from current PN workflow status (Librarian only and PN must be " +
                     "'Updated', 'To Be Verified', 'To Be Deleted', 'Verified' or 'Approved')", l_approveReject + " MPN attachment/detachment", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string l_MfrItemNo = m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No");
            // Status of the link itself (type MPNPN, keyed by the PN and the MPN ID). It decides
            // below whether this is an attachment or a detachment.
            ManageWorkflow.WorkflowStatus l_workflowStatusMPNPN = ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.MPNPN, x_PN, x_MPNID);

            // An Approved link has no pending change to decide on; the MPN list selection handler
            // also disables both buttons in this case.
            if (l_workflowStatusMPNPN == ManageWorkflow.WorkflowStatus.Approved)
            {
                MessageBox.Show("Impossible to change attachment or detachment status : MPN [" + l_MfrItemNo +
                    "] is already 'Approved' as attached to PN [" + x_PN + "]", l_approveReject + " MPN attachment/detachment", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Status of the MPN record alone, which must be one of the four statuses under which a
            // link decision is allowed.
            ManageWorkflow.WorkflowStatus l_workflowStatusMPN = ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.MPN, x_MPNID);

            if (l_workflowStatusMPN != ManageWorkflow.WorkflowStatus.ToBeVerified && 
                l_workflowStatusMPN != ManageWorkflow.WorkflowStatus.Approved &&
                l_workflowStatusMPN != ManageWorkflow.WorkflowStatus.Verified &&
                l_workflowStatusMPN != ManageWorkflow.WorkflowStatus.ToBeDeleted)
            {
                MessageBox.Show(" MPN [" + l_MfrItemNo +
                        "] must be 'To Be Verified', 'Approved', Verified' or 'To Be Deleted' before the attachment or detachment can be set " +
                            "'Approved' or 'Deleted'", l_approveReject + " MPN attachment/detachment", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // l_approve is not a copy of x_approve: it is true when the link row will be removed
            // and false when the link will be kept as Approved. Approve on New gives "approve
            // attachment" and keeps the link; approve on any other status gives "approve
            // detachment" and removes it. Reject on New gives "reject attachment" and removes it;
            // reject on any other status gives "reject detachment" and keeps the link.
            string l_action;
            bool l_approve;
            if (x_approve)
            {
                l_action = l_workflowStatusMPNPN == ManageWorkflow.WorkflowStatus.New ? "approve attachment" : "approve detachment";
                l_approve = l_workflowStatusMPNPN != ManageWorkflow.WorkflowStatus.New;
            }
            else
            {
                l_action = l_workflowStatusMPNPN == ManageWorkflow.WorkflowStatus.New ? "reject attachment" : "reject detachment";
                l_approve = l_workflowStatusMPNPN == ManageWorkflow.WorkflowStatus.New;
            }

            // Set only in the removal branch, when the MPN is to be deleted after its last link is
            // gone.
            bool l_alsodelete = false;
            // When the link is kept and the MPN is Verified, Yes moves the MPN to ToBeVerified
            // before the link is approved, No leaves the MPN unchanged and Cancel stops. For other
            // MPN statuses a plain OK/Cancel confirmation is shown.
            if (!l_approve)
            {
                DialogResult l_res;
                if (l_workflowStatusMPN == ManageWorkflow.WorkflowStatus.Verified)
                {
                    l_res = MessageBox.Show("Do you want to set the MPN [" + l_MfrItemNo + "] as 'Verified'" +
                        " before to " + l_action + " to PN [" + x_PN + "] ?", l_approveReject + " MPN attachment/detachment", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // The MPN status change is written at once on Yes, before the link status
                    // changes further down.
                    if (l_res == DialogResult.Yes)
                        ManageWorkflow.ChangeStatus(ManageWorkflow.Type.MPN, x_MPNID, ManageWorkflow.WorkflowStatus.ToBeVerified,
                            "Set MPN [" + l_MfrItemNo + "] from " + l_action + " of PN [" + x_PN + "] by Lib");
                }
                else
                    l_res = MessageBox.Show("Do you want to " + l_action + " of MPN [" + l_MfrItemNo + "] to PN [" + x_PN + "] ?", l_approveReject + " MPN attachment/detachment",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                // Cancel on either prompt returns here. The MPN status only changes on Yes, so
                // nothing has been written at this point.
                if (l_res == DialogResult.Cancel)
                    return;
            }
            else
            {
                DialogResult l_res;
                // Number of PNs the MPN is linked to, this PN included; 1 means that removing this
                // link leaves the MPN without any PN.
                int l_nbPNs = m_Main.RequestSimplifier.GetNbPNsFromMPN(x_MPNID);
                if (l_nbPNs == 1)
                {
                    // If the MPN is already ToBeDeleted or Verified, Yes only records the request
                    // to delete; DeleteMPN runs after the link row is gone.
                    if (l_workflowStatusMPN == ManageWorkflow.WorkflowStatus.ToBeDeleted || l_workflowStatusMPN == ManageWorkflow.WorkflowStatus.Verified)
                    {
                        l_res = MessageBox.Show("MPN [" + l_MfrItemNo + "] will not be attached anymore. Do you want to delete it after to " + l_action + " to PN [" + x_PN + "] ?", l_approveReject + " MPN attachment/detachment", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        l_alsodelete = l_res == DialogResult.Yes;
                    }
                    else
                    {
                        // For other MPN statuses, Yes sets the MPN to ToBeDeleted at once, before
                        // the link row is removed.
                        l_res = MessageBox.Show("MPN [" + l_MfrItemNo + "] will not be attached anymore. Do you want to set it as " +
                            "'To Be Deleted' after to " + l_action + " to PN [" + x_PN + "] ?", l_approveReject + " MPN attachment/detachment", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (l_res == DialogResult.Yes)
                            ManageWorkflow.ChangeStatus(ManageWorkflow.Type.MPN, x_MPNID, ManageWorkflow.WorkflowStatus.ToBeDeleted,
                            "Set MPN [" + l_MfrItemNo + "] from " + l_action + " of PN [" + x_PN + "] by Lib");
                    }
                }
                else
                {
                    // For any other PN count (more than one, or zero) no follow-up on the MPN is
                    // offered, only an OK/Cancel confirmation.
                    l_res = MessageBox.Show("Do you want to " + l_action + " of MPN [" + l_MfrItemNo + "] to PN [" + x_PN + "] ?", l_approveReject + " MPN attachment/detachment",
                       MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                }

                // Cancel exits before the link is touched; none of the YesNoCancel prompts above
                // writes anything on Cancel.
                if (l_res == DialogResult.Cancel)
                    return;
            }

            // Label for the log text: "Attach" for a pending attachment (New) and "Detach"
            // otherwise, giving texts such as "Reject Detach MPN [X]".
            string l_attachDetach = l_workflowStatusMPNPN == ManageWorkflow.WorkflowStatus.New ? "Attach" : "Detach";

            // A kept link is set to Approved through the workflow; the log text records which
            // decision led there.
            if (!l_approve)
                ManageWorkflow.ChangePNAssemblyStatus(x_PN, x_MPNID, ManageWorkflow.WorkflowStatus.Approved, (x_approve ? "Approve" : "Reject") + " " + l_attachDetach + " MPN [" + l_MfrItemNo + "]");
            else
            {
                // Removing the link first writes a workflow log entry with status Deleted, then
                // deletes the PartNumberAssembly row that matches both the PN and the MPN ID.
                ManageWorkflow.LogAppendMPN(ManageWorkflow.Type.MPNPN, x_PN, ManageWorkflow.WorkflowStatus.Deleted,
                    (x_approve ? "Approve " : "Reject") + " " + l_attachDetach + " MPN [" + l_MfrItemNo + "]", x_MPNID);
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTableRowFromCond("PartNumberAssembly", 
                    MySQLRequestCreator.CreateCondition("PartNumberAssembly",
                        new []{"Part Number=" + x_PN,
                                    "Mfr Part Number ID=" + x_MPNID})));
            }

            // The delete is attempted only after the link row is gone. A failure is shown as
            // information, and the link removal is not undone.
            if (l_alsodelete)
            {
                try
                {
                    m_Main.m_ActTabMPN.DeleteMPN(x_MPNID, false, false);
                }
                catch (Exception e)
                {
                    MessageBox.Show("MPN '" + l_MfrItemNo + "' has been detached but error during Delete: " + e.Message, l_approveReject + " MPN attachment/detachment", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // Recomputes the multi-source status of this PN and refreshes the open lists, so the
            // decided link shows its new state.
            UpdateMultiSourceStatusAndRefreshLists(x_PN);
        }

        /// <summary>
        /// Detach one MPN from a PN (no matter the workflow status)
        /// Option to also to delete the MPN (no more attached)
        /// </summary>
        /// <param name="x_PN">PN name</param>
        /// <param name="x_MPNID">MPN ID</param>
        /// <param name="x_verbose">Request confirmation</param>
        /// <param name="x_refreshList">Refresh MPN list</param>
        /// <param name="x_deleteAlso">True to delete the MPN detached also</param>
        /// <exception cref="ManageWorkflow.WorkflowException">MPN can't be detached</exception>
        /// <returns>Status of the detachment</returns>
        public ManageWorkflow.ActionStatus DetachMPN(string x_PN, string x_MPNID, bool x_verbose, bool x_refreshList = true, bool x_deleteAlso = false)
        {
            // Unlike ApproveRejectAttachmentDetachment, this method throws its failures, so the
            // caller (a button lambda or TryDetachAllMPN) can report or count them.
            if (!m_Main.RequestSimplifier.PNExist(x_PN) || !m_Main.RequestSimplifier.MPNExists(x_MPNID))
                throw new ManageWorkflow.WorkflowException("Please select a PN and a MPN\n" +
                    (string.IsNullOrEmpty(x_MPNID) ? "MPN not found\n" : "") +
                    (string.IsNullOrEmpty(x_PN) ? "PN not found" : ""));

            // Only Denied stops the method here; any other ActionStatus lets the detachment go on,
            // and ManageWorkflow.DetachMPN decides later whether the link is removed or only
            // marked.
            if (ManageWorkflow.IsAttachDetachAllowed(x_PN) == ManageWorkflow.ActionStatus.Denied)
                throw new ManageWorkflow.WorkflowException("Impossible to Detach the MPN from the current PN workflow status");

            // Counted before detaching, so the count includes this PN; 1 means the MPN will be
            // left with no PN.
            int l_nbPNs = m_Main.RequestSimplifier.GetNbPNsFromMPN(x_MPNID);
            string l_MfrItemNo = m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No");
            // Only the verbose prompts can set this flag. With x_verbose false the x_deleteAlso
            // argument has no effect and the MPN is never deleted here.
            bool l_alsoDelete = false;
            if (x_verbose)
            {
                var l_workflowStatusMPNPN = ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.MPNPN, x_PN, x_MPNID);
                // The wording anticipates the workflow outcome: a New link, or a ToBeDeleted link
                // handled by a librarian, is detached directly, while any other link is only set
                // to 'To Be Detached'.
                var l_detachString =
                     l_workflowStatusMPNPN == ManageWorkflow.WorkflowStatus.New ||
                    (l_workflowStatusMPNPN == ManageWorkflow.WorkflowStatus.ToBeDeleted && Global.UserAccess.Librarian)
                        ? "Detach" : "Set to 'To Be Detached'";

                // The MPN stays attached to other PNs, so deletion cannot be offered. The user can
                // only confirm the detach, and l_alsoDelete stays false.
                if (l_nbPNs > 1)
                {
                    if (x_deleteAlso)
                    {
                        if (MessageBox.Show(string.Format("Impossible to delete the MPN [{0}]: it is already attached to {1} PNs" +
                            "\nAll other PNs must be detached before deleting this MPN.", l_MfrItemNo, l_nbPNs) +
                            "\n Do you wan to only " + l_detachString + " this MPN ?",
                            "Detach and Delete MPN", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                            return ManageWorkflow.ActionStatus.Denied;
                    }
                    else
                    {
                        if (MessageBox.Show(l_detachString + " the MPN '" + l_MfrItemNo +
                            "' attached to the PN " + x_PN + "?", "Detach MPN", MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question) == DialogResult.Cancel)
                            return ManageWorkflow.ActionStatus.Denied;
                    }
                }
                else
                {
                    DialogResult l_res;
                    // Direct detach. With x_deleteAlso, OK is turned into Yes so the switch below
                    // requests the delete. Without it the user chooses delete (Yes), detach only
                    // (No) or cancel.
                    if (l_workflowStatusMPNPN == ManageWorkflow.WorkflowStatus.New || 
                        (l_workflowStatusMPNPN == ManageWorkflow.WorkflowStatus.ToBeDeleted && Global.UserAccess.Librarian))
                    {
                        if (x_deleteAlso)
                        {
                            l_res = MessageBox.Show("Detach and Delete the MPN '" + l_MfrItemNo +
                                "' attached to the PN " + x_PN + "?", "Detach and Delete MPN", MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Question);
                            if (l_res == DialogResult.OK)
                                l_res = DialogResult.Yes;
                        }
                        else
                            l_res = MessageBox.Show("This MPN '" + l_MfrItemNo +
                            "' will not be attached to any PN.\nDo you want to delete also this MPN(Yes), detach it only (No), or cancel?",
                            "Detach MPN", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    }
                    else
                    {
                        // The link will only be marked, so no delete can follow. Both prompts are
                        // OK/Cancel, and OK leads to a detach request without a delete.
                        if (x_deleteAlso)
                            l_res = MessageBox.Show("Impossible to delete the MPN [" + l_MfrItemNo +
                               "] attached to the PN " + x_PN + ". Detach must be approved by librarian first." +
                               "\nDo you want to only set to 'To Be Detached' this MPN ?\"", "Detach and Delete MPN",
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                        else
                            l_res = MessageBox.Show("Set to 'To Be Detached' the MPN '" + l_MfrItemNo +
                                "' attached to the PN " + x_PN + "?", "Detach MPN", MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Question);
                    }   

                    // Maps every prompt result: Yes means detach and delete, OK or No means detach
                    // only, and anything else (Cancel) returns Denied with nothing changed.
                    switch (l_res)
                    {
                        case DialogResult.Yes:
                            l_alsoDelete = true;
                            break;
                        case DialogResult.OK:
                        case DialogResult.No:
                            l_alsoDelete = false;
                            break;
                        default:
                            return ManageWorkflow.ActionStatus.Denied;
                    }
                }
            }

            // The workflow produces the result: Done when the link is removed,
            // AskSupplementaryAction when it is only marked (as the messages below treat it), and
            // Denied on failure, which becomes an exception.
            var l_res_detach = ManageWorkflow.DetachMPN(x_PN, x_MPNID);
            if (l_res_detach == ManageWorkflow.ActionStatus.Denied)
                throw new ManageWorkflow.WorkflowException("Error during workflow detachment of MPN '" + l_MfrItemNo +
                                                           "'");

            // Stays Denied unless DeleteMPN returns normally; its value only decides whether the
            // message further down appears.
            ManageWorkflow.ActionStatus l_resDelete = ManageWorkflow.ActionStatus.Denied;

            if (l_alsoDelete)
            {
                // A delete follows only a real detach. When the link was only marked, the MPN is
                // still attached, and the user is told that the delete must wait for approval.
                if (l_res_detach == ManageWorkflow.ActionStatus.Done)
                {
                    try
                    {
                        // An exception here is reported but does not undo the detach that has
                        // already been done.
                        l_resDelete = m_Main.m_ActTabMPN.DeleteMPN(x_MPNID, false, false);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("MPN '" + l_MfrItemNo + "' has been detached but error during Delete: " + e.Message, "Delete MPN", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // AskSupplementaryAction from DeleteMPN means the MPN was set to 'To Be
                    // Deleted' instead of being removed.
                    if (l_resDelete == ManageWorkflow.ActionStatus.AskSupplementaryAction)
                        MessageBox.Show("MPN '" + l_MfrItemNo + "' has been detached but MPN has been set to 'To Be Deleted' and must be approved before it can be really deleted", "Delete MPN", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    MessageBox.Show("Delete is impossible since MPN '" + l_MfrItemNo + "' attachment has been set to 'T oBe Deleted' and must be approved before MPN can be really deleted or set to 'To Be Deleted'", "Delete MPN", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Bulk callers pass false and refresh once after their loop.
            if (x_refreshList)
                UpdateMultiSourceStatusAndRefreshLists(x_PN);

            // Returns the detach result, not the delete result, so TryDetachAllMPN counts links
            // from it rather than deletions.
            return l_res_detach;
        }

        /// <summary>
        /// Detaches each eligible MPN listed in x_tb_pna from x_PN without confirming each detach,
        /// then offers to delete or mark every MPN left without a PN, and finally shows a summary.
        /// x_tb_pna must hold the MPN ID as an int in its first column, as the PartNumberAssembly
        /// query of DetachAllMPN and DeleteAllMPN provides. Failures are counted per MPN rather
        /// than thrown.
        /// </summary>
        public void TryDetachAllMPN(string x_PN, bool x_verboseDelete, bool x_ApprovedtoBeDetachedAlso, string x_titleMsgBox,DataTable x_tb_pna)
        {
            // Detach counters: [0] actually detached, [1] only set to 'To Be Detached', [2] failed
            // with an exception.
            int[] l_nbMPNs = new int[] { 0, 0, 0 };
            // Delete counters among the detached MPNs: [0] deleted, [1] set to 'To Be Deleted'.
            int[] l_nbMPNsDelete = new int[] { 0, 0 };
            // Becomes true once any DeleteMPN call returns without an exception. It selects the
            // longer summary messages that include the delete counts.
            bool l_PNDetached = false;
            for (int i = 0; i < x_tb_pna.Rows.Count; i++)
            {
                // The cast throws if the first column is not an int. It sits outside the try
                // below, so such an exception ends the whole loop.
                string l_MPNID = ((int)x_tb_pna.Rows[i][0]).ToString();
                var l_workflowStatus = ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.MPNPN, x_PN, l_MPNID);
                // Eligible links are New ones, ToBeDeleted ones for librarians, and Approved ones
                // only when x_ApprovedtoBeDetachedAlso is set. Every other link is skipped and
                // counted nowhere.
                if (l_workflowStatus == ManageWorkflow.WorkflowStatus.New ||
                   (l_workflowStatus == ManageWorkflow.WorkflowStatus.ToBeDeleted && Global.UserAccess.Librarian) ||
                   (l_workflowStatus == ManageWorkflow.WorkflowStatus.Approved && x_ApprovedtoBeDetachedAlso))
                {
                    try
                    {
                        // Called without prompts and without a refresh; the single refresh after
                        // the loop covers every MPN.
                        var l_resDetachMPN = DetachMPN(x_PN, l_MPNID,false, false);
                        if (l_resDetachMPN == ManageWorkflow.ActionStatus.Done)
                        {
                            l_nbMPNs[0]++;
                            //Try to delete the MPN if it is no more attached to any PN and the workflow allows it
                            int nbPN = m_Main.RequestSimplifier.GetNbPNsFromMPN(l_MPNID);
                            // IsDeleteAllowed returns Done when the MPN can be removed outright
                            // and another non-Denied status when it can only be marked; Denied
                            // means no delete is offered.
                            var l_delWorkflow = ManageWorkflow.IsDeleteAllowed(ManageWorkflow.Type.MPN, l_MPNID);
                            // Only an MPN that is now linked to no PN at all is offered for
                            // deletion.
                            if (nbPN == 0 && l_delWorkflow != ManageWorkflow.ActionStatus.Denied)
                            {
                                bool l_Delete = true;
                                // With x_verboseDelete the user answers Yes or No for each such
                                // MPN; without it the MPN is deleted or marked without asking.
                                if (x_verboseDelete)
                                {
                                    string l_MPN = m_Main.RequestSimplifier.DataMfrPartNumber(l_MPNID, "Mfr Item No");
                                    l_Delete = MessageBox.Show("MPN [" + l_MPN +
                                    "] is no more attached to any PN. Do you also want to " + (l_delWorkflow == ManageWorkflow.ActionStatus.Done ? "delete" : "set to 'To Be Deleted'") + " it ?",
                                    x_titleMsgBox, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
                                }

                                if (l_Delete)
                                {
                                    var l_resdelete = ManageWorkflow.ActionStatus.Denied;
                                    try
                                    {
                                        l_resdelete = m_Main.m_ActTabMPN.DeleteMPN(l_MPNID, false, false);
                                        l_PNDetached = true;
                                    }
                                    catch { }
                                    // Denied and any other result are left uncounted.
                                    switch (l_resdelete)
                                    {
                                        case ManageWorkflow.ActionStatus.Done:
                                            l_nbMPNsDelete[0]++;
                                            break;

                                        case ManageWorkflow.ActionStatus.AskSupplementaryAction:
                                            l_nbMPNsDelete[1]++;
                                            break;
                                    }
                                }
                            }
                        }
                        else if (l_resDetachMPN == ManageWorkflow.ActionStatus.AskSupplementaryAction)
                            l_nbMPNs[1]++;
                    }
                    catch
                    {
                        l_nbMPNs[2]++;
                    }
                }
            }

            // One refresh for the whole batch, after every row has been handled.
            UpdateMultiSourceStatusAndRefreshLists(x_PN);

            // Compares the actual detaches with all listed rows, skipped rows included. For
            // example, with 5 rows where 3 New links are detached and 2 Approved links are skipped
            // (flag off), 3 ≠ 5, so the message reads "3 MPN(s) have been detached and 0 ... out
            // of 5".
            if (l_nbMPNs[0] != x_tb_pna.Rows.Count)
            {
                // When a delete was attempted, the message also gives the delete counts out of the
                // l_nbMPNs[0] detached MPNs.
                if (l_PNDetached)
                {
                    // The variant with an error count is chosen only when at least one row failed
                    // with an exception.
                    if (l_nbMPNs[2] == 0)
                        MessageBox.Show(string.Format("{0} MPN(s) have been detached and {1} MPN(s) have been set to 'To Be Detached' out of {2} MPN(s) attached to the PN '{3}'." +
                                                "{4} MPN(s) have been deleted and {5} MPN(s) have been set to 'To Be Deleted' out of {6} MPN(s) detached of the PN '{7}'",
                        l_nbMPNs[0], l_nbMPNs[1], x_tb_pna.Rows.Count, x_PN,
                        l_nbMPNsDelete[0], l_nbMPNsDelete[1], l_nbMPNs[0], x_PN),
                        x_titleMsgBox, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(string.Format("{0} MPN(s) have been detached, {1} MPN(s) have been set to 'To Be Detached' and {2} MPNs have NOT been detached (error) out of {3} MPN(s) attached to the PN '{4}'" +
                        "{5} MPN(s) have been deleted and {6} MPN(s) have been set to 'To Be Deleted' out of {7} MPN(s) detached of the PN '{8}'",
                        l_nbMPNs[0], l_nbMPNs[1], l_nbMPNs[2], x_tb_pna.Rows.Count, x_PN,
                        l_nbMPNsDelete[0], l_nbMPNsDelete[1], l_nbMPNs[0], x_PN),
                        x_titleMsgBox, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Without any delete attempt only the detach counts are shown; the second
                    // variant adds the number of failures from l_nbMPNs[2].
                    if (l_nbMPNs[2] == 0)
                        MessageBox.Show(string.Format("{0} MPN(s) have been detached and {1} MPN(s) have been set to 'To Be Detached' out of {2} MPN(s) attached to the PN '{3}'",
                         l_nbMPNs[0], l_nbMPNs[1], x_tb_pna.Rows.Count, x_PN),
                        x_titleMsgBox, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(string.Format("{0} MPN(s) have been detached, {1} MPN(s) have been set to 'To Be Detached' and {2} MPNs have NOT been detached (error) out of {3} MPN(s) attached to the PN '{4}'",
                        l_nbMPNs[0], l_nbMPNs[1], l_nbMPNs[2], x_tb_pna.Rows.Count, x_PN),
                        x_titleMsgBox, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                // When every row was detached, a message appears only if a delete was attempted;
                // otherwise the method ends without a summary.
                if (l_PNDetached)
                    MessageBox.Show(string.Format("All MPN(s) have been detached, {0} MPN(s) have been deleted and {1} MPN(s) have been set to 'To Be Deleted' out of {2} MPN(s) detached of the PN '{3}'",
                        l_nbMPNsDelete[0], l_nbMPNsDelete[1], x_tb_pna.Rows.Count, x_PN),
                    x_titleMsgBox, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Detach all MPN of a PN
        /// </summary>
        /// <param name="x_PN">PN name</param>
        /// <exception cref="ManageWorkflow.WorkflowException">No MPN attached to the PN</exception>
        public void DetachAllMPN(string x_PN)
        {
            // Reads every link of the PN. The MPN ID comes first because TryDetachAllMPN reads
            // column 0 as an int, and WorkflowStatus feeds the split below.
            var l_tb_pna = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PartNumberAssembly",
                new[] { "Mfr Part Number ID",
                    "WorkflowStatus" },
                MySQLRequestCreator.CreateCondition("PartNumberAssembly", "Part Number", x_PN)));

            // Thrown to the calling button, which shows the message.
            if (l_tb_pna.Rows.Count == 0)
                throw new ManageWorkflow.WorkflowException("No MPN attached for PN '" + x_PN + "'");

            // DataTable.Select keeps the rows whose WorkflowStatus equals the numeric value of the
            // Approved enum member, written as a quoted string; l_dt_NBreject therefore holds the
            // Approved links.
            var l_dt_NBreject = l_tb_pna.Select(string.Format("WorkflowStatus = '{0}'", (int)ManageWorkflow.WorkflowStatus.Approved));

            bool l_detachApprovedAlso = false;
            // When Approved links exist the user decides whether to include them; as the prompt
            // says, the workflow only sets them to 'To Be Detached'.
            if (l_dt_NBreject.Length != 0)
            {
                // Mixed case: Yes includes the Approved links, No handles only the others, and
                // Cancel stops. The count shown as 'New' is the total minus the Approved links, so
                // links with other statuses are counted in it.
                if (l_dt_NBreject.Length != l_tb_pna.Rows.Count)
                {
                    var l_res = MessageBox.Show(
                        string.Format("Do you also want to set to 'To Be Detached' the {0} 'Approved' MPN attachment(s) (YES)", l_dt_NBreject.Length) +
                        string.Format(" or only detach the {0} 'New' MPN attachment(s) (NO) for the PN '{1}' ?", 
                            (l_tb_pna.Rows.Count - l_dt_NBreject.Length), x_PN), "Detach All MPN(s)", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (l_res == DialogResult.Cancel)
                        return;
                    l_detachApprovedAlso = l_res == DialogResult.Yes;
                }
                else
                {
                    // When every link is Approved, the only choice is to include them all or to
                    // stop.
                    if (MessageBox.Show(
                   string.Format("All {0} 'Approved' MPN attachment(s) will be set to 'To Be Detached' for the PN '{1}'. Do you want to continue ?", l_dt_NBreject.Length, x_PN), "Detach All MPN(s)",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        return;

                    l_detachApprovedAlso = true;
                }
            }
            else
            {
                // Without Approved links a single confirmation covers all rows.
                if (MessageBox.Show(
                 string.Format("Do you want to detach the {0} 'New' MPN attachment(s) for the PN '{1}' ?", l_tb_pna.Rows.Count, x_PN), "Detach All MPN(s)",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    return;
            }
            // Delete prompts are enabled (x_verboseDelete true), so each MPN left without a PN is
            // still offered for deletion on its own.
            TryDetachAllMPN(x_PN, true, l_detachApprovedAlso, "Detach All MPN(s)", l_tb_pna);

        }
        /// <summary>
        /// Detach all the MPN of a PN and delete the MPN the workflow allows
        /// </summary>
        /// <param name="x_PN">PN name</param>
        /// <exception cref="ManageWorkflow.WorkflowException">No MPN attached to the PN</exception>
        public void DeleteAllMPN(string x_PN)
        {
            // Same link query and same three-way split as DetachAllMPN; only the prompt texts
            // differ.
            var l_tb_pna = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PartNumberAssembly",
                new[] { "Mfr Part Number ID",
                    "WorkflowStatus" },
                MySQLRequestCreator.CreateCondition("PartNumberAssembly", "Part Number", x_PN)));

            if (l_tb_pna.Rows.Count == 0)
                throw new ManageWorkflow.WorkflowException("No MPN attached for PN '" + x_PN + "'");

            var l_dt_NBreject = l_tb_pna.Select(string.Format("WorkflowStatus = '{0}'", (int)ManageWorkflow.WorkflowStatus.Approved));

            bool l_detachApprovedAlso = false;
            if (l_dt_NBreject.Length != 0)
            {
                if (l_dt_NBreject.Length != l_tb_pna.Rows.Count)
                {
                    // The Yes/No/Cancel result maps to the same flag as in DetachAllMPN: Yes
                    // includes the Approved links, No leaves them out.
                    var l_res = MessageBox.Show(
                        string.Format("{0} 'Approved' attachment can't be deleted and must be set to 'To Be Detached' first. ", l_dt_NBreject.Length) +
                        string.Format("Do you want to set them as 'To Be Detached' (YES)"+
                        "\nor\n only detach & try to delete or set 'To Be Deleted' the {0} 'New' MPN attachment(s) (NO)"+
                        "\n for the PN '{1}' ?", (l_tb_pna.Rows.Count - l_dt_NBreject.Length), x_PN),
                        "Detach and Delete all MPN(s)", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (l_res == DialogResult.Cancel)
                        return;
                    l_detachApprovedAlso = l_res == DialogResult.Yes;
                }
                else
                {
                    if (MessageBox.Show(
                   string.Format("Impossible to delete any MPN(s) but All {0} 'Approved' MPN attachment(s) can be set to 'To Be Detached' for the PN '{1}'. Do you want to continue ?", l_dt_NBreject.Length, x_PN), "Detach and Delete all MPN(s)",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        return;

                    l_detachApprovedAlso = true;
                }
            }
            else
            {
                if (MessageBox.Show(
                 string.Format("Do you want to detach and delete {0} 'New' MPN(s) for the PN '{1}' ?", l_tb_pna.Rows.Count, x_PN), "Detach and Delete all MPN(s)",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    return;
            }
            // Called with exactly the arguments of DetachAllMPN, title included. The deletion
            // itself comes from TryDetachAllMPN's Yes/No prompt for each MPN left without a PN.
            TryDetachAllMPN(x_PN, true, l_detachApprovedAlso, "Detach All MPN(s)", l_tb_pna);
        }

        /// <summary>
        /// Mbox message if MPN or PN fields are empty returns  false
        /// </summary>
        /// <param name="x_strMPNID">MPNID</param>
        /// <param name="x_strPN">PN</param>
        /// <returns>True if both values are set</returns>
        public static bool CheckMPNPNnotNull(string x_strMPNID, string x_strPN)
        {
            // Shows a single warning that names each empty value and returns false. For example,
            // an MPN of "" and a PN of "R10" produce a message with only "MPN not found". A null
            // value counts as empty, just like "".
            bool l_valid = true;
            if (string.IsNullOrEmpty(x_strMPNID) || string.IsNullOrEmpty(x_strPN))
            {
                l_valid = false;
                MessageBox.Show("Please select a PN and a MPN\n" + (x_strMPNID == "" || x_strMPNID == null ? "MPN not found\n" : "") +
                    (x_strPN == "" || x_strPN == null ? "PN not found\n" : ""), "Wrong value", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return l_valid;
        }
        /// <summary>
        /// Copy the MPN datasheet to the Case datasheet
        /// Open a list of datasheets if multiple
        /// </summary>
        /// <param name="x_strMPNId">MPN ID</param>
        /// <param name="x_strCase">Case name</param>
        public void CopyDataSheet(string x_strMPNId, string x_strCase)
        {
            string[] l_Pdf;
            List<string> l_PdfToChoose = new List<string>();
            // Both the MPN ID and the case name must exist in their tables; otherwise only the
            // error at the end is shown.
            if (m_Main.RequestSimplifier.FieldValueExists("MfrPartNumber", "ID", x_strMPNId) &&
                m_Main.RequestSimplifier.FieldValueExists("Case", "Case", x_strCase))
            {
                // Datasheet paths stored for the MPN, in their stored order.
                l_Pdf = m_Main.RequestSimplifier.DataSheetMPN(x_strMPNId);
                // Only files that exist on disk are offered, and each keeps its original number.
                // With the paths [missing, b.pdf], the list holds only "PDF2 (b.pdf)", which later
                // updates the column PDF2.
                for (int i = 0; i < l_Pdf.Length; i++)
                {
                    if (File.Exists(l_Pdf[i]))
                    {
                        l_PdfToChoose.Add(string.Format("PDF{0} ({1})", i + 1, l_Pdf[i]));
                    }
                }
                if (l_PdfToChoose.Count > 0)
                {
                    // Returns the checked labels, or null when the user cancels, in which case
                    // nothing is written.
                    l_Pdf = CheckListMessage.Show("Copy DataSheet", "Please select the PDF you want to copy in the case" +
                        "\nThe PDF1 is corresponding to the PDF1 in the case", l_PdfToChoose.ToArray(), true);
                    if (l_Pdf != null)
                    {
                        string[] l_listUpd = new string[l_Pdf.Length];
                        for (int i = 0; i < l_Pdf.Length; i++)
                        {
                            // Turns a label like "PDF2 (path)" into "PDF2=path", and renames PDF1
                            // to the column PDF. The path is everything between the first "(" and
                            // the closing ")" of the label.
                            int l_idx = l_Pdf[i].IndexOf('(');
                            // Worked trace for "PDF2 (C:\d\x.pdf)", which is 17 characters long:
                            // l_idx = 5, Substring(0, 5).Trim() gives "PDF2", and Substring(6, 17
                            // - 5 - 2 = 10) gives "C:\d\x.pdf", so the entry becomes
                            // "PDF2=C:\d\x.pdf".
                            l_listUpd[i] = l_Pdf[i].Substring(0, l_idx).Trim().Replace("PDF1", "PDF") + "=" + l_Pdf[i].Substring(l_idx + 1, l_Pdf[i].Length - l_idx - 2).Trim();
                        }
                        // Nothing is sent when the user checked no entry.
                        if (l_listUpd.Length > 0)
                        {
                            // All selected columns are written in one UPDATE of the matching Case
                            // row, with write access.
                            m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("Case", l_listUpd,
                                MySQLRequestCreator.CreateCondition("Case", "Case", x_strCase)), ManageDataBase.Access.Write);
                        }
                    }
                }
                else
                {
                    // Shown when none of the stored paths exists on disk.
                    MessageBox.Show("No DataSheet found\nCheck if the path is correct", "Copy DataSheet", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show("Data not found in the database(MPN or case or both)\nPlease select a row", "Copy DataSheet", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Button area for the PN Stock
        /// </summary>
        /// <param name="x_form">Form PNDetails</param>
        /// <param name="x_main">Form MainForm</param>
        /// <returns>A List of button to be added to the ButtonArea</returns>
		public static List<GUI.Params.STParamsButton> InitListPNDetailsStock(PNDetails x_form, MainForm x_main)
        {
            // The lambda reads x_form.PNSelected when clicked, so the button follows the form's
            // current selection rather than the PN at build time.
            var l_List = new List<GUI.Params.STParamsButton>();
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { x_main.m_ActTabPN.ViewStockPn(x_form.PNSelected, null); },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "Stock...",
                m_strToolTipText = "Open the stock details",
                m_icon = Properties.Resources.Stock
            });
            return l_List;
        }
        /// <summary>
        /// Button area for the tools (view, modify, associated PCBA, view case, mate with, clipboard, excel, workflow, history)
        /// </summary>
        /// <param name="x_form">Form PNDetails</param>
        /// <param name="x_main">Form MainForm</param>
        /// <returns>A List of button to be added to the ButtonArea</returns>
		public static List<GUI.Params.STParamsButton> InitListPNDetailsTools(PNDetails x_form, MainForm x_main)
        {
            // Builds the entries with indices 0 to 9 in order; every lambda reads PNSelected and
            // the PN's fields at click time.
            var l_List = new List<GUI.Params.STParamsButton>();
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { x_main.m_ActTabPN.ViewPartNumber(x_form.PNSelected, null); },
                m_bEnable = true,
                m_iIndex = 0,
                m_relWidth = -10,
                m_strBtnText = "View PN",
                m_strToolTipText = "View the PN properties",
                m_icon = Properties.Resources.ViewDoc
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { x_main.m_ActTabPN.ModifyPN(x_form.PNSelected); },
                m_bEnable = true,
                m_iIndex = 1,
                m_relWidth = -10,
                m_strBtnText = "Modify PN (C+DClic)",
                m_strToolTipText = "Modify the selected PN in the PN list",
                m_icon = Properties.Resources.EditDoc
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { x_main.m_ActTabPN.SearchPNinPCBA(x_form.PNSelected, null); },
                m_bEnable = true,
                m_iIndex = 2,
                m_relWidth = -10,
                m_strBtnText = "Associated PCBAs",
                m_strToolTipText = "Search all PCBAs containing the selected PN",
                m_icon = Properties.Resources.Find
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { x_main.m_ActTabCase.ViewCase(x_main.RequestSimplifier.DataPartNumber(x_form.PNSelected, "Case"), null); },
                m_bEnable = true,
                m_iIndex = 3,
                m_relWidth = -10,
                m_strBtnText = "View Case (DClic)",
                m_strToolTipText = "View the Case of the selected PN in the PN list",
                m_icon = Properties.Resources.ViewCase
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { x_main.m_ActTabPN.DoMatesDetails(x_form.PNSelected, null); },
                m_bEnable = true,
                m_iIndex = 4,
                m_relWidth = -10,
                m_strBtnText = "Mates With...",
                m_strToolTipText = "Show the list of 'mates with' PN of the selected PN in the PN list",
                m_icon = Properties.Resources.Plug
            });
            // Copies the PN name itself; the next two buttons copy fields read from the database.
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { Utils.SafeClipboard(x_form.PNSelected); },
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "Clipboard PN",
                m_strToolTipText = "Copy the selected PN Name to the clipboard",
                m_icon = Properties.Resources.Clipboard
            });

            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { Utils.SafeClipboard(x_main.RequestSimplifier.DataPartNumber(x_form.PNSelected, "Short Description")); },
                m_bEnable = true,
                m_iIndex = 6,
                m_strBtnText = "Clipboard Short Desc.",
                m_strToolTipText = "Copy the selected PN Short Description to the clipboard",
                m_icon = Properties.Resources.Clipboard
            });

            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { Utils.SafeClipboard(x_main.RequestSimplifier.DataPartNumber(x_form.PNSelected, "Case")); },
                m_bEnable = true,
                m_iIndex = 7,
                m_strBtnText = "Clipboard Case",
                m_strToolTipText = "Copy the selected PN Case to the clipboard",
                m_icon = Properties.Resources.Clipboard
            });

            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    // The PN workflow form opens only while an MPN row is selected (CurrentMPN not
                    // empty). The new form is stored in the main form's FormWorkflowValidate.
                    if (x_form.CurrentMPN != "")
                    {
                        x_main.FormWorkflowValidate = new WorkflowValidate(x_main, x_main.DVPELEC, ManageWorkflow.Type.PN, x_form.PNSelected, null, WorkflowValidate.FilteringMode.TypeAndItem, false);
                    }
                },
                m_bEnable = true,
                m_iIndex = 8,
                m_relWidth = -40,
                m_strBtnText = "Workflow",
                m_strToolTipText = "Open the workflow form for selected PN",
                m_icon = ZenreRo.Properties.Resources.Workflow
            });

            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    // Current workflow key values of the PN. WorkflowLogFilterIndex maps each key
                    // to a filter field index, and each key's value becomes the initial text of
                    // that field in the log viewer.
                    var l_keyValues = ManageWorkflow.GetCurrentConditions(ManageWorkflow.Type.PN, x_form.PNSelected);
                    var l_filter = new Dictionary<int, string>();
                    foreach (var kValue in ManageWorkflow.WorkflowLogFilterIndex)
                    {
                        l_filter.Add(kValue.Value, l_keyValues[(int) kValue.Key]);
                    }

                    var l_tableViewer = new GUI.TableViewer(
                        x_ConnectedDatabase: x_main.DVPELEC,
                        x_filterParams: ManageWorkflow.FilterParams,
                        x_sqlListParams: ManageWorkflow.SqlListParams,
                        x_ActionSqlList: null,
                        x_fieldInitialization: l_filter,
                        x_title: "PN Workflow Log",
                        x_clipboardData: null,
                        x_colorAction: WorkflowValidate.TableViewerColorAction,
                        x_sqlListNavParam: null,
                        x_getFieldsDictionary: null);

                    // The prefilled filter fields are made read-only, so the viewer stays limited
                    // to this PN's log entries.
                    foreach (var kValue in ManageWorkflow.WorkflowLogFilterIndex)
                    {
                        l_tableViewer.Filter.SetReadOnly(kValue.Value);
                    }

                },
                m_bEnable = true,
                m_iIndex = 9,
                m_relWidth = -40,
                m_strBtnText = "Workflow",
                m_strToolTipText = "Open the Workflow History File for the selected PN",
                m_icon = ZenreRo.Properties.Resources.Log
            });
            return l_List;
        }
        /// <summary>
        /// Button area for the tools for software (allegro, capture)
        /// </summary>
        /// <param name="x_form">Form PNDetails</param>
        /// <param name="x_main">Form MainForm</param>
        /// <returns>A List of button to be added to the ButtonArea</returns>
		public static List<GUI.Params.STParamsButton> InitListPNDetailsSoftwareTools(PNDetails x_form, MainForm x_main)
        {
            // Uses the indices 2, 3, 6 and 7; the two hidden entries fill 2 and 6.
            var l_List = new List<GUI.Params.STParamsButton>();
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_bEnable = true,
                m_iIndex = 2,
                m_strBtnText = "Hidden button",
                m_bHide = true
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { Utils.OpenFileWithApp(x_main.RequestSimplifier.DataCase(x_form.CurrentCase, "Path"), x_main.Params.Applications.CadenceInstallDir + x_main.Params.Applications.AllegroViewer); },
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "Allegro...",
                m_strToolTipText = "Open the Allegro Footprint",
                m_icon = Properties.Resources.Allegro
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_bEnable = true,
                m_iIndex = 6,
                m_strBtnText = "Hidden button",
                m_bHide = true
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    // The "Schematic part" value is split at its last backslash into library and
                    // symbol: "C:\lib\caps\C0402" gives the library "C:\lib\caps.olb" and the
                    // symbol "C0402". For a value without a backslash, LastIndexOf returns -1 and
                    // Remove throws.
                    string l_strSchPart = x_main.RequestSimplifier.DataPartNumber(x_form.PNSelected, "Schematic part");
                    int l_value = l_strSchPart.LastIndexOf("\\");
                    Utils.OpenCaptureSymbol(l_strSchPart.Remove(l_value) + ".olb", l_strSchPart.Substring(l_value + 1),
                        x_main.Params.Applications.CadenceInstallDir + x_main.Params.Applications.Capture,
                        x_main.Params.Applications.TempPath);
                },
                m_bEnable = true,
                m_iIndex = 7,
                m_strBtnText = "Capture",
                m_strToolTipText = "Open the Capture Symbol",
                m_icon = Properties.Resources.Capture
            });
            return l_List;
        }
        /// <summary>
        /// Button area for the MPN tools (attach detach delete, modify, view, copy, datasheet, clipboard, workflow, history, approve/reject attachment detachment)
        /// </summary>
        /// <param name="x_form">Form PNDetails</param>
        /// <param name="x_main">Form MainForm</param>
        /// <param name="x_sqlList">Current SqlList of the MPN</param>
        /// <returns>A List of button to be added to the ButtonArea</returns>
		public static List<GUI.Params.STParamsButton> InitListPNDetailsBottom(GUI.SqlList x_sqlList, PNDetails x_form, MainForm x_main)
        {
            // Builds the indices 0 to 17 in order, with 9 hidden; 14 and 15 come from the
            // constants that the selection handler also uses.
            var l_List = new List<GUI.Params.STParamsButton>();
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    // Both attach buttons check the PN's workflow first; Denied shows an error
                    // instead of attaching.
                    var l_status = ManageWorkflow.IsAttachDetachAllowed(x_form.PNSelected);
                    if (l_status != ManageWorkflow.ActionStatus.Denied)
                    {
                        // The MPN to attach is the one selected in the main window's MPN tab, not
                        // in this form. That tab is brought forward, and focus then returns to
                        // this form before the verbose prompts.
                        x_main.SetTabFocus("m_tabMPN");
                        x_form.Focus();
                        try
                        {
                            // With an empty quantity and verbose true, the user is asked for a
                            // quantity anyway, and an empty answer becomes "1".
                            x_main.m_ActPNDetails.AttachMPN(x_form.PNSelected, x_main.MTabMPN.GetSelectedValue("ID"), "", true);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Attach MPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                        MessageBox.Show("Impossible to Attach a MPN from the current PN workflow status", "Attach MPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    },
                m_bEnable = true,
                m_iIndex = 0,
                m_relWidth = -20,
                m_strBtnText = "Attach MPN",
                m_strToolTipText = "Attach the selected MPN (INDEX form) to the selected PN",
                m_icon = Properties.Resources.Attach
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    var l_status = ManageWorkflow.IsAttachDetachAllowed(x_form.PNSelected);
                    if (l_status != ManageWorkflow.ActionStatus.Denied)
                    {
                        try
                        {
                            // Errors raised after the add dialog closes are handled inside
                            // AttachNewMPN, not in this catch.
                            x_main.m_ActPNDetails.AttachNewMPN(x_form.PNSelected);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Attach New MPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                        MessageBox.Show("Impossible to Attach a new MPN from the current PN workflow status", "Attach New MPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        },
                m_bEnable = true,
                m_iIndex = 1,
                m_relWidth = -20,
                m_strBtnText = "Attach New MPN",
                m_strToolTipText = "Attach a new MPN to the selected PN",
                m_icon = Properties.Resources.AttachNew
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    try
                    {
                        // Verbose detach with refresh. The MPN is deleted only if the user picks
                        // Yes in the single-PN prompt.
                        x_main.m_ActPNDetails.DetachMPN(x_form.PNSelected, x_form.CurrentMPN, true);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Detach MPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                },
                m_bEnable = true,
                m_iIndex = 2,
                m_relWidth = -30,
                m_strBtnText = "Detach MPN",
                m_strToolTipText = "Delete the MPN attachment of the selected PN (MPN is not deleted)",
                m_icon = Properties.Resources.AttachRemove
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    try
                    {
                        // Passing x_deleteAlso only changes the prompts; the delete still needs
                        // the user's OK and a real detach.
                        x_main.m_ActPNDetails.DetachMPN(x_form.PNSelected, x_form.CurrentMPN, true, true, true);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Detach and Delete MPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                },
                m_bEnable = true,
                m_iIndex = 3,
                m_relWidth = -30,
                m_strBtnText = "Delete MPN",
                m_strToolTipText = "Delete the MPN attachment of the selected PN and Delete the MPN",
                m_icon = Properties.Resources.Remove
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    try
                    {
                        // The exceptions caught here include "No MPN attached" from DetachAllMPN.
                        x_main.m_ActPNDetails.DetachAllMPN(x_form.PNSelected);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Detach all MPNs", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                },
                m_bEnable = true,
                m_iIndex = 4,
                m_relWidth = -20,
                m_strBtnText = "Detach all MPNs",
                m_strToolTipText = "Delete all the MPN attachments of the selected PN (MPNs are not deleted)",
                m_icon = Properties.Resources.AttachRemoveAll
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    try
                    {
                        x_main.m_ActPNDetails.DeleteAllMPN(x_form.PNSelected);
                    }
                    catch (Exception e)
                    {
                        // Appends " (Delete not done)" to the exception text.
                        MessageBox.Show(e.Message + " (Delete not done)" , "Detach and delete all MPNs", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                },
                m_bEnable = true,
                m_iIndex = 5,
                m_relWidth = -20,
                m_strBtnText = "Delete all MPNs",
                m_strToolTipText = "Delete all the MPN and their attachments to the selected PN",
                m_icon = Properties.Resources.RemoveAll
            });

            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    // Checks that both selections are set and warns when one is empty before
                    // opening the editor.
                    if (CheckMPNPNnotNull(x_form.CurrentMPN, x_form.PNSelected))
                        x_main.m_ActTabMPN.ModifyMPN(x_form.CurrentMPN, x_form.PNSelected);
                },
                m_bEnable = true,
                m_iIndex = 6,
                m_strBtnText = "Modify MPN (C+DClic)",
                m_strToolTipText = "Modify the selected MPN in the MPN list",
                m_icon = Properties.Resources.EditDoc
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    // The same check guards the view; x_sqlList is passed along with the MPN and
                    // PN.
                    if (CheckMPNPNnotNull(x_form.CurrentMPN, x_form.PNSelected))
                        x_main.m_ActTabMPN.ViewMPN(x_form.CurrentMPN, x_sqlList, x_form.PNSelected);
                },
                m_bEnable = true,
                m_iIndex = 7,
                m_strBtnText = "View MPN",
                m_strToolTipText = "View the selected MPN in the MPN list",
                m_icon = Properties.Resources.ViewDoc
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    // CurrentMPN is compared only with "", so a null value passes this check.
                    if (x_form.CurrentMPN != "")
                    {
                        x_main.m_ActTabMPN.CopyMPN(x_form.CurrentMPN);
                    }
                },
                m_bEnable = true,
                m_iIndex = 8,
                m_relWidth = -30,
                m_strBtnText = "Copy MPN",
                m_strToolTipText = "Copy the selected MPN into a new one",
                m_icon = Properties.Resources.Copy
            });
            // Hidden entry that holds index 9.
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_bEnable = true,
                m_iIndex = 9,
                m_relWidth = -30,
                m_strBtnText = "Hidden button",
                m_bHide = true
            });

            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    if (x_form.CurrentMPN != "")
                    {
                        // Opens every datasheet path of the MPN, as double-clicking the MPN list
                        // does.
                        Utils.OpenFile(x_main.RequestSimplifier.DataSheetMPN(x_form.CurrentMPN));
                    }
                },
                m_bEnable = true,
                m_iIndex = 10,
                m_relWidth = 5,
                m_strBtnText = "DataSheet MPN (DClic)",
                m_strToolTipText = "Show the DataSheet(s) of the selected MPN",
                m_icon = Properties.Resources.Pdf
            });

            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    if (x_form.CurrentMPN != "")
                    {
                        Utils.OpenFile(x_main.RequestSimplifier.DataSheetFolderMPN(x_form.CurrentMPN));
                    }
                },
                m_bEnable = true,
                m_iIndex = 11,
                m_relWidth = 5,
                m_strBtnText = "DataSheet MPN Folder",
                m_strToolTipText = "Show the DataSheet(s) Folder of the selected MPN",
                m_icon = Properties.Resources.Folder
            });

            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { Utils.SafeClipboard(x_form.CurrentMfrItemNo); },
                m_bEnable = true,
                m_iIndex = 12,
                m_strBtnText = "Clipboard MPN",
                m_strToolTipText = "Copy the selected MPN to the clipboard",
                m_icon = Properties.Resources.Clipboard
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    if (x_form.CurrentMPN != "")
                    {
                        // Uses the form's current case as the target of the copy.
                        x_main.m_ActPNDetails.CopyDataSheet(x_form.CurrentMPN, x_form.CurrentCase);
                    }
                },
                m_bEnable = true,
                m_iIndex = 13,
                m_strBtnText = "Copy DataSheet to Case",
                m_strToolTipText = "Copy the MPN datasheet to the Case datasheet"
            });

            // Enabled at build time for librarians only; the MPN list selection handler
            // re-evaluates this for each selected link.
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { x_main.m_ActPNDetails.ApproveRejectAttachmentDetachment(x_form.PNSelected, x_form.CurrentMPN, true); },
                m_bEnable = Global.UserAccess.Librarian,
                m_iIndex = _APPROVE_ATTACH_INDEX,
                m_relWidth = -20,
                m_strBtnText = "Approve Attach",
                m_strToolTipText = "Approve the MPN attachment or detachment",
                m_icon = Properties.Resources.WorkflowApproved
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () => { x_main.m_ActPNDetails.ApproveRejectAttachmentDetachment(x_form.PNSelected, x_form.CurrentMPN, false); },
                m_bEnable = Global.UserAccess.Librarian,
                m_iIndex = _REJECT_ATTACH_INDEX,
                m_relWidth = -20,
                m_strBtnText = "Reject Attach",
                m_strToolTipText = "Reject the MPN attachment or detachment",
                m_icon = Properties.Resources.WorkflowRejected
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    if (x_form.CurrentMPN != "")
                    {
                        // The MPN workflow form gets a navigation parameter over x_sqlList keyed
                        // by "ID".
                        x_main.FormWorkflowValidate = new WorkflowValidate(x_main, x_main.DVPELEC, ManageWorkflow.Type.MPN, x_form.CurrentMPN, new GUI.NavigationButtons.SqlNavigationListParam(x_sqlList, "ID"), WorkflowValidate.FilteringMode.TypeAndItem, false);
                    }
                },
                m_bEnable = true,
                m_iIndex = 16,
                m_relWidth = -30,
                m_strBtnText = "Workflow",
                m_strToolTipText = "Open the workflow form for the selected MPN",
                m_icon = ZenreRo.Properties.Resources.Workflow
            });
            l_List.Add(new GUI.Params.STParamsButton()
            {
                m_ActButton = () =>
                {
                    // Same filter setup as the PN log viewer, keyed on the selected MPN.
                    var l_keyValues = ManageWorkflow.GetCurrentConditions(ManageWorkflow.Type.MPN,x_form.CurrentMPN);
                    var l_filter = new Dictionary<int, string>();
                    foreach (var kValue in ManageWorkflow.WorkflowLogFilterIndex)
                    {
                        l_filter.Add(kValue.Value, l_keyValues[(int)kValue.Key]);
                    }

                    Func<GUI.SqlList, Dictionary<int, string>> l_actFieldsProvider;

                    // Builds the MPN-type workflow log field dictionary from whichever SqlList the
                    // viewer passes in.
                    l_actFieldsProvider = x_a => WorkflowValidate.GetWorkflowLogFieldsDictionary(ManageWorkflow.Type.MPN, x_a);

                    var l_tableViewer = new GUI.TableViewer(
                        x_ConnectedDatabase: x_main.DVPELEC,
                        x_filterParams: ManageWorkflow.FilterParams,
                        x_sqlListParams: ManageWorkflow.SqlListParams,
                        x_ActionSqlList: null,
                        x_fieldInitialization: l_filter,
                        x_title: "MPN Workflow Log",
                        x_clipboardData: null,
                        x_colorAction: WorkflowValidate.TableViewerColorAction,
                        x_sqlListNavParam: new GUI.NavigationButtons.SqlNavigationListParam(x_sqlList, "ID"),
                        x_getFieldsDictionary: l_actFieldsProvider); 

                    foreach (var kValue in ManageWorkflow.WorkflowLogFilterIndex)
                    {
                        l_tableViewer.Filter.SetReadOnly(kValue.Value);
                    }

                },
                m_bEnable = true,
                m_iIndex = 17,
                m_relWidth = -30,
                m_strBtnText = "Workflow",
                m_strToolTipText = "Open the Workflow History File for the selected MPN",
                m_icon = ZenreRo.Properties.Resources.Log
            });
            return l_List;
        }
        /// <summary>
        /// Action SQlList for the MPN list
        /// </summary>
        /// <param name="x_form">Form PNDetails</param>
        /// <param name="x_main">Form MainForm</param>
        /// <returns>An action SqlList</returns>
        public static Tools.ActionSQlList InitActionSqlListPNDetailsMPN(PNDetails x_form, MainForm x_main)
        {
            // Double-click opens the datasheets, Ctrl plus double-click edits the MPN, and a
            // change of selection updates the approve and reject buttons.
            return new Tools.ActionSQlList()
            {
                m_ActDClickSqlList = () =>
                {
                    // No empty check here, unlike the datasheet button.
                    Utils.OpenFile(x_main.RequestSimplifier.DataSheetMPN(x_form.CurrentMPN));
                },
                m_ActDClickControlSqlList = () =>
                {
                    if (CheckMPNPNnotNull(x_form.CurrentMPN, x_form.PNSelected))
                        x_main.m_ActTabMPN.ModifyMPN(x_form.CurrentMPN, x_form.PNSelected);
                },
                m_ActSelectedIndexChanged = () =>
                {
                    // Runs only when both a PN and an MPN are selected; the x_form?. access also
                    // handles a null form.
                    if (!(string.IsNullOrEmpty(x_form?.PNSelected) || string.IsNullOrEmpty(x_form?.CurrentMPN)))
                    {
                        var l_wStatus = ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.MPNPN, x_form.PNSelected, x_form.CurrentMPN);
                        // Enabled only for librarians and only while the link is not Approved,
                        // matching the refusal in ApproveRejectAttachmentDetachment.
                        x_form.BtnAreaBottom.ButtonCreated[_APPROVE_ATTACH_INDEX].Enabled = l_wStatus != ManageWorkflow.WorkflowStatus.Approved && Global.UserAccess.Librarian;
                        x_form.BtnAreaBottom.ButtonCreated[_REJECT_ATTACH_INDEX].Enabled = l_wStatus != ManageWorkflow.WorkflowStatus.Approved && Global.UserAccess.Librarian;

                        // A New link gives the labels "Approve Attach" and "Reject Attach"; any
                        // other status gives "Detach", the same split
                        // ApproveRejectAttachmentDetachment uses.
                        string l_UserAction = l_wStatus == ManageWorkflow.WorkflowStatus.New? "Attach" : "Detach";
                        x_form.BtnAreaBottom.ButtonCreated[_APPROVE_ATTACH_INDEX].Text = "Approve " + l_UserAction;
                        x_form.BtnAreaBottom.ButtonCreated[_REJECT_ATTACH_INDEX].Text = "Reject " + l_UserAction;

                    }
                }
            };
        }
        /// <summary>
        /// Action SQlList for the PN list
        /// </summary>
        /// <param name="x_form">Form PNDetails</param>
        /// <param name="x_main">Form MainForm</param>
        /// <returns>An action SqlList</returns>
        public static Tools.ActionSQlList InitActionSqlListPNDetailsPN(PNDetails x_form, MainForm x_main)
        {
            // Ctrl plus double-click edits the PN and a double-click opens its case, the same
            // actions as the Modify PN and View Case buttons.
            return new Tools.ActionSQlList()
            {
                m_ActDClickControlSqlList = () =>
                {
                    x_main.m_ActTabPN.ModifyPN(x_form.PNSelected);
                },
                m_ActDClickSqlList = () =>
                {
                    x_main.m_ActTabCase.ViewCase(x_main.RequestSimplifier.DataPartNumber(x_form.PNSelected, "Case"), null);
                }
            };
        }
    }
}
