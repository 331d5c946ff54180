/*
 * Manages stock locations of a part number. It opens an AddInDataBase entry form for a new or
 * edited Stock row, with helper buttons that fill in the first empty PT or CA drawer. It also
 * relabels and prefills fields when "On Order" is checked and validates values before they are
 * written. It deletes rows, drives the SM902 and refreshes every open stock-related window after a
 * change. NewStockPN must create m_Main.FormAdd before AddAdditionalCheckBox reads its fields. The
 * checkbox handlers share m_onOrderChk and the m_1stOnOrderChecked gate, which EditStockPN lowers
 * while ChangeMode loads an existing row.
 */
using ZenreRo.Properties;
using GUI;
using GUI.Params;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tools;

namespace ZenreRo
{
    // Actions called from MainForm                                         
    public class MainActionStockView
    {
        readonly private MainForm m_Main;

        /// <summary>
        /// Gate for the checkbox handlers. When it is false they only swap field labels, and they
        /// neither load presets, clear fields nor uncheck the other checkbox.
        /// </summary>
        private bool m_1stOnOrderChecked = false;
        /// <summary>
        /// The "On Order" checkbox of the current FormAdd. It is kept as a field so the Reserved
        /// handler can uncheck it, and it is replaced on every NewStockPN call.
        /// </summary>
        private SmartCheckBoxThreeState m_onOrderChk = null;

        public MainActionStockView(MainForm x_Main)
        {
            m_Main = x_Main;
        }

