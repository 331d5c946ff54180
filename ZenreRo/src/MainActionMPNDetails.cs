/*
 * Builds, as static factories, the bottom button row and the row double-click actions of the
 * MPNDetails form. Every action reads the form's PartNumber, Case or ShortDesc when it is clicked,
 * not when the list is built, and hands it to MainForm's PN and case action objects or to the
 * clipboard. Buttons carry m_iIndex 0 to 8, with index 7 a hidden, disabled entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUI;
using GUI.Params;
using Tools;
using ZenreRo.Properties;

namespace ZenreRo
{
    public class MainActionMPNDetails
    {

        #region Buttons
        /// <summary>
        /// Returns a new list on each call; x_form supplies the current selection and x_main the
        /// shared actions.
        /// </summary>
        public static List<STParamsButton> InitListMPNDetailsBottom(MPNDetails x_form, MainForm x_main)
        {
            List<STParamsButton> l_Buttons = new List<STParamsButton>();
            // Modify PN button
            l_Buttons.Add
                (
                new STParamsButton()
                {
                    m_ActButton = () =>
                    {
                        // An empty PartNumber leaves the click with no effect; the other buttons
                        // pass PartNumber as it is.
                        if (x_form.PartNumber != "")
                        {
                            x_main.m_ActTabPN.ModifyPN(x_form.PartNumber);
                            // Subscribes on whatever x_main.FormAdd holds after ModifyPN returns,
                            // so it has to follow that call; the MPN list refreshes only if that
                            // dialog sent its data to the database.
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
                        // PNDetails also receives the form's list so it has the list at hand.
                        x_main.m_ActTabPN.PNDetails(x_form.PartNumber, x_form.m_SqlListMPN, true);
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
                        x_main.m_ActTabPN.ViewPartNumber(x_form.PartNumber, x_form.m_SqlListMPN);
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
                        // The three clipboard buttons differ only in the property copied:
                        // PartNumber, ShortDesc or Case.
                        Utils.SafeClipboard(x_form.PartNumber);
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
                        Utils.SafeClipboard(x_form.ShortDesc);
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
                        Utils.SafeClipboard(x_form.Case);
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
                        // The Case read from the form goes to the case actions, not the PN
                        // actions.
                        x_main.m_ActTabCase.ViewCase(x_form.Case, x_form.m_SqlListMPN);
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
                        x_main.m_ActTabPN.SearchPNinPCBA(x_form.PartNumber, x_form.m_SqlListMPN, true);
                    },
                    m_strToolTipText = "Search all PCBAs containing the selected PN",
                    m_iIndex = 8,
                    m_icon = Resources.Find,
                    m_bEnable = true,
                    m_strBtnText = "Associated PCBAs"
                }
                );
            return l_Buttons;
        }
        #endregion

        #region Action SQL List
        /// <summary>
        /// Maps plain, Shift and Control double-clicks on a row to view PN/MPNs, view Case and
        /// modify PN, matching the shortcuts shown in the button texts.
        /// </summary>
        public static ActionSQlList InitActionSqlListMPNDetails(MPNDetails x_form, MainForm x_main)
        {
            ActionSQlList l_AC = new ActionSQlList()
            {
                // Modify PN and MPNs for the selected PN by double clicking on a row
                m_ActDClickControlSqlList = () =>
                {
                    // Unlike the Modify PN button, this path does not test for an empty PartNumber
                    // and attaches no refresh handler.
                    x_main.m_ActTabPN.ModifyPN(x_form.PartNumber);
                },
                // View Case of the selected PN by shift double clicking on a row
                m_ActDClickShiftSqlList = () =>
                {
                    x_main.m_ActTabCase.ViewCase(x_form.Case, x_form.m_SqlListMPN);
                },
                // View PN and MPNs for the selected PN by double clicking on a row
                m_ActDClickSqlList = () =>
                {
                    x_main.m_ActTabPN.PNDetails(x_form.PartNumber, x_form.m_SqlListMPN, true);
                },
            };
            return l_AC;
        }
        #endregion
    }
}
