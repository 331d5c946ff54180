/*
 * Seeds one part number with stock locations, a manufacturing order and its delivery notes
 * straight into the test database, then drives the stock view, the stock location form, the Pater
 * Noster and carousel checks and the location chooser through the program's own forms. Each test
 * asserts on grid columns, labels, dialog texts and the Stock rows left afterwards. The
 * constructor signs in as admin, wipes and reinserts every T_STOCK_ row, and Dispose closes what a
 * test left open before wiping again, so every test starts from the same data. The "Program"
 * collection shares one ProgramFixture and keeps these tests from running in parallel with the
 * others of that collection.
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

namespace ZenreRo.Tests
{
    /// <summary>
    /// PN stock view, stock location form, Pater Noster / carousel and the stock location chooser,
    /// driven from the program's PN tab on the T_STOCK_ rows of the test database
    /// </summary>
    [Collection("Program")]
    public class StockTests : IDisposable
    {
        /// <summary>
        /// Every seeded row uses this PN, and its T_STOCK_ prefix is what Cleanup matches.
        /// </summary>
        private const string m_strPN = "T_STOCK_PN1";
        /// <summary>
        /// Cabinet/Shelf of the carousel location, which PaterNoster.CheckNewCAStock also receives
        /// as the cabinet to check.
        /// </summary>
        private const string m_strCarousel = "CA_TSTOCK";
        private readonly ProgramFixture m_Program;

        /// <summary>
        /// One PN: a PT location (40 parts), a reserved carousel one (7), one on order (100 for
        /// T_STOCK_PCBA), 12 parts in preparation, 25 sent for 2 x 10 boards (5 to return) and 20 in
        /// another delivery note (none to return)
        /// </summary>
        public StockTests(ProgramFixture x_program)
        {
            // The fixture is shared by the whole collection, so the sign-in and the data must be
            // set again for each test instance.
            m_Program = x_program;
            m_Program.SignInAdmin();
            // Cleanup runs before the inserts so rows left by an aborted run do not double the
            // locations.
            Cleanup();
            Write("INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `WorkflowStatus`) VALUES ('" + m_strPN + "', 'stock test', 1);");
            // The on-order row stores the distributor in Drawer, the user in Box and the PCBA in
            // Remark, matching the labels the location form shows for 'On Order'.
            Write("INSERT INTO `Stock` (`Part Number`, `Stock`, `Cabinet/Shelf`, `Drawer`, `Box`, `Reserved`, `On Order`, `Remark`) VALUES "
                + "('" + m_strPN + "', 40, 'PT', '42', '12', 0, 0, NULL), ('" + m_strPN + "', 7, '" + m_strCarousel + "', '1', '1', 1, 0, NULL), "
                + "('" + m_strPN + "', 100, 'order 1', 'T_STOCK distributor', 'admin', 0, 1, 'T_STOCK_PCBA');");
            Write("INSERT INTO `PCBAssembly` (`PCB`, `Revision`) VALUES ('T_STOCK_PCBA', '01A');");
            Write("INSERT INTO `MFGorder` (`MFG Order`, `PCBA`, `Boards Qty`) VALUES ('T_STOCK_MO1', 'T_STOCK_PCBA', 10);");
            // Two delivery notes of the same order, one sent and one in preparation; their DN N°
            // is generated by the database and read back by the next INSERT ... SELECT.
            Write("INSERT INTO `BL` (`MFG Order`, `Sent`) VALUES ('T_STOCK_MO1', 1), ('T_STOCK_MO1', 0);");
            // One statement gives each note its own quantity from its Sent flag: 25 for the sent
            // note and 12 for the one in preparation, both at 2 per board.
            Write("INSERT INTO `BOMorder` (`DN N°`, `PN`, `Delivered Qty`, `Unitary Qty`) SELECT `DN N°`, '" + m_strPN + "', IF(`Sent`, 25, 12), 2 FROM `BL` WHERE `MFG Order`='T_STOCK_MO1';");
            // The third note is inserted alone so that MAX(`DN N°`) in the next statement, the
            // newest generated number, picks only it.
            Write("INSERT INTO `BL` (`MFG Order`, `Sent`) VALUES ('T_STOCK_MO1', 1);");
            Write("INSERT INTO `BOMorder` (`DN N°`, `PN`, `Delivered Qty`, `Unitary Qty`) SELECT MAX(`DN N°`), '" + m_strPN + "', 20, 2 FROM `BL` WHERE `MFG Order`='T_STOCK_MO1';");
        }

        public void Dispose()
        {
            // The list is copied with ToList because closing a form removes it from
            // Application.OpenForms, and changing a collection while enumerating it throws.
            foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form is AddInDataBase || x_form is PNStockView || x_form is PNCheckBox).ToList())
            {
                // Location forms have DataChanged reset first, so values a test typed are not
                // treated as pending changes when the form closes.
                if (l_form is AddInDataBase)
                    ((AddInDataBase)l_form).DataChanged = false;
                l_form.Close();
            }
            // Cleanup runs after the forms are closed, so no open view still holds the rows being
            // deleted.
            Cleanup();
        }

        private void Cleanup()
        {
            // Rows are deleted children first (BOMorderPT before Stock, BOMorder before BL, BL
            // before MFGorder), following the joins used here; the C# "\\_" reaches SQL as \_, so
            // LIKE matches a literal underscore instead of any character.
            Write("DELETE `BOMorderPT` FROM `BOMorderPT` JOIN `Stock` ON `BOMorderPT`.`Stock ID`=`Stock`.`ID` WHERE `Stock`.`Part Number` LIKE 'T\\_STOCK\\_%';");
            Write("DELETE `BOMorder` FROM `BOMorder` JOIN `BL` ON `BOMorder`.`DN N°`=`BL`.`DN N°` WHERE `BL`.`MFG Order` LIKE 'T\\_STOCK\\_%';");
            Write("DELETE FROM `BL` WHERE `MFG Order` LIKE 'T\\_STOCK\\_%';");
            Write("DELETE FROM `MFGorder` WHERE `MFG Order` LIKE 'T\\_STOCK\\_%';");
            Write("DELETE FROM `PCBAssembly` WHERE `PCB` LIKE 'T\\_STOCK\\_%';");
            Write("DELETE FROM `Stock` WHERE `Part Number` LIKE 'T\\_STOCK\\_%';");
            Write("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_STOCK\\_%';");
        }

        private void Write(string x_strRequest)
        {
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        /// <summary>
        /// The PN's stock view as "Show stock" of the PN tab opens it
        /// </summary>
        private PNStockView ViewStock(int x_iRequiredQty = -1)
        {
            // The stock view is not returned by ViewStockPn; it is read back from FormViewStockPN,
            // where the main form keeps it.
            m_Program.Main.m_ActTabPN.ViewStockPn(m_strPN, m_Program.Main.MTabPN.GetList(), false, CheckState.Indeterminate, x_iRequiredQty, true);
            return m_Program.Main.FormViewStockPN;
        }

        /// <summary>
        /// Answers the dialogs of a job in the order they open (see JobDialogs)
        /// </summary>
        internal static JobDialogs Dialogs(params string[] x_strAnswers)
        {
            // The answers are queued before the action that opens the dialogs, and the using
            // blocks around the callers end the answering with the job.
            JobDialogs l_dialogs = new JobDialogs();
            l_dialogs.Answer(x_strAnswers);
            return l_dialogs;
        }

        internal static T Find<T>(Control x_parent, string x_strName) where T : Control
        {
            // Controls.Find with searchAll true looks through every nested container; an absent
            // name throws at [0] and a control of another type throws at the cast, both failing
            // the test at the lookup.
            return (T)x_parent.Controls.Find(x_strName, true)[0];
        }

        internal static void Click(Control x_parent, string x_strText)
        {
            // Matches the exact button text anywhere in the tree; First throws when no button
            // carries that text, and PerformClick runs the handler as a user click would.
            All(x_parent).OfType<Button>().First(x_btn => x_btn.Text == x_strText).PerformClick();
        }

        /// <summary>
        /// Lazy depth-first walk: each control comes before its own children, and a child's subtree
        /// comes before the next sibling.
        /// </summary>
        internal static IEnumerable<Control> All(Control x_parent)
        {
            foreach (Control l_control in x_parent.Controls)
            {
                yield return l_control;
                foreach (Control l_child in All(l_control))
                    yield return l_child;
            }
        }

        /// <summary>
        /// The stock location form that "Add stock location" of the PN's stock view opens
        /// </summary>
        private AddInDataBase NewLocation(int x_iRequiredQty = -1)
        {
            // Opens a fresh stock view first, so the location form always belongs to the test PN.
            Click(ViewStock(x_iRequiredQty), "Add stock location");
            return m_Program.Main.FormAdd;
        }

        /// <summary>
        /// Stock, Cabinet/Shelf, Drawer, Box of the PN's locations, by ID
        /// </summary>
        private Dictionary<string, string> Locations()
        {
            // CONCAT_WS skips NULL fields, so the seeded rows read back as "40/PT/42/12" and
            // "7/CA_TSTOCK/1/1", while a location with no drawer or box reads back shorter.
            return m_Program.DataBase.SendRequest("SELECT `ID`, CONCAT_WS('/', `Stock`, `Cabinet/Shelf`, `Drawer`, `Box`) FROM `Stock` WHERE `Part Number`='" + m_strPN + "';", ManageDataBase.Access.ForceRead)
                .AsEnumerable().ToDictionary(x_row => x_row[0].ToString(), x_row => x_row[1].ToString());
        }

        /// <summary>
        /// Takes 5 of the 7 carousel parts into the delivery note in preparation with the pick
        /// dialog, the 2 left going to the PT location chosen in PNChooseStockBox (the first)
        /// </summary>
        private void PrepareAndMoveToPT()
        {
            // Clears Reserved on all of the PN's locations before the pick.
            Write("UPDATE `Stock` SET `Reserved`=0 WHERE `Part Number`='" + m_strPN + "';");
            // The DN N° of the note still in preparation (Sent = 0), the one the parts are taken
            // into.
            string l_strDN = m_Program.DataBase.SendRequest("SELECT `DN N°` FROM `BL` WHERE `MFG Order`='T_STOCK_MO1' AND `Sent`=0;", ManageDataBase.Access.ForceRead).Rows[0][0].ToString();
            m_Program.Main.m_ActMfrOrder.CheckPrepPN(m_strPN, 5, "T_STOCK_MO1", l_strDN, null,
                new ManageStock.ExtraFilter() { m_reserved = CheckState.Indeterminate, m_onOrder = CheckState.Indeterminate, m_paterNoster = CheckState.Indeterminate }, true, "T_STOCK_PCBA");
            PNCheckBox l_box = m_Program.Main.FormPNCheckBox;
            // The carousel row holds 7 parts; taking 5 leaves 2, which end on the PT location: 40
            // + 2 = 42.
            l_box.SqlListStock.GoToRowWithValue("Cabinet/Shelf", m_strCarousel);
            Find<IntTextBox>(l_box, "m_TBQty").iValue = 5;
            // The single "OK" queued here is the answer for the dialog opened by the pick,
            // including the location chooser's choice of the first PT location.
            using (JobDialogs l_dialogs = Dialogs("OK"))
                Click(l_box, "OK");
        }

        private static string[] Column(PNStockView x_view, string x_strColumn)
        {
            // Reads the grid's current table, so the values come in the order the view lists them.
            return Find<SqlList>(x_view, "m_SqlList").CurrentDataTable.AsEnumerable().Select(x_row => x_row[x_strColumn].ToString()).ToArray();
        }

        [Fact]
        public void StockView_ShowsTheStockOfEachCategoryWithItsSumsAndRecords()
        {
            // With no filter, the view lists both located rows, 40 and 7, and the sum label shows
            // 47; the on-order row is left out of this list.
            PNStockView l_view = ViewStock();
            Assert.Equal(new[] { "40", "7" }, Column(l_view, "Stock"));
            Assert.Equal("47", Find<Label>(l_view, "m_lbListSumStock").Text);
            Assert.Equal("2 record(s) ", Find<Label>(l_view, "m_lbStockRec").Text);

            // Checking Reserved leaves only the reserved carousel row, and the sum follows the
            // filter: 7.
            Find<CheckBox>(l_view, "m_CheckBoxReserved").CheckState = CheckState.Checked;
            Assert.Equal(new[] { "7" }, Column(l_view, "Stock"));
            Assert.Equal("7", Find<Label>(l_view, "m_lbListSumStock").Text);

            Find<RadioButton>(l_view, "m_OptOnOrder").Checked = true;
            Assert.Equal(new[] { "T_STOCK distributor" }, Column(l_view, "Distributor"));
            Assert.Equal("100", Find<Label>(l_view, "m_lbListSumOnOrder").Text);
            Find<RadioButton>(l_view, "m_OptInPrep").Checked = true;
            Assert.Equal(new[] { "12" }, Column(l_view, "Delivered Qty"));
            Assert.Equal("12", Find<Label>(l_view, "m_lbListSumInPrep").Text);
            // The potential return of the sent 2 x 10 note is 25 - 20 = 5; the other sent note
            // with 20 delivered for 10 boards at 2 each returns 0, so it is not listed.
            Find<RadioButton>(l_view, "m_OptPotRet").Checked = true;
            Assert.Equal(new[] { "5" }, Column(l_view, "Pot. Return"));
            Assert.Equal("1 record(s) ", Find<Label>(l_view, "m_lbStockPotRetRec").Text);
            Assert.Equal("5 parts", Find<Label>(l_view, "m_lbListSumState").Text);
        }

        [Fact]
        public void AddStockLocation_InsertsTheLocationAndRefreshesTheView()
        {
            AddInDataBase l_form = NewLocation();
            // SetValue takes the table, the field and the text, as the form's fields are keyed by
            // both.
            l_form.SetValue("Stock", "Stock", "15");
            l_form.SetValue("Stock", "Cabinet/Shelf", "T_STOCK shelf");
            using (JobDialogs l_dialogs = Dialogs("OK"))
                Find<Button>(l_form, "m_BtnAddButton").PerformClick();
            // The exact string matches only when Drawer and Box are stored as NULL, since
            // CONCAT_WS drops NULLs but would keep empty strings as "15/T_STOCK shelf//".
            Assert.Contains("15/T_STOCK shelf", Locations().Values);
            // The view is refreshed by the save, and the new location comes after the two seeded
            // ones.
            Assert.Equal(new[] { "40", "7", "15" }, Column(m_Program.Main.FormViewStockPN, "Stock"));
        }

        [Fact]
        public void EditStock_UpdatesTheSelectedLocation()
        {
            PNStockView l_view = ViewStock();
            // The row is picked by its stock value; 7 is only on the carousel location.
            Find<SqlList>(l_view, "m_SqlList").GoToRowWithValue("Stock", "7");
            Click(l_view, "Edit stock");
            m_Program.Main.FormAdd.SetValue("Stock", "Stock", "9");
            using (JobDialogs l_dialogs = Dialogs("OK"))
                Find<Button>(m_Program.Main.FormAdd, "m_BtnAddButton").PerformClick();
            // The same row now holds 9 with its drawer and box kept, so Edit updated the location
            // instead of adding one.
            Assert.Contains("9/" + m_strCarousel + "/1/1", Locations().Values);
            Assert.Equal(new[] { "40", "9" }, Column(l_view, "Stock"));
        }

        [Fact]
        public void DeleteStockLocation_RemovesTheSelectedLocationOnceConfirmed()
        {
            PNStockView l_view = ViewStock();
            Find<SqlList>(l_view, "m_SqlList").GoToRowWithValue("Stock", "7");
            using (JobDialogs l_dialogs = Dialogs("Yes"))
            {
                Click(l_view, "Delete stock location");
                // Single also proves the confirmation is the only dialog the delete opens.
                Assert.Equal("Do you want to delete the stock location '" + m_strCarousel + "' with 7 part(s) in stock ?", l_dialogs.Messages.Single());
            }
            // Checked against the database and the view, so both the row and the grid were
            // updated.
            Assert.DoesNotContain("7/" + m_strCarousel + "/1/1", Locations().Values);
            Assert.Equal(new[] { "40" }, Column(l_view, "Stock"));
        }

        /// <summary>
        /// Carousel command of drawer 66: "A42", its checksum (0x8E) and ETX, on the carousel port
        /// </summary>
        [Fact]
        public void DriveSM902_SendsTheCarouselDrawerWithItsChecksum()
        {
            // Moves the carousel location to drawer 66, the highest the carousel range accepts.
            Write("UPDATE `Stock` SET `Drawer`='66' WHERE `Part Number`='" + m_strPN + "' AND `Cabinet/Shelf`='" + m_strCarousel + "';");
            // File that collects the bytes written to the carousel port; the environment variable
            // overrides the default path.
            string l_strBytes = Environment.GetEnvironmentVariable("ZENRERO_SM902_BYTES") ?? "/tmp/zenrero-sm902.bytes";
            // The current length is the offset from which this test's bytes start, so bytes from
            // earlier runs are ignored.
            long l_lStart = File.Exists(l_strBytes) ? new FileInfo(l_strBytes).Length : 0;
            PNStockView l_view = ViewStock();
            Find<SqlList>(l_view, "m_SqlList").GoToRowWithValue("Stock", "7");
            // No answer is queued, and the empty Messages check proves the drive opens no dialog.
            using (JobDialogs l_dialogs = Dialogs())
            {
                Click(l_view, "SM902 Drive");
                Assert.Empty(l_dialogs.Messages);
            }
            string l_strSent = "";
            // The bytes arrive after the click returns, so the file is polled every 100 ms for up
            // to 50 tries, about 5 seconds.
            for (int i = 0; i < 50 && !l_strSent.Contains("A428E\x03"); i++)
            {
                System.Threading.Thread.Sleep(100);
                // Each byte becomes one char, so the ETX byte shows up as '\x03' in the text
                // searched.
                l_strSent = new string(File.ReadAllBytes(l_strBytes).Skip((int)l_lStart).Select(x_byte => (char)x_byte).ToArray());
            }
            Assert.Contains("A428E\x03", l_strSent);
        }

        [Fact]
        public void ExportPaterNosterIdx_WritesThePTLocationsInTheIndexFile()
        {
            string l_strFile = Path.Combine(Directory.GetCurrentDirectory(), "Export", "PaterNoster.sdx");
            // Two "OK" answers for the two dialogs of the export; the last message names the file
            // written.
            using (JobDialogs l_dialogs = Dialogs("OK", "OK"))
            {
                Click(ViewStock(), "Export Pater Noster Idx");
                Assert.StartsWith("Pater Noster Stock File exported to '", l_dialogs.Messages.Last());
            }
            string[] l_lines = File.ReadAllLines(l_strFile);
            Assert.Equal("@ VERSION 8.2.0", l_lines[0]);
            // The third line holds the record count, equal to the number of lines after the three
            // header lines; for example, a 10-line file must state 7.
            Assert.Equal(l_lines.Length - 3, int.Parse(l_lines[2]));
            Assert.Contains("\"" + m_strPN + "\",\"\",\"\",24212,F,1,1,10,0,0,\"\"", l_lines);
        }

        [Fact]
        public void Get1stEmptyPT_FillsAFreePaterNosterSlot()
        {
            AddInDataBase l_form = NewLocation();
            using (JobDialogs l_dialogs = Dialogs("OK"))
                Click(l_form, "Get 1st empty PT...");
            Assert.Equal("PT", l_form.GetValue("Stock", "Cabinet/Shelf"));
            Assert.Equal("bulk", l_form.GetValue("Conditioning", "Conditioning"));
            // Zero Stock rows at the proposed PT drawer and box proves the slot was free.
            Assert.Equal(0, m_Program.DataBase.SendRequest(MySQLRequestCreator.SelectInTable("Stock", "ID", MySQLRequestCreator.CreateCondition("Stock",
                "Cabinet/Shelf=PT", "Drawer=" + l_form.GetValue("Stock", "Drawer"), "Box=" + l_form.GetValue("Stock", "Box"))), ManageDataBase.Access.ForceRead).Rows.Count);
        }

        [Fact]
        public void Get1stEmptyCA_FillsTheFirstFreeDrawerOfTheCarouselAndReservesIt()
        {
            AddInDataBase l_form = NewLocation();
            l_form.SetValue("Stock", "Cabinet/Shelf", m_strCarousel);
            using (JobDialogs l_dialogs = Dialogs("OK"))
                Click(l_form, "Get 1st empty CA...");
            // Drawer 1 box 1 is held by the seeded carousel location, so the first free drawer is
            // 2; the button also sets Reserved to 1.
            Assert.Equal(new[] { "2", "1", "1" }, new[] { l_form.GetValue("Stock", "Drawer"), l_form.GetValue("Stock", "Box"), l_form.GetValue("Stock", "Reserved") });
        }

        [Fact]
        public void EditOnOrderPreset_OpensStockIniInNotepad()
        {
            string l_strLog = Environment.GetEnvironmentVariable("ZENRERO_STUB_LOG") ?? "/tmp/zenrero-stubs.log";
            // Only the log text appended after this offset is searched, so a notepad line from an
            // earlier run cannot pass the test.
            long l_lStart = File.Exists(l_strLog) ? new FileInfo(l_strLog).Length : 0;
            Click(NewLocation(), "Edit 'On Order' Preset");
            string l_strText = "";
            for (int i = 0; i < 50 && !l_strText.Contains("StockIni.json"); i++)
            {
                System.Threading.Thread.Sleep(100);
                l_strText = File.Exists(l_strLog) ? File.ReadAllText(l_strLog).Substring((int)l_lStart) : "";
            }
            // The folder and the file name are joined with a backslash, which Mono drops from the arguments
            Assert.Contains("notepad.exe [" + Path.GetDirectoryName(Application.ExecutablePath), l_strText);
            Assert.Contains("StockIni.json]", l_strText);
        }

        [Fact]
        public void GetRequiredQty_FillsPlannedUse()
        {
            // The required quantity 30 passed to the stock view is what "Get required qty" later
            // puts into Planned Use.
            AddInDataBase l_form = NewLocation(30);
            // Each button stands beside its field, none under another
            Button[] l_buttons = l_form.Controls.OfType<Button>().Where(x_btn => x_btn.Name == "m_AdditionalButton").ToArray();
            Assert.Equal(4, l_buttons.Length);
            // No two button bounds may intersect.
            Assert.DoesNotContain(l_buttons, x_btn => l_buttons.Any(x_other => x_other != x_btn && x_other.Bounds.IntersectsWith(x_btn.Bounds)));
            Click(l_form, "Get required qty");
            Assert.Equal("30", l_form.GetValue("Stock", "Planned Use"));
        }

        /// <summary>
        /// 'On Order' relabels the location fields and fills them from StockIni.json; the two boxes
        /// exclude each other
        /// </summary>
        [Fact]
        public void OnOrderAndReserved_ExcludeEachOtherAndOnOrderTakesThePresets()
        {
            AddInDataBase l_form = NewLocation();
            SmartCheckBoxThreeState l_onOrder = l_form.InsertFields.SmartCheckBox.Single(x_box => x_box.Params.Field == "On Order");
            SmartCheckBoxThreeState l_reserved = l_form.InsertFields.SmartCheckBox.Single(x_box => x_box.Params.Field == "Reserved");
            // Checkbox values are set and read as the strings "1" and "0".
            l_reserved.InputCheckBox = "1";
            l_onOrder.InputCheckBox = "1";
            // Checking 'On Order' cleared Reserved.
            Assert.Equal("0", l_reserved.InputCheckBox);
            // Each location field is checked by its label text; 'On Order' also loads the presets,
            // as the bulk conditioning shows.
            Assert.Equal(new[] { "Remark :", "Distributor :", "User :", "PCBA prod. :" }, new[] { "Cabinet/Shelf", "Drawer", "Box", "Remark" }.Select(x_strField => l_form.InsertFields.InputTextBox.Single(x_box => x_box.Params.Field == x_strField).SearchText));
            Assert.Equal("bulk", l_form.GetValue("Conditioning", "Conditioning"));
            l_reserved.InputCheckBox = "1";
            // The exclusion works both ways: checking Reserved again clears 'On Order' and gives
            // the fields their location labels back.
            Assert.Equal("0", l_onOrder.InputCheckBox);
            Assert.Equal("Drawer :", l_form.InsertFields.InputTextBox[4].SearchText);
        }

        /// <summary>
        /// A PT slot already used by another location is refused, nothing is written
        /// </summary>
        [Fact]
        public void Save_RefusesAPaterNosterSlotAlreadyUsed()
        {
            AddInDataBase l_form = NewLocation();
            l_form.SetValue("Stock", "Cabinet/Shelf", "PT");
            // PT/42/12 is the slot of the seeded PT location of the same PN.
            l_form.SetValue("Stock", "Drawer", "42");
            l_form.SetValue("Stock", "Box", "12");
            using (JobDialogs l_dialogs = Dialogs())
            {
                Find<Button>(l_form, "m_BtnAddButton").PerformClick();
                Assert.Equal("Stock Location 'PT/42/12' for this PN located in PT also exists in PT for PN [" + m_strPN + "].\nPlease select another PT location...", l_dialogs.Messages.Single());
            }
            // Still the three seeded locations, so the refused save wrote nothing.
            Assert.Equal(3, Locations().Count);
        }

        /// <summary>
        /// Pater Noster: drawers 1..42, boxes 1..12; carousel (66 drawers): boxes 1..90; a slot is
        /// refused when another location holds it, not when it is the location's own
        /// </summary>
        [Theory]
        [InlineData("PT", "43", "1", false, "PT Stock Location drawer '43' is not within range [1..42]")]
        [InlineData("PT", "0", "1", false, "PT Stock Location drawer '0' is not within range [1..42]")]
        [InlineData("PT", "1", "13", false, "PT Stock Location box '13' is not within range [1..12]")]
        [InlineData("PT", "42", "12", false, "Stock Location 'PT/42/12' for this PN located in PT also exists in PT for PN [T_STOCK_PN1]")]
        [InlineData("PT", "42", "12", true, null)]
        [InlineData(m_strCarousel, "67", "1", false, "CA Stock Location drawer '67' is not within range [1..66]")]
        [InlineData(m_strCarousel, "66", "91", false, "CA Stock Location box '91' is not within range [1..90]")]
        [InlineData(m_strCarousel, "1", "1", false, "Stock Location '" + m_strCarousel + "/1/1' for this PN located in CA also exists in CA for PN [T_STOCK_PN1]")]
        public void CheckNewStock_RefusesSlotsOutOfRangeAndDoubles(string x_strCabinet, string x_strDrawer, string x_strBox, bool x_bOwnLocation, string x_strExpected)
        {
            // For the own-location case, the ID of the seeded row whose value ends with the slot
            // is passed, e.g. "40/PT/42/12" ends with "/PT/42/12"; the empty ID of the other cases
            // excludes no row.
            string l_strID = x_bOwnLocation ? Locations().First(x_loc => x_loc.Value.EndsWith("/" + x_strCabinet + "/" + x_strDrawer + "/" + x_strBox)).Key : "";
            // PT checks take only drawer and box, while carousel checks also take the cabinet
            // name.
            string l_strError = x_strCabinet == "PT" ? PaterNoster.CheckNewPTStock(m_Program.DataBase, x_strDrawer, x_strBox, l_strID)
                : PaterNoster.CheckNewCAStock(m_Program.DataBase, x_strCabinet, x_strDrawer, x_strBox, l_strID);
            // Null means the slot is accepted; StartsWith lets the messages go on after the part
            // checked, as the refused-slot message goes on with "Please select another PT
            // location...".
            if (x_strExpected == null) Assert.Null(l_strError);
            else Assert.StartsWith(x_strExpected, l_strError);
        }

        /// <summary>
        /// "New PT" of the location chooser (built as the pick dialog builds it) adds an empty PT
        /// location at the first free slot
        /// </summary>
        [Fact]
        public void ChooseStockNewPT_AddsAnEmptyPTLocation()
        {
            // The using block disposes the chooser at its end, after the list is checked.
            using (PNChooseStockBox l_box = new PNChooseStockBox(m_Program.Main, (SqlListParameters)m_Program.Main.Params.SqlListStockDetailsStock.Clone(), m_strPN))
            {
                l_box.Show();
                using (JobDialogs l_dialogs = Dialogs("OK"))
                    Click(l_box, "New PT");
                // TotalRow counts the chooser's rows after the click has added the new location.
                Assert.Equal(2, Find<SqlList>(l_box, "m_SqlListStock").TotalRow);
            }
            // The new location starts with 0 parts, so exactly one location reads "0/PT/...".
            Assert.Single(Locations().Values, x_loc => x_loc.StartsWith("0/PT/"));
        }

        /// <summary>
        /// "OK" of the location chooser gives the selected PT location, which receives the parts
        /// left
        /// </summary>
        [Fact]
        public void ChooseStockOK_MovesThePartsLeftToTheChosenPTLocation()
        {
            PrepareAndMoveToPT();
            // 42 = the 40 seeded parts plus the 2 left from the carousel.
            Assert.Contains("42/PT/42/12", Locations().Values);
            // The carousel location stays as a row with 0 parts.
            Assert.Contains("0/" + m_strCarousel + "/1/1", Locations().Values);
        }
    }
}
