/*
 * Tests the manufacturer part number features by driving the running program's UI. Each test seeds
 * rows with direct SQL, then uses the MPN tab, the add form or the details window as a user would,
 * and checks the database or the dialog texts. The constructor signs in, closes leftover windows,
 * deletes T_MPN_ rows and focuses the MPN tab. Dispose closes windows again, moves to the PN tab
 * and deletes the rows, so every test starts from the same state. The UI code blocks on modal
 * dialogs, so DialogReply answers them from a timer and records their texts for the assertions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Manufacturer part numbers from the program's start: the MPN tab and the MPN details. Each
    /// test writes its own T_MPN_ rows and removes them.
    /// </summary>
    [Collection("Program")]
    public class MPNTests : IDisposable
    {
        /// <summary>
        /// The one shared program instance of the "Program" collection; every helper reaches the
        /// database and the main window through it.
        /// </summary>
        private readonly ProgramFixture m_Program;

        public MPNTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            m_Program.SignInAdmin();
            // Windows left by an earlier test are closed before any data changes, so FormAdd and
            // the other registered windows start fresh.
            CloseForms(m_Program.Main);
            // Cleanup runs here as well as in Dispose. A run that stopped early could leave rows
            // with the same item number, and InsertMPN's lookup by item number could then return
            // an old ID.
            Cleanup();
            m_Program.Main.SetTabFocus("m_tabMPN");
        }

        /// <summary>
        /// Closes the windows the test opened (declining to save), as the user does, so that the
        /// main window's registry forgets them; forgets those already disposed
        /// </summary>
        internal static void CloseForms(MainForm x_main)
        {
            // Declines every prompt a closing window raises, so unsaved changes are dropped rather
            // than written.
            using (new DialogReply(false))
            {
                // The list is copied first because closing a form changes Application.OpenForms
                // while it is being enumerated.
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => !(x_form is MainForm)).ToList())
                    l_form.Close();
                // Mono closes a window once its messages are handled: wait until none is left
                for (int i = 0; i < 50 && Application.OpenForms.Cast<Form>().Any(x_form => !(x_form is MainForm)); i++)
                {
                    // Bounded to 50 rounds of 20 ms, about one second; if windows are still open
                    // after that, the method goes on anyway.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
            // Keys are copied into a list before removal because Remove changes the collection
            // being queried; only entries whose form is already disposed are dropped.
            foreach (string l_strTitle in x_main.ListForms.Where(x_item => ((Form)x_item.Value).IsDisposed).Select(x_item => x_item.Key).ToList())
                x_main.ListForms.Remove(l_strTitle);
        }

        /// <summary>
        /// Leaves the program on the PN tab and the database without T_MPN_ rows for the next test
        /// class in the collection.
        /// </summary>
        public void Dispose()
        {
            CloseForms(m_Program.Main);
            m_Program.Main.SetTabFocus("m_tabPN");
            Cleanup();
        }

        private void Sql(string x_strRequest)
        {
            // All writes go through TestDataBase.ForceWrite on the fixture's database.
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        private string Value(string x_strRequest)
        {
            // Reads with ForceRead and takes the first column of the first row.
            DataTable l_dt = m_Program.DataBase.SendRequest(x_strRequest, ManageDataBase.Access.ForceRead);
            // Returns null when no row matches, which the delete tests use to prove a row is gone;
            // a NULL column gives "" because DBNull.ToString returns an empty string.
            return l_dt.Rows.Count == 0 ? null : l_dt.Rows[0][0].ToString();
        }

        private void Cleanup()
        {
            // The escaped \_ makes LIKE match a literal underscore. AND binds tighter than OR, so
            // log rows go either by comment or by type MPN plus an ID still found in
            // MfrPartNumber. For that reason this delete must run before the MPNs are deleted.
            Sql("DELETE FROM `LogWorkflow` WHERE `Comment` LIKE '%T\\_MPN\\_%' OR `Type`='MPN' AND `Reference` IN (SELECT `ID` FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T\\_MPN\\_%');");
            // Attachments go before the MPNs they point to, and the MPNs before the manufacturer
            // names and PNs.
            Sql("DELETE FROM `PartNumberAssembly` WHERE `Part Number` LIKE 'T\\_MPN\\_%';");
            Sql("DELETE FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T\\_MPN\\_%';");
            Sql("DELETE FROM `MfrName` WHERE `Manufacturer Name` LIKE 'T\\_MPN\\_%';");
            Sql("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_MPN\\_%';");
        }

        /// <summary>
        /// An MPN of manufacturer T_MPN_Mfr in a workflow status, attached to the given PNs; returns its ID
        /// </summary>
        private string InsertMPN(string x_strItem, int x_iWorkflow, params string[] x_strPNs)
        {
            // The test manufacturer is created once per test and reused by later calls.
            if (Value("SELECT `ID` FROM `MfrName` WHERE `Manufacturer Name`='T_MPN_Mfr';") == null)
                Sql("INSERT INTO `MfrName` (`Manufacturer Name`) VALUES ('T_MPN_Mfr');");
            // INSERT ... SELECT stores the manufacturer's ID in the `Manufacturer Name` column.
            // The three status columns start at 1, so by the theory's table a new MPN is Approved.
            Sql("INSERT INTO `MfrPartNumber` (`Mfr Item No`, `Manufacturer Name`, `Purchasing Status`, `Quality Status (1st Level)`, `Purchasing & Quality Status`, `WorkflowStatus`) "
                + "SELECT '" + x_strItem + "', `ID`, 1, 1, 1, " + x_iWorkflow + " FROM `MfrName` WHERE `Manufacturer Name`='T_MPN_Mfr';");
            // The ID is read back by item number, which is unique among T_MPN_ rows right after
            // Cleanup.
            string l_strID = Value("SELECT `ID` FROM `MfrPartNumber` WHERE `Mfr Item No`='" + x_strItem + "';");
            foreach (string l_strPN in x_strPNs)
            {
                // INSERT IGNORE leaves an existing PN untouched. Every attachment gets quantity 2
                // and workflow status 3; the modify test relies on that quantity staying 2 for the
                // PN it does not edit.
                Sql("INSERT IGNORE INTO `PartNumber` (`Part Number`, `Short Description`) VALUES ('" + l_strPN + "', 'T mpn');");
                Sql("INSERT INTO `PartNumberAssembly` (`Part Number`, `Mfr Part Number ID`, `Quantity`, `WorkflowStatus`) VALUES ('" + l_strPN + "', " + l_strID + ", 2, 3);");
            }
            return l_strID;
        }

        /// <summary>
        /// Selects the MPN in the MPN tab (filter on its ID, as Enter in the filter box) and clicks
        /// a button of the tab
        /// </summary>
        private void ClickMPNTab(string x_strID, string x_strButton)
        {
            ManageTab l_tab = m_Program.Main.MTabMPN;
            l_tab.SetFilterValue("MfrPartNumber", "ID", x_strID);
            // LockRefresh is cleared only around the refresh, so the new ID filter is loaded. It
            // is then set back.
            l_tab.LockRefresh = false;
            l_tab.RefreshList();
            l_tab.LockRefresh = true;
            // The row must be selected because the tab's buttons act on the selected MPN.
            l_tab.GoToRow("ID", x_strID);
            // Single fails the test if no button, or more than one, carries that text.
            l_tab.ButtonCreated.Single(x_btn => x_btn.Text == x_strButton).PerformClick();
            // Lets the messages queued by the click run before the caller inspects forms or the
            // database.
            Application.DoEvents();
        }

        private static void ClickAdd(AddInDataBase x_form)
        {
            ((Button)x_form.Controls.Find("m_BtnAddButton", true)[0]).PerformClick();
            // Processes the messages raised by the add button before the test checks the form's
            // state.
            Application.DoEvents();
        }

        [Fact]
        public void AddMPN_DerivesPurchasingAndQualityStatusAndStartsTheWorkflow()
        {
            // Also adds the manufacturer T_MPN_Mfr chosen in the form
            InsertMPN("T_MPN_Seed", 1);
            // Accepts every prompt, including the confirmation of the add.
            using (DialogReply l_reply = new DialogReply(true))
            {
                m_Program.Main.MTabMPN.ButtonCreated.Single(x_btn => x_btn.Text == "Add MPN").PerformClick();
                AddInDataBase l_form = m_Program.Main.FormAdd;
                l_form.SetValue("MfrPartNumber", "Mfr Item No", "T_MPN_New");
                l_form.SetValue("MfrName", "Manufacturer Name", "T_MPN_Mfr");
                l_form.SetValue("MfrPartNumber", "Purchasing Status", "1");
                l_form.SetValue("MfrPartNumber", "Quality Status (1st Level)", "3");
                ClickAdd(l_form);
                Assert.False(l_form.Visible);
                Assert.Contains(l_reply.Messages, x_msg => x_msg.EndsWith("has been added successfully"));
            }
            // Quality 3 with purchasing 1 gives status 4, Restricted, as in the theory's row ("3",
            // "1", "4").
            Assert.Equal("4", Value("SELECT `Purchasing & Quality Status` FROM `MfrPartNumber` WHERE `Mfr Item No`='T_MPN_New';"));
            // The workflow is started for the signed-in admin user.
            Assert.Equal("admin", Value("SELECT `WorkflowUser` FROM `MfrPartNumber` WHERE `Mfr Item No`='T_MPN_New';"));
        }

        [Fact]
        public void NewMfrName_FromTheMPNForm_AddsTheManufacturerAndSelectsIt()
        {
            // The input text is typed into the name prompt. Every question is answered Yes,
            // including the distributor one, which the final assertion reads back as Distributor
            // "True".
            using (DialogReply l_reply = new DialogReply(true, "T_MPN_NewMfr"))
            {
                m_Program.Main.MTabMPN.ButtonCreated.Single(x_btn => x_btn.Text == "Add MPN").PerformClick();
                AddInDataBase l_form = m_Program.Main.FormAdd;
                l_form.Controls.OfType<Button>().Single(x_btn => x_btn.Text == "New Mfr Name").PerformClick();
                Assert.Contains("Is this MFR a distributor ?", l_reply.Messages);
                Assert.Equal("T_MPN_NewMfr", l_form.GetValue("MfrName", "Manufacturer Name"));
                // Clearing DataChanged leaves no pending edit when the form is closed after the
                // test.
                l_form.DataChanged = false;
            }
            Assert.Equal("True", Value("SELECT `Distributor` FROM `MfrName` WHERE `Manufacturer Name`='T_MPN_NewMfr';"));
        }

        [Fact]
        public void ModifyMPN_WithItsQuantity_UpdatesTheAttachmentAndSetsModified()
        {
            string l_strID = InsertMPN("T_MPN_Mod", 3, "T_MPN_PN1", "T_MPN_PN2");
            // Declines only the message that starts "If you have completed" and accepts all the
            // others, including the attached-PNs warning.
            using (DialogReply l_reply = new DialogReply(x_strMessage => !x_strMessage.StartsWith("If you have completed")))
            {
                // As PNDetails' "Modify MPN" does for the MPN attached to its PN
                m_Program.Main.m_ActTabMPN.ModifyMPN(l_strID, "T_MPN_PN1");
                AddInDataBase l_form = m_Program.Main.FormAdd;
                // The quantity box is the only TextBox placed inside a Panel of the form; Single
                // fails the test if that layout changes.
                l_form.Controls.OfType<Panel>().SelectMany(x_panel => x_panel.Controls.OfType<TextBox>()).Single().Text = "5";
                l_form.SetValue("MfrPartNumber", "Comment", "T_MPN_ changed");
                l_form.SetValue("MfrPartNumber", "Purchasing Status", "2");
                ClickAdd(l_form);
                // Messages[0] is checked, so the attachment warning must be the first dialog
                // shown.
                Assert.Equal("2 PNs are attached to this MPN [T_MPN_Mod]\nDo you want to continue ?", l_reply.Messages[0]);
                Assert.Contains("MfrPartNumber " + l_strID + " has been updated", l_reply.Messages);
            }
            // Only the PN passed to ModifyMPN takes the new quantity 5; the other attachment keeps
            // the 2 set by InsertMPN.
            Assert.Equal("5", Value("SELECT `Quantity` FROM `PartNumberAssembly` WHERE `Part Number`='T_MPN_PN1';"));
            Assert.Equal("2", Value("SELECT `Quantity` FROM `PartNumberAssembly` WHERE `Part Number`='T_MPN_PN2';"));
            // Purchasing 2 with quality 1 gives status 2, and the workflow status becomes 4.
            // CONCAT_WS joins the three columns so one read checks them all.
            Assert.Equal("T_MPN_ changed|2|4", Value("SELECT CONCAT_WS('|', `Comment`, `Purchasing & Quality Status`, `WorkflowStatus`) FROM `MfrPartNumber` WHERE `ID`=" + l_strID + ";"));
            // The multi-source status of its PNs is recomputed: their only MPN, now Modified, no
            // longer counts (8 Unused MPN, was 4 Undefined)
            Assert.Equal("8", Value("SELECT `Multi-Source Status` FROM `PartNumber` WHERE `Part Number`='T_MPN_PN2';"));
        }

        [Fact]
        public void DeleteMPN_NotAttached_DeletesItAndLogsIt()
        {
            string l_strID = InsertMPN("T_MPN_Del", 1);
            using (DialogReply l_reply = new DialogReply(true))
            {
                // DialogReply(true) confirms the delete prompt, whose text includes the item
                // number and the manufacturer.
                ClickMPNTab(l_strID, "Delete MPN");
                Assert.Equal("Do you want to delete the MPN with the ref [T_MPN_Del]\nManufacturer Name: T_MPN_Mfr?", l_reply.Messages[0]);
            }
            Assert.Null(Value("SELECT `ID` FROM `MfrPartNumber` WHERE `ID`=" + l_strID + ";"));
            // ORDER BY `N°` DESC LIMIT 1 takes the newest log entry for this MPN.
            Assert.Equal("5", Value("SELECT `NextStatus` FROM `LogWorkflow` WHERE `Type`='MPN' AND `Reference`='" + l_strID + "' ORDER BY `N°` DESC LIMIT 1;"));
        }

        [Fact]
        public void DeleteMPN_Attached_IsRefused()
        {
            string l_strID = InsertMPN("T_MPN_Att", 1, "T_MPN_PN3");
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickMPNTab(l_strID, "Delete MPN");
                // The whole message list is compared, so the refusal must be the only dialog and
                // no confirmation is asked.
                Assert.Equal(new[] { "Impossible to delete the MPN [T_MPN_Att]: it is already attached to 1 PN(s)\nDelete attachments before deleting this MPN" }, l_reply.Messages);
            }
            // The attached MPN still exists after the refusal.
            Assert.Equal(l_strID, Value("SELECT `ID` FROM `MfrPartNumber` WHERE `ID`=" + l_strID + ";"));
        }

        [Fact]
        public void AssociatedPNs_OpensTheMPNDetailsWithThePNsUsingIt()
        {
            string l_strID = InsertMPN("T_MPN_Det", 3, "T_MPN_PN4", "T_MPN_PN5");
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickMPNTab(l_strID, "Associated PNs (DClic)");
                // Single asserts that exactly one details window is open.
                MPNDetails l_form = Application.OpenForms.OfType<MPNDetails>().Single();
                // TotalRow counts the two PNs attached by InsertMPN.
                Assert.Equal(2, l_form.m_SqlListMPN.TotalRow);
                Assert.Equal("T_MPN_PN4", l_form.PartNumber);
                Assert.Equal("T_MPN_Det", l_form.Controls.Find("m_lbTitleMPN", true)[0].Text);
                // "Approved" comes from the status 1 that InsertMPN writes.
                Assert.Equal("Approved", l_form.Controls.Find("m_lbPurchQualStatusState", true)[0].Text);
                Assert.Empty(l_reply.Messages);
            }
        }

        [Fact]
        public void ViewMPN_OpensTheFormReadOnly()
        {
            string l_strID = InsertMPN("T_MPN_View", 3);
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickMPNTab(l_strID, "View MPN");
                AddInDataBase l_form = m_Program.Main.FormAdd;
                // The form must open in View mode, not in an editing mode.
                Assert.Equal(AddInDataBase.DBAccessMode.View, l_form.CurrentDBAccessMode);
                Assert.Equal("T_MPN_View", l_form.GetValue("MfrPartNumber", "Mfr Item No"));
                Assert.Equal("Approved", l_form.GetValue("PurchasingQualityStatus", "Purchasing and quality Status"));
                Assert.Empty(l_reply.Messages);
            }
        }

        [Fact]
        public void DataSheet_HandsThePdfsOfTheMPNToTheShell()
        {
            string l_strID = InsertMPN("T_MPN_Pdf", 1);
            // A unique temporary file name keeps concurrent or repeated runs apart; the file only
            // needs to exist.
            string l_strPdf = Path.Combine(Path.GetTempPath(), "T_MPN_" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(l_strPdf, "%PDF-1.4");
            Sql("UPDATE `MfrPartNumber` SET `PDF2`='" + l_strPdf + "' WHERE `ID`=" + l_strID + ";");
            // The log path comes from an environment variable, with a fixed default.
            string l_strLog = Environment.GetEnvironmentVariable("ZENRERO_STUB_LOG") ?? "/tmp/zenrero-stubs.log";
            // The log's current length is the read offset, so only text written during this test
            // is searched.
            long l_lStart = File.Exists(l_strLog) ? new FileInfo(l_strLog).Length : 0;
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickMPNTab(l_strID, "DataSheet (S+DClic)");
                Assert.Empty(l_reply.Messages);
            }
            string l_strWritten = "";
            // Polls for up to 50 × 100 ms and stops early as soon as the PDF path appears in the
            // new log text.
            for (int i = 0; i < 50 && !l_strWritten.Contains(l_strPdf); i++)
            {
                Thread.Sleep(100);
                l_strWritten = File.Exists(l_strLog) ? File.ReadAllText(l_strLog).Substring((int)l_lStart) : "";
            }
            // The path must be passed to the shell open command, wrapped in brackets in the log.
            Assert.Contains("xdg-open [" + l_strPdf + "]", l_strWritten);
            File.Delete(l_strPdf);
        }

        [Fact]
        public void CopyMPN_AddsANewMPNWithTheSameData()
        {
            string l_strID = InsertMPN("T_MPN_Copy", 3);
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickMPNTab(l_strID, "Copy MPN");
                AddInDataBase l_form = m_Program.Main.FormAdd;
                // "Auto ID" shows the copy will get a new ID instead of the source's.
                Assert.Equal("Auto ID", l_form.GetValue("MfrPartNumber", "ID"));
                ClickAdd(l_form);
                Assert.Contains(l_reply.Messages, x_msg => x_msg.EndsWith("has been added successfully"));
            }
            // Two rows with the same item and manufacturer: the source and its copy.
            Assert.Equal("2", Value("SELECT COUNT(*) FROM `MfrPartNumber` WHERE `Mfr Item No`='T_MPN_Copy' AND `Manufacturer Name`=(SELECT `ID` FROM `MfrName` WHERE `Manufacturer Name`='T_MPN_Mfr');"));
        }

        /// <summary>
        /// Quality status (1 good, 2 bad, 3 development) and purchasing status (1 recommended, 2-4
        /// not) give the P&amp;Q status: 1 Approved, 2 Forbidden, 3 Undefined, 4 Restricted
        /// </summary>
        [Theory]
        [InlineData("1", "1", "1")]
        [InlineData("3", "1", "4")]
        [InlineData("1", "3", "2")]
        [InlineData("2", "1", "2")]
        [InlineData("1", "", "3")]
        public void PurchasingAndQualityStatus_IsDerivedFromQualityAndPurchasing(string x_strQuality, string x_strPurchasing, string x_strExpected)
        {
            // Each case seeds its own MPN, attached to one PN.
            string l_strID = InsertMPN("T_MPN_PQ", 1, "T_MPN_PN6");
            // Empty purchasing is written as SQL NULL. The P&Q column is preset to a value other
            // than the expected one (1 when 3 is expected, else 3), so the assertion proves the
            // method rewrote it. For example, quality 1 with no purchasing starts at 1 and must
            // become 3.
            Sql("UPDATE `MfrPartNumber` SET `Quality Status (1st Level)`=" + x_strQuality + ", `Purchasing Status`=" + (x_strPurchasing == "" ? "NULL" : x_strPurchasing)
                + ", `Purchasing & Quality Status`=" + (x_strExpected == "3" ? "1" : "3") + " WHERE `ID`=" + l_strID + ";");
            m_Program.Main.m_ActTabMPN.UpdateMFRPurchAndQualityStatus(l_strID);
            Assert.Equal(x_strExpected, Value("SELECT `Purchasing & Quality Status` FROM `MfrPartNumber` WHERE `ID`=" + l_strID + ";"));
        }
    }

    /// <summary>
    /// Answers the program's modal dialogs while it lives: types x_strInput in an input dialog,
    /// accepts (OK / Yes) or declines (Cancel / No) every dialog and keeps the message texts
    /// </summary>
    public sealed class DialogReply : IDisposable
    {
        /// <summary>
        /// These reflection handles reach the platform's non-public message box form to read its
        /// text and its button set; they are resolved once per process.
        /// </summary>
        private static readonly Type m_MessageBoxForm = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
        private static readonly FieldInfo m_MessageText = m_MessageBoxForm.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo m_MessageButtons = m_MessageBoxForm.GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// A Windows Forms timer ticks through the message loop on the UI thread, so it still fires
        /// while a modal dialog runs its own loop.
        /// </summary>
        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer() { Interval = 100 };

        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// Uses the same answer, accept or decline, for every dialog.
        /// </summary>
        public DialogReply(bool x_bAccept, string x_strInput = null) : this(x_strMessage => x_bAccept, x_strInput)
        {
        }

        /// <summary>
        /// Accepts the dialogs whose text x_accept approves, declines the others
        /// </summary>
        public DialogReply(Func<string, bool> x_accept, string x_strInput = null)
        {
            m_Timer.Tick += delegate
            {
                // The modal forms are copied into a list because answering one closes it and
                // changes OpenForms.
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal).ToList())
                {
                    bool l_bYesNo = false;
                    // For dialogs other than message boxes, the window title is what gets recorded
                    // and tested.
                    string l_strMessage = l_form.Text;
                    if (m_MessageBoxForm.IsInstanceOfType(l_form))
                    {
                        l_strMessage = (string)m_MessageText.GetValue(l_form);
                        MessageBoxButtons l_buttons = (MessageBoxButtons)m_MessageButtons.GetValue(l_form);
                        // YesNo and YesNoCancel boxes need Yes/No results; every other button set
                        // gets OK/Cancel.
                        l_bYesNo = l_buttons == MessageBoxButtons.YesNo || l_buttons == MessageBoxButtons.YesNoCancel;
                    }
                    else
                    {
                        Control[] l_input = l_form.Controls.Find("m_tbInput", true);
                        // The input text is typed only when the dialog has an m_tbInput box and an
                        // input was given.
                        if (l_input.Length > 0 && x_strInput != null)
                            l_input[0].Text = x_strInput;
                    }
                    Messages.Add(l_strMessage);
                    // Setting DialogResult on a modal form closes it. For example, an approved
                    // YesNo box gets Yes, and a declined OK box gets Cancel.
                    l_form.DialogResult = x_accept(l_strMessage) ? (l_bYesNo ? DialogResult.Yes : DialogResult.OK) : (l_bYesNo ? DialogResult.No : DialogResult.Cancel);
                }
            };
            m_Timer.Start();
        }

        public void Dispose()
        {
            // Stops the timer, so dialogs opened after the using block are no longer answered.
            m_Timer.Dispose();
        }
    }
}
