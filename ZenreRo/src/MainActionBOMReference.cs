/*
 * Opens the BOM-reference edit dialog on MainForm.FormAdd, adds NC/SC/RP checkboxes and extra
 * buttons to it, and hooks its update and close events. When FormAdd raises OnBeforeUpdate, SC_PN
 * is checked and the reference's stored Value and Short Description are saved once into
 * OldFieldValue. A multi update also rewrites every BOM row of the same PCB that shares the PN,
 * Short Description and Value. SetBackPNProperties restores one reference from that snapshot or
 * from its PartNumber row, or restores every matching row that has a snapshot. m_multiUpdated
 * passes the fact that a multi set-back ran to the close handler, which then refreshes the PCBA
 * details lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GUI;
using GUI.Params;
using static GUI.NavigationButtons;
using Tools;
using static Tools.ManageDataBase;
using Tools.CustomMessage;
using Tools.ExtensionMethod;
using ZenreRo.Properties;

namespace ZenreRo
{
    public class MainActionBOMReference
    {
        #region Members
        /// <summary>
        /// Owning main window; every database request, the shared FormAdd dialog and the PCBA
        /// details form are reached through it.
        /// </summary>
        private MainForm m_Main;
        /// <summary>
        /// OldFieldValue is stored as Val:&lt;value&gt;|SDesc:&lt;short desc&gt;; e.g. Value 10k
        /// and Short Description RES 0603 give Val:10k|SDesc:RES 0603. Readers split on
        /// OldFieldValueSep and strip each key by its length, so these three constants must stay in
        /// step with both writers and both readers below.
        /// </summary>
        internal const string OldFieldValueValueKey = "Val:";
        internal const string OldFieldValueDescKey = "SDesc:";
        internal const char OldFieldValueSep = '|';
        /// <summary>
        /// Set to true after a multi set-back has written rows directly and closed the dialog, so
        /// the close handler refreshes lists even though the form sent nothing itself; the handler
        /// resets it.
        /// </summary>
        private bool m_multiUpdated = false;
        #endregion

        #region Public Methods
        #region Constructors
        public MainActionBOMReference(MainForm x_Main)
        {
            m_Main = x_Main;
        }
        #endregion

        /// <summary>
        /// Opens the edit dialog for one BOM row; l_strValue below is the value each NC/SC/RP
        /// checkbox writes back to Value when it is unchecked.
        /// </summary>
        public void ModifyReference(string x_strBOMID)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("BOM", "BOM ID", x_strBOMID))
            {
                // get the current PN value
                string l_strValue = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Value");
                // A reference marked NC, SC or RP holds that marker in Value rather than a real
                // value, so the uncheck value is taken from the PartNumber row of its Part Number;
                // e.g. a ref stored as SC with PN X falls back to X's Value.
                bool l_NC = l_strValue == "NC"; bool l_SC = l_strValue == "SC"; bool l_RP = l_strValue == "RP";
                if (l_NC || l_SC || l_RP)
                    l_strValue = m_Main.RequestSimplifier.DataPartNumber(m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Part Number"), "Value");
                // Create the Controls
                m_Main.FormAdd = new AddInDataBase(m_Main.DVPELEC, m_Main.Params.InsertBOMReference, null);
                m_Main.FormAdd.ChangeMode(x_strBOMID);
                m_Main.FormAdd.EnableTB("BOM", "SC_PN", m_Main.FormAdd.GetValue("BOM", "Value").ToUpper() == "SC");// Make the SC_PN Component editable only if SC
                // Opening the dialog from here always flags the reference as Modified in the form.
                m_Main.FormAdd.SetValue("BOM", "Modified", "1");

                // Declared ahead of the SC checkbox because the SC callback captures l_chkRP; a
                // lambda reads a captured variable when it runs, not when it is created.
                CheckBox l_chkRP = null;
                // NC checkbox
                CheckBox l_chkNC = m_Main.FormAdd.AddExtraCheckBox("Not Mounted (NC)", null);
                // SC checkbox
                CheckBox l_chkSC = m_Main.FormAdd.AddExtraCheckBox("Short Circuit (SC)", (x_en) =>
                {
                    // Checking SC disables NC and RP so only one marker can be set; unchecking
                    // enables them again.
                    l_chkNC.Enabled = !x_en;
                    l_chkRP.Enabled = !x_en;
                    m_Main.FormAdd.EnableTB("BOM", "SC_PN", x_en);    // Make the SC_PN Component editable only if SC
                    if (x_en) m_Main.FormAdd.SetValue("BOM", "Value", "SC");// Write SC on Value
                    else m_Main.FormAdd.SetValue("BOM", "Value", l_strValue);   // Write back the original value
                });
                // RP checkbox
                l_chkRP = m_Main.FormAdd.AddExtraCheckBox("Replaced by (RP)", (x_en) =>
                { 
                    // Mirror of the SC callback: RP also needs SC_PN, which OnBeforeUpdate checks
                    // against the PartNumber table.
                    l_chkNC.Enabled = !x_en; 
                    l_chkSC.Enabled = !x_en;
                    m_Main.FormAdd.EnableTB("BOM", "SC_PN", x_en);    // Make the SC_PN Component editable only if RP
                    if (x_en) m_Main.FormAdd.SetValue("BOM", "Value", "RP");    // Write RP on Value
                    else m_Main.FormAdd.SetValue("BOM", "Value", l_strValue);   // Write back the original value
                });
                // Update code when checkbox toggles
                l_chkNC.CheckedChanged += (_, __) =>
                {
                    // NC is wired through CheckedChanged directly and, unlike SC and RP, leaves
                    // the editable state of SC_PN as it is.
                    l_chkSC.Enabled = !l_chkNC.Checked;
                    l_chkRP.Enabled = !l_chkNC.Checked;
                    if (l_chkNC.Checked) m_Main.FormAdd.SetValue("BOM", "Value", "NC");         // Write NC on Value
                    else m_Main.FormAdd.SetValue("BOM", "Value", l_strValue);   // Write back the original value
                };
                // Initial states come from the stored marker. The NC handler is already attached,
                // so setting Checked to true fires it, writing NC to Value and disabling SC and
                // RP; setting false over the default false raises no event.
                l_chkNC.Checked = l_NC;
                l_chkSC.Checked = l_SC;
                l_chkRP.Checked = l_RP;
                // Add the extra buttons
                m_Main.FormAdd.AddExtraButtonsRightToAddButton(
                new string[] { "Update This reference",              "Update All references",                                                                                      "Back This to initial prop.",                                                                                   "Back All to initial prop." },
                new string[] { "Update the current reference with these ref. properties",  "Update all the references having the same PN & values with these ref. properties", "Set back this reference to its initial ref. properties", "Set back all the references having the same PN & Short Description & values to their initial ref. properties" }, new Action[] { () => 
                {
                    // The first label and tooltip rename the Add button, which keeps its own
                    // action ("Update This reference"); the three actions go with the three other
                    // labels, this one with "Update All references".
                    m_Main.FormAdd.UpdateAllAndSendToDB();
                }, () => 
                {
                    // Ask a message of warning before setting back the reference properties
                    if (MessageBox.Show("Are you sure you want to set back this ref. to its initial properties ?", "Modify Ref.", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                        SetBackPNProperties(x_strBOMID);
                }, () => 
                {
                    // Ask a message of warning before setting back the reference properties
                    if (MessageBox.Show("Are you sure you want to set back all the ref. to their initial properties ?", "Modify All Ref.", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                        SetBackPNProperties(x_strBOMID, true);
                } });
                m_Main.FormAdd.ResizeComponent();   // should be called after adding some extra buttons
                // Lists are refreshed only when something was written: either the form sent its
                // data, or a multi set-back ran and set m_multiUpdated.
                m_Main.FormAdd.OnAfterClosing += () =>
                {   // refresh lists of PCBADetails
                    if (m_Main.FormAdd.HasBeenSentToDB || m_multiUpdated)
                    {
                        // Reset member
                        m_multiUpdated = false;
                        // Nothing is refreshed when FormPCBADetails is null.
                        m_Main.FormPCBADetails?.RefreshLists();
                    }
                };
                // Binds this BOM ID into the check; x_multi selects the single or the
                // all-references path, and the result is false when SC_PN is invalid or the user
                // cancels.
                m_Main.FormAdd.OnBeforeUpdate += (x_multi) => OnBeforeUpdate(x_strBOMID, x_multi);
            }
            else
            {
                // Unknown BOM ID: only an error box, no dialog is opened.
                MessageBox.Show("BOM reference not found, please select a row in the list", "Modify reference", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Saves the initial properties in OldFieldValue before the update, and updates all the matching references if a multiple update is asked
        /// </summary>
        private bool OnBeforeUpdate(string x_strBOMID, bool x_multi)
        {
            // Value and SC_PN are the edited values from the form, while the rest of the method
            // reads the stored values from the database.
            string l_strSel = m_Main.FormAdd.GetValue("BOM", "Value");
            string l_strSCPN = m_Main.FormAdd.GetValue("BOM", "SC_PN");
            // if SC or RP Value is selected, check that SC_PN is specified and exist in PN table
            if(l_strSel.ToUpper() == "SC" || l_strSel.ToUpper() == "RP")
            {
                // The marker test is case-insensitive, so sc or Rp also require an SC_PN that
                // PNExist finds.
                if (!m_Main.RequestSimplifier.PNExist(l_strSCPN))
                {
                    MessageBox.Show("The 'Short-Circuit' or 'Replaced by' PN to be associated with the SC/RP value is not existing in the PartNumber table\nPlease set an existing PN",
                        "Wrong SC_PN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            // if it's a single update, updates the OldFieldValue to the current PN values
            if (!x_multi)
            {
                // The snapshot is written only once: an existing OldFieldValue is kept, so
                // repeated edits still restore to the first recorded state. Values are read from
                // the database, so they are the ones before this update.
                string l_strPrevODV = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "OldFieldValue");
                if (string.IsNullOrEmpty(l_strPrevODV))
                {
                    string[] l_strArrFields = new string[1];
                    l_strArrFields[0] = $"OldFieldValue={OldFieldValueValueKey}" + m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Value")
                        + $"{OldFieldValueSep}{OldFieldValueDescKey}" +  m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Short Description");
                    string l_strCond = MySQLRequestCreator.CreateCondition("BOM", "BOM ID", x_strBOMID);
                    // Only OldFieldValue is written by this method on a single update.
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("BOM", l_strArrFields, l_strCond));
                }
            }   // else multiple update asked, ask for user confirmation
            else
            {
                // Get the ref props
                string l_strPCB = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "PCB");
                string l_strPN = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Part Number");
                string l_strValue = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Value");
                string l_strSDesc = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Short Description");
                // Matching refs are selected with the stored PCB, Part Number, Short Description
                // and Value of this reference, not the edited ones, so the result includes this
                // reference itself; e.g. 4 refs in the PCB sharing those four fields give 4 in the
                // prompt.
                DataTable l_dt = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new string[] { "BOM ID" }, MySQLRequestCreator.CreateCondition("BOM", new string[] {
                    "PCB=" + l_strPCB, "Part Number=" + l_strPN, "Short Description=" + l_strSDesc, "Value=" + l_strValue })));
                if (MessageBox.Show($"Do you want to update {l_dt.Rows.Count} refs having the same PN & Short Description & Value in this PCB ?", "Update All ref.",
                   MessageBoxButtons.OKCancel,
                   MessageBoxIcon.Warning
                       ) == DialogResult.Cancel)
                    return false;
                // Update each references
                Utils.WaitCursor();
                // The new Short Description, Comment and NoExport are read once from the form and
                // written identically to every matching row.
                string l_strNewShortDesc = m_Main.FormAdd.GetValue("BOM", "Short Description");
                string l_strNewComment = m_Main.FormAdd.GetValue("BOM", "Comment");
                string l_strNewNoExport = m_Main.FormAdd.GetValue("BOM", "NoExport");
                foreach (DataRow l_drRow in l_dt.Rows)
                {
                    List<string> l_lstFieldsToUpdate = new List<string>();
                    string l_strBOMID = l_drRow[0].ToString();
                    // if no OldFieldValue, update it on this reference
                    string l_strPrevODV = m_Main.RequestSimplifier.DataBOM(l_strBOMID, "OldFieldValue");
                    // Same once-only snapshot rule as the single update, applied to each row
                    // before it is overwritten.
                    if (string.IsNullOrEmpty(l_strPrevODV))
                    {   
                        l_lstFieldsToUpdate.Add($"OldFieldValue={OldFieldValueValueKey}" + m_Main.RequestSimplifier.DataBOM(l_strBOMID, "Value")
                            + $"{OldFieldValueSep}{OldFieldValueDescKey}" + m_Main.RequestSimplifier.DataBOM(l_strBOMID, "Short Description"));
                    }
                    l_lstFieldsToUpdate.Add("Short Description=" + l_strNewShortDesc);
                    l_lstFieldsToUpdate.Add("Value=" + l_strSel);
                    l_lstFieldsToUpdate.Add("Modified=1");  // Multi should be set to Modified 
                    l_lstFieldsToUpdate.Add("Comment=" + l_strNewComment);
                    l_lstFieldsToUpdate.Add("NoExport=" + l_strNewNoExport);
                    // SC_PN is written only for an SC or RP marker; for any other value each row
                    // keeps its own SC_PN.
                    if (l_strSel.ToUpper() == "SC" || l_strSel.ToUpper() == "RP")
                        l_lstFieldsToUpdate.Add("SC_PN=" + l_strSCPN);

                    // One update request per row, keyed on its BOM ID.
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("BOM", l_lstFieldsToUpdate.ToArray(),
                        MySQLRequestCreator.CreateCondition("BOM", "BOM ID", l_strBOMID)));
                }
                Utils.DefaultCursor();
                MessageBox.Show($"{l_dt.Rows.Count} refs have been updated", "Update All ref.", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // True lets the update go ahead; on the multi path the matching rows have already been
            // written above.
            return true;
        }
        /// <summary>
        /// Set back the reference with the OldFieldValue on each multi reference 
        /// </summary>
        private void SetBackPNProperties(string x_strBOMID, bool x_multi = false)
        {
            // if it's a single set back
            if (!x_multi)
            {
                // A single set-back edits the open form and then sends it, so the restored values
                // go through the form's own save.
                string l_strPrevODV = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "OldFieldValue");
                string l_strValue, l_strSDesc;
                // set back the reference with the OldFieldValue properties (if old value exists)
                if (!string.IsNullOrEmpty(l_strPrevODV))
                {
                    // e.g. Val:10k|SDesc:RES 0603 splits into two parts; dropping the first 4 and
                    // 6 characters gives 10k and RES 0603.
                    string[] l_strArrPrevODV = l_strPrevODV.Split(OldFieldValueSep);
                    l_strValue = l_strArrPrevODV[0].Substring(OldFieldValueValueKey.Length);
                    l_strSDesc = l_strArrPrevODV[1].Substring(OldFieldValueDescKey.Length);
                }   // set back the refs with the PN properties (old values not exists)
                else
                {
                    // Without a snapshot the only source left is the PartNumber row, and the user
                    // must confirm before it is used.
                    if (MessageBox.Show($"The old properties of this ref. has not been saved before, the application can set back this ref. to its PN properties, are you sure you want to do it ?",
                        "Set Back Ref.", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                        return;

                    // Send a SQL request to retrieve original value from PN table
                    string l_strPN = m_Main.FormAdd.GetValue("BOM", "Part Number");
                    // Part Number is read from the form, so the PN currently shown there is the
                    // one looked up.
                    DataTable l_dt = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PartNumber", new string[] { "Short Description", "Value" }, 
                        MySQLRequestCreator.CreateCondition("PartNumber", "Part Number", l_strPN)));
                    // No PartNumber row means nothing to restore from: error, and the form is left
                    // unchanged.
                    if (l_dt.Rows.Count > 0)
                    {
                        l_strValue = l_dt.Rows[0]["Value"].ToString();
                        l_strSDesc = l_dt.Rows[0]["Short Description"].ToString();
                    }
                    else
                    {
                        MessageBox.Show($"Initial PN not found, impossible to get back the ref. properties",
                            "Set Back Ref.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                // update the fields all the same
                m_Main.FormAdd.SetValue("BOM", "Short Description", l_strSDesc);
                m_Main.FormAdd.SetValue("BOM", "Value", l_strValue);
                // A restored SC or RP still differs from the PN, so Modified stays 1 and SC_PN is
                // kept; any other value counts as unmodified and SC_PN is cleared.
                bool l_hasChanged = (l_strValue.ToUpper() == "SC" || l_strValue.ToUpper() == "RP");
                m_Main.FormAdd.SetValue("BOM", "Modified", l_hasChanged ? "1" : "0");
                if(!l_hasChanged)
                    m_Main.FormAdd.SetValue("BOM", "SC_PN", "");
                // Comment and NoExport are reset whichever source the values came from.
                m_Main.FormAdd.SetValue("BOM", "Comment", "");
                m_Main.FormAdd.SetValue("BOM", "NoExport", "0");
                // send data to db
                m_Main.FormAdd.SendToDataBase();
            }   // else multiple set back asked, ask for user confirmation
            else
            {
                // Get the ref props
                string l_strPCB = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "PCB");
                string l_strPN = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Part Number");
                string l_strValue = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Value");
                string l_strSDesc = m_Main.RequestSimplifier.DataBOM(x_strBOMID, "Short Description");
                // Same selection as the multi update, built from the stored values of this
                // reference.
                DataTable l_dt = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new string[] { "BOM ID" }, MySQLRequestCreator.CreateCondition("BOM", new string[] {
                    "PCB=" + l_strPCB, "Part Number=" + l_strPN, "Short Description=" + l_strSDesc, "Value=" + l_strValue })));
                if (MessageBox.Show($"Do you want to set back {l_dt.Rows.Count} refs having the same PN & Short Description & Value in this PCB ?", "Set Back All ref.",
                   MessageBoxButtons.OKCancel,
                   MessageBoxIcon.Warning
                       ) == DialogResult.Cancel)
                    return;
                // set back each references
                Utils.WaitCursor();
                // Counts rows actually restored; rows without OldFieldValue are skipped.
                int l_nbSetBack = 0;
                foreach (DataRow l_drRow in l_dt.Rows)
                {
                    List<string> l_lstFieldsToUpdate = new List<string>();
                    string l_strBOMID = l_drRow[0].ToString();
                    // if OldFieldValue, set it back
                    string l_strPrevODV = m_Main.RequestSimplifier.DataBOM(l_strBOMID, "OldFieldValue");
                    // Only rows with a snapshot are restored, and the snapshot itself is left in
                    // place.
                    if (!string.IsNullOrEmpty(l_strPrevODV))
                    {
                        string[] l_strArrPrevODV = l_strPrevODV.Split(OldFieldValueSep);
                        string l_strArrPrevOldVal = l_strArrPrevODV[0].Substring(OldFieldValueValueKey.Length);
                        l_lstFieldsToUpdate.Add($"Value={l_strArrPrevOldVal}");
                        l_lstFieldsToUpdate.Add("Short Description=" + l_strArrPrevODV[1].Substring(OldFieldValueDescKey.Length));
                        // Same Modified rule as the single set-back; e.g. a snapshot value of rp
                        // gives Modified=1 and keeps SC_PN.
                        string l_strModif = l_strArrPrevOldVal.ToUpper() == "SC" || l_strArrPrevOldVal.ToUpper() == "RP" ? "1" : "0";
                        l_lstFieldsToUpdate.Add("Modified=" + l_strModif);
                        if(l_strModif == "0")
                            l_lstFieldsToUpdate.Add("SC_PN=NULL");
                        l_lstFieldsToUpdate.Add("Comment=NULL");
                        l_lstFieldsToUpdate.Add("NoExport=0");
                        m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("BOM", l_lstFieldsToUpdate.ToArray(),
                            MySQLRequestCreator.CreateCondition("BOM", "BOM ID", l_strBOMID)));
                        l_nbSetBack++;
                    }
                }
                Utils.DefaultCursor();
                // e.g. 5 matching rows of which 3 have a snapshot give the message 3/5.
                if (l_nbSetBack == l_dt.Rows.Count)
                    MessageBox.Show($"{l_nbSetBack} refs have been set back with their initial properties", "Set Back All ref.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show($"{l_nbSetBack}/{l_dt.Rows.Count} refs have been set back with their initial properties (remaining ones cannot be set back due to missing initial properties)", "Set Back All ref.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Rows were written directly rather than through the form, so this flag is what
                // makes the OnAfterClosing handler from ModifyReference refresh the PCBA lists.
                m_multiUpdated = true;
                // close the Add Dialog box without message asking for modification
                m_Main.FormAdd.DataChanged = false;
                m_Main.FormAdd.Close();
            }
        }
        #endregion
    }
}
