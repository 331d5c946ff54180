/*
 * Manages mating pairs of part numbers stored in the MatesWith table and builds the buttons and
 * double-click actions of the MatesDetails form. The static builders capture the form and the main
 * window; the add and delete buttons call back into the private AddMating and DeleteMating through
 * x_main.m_ActMatesDetails. Those insert or delete one row and then refresh every open
 * MatesDetails form. The remaining buttons match those of the MPN details form but read the
 * selected row's PN, Short Description and Case from m_SqlListPN.
 */
using System.Windows.Forms;
using GUI;
using GUI.Params;
using Tools;
using Tools.CustomMessage;
using ZenreRo.Properties;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static Tools.ManageDataBase;
using System.Data;
using Newtonsoft.Json;
using Tools.ExtensionMethod;

namespace ZenreRo
{
    public class MainActionMatesDetails
    {
        #region Members
        /// <summary>
        /// Main window, used for the database connection and the existence checks.
        /// </summary>
        private readonly MainForm m_Main;
        #endregion

        #region Contructors
        public MainActionMatesDetails(MainForm x_Main)
        {
            m_Main = x_Main;
        }
        #endregion

        #region Commun Methods
        /// <summary>
        /// Refreshes every open MatesDetails form found in Application.OpenForms, not just the one
        /// that called; when Global.UserAccess.Update is false nothing is refreshed.
        /// </summary>
        private void Refresh()
        {
            if (Global.UserAccess.Update)
            {
                foreach (MatesDetails l_f in Application.OpenForms.OfType<MatesDetails>())
                {
                    l_f.RefreshList();
                }
            }
        }
        #endregion

