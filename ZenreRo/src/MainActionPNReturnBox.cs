/*
 * Supplies the button lists for the PN return box, which handles the parts to be returned for a
 * delivery note of a manufacturing order. The navigation buttons close the return box, switch the
 * order form's quantity filter to "To return", and reopen the return flow on the next or previous
 * PN through m_ActMfrOrder.ReturnPNs. The save buttons act only when UpdateStock or
 * CleanAllPotReturn returns true.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GUI.Params;
using Tools;
using GUI;

namespace ZenreRo
{
    public class MainActionPNReturnBox
    {
        /// <summary>
        /// Main form; FormPNReturnBox and FormManufacturingOrder are read from it when a button is
        /// clicked.
        /// </summary>
        private readonly MainForm m_Main;

        public MainActionPNReturnBox(MainForm x_Main)
        {
            m_Main = x_Main;
        }

        /// <summary>
        /// Create the button to be placed in the tExt box panel, will be placed at the bottom
        /// </summary>
        public List<STParamsButton> InitBtnPNReturnBoxBottom()
        {
            // Both location buttons pass null and -1 as the last two arguments to the stock view
            // actions.
            List<STParamsButton> l_Buttons = new List<STParamsButton>();
            l_Buttons.Add(new STParamsButton()
            {
                m_ActButton = () => { m_Main.m_ActStockView.NewStockPN(m_Main.FormPNReturnBox.CurrentPartNumber, null, -1); },
                m_bEnable = true, m_iIndex = 0, m_strBtnText = "New Location", m_strToolTipText = "Add a new location for this PN", m_icon = Properties.Resources.Add
            });
                
            // StrStockID selects which stock location of the current PN is edited.
            l_Buttons.Add(new STParamsButton()
            {
                m_ActButton = () => { m_Main.m_ActStockView.EditStockPN(m_Main.FormPNReturnBox.CurrentPartNumber, m_Main.FormPNReturnBox.StrStockID, null, -1); },
                m_bEnable = true, m_iIndex = 1, m_strBtnText = "Edit Location", m_strToolTipText = "Edit the current location", m_icon = Properties.Resources.EditDoc
            });

            return l_Buttons;
        }

        /// <summary>
        /// Create the button to be placed in the tExt box panel
        /// </summary>
        public List<STParamsButton> InitBtnPNReturnBoxTextBox(SmartSqlList x_SmartSqlList)
        {
            // The SmartSqlList captured here is passed on to ReturnPNs by every navigation button.
            List<STParamsButton> l_Buttons = new List<STParamsButton>();
            // The quantity update gates the move: when UpdateStock returns false, the box stays
            // open and no move happens.
            l_Buttons.Add(new STParamsButton() { m_ActButton = () => { if (m_Main.FormPNReturnBox.UpdateStock()) GoNextPrevious(true, true, x_SmartSqlList); },
                m_bEnable = true, m_iIndex = 0, m_strBtnText = "OK && Next", m_strToolTipText = "Set quantities && go to next PN of the list to be checked", m_icon = Properties.Resources.OkNext });

            l_Buttons.Add(new STParamsButton() { m_ActButton = () => GoNextPrevious(false, true, x_SmartSqlList),
                m_bEnable = true, m_iIndex = 1, m_strBtnText = "Next", m_strToolTipText = "Go to next PN of the list to be checked (no quantities refreshed)", m_icon = Properties.Resources.Next });

            l_Buttons.Add(new STParamsButton() { m_ActButton = () => GoNextPrevious(false, false, x_SmartSqlList),
                m_bEnable = true, m_iIndex = 2, m_strBtnText = "Previous", m_strToolTipText = "Go to previous PN of the list to be checked (no quantities refreshed)", m_icon = Properties.Resources.Previous });

            l_Buttons.Add(new STParamsButton() { m_ActButton = () => { if (m_Main.FormPNReturnBox.UpdateStock()) { m_Main.FormPNReturnBox?.Close(); m_Main.FormManufacturingOrder?.RefreshMfgList(true,false); } },
                m_bEnable = true, m_iIndex = 3, m_strBtnText = "OK", m_strToolTipText = "Set quantities and close form", m_icon = Properties.Resources.Check });

            // Index 4 holds a hidden, disabled entry whose action does nothing, which leaves
            // Cancel at index 5.
            l_Buttons.Add(new STParamsButton()
            { m_ActButton = () => { }, m_bEnable = false, m_iIndex = 4, m_strBtnText = "Hidden button", m_bHide = true });

            l_Buttons.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormPNReturnBox.Close(); },
                m_bEnable = true, m_iIndex = 5, m_strBtnText = "Cancel", m_strToolTipText = "Close form" });

            // Clears every potential return part of the delivery note without updating stock; the
            // box closes and the list refreshes only when CleanAllPotReturn returns true.
            l_Buttons.Add(new STParamsButton() { m_ActButton = () => {if(m_Main.FormPNReturnBox.CleanAllPotReturn()) { m_Main.FormPNReturnBox?.Close(); m_Main.FormManufacturingOrder?.RefreshMfgList(true,false); } },
                m_bEnable = true, m_iIndex = 6, m_strBtnText = "Clean All !!", m_strToolTipText = "Clean all Potential Return Parts of this delivery note WITHOUT any stock update" });

            return l_Buttons;
        }

        /// <summary>
        /// x_refresh asks for a list refresh after the move, and x_next chooses NextPN over
        /// PreviousPN.
        /// </summary>
        private void GoNextPrevious(bool x_refresh, bool x_next, SmartSqlList x_SmartSqlList)
        {
            m_Main.FormPNReturnBox.Close();
            // The filter is set to "To return" before NextPN or PreviousPN is read; the text is
            // written only when it differs.
            if (m_Main.FormManufacturingOrder.m_CBQtyFilter.Text != "To return") m_Main.FormManufacturingOrder.m_CBQtyFilter.Text = "To return";
            string l_strPN = (x_next) ? m_Main.FormManufacturingOrder.NextPN : m_Main.FormManufacturingOrder.PreviousPN;
            
            m_Main.m_ActMfrOrder.ReturnPNs(l_strPN, 
                m_Main.FormManufacturingOrder.PCBASelected, 
                m_Main.FormManufacturingOrder.PotentialReturned, 
                m_Main.FormManufacturingOrder.SelectedDN, 
                m_Main.FormManufacturingOrder.SelectedMFGOrder,
                x_SmartSqlList);
            // Only "OK && Next" passes true, so plain Next and Previous leave the list
            // unrefreshed.
            if (x_refresh) m_Main.FormManufacturingOrder?.RefreshMfgList(true, false);
        }
    }
}
