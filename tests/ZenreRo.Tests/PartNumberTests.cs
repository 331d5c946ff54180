/*
 * Drives the running program's part-number screens end to end through a shared fixture. Each test
 * writes rows whose keys start with T_PN_ straight into the database, clicks buttons of the PN tab
 * or a child form, then checks the resulting rows with plain SQL reads. Modal dialogs raised by a
 * click are answered by a PNDialogAnswer, whose WinForms timer ticks inside the dialog's message
 * loop, so PerformClick can return. The constructor signs in admin and clears T_PN_ rows before
 * each test; Dispose closes forms, clears the filter and clears the rows again. The last tests
 * call the workflow and multi-source rules directly instead of going through forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Part numbers from the program's start: PN tab, PN details, mates and PN in PCBAs. Each test
    /// writes its own T_PN_ rows and removes them.
    /// </summary>
    [Collection("Program")]
    public class PartNumberTests : IDisposable
    {
        /// <summary>
        /// Shared program instance of the "Program" collection; xUnit runs the tests of one
        /// collection one after another, so they never drive the main form at the same time.
        /// </summary>
        private readonly ProgramFixture m_Program;

        public PartNumberTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            // Each test starts as admin and with no T_PN_ rows left from a run that stopped before
            // its Dispose.
            m_Program.SignInAdmin();
            Cleanup();
        }

        public void Dispose()
        {
            // Closing a form may ask a question. No is tried first, so an unsaved edit is dropped
            // rather than saved; then Cancel; then OK for plain messages.
            using (new PNDialogAnswer(DialogResult.No, DialogResult.Cancel, DialogResult.OK))
            {
                // The list is copied first because closing a form removes it from OpenForms while
                // it is being walked. The main form stays open for the next test.
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => !(x_form is MainForm)).ToList())
                    l_form.Close();
                Application.DoEvents();
            }
            // WorkflowStatusesAllowedPerAction logs in as another user, so admin is restored
            // before the next test.
            m_Program.SignInAdmin();
            // Tests leave the PN tab filtered on their own part numbers. The empty filter and
            // refresh give the next test the full list.
            m_Program.Main.MTabPN.SetFilterValue("PartNumber", "Part Number", "");
            m_Program.Main.MTabPN.RefreshList();
            Cleanup();
        }

        private void Sql(string x_strRequest)
        {
            // Writes through TestDataBase.ForceWrite on the program's own database object, so
            // setup and cleanup touch the same data the forms read.
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        private string Value(string x_strRequest)
        {
            // Reads with ForceRead and returns the first column of the first row as text. It
            // returns null when no row matches, which is how tests assert that a row was deleted.
            DataTable l_dt = m_Program.DataBase.SendRequest(x_strRequest, ManageDataBase.Access.ForceRead);
            return l_dt.Rows.Count == 0 ? null : l_dt.Rows[0][0].ToString();
        }

        private void Cleanup()
        {
            // In LIKE, \_ (written \\_ in C#) matches a literal underscore, so 'T\_PN\_%' hits
            // only test keys such as T_PN_X1. Rows that point at a part number (BOM, PCBAssembly,
            // MatesWith, PartNumberAssembly) are removed before the PartNumber rows themselves.
            Sql("DELETE FROM `BOM` WHERE `PCB` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `PCBAssembly` WHERE `PCB` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `MatesWith` WHERE `PartNumber1` LIKE 'T\\_PN\\_%' OR `PartNumber2` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `PartNumberAssembly` WHERE `Part Number` LIKE 'T\\_PN\\_%';");
            // The copy test also creates an MPN named Copied T_PN_MPNC, hence the second pattern.
            Sql("DELETE FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T\\_PN\\_%' OR `Mfr Item No` LIKE 'Copied T\\_PN\\_%';");
            Sql("DELETE FROM `Stock` WHERE `Part Number` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `PartType` WHERE `Part Type` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `Case` WHERE `Case` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `MfrName` WHERE `Manufacturer Name` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `Users` WHERE `Username` LIKE 'T\\_PN\\_%';");
            // A deleted PN's workflow entry keeps its reference with a DEL_ prefix (see the delete
            // test), so both forms are removed.
            Sql("DELETE FROM `LogWorkflow` WHERE `Reference` LIKE 'T\\_PN\\_%' OR `Reference` LIKE 'DEL\\_T\\_PN\\_%';");
            // Log text names the PN inside other words, such as '... Add [T_PN_NEW1]', so the
            // pattern is open on both sides.
            Sql("DELETE FROM `Log` WHERE `Action` LIKE '%T\\_PN\\_%' OR `Comment1` LIKE '%T\\_PN\\_%';");
        }

        /// <summary>
        /// A part number of type T_PN_TYPE in a workflow status (1 New, 3 Approved, ...)
        /// </summary>
        private void InsertPN(string x_strPN, int x_iWorkflow)
        {
            // INSERT IGNORE lets several InsertPN calls in one test share the type without a
            // duplicate-key failure.
            Sql("INSERT IGNORE INTO `PartType` (`Part Type`) VALUES ('T_PN_TYPE');");
            // Description 'T desc' and value '10k' are what the view and copy tests expect to read
            // back; the PN is owned by admin.
            Sql("INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `Part Type`, `Value`, `WorkflowStatus`, `WorkflowUser`) VALUES ('"
                + x_strPN + "', 'T desc', 'T_PN_TYPE', '10k', " + x_iWorkflow + ", 'admin');");
        }

        /// <summary>
        /// An MPN (P&amp;Q status, workflow status), attached to the PN (quantity 2) with a link
        /// status when x_strPN is given; returns its ID
        /// </summary>
        private string InsertMPN(string x_strPN, string x_strItem, int x_iLinkStatus, int x_iMPNStatus = 3, int x_iQuality = 1)
        {
            // x_iQuality goes to the P&Q status and x_iMPNStatus to the MPN's own workflow;
            // x_iLinkStatus is only used on the link row.
            Sql("INSERT INTO `MfrPartNumber` (`Mfr Item No`, `Purchasing & Quality Status`, `WorkflowStatus`) VALUES ('" + x_strItem + "', " + x_iQuality + ", " + x_iMPNStatus + ");");
            // The ID is looked up by item number, so item numbers within a test must be distinct
            // or the first match would be returned.
            string l_strID = Value("SELECT `ID` FROM `MfrPartNumber` WHERE `Mfr Item No`='" + x_strItem + "';");
            // With a null PN the MPN stays unattached, which the attach test needs.
            if (x_strPN != null)
                Sql("INSERT INTO `PartNumberAssembly` (`Part Number`, `Mfr Part Number ID`, `Quantity`, `WorkflowStatus`) VALUES ('" + x_strPN + "', " + l_strID + ", 2, " + x_iLinkStatus + ");");
            return l_strID;
        }

        private static void Click(IEnumerable<Button> x_buttons, string x_strText)
        {
            // Single fails the test when no button, or more than one, carries the text. A dialog
            // opened by the click runs its own message loop, inside which an active PNDialogAnswer
            // closes it; DoEvents then handles what the click posted.
            x_buttons.Single(x_btn => x_btn.Text == x_strText).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Selects the PN in the PN tab list (filter on its number) and clicks a button of the tab
        /// </summary>
        private void ClickPNTab(string x_strPN, string x_strButton, string x_strFilter = null)
        {
            // The filter defaults to the PN itself. A wider pattern such as T_PN_C* keeps several
            // rows listed, so a test can later select another one.
            m_Program.Main.MTabPN.SetFilterValue("PartNumber", "Part Number", x_strFilter ?? x_strPN);
            m_Program.Main.MTabPN.RefreshList();
            // The row is selected after the refresh, because the tab's buttons act on the selected
            // row.
            m_Program.Main.MTabPN.GoToRow("Part Number", x_strPN);
            Click(m_Program.Main.MTabPN.ButtonCreated, x_strButton);
        }

        private static T Open<T>() where T : Form
        {
            // Exactly one open form of the type is required; Single throws otherwise, which
            // catches a form left open or never opened.
            return Application.OpenForms.OfType<T>().Single();
        }

        private static IEnumerable<Button> Buttons(Control x_control)
        {
            // Collects buttons at any depth: each child yields itself when it is a Button,
            // followed by the buttons inside it, so buttons within panels or group boxes are found
            // too.
            return x_control.Controls.Cast<Control>().SelectMany(x_child => (x_child is Button ? new[] { (Button)x_child } : new Button[0]).Concat(Buttons(x_child)));
        }

        // ---------------------------------------------------------------- PN tab

        [Fact]
        public void AddPNSetsWorkflowUserStatusesAndLog()
        {
            // Plain INSERT, since the constructor has removed the type; it is assigned only after
            // the first save attempt has failed.
            Sql("INSERT INTO `PartType` (`Part Type`) VALUES ('T_PN_TYPE');");
            // Yes answers the save question raised by Close; OK dismisses the messages that
            // follow.
            using (new PNDialogAnswer(DialogResult.Yes, DialogResult.OK))
            {
                Click(m_Program.Main.MTabPN.ButtonCreated, "Add PN");
                AddInDataBase l_form = Open<AddInDataBase>();
                l_form.SetValue("PartNumber", "Part Number", "T_PN_NEW1");
                l_form.SetValue("PartNumber", "Short Description", "T desc, new");
                // Closing with Yes to saving, without the Part Type: nothing saved, the form stays
                l_form.DataChanged = true;
                l_form.Close();
                Application.DoEvents();
                Assert.False(l_form.IsDisposed);
                l_form.SetValue("PartType", "Part Type", "T_PN_TYPE");
                l_form.SendToDataBase();
                Application.DoEvents();
            }
            // A new PN is owned by its creator and starts at workflow 1, ECAD 2 and multi-source
            // 5. The same 5 is what MultiSourceStatus expects for a PN with no MPNs.
            Assert.Equal("admin|2|5|1", Value("SELECT CONCAT_WS('|', `WorkflowUser`, `ECAD Status`, `Multi-Source Status`, `WorkflowStatus`) FROM `PartNumber` WHERE `Part Number`='T_PN_NEW1';"));
            // Creating the PN also writes a PN workflow entry that leads to status 1.
            Assert.Equal("1", Value("SELECT `NextStatus` FROM `LogWorkflow` WHERE `Type`='PN' AND `Reference`='T_PN_NEW1';"));
            // The log reads each column's value, a comma in the description notwithstanding
            Assert.Equal("Part Type: T_PN_TYPE", Value("SELECT `Comment2` FROM `Log` WHERE `Action` LIKE '% Add [T\\_PN\\_NEW1]' ORDER BY `N°` DESC LIMIT 1;"));
        }

        [Fact]
        public void ModifyApprovedPNMovesItToModified()
        {
            // Status 3 is Approved (see InsertPN). Changing such a PN must move it to 4, which the
            // list shows as Modified.
            InsertPN("T_PN_M1", 3);
            // The Design view read again, as its View radio button does
            m_Program.Main.RefreshParams();
            // No comes before OK, so any question offering both is declined while plain messages
            // are acknowledged.
            using (new PNDialogAnswer(DialogResult.No, DialogResult.OK))
            {
                ClickPNTab("T_PN_M1", "Modify PN (C+DClic)");
                AddInDataBase l_form = Open<AddInDataBase>();
                Assert.Equal(AddInDataBase.DBAccessMode.Update, l_form.CurrentDBAccessMode);
                l_form.SetValue("PartNumber", "Short Description", "changed");
                l_form.SendToDataBase();
                Application.DoEvents();
            }
            // The edit and the status move are read back in one query, joined by |.
            Assert.Equal("changed|4", Value("SELECT CONCAT_WS('|', `Short Description`, `WorkflowStatus`) FROM `PartNumber` WHERE `Part Number`='T_PN_M1';"));
            // The PN list still names the statuses of its rows
            m_Program.Main.MTabPN.RefreshList();
            m_Program.Main.MTabPN.GoToRow("Part Number", "T_PN_M1");
            // These column names belong to the Design view, which SwitchPNListView restores at its
            // end.
            Assert.Equal("Modified|To do", m_Program.Main.MTabPN.GetList().GetData("Workflow Status") + "|" + m_Program.Main.MTabPN.GetList().GetData("ECAD status"));
        }

        [Theory]
        [InlineData(1, null, "DEL_T_PN_X1|5")]
        [InlineData(3, "7", "T_PN_X1|7")]
        public void DeletePNDeletesOrAsksTheLibrarian(int x_iStatus, string x_strStatusAfter, string x_strLogged)
        {
            // A New PN (1) is deleted at once: its row is gone and its workflow entry is renamed
            // DEL_T_PN_X1 with next status 5. An Approved PN (3) is kept and moved to 7, with a
            // log entry leading there.
            InsertPN("T_PN_X1", x_iStatus);
            using (new PNDialogAnswer(DialogResult.Yes, DialogResult.OK))
                ClickPNTab("T_PN_X1", "Delete PN");
            Assert.Equal(x_strStatusAfter, Value("SELECT `WorkflowStatus` FROM `PartNumber` WHERE `Part Number`='T_PN_X1';"));
            // The leading % lets one query find the reference with or without the DEL_ prefix; the
            // latest entry is taken.
            Assert.Equal(x_strLogged, Value("SELECT CONCAT_WS('|', `Reference`, `NextStatus`) FROM `LogWorkflow` WHERE `Type`='PN' AND `Reference` LIKE '%T_PN_X1' ORDER BY `N°` DESC LIMIT 1;"));
        }

        [Fact]
        public void DeletePNWithMPNsIsRefused()
        {
            InsertPN("T_PN_X2", 1);
            InsertMPN("T_PN_X2", "T_PN_MPNX", 1);
            // The answerer is kept in a variable so its titles can be read after it is disposed.
            PNDialogAnswer l_answer;
            using (l_answer = new PNDialogAnswer(DialogResult.Yes, DialogResult.OK))
                ClickPNTab("T_PN_X2", "Delete PN");
            // Exactly one dialog appears, and the PN keeps status 1 below, so the attached MPN
            // blocks the deletion.
            Assert.Equal(new[] { "Delete PN" }, l_answer.Titles);
            Assert.Equal("1", Value("SELECT `WorkflowStatus` FROM `PartNumber` WHERE `Part Number`='T_PN_X2';"));
        }

        [Fact]
        public void ViewPNShowsTheRecordReadOnly()
        {
            InsertPN("T_PN_V1", 3);
            // No answerer here: View opens the record without asking anything, and the field reads
            // back what InsertPN stored.
            ClickPNTab("T_PN_V1", "View PN");
            AddInDataBase l_form = Open<AddInDataBase>();
            Assert.Equal(AddInDataBase.DBAccessMode.View, l_form.CurrentDBAccessMode);
            Assert.Equal("T desc", l_form.GetValue("PartNumber", "Short Description"));
        }

        [Theory]
        [InlineData("Copy PN", 0)]
        [InlineData("Copy PN + MPNs", 1)]
        [InlineData("Copy PN + new MPNs", 1)]
        public void CopyPN(string x_strButton, int x_iMPNs)
        {
            // Each button copies the PN with a Copied prefix on description and value. Both MPN
            // variants carry the link over with its quantity 2, and only Copy PN + new MPNs also
            // duplicates the MPN itself as Copied T_PN_MPNC.
            InsertPN("T_PN_C0", 3);
            InsertPN("T_PN_C1", 3);
            string l_strMPN = InsertMPN("T_PN_C1", "T_PN_MPNC", 3);
            using (new PNDialogAnswer(DialogResult.No, DialogResult.OK))
            {
                // The T_PN_C* filter keeps T_PN_C0 listed, so the selection can be moved away
                // after the form opens.
                ClickPNTab("T_PN_C1", x_strButton, "T_PN_C*");
                AddInDataBase l_form = Open<AddInDataBase>();
                // The MPNs come from the copied PN, whatever row the list shows at saving
                m_Program.Main.MTabPN.GoToRow("Part Number", "T_PN_C0");
                // The copy is saved under a new number, since T_PN_C1 already exists.
                l_form.SetValue("PartNumber", "Part Number", "T_PN_C2");
                l_form.SendToDataBase();
                Application.DoEvents();
            }
            Assert.Equal("Copied T desc|Copied 10k", Value("SELECT CONCAT_WS('|', `Short Description`, `Value`) FROM `PartNumber` WHERE `Part Number`='T_PN_C2';"));
            Assert.Equal(x_iMPNs.ToString(), Value("SELECT COUNT(*) FROM `PartNumberAssembly` WHERE `Part Number`='T_PN_C2' AND `Quantity`=2;"));
            // Counts links to the renamed MPN made by the copy: one for the new-MPN variant, none
            // for the others.
            Assert.Equal(x_strButton == "Copy PN + new MPNs" ? "1" : "0",
                Value("SELECT COUNT(*) FROM `PartNumberAssembly` JOIN `MfrPartNumber` ON `ID`=`Mfr Part Number ID` WHERE `Part Number`='T_PN_C2' AND `Mfr Item No`='Copied T_PN_MPNC';"));
        }

        [Fact]
        public void SwitchPNListView()
        {
            // Opt0 and Opt1 are shown below to be the All and Design views; Opt2 and Opt3 switch
            // to views with their own columns.
            RadioButton l_all = (RadioButton)m_Program.Main.Controls.Find("m_RadioButtonOpt0", true).First();
            RadioButton l_design = (RadioButton)m_Program.Main.Controls.Find("m_RadioButtonOpt1", true).First();
            GUI.SqlList l_list = m_Program.Main.MTabPN.GetList();
            // The lambda reads the column names again on every call, so each call reflects the
            // view chosen just before.
            Func<string[]> l_columns = () => Enumerable.Range(0, l_list.TotalColumns).Select(i => l_list.GetColumnName(i)).ToArray();
            try
            {
                // Stock and Quality each show their own columns
                ((RadioButton)m_Program.Main.Controls.Find("m_RadioButtonOpt2", true).First()).Checked = true;
                Application.DoEvents();
                Assert.Contains("On Order", l_columns());
                Assert.DoesNotContain("ECAD status", l_columns());
                ((RadioButton)m_Program.Main.Controls.Find("m_RadioButtonOpt3", true).First()).Checked = true;
                Application.DoEvents();
                Assert.Contains("Multi-source status", l_columns());
                Assert.DoesNotContain("On Order", l_columns());
                l_all.Checked = true;
                Application.DoEvents();
                Assert.Equal("All", m_Program.Main.MTabPN.ParamsChecked());
                // The All view must load as many tables as the program's SqlListPNAll settings
                // define.
                Assert.Equal(m_Program.Main.Params.SqlListPNAll.SqlList.Tables.Length, m_Program.Main.MTabPN.GetList().Params.Tables.Length);
                Assert.True(m_Program.Main.MTabPN.GetList().TotalRow >= 0);
            }
            finally
            {
                // Design is restored even when an assertion fails, because other tests read Design
                // columns such as ECAD status.
                l_design.Checked = true;
                Application.DoEvents();
            }
            Assert.Equal("Design", m_Program.Main.MTabPN.ParamsChecked());
        }

        // ---------------------------------------------------------------- PN details

        [Fact]
        public void PNDetailsShowsStatusesStockAndMPNs()
        {
            // One Approved PN with a new link (status 1) and 7 in stock; the details form turns
            // these values into label text.
            InsertPN("T_PN_D1", 3);
            InsertMPN("T_PN_D1", "T_PN_MPN1", 1);
            Sql("INSERT INTO `Stock` (`Part Number`, `Stock`) VALUES ('T_PN_D1', 7);");
            ClickPNTab("T_PN_D1", "View PN/MPNs (DClic)");
            PNDetails l_form = Open<PNDetails>();
            // Finds a named control anywhere in the form; Single requires exactly one match.
            Func<string, string> l_text = x_strName => l_form.Controls.Find(x_strName, true).Single().Text;
            Assert.Equal("T_PN_D1", l_form.PNSelected);
            Assert.Equal("Approved", l_text("m_lbWorkflowStatusState"));
            Assert.Equal("To do", l_text("m_lbECADStatusState"));
            Assert.Equal("7 part(s)", l_text("m_lbStockState"));
            Assert.Equal("T_PN_MPN1", l_form.CurrentMfrItemNo);
            // Link status 1 is shown as New in the MPN list.
            Assert.Equal("New", ((GUI.SqlList)l_form.Controls.Find("m_SqlListMPN", true).Single()).GetData("PN Ass. Workflow Status"));
        }

        /// <summary>
        /// Opens the PN details of a PN from the PN tab
        /// </summary>
        private PNDetails OpenDetails(string x_strPN)
        {
            // The button is clicked rather than using the double-click shortcut its text names.
            ClickPNTab(x_strPN, "View PN/MPNs (DClic)");
            return Open<PNDetails>();
        }

        /// <summary>
        /// Selects an MPN (by ID) in the PN details list
        /// </summary>
        private static void SelectMPN(PNDetails x_form, string x_strID)
        {
            ((GUI.SqlList)x_form.Controls.Find("m_SqlListMPN", true).Single()).GoToRowWithValue("ID", x_strID);
            // Lets the form handle the selection change before the next button is clicked.
            Application.DoEvents();
        }

        [Fact]
        public void AttachMPNToApprovedPNSetsItUpdated()
        {
            // The PN is Approved and the MPN is created with no link.
            InsertPN("T_PN_A1", 3);
            string l_strMPN = InsertMPN(null, "T_PN_MPNA", 0);
            // The MPN tab is narrowed to this MPN before attaching. The finally block clears the
            // filter and brings the PN tab back to front, so a failure leaves no changed state for
            // later tests.
            m_Program.Main.MTabMPN.SetFilterValue("MfrPartNumber", "Mfr Item No", "T_PN_MPNA");
            try
            {
                m_Program.Main.MTabMPN.RefreshList();
                PNDetails l_form = OpenDetails("T_PN_A1");
                using (PNDialogAnswer l_answer = new PNDialogAnswer(DialogResult.OK))
                {
                    // Typed into the input dialog the attach raises; it becomes the link quantity,
                    // checked as 3 below.
                    l_answer.Inputs.Enqueue("3");
                    Click(l_form.BtnAreaBottom.ButtonCreated, "Attach MPN");
                }
            }
            finally
            {
                m_Program.Main.MTabMPN.SetFilterValue("MfrPartNumber", "Mfr Item No", "");
                m_Program.Main.MTabMPN.RefreshList();
                m_Program.Main.SetTabFocus("m_tabPN");
            }
            // The new link starts at 1 even on an Approved PN, while the PN itself moves to 9.
            Assert.Equal("3|1", Value("SELECT CONCAT_WS('|', `Quantity`, `WorkflowStatus`) FROM `PartNumberAssembly` WHERE `Part Number`='T_PN_A1' AND `Mfr Part Number ID`=" + l_strMPN + ";"));
            Assert.Equal("9", Value("SELECT `WorkflowStatus` FROM `PartNumber` WHERE `Part Number`='T_PN_A1';"));
            // The attach is logged as a PNAssembly entry for this PN and MPN ID, leading to status
            // 1.
            Assert.Equal("1", Value("SELECT `NextStatus` FROM `LogWorkflow` WHERE `Type`='PNAssembly' AND `Reference`='T_PN_A1' AND `MPNID`=" + l_strMPN + ";"));
        }

        [Fact]
        public void AttachNewMPN()
        {
            InsertPN("T_PN_A2", 1);
            PNDetails l_form = OpenDetails("T_PN_A2");
            using (new PNDialogAnswer(DialogResult.OK))
            {
                // Opens an add form for a new MPN; saving it attaches the MPN to the PN with
                // quantity 1, not the 2 used by InsertMPN.
                Click(l_form.BtnAreaBottom.ButtonCreated, "Attach New MPN");
                AddInDataBase l_add = Open<AddInDataBase>();
                l_add.SetValue("MfrPartNumber", "Mfr Item No", "T_PN_MPNNEW");
                l_add.SendToDataBase();
                Application.DoEvents();
            }
            Assert.Equal("1", Value("SELECT `Quantity` FROM `PartNumberAssembly` JOIN `MfrPartNumber` ON `ID`=`Mfr Part Number ID` WHERE `Part Number`='T_PN_A2' AND `Mfr Item No`='T_PN_MPNNEW';"));
        }

        [Theory]
        [InlineData(1, 1, null, "1")]
        [InlineData(3, 3, "7", "9")]
        public void DetachMPNAtOnceOrToBeDetached(int x_iPNStatus, int x_iLinkStatus, string x_strLinkAfter, string x_strPNAfter)
        {
            // With PN and link at 1 the link is removed at once and the PN stays at 1. With both
            // at 3 the link goes to 7 and the PN to 9. Either way the MPN row itself remains.
            InsertPN("T_PN_T1", x_iPNStatus);
            string l_strMPN = InsertMPN("T_PN_T1", "T_PN_MPNT", x_iLinkStatus);
            PNDetails l_form = OpenDetails("T_PN_T1");
            SelectMPN(l_form, l_strMPN);
            using (new PNDialogAnswer(DialogResult.No, DialogResult.OK))
                Click(l_form.BtnAreaBottom.ButtonCreated, "Detach MPN");
            Assert.Equal(x_strLinkAfter, Value("SELECT `WorkflowStatus` FROM `PartNumberAssembly` WHERE `Part Number`='T_PN_T1';"));
            Assert.Equal(x_strPNAfter, Value("SELECT `WorkflowStatus` FROM `PartNumber` WHERE `Part Number`='T_PN_T1';"));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM `MfrPartNumber` WHERE `ID`=" + l_strMPN + ";"));
        }

        [Theory]
        [InlineData("Delete MPN")]
        [InlineData("Delete all MPNs")]
        public void DeleteMPNDetachesAndDeletesIt(string x_strButton)
        {
            InsertPN("T_PN_E1", 1);
            // The fourth argument puts the MPN's own workflow at 1 here instead of the default 3.
            string l_strMPN = InsertMPN("T_PN_E1", "T_PN_MPNE", 1, 1);
            PNDetails l_form = OpenDetails("T_PN_E1");
            SelectMPN(l_form, l_strMPN);
            // Yes confirms the deletion; both buttons must remove the only link and the MPN row.
            using (new PNDialogAnswer(DialogResult.Yes, DialogResult.OK))
                Click(l_form.BtnAreaBottom.ButtonCreated, x_strButton);
            Assert.Equal("0", Value("SELECT COUNT(*) FROM `PartNumberAssembly` WHERE `Part Number`='T_PN_E1';"));
            Assert.Equal("0", Value("SELECT COUNT(*) FROM `MfrPartNumber` WHERE `ID`=" + l_strMPN + ";"));
        }

        [Fact]
        public void DetachAllMPNs()
        {
            InsertPN("T_PN_E2", 1);
            // Two links on the PN; both are removed, and the MPN rows stay, checked on the first
            // one.
            string l_strMPN = InsertMPN("T_PN_E2", "T_PN_MPNE2", 1, 1);
            InsertMPN("T_PN_E2", "T_PN_MPNE3", 1, 1);
            PNDetails l_form = OpenDetails("T_PN_E2");
            using (new PNDialogAnswer(DialogResult.No, DialogResult.OK))
                Click(l_form.BtnAreaBottom.ButtonCreated, "Detach all MPNs");
            Assert.Equal("0", Value("SELECT COUNT(*) FROM `PartNumberAssembly` WHERE `Part Number`='T_PN_E2';"));
            Assert.Equal("1", Value("SELECT COUNT(*) FROM `MfrPartNumber` WHERE `ID`=" + l_strMPN + ";"));
        }

        [Theory]
        [InlineData("Approve Attach", 1, "3")]
        [InlineData("Reject Attach", 1, null)]
        [InlineData("Approve Detach", 7, null)]
        [InlineData("Reject Detach", 7, "3")]
        public void LibrarianApprovesOrRejectsTheAttachment(string x_strButton, int x_iLinkStatus, string x_strLinkAfter)
        {
            // PN at 9, the selected MPN at workflow 6 with the tested link status, and a second
            // approved MPN with an approved link beside it.
            InsertPN("T_PN_L1", 9);
            string l_strMPN = InsertMPN("T_PN_L1", "T_PN_MPNL", x_iLinkStatus, 6);
            InsertMPN("T_PN_L1", "T_PN_MPNL2", 3, 3);
            PNDetails l_form = OpenDetails("T_PN_L1");
            SelectMPN(l_form, l_strMPN);
            // A short wait and a message pass let the list selection settle before the button
            // reads it.
            System.Threading.Thread.Sleep(50);
            Application.DoEvents();
            using (new PNDialogAnswer(DialogResult.No, DialogResult.OK))
                Click(l_form.BtnAreaBottom.ButtonCreated, x_strButton);
            // Approve Attach (1) and Reject Detach (7) leave the link at 3; Reject Attach and
            // Approve Detach remove it, which reads back as null.
            Assert.Equal(x_strLinkAfter, Value("SELECT `WorkflowStatus` FROM `PartNumberAssembly` WHERE `Part Number`='T_PN_L1' AND `Mfr Part Number ID`=" + l_strMPN + ";"));
        }

        [Fact]
        public void DataSheetFolderCopyToCaseAndCapture()
        {
            // Two temporary files: the first is named by ZENRERO_STUB_LOG and is read below for
            // the outside commands the program ran; the second is set as the MPN's PDF.
            string l_strLog = System.IO.Path.GetTempFileName();
            string l_strPdf = System.IO.Path.GetTempFileName();
            Environment.SetEnvironmentVariable("ZENRERO_STUB_LOG", l_strLog);
            Sql("INSERT IGNORE INTO `Case` (`Case`) VALUES ('T_PN_CASE');");
            InsertPN("T_PN_P1", 1);
            // Each \\\\ in C# becomes \\ in the SQL text, which the string literal reads as one
            // backslash, so the stored schematic part is L:\CAPTURE_LIB\T_LIB\T_SYM.
            Sql("UPDATE `PartNumber` SET `Case`='T_PN_CASE', `Schematic Part`='L:\\\\CAPTURE_LIB\\\\T_LIB\\\\T_SYM' WHERE `Part Number`='T_PN_P1';");
            string l_strMPN = InsertMPN("T_PN_P1", "T_PN_MPNP", 1);
            Sql("UPDATE `MfrPartNumber` SET `PDF`='" + l_strPdf + "' WHERE `ID`=" + l_strMPN + ";");
            try
            {
                PNDetails l_form = OpenDetails("T_PN_P1");
                SelectMPN(l_form, l_strMPN);
                using (PNDialogAnswer l_answer = new PNDialogAnswer(DialogResult.OK))
                {
                    Click(l_form.BtnAreaBottom.ButtonCreated, "DataSheet MPN Folder");
                    Click(l_form.BtnAreaBottom.ButtonCreated, "Copy DataSheet to Case");
                    // Capture sits elsewhere in the form, not in the bottom button area, so it is
                    // found through Buttons.
                    Click(Buttons(l_form), "Capture");
                    // Capture is not seen running here: the program says so after 10 s
                    for (int i = 0; i < 150 && !l_answer.Titles.Contains("Capture Launch"); i++)
                    {
                        // Polls up to 150 times 100 ms, 15 s in all, for the Capture Launch
                        // dialog, pumping messages so the timer can catch it.
                        System.Threading.Thread.Sleep(100);
                        Application.DoEvents();
                    }
                }
                // Gives the launched commands time to reach the log file before it is read.
                System.Threading.Thread.Sleep(500);
                string l_strCalls = System.IO.File.ReadAllText(l_strLog);
                // The folder is opened with xdg-open on the PDF's directory, the symbol is
                // selected by the last segment of the schematic part, and the case receives the
                // MPN's PDF path.
                Assert.Contains("xdg-open [" + System.IO.Path.GetDirectoryName(l_strPdf), l_strCalls);
                Assert.Contains("SelectPMItem \"T_SYM\"", l_strCalls);
                Assert.Equal(l_strPdf, Value("SELECT `PDF` FROM `Case` WHERE `Case`='T_PN_CASE';"));
            }
            finally
            {
                // Cleared so later tests no longer write to the log file.
                Environment.SetEnvironmentVariable("ZENRERO_STUB_LOG", null);
            }
        }

        // ---------------------------------------------------------------- Mates

        [Fact]
        public void MatesListAddAndDelete()
        {
            InsertPN("T_PN_G1", 1);
            InsertPN("T_PN_G2", 1);
            InsertPN("T_PN_G3", 1);
            // The existing pair is stored with T_PN_G1 second, yet G1's list shows G2, so mates
            // are read in both directions.
            Sql("INSERT INTO `MatesWith` (`PartNumber1`, `PartNumber2`) VALUES ('T_PN_G2', 'T_PN_G1');");
            // The wider filter keeps the three PNs listed for the Next step below.
            ClickPNTab("T_PN_G1", "Mates With...", "T_PN_G*");
            MatesDetails l_form = Open<MatesDetails>();
            Assert.Equal(1, l_form.m_SqlListPN.TotalRow);
            Assert.Equal("T_PN_G2", l_form.SelPartNumber);

            using (PNDialogAnswer l_answer = new PNDialogAnswer(DialogResult.OK))
            {
                // Typed into the input dialog; the new pair is stored with the current PN first.
                l_answer.Inputs.Enqueue("T_PN_G3");
                Click(Buttons(l_form), "Add Mating PN");
            }
            Assert.Equal("1", Value("SELECT COUNT(*) FROM `MatesWith` WHERE `PartNumber1`='T_PN_G1' AND `PartNumber2`='T_PN_G3';"));
            Assert.Equal(2, l_form.m_SqlListPN.TotalRow);

            // Selecting G2 before deleting removes the pair stored as G2, G1.
            l_form.m_SqlListPN.GoToRowWithValue("Part Number", "T_PN_G2");
            using (new PNDialogAnswer(DialogResult.OK))
                Click(Buttons(l_form), "Delete Mating PN");
            Assert.Equal("0", Value("SELECT COUNT(*) FROM `MatesWith` WHERE `PartNumber1`='T_PN_G2';"));

            // Navigation to the next PN of the PN tab: the mates (and the PN a mate is added to)
            // are those of that PN
            m_Program.Main.MTabPN.GoToRow("Part Number", "T_PN_G1");
            // Next moves the PN tab's selection and the form follows it.
            Click(Buttons(l_form), "Next");
            Assert.NotEqual("T_PN_G1", l_form.CurPartNumber);
            Assert.Equal(m_Program.Main.MTabPN.GetSelectedValue("Part Number"), l_form.CurPartNumber);
            // After the deletion only T_PN_G3 still has a mate, T_PN_G1; T_PN_G2 has none.
            Assert.Equal(l_form.CurPartNumber == "T_PN_G3" ? 1 : 0, l_form.m_SqlListPN.TotalRow);
        }

        // ---------------------------------------------------------------- PN in PCBAs

        [Fact]
        public void PNInPCBAsDetailedCondensedFilterAndBack()
        {
            // Three BOM lines use the PN: R1 and R2 on T_PN_PCB1, R5 on T_PN_PCB2.
            InsertPN("T_PN_S1", 3);
            Sql("INSERT INTO `PCBAssembly` (`PCB`, `Revision`) VALUES ('T_PN_PCB1', 'A'), ('T_PN_PCB2', 'B');");
            Sql("INSERT INTO `BOM` (`PCB`, `Part Number`, `Part Reference`, `Short Description`, `Quantity`) VALUES "
                + "('T_PN_PCB1', 'T_PN_S1', 'R1', 'T desc', 1), ('T_PN_PCB1', 'T_PN_S1', 'R2', 'T desc', 1), ('T_PN_PCB2', 'T_PN_S1', 'R5', 'T desc', 1);");
            ClickPNTab("T_PN_S1", "Associated PCBAs");
            SearchPNinPCBA l_form = Open<SearchPNinPCBA>();
            Assert.Equal(3, l_form.m_SmartSqlList.TotalRow);

            // The condensed view gives one row per PCB and joins its references, so PCB1 reads R1,
            // R2.
            Click(Buttons(l_form), "Condensed list");
            Assert.Equal(2, l_form.m_SmartSqlList.TotalRow);
            l_form.m_SmartSqlList.GoToRowWithValue("PCB", "T_PN_PCB1");
            Assert.Equal("R1, R2", l_form.m_SmartSqlList.GetData("Part Reference"));
            Click(Buttons(l_form), "View Detailed");
            Assert.Equal(3, l_form.m_SmartSqlList.TotalRow);

            // Filtering on T_PN_PCB2 through the filter's first text box leaves one line; Search
            // back PN returns to all three.
            GUI.ManageFilter l_filter = (GUI.ManageFilter)l_form.Controls.Find("m_FilterPCB", true).Single();
            l_filter.SetDataTextBox("T_PN_PCB2", 0);
            l_filter.BuildConditionAndRefresh();
            Assert.Equal(1, l_form.m_SmartSqlList.TotalRow);
            Click(Buttons(l_form), "Search back PN");
            Assert.Equal(3, l_form.m_SmartSqlList.TotalRow);
        }

        // ---------------------------------------------------------------- Rules

        /// <summary>
        /// What each PN workflow status allows (F not allowed, T allowed, C allowed with a status
        /// change) for modify, delete and attach/detach, for a librarian and for another user
        /// </summary>
        [Theory]
        [InlineData(1, true, "TTT")]
        [InlineData(3, false, "CCC")]
        [InlineData(4, false, "TCT")]
        [InlineData(6, true, "TCT")]
        [InlineData(6, false, "CCF")]
        [InlineData(7, true, "FTT")]
        [InlineData(7, false, "FFF")]
        [InlineData(9, true, "FFT")]
        [InlineData(10, false, "TTF")]
        public void WorkflowStatusesAllowedPerAction(int x_iStatus, bool x_bLibrarian, string x_strAllowed)
        {
            // Each case logs in as a user with update, insert and delete rights, librarian or not,
            // and asks the three checks about a PN at the given status.
            InsertPN("T_PN_W1", x_iStatus);
            Sql("INSERT INTO `Users` (`Username`, `Update`, `Insert`, `Delete`, `Librarian`) VALUES ('T_PN_USER', 1, 1, 1, " + (x_bLibrarian ? 1 : 0) + ");");
            TestDataBase.LogInAs(m_Program.DataBase, "T_PN_USER");
            // ActionStatus values 0, 1 and 2 map by index to F, T and C, the codes used in the
            // cases.
            Func<ManageWorkflow.ActionStatus, char> l_code = x_status => "FTC"[(int)x_status];
            Assert.Equal(x_strAllowed, new string(new[] {
                l_code(ManageWorkflow.IsModifyAllowed(ManageWorkflow.Type.PN, "T_PN_W1")),
                l_code(ManageWorkflow.IsDeleteAllowed(ManageWorkflow.Type.PN, "T_PN_W1")),
                l_code(ManageWorkflow.IsAttachDetachAllowed("T_PN_W1")) }));
        }

        /// <summary>
        /// Multi-source status of a PN from its MPNs ("P&amp;Q status/MPN workflow/link workflow"
        /// each), the same whether read (PN saved) or written (MPN attached or detached)
        /// </summary>
        [Theory]
        [InlineData("", "5")]
        [InlineData("1/3/3", "1")]
        [InlineData("1/3/3,1/2/3", "2")]
        [InlineData("4/3/3", "6")]
        [InlineData("4/3/3,4/3/3,2/3/3", "7")]
        [InlineData("2/3/3", "3")]
        [InlineData("1/3/1", "8")]
        public void MultiSourceStatus(string x_strMPNs, string x_strExpected)
        {
            InsertPN("T_PN_MS", 1);
            // All test MPNs are given this one manufacturer, which is not a distributor.
            Sql("INSERT INTO `MfrName` (`Manufacturer Name`, `Distributor`) VALUES ('T_PN_MFR', 0);");
            // RemoveEmptyEntries turns the empty case into no MPNs. "1/2/3" gives P&Q 1, MPN
            // workflow 2 and link 3, passed to InsertMPN in reverse order.
            string[] l_strMPNs = x_strMPNs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < l_strMPNs.Length; i++)
            {
                int[] l_iStatus = l_strMPNs[i].Split('/').Select(int.Parse).ToArray();
                InsertMPN("T_PN_MS", "T_PN_MPNMS" + i, l_iStatus[2], l_iStatus[1], l_iStatus[0]);
            }
            Sql("UPDATE `MfrPartNumber` SET `Manufacturer Name`=(SELECT `ID` FROM `MfrName` WHERE `Manufacturer Name`='T_PN_MFR') WHERE `Mfr Item No` LIKE 'T\\_PN\\_MPNMS%';");

            // The status is computed once without writing and once written through the details
            // action; both must give the same value.
            Assert.Equal(x_strExpected, m_Program.Main.RequestSimplifier.GetMultiSourceStatus("T_PN_MS"));
            m_Program.Main.m_ActPNDetails.UpdateMultiSourceStatusAndRefreshLists("T_PN_MS");
            Assert.Equal(x_strExpected, Value("SELECT `Multi-Source Status` FROM `PartNumber` WHERE `Part Number`='T_PN_MS';"));
            // The update for a PN that does not exist changes no other PN
            Sql("UPDATE `PartNumber` SET `Multi-Source Status`=4 WHERE `Part Number`='T_PN_MS';");
            m_Program.Main.m_ActPNDetails.UpdateMultiSourceStatusAndRefreshLists("T_PN_MS_GONE");
            Assert.Equal("4", Value("SELECT `Multi-Source Status` FROM `PartNumber` WHERE `Part Number`='T_PN_MS';"));
        }

        /// <summary>
        /// ECAD status computed when a PN is saved: complete only with a case that has a footprint
        /// and a schematic part that is neither the library root nor NONE; the footprint is copied
        /// from the case
        /// </summary>
        [Theory]
        [InlineData("T_PN_CASEFP", "L:\\CAPTURE_LIB\\T_LIB\\T_SYM", "1|T_FP")]
        [InlineData("T_PN_CASEFP", "L:\\CAPTURE_LIB\\", "2|T_FP")]
        [InlineData("T_PN_CASENO", "L:\\CAPTURE_LIB\\T_LIB\\T_SYM", "2|")]
        public void ECADStatusOnSave(string x_strCase, string x_strSchematic, string x_strExpected)
        {
            // Both cases are inserted in every run; only T_PN_CASEFP has a footprint.
            Sql("INSERT INTO `Case` (`Case`, `Allegro_PCB_Footprint`) VALUES ('T_PN_CASEFP', 'T_FP'), ('T_PN_CASENO', NULL);");
            InsertPN("T_PN_EC", 1);
            using (new PNDialogAnswer(DialogResult.No, DialogResult.OK))
            {
                ClickPNTab("T_PN_EC", "Modify PN (C+DClic)");
                AddInDataBase l_form = Open<AddInDataBase>();
                // The case is set through the Case table's field and the schematic part through
                // the PartNumber one.
                l_form.SetValue("Case", "Case", x_strCase);
                l_form.SetValue("PartNumber", "Schematic Part", x_strSchematic);
                l_form.SendToDataBase();
                Application.DoEvents();
            }
            // CONCAT_WS skips NULL arguments, so IFNULL keeps the separator: a PN without a
            // footprint reads 2| rather than 2.
            Assert.Equal(x_strExpected, Value("SELECT CONCAT_WS('|', `ECAD Status`, IFNULL(`PCB_Footprint`, '')) FROM `PartNumber` WHERE `Part Number`='T_PN_EC';"));
        }
    }

    /// <summary>
    /// Answers every modal dialog opened while it lives with the first of the given results that
    /// it offers (closes it otherwise), types the queued texts into input dialogs and keeps the
    /// titles
    /// </summary>
    public class PNDialogAnswer : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread, also while a modal dialog runs its loop, so
        /// every 100 ms the dialogs opened by the test's clicks are handled.
        /// </summary>
        private readonly Timer m_Timer = new Timer() { Interval = 100 };

        /// <summary>
        /// Titles of the modal forms handled, in order, for tests that check which dialogs
        /// appeared.
        /// </summary>
        public List<string> Titles { get; } = new List<string>();

        /// <summary>
        /// Texts typed, one per dialog, into a control named m_tbInput; dialogs without that
        /// control leave the queue untouched.
        /// </summary>
        public Queue<string> Inputs { get; } = new Queue<string>();

        public PNDialogAnswer(params DialogResult[] x_answers)
        {
            m_Timer.Tick += delegate
            {
                // Copied to a list because clicking or closing removes the form from OpenForms.
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal).ToList())
                {
                    Titles.Add(l_form.Text);
                    Control[] l_input = l_form.Controls.Find("m_tbInput", true);
                    if (l_input.Length > 0 && Inputs.Count > 0)
                        l_input[0].Text = Inputs.Dequeue();
                    List<Button> l_buttons = l_form.Controls.OfType<Button>().ToList();
                    // Answers are tried in the order given; a button matches when its text without
                    // & equals the result's name, so &Yes matches Yes. With (No, OK), a Yes/No box
                    // gets No and an OK-only box gets OK. Only direct child buttons of the form
                    // are searched.
                    Button l_button = x_answers.Select(x_answer => l_buttons.FirstOrDefault(x_btn => x_btn.Text.Replace("&", "") == x_answer.ToString())).FirstOrDefault(x_btn => x_btn != null);
                    // A matched but disabled button is not clicked and no other answer is tried:
                    // the form is closed instead, as is a dialog with no matching button.
                    if (l_button != null && l_button.Enabled)
                        l_button.PerformClick();
                    else
                        l_form.Close();
                }
            };
            // Starts at once, so dialogs are answered from the first click inside the using block.
            m_Timer.Start();
        }

        public void Dispose()
        {
            // Disposing stops the ticks; dialogs opened afterwards are no longer answered.
            m_Timer.Dispose();
        }
    }
}
