/*
 * Tests the manufacturing order window and its pick and return dialogs by clicking through the
 * running program. The constructor writes a PCBA with its BOM, stock, an order of 5 boards and two
 * delivery notes, one sent and one in preparation. Tests open the window through the PCBA tab or
 * the BOM window and press buttons by their text with the Click, Find and Dialogs helpers imported
 * from StockTests. They then check database rows and the list's contents. Dispose closes the
 * windows, deletes every T_MO_ row and removes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GUI;
using Tools;
using Xunit;
using static ZenreRo.Tests.StockTests;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Manufacturing order window, its pick dialog (PNCheckBox) and its return dialog (PNreturnBox),
    /// opened from the program's PCBA tab on the T_MO_ rows of the test database
    /// </summary>
    [Collection("Program")]
    public class MfrOrderTests : IDisposable
    {
        /// <summary>
        /// Every row this class writes starts with T_MO_, so Cleanup's patterns remove all of it.
        /// </summary>
        private const string m_strPCB = "T_MO_PCBA";
        private readonly ProgramFixture m_Program;
        /// <summary>
        /// A unique temporary folder per test instance becomes the PCBA's Path; the send test
        /// expects the delivery note file under it.
        /// </summary>
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "T_MO_" + Guid.NewGuid().ToString("N"));
        private readonly string m_strDNSent;
        private readonly string m_strDNPrep;

        /// <summary>
        /// A PCBA of four approved PNs (A twice, B, C, D once) and its order of 5 boards: a sent
        /// delivery note gave 12 A (2 to return) and 8 B (3 to return); C and D are still required
        /// (5 each); the delivery note in preparation is empty. Stock: 40 A in the PT, 20 B and 10 C
        /// on a shelf.
        /// </summary>
        public MfrOrderTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            m_Program.SignInAdmin();
            // Removes rows a stopped run may have left before the fresh ones are inserted.
            Cleanup();
            Directory.CreateDirectory(m_strFolder);
            Write("INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `WorkflowStatus`) VALUES "
                + "('T_MO_A', 'part A', 3), ('T_MO_B', 'part B', 3), ('T_MO_C', 'part C', 3), ('T_MO_D', 'part D', 3);");
            // The Path is stored with a trailing slash.
            Write("INSERT INTO `PCBAssembly` (`PCB`, `Revision`, `Designer`, `Path`) VALUES ('" + m_strPCB + "', '01A', 'admin', '" + m_strFolder + "/');");
            // A appears on two references, so each board needs 2 A. Five boards need 10 A, and 12
            // delivered leaves 2 to return. B needs 5 of the 8 delivered, leaving 3.
            Write("INSERT INTO `BOM` (`PCB`, `Part Number`, `Part Reference`, `Value`, `Short Description`) VALUES ('" + m_strPCB + "', 'T_MO_A', 'A1', 'a', 'part A'), "
                + "('" + m_strPCB + "', 'T_MO_A', 'A2', 'a', 'part A'), ('" + m_strPCB + "', 'T_MO_B', 'B1', 'b', 'part B'), "
                + "('" + m_strPCB + "', 'T_MO_C', 'C1', 'c', 'part C'), ('" + m_strPCB + "', 'T_MO_D', 'D1', 'd', 'part D');");
            Write("INSERT INTO `Stock` (`Part Number`, `Stock`, `Cabinet/Shelf`, `Drawer`, `Box`) VALUES ('T_MO_A', 40, 'PT', '41', '12'), "
                + "('T_MO_B', 20, 'T_MO shelf', '1', '2'), ('T_MO_C', 10, 'T_MO shelf', '1', '1');");
            Write("INSERT INTO `MFGorder` (`MFG Order`, `PCBA`, `Boards Qty`) VALUES ('T_MO_MO1', '" + m_strPCB + "', 5);");
            // The sent note is inserted first. Each MAX read right after an insert takes the
            // largest number for the order as the note just added.
            Write("INSERT INTO `BL` (`MFG Order`, `Sent`, `Emission Date`) VALUES ('T_MO_MO1', 1, NOW());");
            m_strDNSent = Read("SELECT MAX(`DN N°`) FROM `BL` WHERE `MFG Order`='T_MO_MO1';");
            Write("INSERT INTO `BL` (`MFG Order`, `Sent`) VALUES ('T_MO_MO1', 0);");
            m_strDNPrep = Read("SELECT MAX(`DN N°`) FROM `BL` WHERE `MFG Order`='T_MO_MO1';");
            // Only the sent note gets delivered parts; the one in preparation starts empty.
            Write("INSERT INTO `BOMorder` (`DN N°`, `PN`, `Delivered Qty`, `Unitary Qty`) VALUES (" + m_strDNSent + ", 'T_MO_A', 12, 2), (" + m_strDNSent + ", 'T_MO_B', 8, 1);");
        }

        public void Dispose()
        {
            // Only the four window types these tests open are closed.
            foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form is ManufacturingOrder || x_form is PNCheckBox || x_form is PNreturnBox || x_form is PCBADetails).ToList())
                l_form.Close();
            Cleanup();
            // Deleted recursively, including any Delivery_Notes subfolder created by the send
            // test.
            Directory.Delete(m_strFolder, true);
        }

        private void Cleanup()
        {
            // BOMorder rows are found through their delivery note's order, so this must run before
            // the BL rows are deleted.
            Write("DELETE `BOMorder` FROM `BOMorder` JOIN `BL` ON `BOMorder`.`DN N°`=`BL`.`DN N°` WHERE `BL`.`MFG Order` LIKE 'T\\_MO\\_%';");
            Write("DELETE FROM `BL` WHERE `MFG Order` LIKE 'T\\_MO\\_%';");
            Write("DELETE FROM `MFGorder` WHERE `MFG Order` LIKE 'T\\_MO\\_%';");
            Write("DELETE FROM `BOM` WHERE `PCB` LIKE 'T\\_MO\\_%';");
            Write("DELETE FROM `PCBAssembly` WHERE `PCB` LIKE 'T\\_MO\\_%';");
            Write("DELETE FROM `Stock` WHERE `Part Number` LIKE 'T\\_MO\\_%';");
            Write("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_MO\\_%';");
        }

        private void Write(string x_strRequest)
        {
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        private string Read(string x_strRequest)
        {
            // Throws if no row matches, unlike a null-returning read; a NULL column gives "".
            return m_Program.DataBase.SendRequest(x_strRequest, ManageDataBase.Access.ForceRead).Rows[0][0].ToString();
        }

        /// <summary>
        /// The manufacturing order window as "Manufacturing order" of the PCBA tab opens it
        /// </summary>
        private ManufacturingOrder OpenOrder()
        {
            // The selected tab is saved so it can be restored after the button has been pressed.
            TabPage l_previousTab = m_Program.Main.m_tabControl.SelectedTab;
            m_Program.Main.m_tabControl.SelectedTab = m_Program.Main.m_tabControl.TabPages["m_tabPCBA"];
            m_Program.Main.MTabPCBA.SetFilterValue("PCBAssembly", "PCB", m_strPCB);
            m_Program.Main.MTabPCBA.RefreshList();
            m_Program.Main.MTabPCBA.GoToRow("PCB", m_strPCB);
            // The finally block clears the PCB filter and restores the tab even if the click
            // throws.
            try
            {
                m_Program.Main.MTabPCBA.ButtonCreated.Single(x_btn => x_btn.Text == "Manufacturing order").PerformClick();
            }
            finally
            {
                m_Program.Main.MTabPCBA.SetFilterValue("PCBAssembly", "PCB", "");
                m_Program.Main.MTabPCBA.RefreshList();
                m_Program.Main.m_tabControl.SelectedTab = l_previousTab;
            }
            // Returns the window the main form registered as its manufacturing order window.
            return m_Program.Main.FormManufacturingOrder;
        }

        /// <summary>
        /// The pick dialog that "Check PN (DClic)" opens on the selected PN of the "Remaining" view
        /// </summary>
        private PNCheckBox CheckPN(ManufacturingOrder x_window, string x_strPN)
        {
            // The row is selected in whatever view is current, which is "Remaining" in a freshly
            // opened window.
            x_window.m_SqlListDelivery.GoToRowWithValue("Part Number", x_strPN);
            Click(x_window, "Check PN (DClic)");
            return m_Program.Main.FormPNCheckBox;
        }

        /// <summary>
        /// The return dialog that "Return PN" opens on the PN of the "To return" view
        /// </summary>
        private PNreturnBox ReturnPN(ManufacturingOrder x_window, string x_strPN)
        {
            // Setting the combo box text switches the list to the parts to return.
            x_window.m_CBQtyFilter.Text = "To return";
            x_window.m_SqlListDelivery.GoToRowWithValue("Part Number", x_strPN);
            Click(x_window, "Return PN");
            return m_Program.Main.FormPNReturnBox;
        }

        /// <summary>
        /// Prepares x_iQty C from its location in the delivery note in preparation; gives the
        /// location's ID
        /// </summary>
        private string PrepareC(int x_iQty)
        {
            // Reads the first C stock row. At this point the constructor's shelf row is the only
            // one, so callers must call PrepareC before adding more C rows.
            string l_strStockID = Read("SELECT `ID` FROM `Stock` WHERE `Part Number`='T_MO_C';");
            // Unitary quantity 1 matches C's single BOM reference.
            Write("INSERT INTO `BOMorder` (`DN N°`, `PN`, `Delivered Qty`, `Unitary Qty`, `Stock ID`) VALUES (" + m_strDNPrep + ", 'T_MO_C', " + x_iQty + ", 1, " + l_strStockID + ");");
            return l_strStockID;
        }

        private static string[] Column(ManufacturingOrder x_window, string x_strColumn)
        {
            // Reads the DataTable behind the grid, so the values follow the loaded data in row
            // order.
            return ((DataTable)Find<DataGridView>(x_window.m_SqlListDelivery, "m_SqlListView").DataSource).AsEnumerable().Select(x_row => x_row[x_strColumn].ToString()).ToArray();
        }

        [Fact]
        public void ManufacturingOrder_ListsTheOrdersAndTheDeliveredPartsOfEachView()
        {
            ManufacturingOrder l_window = OpenOrder();
            Assert.Equal("T_MO_MO1", l_window.SelectedMFGOrder);
            Assert.Equal(m_strDNPrep, l_window.DeliveryNoteSelected);
            List<string> l_counts = new List<string>();
            // Every view listed in the combo box is visited in order, with its part numbers
            // recorded.
            foreach (string l_strView in l_window.m_CBQtyFilter.Items.Cast<string>().ToList())
            {
                l_window.m_CBQtyFilter.Text = l_strView;
                l_counts.Add(l_strView + ":" + string.Join(",", Column(l_window, "Part Number")));
            }
            // "Remaining" holds C and D because neither was delivered; "To return" holds A and B,
            // with the 2 and 3 extras from the sent note.
            Assert.Equal(new[] { "Stock only:T_MO_A,T_MO_B", "Sent only:T_MO_A,T_MO_B", "In prep.:", "Supplied by MFR:", "Synthesis:T_MO_A,T_MO_B",
                "All:T_MO_A,T_MO_B", "Returned:", "Remaining:T_MO_C,T_MO_D", "To return:T_MO_A,T_MO_B" }, l_counts);
        }

        /// <summary>
        /// The BOM window's "Manufacturing orders" opens the same window; "Send DN..." writes the
        /// delivery note in the PCBA's Delivery_Notes folder and sets it as sent
        /// </summary>
        [Fact]
        public void SendDN_ExportsTheDeliveryNoteAndSetsItSent()
        {
            // Five C are prepared so the note being sent is not empty.
            PrepareC(5);
            m_Program.Main.m_ActSearchPNinPCBA.PCBADetails(m_strPCB);
            Click(m_Program.Main.FormPCBADetails, "Manufacturing orders");
            ManufacturingOrder l_window = m_Program.Main.FormManufacturingOrder;
            // The expected file is Delivery_Notes/<PCB>_DN<number>.xls under the PCBA's folder.
            string l_strFile = Path.Combine(m_strFolder, "Delivery_Notes", m_strPCB + "_DN" + m_strDNPrep + ".xls");
            using (JobDialogs l_dialogs = Dialogs("OK", l_strFile, "OK"))
            {
                Click(l_window, "Send DN...");
                Assert.Equal("The delivery note n°" + m_strDNPrep + " has been sent", l_dialogs.Messages.Last());
            }
            Assert.True(File.Exists(l_strFile));
            // The note must now be marked sent and carry an emission date.
            Assert.Equal("1", Read("SELECT COUNT(*) FROM `BL` WHERE `Sent`=1 AND `Emission Date` IS NOT NULL AND `DN N°`=" + m_strDNPrep + ";"));
            Assert.StartsWith("Sent ", Find<Label>(l_window, "m_lbDNState").Text);
        }

        /// <summary>
        /// "Edit MFG order" saved without a change keeps the order's date
        /// </summary>
        [Fact]
        public void EditMfgOrder_SavedUnchanged_KeepsItsDate()
        {
            // A known timestamp is written first, so the comparison after saving shows whether the
            // edit rewrote it.
            Write("UPDATE `MFGorder` SET `Date`='2026-03-04 10:20:30' WHERE `MFG Order`='T_MO_MO1';");
            Click(OpenOrder(), "Edit MFG order");
            using (JobDialogs l_dialogs = Dialogs("OK"))
                m_Program.Main.FormAdd.SendToDataBase();
            Assert.Equal("2026-03-04 10:20:30", Read("SELECT CAST(`Date` AS CHAR) FROM `MFGorder` WHERE `MFG Order`='T_MO_MO1';"));
        }

        /// <summary>
        /// A double click prepares the PN of the list, or in the "To return" view returns it
        /// </summary>
        [Fact]
        public void DoubleClick_OpensThePickDialogOrTheReturnDialog()
        {
            ManufacturingOrder l_window = OpenOrder();
            // Calls the list's double-click action directly; in the "Remaining" view the selected
            // PN is C.
            l_window.m_SqlListDelivery.ActionOnList.m_ActDClickSqlList();
            Assert.Equal("T_MO_C", Find<Label>(m_Program.Main.FormPNCheckBox, "m_lbTitlePN").Text);
            l_window.m_CBQtyFilter.Text = "To return";
            // In the "To return" view the same action opens the return dialog, here on A.
            l_window.m_SqlListDelivery.ActionOnList.m_ActDClickSqlList();
            Assert.Equal("T_MO_A", m_Program.Main.FormPNReturnBox.CurrentPartNumber);
        }

        /// <summary>
        /// With 3 C already prepared from its location (10 left): just the 5 required, all 13, or
        /// none (the preparation goes back). The stock on order for the PCBA is offered too.
        /// </summary>
        [Fact]
        public void GetJustGetAllBackAll_FillTheQuantityToTake()
        {
            PrepareC(3);
            // Two on-order C rows are added, one with this PCBA in its Remark and one with another
            // remark. The two rows offered are then the shelf location and the on-order row for
            // this PCBA only.
            Write("INSERT INTO `Stock` (`Part Number`, `Stock`, `On Order`, `Remark`) VALUES ('T_MO_C', 50, 1, '" + m_strPCB + "'), ('T_MO_C', 60, 1, 'T_MO other');");
            PNCheckBox l_box = CheckPN(OpenOrder(), "T_MO_C");
            Assert.Equal(2, l_box.SqlListStock.TotalRow);
            IntTextBox l_qty = Find<IntTextBox>(l_box, "m_TBQty");
            // The quantity starts at the 3 already prepared.
            Assert.Equal(3, l_qty.iValue);
            Click(l_box, "Get just");
            Assert.Equal(5, l_qty.iValue);
            Click(l_box, "Get all");
            // 13 is the location's remaining 10 plus the 3 already prepared.
            Assert.Equal(13, l_qty.iValue);
            Click(l_box, "Back all");
            Assert.Equal(0, l_qty.iValue);
        }

        [Fact]
        public void OK_TakesThePartsFromStockIntoThePreparation()
        {
            ManufacturingOrder l_window = OpenOrder();
            Click(CheckPN(l_window, "T_MO_C"), "OK");
            // 10 on the shelf minus the 5 required leaves 5.
            Assert.Equal("5", Read("SELECT `Stock` FROM `Stock` WHERE `Part Number`='T_MO_C';"));
            Assert.Equal(m_strDNPrep + "/5/1", Read("SELECT CONCAT_WS('/', `DN N°`, `Delivered Qty`, `Unitary Qty`) FROM `BOMorder` WHERE `PN`='T_MO_C';"));
            // Once C is prepared, only D remains to prepare.
            Assert.Equal(new[] { "T_MO_D" }, Column(l_window, "Part Number"));
        }

        [Fact]
        public void NextPrevious_StepThroughThePNsToPrepare()
        {
            ManufacturingOrder l_window = OpenOrder();
            Click(CheckPN(l_window, "T_MO_C"), "Next");
            Assert.Equal("T_MO_D", Find<Label>(m_Program.Main.FormPNCheckBox, "m_lbTitlePN").Text);
            Click(m_Program.Main.FormPNCheckBox, "Previous");
            Assert.Equal("T_MO_C", Find<Label>(m_Program.Main.FormPNCheckBox, "m_lbTitlePN").Text);
            // Stepping reuses the same dialog instead of opening another.
            Assert.Single(Application.OpenForms.OfType<PNCheckBox>());
        }

        [Fact]
        public void Get1stPrep_LoadsThePreparationOfThePN()
        {
            string l_strStockID = PrepareC(3);
            PNCheckBox l_box = CheckPN(OpenOrder(), "T_MO_C");
            // The quantity is cleared first, so the reload can be seen.
            Click(l_box, "Back all");
            Click(l_box, "Get 1st prep.");
            Assert.Equal(3, Find<IntTextBox>(l_box, "m_TBQty").iValue);
            // The prepared location's row is selected again.
            Assert.Equal(l_strStockID, l_box.SqlListStock.GetData("ID"));
        }

        [Fact]
        public void ReturnOK_PutsThePotentialReturnBackIntoStock()
        {
            ManufacturingOrder l_window = OpenOrder();
            PNreturnBox l_box = ReturnPN(l_window, "T_MO_A");
            // 12 delivered minus 10 needed gives the 2 proposed.
            Assert.Equal(2, Find<IntTextBox>(l_box, "m_TBReturned").iValue);
            Click(l_box, "OK");
            // 40 in stock plus the 2 returned makes 42.
            Assert.Equal("42", Read("SELECT `Stock` FROM `Stock` WHERE `Part Number`='T_MO_A';"));
            Assert.Equal("True", Read("SELECT `Returned` FROM `BOMorder` WHERE `PN`='T_MO_A';"));
            // A leaves the "To return" view, so only B remains.
            Assert.Equal(new[] { "T_MO_B" }, Column(l_window, "Part Number"));
        }

        [Fact]
        public void ReturnNextPrevious_StepThroughThePNsToReturn()
        {
            PNreturnBox l_box = ReturnPN(OpenOrder(), "T_MO_A");
            Click(l_box, "Next");
            Assert.Equal("T_MO_B", m_Program.Main.FormPNReturnBox.CurrentPartNumber);
            // B's expected return is 8 delivered minus 5 needed.
            Assert.Equal("3", Find<Label>(m_Program.Main.FormPNReturnBox, "m_lbQtyExpected").Text);
            Click(m_Program.Main.FormPNReturnBox, "Previous");
            Assert.Equal("T_MO_A", m_Program.Main.FormPNReturnBox.CurrentPartNumber);
        }

        [Fact]
        public void CleanAll_SetsEveryPotentialReturnReturnedWithoutStock()
        {
            PNreturnBox l_box = ReturnPN(OpenOrder(), "T_MO_A");
            using (JobDialogs l_dialogs = Dialogs("OK", "OK"))
            {
                Click(l_box, "Clean All !!");
                Assert.Equal("'2' potential return part(s) have been returned automatically", l_dialogs.Messages.Last());
            }
            // Both rows of the sent note are now flagged as returned.
            Assert.Equal("2", Read("SELECT COUNT(*) FROM `BOMorder` WHERE `Returned`=1 AND `DN N°`=" + m_strDNSent + ";"));
            // A's stock stays at 40 because Clean All moves nothing into stock.
            Assert.Equal("40", Read("SELECT `Stock` FROM `Stock` WHERE `Part Number`='T_MO_A';"));
        }
    }
}