        /// <summary>
        /// The PN must exist, otherwise only an error box appears. With x_requiredQty at its
        /// default of -1 the "Get required qty" button is not added. x_onAfterClosing runs only if
        /// the form actually sent data to the database.
        /// </summary>
        public void NewStockPN(string x_strPartNumber, Action x_onAfterClosing = null, int x_requiredQty = -1)
        {
            if (m_Main.RequestSimplifier.PNExist(x_strPartNumber))
            {
                // Callback handed to the AddInDataBase constructor, which receives the form as x_a
                // and attaches the location helper buttons to its fields.
                Action<AddInDataBase> InitBtnForm = delegate (AddInDataBase x_a)
                {
                    // Pater Noster location
                    x_a.AddButton("Stock", "Cabinet/Shelf", "Get 1st empty PT...", () =>
                    {
                        // Element 0 is used as the drawer and element 1 as the box. An empty
                        // drawer means no free PT slot was found.
                        string[] l_strPT = PaterNoster.getFirstEmptyPT(m_Main.DVPELEC);
                        if (string.IsNullOrEmpty(l_strPT[0])) MessageBox.Show("The 1st empty PT drawer/box has not been found", "Get 1st Empty PT drawer/box");
                        else
                        {
                            if (MessageBox.Show("Set the stock location to 1st empty PT location found : PT/" + l_strPT[0] + "/" + l_strPT[1] + " ?", "Get 1st Empty PT drawer/box", MessageBoxButtons.OKCancel) == DialogResult.OK)
                            {
                                // A PT location is the fixed shelf "PT" plus the returned drawer
                                // and box, with "bulk" conditioning. DataChanged marks the form as
                                // modified.
                                x_a.SetValue("Stock", "Cabinet/Shelf", "PT", false);
                                x_a.SetValue("Stock", "Drawer", l_strPT[0], false);
                                x_a.SetValue("Stock", "Box", l_strPT[1], false);
                                x_a.SetValue("Stock", "Conditioning", "bulk", true);
                                x_a.DataChanged = true;
                            }
                        }
                    });
                    x_a.AddButton("Stock", "Drawer", "Get 1st empty CA...", () =>
                    {
                        // The CA search needs a concrete carousel name, so the current
                        // Cabinet/Shelf text must already start with "CA_" and is passed as the
                        // carousel to search.
                        string l_carousel = x_a.GetValue("Stock", "Cabinet/Shelf");
                        if (!l_carousel.StartsWith("CA_")) { MessageBox.Show("The 'Cabinet/Shelf' should start with 'CA_', impossible to get 1st empty carousel drawer", "Get 1st Empty CA drawer/box"); return; }
                        string[] l_strPT = PaterNoster.getFirstEmptyCA(m_Main.DVPELEC, l_carousel);
                        if (string.IsNullOrEmpty(l_strPT[0])) MessageBox.Show("The 1st empty CA drawer/box has not been found", "Get 1st Empty CA drawer/box");
                        else
                        {
                            if (MessageBox.Show("Set the stock location to 1st empty CA location found : " + l_carousel + "/" + l_strPT[0] + "/" + l_strPT[1] + " ?", "Get 1st Empty CA drawer/box", MessageBoxButtons.OKCancel) == DialogResult.OK)
                            {
                                x_a.SetValue("Stock", "Drawer", l_strPT[0], false);
                                x_a.SetValue("Stock", "Box", l_strPT[1], false);
                                // Unlike the PT helper, the CA helper also sets Reserved to "1"
                                // and keeps the shelf the user typed.
                                x_a.SetValue("Stock", "Reserved", "1", false);
                                x_a.SetValue("Stock", "Conditioning", "bulk", true);
                                x_a.DataChanged = true;
                            }
                        }
                    });
                    // Button to update 'OnOrder' button(s)
                    x_a.AddButton("Stock", "On Order", "Edit 'On Order' Preset", () => { IniFile.OpenFileStockIniParams(); });
                    // Button to update 'Planned Use'
                    if (x_requiredQty >= 0)
                    {
                        // Writes the captured x_requiredQty, for example 25, as "25" into Planned
                        // Use.
                        x_a.AddButton("Stock", "Planned Use", "Get required qty", () => { x_a.SetValue("Stock", "Planned Use", x_requiredQty.ToString(), false); });
                    }
                };
                // Raised before the form is built, so a new entry gets the full On Order and
                // Reserved behaviour. EditStockPN lowers it only around ChangeMode.
                m_1stOnOrderChecked = true;
                m_Main.FormAdd = new AddInDataBase(m_Main.DVPELEC,
                                                            m_Main.Params.InsertFilterStock,
                                                            null,
                                                            InitBtnForm);

                m_Main.FormAdd.SetValue("Stock", "Part Number", x_strPartNumber);
                // The stock views refresh, and the caller's callback runs, only when
                // HasBeenSentToDB is set, so a cancelled form changes nothing.
                m_Main.FormAdd.OnAfterClosing += () => { if (m_Main.FormAdd.HasBeenSentToDB) { ActionRefreshStock(); x_onAfterClosing?.Invoke(); } };
                // The validation result of OnBeforeUpdate is returned, and the x_multi argument is
                // ignored.
                m_Main.FormAdd.OnBeforeUpdate += (x_multi) => OnBeforeUpdate();
                AddAdditionalCheckBox();
            }
            else
            {
                MessageBox.Show("PartNumber not found in the database\nPlease select a row", "New stock", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Needs m_Main.FormAdd to exist, since it looks the Reserved, On Order, Conditioning and
        /// text fields up by field name. Any field not found is simply skipped.
        /// </summary>
        private void AddAdditionalCheckBox()
        {
            var l_fields = m_Main.FormAdd.InsertFields;

            // On Order checkbox replacing Reserved checkbox
            var l_reservedChk = l_fields.SmartCheckBox.Find(s => s.Params.Field == "Reserved");
            m_onOrderChk = l_fields.SmartCheckBox.Find(s => s.Params.Field == "On Order");
            if (m_onOrderChk != null)
            {
                m_onOrderChk.SetToolTip("Change the 'StockIni.json' file in the application directory to auto-initialize the OnOrder fields");
                m_onOrderChk.ActStateChanged = () =>
                {
                    IniFile.StockIniParameters l_stockIni = null;
                    // A checkbox value of "1" means checked.
                    bool l_onOrder = (m_onOrderChk.InputCheckBox == "1");
                    if (l_onOrder && m_1stOnOrderChecked)
                    {
                        // The preset is loaded only when On Order is being checked with the gate
                        // open. The ?: expressions below dereference l_stockIni only in that same
                        // case, and otherwise write "".
                        IniFile.GetStockIniParams(ref l_stockIni);
                        // Checking On Order clears Reserved, and the Reserved handler does the
                        // reverse, so with the gate open the two stay mutually exclusive.
                        if (l_reservedChk != null) l_reservedChk.InputCheckBox = "0";
                    }
                    SmartList l_condList = l_fields.SmartList.Find(s => s.Params.Field == "Conditioning");
                    if (l_condList != null && m_1stOnOrderChecked) l_condList.InputList = l_onOrder ? l_stockIni.Conditioning : "";
                    SmartTextBox l_txtRemark = l_fields.InputTextBox.Find(s => s.Params.Field == "Cabinet/Shelf");
                    // While On Order is checked, the labels change: Cabinet/Shelf shows "Remark
                    // :", Drawer "Distributor :", Box "User :" and Remark "PCBA prod. :". Labels
                    // switch even with the gate closed, so an edited on-order row shows the
                    // on-order labels. Example: checking On Order on a new entry puts the preset
                    // Distributor in Drawer, and unchecking it empties Drawer and restores "Drawer
                    // :".
                    if (l_txtRemark != null) l_txtRemark.SearchText = l_onOrder ? "Remark :" : "Cabinet/Shelf :";
                    SmartTextBox l_txtDistributor = l_fields.InputTextBox.Find(s => s.Params.Field == "Drawer");
                    if (l_txtDistributor != null)
                    {
                        l_txtDistributor.SearchText = l_onOrder ? "Distributor :" : "Drawer :";
                        if (m_1stOnOrderChecked) l_txtDistributor.InputTextBox = l_onOrder ? l_stockIni.Distributor : "";
                    }
                    SmartTextBox l_txtUser = l_fields.InputTextBox.Find(s => s.Params.Field == "Box");
                    if (l_txtUser != null)
                    {
                        l_txtUser.SearchText = l_onOrder ? "User :" : "Box :";
                        if (m_1stOnOrderChecked) l_txtUser.InputTextBox = l_onOrder ? l_stockIni.User : "";
                    }
                    SmartTextBox l_txtPCBAprod = l_fields.InputTextBox.Find(s => s.Params.Field == "Remark");
                    if (l_txtPCBAprod != null)
                    {
                        l_txtPCBAprod.SearchText = l_onOrder ? "PCBA prod. :" : "Remark :";
                        if (m_1stOnOrderChecked) l_txtPCBAprod.InputTextBox = l_onOrder ? l_stockIni.PCBAprod : "";
                    }
                };
            }

            //  Reserved checkbox
            if (l_reservedChk != null)
            {
                l_reservedChk.ActStateChanged = () =>
                {
                    // Acts only with the gate open, so loading a reserved row during an edit
                    // leaves On Order untouched.
                    if (l_reservedChk.InputCheckBox == "1" && m_1stOnOrderChecked)
                    {
                        if (m_onOrderChk != null) m_onOrderChk.InputCheckBox = "0";
                    }
                };
            }
        }

        /// <summary>
        /// Returns true when the values may be written. Checks run in order, Stock, then Planned
        /// Use, then location, and the first failure shows its message and returns false.
        /// </summary>
        bool OnBeforeUpdate()
        {
            bool l_result = true;
            // Check 'Stock' field
            string l_field = m_Main.FormAdd.GetValue("Stock", "Stock");
            if (!Utils.CheckForNumber(l_field))
            {
                MessageBox.Show("'Stock' field is not a number.\nPlease correct it...", "Add/Modify stock", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Check 'Planned Use' field
            l_field = m_Main.FormAdd.GetValue("Stock", "Planned Use");
            if (!Utils.CheckForNumber(l_field))
            {
                MessageBox.Show("'Planned Use' field is not a number.\nPlease correct it...", "Add/Modify stock", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // check Position to avoid empty location
            string l_Shelf = m_Main.FormAdd.GetValue("Stock", "Cabinet/Shelf");
            // Only the exact shelf "PT" and shelves starting with "CA_" get a slot check. Every
            // other shelf passes. The PaterNoster check returns an error text, and an empty text
            // means the slot is accepted.
            if (l_Shelf == "PT")
            {
                string l_Drawer = m_Main.FormAdd.GetValue("Stock", "Drawer");
                string l_Box = m_Main.FormAdd.GetValue("Stock", "Box");
                string l_id = m_Main.FormAdd.GetValue("Stock", "ID");
                string l_error = PaterNoster.CheckNewPTStock(m_Main.DVPELEC, l_Drawer, l_Box, l_id);
                l_result = string.IsNullOrEmpty(l_error);
                if (!l_result) MessageBox.Show(l_error, "Add/Modify stock", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            else if (l_Shelf.StartsWith("CA_"))
            {
                string l_Drawer = m_Main.FormAdd.GetValue("Stock", "Drawer");
                string l_Box = m_Main.FormAdd.GetValue("Stock", "Box");
                string l_id = m_Main.FormAdd.GetValue("Stock", "ID");
                string l_error = PaterNoster.CheckNewCAStock(m_Main.DVPELEC, l_Shelf, l_Drawer, l_Box, l_id);
                l_result = string.IsNullOrEmpty(l_error);
                if (!l_result) MessageBox.Show(l_error, "Add/Modify stock", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return l_result;
        }

        /// <summary>
        /// Both the stock ID and the PN must exist. The form is built by NewStockPN, and then
        /// ChangeMode loads the row with the gate lowered. That way a state change fired while
        /// loading only relabels fields instead of applying presets or unchecking the other box.
        /// LockModify is set afterwards.
        /// </summary>
        public void EditStockPN(string x_strPartNumber, string x_strStockID, Action x_onAfterClosing = null, int x_requiredQty = -1)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("Stock", "ID", x_strStockID) && m_Main.RequestSimplifier.PNExist(x_strPartNumber))
            {
                NewStockPN(x_strPartNumber, x_onAfterClosing, x_requiredQty);
                m_1stOnOrderChecked = false;
                m_Main.FormAdd.ChangeMode(x_strStockID);
                m_1stOnOrderChecked = true;
                m_Main.FormAdd.LockModify = true;
            }
            else MessageBox.Show("Please select a PN in the list\nOr add a new location if the list is empty", "Edit stock is impossible", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void DriveSM902(string x_strStockID)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("Stock", "ID", x_strStockID))
            {
                // The location comes from the row selected in FormViewStockPN, and the ID is only
                // checked for existence. Any shelf starting with "CA" is accepted here, and the
                // drive port is the PT port for "PT" and the CA port otherwise.
                string l_Shelf = m_Main.FormViewStockPN.GetInfoSelected("Cabinet/Shelf");
                string l_Drawer = m_Main.FormViewStockPN.GetInfoSelected("Drawer");
                string l_Box = m_Main.FormViewStockPN.GetInfoSelected("Box");
                if (l_Shelf == "PT" || l_Shelf.StartsWith("CA"))
                {
                    string l_port = (l_Shelf == "PT") ? m_Main.IniParameters.Hardware.SM902PTdrivePort : m_Main.IniParameters.Hardware.SM902CAdrivePort;
                    PaterNoster.Drive(l_Shelf, l_Drawer, l_Box, l_port);
                }
                else MessageBox.Show("The 'Cabinet/Shelf' location should be 'PT' or starting with 'CA' in order to drive the SM902", "Drive SM902", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show("Please select a PN Location in the list\nOr add a new location if the list is empty", "Drive SM902", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Refreshes the PN tab list, if any, and every open window of the listed stock-related
        /// form types, so that all views reflect the change.
        /// </summary>
        private void ActionRefreshStock()
        {
            m_Main.MTabPN?.RefreshList();
            foreach (PNDetails l_x in Application.OpenForms.OfType<PNDetails>())
            {
                l_x.InitData();
            }
            foreach (PNreturnBox l_x in Application.OpenForms.OfType<PNreturnBox>())
            {
                l_x?.RefreshData();
            }
            foreach (PNStockView l_x in Application.OpenForms.OfType<PNStockView>())
            {
                l_x?.RefreshAll();
            }
            foreach (PCBAStockDetails l_x in Application.OpenForms.OfType<PCBAStockDetails>())
            {
                l_x?.UpdateParams(true);
            }
            foreach (ManufacturingOrder l_x in Application.OpenForms.OfType<ManufacturingOrder>())
            {
                l_x?.RefreshMfgList(false, true);
            }
            foreach (PNCheckBox l_x in Application.OpenForms.OfType<PNCheckBox>())
            {
                l_x?.RefreshData(false);
            }
        }

        void DeleteStockLocation(string x_strStockID)
        {
            // Reads the shelf and quantity only to fill in the confirmation text.
            DataTable l_Table = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("Stock", new string[] { "Cabinet/Shelf", "Stock", "Part Number" }, MySQLRequestCreator.CreateCondition("Stock", "ID", x_strStockID)));
            int l_stockId;
            // The row must exist and the ID must parse as an int. The delete condition is then
            // built from the parsed value, for example "42" becomes "ID=42".
            if (l_Table.Rows.Count > 0 && int.TryParse(x_strStockID, out l_stockId))
            {
                int l_qty = Utils.StringToInt(l_Table.Rows[0]["Stock"].ToString());
                if (MessageBox.Show(String.Format("Do you want to delete the stock location '{0}' with {1} part(s) in stock ?",
                                                            l_Table.Rows[0]["Cabinet/Shelf"], l_qty),
                                                            "Delete stock",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Question) != DialogResult.Yes) return;
                // Runs only after the user answers Yes. The request is sent with write access, and
                // all stock views are refreshed afterwards.
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTableRowFromFieldValue("Stock", "ID=" + l_stockId),
                                                        ManageDataBase.Access.WRITE);
                ActionRefreshStock();
            }
            else MessageBox.Show("Stock not found\nPlease select a PN's stock in the list", "Delete stock", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Static builder of six buttons, indices 0 to 5. Their lambdas read the view's selection
        /// at click time. The SM902 button is enabled only when the hardware setting
        /// SM902driveEnable is true.
        /// </summary>
        public static List<STParamsButton> InitListStockView(PNStockView x_form, MainForm x_main)
        {
            List<STParamsButton> l_result = new List<STParamsButton>();
            l_result.Add(new STParamsButton
            {
                m_ActButton = () => { x_main.m_ActTabPN.PNDetails(x_form.PartNumberSelected, null); },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "View PN/MPNs (C+DClic)",
                m_icon = ZenreRo.Properties.Resources.ViewMPN
            });
            l_result.Add(new STParamsButton
            {
                m_ActButton = () =>
                {
                    x_main.m_ActStockView.DeleteStockLocation(x_form.GetInfoSelected("ID"));
                },
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "Delete stock location",
                m_icon = ZenreRo.Properties.Resources.Remove
            });
            l_result.Add(new STParamsButton
            {
                m_ActButton = () => { x_main.m_ActStockView.NewStockPN(x_form.PartNumberSelected, null, x_form.RequiredQty); },
                m_bEnable = true,
                m_iIndex = 2,
                m_strBtnText = "Add stock location",
                m_icon = ZenreRo.Properties.Resources.Add
            });
            l_result.Add(new STParamsButton
            {
                m_ActButton = () => { x_main.m_ActStockView.EditStockPN(x_form.PartNumberSelected, x_form.GetInfoSelected("ID"), null, x_form.RequiredQty); },
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "Edit stock",
                m_icon = ZenreRo.Properties.Resources.EditDoc
            });
            l_result.Add(new STParamsButton
            {
                m_ActButton = () =>
                {
                    x_main.m_ActStockView.DriveSM902(x_form.GetInfoSelected("ID"));
                },
                m_bEnable = x_main.IniParameters.Hardware.SM902driveEnable,
                m_iIndex = 4,
                m_strBtnText = "SM902 Drive",
                m_icon = ZenreRo.Properties.Resources.DriveSM902
            });
            l_result.Add(new STParamsButton
            {
                m_ActButton = () =>
                {
                   string l_file = PaterNoster.ExportPaterNosterIndex(x_main.DVPELEC, x_form.PartNumberSelected);
                   // An empty returned path shows no message.
                   if (!string.IsNullOrEmpty(l_file)) MessageBox.Show("Pater Noster Stock File exported to '" + l_file + "'", "PaterNoster Export");
                },
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "Export Pater Noster Idx"
            });
            return l_result;
        }

        /// <summary>
        /// A plain double-click edits the selected stock row, like button 3, and a Control
        /// double-click opens the PN details, like button 0.
        /// </summary>
        public static ActionSQlList InitActionList(PNStockView x_form, MainForm x_main)
        {
            ActionSQlList l_result = new ActionSQlList
            {
                m_ActDClickControlSqlList = new Action(() => { x_main.m_ActTabPN.PNDetails(x_form.PartNumberSelected, null); }),
                m_ActDClickSqlList = new Action(() => { x_main.m_ActStockView.EditStockPN(x_form.PartNumberSelected, x_form.GetInfoSelected("ID"), null, x_form.RequiredQty); }),
            };
            return l_result;
        }
    }
}