        #region Ref Buttons
        // this one can be used in the MatesDetails form or in the MainForm
        private void AddMating(string x_PN)
        {
            // Select the PN
            string l_SelPN = "" + InputMessage.Show("Enter the PN to added to mating list of the PN '" + x_PN, "", "Add Mating PN", false);
            // Prepending "" turns a null prompt result into an empty string, so a null or blank
            // entry ends here with nothing written.
            if (l_SelPN != ""  && l_SelPN != null)
            {
                // Only the entered PN is checked against PartNumber; x_PN is inserted as given.
                if (!m_Main.RequestSimplifier.PNExist(l_SelPN))
                {   // if the new PN is not existing in PartNumber, just return  but print a message box
                    MessageBox.Show("The PN '" + l_SelPN + "' doesn not exist" + "\n" + "Please create it or select an existing one",
                        "Add Mates With", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else 
                {
                    // Stores the pair with x_PN as PartNumber1 and the entered PN as PartNumber2,
                    // passing Access.User; nothing here looks for an identical existing pair
                    // first.
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.InsertInTable("MatesWith", new string[] { "PartNumber1=" + x_PN, "PartNumber2=" + l_SelPN }), Access.User);
                    // refresh the list
                    Refresh();
                }
            }
        }
        // this one can be used in the MatesDetails form or in the MainForm
        private void DeleteMating(string x_ID, string x_selPN)
        {
            // Ask the user if he's sure about deleting this PN from Mates With
            if (MessageBox.Show("Are you sure you want to delete this 'Mates With' PN '" + x_selPN + "'", "Delete Mates With",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;
            // delete the row only if the ID exists
            if (m_Main.RequestSimplifier.MatesIDExist(x_ID))
            {
                // The confirmation already came first, so even an unknown ID is asked about before
                // this check; the delete condition uses the ID alone.
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTableRowFromCond("MatesWith",
                            MySQLRequestCreator.CreateCondition("MatesWith", new string[] { "ID=" + x_ID })));
                // refresh the list
                Refresh();
            }
            else
            {   // if this ID doesn not exist, just return  but print a message box
                // Unknown ID: error box only, no refresh.
                MessageBox.Show("Mates With ID '" + x_ID + "' not found" + "\n" + "Please select a Mates With PN or check if it exists",
                    "Delete Mates With", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        #endregion

        #region List Buttons
        /// <summary>
        /// Same nine slots and indexes as the MPN details bottom row, reading SelPartNumber,
        /// SelShortDesc and SelCase and passing m_SqlListPN.
        /// </summary>
        public static List<STParamsButton> InitListMatesDetailsBottom(MatesDetails x_form, MainForm x_main)
        {
            List<STParamsButton> l_Buttons = new List<STParamsButton>();
            // Modify PN button
            l_Buttons.Add
                (
                new STParamsButton()
                {
                    m_ActButton = () =>
                    {
                        // No selected PN leaves the click with no effect; the other buttons pass
                        // SelPartNumber as it is.
                        if (x_form.SelPartNumber != "")
                        {
                            x_main.m_ActTabPN.ModifyPN(x_form.SelPartNumber);
                            // Attached after ModifyPN so it lands on the dialog that call left in
                            // FormAdd; the list refreshes only if that dialog sent data.
                            x_main.FormAdd.OnAfterClosing += () =>
                            {
                                if (x_main.FormAdd.HasBeenSentToDB)
                                {
                                    x_form.RefreshList();
                                }
                            };
                        }
                    },
                    m_strToolTipText = "Modify the selected PN",
                    m_iIndex = 0,
                    m_icon = Resources.EditDoc,
                    m_bEnable = true,
                    m_strBtnText = "Modify PN (C+DClic)"
                }
                );
            // View PN details and MPN button
            l_Buttons.Add
                (
                new STParamsButton()
                {
                    m_ActButton = () =>
                    {
                        // PNDetails and ViewPartNumber receive m_SqlListPN together with the
                        // selected PN.
                        x_main.m_ActTabPN.PNDetails(x_form.SelPartNumber, x_form.m_SqlListPN, true);
                    },
                    m_strToolTipText = "View the MPNs attached to the selected PN",
                    m_iIndex = 1,
                    m_icon = Resources.ViewMPN,
                    m_bEnable = true,
                    m_strBtnText = "View PN/MPNs (DClic)"
                }
                );
            // View PN from DB button
            l_Buttons.Add
                (
                new STParamsButton()
                {
                    m_ActButton = () =>
                    {
                        x_main.m_ActTabPN.ViewPartNumber(x_form.SelPartNumber, x_form.m_SqlListPN);
                    },
                    m_strToolTipText = "View the PN",
                    m_iIndex = 2,
                    m_icon = Resources.ViewDoc,
                    m_bEnable = true,
                    m_strBtnText = "View PN"
                }
                );
            // Clipboard PN button
            l_Buttons.Add
                (
                new STParamsButton()
                {
                    m_ActButton = () =>
                    {
                        Utils.SafeClipboard(x_form.SelPartNumber);
                    },
                    m_strToolTipText = "Copy the selected PN Name to the clipboard",
                    m_iIndex = 3,
                    m_icon = Resources.Clipboard,
                    m_bEnable = true,
                    m_strBtnText = "Clipboard PN"
                }
                );
            // Clipboard Desc button
            l_Buttons.Add
                (
                new STParamsButton()
                {
                    m_ActButton = () =>
                    {
                        // The clipboard buttons copy the selected row's PN, Short Description or
                        // Case as they are, even when empty.
                        Utils.SafeClipboard(x_form.SelShortDesc);
                    },
                    m_strToolTipText = "Copy the selected PN Short Description to the clipboard",
                    m_iIndex = 4,
                    m_icon = Resources.Clipboard,
                    m_bEnable = true,
                    m_strBtnText = "Clipboard Short Desc."
                }
                );
            // Clipboard Case button
            l_Buttons.Add(
                new STParamsButton()
                {
                    m_ActButton = () =>
                    {
                        Utils.SafeClipboard(x_form.SelCase);
                    },
                    m_strToolTipText = "Copy the selected PN Case to the clipboard",
                    m_iIndex = 5,
                    m_icon = Resources.Clipboard,
                    m_bEnable = true,
                    m_strBtnText = "Clipboard Case"
                }
                );
            // View PN's Package Outline button
            l_Buttons.Add
                (
                new STParamsButton()
                {
                    m_ActButton = () =>
                    {
                        // The Case of the selected row, not of CurPartNumber, is the one viewed.
                        x_main.m_ActTabCase.ViewCase(x_form.SelCase, x_form.m_SqlListPN);
                    },
                    m_strToolTipText = "View the selected PN Case",
                    m_iIndex = 6,
                    m_icon = Resources.ViewCase,
                    m_bEnable = true,
                    m_strBtnText = "View Case (S+DClic)"
                }
                );
            // Hidden, disabled entry without an action fills index 7, so the PCBA search stays at
            // index 8.
            l_Buttons.Add(new STParamsButton()
            {
                m_bEnable = false,
                m_iIndex = 7,
                m_strBtnText = "Hidden btn",
                m_bHide = true
            });
            l_Buttons.Add(
                new STParamsButton()
                {
                    m_ActButton = () =>
                    {
                        x_main.m_ActTabPN.SearchPNinPCBA(x_form.SelPartNumber, x_form.m_SqlListPN, true);
                    },
                    m_strToolTipText = "Search the PN in PCBAs",
                    m_iIndex = 8,
                    m_icon = Resources.Find,
                    m_bEnable = true,
                    m_strBtnText = "Search in PCBA"
                }
                );
            return l_Buttons;
        }

        /// <summary>
        /// Builds the add and delete buttons. Add pairs the form's CurPartNumber with a PN the user
        /// types; delete takes the ID column of the selected list row and shows SelPartNumber in
        /// the confirmation. Both lambdas can reach the private methods because this builder is a
        /// member of the same class.
        /// </summary>
        public static List<STParamsButton> InitListMatesDetailsAdd(MatesDetails x_form, MainForm x_main)
        {
            List<STParamsButton> l_Buttons = new List<STParamsButton>();
            // Add Mating PN button 
            l_Buttons.Add
                (
                new STParamsButton()
                {
                    m_ActButton = () => x_main.m_ActMatesDetails.AddMating(x_form.CurPartNumber),
                    m_strToolTipText = "Add a mating PN to the selected PN",
                    m_iIndex = 0,
                    m_icon = Resources.PlugAdd,
                    m_bEnable = true,
                    m_strBtnText = "Add Mating PN"
                }
                );
            // Delete Mating PN button
            l_Buttons.Add
                
                (
                new STParamsButton()
                {
                    m_ActButton = () => x_main.m_ActMatesDetails.DeleteMating(x_form.m_SqlListPN.GetData("ID"), x_form.SelPartNumber),
                    m_strToolTipText = "Delete the mating PN of the selected PN",
                    m_iIndex = 1,
                    m_icon = Resources.PlugRemove,
                    m_bEnable = true,
                    m_strBtnText = "Delete Mating PN"
                }
                );
            return l_Buttons;
        }
        #endregion

        #region Action List Buttons
        /// <summary>
        /// Maps Control, Shift and plain double-clicks to modify PN, view Case and view PN/MPNs for
        /// the selected row; the Control path attaches no list refresh.
        /// </summary>
        public static ActionSQlList InitActionSqlListMatesDetails(MatesDetails x_form, MainForm x_main)
        {
            ActionSQlList l_AC = new ActionSQlList()
            {
                // Modify PN and MPNs for the selected PN by double clicking on a row
                m_ActDClickControlSqlList = () => x_main.m_ActTabPN.ModifyPN(x_form.SelPartNumber),
                // View Case of the selected PN by shift double clicking on a row
                m_ActDClickShiftSqlList = () => x_main.m_ActTabCase.ViewCase(x_form.SelCase, x_form.m_SqlListPN),
                // View PN and MPNs for the selected PN by double clicking on a row
                m_ActDClickSqlList = () => x_main.m_ActTabPN.PNDetails(x_form.SelPartNumber, x_form.m_SqlListPN, true),
            };
            return l_AC;
        }
        #endregion

    }
}
