/*
 * Carries out the actions of the manufacturer part number (MPN) tab for the MainForm it is built
 * with. These actions are adding, modifying, viewing, copying and deleting MPN rows, adding
 * manufacturer names, and building the tab's buttons and double-click actions. Add, modify, view
 * and copy all go through AddMPN, which builds an AddInDataBase form from Params.InsertMPN and
 * stores it in m_Main.FormAdd. Callers then adjust that same form right after the call, so FormAdd
 * is shared state and the order of calls matters. After a form that sent data closes, the
 * summarised purchasing and quality status is recomputed and open lists are refreshed. Deletion
 * reports refusals by throwing WorkflowException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Tools;
using ZenreRo;
using GUI;
using GUI.Params;
using Tools.CustomMessage;

namespace ZenreRo
{
    public class MainActionTabMPN
    {
        /// <summary>
        /// Owner form; every database request, parameter block and shared form (FormAdd,
        /// FormMPNDetails) is reached through it.
        /// </summary>
        private readonly MainForm    m_Main          = null;
        public MainActionTabMPN(MainForm x_Main)
        {
            m_Main = x_Main;
        }

        //For ManufacturerComponent

        internal void AddMPN(GUI.NavigationButtons.SqlNavigationListParam x_sqlListNavParam, Action<AddInDataBase> x_addComponents = null, bool x_updatePurchAndQualStatus = true)
        {
            // Passed to the AddInDataBase constructor below: it adds three datasheet path fields
            // starting in DefaultDatasheetPath and a button that creates a manufacturer name, then
            // lets the caller append its own fields through x_addComponents.
            Action<AddInDataBase> l_InitForm = (x_a) =>
            {
                x_a.AddPath("PDF", false, m_Main.Params.Applications.DefaultDatasheetPath, false, false);
                x_a.AddPath("PDF2", false, m_Main.Params.Applications.DefaultDatasheetPath, false, false);
                x_a.AddPath("PDF3", false, m_Main.Params.Applications.DefaultDatasheetPath, false, false);
                x_a.AddButton("MfrName", "Manufacturer Name", "New Mfr Name", () => {
                    string l_mfrnew = AddMfrName();
                    // AddMfrName also returns the typed name when that name already existed and no
                    // insert was made, so in that case the existing entry is selected.
                    if (l_mfrnew != null && l_mfrnew != "")
                    {
                        x_a.RefreshList("MfrName", "Manufacturer Name");
                        x_a.SetValue("MfrName", "Manufacturer Name", l_mfrnew, false);
                        x_a.DataChanged = true;
                    }
                });

                //Add extra forms
                x_addComponents?.Invoke(x_a);
            };

            // Replaces whatever FormAdd held; ModifyViewMPN and CopyMPN rely on FormAdd being this
            // new form as soon as AddMPN returns.
            m_Main.FormAdd = new AddInDataBase(m_Main.DVPELEC, m_Main.Params.InsertMPN, x_sqlListNavParam, l_InitForm);

            m_Main.FormAdd.OnAfterClosing += () =>
            {
                // Acts only when the form actually wrote to the database and the user has update
                // rights; closing without sending changes nothing.
                if (m_Main.FormAdd.HasBeenSentToDB && Global.UserAccess.Update)
                {
                    string l_MPNID = m_Main.FormAdd.GetValue("MfrPartNumber", "ID");
                    // Only an MPN still in MPN_New with no current workflow user goes through
                    // ChangeStatus, so saving an MPN that is further along its workflow leaves its
                    // status as it is.
                    if (ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.MPN, l_MPNID) == ManageWorkflow.WorkflowStatus.MPN_New && ManageWorkflow.GetCurrentUser(ManageWorkflow.Type.MPN, l_MPNID) == "")
                        ManageWorkflow.ChangeStatus(ManageWorkflow.Type.MPN, l_MPNID, ManageWorkflow.WorkflowStatus.MPN_New, "MPN [" + m_Main.RequestSimplifier.DataMfrPartNumber(l_MPNID, "Mfr Item No") + "]", true);

                    // Every caller in this class leaves this true (ModifyViewMPN passes it
                    // explicitly; CopyMPN and the Add button use the default), so each of these
                    // closes recomputes the status and refreshes the lists.
                    if (x_updatePurchAndQualStatus)
                    {
                        UpdateMFRPurchAndQualityStatus(l_MPNID);
                        RefreshOpenedLists();
                    }    
                }
            };
        }

        /// <summary>
        /// x_updateAllPNsMultiSourceStatus: ONLY if the user add a MPN not a PN
        /// </summary>
        /// <param name="x_MPNid"></param>
        /// <param name="x_updateAllPNsMultiSourceStatus"></param>
        public void UpdateMFRPurchAndQualityStatus(string x_MPNid, bool x_updateAllPNsMultiSourceStatus = true)
        {
            // Three reads of the same row; the statuses are compared as text codes, and any value
            // outside the codes tested below falls through to the default.
            string l_statusQuality = m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNid, "Quality Status (1st Level)");
            string l_statusPurchasing = m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNid, "Purchasing Status");
            string l_statusAlreadyIn = m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNid, "Purchasing & Quality Status");

            // Mapping: quality "2", or purchasing "2", "3" or "4", gives "2". Purchasing "1" with
            // quality "1" gives "1", and with quality "3" gives "4". Anything else stays "3".
            // Example: quality "3" and purchasing "1" skip the first test, enter the "1" branch
            // and give "4".
            string l_SumUp = "3"; //Default is 'Prefered'
            if (l_statusQuality == "2" || l_statusPurchasing == "2" || l_statusPurchasing == "3" || l_statusPurchasing == "4")
                l_SumUp = "2"; //Not recommanded
            else if (l_statusPurchasing == "1") //Recommanded
            {
                if (l_statusQuality == "1")
                    l_SumUp = "1";
                else if (l_statusQuality == "3")
                    l_SumUp = "4"; //Development use only
            }

            // Writes only when the summary differs from the stored value, so an unchanged MPN
            // costs three reads and no write, and the PN update is skipped as well.
            if (l_SumUp != l_statusAlreadyIn)
            {
                Utils.WaitCursor();
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("MfrPartNumber",
                    new string[] { "Purchasing & Quality Status=" + l_SumUp },
                    MySQLRequestCreator.CreateCondition(
                        new Condition()
                        {
                            Table = "MfrPartNumber",
                            Restriction = "ID=" + x_MPNid,
                        })),
                    ManageDataBase.Access.Write);
                // With false, only the MfrPartNumber row is updated.
                if (x_updateAllPNsMultiSourceStatus)
                    m_Main.RequestSimplifier.UpdateAllPNsMultiSourceStatus(x_MPNid);
                Utils.DefaultCursor();
            }
        }

        /// <summary>
        /// Modify passes no selection list, so the form's navigation parameter wraps null.
        /// </summary>
        public void ModifyMPN(string x_MPNID, string x_PN = null)
        {
            ModifyViewMPN(x_MPNID, null, x_PN, false);
        }

        internal void ViewMPN(string x_MPNID, GUI.SqlList x_SqlSelectionList, string x_PN = null)
        {
            ModifyViewMPN(x_MPNID, x_SqlSelectionList, x_PN, true);
        }

        private void ModifyViewMPN(string x_MPNID, GUI.SqlList x_SqlSelectionList, string x_PN = null, bool x_viewOnly = false)
        {
            // A missing MPN stops both modify and view; the workflow check just below applies only
            // when modifying.
            if (!m_Main.RequestSimplifier.MPNExists(x_MPNID))
            {
                MessageBox.Show("Manufacturer Part Number not found\nPlease select a MPN or check if it exists", "ModifyMPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (ManageWorkflow.IsModifyAllowed(ManageWorkflow.Type.MPN, x_MPNID) == ManageWorkflow.ActionStatus.Inhibted && !x_viewOnly)
            {
                MessageBox.Show("Impossible to Modify the MPN [" + m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No") + "] from its current workflow status", "Modify MPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int l_nb = m_Main.RequestSimplifier.GetNbPNsFromMPN(x_MPNID);
            // With one PN, or in view mode, nothing is asked; with 3 PNs the user sees "3 PNs are
            // attached to this MPN", and Cancel returns before any form opens.
            if (l_nb > 1 && !x_viewOnly)
            {
                if (MessageBox.Show(String.Format("{0} PNs are attached to this MPN [{1}]\nDo you want to continue ?", l_nb, m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No")), "Modify MPN", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    return;
            }

            // Set inside l_InitForm from the first AddTextBoxWithParam call and read by the
            // read-only loop after AddMPN; it stays 0 if l_InitForm has not run by then.
            int l_indexStart = 0;
            Action<AddInDataBase> l_InitForm = (x_a) =>
            {
                Association l_assoc = null;
                // First throws if no association has this Field1, so SqlListMPN in the parameters
                // file must contain both entries used here.
                l_assoc = m_Main.Params.SqlListMPN.SqlList.Associations.First(x_as => x_as.Field1 == "Purchasing & Quality Status");
                l_assoc.Field2 = "Purchasing and quality Status";
                l_indexStart = x_a.AddTextBoxWithParam("", false, l_assoc, true);
                l_assoc = m_Main.Params.SqlListMPN.SqlList.Associations.First(x_as => x_as.Field1 == "WorkflowStatus");
                l_assoc.Field2 = "Workflow Status";
                x_a.AddTextBoxWithParam("", false, l_assoc, true);
                x_a.AddTextBoxWithParam("WorkflowUser$Workflow User:", false, null, false);
                x_a.InitInsertFields();

                // The quantity field appears only when the MPN is opened for a given PN, and its
                // value comes from the PN–MPN link rather than from the MPN row.
                if (!String.IsNullOrEmpty(x_PN))
                {
                    TextBox l_TBQuantity = x_a.AddExtraTextBox("Quantity :", m_Main.RequestSimplifier.GetQuantity(x_MPNID, x_PN), 100);
                    // Disabled in view mode so the quantity can be read but not edited.
                    l_TBQuantity.Enabled = !x_viewOnly;
                    x_a.OnAfterClosing += () =>
                    {
                        if (x_a.HasBeenSentToDB)
                        {
                            // Saved only when the form was sent; the condition uses both Part
                            // Number and Mfr Part Number ID, so only this PN's link row changes.
                            m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("PartNumberAssembly",
                                new string[] { "Quantity=" + l_TBQuantity.Text },
                                MySQLRequestCreator.CreateCondition("PartNumberAssembly", new string[] { "Part Number=" + x_PN, "Mfr Part Number ID=" + x_MPNID })),
                                ManageDataBase.Access.Write);
                        }
                    };
                }
                x_a.OnAfterClosing += () =>
                {
                    if (x_a.HasBeenSentToDB)
                    {
                        // Checked again after the save: when modification is allowed only with a
                        // warning, the status change is made through the warning message box.
                        if (ManageWorkflow.IsModifyAllowed(ManageWorkflow.Type.MPN, x_MPNID) == ManageWorkflow.ActionStatus.ModifyWithWarning)
                            ManageWorkflow.ChangeStatusToModifiedWithWarningMessageBox(ManageWorkflow.Type.MPN, x_MPNID);
                    }
                };
            };

            // Passing true keeps the status recomputation and list refresh in AddMPN after a
            // modification as well.
            AddMPN(new GUI.NavigationButtons.SqlNavigationListParam(x_SqlSelectionList, "ID"), l_InitForm, true);

            if (!x_viewOnly)
            {
                //Make fields pn and MFRPartNumber read only
                for (int ii = 0; ii < 2; ii++)
                    m_Main.FormAdd.SetReadOnly(ii + l_indexStart);
                // Runs after SetReadOnly on the fields at l_indexStart and l_indexStart + 1;
                // ChangeMode then receives the MPN ID.
                m_Main.FormAdd.ChangeMode(x_MPNID);
            }
            else
                m_Main.FormAdd.SetViewMode(x_MPNID);
        }

        public void CopyMPN(string x_strMPN)
        {
            if (m_Main.RequestSimplifier.MPNExists(x_strMPN))
            {
                // The form is filled from the source MPN first, and then its ID field is set to
                // "Auto ID", so the copied values are kept but the source ID is not.
                AddMPN(null);
                m_Main.FormAdd.FillWithPK(x_strMPN);
                m_Main.FormAdd.AutoFillOnChangeMode = false;
                m_Main.FormAdd.SetValue("MfrPartNumber", "ID", "Auto ID", false);
                // Extra check given to the form; CopyMPNCondition asks for confirmation when
                // LastAutoInsertedId already names an existing MPN.
                m_Main.FormAdd.OnAdditionalCondition = CopyMPNCondition;
            }
            else
            {
                MessageBox.Show("Manufacturer Part Number not found\nPlease select a MPN or check if it exists", "CopyMPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private bool CopyMPNCondition()
        {
            string l_strNewMPN = m_Main.FormAdd.LastAutoInsertedId;
            bool l_bRet = true;
            if (m_Main.RequestSimplifier.MPNExists(l_strNewMPN))
                l_bRet = (MessageBox.Show("WARNING: The MPN " + l_strNewMPN + " already exist, are you sure you want to replace it with this new data ?", "Copy MPN", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK);
            return l_bRet;
        }

        /// <summary>
        /// Returns Modify when the row was deleted, ModifyWithWarning when it was only set to 'To
        /// Be Deleted', and Inhibted when the user cancelled. Refusals are thrown as
        /// WorkflowException, not returned.
        /// </summary>
        public ManageWorkflow.ActionStatus DeleteMPN(string x_MPNID, bool x_verbose, bool x_refreshList = true)
        {
            //Select MPN from database with the x_MPNID
            DataTable lr_infoMPN = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("MfrPartNumber",
                new string[] { "ID", "Manufacturer Name", "Mfr Item No" },
                MySQLRequestCreator.CreateCondition("MfrPartNumber", "ID", x_MPNID)),
                ManageDataBase.Access.Read);
            if (lr_infoMPN.Rows.Count == 0)
                throw new ManageWorkflow.WorkflowException("Manufacturer Part Number not found\nPlease select a MPN or check if it exists");

            int l_nb = m_Main.RequestSimplifier.GetNbPNsFromMPN(x_MPNID);
            // Any attached PN blocks deletion, whereas modifying only asks for confirmation above
            // one PN.
            if (l_nb >= 1)
                throw new ManageWorkflow.WorkflowException(String.Format("Impossible to delete the MPN [{0}]: it is already attached to {1} PN(s)\nDelete attachments before deleting this MPN", lr_infoMPN.Rows[0]["Mfr Item No"], l_nb));

            ManageWorkflow.ActionStatus l_RetStatus = ManageWorkflow.IsDeleteAllowed(ManageWorkflow.Type.MPN, x_MPNID);
            if (l_RetStatus == ManageWorkflow.ActionStatus.Inhibted)
                throw new ManageWorkflow.WorkflowException(String.Format("Impossible to Delete the MPN [{0}] from its current workflow status", lr_infoMPN.Rows[0]["Mfr Item No"]));

            bool l_bValide = true;
            if (x_verbose)
            {
                // The MPN's Manufacturer Name column holds an MfrName ID, so the readable name is
                // looked up for the prompt; "Not found" is shown when that ID has no row.
                DataTable l_tb = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("MfrName",
                    new string[] { "Manufacturer Name" },
                    MySQLRequestCreator.CreateCondition("MfrName", "ID", lr_infoMPN.Rows[0]["Manufacturer Name"].ToString())),
                    ManageDataBase.Access.Read);

                // Modify from IsDeleteAllowed means a real delete; any other allowed status only
                // moves the MPN to 'To Be Deleted'.
                string l_strAction = (l_RetStatus == ManageWorkflow.ActionStatus.Modify) ? "delete" : "set to 'To Be Deleted'";
                l_bValide = (MessageBox.Show(String.Format("Do you want to {0} the MPN with the ref [{1}]\nManufacturer Name: {2}?", l_strAction, lr_infoMPN.Rows[0]["Mfr Item No"],
                    l_tb.Rows.Count > 0 ? l_tb.Rows[0]["Manufacturer Name"] : "Not found"),
                    l_strAction + " MPN", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK);
            }
            // Stays Inhibted when the user cancels the prompt, and that is the value returned.
            ManageWorkflow.ActionStatus l_RetStatus2 = ManageWorkflow.ActionStatus.Inhibted;
            if (l_bValide)
            {
                if (l_RetStatus == ManageWorkflow.ActionStatus.Modify)
                {
                    // The log entry and mails are made before the row is deleted, while the Mfr
                    // Item No can still be looked up.
                    ManageWorkflow.LogAppend(ManageWorkflow.Type.MPN, x_MPNID, ManageWorkflow.WorkflowStatus.MPN_Deleted, "MPN [" + m_Main.RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No") + "]", "");
                    ManageWorkflow.SendMailToAllUsers(ManageWorkflow.Type.MPN, x_MPNID, ManageWorkflow.WorkflowStatus.MPN_Deleted);
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTableRowFromFieldValue("MfrPartNumber", "ID=" + x_MPNID), ManageDataBase.Access.Write);
                    l_RetStatus2 = ManageWorkflow.ActionStatus.Modify;
                }
                else
                {
                    ManageWorkflow.ChangeStatusWithMailToLib(ManageWorkflow.Type.MPN, x_MPNID, ManageWorkflow.WorkflowStatus.MPN_ToBeDeleted, true);
                    l_RetStatus2 = ManageWorkflow.ActionStatus.ModifyWithWarning;
                }

                // Callers that delete several MPNs can pass false and refresh once themselves.
                if (x_refreshList)
                    RefreshOpenedLists();
            }
            return l_RetStatus2;
        }

        private string AddMfrName()
        {
            // A null result from InputMessage becomes "", which skips the database entirely.
            string l_strMFR = (InputMessage.Show("Enter the new name for the Manufacturer", "", "Add new MFR", false, 0, true, false, true)?.ToString() ?? "");
            if (!String.IsNullOrEmpty(l_strMFR))
            {
                if (m_Main.RequestSimplifier.MfrNameExists(l_strMFR))
                    MessageBox.Show("This MFR already exists\nImpossible to add it", "Add new MFR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                {
                    // A Yes answer stores Distributor as "1", and No stores "0".
                    string l_isDistributor = MessageBox.Show("Is this MFR a distributor ?", "Add new MFR", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes ? "1" : "0";
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.InsertInTable("MfrName",
                        new string[] { "Manufacturer Name=" + l_strMFR, "Distributor=" + l_isDistributor }), 
                        ManageDataBase.Access.Write);
                }
            }
            // The typed name is returned whether it was inserted or refused as existing, and ""
            // when nothing was entered.
            return l_strMFR;
        }

        private void RefreshOpenedLists()
        {
            // Refreshes the MPN tab list, reinitialises every open PNDetails form and refreshes
            // every open MPNDetails list, so no open view shows stale status.
            m_Main.MTabMPN.RefreshList();
            foreach (PNDetails f in Application.OpenForms.OfType<PNDetails>())
            {
                f.InitData();
            }
            foreach (MPNDetails f in Application.OpenForms.OfType<MPNDetails>())
            {
                f.RefreshList();
            }
        }

        public void MPNDetails(string x_strMPNID, GUI.SmartSqlList x_SqlSelectionList, bool x_previousSize = false)
        {
            if (m_Main.RequestSimplifier.MPNExists(x_strMPNID))
            {
                // The new form is kept in FormMPNDetails, and its navigation uses the ID column of
                // the given list.
                m_Main.FormMPNDetails = new MPNDetails(m_Main, x_strMPNID, m_Main.Params.SqlListMPNDetails, new GUI.NavigationButtons.SqlNavigationListParam(x_SqlSelectionList, "ID"), x_previousSize);
            }
            else
            {
                MessageBox.Show("Manufacturer Part Number not found\nPlease select a MPN or check if it exists", "MPNDetails", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        public List<STParamsButton> InitListMPNTabButtonArea()
        {
            // Eight buttons with m_iIndex 0 to 7 in the order they are added; the shortcuts in the
            // labels (C+DClic, DClic, S+DClic) match the actions set in InitActionSqlListMainMPN.
            List<STParamsButton> l_listParamsButton = new List<STParamsButton>();

            l_listParamsButton.Add(new STParamsButton()
            {
                m_ActButton = new Action(() =>
                {
                    m_Main.m_ActTabMPN.AddMPN(null);
                }),
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "Add MPN",
                m_strToolTipText = "Add a new MPN",
                m_icon = Properties.Resources.Add
            });

            l_listParamsButton.Add(new STParamsButton()
            {
                m_ActButton = new Action(() =>
                {
                    m_Main.m_ActTabMPN.ModifyMPN(m_Main.MTabMPN.GetSelectedValue("ID"));
                }),
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "Modify MPN (C+DClic)",
                m_strToolTipText = "Modify the selected MPN",
                m_icon = Properties.Resources.EditDoc
            });

            l_listParamsButton.Add(new STParamsButton()
            {
                m_ActButton = new Action(() =>
                {
                    // This is the only button wrapped in try/catch, because DeleteMPN reports not
                    // found, attached PNs and workflow refusals as exceptions.
                    try
                    {
                        m_Main.m_ActTabMPN.DeleteMPN(m_Main.MTabMPN.GetSelectedValue("ID"), true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Delete MPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }),
                m_bEnable = true,
                m_iIndex = 2,
                m_strBtnText = "Delete MPN",
                m_strToolTipText = "Delete the selected MPN",
                m_icon = Properties.Resources.Remove
            });

            l_listParamsButton.Add(new STParamsButton()
            {
                m_ActButton = new Action(() =>
                {
                    // Passes the tab's list so the details form can navigate through it, and true
                    // for x_previousSize.
                    MPNDetails(m_Main.MTabMPN.GetSelectedValue("ID"), m_Main.MTabMPN.GetList(), true);
                }),
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "Associated PNs (DClic)",
                m_strToolTipText = "Search all PNs with an attachment of the selected MPN",
                m_icon = Properties.Resources.Find
            });

            l_listParamsButton.Add(new STParamsButton()
            {
                m_ActButton = new Action(() =>
                {
                    m_Main.m_ActTabMPN.ViewMPN(m_Main.MTabMPN.GetSelectedValue("ID"), m_Main.MTabMPN.GetList());
                }),
                m_bEnable = true,
                m_iIndex = 4,
                m_strBtnText = "View MPN",
                m_strToolTipText = "View the selected MPN",
                m_icon = Properties.Resources.ViewDoc
            });

            l_listParamsButton.Add(new STParamsButton()
            {
                m_ActButton = new Action(() =>
                {
                    // When no MPN exists for the selected ID, nothing happens.
                    if (m_Main.RequestSimplifier.MPNExists(m_Main.MTabMPN.GetSelectedValue("ID")))
                    {
                        Utils.OpenFile(m_Main.RequestSimplifier.DataSheetMPN(m_Main.MTabMPN.GetSelectedValue("ID")));
                    }
                }),
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "DataSheet (S+DClic)",
                m_strToolTipText = "Show the DataSheet(s) of the selected MPN",
                m_icon = Properties.Resources.Pdf
            });

            l_listParamsButton.Add(new STParamsButton()
            {
                m_ActButton = new Action(() =>
                {
                    m_Main.m_ActTabMPN.CopyMPN(m_Main.MTabMPN.GetSelectedValue("ID"));
                }),
                m_bEnable = true,
                m_iIndex = 6,
                m_strBtnText = "Copy MPN",
                m_strToolTipText = "Copy the selected MPN to a new one",
                m_icon = Properties.Resources.Copy
            });

            l_listParamsButton.Add(new STParamsButton()
            {
                m_ActButton = new Action(() =>
                {
                    // Copies the Mfr Item No text, not the row ID.
                    Utils.SafeClipboard(m_Main.MTabMPN.GetSelectedValue("Mfr Item No"));
                }),
                m_bEnable = true,
                m_iIndex = 7,
                m_strBtnText = "Clipboard MPN",
                m_strToolTipText = "Copy the selected MPN to the clipboard",
                m_icon = Properties.Resources.Clipboard
            });

            return l_listParamsButton;
        }

        public ActionSQlList InitActionSqlListMainMPN()
        {
            // The three double-click variants repeat the Modify, Associated PNs and DataSheet
            // buttons, so both entry points behave the same way.
            return new ActionSQlList()
            {
                m_ActDClickControlSqlList = new Action(() =>
                {
                    m_Main.m_ActTabMPN.ModifyMPN(m_Main.MTabMPN.GetSelectedValue("ID"));
                }),
                m_ActDClickSqlList = new Action(() =>
                {
                    MPNDetails(m_Main.MTabMPN.GetSelectedValue("ID"), m_Main.MTabMPN.GetList(), true);
                }),
                m_ActDClickShiftSqlList = new Action(() =>
                {
                    if (m_Main.RequestSimplifier.MPNExists(m_Main.MTabMPN.GetSelectedValue("ID")))
                    {
                        Utils.OpenFile(m_Main.RequestSimplifier.DataSheetMPN(m_Main.MTabMPN.GetSelectedValue("ID")));
                    }
                })
            };
        }
    }
}
