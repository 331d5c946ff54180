/*
 * Runs the program's workflow windows against the shared test database and checks what they change
 * there. The constructor seeds a plain owner, a second librarian, a manufacturer, a case, an MPN,
 * a PN and the PN's link to the MPN, all at status 1. It also points ZENRERO_STUB_LOG at a private
 * mail log. Each test signs in, opens WorkflowValidate or WorkflowNotify from the PN tab, selects
 * rows and presses buttons while WorkflowAnswer answers the dialogs. It then reads back statuses,
 * LogWorkflow rows and the mailto lines that were handed to the shell. Dispose closes the new
 * windows, restores the variable and the last librarian, signs admin in again and deletes every
 * T_WF_ row.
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
using WorkflowStatus = Tools.ManageWorkflow.WorkflowStatus;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Workflow validation (WorkflowValidate, opened by "Workflow..." / "Workflow LIB" of the PN tab)
    /// and notifications (WorkflowNotify) on a PN with one MPN and its case, owned by a plain user;
    /// two librarians (admin and T_WF_LIB2)
    /// </summary>
    [Collection("Program")]
    public class WorkflowTests : IDisposable
    {
        /// <summary>
        /// Every key starts with T_WF_, so Cleanup's LIKE 'T_WF_%' patterns also catch the extra PN
        /// that DeleteItemToBeDeleted inserts.
        /// </summary>
        private const string c_strPN = "T_WF_PN1";
        private const string c_strCase = "T_WF_CASE1";
        private const string c_strUser = "T_WF_USER";
        private const string c_strLib = "T_WF_LIB2";
        private readonly ProgramFixture m_Program;
        /// <summary>
        /// The MPN's ID is read back after its insert, which names no ID. It is the Reference of
        /// MPN log rows and goes unquoted into WHERE `ID`= clauses.
        /// </summary>
        private readonly string m_strMPN;
        private readonly string m_strMailLog = Path.Combine(Path.GetTempPath(), "zenrero-wf-mails.log");
        /// <summary>
        /// This is null when the variable was unset, so restoring it in Dispose removes the
        /// variable again.
        /// </summary>
        private readonly string m_strOldLog = Environment.GetEnvironmentVariable("ZENRERO_STUB_LOG");
        /// <summary>
        /// Built as a field, so its timer answers dialogs from construction until the last step of
        /// Dispose.
        /// </summary>
        private readonly WorkflowAnswer m_Answer = new WorkflowAnswer();
        /// <summary>
        /// A snapshot of the windows open before the test, so Dispose closes only the ones the test
        /// opened and the main window stays.
        /// </summary>
        private readonly List<Form> m_OpenForms = Application.OpenForms.Cast<Form>().ToList();
        /// <summary>
        /// Kept so Cleanup can write it back, because requesting a verification moves the turn to
        /// another librarian.
        /// </summary>
        private readonly string m_strLastLibrarian;

        public WorkflowTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            // Read gives null when DBProperties has no row with ID 0; the empty string keeps
            // Cleanup's UPDATE well formed. This is read before the first Cleanup, so that call
            // writes back the same value.
            m_strLastLibrarian = Read("SELECT `LastLibrarian` FROM `DBProperties` WHERE `ID`=0;") ?? "";
            // Removes rows left by an earlier run before the inserts reuse the same keys.
            Cleanup();
            // T_WF_USER (Librarian 0) owns the items; T_WF_LIB2 (Librarian 1) is the second
            // librarian beside admin, which the Cc and reassignment checks expect.
            Write("INSERT INTO `Users` (`Username`, `MailAddress`, `Select`, `Update`, `Insert`, `Delete`, `Librarian`) VALUES "
                + $"('{c_strUser}', 't_wf_user@localhost', 1, 1, 1, 1, 0), ('{c_strLib}', 't_wf_lib2@localhost', 1, 1, 1, 1, 1);");
            // Makes T_WF_LIB2 the last librarian, so the next request goes to admin, as
            // RequestVerificationCascadesAndMailsNextLibrarian checks.
            Write("UPDATE `DBProperties` SET `LastLibrarian`='t_wf_lib2@localhost' WHERE `ID`=0;");
            Write($"INSERT INTO `MfrName` (`Manufacturer Name`) VALUES ('T_WF_MFR');");
            Write($"INSERT INTO `Case` (`Case`, `WorkflowStatus`, `WorkflowUser`) VALUES ('{c_strCase}', 1, '{c_strUser}');");
            // INSERT ... SELECT takes the manufacturer's generated ID from the row inserted just
            // above, and the MPN stores that ID in `Manufacturer Name`.
            Write("INSERT INTO `MfrPartNumber` (`Mfr Item No`, `Manufacturer Name`, `PDF`, `Purchasing & Quality Status`, `WorkflowStatus`, `WorkflowUser`) "
                + $"SELECT 'T_WF_MPN1', `ID`, 'ds.pdf', 1, 1, '{c_strUser}' FROM `MfrName` WHERE `Manufacturer Name`='T_WF_MFR';");
            m_strMPN = Read("SELECT `ID` FROM `MfrPartNumber` WHERE `Mfr Item No`='T_WF_MPN1';");
            Write($"INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `Case`, `WorkflowStatus`, `WorkflowUser`) VALUES ('{c_strPN}', 'wf test', '{c_strCase}', 1, '{c_strUser}');");
            // This link row is what makes the MPN belong to the PN; the case is linked through the
            // PN's `Case` column.
            Write($"INSERT INTO `PartNumberAssembly` (`Part Number`, `Mfr Part Number ID`, `WorkflowStatus`) VALUES ('{c_strPN}', {m_strMPN}, 1);");
            // Starting with no file lets Mails see only this test's hand-offs.
            File.Delete(m_strMailLog);
            // Set on the process, so programs it starts after this line see the private log path.
            Environment.SetEnvironmentVariable("ZENRERO_STUB_LOG", m_strMailLog);
        }

        /// <summary>
        /// Windows are closed while m_Answer still runs, so any message raised by closing is
        /// answered; the answerer is disposed last.
        /// </summary>
        public void Dispose()
        {
            // The windows the test opened. Under Mono, closing the workflow window validates its
            // hidden MPN/Case filters, whose refresh on the PN list fails: the answerer closes
            // those messages.
            foreach (Form l_form in Application.OpenForms.Cast<Form>().Except(m_OpenForms).ToList())
                l_form.Close();
            // Puts back the log path the other tests read.
            Environment.SetEnvironmentVariable("ZENRERO_STUB_LOG", m_strOldLog);
            // Open can leave T_WF_USER signed in, and that user's row is deleted by Cleanup just
            // below.
            m_Program.SignInAdmin();
            Cleanup();
            m_Answer.Dispose();
        }

        private void Cleanup()
        {
            // AND binds tighter than OR: PN and case rows, including 'DEL_' references, match the
            // LIKE, while MPN rows match by ID through the subquery. That subquery needs the MPN
            // rows, which are deleted only later in this method.
            Write("DELETE FROM `LogWorkflow` WHERE `Reference` LIKE '%T_WF_%' OR `Reference` IN (SELECT `ID` FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T_WF_%') AND `Type`='MPN';");
            Write("DELETE FROM `PartNumberAssembly` WHERE `Part Number` LIKE 'T_WF_%';");
            Write("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T_WF_%';");
            Write("DELETE FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T_WF_%';");
            Write("DELETE FROM `MfrName` WHERE `Manufacturer Name` LIKE 'T_WF_%';");
            Write("DELETE FROM `Case` WHERE `Case` LIKE 'T_WF_%';");
            Write("DELETE FROM `Users` WHERE `Username` LIKE 'T_WF_%';");
            // Writes back the value saved at construction; before any test ran, this changes
            // nothing.
            Write($"UPDATE `DBProperties` SET `LastLibrarian`='{m_strLastLibrarian}' WHERE `ID`=0;");
        }

        private void Write(string x_strRequest)
        {
            // ForceWrite lets setup and cleanup run whatever user is signed in at the time.
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        private string Read(string x_strRequest)
        {
            // ForceRead is used so reads do not depend on the rights of the user signed in by the
            // test.
            DataTable l_table = m_Program.DataBase.SendRequest(x_strRequest, ManageDataBase.Access.ForceRead);
            // Gives the first cell as text, "" for a NULL cell and null when no row matches;
            // Status relies on that null for a deleted row.
            return l_table.Rows.Count > 0 ? l_table.Rows[0][0].ToString() : null;
        }

        private List<string[]> LogRows()
        {
            return m_Program.DataBase.SendRequest("SELECT `Type`, `Reference`, `User`, `PreviousStatus`, `NextStatus`, `Recipient`, `Comment`, `PersonalComment` FROM `LogWorkflow` "
                + $"WHERE `Reference` IN ('{c_strPN}', '{c_strCase}', '{m_strMPN}') ORDER BY `N°`;", ManageDataBase.Access.ForceRead)
                .AsEnumerable().Select(x_row => x_row.ItemArray.Select(x_o => x_o.ToString()).ToArray()).ToList();
        }

        /// <summary>
        /// Gives the status as text (for example "6") or null when the row no longer exists.
        /// </summary>
        private string Status(string x_strTable, string x_strKey, string x_strValue)
        {
            return Read($"SELECT `WorkflowStatus` FROM `{x_strTable}` WHERE `{x_strKey}`='{x_strValue}';");
        }

        private string Mails()
        {
            return File.Exists(m_strMailLog) ? File.ReadAllText(m_strMailLog) : "";
        }

        /// <summary>
        /// A depth-first search in child order that returns the first control of type T passing
        /// x_test, or null. Unlike Controls.Find, it can match by text or by type alone.
        /// </summary>
        private static T Find<T>(Control x_parent, Func<T, bool> x_test) where T : Control
        {
            foreach (Control l_ctrl in x_parent.Controls)
            {
                if (l_ctrl is T l_found && x_test(l_found)) return l_found;
                T l_sub = Find(l_ctrl, x_test);
                if (l_sub != null) return l_sub;
            }
            return null;
        }

        /// <summary>
        /// Signs in as x_strUser, then opens the workflow window from the PN tab: "Workflow LIB"
        /// (librarian) or "Workflow..." on the test PN
        /// </summary>
        private WorkflowValidate Open(string x_strUser, bool x_bLibrarian, string x_strPN = c_strPN)
        {
            // Signs in first so the new user's rights decide which buttons and lists the window
            // shows.
            TestDataBase.LogInAs(m_Program.DataBase, x_strUser);
            // Buttons are looked up only inside the first tab page of the main tab control.
            TabPage l_page = m_Program.Main.Controls.Find("m_tabControl", true).Cast<TabControl>().Single().TabPages[0];
            // "Workflow..." acts on the PN selected in the list, so the list is refreshed to hold
            // the rows inserted by the test before the PN is selected.
            if (!x_bLibrarian)
            {
                m_Program.Main.MTabPN.RefreshList();
                m_Program.Main.MTabPN.GetList().GoToRowWithValue("Part Number", x_strPN);
            }
            Find<Button>(l_page, x_btn => x_btn.Text == (x_bLibrarian ? "Workflow LIB" : "Workflow...")).PerformClick();
            Application.DoEvents();
            // Last() is used because a window from an earlier step may still be open, where
            // Single() would throw.
            return Application.OpenForms.OfType<WorkflowValidate>().Last();
        }

        /// <summary>
        /// Chooses the type radio of the window and selects the row of x_strValue
        /// </summary>
        private static void Select(WorkflowValidate x_form, string x_strRadio, string x_strKey, string x_strValue)
        {
            ((RadioButton)x_form.Controls.Find(x_strRadio, true)[0]).Checked = true;
            // The radio change above reloads m_SqlListPart with the chosen type, and this line
            // moves to the row.
            x_form.m_SqlListPart.GoToRowWithValue(x_strKey, x_strValue);
            // Fails here when the row is missing from the list the role and radio give, before any
            // button acts on another row.
            Assert.Equal(x_strValue, x_form.m_SqlListPart.GetData(x_strKey));
        }

        /// <summary>
        /// Clicks a button of the window, answering its dialogs (x_strComment in an input box,
        /// element x_iListIndex of a list); returns the texts of the dialogs. x_strButton is the
        /// name or the text of the button
        /// </summary>
        private List<string> Press(Form x_form, string x_strButton, string x_strComment = null, int x_iListIndex = 0)
        {
            // Looking up by text as well as by name lets tests press "Refresh", "Reassign" and
            // "Workflow Notifications".
            Button l_button = Find<Button>(x_form, x_btn => x_btn.Name == x_strButton || x_btn.Text == x_strButton);
            // The window hides the buttons that the status and role do not allow; this fails with
            // the button's name in that case.
            Assert.True(l_button.Visible, x_strButton + " not shown");
            // Answers are set before the click, because the dialogs open inside PerformClick and
            // are answered by timer ticks in their own modal loop.
            m_Answer.Comment = x_strComment;
            m_Answer.ListIndex = x_iListIndex;
            // Cleared so the returned list holds only this press's dialogs. It is the answerer's
            // live list, so the next Press clears it too.
            m_Answer.Texts.Clear();
            l_button.PerformClick();
            Application.DoEvents();
            return m_Answer.Texts;
        }

        /// <summary>
        /// Sets the workflow status of the test items (PN, MPN, Case, attachment) and logs the last
        /// request of each, as the librarian lists need
        /// </summary>
        private void SetStatus(int x_iPN, int x_iMPN, int x_iCase, int x_iPNA)
        {
            Write($"UPDATE `PartNumber` SET `WorkflowStatus`={x_iPN} WHERE `Part Number`='{c_strPN}';");
            Write($"UPDATE `MfrPartNumber` SET `WorkflowStatus`={x_iMPN} WHERE `ID`={m_strMPN};");
            Write($"UPDATE `Case` SET `WorkflowStatus`={x_iCase} WHERE `Case`='{c_strCase}';");
            Write($"UPDATE `PartNumberAssembly` SET `WorkflowStatus`={x_iPNA} WHERE `Part Number`='{c_strPN}';");
            // Recipient admin puts the three items in admin's librarian lists. The link row gets a
            // status but no log row.
            Write("INSERT INTO `LogWorkflow` (`Type`, `Reference`, `User`, `PreviousStatus`, `NextStatus`, `Recipient`) VALUES "
                + $"('PN', '{c_strPN}', '{c_strUser}', 1, {x_iPN}, 'admin'), ('MPN', '{m_strMPN}', '{c_strUser}', 1, {x_iMPN}, 'admin'), ('Case', '{c_strCase}', '{c_strUser}', 1, {x_iCase}, 'admin');");
        }

        [Fact]
        public void BrowseMineOrAllLinkedToPN()
        {
            SetStatus(6, 6, 6, 1);
            WorkflowValidate l_form = Open("admin", true);
            Assert.Equal("Workflow validation (Librarian)", l_form.Controls.Find("m_lbWorkflowType", true)[0].Text);
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            Assert.Equal("ToBeVerified", l_form.m_SqlListPart.GetData("Workflow Status"));
            Assert.Equal("admin", l_form.m_SqlListPart.GetData("Recipient"));
            Select(l_form, "m_rbMPN", "ID", m_strMPN);
            // With the test PN selected, the MPN and Case lists each hold a single row: its MPN
            // and its case.
            Assert.Equal(1, l_form.m_SqlListPart.TotalRow);
            Select(l_form, "m_rbCase", "Case", c_strCase);
            Assert.Equal(1, l_form.m_SqlListPart.TotalRow);
            l_form.Close();

            // The user's own items, all statuses, without the log join
            Write($"UPDATE `PartNumber` SET `WorkflowStatus`=1 WHERE `Part Number`='{c_strPN}';");
            l_form = Open(c_strUser, false);
            // The librarian box is disabled when a plain user is signed in.
            Assert.False(l_form.Controls.Find("m_chkLibrarian", true)[0].Enabled);
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            Assert.Equal(1, l_form.m_SqlListPart.TotalRow);
            Assert.Equal("New", l_form.m_SqlListPart.GetData("Workflow Status"));
            // The owner of a New PN is offered the request for verification.
            Assert.True(l_form.Controls.Find("m_btToBeVerified", true)[0].Visible);
        }

        [Fact]
        public void RequestVerificationCascadesAndMailsNextLibrarian()
        {
            WorkflowValidate l_form = Open(c_strUser, false);
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            Press(l_form, "m_btToBeVerified");

            // One request on the PN moves its MPN and its case to 6 as well.
            Assert.Equal("6", Status("PartNumber", "Part Number", c_strPN));
            Assert.Equal("6", Status("MfrPartNumber", "ID", m_strMPN));
            Assert.Equal("6", Status("Case", "Case", c_strCase));
            List<string[]> l_log = LogRows();
            // The linked MPN and case are logged before the PN, all with admin as recipient.
            Assert.Equal(new[] { "MPN", "Case", "PN" }, l_log.Select(x_row => x_row[0]));
            Assert.All(l_log, x_row => Assert.Equal("admin", x_row[5]));
            // The request goes to admin and is copied to the other librarian.
            Assert.Contains("mailto:admin@localhost?Cc=t_wf_lib2@localhost&Subject=DVPELEC LIB REQ to [admin] from [T_WF_USER]", Uri.UnescapeDataString(Mails()));
            // The turn goes on from the last librarian (T_WF_LIB2) to the next one (admin)
            Assert.Equal("admin@localhost", Read("SELECT `LastLibrarian` FROM `DBProperties` WHERE `ID`=0;"));
        }

        [Fact]
        public void VerifyThenApproveWithCaseAndMPNs()
        {
            SetStatus(6, 6, 6, 3);
            WorkflowValidate l_form = Open("admin", true);
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            // The MPN is verified on its own first and goes from 6 to 2.
            Select(l_form, "m_rbMPN", "ID", m_strMPN);
            Press(l_form, "m_btVerified");
            Assert.Equal("2", Status("MfrPartNumber", "ID", m_strMPN));
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            // Verifying the PN asks about its case, still at 6; the answerer says Yes, and the
            // case goes to 2 together with the PN.
            List<string> l_texts = Press(l_form, "m_btVerified");
            Assert.Contains(l_texts, x_text => x_text.StartsWith($"Case [{c_strCase}] status for this PN is 'To Be Verified'"));
            Assert.Equal("2", Status("PartNumber", "Part Number", c_strPN));
            Assert.Equal("2", Status("Case", "Case", c_strCase));
            // The answer goes to the owner, copied to both librarians.
            Assert.Contains("mailto:t_wf_user@localhost?Cc=admin@localhost;t_wf_lib2@localhost&Subject=DVPELEC LIB ANS from [admin] to [T_WF_USER]", Uri.UnescapeDataString(Mails()));
            l_form.Close();

            l_form = Open("admin", false);
            ((CheckBox)l_form.Controls.Find("m_chkLibrarian", true)[0]).Checked = true;
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            Press(l_form, "m_btApproved");
            Assert.Equal(new[] { "3", "3", "3" }, new[] { Status("PartNumber", "Part Number", c_strPN), Status("MfrPartNumber", "ID", m_strMPN), Status("Case", "Case", c_strCase) });
            // Approving moves PN, MPN and case from 2 to 3. The PN's log row, the newest, has an
            // empty recipient.
            Assert.Equal(new[] { "PN", "2", "3", "" }, LogRows().Last().Where((x_s, x_i) => x_i == 0 || x_i == 3 || x_i == 4 || x_i == 5));
        }

        [Fact]
        public void RejectNeedsCommentOf20Characters()
        {
            SetStatus(6, 6, 6, 1);
            WorkflowValidate l_form = Open("admin", true);
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            // "too short" has 9 characters; the rejection is refused and the PN stays at 6.
            Press(l_form, "m_btRejected", "too short");
            Assert.Equal("6", Status("PartNumber", "Part Number", c_strPN));

            // This comment has 31 characters; the PN goes to 8 and its owner is kept.
            Press(l_form, "m_btRejected", "The value field is missing here");
            Assert.Equal("8", Status("PartNumber", "Part Number", c_strPN));
            Assert.Equal(c_strUser, Read($"SELECT `WorkflowUser` FROM `PartNumber` WHERE `Part Number`='{c_strPN}';"));
            // Index 7: the rejection text is stored as PersonalComment.
            Assert.Equal("The value field is missing here", LogRows().Last()[7]);
            Assert.Contains("Rejection message from librarian [admin]:\nThe value field is missing here", Uri.UnescapeDataString(Mails()));
        }

        [Fact]
        public void SetBackToModifiedOrNew()
        {
            // PN at 2, which the lists show as "Verified"; the owner sets it back and it goes to
            // 4.
            SetStatus(2, 1, 1, 1);
            WorkflowValidate l_form = Open(c_strUser, false);
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            Press(l_form, "m_btModified");
            Assert.Equal("4", Status("PartNumber", "Part Number", c_strPN));
            Assert.Equal("Set to [Modified] by user", LogRows().Last()[6]);
            l_form.Close();

            // The PN's earlier log rows are removed, so the second step starts only from the rows
            // SetStatus adds.
            Write($"DELETE FROM `LogWorkflow` WHERE `Reference`='{c_strPN}';");
            SetStatus(6, 1, 1, 1);
            l_form = Open("admin", true);
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            // The librarian's reset gives 1 and names the owner in the comment.
            Press(l_form, "m_btNew");
            Assert.Equal("1", Status("PartNumber", "Part Number", c_strPN));
            Assert.Equal("Set to [New] by librarian to user [T_WF_USER]", LogRows().Last()[6]);
        }

        [Fact]
        public void DeleteItemToBeDeleted()
        {
            const string l_strPN = "T_WF_PN2";
            // A second PN at 7 with no log row yet.
            Write($"INSERT INTO `PartNumber` (`Part Number`, `WorkflowStatus`, `WorkflowUser`) VALUES ('{l_strPN}', 7, '{c_strUser}');");
            WorkflowValidate l_form = Open("admin", false, l_strPN);
            ((CheckBox)l_form.Controls.Find("m_chkLibrarian", true)[0]).Checked = true;
            // The log row is added after the window opened, so "Refresh" reloads its lists to
            // include the PN.
            Write($"INSERT INTO `LogWorkflow` (`Type`, `Reference`, `User`, `PreviousStatus`, `NextStatus`) VALUES ('PN', '{l_strPN}', '{c_strUser}', 3, 7);");
            Press(l_form, "Refresh");
            Select(l_form, "m_rbPN", "Part Number", l_strPN);
            // The ToBeDeleted button is hidden for an item already at 7.
            Assert.False(l_form.Controls.Find("m_btToBeDeleted", true)[0].Visible);
            Press(l_form, "m_btDelete");
            Assert.Null(Status("PartNumber", "Part Number", l_strPN));
            // Deletion removes the row and logs it under the reference 'DEL_' + PN, with
            // NextStatus 5.
            Assert.Equal("5", Read($"SELECT `NextStatus` FROM `LogWorkflow` WHERE `Reference`='DEL_{l_strPN}' ORDER BY `N°` DESC LIMIT 1;"));
        }

        [Fact]
        public void ReassignToAnotherLibrarian()
        {
            SetStatus(6, 6, 6, 1);
            WorkflowValidate l_form = Open("admin", true);
            Select(l_form, "m_rbPN", "Part Number", c_strPN);
            // List element 0 is the other librarian, t_wf_lib2, as the log rows checked below
            // show.
            Press(l_form, "Reassign", null, 0);
            List<string[]> l_log = LogRows();
            // The third-to-last log row is the PN's reassignment, which carries the comment.
            Assert.Equal(new[] { "PN", "t_wf_lib2", $"Reassigned by [admin] to lib. [t_wf_lib2]" }, new[] { l_log[l_log.Count - 3][0], l_log[l_log.Count - 3][5], l_log[l_log.Count - 3][6] });
            // The last two rows, for the MPN and the case, move to the same librarian.
            Assert.All(l_log.Skip(l_log.Count - 2), x_row => Assert.Equal("t_wf_lib2", x_row[5]));
            Assert.Equal(c_strUser, Read($"SELECT `WorkflowUser` FROM `PartNumber` WHERE `Part Number`='{c_strPN}';"));
            Assert.Contains("mailto:t_wf_lib2@localhost?Cc=admin@localhost&Subject=DVPELEC LIB REQ to [t_wf_lib2] from [admin]", Uri.UnescapeDataString(Mails()));

            // A To list that ends with ';', whose address is part of another Cc address
            ManageMail.SendMail("admin@localhost", "n@localhost;", "admin@localhost;n@localhost", "T_WF mail", "");
            for (int i = 0; i < 50 && !Mails().Contains("T_WF%20mail"); i++) System.Threading.Thread.Sleep(100);
            // The To text is kept with its ';'. The Cc keeps admin@localhost and no longer holds
            // n@localhost, the To address.
            Assert.Contains("mailto:n@localhost;?Cc=admin@localhost&Subject=T_WF mail", Uri.UnescapeDataString(Mails()));
        }

        [Fact]
        public void NotificationCountersPerStatus()
        {
            // PN 6, MPN 8, case 1 and link 1.
            SetStatus(6, 8, 1, 1);
            WorkflowValidate l_form = Open(c_strUser, false);
            Press(l_form, "Workflow Notifications");
            WorkflowNotify l_notify = Application.OpenForms.OfType<WorkflowNotify>().Last();
            // The librarian counters are hidden for a plain user.
            Assert.False(l_notify.Controls.Find("m_gbLibrarian", true)[0].Visible);
            string[] l_labels = { "m_lbToBeVerifiedPN", "m_lbNewPN", "m_lbRejectedMPN", "m_lbNewCase", "m_lbToBeVerifiedPNA", "m_lbNewPNA" };
            // The PN, MPN and case labels read 1, 0, 1 and 1: one PN to verify, no new PN, the
            // rejected MPN and the new case.
            Assert.Equal(new[] { "1", "0", "1", "1", "New: 1, TBD: 0", "New: 0, TBD: 0" }, l_labels.Select(x_name => l_notify.Controls.Find(x_name, true)[0].Text));
        }

        [Fact]
        public void LibrarianListsVerifiedPNsWithNewAttachments()
        {
            // Every item is at 2 and the link row is at 1, which the viewer shows as "Verified"
            // and "New".
            SetStatus(2, 2, 2, 1);
            TestDataBase.LogInAs(m_Program.DataBase, "admin");
            // Built directly, with the librarian flag that Global read for admin when LogInAs ran.
            WorkflowNotify l_notify = new WorkflowNotify(m_Program.DataBase, m_Program.Main.RequestSimplifier, Global.UserAccess.Librarian);
            l_notify.Show();
            Press(l_notify, "m_btPNAlist");
            TableViewer l_viewer = Application.OpenForms.OfType<TableViewer>().Last();
            Assert.Equal("Verified/Approved PNs && New PNAs", l_viewer.Controls.Find("m_lbTitleTable", true)[0].Text);
            // The predicate accepts any list, so this takes the first SmartSqlList of the viewer.
            SmartSqlList l_list = Find<SmartSqlList>(l_viewer, x_list => true);
            l_list.GoToRowWithValue("Part Number", c_strPN);
            Assert.Equal(new[] { "Verified", "T_WF_MPN1", "New" }, new[] { l_list.GetData("PN Status"), l_list.GetData("Mfr Item No"), l_list.GetData("PNA Status") });
        }

        /// <summary>
        /// Which status may follow which, per role (librarian or user)
        /// </summary>
        [Theory]
        [InlineData(ManageWorkflow.Type.PN, WorkflowStatus.New, WorkflowStatus.ToBeVerified, false, true)]
        [InlineData(ManageWorkflow.Type.PN, WorkflowStatus.New, WorkflowStatus.ToBeVerified, true, false)]
        [InlineData(ManageWorkflow.Type.MPN, WorkflowStatus.ToBeVerified, WorkflowStatus.Verified, true, true)]
        [InlineData(ManageWorkflow.Type.MPN, WorkflowStatus.ToBeVerified, WorkflowStatus.Verified, false, false)]
        [InlineData(ManageWorkflow.Type.PN, WorkflowStatus.ToBeVerified, WorkflowStatus.Modified, false, true)]
        [InlineData(ManageWorkflow.Type.PN, WorkflowStatus.ToBeVerified, WorkflowStatus.New, true, true)]
        [InlineData(ManageWorkflow.Type.Case, WorkflowStatus.ToBeVerified, WorkflowStatus.Rejected, true, true)]
        [InlineData(ManageWorkflow.Type.PN, WorkflowStatus.Verified, WorkflowStatus.Approved, true, true)]
        [InlineData(ManageWorkflow.Type.PN, WorkflowStatus.Approved, WorkflowStatus.Modified, false, true)]
        [InlineData(ManageWorkflow.Type.PN, WorkflowStatus.Approved, WorkflowStatus.ToBeVerified, false, false)]
        [InlineData(ManageWorkflow.Type.Case, WorkflowStatus.Rejected, WorkflowStatus.ToBeVerified, false, true)]
        [InlineData(ManageWorkflow.Type.PN, WorkflowStatus.Modified, WorkflowStatus.Approved, true, false)]
        [InlineData(ManageWorkflow.Type.MPN, WorkflowStatus.ToBeDeleted, WorkflowStatus.Approved, true, true)]
        [InlineData(ManageWorkflow.Type.PN, WorkflowStatus.Updated, WorkflowStatus.Verified, true, true)]
        [InlineData(ManageWorkflow.Type.MPN, WorkflowStatus.Updated, WorkflowStatus.Verified, true, false)]
        public void StatusMayFollowPerRole(ManageWorkflow.Type x_type, WorkflowStatus x_current, WorkflowStatus x_next, bool x_bLibrarian, bool x_bAllowed)
        {
            // The reference is the PN name, the MPN's ID or the case name, as each table's key
            // holds.
            string l_strRef = x_type == ManageWorkflow.Type.PN ? c_strPN : x_type == ManageWorkflow.Type.MPN ? m_strMPN : c_strCase;
            // Table and key come from ManageWorkflow's own dictionaries, so the row written is the
            // one CheckStatus reads.
            Write($"UPDATE `{ManageWorkflow.TableDictionary[x_type]}` SET `WorkflowStatus`={(int)x_current} WHERE `{ManageWorkflow.ConditionFieldDictionary[x_type]}`='{l_strRef}';");
            // The mail flags are not checked here.
            Assert.Equal(x_bAllowed, ManageWorkflow.CheckStatus(x_type, l_strRef, x_next, x_bLibrarian, out bool[] l_mails));
        }
    }

    /// <summary>
    /// Answers the dialogs of a workflow job as its user would: OK/Yes on message boxes, the
    /// comment in an input box, the element x_iListIndex in a list; keeps their texts
    /// </summary>
    public class WorkflowAnswer : IDisposable
    {
        /// <summary>
        /// A message box's text is read by reflection from the private msgbox_text field of
        /// MessageBox's nested MessageBoxForm type.
        /// </summary>
        private static readonly System.Reflection.FieldInfo m_MessageText = typeof(MessageBox).GetNestedType("MessageBoxForm", System.Reflection.BindingFlags.NonPublic)
            .GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so it also fires while a modal dialog runs
        /// its loop.
        /// </summary>
        private readonly Timer m_Timer = new Timer() { Interval = 100 };

        public List<string> Texts { get; } = new List<string>();

        public string Comment { get; set; }

        public int ListIndex { get; set; }

        public WorkflowAnswer()
        {
            m_Timer.Tick += delegate
            {
                // Only visible modal forms are handled. ToList copies them first, because closing
                // a form changes OpenForms.
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal && x_form.Visible).ToList())
                {
                    Control[] l_input = l_form.Controls.Find("m_tbInput", true);
                    Control[] l_list = l_form.Controls.Find("m_lbList", true);
                    // An input box gets Comment, or "" when Comment is null.
                    if (l_input.Length > 0)
                        l_input[0].Text = Comment ?? "";
                    if (l_list.Length > 0)
                        ((ListBox)l_list[0]).SelectedIndex = ListIndex;
                    // Other forms give their title and the texts of their direct children joined
                    // by "|", for example "Title: OK|Cancel".
                    Texts.Add(m_MessageText.DeclaringType.IsInstanceOfType(l_form) ? (string)m_MessageText.GetValue(l_form) : l_form.Text + ": " + string.Join("|", l_form.Controls.Cast<Control>().Select(x_c => x_c.Text)));
                    // '&' is removed so "&OK" and "&Yes" also match. Only enabled buttons count;
                    // when none matches, the form is closed instead.
                    Button l_ok = l_form.Controls.OfType<Button>().FirstOrDefault(x_btn => x_btn.Enabled && (x_btn.Text.Replace("&", "") == "OK" || x_btn.Text.Replace("&", "") == "Yes"));
                    if (l_ok != null) l_ok.PerformClick();
                    else l_form.Close();
                }
            };
            // Runs until Dispose disposes the timer.
            m_Timer.Start();
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
