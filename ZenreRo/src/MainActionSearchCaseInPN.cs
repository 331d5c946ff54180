/*
 * Builds the bottom button list and the double-click actions for the form that lists PNs using a
 * given case. Every action is a closure over x_form and x_main, so the form's selection
 * (SelectedPN, SelectShortDesc, Case) is read when a button is clicked, not when the list is
 * built. The actions forward that selection to the PN and case tab handlers on the main form, or
 * copy it to the clipboard. The three double-click variants repeat the Modify, View PN/MPNs and
 * View Case buttons.
 */
using static GUI.NavigationButtons;
using GUI.Params;
using System.Collections.Generic;
using Tools;

namespace ZenreRo
{
    public class MainActionSearchCaseInPN
    {
        public static List<STParamsButton> InitListButtonBottom(SearchCaseInPN x_form, MainForm x_main)
        {
            List<STParamsButton> ListButtons = new List<STParamsButton>();
            // l_index is post-incremented on each Add, so button indices follow list order from 0
            // to 5. Inserting a button in the middle shifts the index of every button after it.
            int l_index = 0;
            ListButtons.Add(new STParamsButton() { m_ActButton = () => { x_main.m_ActTabPN.ViewPartNumber(x_form.SelectedPN, x_form.m_SqlListCase); }, m_bEnable = true, m_iIndex = l_index++, m_strBtnText = "View PN", m_strToolTipText = "View the selected PN properties", m_icon = Properties.Resources.ViewDoc });
            ListButtons.Add(new STParamsButton() { m_ActButton = () => { x_main.m_ActTabPN.ModifyPN(x_form.SelectedPN); }, m_bEnable = true, m_iIndex = l_index++, m_strBtnText = "Modify PN (C+DClic)", m_strToolTipText = "Modify the selected PN", m_icon = Properties.Resources.EditDoc });
            ListButtons.Add(new STParamsButton() { m_ActButton = () => { x_main.m_ActTabPN.PNDetails(x_form.SelectedPN, x_form.m_SqlListCase, true); }, m_bEnable = true, m_iIndex = l_index++, m_strBtnText = "View PN/MPNs (DClic)", m_strToolTipText = "View the attached MPNs of the selected PN", m_icon = Properties.Resources.ViewMPN });
            ListButtons.Add(new STParamsButton() { m_ActButton = () => { Utils.SafeClipboard(x_form.SelectedPN); }, m_bEnable = true, m_iIndex = l_index++, m_strBtnText = "Clipboard PN", m_strToolTipText = "Copy the selected PN Name to the clipboard", m_icon = Properties.Resources.Clipboard });
            ListButtons.Add(new STParamsButton() { m_ActButton = () => { Utils.SafeClipboard(x_form.SelectShortDesc); }, m_bEnable = true, m_iIndex = l_index++, m_strBtnText = "Clipboard Short Desc.", m_strToolTipText = "Copy the selected PN Short Description to the clipboard", m_icon = Properties.Resources.Clipboard });
            ListButtons.Add(new STParamsButton() { m_ActButton = () => { x_main.m_ActTabCase.ViewCase(x_form.Case, null); }, m_bEnable = true, m_iIndex = l_index++, m_strBtnText = "View Case (S+DClic)", m_strToolTipText = "View the selected PN Case", m_icon = Properties.Resources.ViewCase });
            return ListButtons;
        }
        /// <summary>
        /// Control, plain and Shift double-clicks call the same handlers as the "Modify PN
        /// (C+DClic)", "View PN/MPNs (DClic)" and "View Case (S+DClic)" buttons. When changing one
        /// of these, change the other so the labels stay true.
        /// </summary>
        public static ActionSQlList InitActionSqlList(SearchCaseInPN x_form, MainForm x_main)
        {
            return new ActionSQlList()
            {
                m_ActDClickControlSqlList = () => { x_main.m_ActTabPN.ModifyPN(x_form.SelectedPN); },
                m_ActDClickSqlList = () => { x_main.m_ActTabPN.PNDetails(x_form.SelectedPN, x_form.m_SqlListCase, true); },
                m_ActDClickShiftSqlList = () => { x_main.m_ActTabCase.ViewCase(x_form.Case, null); }
            };
        }
    }
}
