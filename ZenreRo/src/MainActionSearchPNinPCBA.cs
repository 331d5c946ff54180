/*
 * Supplies the SearchPNinPCBA form with its bottom buttons and its double-click handlers, and
 * opens the PCBA details/BOM window for a chosen PCBA. Every handler is a lambda that captures the
 * form and the MainForm. Each reads the form's current PN or PCBA selection only when it is
 * clicked. It then hands off to one of the action objects held by MainForm. PCBADetails is reached
 * both from the button list and from the Shift double-click handler, and stores the window it
 * creates in MainForm.FormPCBADetails.
 */
using ZenreRo.Properties;
using GUI;
using GUI.Params;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tools;

namespace ZenreRo
{
    // Actions called from SearchPNinPCBA class                                    
    public class MainActionSearchPNinPCBA
    {
        /// <summary>
        /// Every action goes through this form's database connection, parameters and action
        /// helpers.
        /// </summary>
        readonly MainForm m_Main;
        public MainActionSearchPNinPCBA(MainForm x_Main)
        {
            m_Main = x_Main;
        }

        public void PCBADetails(string x_strPCBA)
        {
            // The PCBA must exist as a value of the PCB column in the PCBAssembly table. If it
            // does not, no window is created and only the error box is shown.
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCBA))
            {
                // Replaces any earlier reference held in FormPCBADetails. The SQL lists, filters
                // and BOM layout come from MainForm.Params, and the actions and button areas come
                // from m_ActPCBADetails.
                m_Main.FormPCBADetails = new PCBADetails
                (
                    m_Main.DVPELEC,
                    x_strPCBA,
                    m_Main.Params.SqlListPCBADetails,
                    m_Main.m_ActPCBADetails.InitActionSqlListPCBA(),
                    m_Main.Params.FilterPCBADetails,
                    m_Main.Params.SqlListPCBADetailsBOM,
                    m_Main.Params.BOMTableCondensed,
                    m_Main.m_ActPCBADetails.InitActionSqlListBOM(),
                    m_Main.m_ActPCBADetails.InitListPCBADetailsButtonAreaTitle(),
                    m_Main.m_ActPCBADetails.InitListPCBADetailsButtonAreaBottom()
                    );

            }
            else
            {
                MessageBox.Show("PCBA not found, please select a PCBA a list", "PCBADetails", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Static builder: the lambdas capture x_form and x_main, so the selection is read at click
        /// time, not when the list is built. m_iIndex runs from 0 to 5 in the order of addition.
        /// </summary>
        public static List<STParamsButton> InitListSearchInPCBABottomBtn(SearchPNinPCBA x_form, MainForm x_main)
        {
            var l_result = new List<STParamsButton>();
            l_result.Add(new STParamsButton
            {
                m_ActButton = () => { x_form.CondenseList(); },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "Condensed list",
                m_strToolTipText = "View a PN condensed list",
                m_icon = ZenreRo.Properties.Resources.ViewCondensed
            });
            l_result.Add(new STParamsButton
            {
                m_ActButton = () =>
                {
                    // Passes the form's m_SmartSqlList, whereas the Control double-click handler
                    // below passes null for the same action.
                    x_main.m_ActTabPN.PNDetails(x_form.PartNumberSelected, x_form.m_SmartSqlList);
                },
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "View PN/MPNs (C+DClic)",
                m_strToolTipText = "View the attached MPNs of the selected PN",
                m_icon = ZenreRo.Properties.Resources.ViewMPN
            });
            l_result.Add(new STParamsButton
            {
                m_ActButton = () => { x_main.m_ActTabPCBA.ViewPCBA(x_form.SelectedPCBA,x_form.m_SmartSqlList); },
                m_bEnable = true,
                m_iIndex = 2,
                m_strBtnText = "View PCBA (DClic)",
                m_strToolTipText = "View the PCBA properties",
                m_icon = ZenreRo.Properties.Resources.ViewDoc
            });
            // Routed through the MainForm's instance of this class, so the PCBA existence check in
            // PCBADetails applies.
            l_result.Add(new STParamsButton
            {
                m_ActButton = () => { x_main.m_ActSearchPNinPCBA.PCBADetails(x_form.SelectedPCBA); },
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "View BOM (S+DClic)",
                m_strToolTipText = "View the PCBA BOM",
                m_icon = ZenreRo.Properties.Resources.ViewBOM
            });
            l_result.Add(new STParamsButton
            {
                m_ActButton = () =>
                {
                    // Restores the PN the search started from, then reruns the search with
                    // RefreshList(null).
                    x_form.PartNumberSelected = x_form.InitialPartNumber;
                    x_form.RefreshList(null);
                },
                m_bEnable = true,
                m_iIndex = 4,
                m_strBtnText = "Search back PN",
                m_strToolTipText = "Search back from the initial selected PN",
                m_icon = ZenreRo.Properties.Resources.Find
            });
            // Placeholder at index 5: it is disabled, hidden and does nothing when invoked.
            l_result.Add(new STParamsButton
            {
                m_ActButton = () => { },
                m_bEnable = false,
                m_iIndex = 5,
                m_strBtnText = "Hidden button",
                m_bHide = true

            });
            return l_result;
        }

        /// <summary>
        /// The Control, plain and Shift double-click entries call the same actions as buttons 1, 2
        /// and 3, with one difference: the Control variant passes null instead of m_SmartSqlList.
        /// </summary>
        public static ActionSQlList InitActionSqlListSearchPNinPCBA(SearchPNinPCBA x_form, MainForm x_main)
        {
            return new ActionSQlList
            {
                m_ActDClickControlSqlList = new Action(() => { x_main.m_ActTabPN.PNDetails(x_form.PartNumberSelected, null); }),
                m_ActDClickSqlList = new Action(() => { x_main.m_ActTabPCBA.ViewPCBA(x_form.SelectedPCBA,x_form.m_SmartSqlList); }),
                m_ActDClickShiftSqlList = new Action(() => { x_main.m_ActSearchPNinPCBA.PCBADetails(x_form.SelectedPCBA); }),
            };
        }

    }
}
