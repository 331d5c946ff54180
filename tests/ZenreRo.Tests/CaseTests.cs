/*
 * Drives the running program's Case tab and case form through the shared ProgramFixture, then
 * checks the database rows and launched commands that result. The constructor signs in as admin,
 * closes open forms, clears every T_CASE_ row, creates a fresh temp folder and focuses the Case
 * tab. Dispose undoes each step, so every test starts and ends in the same state. A test seeds
 * rows with InsertCase or Sql, acts through ClickCaseTab or ClickForm inside a DialogReply that
 * answers and records the program's messages, and reads results back with Value. StandInLog
 * watches the command log for programs the application launches, such as xdg-open and cadence.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Cases and footprints from the program's start: the Case tab, the case form and the PNs of a
    /// case. Each test writes its own T_CASE_ rows (and files) and removes them.
    /// </summary>
    [Collection("Program")]
    public class CaseTests : IDisposable
    {
        /// <summary>
        /// The log file that records launched commands such as xdg-open and cadence. The
        /// environment variable overrides the default path. StandInLog only reads what is appended
        /// after its start offset.
        /// </summary>
        private static readonly string m_strStubLog = Environment.GetEnvironmentVariable("ZENRERO_STUB_LOG") ?? "/tmp/zenrero-stubs.log";
        private readonly ProgramFixture m_Program;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own Guid-named folder
        /// and its files never collide. The T_CASE_ prefix matches the names Cleanup deletes.
        /// </summary>
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "T_CASE_" + Guid.NewGuid().ToString("N"));

        public CaseTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            m_Program.SignInAdmin();
            // Forms left open by an earlier test are closed first, since later lookups such as
            // OpenForms...Single() expect exactly one form of a kind.
            MPNTests.CloseForms(m_Program.Main);
            // Cleanup also runs before the test, so rows left by an aborted run cannot upset the
            // Single and equality checks.
            Cleanup();
            Directory.CreateDirectory(m_strFolder);
            m_Program.Main.SetTabFocus("m_tabCase");
        }

        public void Dispose()
        {
            MPNTests.CloseForms(m_Program.Main);
            // Focus goes back to the PN tab, undoing the constructor's switch to the Case tab.
            m_Program.Main.SetTabFocus("m_tabPN");
            Cleanup();
            // The recursive delete also removes the .dra, .png and .pdf files the tests wrote.
            Directory.Delete(m_strFolder, true);
        }

        private void Sql(string x_strRequest)
        {
            // ForceWrite is used so seeding does not depend on the signed-in user's rights;
            // DataBaseTests deletes with it even while a Select-only user is logged in.
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        private string Value(string x_strRequest)
        {
            DataTable l_dt = m_Program.DataBase.SendRequest(x_strRequest, ManageDataBase.Access.ForceRead);
            // Returns null when the query yields no row, which lets tests assert that a row is
            // gone. Otherwise it returns the first column of the first row as text, and a NULL
            // column gives an empty string through DBNull.ToString.
            return l_dt.Rows.Count == 0 ? null : l_dt.Rows[0][0].ToString();
        }

        private void Cleanup()
        {
            // The backslashes escape the underscores, which are LIKE wildcards, so only names that
            // literally start with T_CASE_ match. The C# text \\_ reaches MySQL as \_.
            Sql("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_CASE\\_%';");
            Sql("DELETE FROM `Case` WHERE `Case` LIKE 'T\\_CASE\\_%';");
            // Workflow log rows are matched both under the case name and under DEL_ plus the name,
            // since a deleted case's entry is filed under DEL_ (see DeleteCase_NotUsed).
            Sql("DELETE FROM `LogWorkflow` WHERE `Type`='Case' AND (`Reference` LIKE 'T\\_CASE\\_%' OR `Reference` LIKE 'DEL\\_T\\_CASE\\_%');");
        }

        /// <summary>
        /// A case in a workflow status with its footprint, used by the given PNs
        /// </summary>
        private void InsertCase(string x_strCase, int x_iWorkflow, params string[] x_strPNs)
        {
            // Every case gets the comment 'T comment', the footprint T_FP, the alternate symbol
            // T_ALT and a Path of folder\<case>.dra. The four backslashes in C# become two in SQL
            // and one in the stored value. The PNs then point to the case by name.
            Sql("INSERT INTO `Case` (`Case`, `Comment`, `Allegro_PCB_Footprint`, `ALT_SYMBOLS`, `Path`, `WorkflowStatus`) VALUES ('"
                + x_strCase + "', 'T comment', 'T_FP', 'T_ALT', '" + m_strFolder + "\\\\" + x_strCase + ".dra', " + x_iWorkflow + ");");
            foreach (string l_strPN in x_strPNs)
                Sql("INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `Case`) VALUES ('" + l_strPN + "', 'T case', '" + x_strCase + "');");
        }

        /// <summary>
        /// A file of the test folder
        /// </summary>
        private string NewFile(string x_strName)
        {
            string l_strFile = Path.Combine(m_strFolder, x_strName);
            // The content is a single character. These tests only check that the path reaches the
            // form or the shell; AddCase writes a real PNG itself.
            File.WriteAllText(l_strFile, "T");
            return l_strFile;
        }

        /// <summary>
        /// Selects the case in the Case tab (filter on its name, as Enter in the filter box) and
        /// clicks a button of the tab
        /// </summary>
        private void ClickCaseTab(string x_strCase, string x_strButton)
        {
            // The filter value only affects the list after RefreshList. GoToRow then selects the
            // row the button acts on. ButtonCreated must hold exactly one button with that text,
            // or Single throws.
            m_Program.Main.MTabCase.SetFilterValue("Case", "Case", x_strCase);
            m_Program.Main.MTabCase.RefreshList();
            m_Program.Main.MTabCase.GoToRow("Case", x_strCase);
            m_Program.Main.MTabCase.ButtonCreated.Single(x_btn => x_btn.Text == x_strButton).PerformClick();
            // DoEvents lets the work queued by the click run before the test reads the result.
            // That work includes showing forms and message boxes.
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks a button the case form built (its own buttons and those of its button area)
        /// </summary>
        private static void ClickForm(AddInDataBase x_form, string x_strButton)
        {
            // Searches one level deep: the form's direct controls plus the children of each. That
            // is where the button area panel keeps its buttons; a button nested deeper would not
            // be found.
            x_form.Controls.Cast<Control>().SelectMany(x_c => new[] { x_c }.Concat(x_c.Controls.Cast<Control>())).OfType<Button>()
                .Single(x_btn => x_btn.Text == x_strButton).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// What the stand-ins (xdg-open, cadence) recorded while x_job ran, once it holds x_strExpected
        /// </summary>
        private static string StandInLog(Action x_job, string x_strExpected)
        {
            // The start offset is taken before the job runs, so text written by earlier tests is
            // ignored. It is 0 if the log does not exist yet.
            long l_lStart = File.Exists(m_strStubLog) ? new FileInfo(m_strStubLog).Length : 0;
            x_job();
            string l_strWritten = "";
            // Polls up to 50 times every 100 ms, about 5 seconds, because the launched command
            // writes the log on its own schedule. It stops once the expected text appears;
            // otherwise it returns whatever was written, so the caller's Contains assertion fails
            // showing it.
            for (int i = 0; i < 50 && !l_strWritten.Contains(x_strExpected); i++)
            {
                Thread.Sleep(100);
                l_strWritten = File.Exists(m_strStubLog) ? File.ReadAllText(m_strStubLog).Substring((int)l_lStart) : "";
            }
            return l_strWritten;
        }

        [Fact]
        public void AddCase_SavesItAndStartsItsWorkflow()
        {
            // DialogReply(true) gives an affirmative reply to the program's messages while the
            // form is used and keeps their texts in Messages.
            using (DialogReply l_reply = new DialogReply(true))
            {
                m_Program.Main.MTabCase.ButtonCreated.Single(x_btn => x_btn.Text == "Add CASE").PerformClick();
                AddInDataBase l_form = m_Program.Main.FormAdd;
                // ChangeMode receives the name of the new case, as in the Copy and Get Image
                // tests.
                l_form.ChangeMode("T_CASE_New");
                l_form.SetValue("Case", "Allegro_PCB_Footprint", "T_FP_New");
                // The image path typed key by key: the picture shows once it names the image
                string l_strImage = Path.Combine(m_strFolder, "T_CASE_New.png");
                using (System.Drawing.Bitmap l_bitmap = new System.Drawing.Bitmap(4, 4))
                    l_bitmap.Save(l_strImage, System.Drawing.Imaging.ImageFormat.Png);
                PictureBox l_picture = l_form.Controls.OfType<PictureBox>().Single();
                // Types the path one more character per step. Every prefix shorter than the full
                // path must leave the picture on its ErrorImage, and only the full path loads the
                // bitmap. For a 40-character path, steps 1 to 39 expect ErrorImage and step 40
                // expects a loaded image.
                for (int i = 1; i <= l_strImage.Length; i++)
                {
                    l_form.SetValue("Case", "Image", l_strImage.Substring(0, i));
                    Application.DoEvents();
                    Assert.Equal(i == l_strImage.Length, l_picture.Image != l_picture.ErrorImage);
                }
                ClickForm(l_form, "Add");
            }
            // CONCAT_WS joins the footprint, status and user with |. A new case starts at workflow
            // status 1 with admin recorded as its workflow user.
            Assert.Equal("T_FP_New|1|admin", Value("SELECT CONCAT_WS('|', `Allegro_PCB_Footprint`, `WorkflowStatus`, `WorkflowUser`) FROM `Case` WHERE `Case`='T_CASE_New';"));
        }

        [Fact]
        public void ModifyCase_CopiesTheFootprintIntoItsPNsAndSetsModified()
        {
            // Starts at status 3; after Update the case must be at 4, as asserted below.
            InsertCase("T_CASE_Mod", 3, "T_CASE_PN1", "T_CASE_PN2");
            // Every message is answered yes except the one starting "If you have completed", which
            // is answered no.
            using (DialogReply l_reply = new DialogReply(x_strMessage => !x_strMessage.StartsWith("If you have completed")))
            {
                ClickCaseTab("T_CASE_Mod", "Modify CASE (C+DClic)");
                AddInDataBase l_form = m_Program.Main.FormAdd;
                l_form.SetValue("Case", "Allegro_PCB_Footprint", "T_FP_Mod");
                l_form.SetValue("Case", "ALT_SYMBOLS", "T_ALT_Mod");
                ClickForm(l_form, "Update");
                // The first recorded message is the update confirmation.
                Assert.Equal("Case T_CASE_Mod has been updated", l_reply.Messages[0]);
            }
            Assert.Equal("T_FP_Mod|4", Value("SELECT CONCAT_WS('|', `Allegro_PCB_Footprint`, `WorkflowStatus`) FROM `Case` WHERE `Case`='T_CASE_Mod';"));
            // Both PNs of the case must carry the new footprint in PCB_Footprint and the new
            // ALT_SYMBOLS, so the count is 2.
            Assert.Equal("2", Value("SELECT COUNT(*) FROM `PartNumber` WHERE `Case`='T_CASE_Mod' AND `PCB_Footprint`='T_FP_Mod' AND `ALT_SYMBOLS`='T_ALT_Mod';"));
        }

        [Fact]
        public void SavingACase_LeavesTheFootprintOfPNsWithoutCase()
        {
            InsertCase("T_CASE_Sync", 1, "T_CASE_PN3");
            // T_CASE_PN4 has no Case, only its own footprint, and saving an unrelated case must
            // leave it unchanged.
            Sql("INSERT INTO `PartNumber` (`Part Number`, `PCB_Footprint`) VALUES ('T_CASE_PN4', 'T_FP_Own');");
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickCaseTab("T_CASE_Sync", "Modify CASE (C+DClic)");
                ClickForm(m_Program.Main.FormAdd, "Update");
            }
            // PN3 receives the case's T_FP even though no field of the form was changed before
            // Update.
            Assert.Equal("T_FP", Value("SELECT `PCB_Footprint` FROM `PartNumber` WHERE `Part Number`='T_CASE_PN3';"));
            Assert.Equal("T_FP_Own", Value("SELECT `PCB_Footprint` FROM `PartNumber` WHERE `Part Number`='T_CASE_PN4';"));
        }

        [Fact]
        public void DeleteCase_NotUsed_DeletesItAndClosesItsWorkflow()
        {
            InsertCase("T_CASE_Del", 1);
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickCaseTab("T_CASE_Del", "Delete CASE");
                // Deletion first asks for confirmation; the yes reply lets it proceed.
                Assert.Equal("Do you want to delete the Case [T_CASE_Del]", l_reply.Messages[0]);
            }
            Assert.Null(Value("SELECT `Case` FROM `Case` WHERE `Case`='T_CASE_Del';"));
            // The deleted case's log entry is filed under DEL_ plus its name. The latest entry
            // (highest N°) must move to status 5.
            Assert.Equal("5", Value("SELECT `NextStatus` FROM `LogWorkflow` WHERE `Type`='Case' AND `Reference`='DEL_T_CASE_Del' ORDER BY `N°` DESC LIMIT 1;"));
        }

        [Fact]
        public void DeleteCase_UsedByAPN_IsRefused()
        {
            InsertCase("T_CASE_Used", 1, "T_CASE_PN5");
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickCaseTab("T_CASE_Used", "Delete CASE");
                // The only message is the refusal giving the number of PNs that use the case; no
                // confirmation question comes before it.
                Assert.Equal(new[] { "The case 'T_CASE_Used' is used by 1 PN\nCan't delete this case" }, l_reply.Messages);
            }
            Assert.Equal("T_CASE_Used", Value("SELECT `Case` FROM `Case` WHERE `Case`='T_CASE_Used';"));
        }

        [Fact]
        public void AssociatedPNs_ListsThePNsOfTheCase()
        {
            InsertCase("T_CASE_Search", 1, "T_CASE_PN6", "T_CASE_PN7");
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickCaseTab("T_CASE_Search", "Associated PNs (S+DClic)");
                // The button opens a SearchCaseInPN form, and exactly one must be open.
                SearchCaseInPN l_form = Application.OpenForms.OfType<SearchCaseInPN>().Single();
                // Both PNs are listed. The first one is selected, and the form shows the case's
                // footprint and comment, joined here with |.
                Assert.Equal(2, l_form.m_SqlListCase.TotalRow);
                Assert.Equal("T_CASE_PN6", l_form.SelectedPN);
                Assert.Equal("T_FP|T comment", l_form.PCBfootprint + "|" + l_form.Comment);
                Assert.Empty(l_reply.Messages);
            }
        }

        [Fact]
        public void ViewCase_ShowsTheCaseWithItsButtonAreaAndPicture()
        {
            InsertCase("T_CASE_View", 3);
            string l_strImage = NewFile("T_CASE_View.png");
            // The image column holds the path of the file, so the form's PictureBox can be checked
            // against it.
            Sql("UPDATE `Case` SET `Image`='" + l_strImage + "' WHERE `Case`='T_CASE_View';");
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickCaseTab("T_CASE_View", "View Case (DClic)");
                AddInDataBase l_form = m_Program.Main.FormAdd;
                // The View button opens the shared FormAdd in View mode, and status 3 is shown by
                // its name Approved.
                Assert.Equal(AddInDataBase.DBAccessMode.View, l_form.CurrentDBAccessMode);
                Assert.Equal("Approved", l_form.GetValue("WorkflowStatus", "Workflow Status"));
                Assert.Equal(l_strImage, l_form.Controls.OfType<PictureBox>().Single().ImageLocation);
                // The button area is the panel holding exactly 16 buttons. Its right edge must lie
                // within the form's client width.
                Panel l_area = l_form.Controls.OfType<Panel>().Single(x_panel => x_panel.Controls.OfType<Button>().Count() == 16);
                Assert.True(l_area.Right <= l_form.ClientSize.Width);
                Assert.Empty(l_reply.Messages);
            }
        }

        [Fact]
        public void DataSheetAndImage_AreHandedToTheShell()
        {
            InsertCase("T_CASE_Doc", 1);
            string l_strPdf = NewFile("T_CASE_Doc.pdf");
            string l_strImage = NewFile("T_CASE_Doc.png");
            // PDF3 is the column the DataSheet button opens.
            Sql("UPDATE `Case` SET `PDF3`='" + l_strPdf + "', `Image`='" + l_strImage + "' WHERE `Case`='T_CASE_Doc';");
            using (DialogReply l_reply = new DialogReply(true))
            {
                // Each click must append an xdg-open line with the file path in brackets. An empty
                // Messages list shows that no error box appeared.
                Assert.Contains("xdg-open [" + l_strPdf + "]", StandInLog(() => ClickCaseTab("T_CASE_Doc", "DataSheet"), l_strPdf));
                Assert.Contains("xdg-open [" + l_strImage + "]", StandInLog(() => ClickCaseTab("T_CASE_Doc", "Image"), l_strImage));
                Assert.Empty(l_reply.Messages);
            }
        }

        [Fact]
        public void CopyCase_AddsANewCaseWithTheSameData()
        {
            InsertCase("T_CASE_Src", 3);
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickCaseTab("T_CASE_Src", "Copy CASE");
                AddInDataBase l_form = m_Program.Main.FormAdd;
                // Copy fills the form from the source case but puts the text 'Case name there' in
                // the name field. ChangeMode then gives the copy its own name.
                Assert.Equal("Case name there", l_form.GetValue("Case", "Case"));
                l_form.ChangeMode("T_CASE_Copy");
                ClickForm(l_form, "Add");
                Assert.Equal(new[] { "Case T_CASE_Copy has been added successfully" }, l_reply.Messages);
            }
            // Comment and footprint come from the source, but the copy's workflow restarts at 1
            // although the source was at 3.
            Assert.Equal("T comment|T_FP|1", Value("SELECT CONCAT_WS('|', `Comment`, `Allegro_PCB_Footprint`, `WorkflowStatus`) FROM `Case` WHERE `Case`='T_CASE_Copy';"));
        }

        [Fact]
        public void AllegroView_StartsTheViewerOnTheFootprint()
        {
            InsertCase("T_CASE_Dra", 1);
            // Built like the Path InsertCase stores: folder, one backslash, then name.dra.
            string l_strDra = m_strFolder + "\\T_CASE_Dra.dra";
            NewFile("T_CASE_Dra.dra");
            using (DialogReply l_reply = new DialogReply(true))
            {
                // Allegro view must launch cadence with the case's own .dra path.
                Assert.Contains("cadence [" + l_strDra + "]", StandInLog(() => ClickCaseTab("T_CASE_Dra", "Allegro view..."), l_strDra));
                Assert.Empty(l_reply.Messages);
            }
        }

        [Fact]
        public void AllegroEdit_FromTheCaseForm_StartsTheEditorOnTheAlternateFootprint()
        {
            InsertCase("T_CASE_Alt", 1);
            // The alternate footprint file is named after ALT_SYMBOLS (T_ALT) in the case's
            // folder, so the editor gets folder\T_ALT.dra, not the case's .dra.
            string l_strAlt = m_strFolder + "\\T_ALT.dra";
            NewFile("T_ALT.dra");
            using (DialogReply l_reply = new DialogReply(true))
            {
                ClickCaseTab("T_CASE_Alt", "Modify CASE (C+DClic)");
                Assert.Contains("cadence [" + l_strAlt + "]", StandInLog(() => ClickForm(m_Program.Main.FormAdd, "Allegro ALT Edit..."), l_strAlt));
                Assert.Empty(l_reply.Messages);
            }
        }

        [Fact]
        public void GetImage_FillsTheImageFoundForTheCase()
        {
            // The image lies in the program's DefaultImagePath under a unique name. The case is
            // named after the file without its extension, so Get Image can match the two.
            string l_strImage = Path.Combine(m_Program.Main.Params.Applications.DefaultImagePath, "T_CASE_Img" + Guid.NewGuid().ToString("N") + ".png");
            string l_strCase = Path.GetFileNameWithoutExtension(l_strImage);
            File.WriteAllText(l_strImage, "T");
            using (DialogReply l_reply = new DialogReply(true))
            {
                m_Program.Main.MTabCase.ButtonCreated.Single(x_btn => x_btn.Text == "Add CASE").PerformClick();
                AddInDataBase l_form = m_Program.Main.FormAdd;
                l_form.ChangeMode(l_strCase);
                ClickForm(l_form, "Get Image...");
                Assert.Equal(l_strImage, l_form.GetValue("Case", "Image"));
                // Get Image marks the form as changed. The flag is cleared after the check, so the
                // form holds no pending changes when the test ends.
                Assert.True(l_form.DataChanged);
                l_form.DataChanged = false;
            }
            // Deleted by hand because the file lies outside the test folder that Dispose removes.
            File.Delete(l_strImage);
        }

        [Fact]
        public void ShowInCaseList_SelectsTheCaseInTheCaseTab()
        {
            InsertCase("T_CASE_Show", 1, "T_CASE_PN8");
            // The Case tab is filtered to T_CASE_* and the row selected before focus moves to the
            // PN tab.
            m_Program.Main.MTabCase.SetFilterValue("Case", "Case", "T_CASE_*");
            m_Program.Main.MTabCase.RefreshList();
            m_Program.Main.MTabCase.GoToRow("Case", "T_CASE_Show");
            using (DialogReply l_reply = new DialogReply(true))
            {
                m_Program.Main.SetTabFocus("m_tabPN");
                // As PN details' "View Case" does for the case of its PN
                m_Program.Main.m_ActTabCase.ViewCase("T_CASE_Show", null);
                ClickForm(m_Program.Main.FormAdd, "Show in case list ...");
                // Show in case list must switch the main tab control back to m_tabCase and select
                // the case's row there.
                Assert.Equal("m_tabCase", m_Program.Main.Controls.Find("m_tabControl", true).Cast<TabControl>().Single().SelectedTab.Name);
                Assert.Equal("T_CASE_Show", m_Program.Main.MTabCase.GetSelectedValue("Case"));
                Assert.Empty(l_reply.Messages);
            }
        }
    }
}
