/*
 * Runs the case tab's actions: add, modify, copy, view, delete, and listing the PNs that use a
 * case. It also builds that tab's button list and double-click actions. Add, modify, copy and view
 * all go through AddCase, which stores a new AddInDataBase in m_Main.FormAdd and lets the caller
 * add fields through a callback; the caller then sets the form's mode after AddCase returns.
 * FormAdd is shared state: CheckCase, CopyCaseCondition and ActionOnRefreshCase all read whichever
 * form is stored there at the time. Modify, copy, view, delete and search first check that the
 * case name exists; modify and delete also ask ManageWorkflow for permission.
 */
using GUI;
using static GUI.NavigationButtons;
using GUI.Params;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tools;
using static Tools.ManageDataBase;

namespace ZenreRo
{
    public class MainActionTabCase
    {
        /// <summary>
        /// Main form that holds FormAdd, the parameters, the database link and the list tabs. Every
        /// action here reads or replaces state on it.
        /// </summary>
        readonly MainForm m_Main;
        public MainActionTabCase(MainForm x_Main)
        {
            m_Main = x_Main;
        }
        /// <summary>
        /// x_SqlSelectionList is wrapped for navigation keyed on "Case"; add, modify and copy pass
        /// null. The optional x_addComponents runs inside the builder after the standard path,
        /// button and picture components and before ConnectImageToTB(10).
        /// </summary>
        private void AddCase(SmartSqlList x_SqlSelectionList, Action<AddInDataBase> x_addComponents = null)
        {
            // This builder is only handed to the AddInDataBase constructor; the code here never
            // calls it directly.
            Action<AddInDataBase> l_fctorAddComponents = x_a =>
            {
                x_a.AddPath("PDF", false, m_Main.Params.Applications.DefaultDatasheetPath);
                x_a.AddPath("PDF2", false, m_Main.Params.Applications.DefaultDatasheetPath);
                x_a.AddPath("PDF3", false, m_Main.Params.Applications.DefaultDatasheetPath);
                x_a.AddPath("Image", false, m_Main.Params.Applications.DefaultImagePath);
                x_a.AddButton("Case", "Image", "Get Image...", () =>
                {
                    // A guess of "" means no image was found. Only a non-empty guess overwrites
                    // the Image field and sets DataChanged, so a failed guess leaves the user's
                    // value and the changed flag as they were.
                    string l_imagePath = m_Main.RequestSimplifier.GuessImagePath(x_a.GetValue("Case", "Case"), m_Main.Params.Applications.DefaultImagePath);
                    if(l_imagePath != "")
                    {
                        x_a.SetValue("Case", "Image", l_imagePath);
                        x_a.DataChanged = true;
                    }
                });
                x_a.AddPath("Path", false, m_Main.Params.Applications.DefaultCasePath);
                // The picture control and ConnectImageToTB both use 10, the Image text box of
                // InsertFilterCase. Both calls must keep the same value, so that clicking the
                // picture and editing the image field stay tied together.
                x_a.AddConnectedPicture(() => { x_a.OpenImage(10); });
                // Reads the case name from m_Main.FormAdd at click time, not from x_a. The two are
                // the same form only until another AddCase call replaces FormAdd.
                x_a.AddButtonTitle("Show in case list ...", () => { m_Main.SetTabFocus("m_tabCase"); m_Main.MTabCase.GoToRow("Case", m_Main.FormAdd.GetValue("Case", "Case")); });
                x_addComponents?.Invoke(x_a);
                x_a.ConnectImageToTB(10);
            };
            m_Main.FormAdd = new AddInDataBase(
                m_Main.DVPELEC,
                m_Main.Params.InsertFilterCase,
                new SqlNavigationListParam(x_SqlSelectionList, "Case"),
                l_fctorAddComponents);
            // CheckCase is the default extra condition. CopyCase replaces it with
            // CopyCaseCondition after AddCase returns.
            m_Main.FormAdd.OnAdditionalCondition = CheckCase;
            // The lists refresh only when the form actually wrote to the database. Passing false
            // lets the workflow step in ActionOnRefreshCase run.
            m_Main.FormAdd.OnAfterClosing += () => {
                if (m_Main.FormAdd.HasBeenSentToDB)
                    ActionOnRefreshCase(false);
            };
        }
        /// <summary>
        /// Stops with an error if the case is missing or the workflow answers Failed. Any other
        /// workflow status opens the form in modify mode for x_case.
        /// </summary>
        public void ModifyCase(string x_case)
        {
            if (!m_Main.RequestSimplifier.FieldValueExists("Case", "Case", x_case))
            {
                MessageBox.Show("Case '" + x_case + "' not found\nPlease select a case or check if it exists", "Modify case", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (ManageWorkflow.IsModifyAllowed(ManageWorkflow.Type.Case, x_case) == ManageWorkflow.ActionStatus.Failed)
            {
                MessageBox.Show("Impossible to Modify the Case '" + x_case + "' from its current workflow status", "Modify Case", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                return;
            }

            // This value is assigned inside the callback and read by SetReadOnly after AddCase
            // returns. It therefore depends on the callback having run by then; otherwise
            // SetReadOnly receives 0.
            var l_indexStart = 0;
            Action<AddInDataBase> l_fctorAddField = x_a =>
            {
                Association l_association = m_Main.Params.SqlListCase.SqlList.Associations.First(x_as => x_as.Field1 == "WorkflowStatus");
                l_association.Field2 = "Workflow Status";
                // The returned index marks where the workflow fields start, and that index is
                // handed to SetReadOnly.
                l_indexStart = x_a.AddTextBoxWithParam("", false, x_association: l_association, x_autoGetColorEnable: true);
                x_a.AddTextBoxWithParam("WorkflowUser$Workflow User:", false);
                x_a.AddExtraButtonArea(x_iBtnPerCol: 2, x_iWidthButton: 120, x_ParamsButtons: m_Main.m_ActCaseView.InitButtonAreaCaseUpdate());
                x_a.InitInsertFields();
                // Workflow is checked again after a save. SuccessWithWorkflow moves the case to
                // the modified status and shows a warning; the other statuses leave the workflow
                // unchanged.
                x_a.OnAfterClosing += () => {
                    if (x_a.HasBeenSentToDB)
                    {
                        if (ManageWorkflow.IsModifyAllowed(ManageWorkflow.Type.Case, x_case) == ManageWorkflow.ActionStatus.SuccessWithWorkflow)
                            ManageWorkflow.ChangeStatusToModifiedWithWarningMessageBox(ManageWorkflow.Type.Case, x_case);
                    }
                };
            };
            AddCase(null, l_fctorAddField);
            // Order matters: the read-only start is set, then ChangeMode loads x_case, then
            // LockModify is set on the loaded form.
            m_Main.FormAdd.SetReadOnly(l_indexStart);
            m_Main.FormAdd.ChangeMode(x_case);
            m_Main.FormAdd.LockModify = true;
        }
        /// <summary>
        /// Opens an add form filled from the existing case's row, clears AutoFillOnChangeMode, then
        /// puts a placeholder in the Case field so the user must choose the new name. The
        /// copy-specific condition replaces CheckCase last, because AddCase sets CheckCase.
        /// </summary>
        void CopyCase(string x_strCase)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("Case", "Case", x_strCase))
            {
                m_Main.m_ActTabCase.AddCase(null);
                m_Main.FormAdd.FillWithPK(x_strCase);
                m_Main.FormAdd.AutoFillOnChangeMode = false;
                m_Main.FormAdd.SetValue("Case", "Case", "Case name there", false);
                m_Main.FormAdd.OnAdditionalCondition = CopyCaseCondition;
            }
            else
            {
                MessageBox.Show("Case '" + x_strCase + "' not found\nPlease select a case or check if it exists", "Copy case", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns true only when the name is not empty and is either new or confirmed with OK. For
        /// example, copying "X" and keeping "X" as the name finds an existing case and asks for
        /// confirmation; Cancel returns false.
        /// </summary>
        private bool CopyCaseCondition()
        {
            bool l_bRes = false;
            if (CheckCase())
            {
                string l_strCase = m_Main.FormAdd.GetValue("Case", "Case");
                if (m_Main.RequestSimplifier.CaseExist(l_strCase))
                {
                    DialogResult l_res = MessageBox.Show("WARNING: The Case " + l_strCase + " already exist, are you sure you want to replace it with this new data ?", "Copy Case", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    switch (l_res)
                    {
                        case DialogResult.OK:
                            l_bRes = true;
                            break;
                        case DialogResult.Yes:
                            break;
                    }
                }
                else
                {
                    l_bRes = true;
                }
            }
            return l_bRes;
        }
        /// <summary>
        /// Builds the same workflow fields as ModifyCase but with the view button set. The form is
        /// then switched to view mode for the case. x_SqlSelectionList lets the form navigate the
        /// list it was opened from.
        /// </summary>
        public void ViewCase(string x_strCase, SmartSqlList x_SqlSelectionList)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("Case", "Case", x_strCase))
            {
                Action<AddInDataBase> l_fctorAddField = x_a =>
                {
                    Association l_association = m_Main.Params.SqlListCase.SqlList.Associations.First(x_as => x_as.Field1 == "WorkflowStatus");
                    l_association.Field2 = "Workflow Status";
                    x_a.AddTextBoxWithParam("", false, x_association: l_association, x_autoGetColorEnable: true);
                    x_a.AddTextBoxWithParam("WorkflowUser$Workflow User:", false);
                    // Two buttons per column, aligned like the PCBA view: the view list sets its
                    // button widths in pairs.
                    x_a.AddExtraButtonArea(x_iBtnPerCol: 2, x_iWidthButton: 120, x_ParamsButtons: m_Main.m_ActCaseView.InitButtonAreaCaseView(), x_autoalign: true, x_paddingHorizontal: 4);
                    x_a.InitInsertFields();
                };
                AddCase(x_SqlSelectionList, l_fctorAddField);
                m_Main.FormAdd.SetViewMode(x_strCase);
            }
            else
            {
                MessageBox.Show("Case '" + x_strCase + "' not found\nPlease select a case or check if it exists", "View case", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Checks run in this order: the case exists, no PN uses it, the workflow does not answer
        /// Failed, and the user confirms. Success deletes the case outright; any other allowed
        /// status only sets it to 'To Be Deleted' and mails.
        /// </summary>
        public void DeleteCase(string x_case)
        {
            if (!m_Main.RequestSimplifier.FieldValueExists("Case", "Case", x_case))
            {
                MessageBox.Show("Case '" + x_case + "' not found\nPlease select a case or check if it exists", "Delete Case", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int l_iCount = m_Main.RequestSimplifier.GetNbPNsFromCase(x_case);
            if (l_iCount > 0) {
                // The "s" is added only when more than one PN uses the case: 1 gives "1 PN", 3
                // gives "3 PNs".
                MessageBox.Show(string.Format("The case '{0}' is used by {1} PN{2}\nCan't delete this case", x_case, l_iCount, l_iCount>1?"s":""), "Delete Case", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            ManageWorkflow.ActionStatus l_DeleteAllowed = ManageWorkflow.IsDeleteAllowed(ManageWorkflow.Type.Case, x_case);
            if (l_DeleteAllowed == ManageWorkflow.ActionStatus.Failed)
            {
                MessageBox.Show("Impossible to Delete the Case '" + x_case + "' from its current workflow status", "Delete Case", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The question text and dialog title follow the workflow answer, so the user is told
            // which of the two outcomes a Yes will trigger.
            string l_strRes = l_DeleteAllowed == ManageWorkflow.ActionStatus.Success ? "delete" : "set to 'To Be Deleted'";
            if (MessageBox.Show("Do you want to " + l_strRes + " the Case [" + x_case + "]", l_strRes + " Case", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            if (l_DeleteAllowed == ManageWorkflow.ActionStatus.Success)
            {
                // The close entry is logged before the rename, so it is renamed with the other
                // entries. For case "C1", the workflow and log entries become "DEL_C1" and the
                // Case row is deleted between the two renames.
                ManageWorkflow.LogAppend(ManageWorkflow.Type.Case, x_case, ManageWorkflow.WorkflowStatus.Closed);//Special close
                ManageWorkflow.RenameLogEntries(ManageWorkflow.Type.Case, x_case, "DEL_" + x_case);
                ManageWorkflow.SendMailToAllUsers(ManageWorkflow.Type.Case, x_case, ManageWorkflow.WorkflowStatus.Closed);
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTableRowFromFieldValue("Case", "Case=" + x_case), Access.Update);
                ManageLog.RenameLogEntries(ManageLog.Type.Case, x_case, "DEL_" + x_case);
            }
            else ManageWorkflow.ChangeStatusWithMailToLib(ManageWorkflow.Type.Case, x_case, ManageWorkflow.WorkflowStatus.ToBeDeleted, true);
            // Runs on both the delete path and the 'To Be Deleted' path, so the case list always
            // reflects the change.
            m_Main.MTabCase.RefreshList();
        }
        /// <summary>
        /// x_previousSize is passed through to the SearchCaseInPN constructor; the tab's button and
        /// Shift double-click both pass true.
        /// </summary>
        public void SearchCaseInPN(string x_strCase, SmartSqlList x_SqlSelectionList, bool x_previousSize = false)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("Case", "Case", x_strCase))
            {
                m_Main.FormSearchCaseInPN = new SearchCaseInPN(m_Main, x_strCase, m_Main.Params.SqlListSearchCaseInPN, new SqlNavigationListParam(x_SqlSelectionList, "Case"), x_previousSize);
            }
            else
            {
                MessageBox.Show("Case '" + x_strCase + "' not found\nPlease select a case or check if it exists", "Search Case in PN", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads the case name from m_Main.FormAdd, so it must run while FormAdd still holds the
        /// form that was just closed. The workflow step needs Update or Insert rights and no skip
        /// request. It applies only when the status is New and no user is set yet, and it records
        /// New again through ChangeStatus.
        /// </summary>
        public void ActionOnRefreshCase(bool x_skipWorkflowUpdate = false)
        {
            if ((Global.UserAccess.Update || Global.UserAccess.Insert) && !x_skipWorkflowUpdate)
            {
                string l_case = m_Main.FormAdd.GetValue("Case", "Case");
                if (ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.Case, l_case, "-1") == ManageWorkflow.WorkflowStatus.New && ManageWorkflow.GetCurrentUser(ManageWorkflow.Type.Case, l_case) == "")
                    ManageWorkflow.ChangeStatus(ManageWorkflow.Type.Case, l_case, ManageWorkflow.WorkflowStatus.New, "", true, "", false, "");
            }
            // This part needs only the Update right and runs even when the workflow step is
            // skipped. After the multi-table request, the PN and case lists are refreshed, then
            // every open PNDetails, MPNDetails and SearchCaseInPN window. ToList takes a snapshot
            // of OpenForms before any of them is called.
            if (Global.UserAccess.Update) {// Update PN.Case. and MPN.PackageCase. when Case is modified
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateMultiTable(new string[] { "PartNumber", "Case" }, 
                    new Association[] { new Association { TableName1 = "PartNumber", Field1 = "Case",
                                                          TableName2 = "Case",       Field2 = "Case" } },
                    new Condition[] { new Condition { Table = "PartNumber", Restriction = "PCB_Footprint=Case.Allegro_PCB_Footprint" },
                                      new Condition { Table = "PartNumber", Restriction = "ALT_SYMBOLS=Case.ALT_SYMBOLS" } }, 
                    "1"), Access.Update);
                m_Main.MTabPN.RefreshList();
                m_Main.MTabCase.RefreshList();
                Application.OpenForms.OfType<PNDetails>().ToList().ForEach(x => { x.InitData(); });
                Application.OpenForms.OfType<MPNDetails>().ToList().ForEach(x => { x.RefreshList(); });
                Application.OpenForms.OfType<SearchCaseInPN>().ToList().ForEach(x => { x.RefreshData(); });
            }
        }

        /// <summary>
        /// The only rule is a non-empty case name. A failed check shows an error and returns false,
        /// which blocks the form. CopyCaseCondition runs this check first.
        /// </summary>
        private bool CheckCase()
        {
            string l_case = m_Main.FormAdd.GetValue("Case", "Case");
            bool l_res = l_case != "";
            if (!l_res)
                MessageBox.Show("The case field must be filled", "Add case", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return l_res;
        }

        public List<STParamsButton> InitListCaseTabButtonArea()
        {
            // Indices 0 to 13 are set explicitly. Indices 5 and 8 are hidden, disabled
            // placeholders that hold those positions. Every selection-based action reads
            // MTabCase's selected row when clicked.
            List<STParamsButton> ListButtons = new List<STParamsButton>
            {
                new STParamsButton() { m_ActButton = () => { AddCase(null); }, m_bEnable = true,
                    m_iIndex = 0, m_strBtnText = "Add CASE", m_strToolTipText = "Add a new Case", m_icon = Properties.Resources.Add },
                new STParamsButton() { m_ActButton = () => { ModifyCase(m_Main.MTabCase.GetSelectedValue("Case")); }, m_bEnable = true,
                    m_iIndex = 1, m_strBtnText = "Modify CASE (C+DClic)", m_strToolTipText = "Modify the selected Case", m_icon = Properties.Resources.EditDoc },
                new STParamsButton() { m_ActButton = () => { DeleteCase(m_Main.MTabCase.GetSelectedValue("Case")); }, m_bEnable = true,
                    m_iIndex = 2, m_strBtnText = "Delete CASE", m_strToolTipText = "Delete the selected Case", m_icon = Properties.Resources.Remove },
                new STParamsButton() { m_ActButton = () => { SearchCaseInPN(m_Main.MTabCase.GetSelectedValue("Case"), m_Main.MTabCase.GetList(), true); }, m_bEnable = true,
                    m_iIndex = 3, m_strBtnText = "Associated PNs (S+DClic)", m_strToolTipText = "Search all PNs with the selected Case", m_icon = Properties.Resources.Find },
                new STParamsButton() { m_ActButton = () => { ViewCase(m_Main.MTabCase.GetSelectedValue("Case"), m_Main.MTabCase.GetList()); }, m_bEnable = true,
                    m_iIndex = 4, m_strBtnText = "View Case (DClic)", m_strToolTipText = "View the selected Case", m_icon = Properties.Resources.ViewDoc },
                new STParamsButton() { m_ActButton = () => { }, m_bEnable = false, m_iIndex = 5, m_strBtnText = "Hidden button", m_bHide = true },
                new STParamsButton() { m_ActButton = () => { m_Main.m_ActCaseView.OpenDataSheet(m_Main.MTabCase.GetSelectedValue("Case")); }, m_bEnable = true,
                    m_iIndex = 6, m_strBtnText = "DataSheet", m_strToolTipText = "Show the DataSheet of the selected Case", m_relWidth = -10, m_icon = Properties.Resources.Pdf },
                new STParamsButton() { m_ActButton = () => { m_Main.m_ActCaseView.OpenImage(m_Main.MTabCase.GetSelectedValue("Case")); }, m_bEnable = true,
                    m_iIndex = 7, m_strBtnText = "Image", m_strToolTipText = "Show the Image of the selected Case", m_relWidth = -10, m_icon = Properties.Resources.Pictures },
                new STParamsButton() { m_ActButton = () => { }, m_bEnable = false, m_iIndex = 8, m_strBtnText = "Hidden button", m_relWidth = -10, m_bHide = true },
                new STParamsButton() { m_ActButton = () => { Utils.SafeClipboard(m_Main.MTabCase.GetSelectedValue("Case")); }, m_bEnable = true,
                    m_iIndex = 9, m_strBtnText = "Clipboard Case", m_strToolTipText = "Copy the selected Case name to the clipboard", m_relWidth = -5, m_icon = Properties.Resources.Clipboard },
                new STParamsButton() { m_ActButton = () => { Utils.SafeClipboard(m_Main.MTabCase.GetSelectedValue("Image")); }, m_bEnable = true,
                    m_iIndex = 10, m_strBtnText = "Clipboard Image", m_strToolTipText = "Copy the selected Case image to the clipboard", m_relWidth = -5, m_icon = Properties.Resources.Clipboard },
                new STParamsButton() { m_ActButton = () => { Utils.SafeClipboard(m_Main.MTabCase.GetSelectedValue("Comment")); }, m_bEnable = true,
                    m_iIndex = 11, m_strBtnText = "Clipboard Comment", m_strToolTipText = "Copy the selected Case name to the clipboard", m_relWidth = -5, m_icon = Properties.Resources.Clipboard },
                new STParamsButton() { m_ActButton = () => { CopyCase(m_Main.MTabCase.GetSelectedValue("Case")); }, m_bEnable = true,
                    m_iIndex = 12, m_strBtnText = "Copy CASE", m_strToolTipText = "Copy the selected Case to a new one", m_relWidth = -20, m_icon = Properties.Resources.Copy },
                new STParamsButton() { m_ActButton = () => { Utils.OpenFileWithApp(m_Main.RequestSimplifier.DataCase(m_Main.MTabCase.GetSelectedValue("Case"), "Path"), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.AllegroViewer); }, m_bEnable = true,
                    m_iIndex = 13, m_strBtnText = "Allegro view...", m_strToolTipText = "Open the Allegro Footprint Viewer", m_relWidth = -20, m_icon = Properties.Resources.Allegro }
            };
            // The same list object is returned each call is not the case: a new list is built on
            // every call.
            return ListButtons;
        }
        /// <summary>
        /// Control double-click modifies, Shift double-click lists the associated PNs, and a plain
        /// double-click views the case, as the button labels state. Keep the two in step when
        /// changing either.
        /// </summary>
        public ActionSQlList InitActionListTabCase()
        {
            return new ActionSQlList()
            {
                m_ActDClickControlSqlList = () => { m_Main.m_ActTabCase.ModifyCase(m_Main.MTabCase.GetSelectedValue("Case")); },
                m_ActDClickShiftSqlList = () => { SearchCaseInPN(m_Main.MTabCase.GetSelectedValue("Case"), m_Main.MTabCase.GetList(), true); },
                m_ActDClickSqlList = () => { m_Main.m_ActTabCase.ViewCase(m_Main.MTabCase.GetSelectedValue("Case"), m_Main.MTabCase.GetList()); }
            };
        }
    }
}
