/*
 * Supplies the button lists for the PN check box window, which is used while parts are prepared
 * against a manufacturing order. The navigation buttons close that window, then use CheckMfgOrder
 * to confirm the manufacturing order form is still open, and then ask m_ActMfrOrder.CheckPrepPN to
 * open the next or previous PN. The values that call needs from the check box form are read before
 * the form is closed. The "OK" variants go on only when UpdateStock returns true, and they then
 * refresh the manufacturing order list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GUI.Params;
using Tools;

namespace ZenreRo
{
    public class MainActionPNCheckBox
    {
        /// <summary>
        /// Main form that holds FormPNCheckBox, FormPNReturnBox and FormManufacturingOrder; the
        /// lambdas read these when a button is clicked.
        /// </summary>
        private readonly MainForm m_Main;

        /// <summary>
        /// Filled by the chained assignments in InitBtnPNCheckBoxTextBox, as is BackAllButtonIndex;
        /// both stay 0 until that method has run.
        /// </summary>
        public int GetJustButtonIndex { get; private set; }
        public int BackAllButtonIndex { get; private set; }

        #region Constructor

        /// <summary>
        /// Class to manage the Main Form PNCheckBox
        /// </summary>
        /// <param name="x_Main">The main form</param>
        public MainActionPNCheckBox(MainForm x_Main)
        {
            m_Main = x_Main;
        }

        #endregion

        /// <summary>
        /// If the form Mfg order has been closed the form are closed
        /// </summary>
        public bool CheckMfgOrder()
        {
            // Guards each step that reads FormManufacturingOrder after the check box window has
            // closed.
            bool l_bRet = true;
            // A null reference is taken to mean the order form was closed. The caller gets false,
            // and both child windows are closed so that neither stays open without the order form.
            if (m_Main.FormManufacturingOrder == null)
            {
                MessageBox.Show("The form Manufacturing order has been closed\nPlease re-open it", "CheckPN", MessageBoxButtons.OK, MessageBoxIcon.Error);
                l_bRet = false;
                m_Main.FormPNCheckBox?.Close();
                m_Main.FormPNReturnBox?.Close();
            }
            return l_bRet;
        }

        /// <summary>
        /// Create the button to be placed in the text box panel
        /// </summary>
        public List<STParamsButton> InitBtnPNCheckBoxTextBox()
        {
            // Index 0 is stored as GetJustButtonIndex and index 2 as BackAllButtonIndex.
            List<STParamsButton> l_Buttons = new List<STParamsButton>();
            // Labelled as taking only the required quantity from stock; the work itself is done by
            // InitValues on the check box form.
            l_Buttons.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormPNCheckBox.InitValues(); },
                m_bEnable = true, m_iIndex = GetJustButtonIndex = 0, m_strBtnText = "Get just", m_strToolTipText = "Get just the required quantity from stock" });

            l_Buttons.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormPNCheckBox.GetAll(); },
                m_bEnable = true, m_iIndex = 1, m_strBtnText = "Get all", m_strToolTipText = "Get all the stock out" });

            l_Buttons.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormPNCheckBox.GetBackAll(); },
                m_bEnable = true, m_iIndex = BackAllButtonIndex = 2, m_strBtnText = "Back all", m_strToolTipText = "Put back all the preparation in the stock" });

            return l_Buttons;
        }

        /// <summary>
        /// Create the button to be placed in the right hand side panel
        /// </summary>
        public List<STParamsButton> InitBtnPNCheckBoxRight()
        {
            // Every button except the SM902 entry sets m_relWidth to -20; the SM902 entry sets
            // none.
            List<STParamsButton> l_Button = new List<STParamsButton>();

            l_Button.Add(new STParamsButton()
            {
                m_ActButton = () =>
                {
                    // When UpdateStock returns false, nothing further happens and the window stays
                    // open.
                    if (m_Main.FormPNCheckBox.UpdateStock(m_Main))
                    {
                        // ExtraFilter and PNtoPT are copied into locals before Close, so they can
                        // still be passed to CheckPrepPN afterwards.
                        ManageStock.ExtraFilter l_extraFilter = m_Main.FormPNCheckBox.ExtraFilter;
                        bool l_bPNtoPT = m_Main.FormPNCheckBox.PNtoPT;
                        m_Main.FormPNCheckBox?.Close();
                        // Because the check box window is already closed here, a missing order
                        // form makes CheckMfgOrder show its error and close the return box, and
                        // the move to the next PN is skipped.
                        if (CheckMfgOrder())
                        {
                            // Moves on by passing NextPN along with the order form's remaining
                            // quantity, selected order, delivery note, BOM order ID and pot-return
                            // PCBA.
                            m_Main.m_ActMfrOrder.CheckPrepPN(
                            m_Main.FormManufacturingOrder.NextPN,
                            m_Main.FormManufacturingOrder.RemainQuantity,
                            m_Main.FormManufacturingOrder.SelectedMFGOrder,
                            m_Main.FormManufacturingOrder.SelectedDN,
                            m_Main.FormManufacturingOrder.BOMorderID,
                            l_extraFilter,
                            l_bPNtoPT,
                            m_Main.FormManufacturingOrder.PCBAforPotReturn);
                            // The refresh runs after CheckPrepPN and only on this path, so the
                            // list shows the stock that was just updated.
                            m_Main.FormManufacturingOrder?.RefreshMfgList(true, false);
                        }
                    }
                }, m_bEnable = true, m_iIndex = 0, m_strBtnText = "OK && Next", m_strToolTipText = "Create the preparation and set stock quantities & go to next PN of the list to be checked", m_icon = Properties.Resources.OkNext, m_relWidth = -20
            });

            // Performs the same navigation as "OK && Next", but without UpdateStock and without a
            // list refresh, so no preparation or quantity is written.
            l_Button.Add(new STParamsButton()
            {
                m_ActButton = () =>
                {
                    ManageStock.ExtraFilter l_extraFilter = m_Main.FormPNCheckBox.ExtraFilter;
                    bool l_bPNtoPT = m_Main.FormPNCheckBox.PNtoPT;
                    m_Main.FormPNCheckBox?.Close();
                    if (CheckMfgOrder())
                    {
                        m_Main.m_ActMfrOrder.CheckPrepPN(
                        m_Main.FormManufacturingOrder.NextPN,
                        m_Main.FormManufacturingOrder.RemainQuantity,
                        m_Main.FormManufacturingOrder.SelectedMFGOrder,
                        m_Main.FormManufacturingOrder.SelectedDN,
                        m_Main.FormManufacturingOrder.BOMorderID,
                        l_extraFilter,
                        l_bPNtoPT,
                        m_Main.FormManufacturingOrder.PCBAforPotReturn);
                    }
                }, m_bEnable = true, m_iIndex = 1, m_strBtnText = "Next", m_strToolTipText = "Go to next PN of the list to be checked (no prep. created and no stock quantities set)", m_icon = Properties.Resources.Next, m_relWidth = -20
            });

            l_Button.Add(new STParamsButton()
            {
                m_ActButton = () =>
                {
                    ManageStock.ExtraFilter l_extraFilter = m_Main.FormPNCheckBox.ExtraFilter;
                    bool l_bPNtoPT = m_Main.FormPNCheckBox.PNtoPT;
                    m_Main.FormPNCheckBox?.Close();
                    if (CheckMfgOrder())
                    {
                        // Differs from "Next" only in passing PreviousPN.
                        m_Main.m_ActMfrOrder.CheckPrepPN(
                        m_Main.FormManufacturingOrder?.PreviousPN,
                        m_Main.FormManufacturingOrder.RemainQuantity,
                        m_Main.FormManufacturingOrder.SelectedMFGOrder,
                        m_Main.FormManufacturingOrder.SelectedDN,
                        m_Main.FormManufacturingOrder.BOMorderID,
                        l_extraFilter,
                        l_bPNtoPT,
                        m_Main.FormManufacturingOrder.PCBAforPotReturn);
                    }
                }, m_bEnable = true, m_iIndex = 2, m_strBtnText = "Previous", m_strToolTipText = "Go to previous PN of the list to be checked (no prep. created and no stock quantities set)", m_icon = Properties.Resources.Previous, m_relWidth = -20
            });

            l_Button.Add(new STParamsButton()
            {
                m_ActButton = () =>
                {
                    // Saves and closes without moving to another PN; a false result from
                    // UpdateStock leaves the window open.
                    if (m_Main.FormPNCheckBox.UpdateStock(m_Main))
                    {
                        m_Main.FormPNCheckBox?.Close();
                        m_Main.FormManufacturingOrder?.RefreshMfgList(true,false);
                    }
                }, m_bEnable = true, m_iIndex = 3, m_strBtnText = "OK", m_strToolTipText = "Create the preparation and set stock quantities and close form", m_icon = Properties.Resources.Check, m_relWidth = -20
            });

            // GetPrep(true) is labelled as loading the first associated preparation.
            l_Button.Add(new STParamsButton() { m_ActButton = () => { m_Main.FormPNCheckBox.GetPrep(true); },
                m_bEnable = true, m_iIndex = 4, m_strBtnText = "Get 1st prep.", m_strToolTipText = "Get the first associated preparation", m_relWidth = -20 });

            l_Button.Add(new STParamsButton()
            { m_ActButton = () => { m_Main.FormPNCheckBox.Close(); }, m_bEnable = true, m_iIndex = 5, m_strBtnText = "Cancel", m_strToolTipText = "Close form (no prep. created and no stock quantities set)", m_relWidth = -20 });

            // Enabled only when SM902driveEnable is set in the hardware section of the ini
            // parameters. The action passes the stock list and its current "ID" value to
            // PNChooseStockBox.DriveSM902.
            l_Button.Add(new STParamsButton() { m_ActButton = () => { PNChooseStockBox.DriveSM902(m_Main, m_Main.FormPNCheckBox.SqlListStock, m_Main.FormPNCheckBox.SqlListStock.GetData("ID")); },
                m_bEnable = m_Main.IniParameters.Hardware.SM902driveEnable, m_iIndex = 6, m_strBtnText = "SM902 Drive", m_icon = Properties.Resources.DriveSM902 });

            return l_Button;
        }
    }
}
