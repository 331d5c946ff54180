using System.Collections.Generic;
using System.Windows.Forms;
using GUI;
using GUI.Params;
using Tools;

namespace ZenreRo
{
    /// <summary>
    /// Builds the buttons and the list actions of the manufacturing order window, and opens its
    /// pick dialog (PNCheckBox) and its return dialog (PNreturnBox).
    /// </summary>
    public class MainActionMfrOrder
    {
        private readonly MainForm m_Main;

        #region Constructor

        /// <summary>
        /// Manage the actions on the manufacturing order form
        /// </summary>
        /// <param name="x_Main">The main form</param>
        public MainActionMfrOrder(MainForm x_Main)
        {
            m_Main = x_Main;
        }

        #endregion

        /// <summary>
        /// Open the pick dialog that prepares the PN from stock into the delivery note
        /// </summary>
        /// <param name="x_strPN">PN to prepare; null when the end of the list has been reached</param>
        /// <param name="x_iRemainQty">Quantity still required for the manufacturing order</param>
        /// <param name="x_strMFGOrder">The manufacturing order</param>
        /// <param name="x_strDN">The delivery note receiving the preparation (not sent yet)</param>
        /// <param name="x_strBOMorderID">The preparation to load, null or "" for none</param>
        /// <param name="x_ExtraFilter">Reserved / on order / PT filter of the stock list, kept from the previous PN</param>
        /// <param name="x_bPNtoPT">Move the rest of the location to the PT, kept from the previous PN</param>
        /// <param name="x_strPCBAforPotReturn">PCBA whose reserved and on order stock is offered</param>
        public void CheckPrepPN(string x_strPN, int x_iRemainQty, string x_strMFGOrder, string x_strDN, string x_strBOMorderID,
            ManageStock.ExtraFilter x_ExtraFilter, bool x_bPNtoPT, string x_strPCBAforPotReturn)
        {
            // NextPN and PreviousPN give null past the ends of the list.
            if (x_strPN == null)
            {
                MessageBox.Show("End of the list reached", "Check PN", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (!m_Main.RequestSimplifier.PNExist(x_strPN))
            {
                MessageBox.Show("Part Number '" + x_strPN + "' not found\nPlease select a PN in the list", "Check PN", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // IsDNSent gives -1 for an unknown DN and 1 for a sent one: only a DN in preparation
            // can receive parts.
            else if (m_Main.RequestSimplifier.IsDNSent(x_strDN) != 0)
            {
                MessageBox.Show("The delivery note '" + x_strDN + "' is not found or already sent\nPlease select or create a delivery note in preparation", "Check PN", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                m_Main.FormPNCheckBox = new PNCheckBox(m_Main.DVPELEC, m_Main.Params.SqlListStockDetailsStock, x_strPN, x_iRemainQty, x_strMFGOrder, x_strDN,
                    x_strBOMorderID, x_ExtraFilter, x_bPNtoPT, x_strPCBAforPotReturn, m_Main.m_ActPNCheckBox);
            }
        }

        /// <summary>
        /// Open the return dialog that puts the potential return of the PN back into stock
        /// </summary>
        /// <param name="x_strPN">PN to return; null when the end of the list has been reached</param>
        /// <param name="x_strPCBA">The PCBA of the manufacturing order</param>
        /// <param name="x_iPotRet">Potential return of the PN for the delivery note</param>
        /// <param name="x_strDN">The sent delivery note</param>
        /// <param name="x_strMFGOrder">The manufacturing order</param>
        /// <param name="x_SmartSqlList">The list the Next and Previous buttons step through</param>
        public void ReturnPNs(string x_strPN, string x_strPCBA, int x_iPotRet, string x_strDN, string x_strMFGOrder, SmartSqlList x_SmartSqlList)
        {
            if (x_strPN == null)
            {
                MessageBox.Show("End of the list reached", "Return PN", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (!m_Main.RequestSimplifier.PNExist(x_strPN))
            {
                MessageBox.Show("Part Number '" + x_strPN + "' not found\nPlease select a PN in the 'To return' list", "Return PN", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // PNreturnBox writes $CurrentPN into the parameters it gets, so it gets a copy.
                m_Main.FormPNReturnBox = new PNreturnBox(m_Main.DVPELEC, (SqlListParameters)m_Main.Params.SqlListStockDetailsStock.Clone(), x_strPN, x_strPCBA,
                    x_iPotRet, x_strDN, x_strMFGOrder, m_Main.m_ActPNReturnBox.InitBtnPNReturnBoxTextBox(x_SmartSqlList), m_Main.m_ActPNReturnBox.InitBtnPNReturnBoxBottom(), true);
            }
        }

        /// <summary>
        /// Plain double click prepares the selected PN ("To return" view: returns it), Shift shows
        /// the PN details and Control shows its stock, as the buttons say.
        /// </summary>
        public ActionSQlList InitActionSqlListDelivery()
        {
            return new ActionSQlList()
            {
                m_ActDClickSqlList = () => { PrepareOrReturnSelectedPN(); },
                m_ActDClickShiftSqlList = () => { m_Main.m_ActTabPN.PNDetails(m_Main.FormManufacturingOrder.PartNumberSelected, m_Main.FormManufacturingOrder.m_SqlListDelivery, true); },
                m_ActDClickControlSqlList = () => { m_Main.m_ActTabPN.ViewStockPn(m_Main.FormManufacturingOrder.PartNumberSelected, m_Main.FormManufacturingOrder.m_SqlListDelivery, false, CheckState.Indeterminate, m_Main.FormManufacturingOrder.RemainQuantity, true); },
            };
        }

        /// <summary>
        /// Create the list of the buttons at the bottom of the manufacturing order window
        /// </summary>
        public List<STParamsButton> InitListMfrOrderButton()
        {
            List<STParamsButton> l_Button = new List<STParamsButton>();

            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormManufacturingOrder.RefreshMfgList(true, true); },
                m_bEnable = true, m_iIndex = 0, m_strBtnText = "Refresh", m_strToolTipText = "Refresh the lists", m_icon = Properties.Resources.Refresh });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { EditMfgOrder(m_Main.FormManufacturingOrder.PCBASelected, null); },
                m_bEnable = true, m_iIndex = 1, m_strBtnText = "New MFG order", m_strToolTipText = "Add a new manufacturing order for this PCBA", m_icon = Properties.Resources.Manufacturing });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { EditMfgOrder(m_Main.FormManufacturingOrder.PCBASelected, m_Main.FormManufacturingOrder.SelectedMFGOrder); },
                m_bEnable = true, m_iIndex = 2, m_strBtnText = "Edit MFG order", m_strToolTipText = "Modify the selected manufacturing order", m_icon = Properties.Resources.EditDoc });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormManufacturingOrder.NewDeliveryNote(); },
                m_bEnable = true, m_iIndex = 3, m_strBtnText = "New DN", m_strToolTipText = "Add a new delivery note to the selected manufacturing order", m_icon = Properties.Resources.DNadd });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { EditDeliveryNote(m_Main.FormManufacturingOrder.DeliveryNoteSelected); },
                m_bEnable = true, m_iIndex = 4, m_strBtnText = "Edit DN", m_strToolTipText = "Modify the selected delivery note", m_icon = Properties.Resources.DNEdit });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormManufacturingOrder.DeleteDeliveryNote(); },
                m_bEnable = true, m_iIndex = 5, m_strBtnText = "Delete DN", m_strToolTipText = "Delete the selected delivery note (not sent and without prepared PN)", m_icon = Properties.Resources.DNremove });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { CheckPrepSelectedPN(); },
                m_bEnable = true, m_iIndex = 6, m_strBtnText = "Check PN (DClic)", m_strToolTipText = "Prepare the selected PN from stock into the delivery note", m_icon = Properties.Resources.CheckSM902 });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { ReturnSelectedPN(); },
                m_bEnable = true, m_iIndex = 7, m_strBtnText = "Return PN", m_strToolTipText = "Put the potential return of the selected PN back into stock", m_icon = Properties.Resources.Return });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormManufacturingOrder.SendDeliveryNote(); },
                m_bEnable = true, m_iIndex = 8, m_strBtnText = "Send DN...", m_strToolTipText = "Export the selected delivery note and set it as sent", m_icon = Properties.Resources.DNsend });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormManufacturingOrder.ExportCurrentTable(); },
                m_bEnable = true, m_iIndex = 9, m_strBtnText = "Export view...", m_strToolTipText = "Export the current view into an excel file", m_icon = Properties.Resources.Export });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.m_ActTabPN.PNDetails(m_Main.FormManufacturingOrder.PartNumberSelected, m_Main.FormManufacturingOrder.m_SqlListDelivery, true); },
                m_bEnable = true, m_iIndex = 10, m_strBtnText = "View PN/MPNs (S+DClic)", m_strToolTipText = "Show the MPNs of the selected PN", m_icon = Properties.Resources.ViewMPN });

            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.m_ActTabPN.ViewStockPn(m_Main.FormManufacturingOrder.PartNumberSelected, m_Main.FormManufacturingOrder.m_SqlListDelivery, false, CheckState.Indeterminate, m_Main.FormManufacturingOrder.RemainQuantity, true); },
                m_bEnable = true, m_iIndex = 11, m_strBtnText = "Stock (C+DClic)", m_strToolTipText = "Show the stock of the selected PN", m_icon = Properties.Resources.Stock });

            return l_Button;
        }

        /// <summary>
        /// Double click: the "To return" view returns the PN, every other view prepares it.
        /// </summary>
        private void PrepareOrReturnSelectedPN()
        {
            if (m_Main.FormManufacturingOrder.m_CBQtyFilter.Text == "To return") ReturnSelectedPN();
            else CheckPrepSelectedPN();
        }

        /// <summary>
        /// Open the pick dialog on the selected PN, with the default filter: free stock plus the
        /// stock reserved or on order for this PCBA, every cabinet.
        /// </summary>
        private void CheckPrepSelectedPN()
        {
            ManufacturingOrder l_Form = m_Main.FormManufacturingOrder;
            CheckPrepPN(l_Form.PartNumberSelected, l_Form.RemainQuantity, l_Form.SelectedMFGOrder, l_Form.SelectedDN, l_Form.BOMorderID,
                new ManageStock.ExtraFilter() { m_reserved = CheckState.Indeterminate, m_onOrder = CheckState.Indeterminate, m_paterNoster = CheckState.Indeterminate },
                false, l_Form.PCBAforPotReturn);
        }

        /// <summary>
        /// Open the return dialog on the selected PN of the "To return" view; the view is shown
        /// first when another one is selected.
        /// </summary>
        private void ReturnSelectedPN()
        {
            ManufacturingOrder l_Form = m_Main.FormManufacturingOrder;
            if (l_Form.m_CBQtyFilter.Text != "To return")
            {
                l_Form.m_CBQtyFilter.Text = "To return";
                MessageBox.Show("Please select the PN to return in the 'To return' list", "Return PN", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ReturnPNs(l_Form.PartNumberSelected, l_Form.PCBASelected, l_Form.PotentialReturned, l_Form.SelectedDN, l_Form.SelectedMFGOrder, l_Form.m_SqlListDelivery);
        }

        /// <summary>
        /// Open the manufacturing order form: a new order of the PCBA when x_strMFGOrder is null,
        /// else the given order. The order window is refreshed when the form has written.
        /// </summary>
        private void EditMfgOrder(string x_strPCB, string x_strMFGOrder)
        {
            if (x_strMFGOrder != null && !m_Main.RequestSimplifier.FieldValueExists("MFGorder", "MFG Order", x_strMFGOrder))
            {
                MessageBox.Show("Manufacturing order not found, please select one in the list", "MfrOrder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            AddInDataBase l_FormAdd = new AddInDataBase(m_Main.DVPELEC, "MFGorder");
            m_Main.FormAdd = l_FormAdd;
            if (x_strMFGOrder != null) l_FormAdd.ChangeMode(x_strMFGOrder);
            else l_FormAdd.SetValue("MFGorder", "PCBA", x_strPCB, true);
            l_FormAdd.OnAfterClosing += () => { if (l_FormAdd.HasBeenSentToDB) m_Main.FormManufacturingOrder?.RefreshMfgList(false, true); };
        }

        /// <summary>
        /// Open the delivery note form of the given DN; the order window is refreshed when the
        /// form has written.
        /// </summary>
        private void EditDeliveryNote(string x_strDN)
        {
            if (!m_Main.RequestSimplifier.FieldValueExists("BL", "DN N°", x_strDN))
            {
                MessageBox.Show("Delivery note not found, please select one", "MfrOrder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            AddInDataBase l_FormAdd = new AddInDataBase(m_Main.DVPELEC, "BL");
            m_Main.FormAdd = l_FormAdd;
            l_FormAdd.ChangeMode(x_strDN);
            l_FormAdd.OnAfterClosing += () => { if (l_FormAdd.HasBeenSentToDB) m_Main.FormManufacturingOrder?.RefreshMfgList(true, false); };
        }
    }
}
