/*
 * Builds the actions behind the PCBA stock details window: a list of buttons and a set of
 * double-click handlers for its SQL list. Each lambda reads the current selection from
 * m_Main.FormPCBAStockDetails when it is clicked, not when the list is built. The manufacturing
 * order action opens a ManufacturingOrder form only after confirming that the PCB value exists in
 * the PCBAssembly table. The "get PN" button index is stored in IndexButtonGetPNClearFilter while
 * the button list is built, so that property holds its default of 0 until
 * InitListPCBAStockDetailsButtonBottom has run.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GUI;
using GUI.Params;
using Tools;

namespace ZenreRo
{
    public class MainActionPCBAStockDetails
    {
        /// <summary>
        /// Main form shared with the other action classes; every lambda here reaches the current
        /// forms, parameters and sibling action objects through it.
        /// </summary>
        private readonly MainForm m_Main;

        /// <summary>
        /// Set by the chained assignment inside InitListPCBAStockDetailsButtonBottom, so it is only
        /// meaningful after that method has been called.
        /// </summary>
        public int IndexButtonGetPNClearFilter { get; private set; }

        /// <summary>
        /// Manage the actions on the form
        /// </summary>
        /// <param name="x_Main">The main form</param>
        public MainActionPCBAStockDetails(MainForm x_Main)
        {
            m_Main = x_Main;
        }

        /// <summary>
        /// Open the Manufacturing Order Window
        /// </summary>
        public void MfrOrderPCBA(string x_strPCB)
        {
            // Looks for x_strPCB in the PCB column of the PCBAssembly table before building the
            // order form; when no row matches, an error box is shown and no form is created.
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                // The new form replaces whatever FormManufacturingOrder held. It receives the
                // delivery SQL list actions from m_ActMfrOrder, plus each delivery list and
                // delivery-note export parameter set from m_Main.Params.
                m_Main.FormManufacturingOrder = new ManufacturingOrder(m_Main.DVPELEC, x_strPCB,
                    m_Main.Params.SqlListMfrOrderMfr, m_Main.m_ActMfrOrder.InitActionSqlListDelivery(), m_Main.Params.SqlListMfrOrderDeliveryStockOnly, m_Main.Params.SqlListMfrOrderDeliverySentOnly, m_Main.Params.SqlListMfrOrderDeliveryInPrep,
                    m_Main.Params.SqlListMfrOrderDeliverySuppliedByMfr, m_Main.Params.SqlListMfrOrderDeliverySynthesis, m_Main.Params.SqlListMfrOrderDeliveryStockAll, m_Main.Params.SqlListMfrOrderDeliveryReturned,
                    m_Main.m_ActMfrOrder, m_Main.Params.ExportDeliveryNoteStockOnly, m_Main.Params.ExportDeliveryNoteSentOnly, m_Main.Params.ExportDeliveryNoteInPrep, m_Main.Params.ExportDeliveryNoteSuppliedByMfr,
                    m_Main.Params.ExportDeliveryNoteSynthesis, m_Main.Params.ExportDeliveryNoteAll, m_Main.Params.ExportDeliveryNoteReturned, m_Main.Params.ExportDeliveryNoteRemaining,m_Main.Params.ExportDeliveryNoteToReturn,
                    m_Main.Params.ExportDeliveryNote);
            }
            else MessageBox.Show("PCBA not found, please select one in the list", "MfrOrder", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Create the list of the button present on the main Window. They were set at the bottom, and at the right
        /// </summary>
        public List<STParamsButton> InitListPCBAStockDetailsButtonBottom()
        {
            // The m_iIndex values 0 to 5 follow the order in which the buttons are added.
            List<STParamsButton> l_Button = new List<STParamsButton>();

            // UpdateParams(false) reloads the list from the window's current parameters.
            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormPCBAStockDetails.UpdateParams(false); },
                m_bEnable = true, m_iIndex = 0, m_strBtnText = "Refresh", m_strToolTipText = "Refresh the current list", m_icon = Properties.Resources.Refresh });

            // The chained assignment sets this button's index to 1 and also stores 1 in
            // IndexButtonGetPNClearFilter; the same FastSearchPN call is bound to
            // Shift+double-click in InitActionSqlListPCBA.
            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormPCBAStockDetails.FastSearchPN(); },
                m_bEnable = true, m_iIndex = IndexButtonGetPNClearFilter = 1, m_strBtnText = "get PN (S+DClic)", m_strToolTipText = "Get The PN and put it in filter criteria", m_icon = Properties.Resources.DragHand });

            // Passes the PCBA that is selected at click time, so an empty or unknown selection
            // ends in the "PCBA not found" message from MfrOrderPCBA.
            l_Button.Add(new STParamsButton()
            { m_ActButton = () => { MfrOrderPCBA(m_Main.FormPCBAStockDetails.PCBASelected); }, m_bEnable = true, m_iIndex = 2, m_strBtnText = "Manufacturing order...", m_strToolTipText = "Open the manufacturing order window", m_icon = Properties.Resources.Manufacturing });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormPCBAStockDetails.ExportCurrentTable(); },
                m_bEnable = true, m_iIndex = 3, m_strBtnText = "Print...", m_strToolTipText = "Print the current view for a BOM preparation", m_icon = Properties.Resources.Print });

            // Makes the same call as the plain double-click handler, passing the stock SQL list
            // together with the selected part number.
            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.m_ActTabPN.PNDetails(m_Main.FormPCBAStockDetails.PartNumberSelected, m_Main.FormPCBAStockDetails.m_SqlListPCBAStock, true); },
                m_bEnable = true, m_iIndex = 4, m_strBtnText = "View PN/MPNs (DClic)", m_strToolTipText = "Show the MPNs of th selected PN", m_icon = Properties.Resources.ViewMPN });

            // The on-order check box is reduced to a bool: Checked and Indeterminate both give
            // true, and only Unchecked gives false. The reserved state is passed through
            // unchanged.
            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.m_ActTabPN.ViewStockPn(m_Main.FormPCBAStockDetails.PartNumberSelected, m_Main.FormPCBAStockDetails.m_SqlListPCBAStock, (m_Main.FormPCBAStockDetails.OnOrderCheckedState != CheckState.Unchecked), m_Main.FormPCBAStockDetails.ReservedCheckedState); },
                m_bEnable = true, m_iIndex = 5, m_strBtnText = "Stock (C+DClic)", m_strToolTipText = "Show the current PN stock", m_icon = Properties.Resources.Stock });

            return l_Button;
        }

        /// <summary>
        /// Maps the three double-click variants on the PCBA stock list to the same actions as
        /// buttons 1, 4 and 5: Shift searches the PN, a plain double-click opens the PN/MPN
        /// details, and Control opens the stock view.
        /// </summary>
        public ActionSQlList InitActionSqlListPCBA()
        {
            return new ActionSQlList()
            {
                m_ActDClickShiftSqlList = () => { m_Main.FormPCBAStockDetails.FastSearchPN(); },
                m_ActDClickSqlList = () => { m_Main.m_ActTabPN.PNDetails(m_Main.FormPCBAStockDetails.PartNumberSelected, m_Main.FormPCBAStockDetails.m_SqlListPCBAStock, true); },
                m_ActDClickControlSqlList = () => { m_Main.m_ActTabPN.ViewStockPn(m_Main.FormPCBAStockDetails.PartNumberSelected, m_Main.FormPCBAStockDetails.m_SqlListPCBAStock, (m_Main.FormPCBAStockDetails.OnOrderCheckedState != CheckState.Unchecked), m_Main.FormPCBAStockDetails.ReservedCheckedState); },
            };
        }
    }
}
