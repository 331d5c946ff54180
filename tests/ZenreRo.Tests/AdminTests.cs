using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GUI;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// The Admin tab (MainActionAdminPanel) of the started program: its buttons clicked as the user
    /// clicks them, the dialogs they open answered in turn. Rows, users and tables are the tests'
    /// own (T_ADM_...) and are removed afterwards.
    /// </summary>
    [Collection("Program")]
    public class AdminTests : IDisposable
    {
        private readonly ProgramFixture m_Program;
        private readonly TabPage m_PreviousTab;

        public AdminTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            m_Program.SignInAdmin();
            m_PreviousTab = Main.m_tabControl.SelectedTab;
            // A button can be clicked only while its page is shown
            Main.m_tabControl.SelectedTab = Main.m_TabPageAdmin;
            Application.DoEvents();
        }

        public void Dispose()
        {
            // A record form left with changes asks whether to save them: no
            using (new DialogAnswers(Enumerable.Repeat(Answer(DialogResult.No), 10)))
            {
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form is TableViewer || x_form is AddInDataBase).ToList())
                    l_form.Close();
            }
            m_Program.SignInAdmin();
            Main.m_tabControl.SelectedTab = m_PreviousTab;
            Application.DoEvents();
        }

        private MainForm Main => m_Program.Main;

        private ManageDataBase Db => m_Program.DataBase;

        #region Helpers

        /// <summary>
        /// Clicks the Admin tab button showing this text; the dialogs it opens get the answers in
        /// turn (any further dialog is closed). Returns "title: text" of each message.
        /// </summary>
        private List<string> Click(string x_strButton, params Action<Form>[] x_answers)
        {
            Button l_button = Buttons(Main.m_TabPageAdmin).Single(x_btn => x_btn.Text == x_strButton);
            using (DialogAnswers l_answers = new DialogAnswers(x_answers))
            {
                l_button.PerformClick();
                Application.DoEvents();
                return l_answers.Texts;
            }
        }

        private static IEnumerable<Button> Buttons(Control x_parent)
        {
            foreach (Control l_control in x_parent.Controls)
            {
                if (l_control is Button)
                    yield return (Button)l_control;
                foreach (Button l_button in Buttons(l_control))
                    yield return l_button;
            }
        }

        /// <summary>
        /// Runs the double-click (or Shift+double-click) action of the open table viewer on the row
        /// whose column holds the value; the dialogs it opens get the answers
        /// </summary>
        private List<string> DoubleClickRow(string x_strColumn, string x_strValue, bool x_bShift, params Action<Form>[] x_answers)
        {
            SmartSqlList l_list = ViewerList(Main.FormTableViewer);
            l_list.GoToRowWithValue(x_strColumn, x_strValue);
            Assert.Equal(x_strValue, l_list.GetData(x_strColumn));
            using (DialogAnswers l_answers = new DialogAnswers(x_answers))
            {
                if (x_bShift)
                    l_list.ActionOnList.m_ActDClickShiftSqlList();
                else
                    l_list.ActionOnList.m_ActDClickSqlList();
                Application.DoEvents();
                return l_answers.Texts;
            }
        }

        private static SmartSqlList ViewerList(TableViewer x_viewer)
        {
            return (SmartSqlList)x_viewer.Controls.Find("m_SmartSqlList", true).Single();
        }

        private static Action<Form> Answer(DialogResult x_result)
        {
            return x_form => x_form.DialogResult = x_result;
        }

        private static Action<Form> Input(string x_strText)
        {
            return x_form =>
            {
                x_form.Controls["m_tbInput"].Text = x_strText;
                x_form.DialogResult = DialogResult.OK;
            };
        }

        private static Action<Form> Choose(string x_strItem)
        {
            return x_form =>
            {
                ListBox l_list = (ListBox)x_form.Controls["m_lbList"];
                l_list.SelectedIndex = l_list.Items.IndexOf(x_strItem);
                x_form.DialogResult = DialogResult.OK;
            };
        }

        private static Action<Form> Check(params string[] x_strItems)
        {
            return x_form =>
            {
                CheckedListBox l_list = (CheckedListBox)x_form.Controls["m_clbList"];
                for (int i = 0; i < l_list.Items.Count; i++)
                    l_list.SetItemChecked(i, x_strItems.Contains(l_list.Items[i].ToString()));
                x_form.DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// Picks a folder (FolderBrowserDialog) or a file (OpenFileDialog)
        /// </summary>
        private static Action<Form> Pick(string x_strPath)
        {
            return x_form =>
            {
                FieldInfo l_owner = null;
                for (Type l_type = x_form.GetType(); l_owner == null && l_type != null; l_type = l_type.BaseType)
                    l_owner = l_type.GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                object l_dialog = l_owner.GetValue(x_form);
                if (l_dialog is FolderBrowserDialog)
                    ((FolderBrowserDialog)l_dialog).SelectedPath = x_strPath;
                else
                {
                    // Mono's file dialog cancels when its form closes without its "Open" button,
                    // unless told that the closing is handled
                    ((FileDialog)l_dialog).FileName = x_strPath;
                    typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(l_dialog, true);
                }
                x_form.DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// Fills and validates the Register dialog
        /// </summary>
        private static Action<Form> SignUp(string x_strUser, string x_strPassword, string x_strConfirm)
        {
            return x_form =>
            {
                x_form.Controls["m_TBUsername"].Text = x_strUser;
                x_form.Controls["m_TBPassword"].Text = x_strPassword;
                x_form.Controls["m_TBPasswordConfirm"].Text = x_strConfirm;
                ((Button)x_form.Controls["m_btnSignIn"]).PerformClick();
            };
        }

        private DataTable Select(string x_strRequest)
        {
            return Db.SendRequest(x_strRequest, ManageDataBase.Access.ForceRead);
        }

        private object Value(string x_strRequest)
        {
            DataTable l_table = Select(x_strRequest);
            return l_table.Rows.Count > 0 ? l_table.Rows[0][0] : null;
        }

        private void Force(params string[] x_strRequests)
        {
            foreach (string l_strRequest in x_strRequests)
                TestDataBase.ForceWrite(Db, l_strRequest);
        }

        /// <summary>
        /// A table of the tests (dropped first if left over), known to the program's cache
        /// </summary>
        private void CreateTable(string x_strTable, string x_strColumns)
        {
            Force("DROP TABLE IF EXISTS `" + x_strTable + "`;", "CREATE TABLE `" + x_strTable + "` (" + x_strColumns + ") ENGINE=INNODB;");
            Global.InitGlobalObject(Db);
        }

        private void DropTables(params string[] x_strTables)
        {
            foreach (string l_strTable in x_strTables)
                Force("DROP TABLE IF EXISTS `" + l_strTable + "`;");
            Global.InitGlobalObject(Db);
        }

        /// <summary>
        /// A user of the tests with these rights set to 1 (the others keep their default)
        /// </summary>
        private void CreateUser(string x_strUser, params string[] x_strRights)
        {
            Force(MySQLRequestCreator.DeleteTableRowFromFieldValue("Users", "Username=" + x_strUser),
                MySQLRequestCreator.InsertInTable("Users", new[] { "Username=" + x_strUser }.Concat(x_strRights.Select(x_strRight => x_strRight + "=1")).ToArray()));
        }

        private void DeleteUser(string x_strUser)
        {
            Force(MySQLRequestCreator.DeleteTableRowFromFieldValue("Users", "Username=" + x_strUser));
        }

        /// <summary>
        /// Removes the parts, cases, PCBAs and stock of the tests (T_ADM_...) with their log rows
        /// </summary>
        private void DeleteParts()
        {
            foreach (DataRow l_row in Select("SELECT `ID` FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T\\_ADM%';").Rows)
                Force("DELETE FROM `Log` WHERE `Action` LIKE 'MPN % [" + l_row[0] + "]%';",
                    "DELETE FROM `LogWorkflow` WHERE `MPNID`=" + l_row[0] + " OR (`Type`='MPN' AND `Reference`='" + l_row[0] + "');");
            Force("DELETE FROM `BOM` WHERE `PCB` LIKE 'T\\_ADM%';",
                "DELETE FROM `PCBAssembly` WHERE `PCB` LIKE 'T\\_ADM%';",
                "DELETE FROM `Stock` WHERE `Part Number` LIKE 'T\\_ADM%';",
                "DELETE FROM `PartNumberAssembly` WHERE `Part Number` LIKE 'T\\_ADM%';",
                "DELETE FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T\\_ADM%';",
                "DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_ADM%';",
                "DELETE FROM `Case` WHERE `Case` LIKE 'T\\_ADM%';",
                "DELETE FROM `MfrName` WHERE `Manufacturer Name` LIKE 'T\\_ADM%';",
                "DELETE FROM `LogWorkflow` WHERE `Reference` LIKE 'T\\_ADM%' OR `Comment` LIKE '%T\\_ADM%';",
                "DELETE FROM `Log` WHERE `Action` LIKE '%T\\_ADM%' OR `Comment1` LIKE '%T\\_ADM%';");
        }

        /// <summary>
        /// A part number of the tests in this workflow status, with one MPN (purchasing and quality
        /// status 1, P&amp;Q status still 3) attached, or none when x_strMPN is null
        /// </summary>
        private void CreatePart(string x_strPN, int x_iStatus, string x_strMPN = null, int x_iMPNStatus = 1, int x_iAttachStatus = 1)
        {
            Force("INSERT INTO `PartNumber` (`Part Number`, `WorkflowStatus`) VALUES ('" + x_strPN + "', " + x_iStatus + ");");
            if (x_strMPN == null)
                return;
            Force("INSERT INTO `MfrName` (`Manufacturer Name`, `Distributor`) SELECT 'T_ADM_MFR', 0 FROM DUAL WHERE NOT EXISTS (SELECT * FROM `MfrName` WHERE `Manufacturer Name`='T_ADM_MFR');",
                "INSERT INTO `MfrPartNumber` (`Mfr Item No`, `Manufacturer Name`, `Purchasing Status`, `Quality Status (1st Level)`, `Purchasing & Quality Status`, `WorkflowStatus`) SELECT '"
                    + x_strMPN + "', `ID`, 1, 1, 3, " + x_iMPNStatus + " FROM `MfrName` WHERE `Manufacturer Name`='T_ADM_MFR';",
                "INSERT INTO `PartNumberAssembly` (`Part Number`, `Mfr Part Number ID`, `WorkflowStatus`) SELECT '" + x_strPN + "', `ID`, " + x_iAttachStatus
                    + " FROM `MfrPartNumber` WHERE `Mfr Item No`='" + x_strMPN + "';");
        }

        private object PartValue(string x_strPN, string x_strField)
        {
            return Value("SELECT `" + x_strField + "` FROM `PartNumber` WHERE `Part Number`='" + x_strPN + "';");
        }

        private object MPNValue(string x_strMPN, string x_strField)
        {
            return Value("SELECT `" + x_strField + "` FROM `MfrPartNumber` WHERE `Mfr Item No`='" + x_strMPN + "';");
        }

        private object AttachStatus(string x_strPN)
        {
            return Value("SELECT `WorkflowStatus` FROM `PartNumberAssembly` WHERE `Part Number`='" + x_strPN + "';");
        }

        private static string TempFolder()
        {
            string l_strFolder = Path.Combine(Path.GetTempPath(), "T_ADM_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_strFolder);
            return l_strFolder;
        }

        #endregion

        #region Crypt, debug, version, parameters

        /// <summary>
        /// AD20: the crypt tool shows the password's hash keyed on the user name as typed
        /// </summary>
        [Fact]
        public void CryptToolHashesPasswordOfUser()
        {
            string l_strUser = Main.m_TBUsernameGBCrypt.Text, l_strPassword = Main.m_TBPasswordGBCrypt.Text;
            try
            {
                Main.m_TBPasswordGBCrypt.Text = "secret";
                Main.m_TBUsernameGBCrypt.Text = "T_ADM_CRYPT";
                Assert.Equal(LogIn.CryptPassword("secret", "T_ADM_CRYPT"), Main.m_TBPasswordCryptedGBCrypt.Text);
                // A click on "Hide password" sets its CheckState
                Main.m_CBHidePwd.CheckState = CheckState.Unchecked;
                Assert.Equal('\0', Main.m_TBPasswordGBCrypt.PasswordChar);
                Main.m_CBHidePwd.CheckState = CheckState.Checked;
                Assert.Equal('*', Main.m_TBPasswordGBCrypt.PasswordChar);
            }
            finally
            {
                Main.m_TBUsernameGBCrypt.Text = l_strUser;
                Main.m_TBPasswordGBCrypt.Text = l_strPassword;
            }
        }

        /// <summary>
        /// AD7: the debug button flips the debug mode and shows it on its text
        /// </summary>
        [Fact]
        public void DebugModeToggles()
        {
            bool l_bDebug = Global.DebugMode;
            List<string> l_texts = Click(string.Format("Debug Mode : [{0}]", l_bDebug));
            Assert.Equal(!l_bDebug, Global.DebugMode);
            Assert.Equal(new[] { "Admin info: Debug mode : " + (l_bDebug ? "Off" : "On") }, l_texts);
            Click(string.Format("Debug Mode : [{0}]", !l_bDebug));
            Assert.Equal(l_bDebug, Global.DebugMode);
        }

        /// <summary>
        /// AD10: the running version becomes DBProperties.LatestVersion
        /// </summary>
        [Fact]
        public void SetLatestVersionWritesRunningVersion()
        {
            string l_strOld = Value("SELECT `LatestVersion` FROM `DBProperties` WHERE `ID`=0;").ToString();
            try
            {
                Force("UPDATE `DBProperties` SET `LatestVersion`='0.0.0.1' WHERE `ID`=0;");
                // The program's own version text (MainForm.GetVersionToString of GetCurrentAppVersion)
                MethodInfo l_toString = typeof(MainForm).GetMethod("GetVersionToString", BindingFlags.Static | BindingFlags.NonPublic);
                object l_version = typeof(MainForm).GetMethod("GetCurrentAppVersion", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                string l_strVersion = (string)l_toString.Invoke(null, new[] { l_version });
                Assert.Equal(new[] { "Update: Latest Version updated to '" + l_strVersion + "'" }, Click("Set Latest Version"));
                Assert.Equal(l_strVersion, Value("SELECT `LatestVersion` FROM `DBProperties` WHERE `ID`=0;"));
            }
            finally
            {
                Force(MySQLRequestCreator.UpdateTable("DBProperties", new[] { "LatestVersion=" + l_strOld }, "`ID` = 0"));
            }
        }

        /// <summary>
        /// AD9: a table created outside the program is known after the refresh
        /// </summary>
        [Fact]
        public void RefreshParametersReloadsTheTableCache()
        {
            Force("DROP TABLE IF EXISTS `T_ADM_RELOAD`;");
            Global.InitGlobalObject(Db);
            Force("CREATE TABLE `T_ADM_RELOAD` (`ID` INT) ENGINE=INNODB;");
            try
            {
                Assert.False(Global.DataTableField.ContainsKey("T_ADM_RELOAD"));
                Assert.Empty(Click("Refresh parameters+Global"));
                Assert.True(Global.DataTableField.ContainsKey("T_ADM_RELOAD"));
            }
            finally
            {
                DropTables("T_ADM_RELOAD");
            }
        }

        #endregion

        #region Bulk updates

        /// <summary>
        /// AD1: the P&amp;Q status of every MPN is recomputed (purchasing and quality 1 give 1), then
        /// the multi-source status of the PNs (one approved MPN: "Single Approved")
        /// </summary>
        [Fact]
        public void UpdateAllMPNStatusRecomputesPAndQThenMultiSource()
        {
            DeleteParts();
            try
            {
                CreatePart("T_ADM_PN1", 3, "T_ADM_MPN1", 3, 3);
                Assert.Equal(new[] { "Admin: Done" }, Click("Update All MPN purch. && qual. status"));
                Assert.Equal(1, MPNValue("T_ADM_MPN1", "Purchasing & Quality Status"));
                Assert.Equal((int)ManageWorkflow.MultiSourceStatus.SingleApproved, PartValue("T_ADM_PN1", "Multi-Source Status"));
            }
            finally
            {
                // The bulk updates of every MPN are logged without a key (only this job makes them)
                Force("DELETE FROM `Log` WHERE `Action`='MPN Modify [#?#]';");
                DeleteParts();
            }
        }

        /// <summary>
        /// AD3: a PN without MPN gets the multi-source status "No attached MPN"
        /// </summary>
        [Fact]
        public void UpdateAllMultiSourceMarksPNWithoutMPN()
        {
            DeleteParts();
            try
            {
                CreatePart("T_ADM_PN3", 1);
                Assert.Equal(new[] { "Admin: Done" }, Click("Update All PN Multi-source status"));
                Assert.Equal((int)ManageWorkflow.MultiSourceStatus.NoAttachedMPN, PartValue("T_ADM_PN3", "Multi-Source Status"));
            }
            finally
            {
                DeleteParts();
            }
        }

        /// <summary>
        /// AD2: ECAD status 1 (complete) needs a schematic part, a case and a footprint, else 2
        /// </summary>
        [Fact]
        public void UpdateAllECADStatusFollowsSymbolCaseAndFootprint()
        {
            DeleteParts();
            try
            {
                Force("INSERT INTO `Case` (`Case`) VALUES ('T_ADM_CASE2');",
                    @"INSERT INTO `PartNumber` (`Part Number`, `Schematic Part`, `Case`, `PCB_Footprint`, `ECAD Status`) VALUES "
                    + @"('T_ADM_PN2', 'L:\\CAPTURE_LIB\\T_ADM.olb', 'T_ADM_CASE2', 'T_ADM_FP', 2), ('T_ADM_PN2B', NULL, 'T_ADM_CASE2', 'T_ADM_FP', 1);");
                Assert.Equal(new[] { "Admin: Done" }, Click("Update All PN ECAD status"));
                Assert.Equal(new object[] { 1, 2 }, new[] { "T_ADM_PN2", "T_ADM_PN2B" }.Select(x_strPN => PartValue(x_strPN, "ECAD Status")));
            }
            finally
            {
                DeleteParts();
            }
        }

        /// <summary>
        /// AD4: every PN takes the footprint and alternative symbols of its case
        /// </summary>
        [Fact]
        public void UpdateAllFootprintsCopiesCaseFootprint()
        {
            DeleteParts();
            try
            {
                Force("INSERT INTO `Case` (`Case`, `Allegro_PCB_Footprint`, `ALT_SYMBOLS`) VALUES ('T_ADM_CASE4', 'T_ADM_FP4', 'T_ADM_ALT4');",
                    "INSERT INTO `PartNumber` (`Part Number`, `Case`) VALUES ('T_ADM_PN4', 'T_ADM_CASE4');");
                Assert.Equal(new[] { "Admin: Done" }, Click("Update All PN PCB_FootPrint"));
                Assert.Equal(new object[] { "T_ADM_FP4", "T_ADM_ALT4" }, new[] { "PCB_Footprint", "ALT_SYMBOLS" }.Select(x_strField => PartValue("T_ADM_PN4", x_strField)));
            }
            finally
            {
                DeleteParts();
            }
        }

        /// <summary>
        /// AD5: the archived but unprotected PCBAs of the user are listed
        /// </summary>
        [Fact]
        public void ShowArchivedUnprotectedPCBA()
        {
            DeleteParts();
            try
            {
                Force("INSERT INTO `PCBAssembly` (`PCB`, `Designer`, `Archived`, `Protected`) VALUES ('T_ADM_ARCH', 'admin', 1, 0), ('T_ADM_PROT', 'admin', 1, 1);");
                string l_strText = Click("Show Arch. and unprot. PCBA").First();
                Assert.StartsWith("Notification PCBA: There ", l_strText);
                Assert.Contains("The PCBA 'T_ADM_ARCH' is archived but not protected", l_strText);
                Assert.DoesNotContain("T_ADM_PROT", l_strText);
            }
            finally
            {
                DeleteParts();
            }
        }

        /// <summary>
        /// AD11: two PT stock locations in the same drawer and box are reported
        /// </summary>
        [Fact]
        public void CheckPaterNosterDoublesReportsSharedBox()
        {
            DeleteParts();
            try
            {
                CreatePart("T_ADM_PN11A", 1);
                CreatePart("T_ADM_PN11B", 1);
                Force("INSERT INTO `Stock` (`Part Number`, `Stock`, `Cabinet/Shelf`, `Drawer`, `Box`) VALUES "
                    + "('T_ADM_PN11A', 1, 'PT', 'T_ADM_D', '1'), ('T_ADM_PN11B', 1, 'PT', 'T_ADM_D', '1');");
                string l_strText = Click("Check Pater Noster Doubles").Single();
                Assert.StartsWith("Error checking PT stock (", l_strText);
                Assert.Contains("PN [T_ADM_PN11A] at PT/T_ADM_D/1 same than PN [T_ADM_PN11B]", l_strText);
            }
            finally
            {
                DeleteParts();
            }
        }

        /// <summary>
        /// A PCBA of the tests whose BOM holds a New PN with a New MPN
        /// </summary>
        private void CreatePCBA(string x_strPCBA, string x_strPN, string x_strMPN)
        {
            Force("INSERT INTO `PCBAssembly` (`PCB`, `Designer`) VALUES ('" + x_strPCBA + "', 'admin');");
            CreatePart(x_strPN, 1, x_strMPN);
            Force("INSERT INTO `BOM` (`PCB`, `Part Number`, `Part Reference`) VALUES ('" + x_strPCBA + "', '" + x_strPN + "', 'R1');");
        }

        /// <summary>
        /// AD12: the New PNs of the PCBA selected in the PCBA tab become Approved with their MPNs and
        /// attachments, and the change is logged
        /// </summary>
        [Fact]
        public void UpdatePCBAPNsToApproved()
        {
            DeleteParts();
            try
            {
                CreatePCBA("T_ADM_PCBA12", "T_ADM_PN12", "T_ADM_MPN12");
                Main.MTabPCBA.RefreshList();
                Main.MTabPCBA.GoToRow("PCB", "T_ADM_PCBA12");
                Assert.Equal("T_ADM_PCBA12", Main.MTabPCBA.GetSelectedValue("PCB"));
                List<string> l_texts = Click("Update PCBA PNs to Approved", Answer(DialogResult.Yes));
                Assert.Equal("Update PCBA PNs Workflow Status: PCBA = 'T_ADM_PCBA12': Updated 1 PNs (and associated MPNs/PNAs) to WorkflowStatus.Approved", l_texts.Last());
                Assert.Equal(new object[] { 3, 3, 3 }, new[] { PartValue("T_ADM_PN12", "WorkflowStatus"), MPNValue("T_ADM_MPN12", "WorkflowStatus"), AttachStatus("T_ADM_PN12") });
                Assert.Equal(1, Select("SELECT * FROM `LogWorkflow` WHERE `Type`='PN' AND `Reference`='T_ADM_PN12' AND `NextStatus`=3;").Rows.Count);
            }
            finally
            {
                DeleteParts();
            }
        }

        /// <summary>
        /// AD13: the PCBAs of a list file are updated as AD12, unknown ones reported, in the .rpt file
        /// </summary>
        [Fact]
        public void UpdatePCBAListPNsToApprovedWritesReport()
        {
            string l_strFolder = TempFolder();
            string l_strFile = Path.Combine(l_strFolder, "pcbas.txt");
            File.WriteAllLines(l_strFile, new[] { "T_ADM_PCBA13", "T_ADM_NOPE" });
            DeleteParts();
            try
            {
                CreatePCBA("T_ADM_PCBA13", "T_ADM_PN13", "T_ADM_MPN13");
                List<string> l_texts = Click("Update All PCBAs PNs to Approved", Pick(l_strFile), Answer(DialogResult.Yes));
                Assert.Equal("Update PCBAs PNs Workflow Status: 2 PCBAs: Updated 1 PNs to WorkflowStatus.Approved", l_texts.Last());
                Assert.Equal(new[]
                {
                    "PCBA = 'T_ADM_PCBA13': Updated 1 PNs (and associated MPNs/PNAs) to WorkflowStatus.Approved",
                    "PCBA = 'T_ADM_NOPE': Not found",
                    "2 PCBAs: Updated 1 PNs (and associated MPNs/PNAs) to WorkflowStatus.Approved"
                }, File.ReadAllLines(l_strFile + ".rpt"));
                Assert.Equal(3, PartValue("T_ADM_PN13", "WorkflowStatus"));
            }
            finally
            {
                DeleteParts();
                Directory.Delete(l_strFolder, true);
            }
        }

        /// <summary>
        /// AD14: Approved goes from PNs to their MPNs and cases, and from MPNs to their New PNs
        /// </summary>
        [Fact]
        public void PropagateApprovedStatus()
        {
            DeleteParts();
            try
            {
                Force("INSERT INTO `Case` (`Case`) VALUES ('T_ADM_CASE14');");
                CreatePart("T_ADM_PN14A", 3, "T_ADM_MPN14A");
                Force("UPDATE `PartNumber` SET `Case`='T_ADM_CASE14' WHERE `Part Number`='T_ADM_PN14A';");
                CreatePart("T_ADM_PN14B", 1, "T_ADM_MPN14B", 3);

                Click("Update All MPNs of Approved PNs to Approved", Answer(DialogResult.Yes));
                Assert.Equal(new object[] { 3, 3 }, new[] { MPNValue("T_ADM_MPN14A", "WorkflowStatus"), AttachStatus("T_ADM_PN14A") });
                Click("Update All Cases of Approved PNs to Approved", Answer(DialogResult.Yes));
                Assert.Equal(3, Value("SELECT `WorkflowStatus` FROM `Case` WHERE `Case`='T_ADM_CASE14';"));
                Click("Update All PNs of Approved MPNs to Approved", Answer(DialogResult.Yes));
                Assert.Equal(new object[] { 3, 3 }, new[] { PartValue("T_ADM_PN14B", "WorkflowStatus"), AttachStatus("T_ADM_PN14B") });
            }
            finally
            {
                DeleteParts();
            }
        }

        /// <summary>
        /// AD6: the audit tables are listed, and a double-click deletes the row once confirmed
        /// </summary>
        [Theory]
        [InlineData("Log", "Log", "Action")]
        [InlineData("Log stock", "LogStock", "Action")]
        [InlineData("Log Workflow", "LogWorkflow", "Reference")]
        public void LogViewerDeletesRow(string x_strButton, string x_strTable, string x_strField)
        {
            long l_id = Db.SendInsertRequest("INSERT INTO `" + x_strTable + "` (`" + x_strField + "`) VALUES ('T_ADM_LOG');", ManageDataBase.Access.ForceWrite);
            try
            {
                Click(x_strButton);
                Assert.Equal(new[] { "Delete row: Do you want to delete the row corresponding with the primary key : '" + l_id + "' ?" },
                    DoubleClickRow("N°", l_id.ToString(), false, Answer(DialogResult.Yes)));
                Assert.Equal(0, Select("SELECT * FROM `" + x_strTable + "` WHERE `N°`=" + l_id + ";").Rows.Count);
            }
            finally
            {
                Force("DELETE FROM `" + x_strTable + "` WHERE `" + x_strField + "`='T_ADM_LOG';");
            }
        }

        /// <summary>
        /// AD8: the case library folder is moved and the cases' paths under it follow (Windows
        /// paths, read through MONO_IOMAP)
        /// </summary>
        [Fact]
        public void MoveCasePathMovesFilesAndPaths()
        {
            string l_strRoot = TempFolder();
            string l_strSource = l_strRoot.Replace('/', '\\') + "\\lib", l_strDestination = l_strRoot.Replace('/', '\\') + "\\newlib";
            Directory.CreateDirectory(Path.Combine(l_strRoot, "lib", "SOIC"));
            File.WriteAllText(Path.Combine(l_strRoot, "lib", "SOIC", "soic8.dra"), "");
            // The destination is an existing (empty) folder, as the folder dialog gives
            Directory.CreateDirectory(Path.Combine(l_strRoot, "newlib"));
            DeleteParts();
            try
            {
                Force(MySQLRequestCreator.InsertInTable("Case", "Case=T_ADM_CASE8", "Path=" + l_strSource + "\\SOIC\\soic8.dra"));
                List<string> l_texts = Click("Move case path", Answer(DialogResult.Yes), Answer(DialogResult.OK), Pick(l_strSource), Answer(DialogResult.Yes),
                    Answer(DialogResult.OK), Pick(l_strDestination), Answer(DialogResult.Yes), Answer(DialogResult.Yes));
                Assert.Equal("Admin case: Done\n1 case updated", l_texts.Last());
                Assert.True(File.Exists(Path.Combine(l_strRoot, "newlib", "SOIC", "soic8.dra")));
                Assert.Equal(l_strDestination + "\\SOIC\\soic8.dra", Value("SELECT `Path` FROM `Case` WHERE `Case`='T_ADM_CASE8';"));
            }
            finally
            {
                DeleteParts();
                Directory.Delete(l_strRoot, true);
            }
        }

        #endregion

        #region Rights

        /// <summary>
        /// The Admin tab shows only with AdminPanel, and each group box only with its right
        /// </summary>
        [Theory]
        [InlineData("Select", false, false, false, false)]
        [InlineData("AdminPanel", true, false, false, false)]
        [InlineData("AdminPanel,UserTools", true, true, false, false)]
        [InlineData("AdminPanel,CryptTools", true, false, true, false)]
        [InlineData("AdminPanel,TableTools", true, false, false, true)]
        public void AdminTabFollowsRights(string x_strRights, bool x_bTab, bool x_bUsers, bool x_bCrypt, bool x_bTables)
        {
            CreateUser("T_ADM_RIGHTS", x_strRights.Split(','));
            try
            {
                TestDataBase.LogInAs(Db, "T_ADM_RIGHTS");
                Assert.Equal(x_bTab, Main.m_tabControl.TabPages.Contains(Main.m_TabPageAdmin));
                if (x_bTab)
                {
                    Main.m_tabControl.SelectedTab = Main.m_TabPageAdmin;
                    Assert.Equal(new[] { x_bUsers, x_bCrypt, x_bTables }, new[] { Main.m_GroupBoxUser, Main.m_GroupBoxToolsPwd, Main.m_GroupBoxManageTable }.Select(x_box => x_box.Visible));
                }
            }
            finally
            {
                m_Program.SignInAdmin();
                Main.m_tabControl.SelectedTab = Main.m_TabPageAdmin;
                DeleteUser("T_ADM_RIGHTS");
            }
        }

        /// <summary>
        /// An admin job whose request needs a right the user lacks is refused ("Access denied") and
        /// changes nothing
        /// </summary>
        [Theory]
        [InlineData("Delete table", "Drop")]
        [InlineData("Set Auto Increment", "Alter")]
        [InlineData("Delete users", "Delete")]
        public void AdminJobRefusedWithoutRight(string x_strButton, string x_strMissingRight)
        {
            CreateTable("T_ADM_RIGHT", "`ID` INT NOT NULL PRIMARY KEY");
            CreateUser("T_ADM_VICTIM");
            CreateUser("T_ADM_LIMITED", new[] { "AdminPanel", "UserTools", "TableTools", "Select", "Update", "Insert", "Delete", "Alter", "Drop" }.Where(x_strRight => x_strRight != x_strMissingRight).ToArray());
            try
            {
                TestDataBase.LogInAs(Db, "T_ADM_LIMITED");
                Main.m_tabControl.SelectedTab = Main.m_TabPageAdmin;
                Main.m_TBTableGBTable.Text = "T_ADM_RIGHT";
                Main.m_TBUsernameGBUser.Text = "T_ADM_VICTIM";
                List<string> l_texts = Click(x_strButton, x_strButton == "Set Auto Increment" ? Choose("ID") : Answer(x_strButton == "Delete users" ? DialogResult.OK : DialogResult.Yes),
                    Answer(DialogResult.Yes));
                Assert.Contains(l_texts, x_strText => x_strText.StartsWith("Access denied: Sorry but you don't have the access for this request type"));
                Assert.True(Db.TableExist("T_ADM_RIGHT"));
                Assert.Equal("", Select("SHOW COLUMNS FROM `T_ADM_RIGHT`;").Rows[0]["Extra"]);
                Assert.Equal(1, Select("SELECT * FROM `Users` WHERE `Username`='T_ADM_VICTIM';").Rows.Count);
            }
            finally
            {
                m_Program.SignInAdmin();
                Main.m_tabControl.SelectedTab = Main.m_TabPageAdmin;
                DeleteUser("T_ADM_LIMITED");
                DeleteUser("T_ADM_VICTIM");
                DropTables("T_ADM_RIGHT");
                Main.m_TBTableGBTable.Text = "Table";
                Main.m_TBUsernameGBUser.Text = "Username";
            }
        }

        #endregion

        #region Export and import

        /// <summary>
        /// AD30: the chosen tables only are written to a .sql file of the chosen folder
        /// </summary>
        [Fact]
        public void ExportTablesWritesChosenTables()
        {
            string l_strFolder = TempFolder();
            CreateTable("T_ADM_EXP", "`Name` VARCHAR(20)");
            try
            {
                Force("INSERT INTO `T_ADM_EXP` VALUES ('exported');");
                Click("Export tables", Check("T_ADM_EXP"), Pick(l_strFolder));
                string l_strDump = File.ReadAllText(Directory.GetFiles(l_strFolder, "*.sql").Single());
                Assert.Contains("CREATE TABLE `T_ADM_EXP`", l_strDump);
                Assert.Contains("'exported'", l_strDump);
                Assert.DoesNotContain("`Users`", l_strDump);
            }
            finally
            {
                DropTables("T_ADM_EXP");
                Directory.Delete(l_strFolder, true);
            }
        }

        /// <summary>
        /// AD30: the whole database is written to a .sql file of the chosen folder
        /// </summary>
        [Fact]
        public void ExportDatabaseWritesAllTables()
        {
            string l_strFolder = TempFolder();
            try
            {
                Click("Export database", Pick(l_strFolder));
                string l_strDump = File.ReadAllText(Directory.GetFiles(l_strFolder, "*.sql").Single());
                Assert.Contains("CREATE TABLE `PartNumber`", l_strDump);
                Assert.Contains("CREATE TABLE `Users`", l_strDump);
            }
            finally
            {
                Directory.Delete(l_strFolder, true);
            }
        }

        /// <summary>
        /// AD31: an imported .sql file runs, and its new table is known to the program
        /// </summary>
        [Fact]
        public void ImportTableRunsSqlFile()
        {
            string l_strFolder = TempFolder();
            string l_strFile = Path.Combine(l_strFolder, "T_ADM_IMP.sql");
            File.WriteAllText(l_strFile, "CREATE TABLE `T_ADM_IMP` (`Name` VARCHAR(20));\nINSERT INTO `T_ADM_IMP` VALUES ('imported');\n");
            DropTables("T_ADM_IMP");
            try
            {
                Assert.Equal(new[] { "Import file: Do you want to import the file\n'" + l_strFile + "' to the database ?" }, Click("Import table", Pick(l_strFile), Answer(DialogResult.Yes)));
                Assert.Equal("imported", Value("SELECT `Name` FROM `T_ADM_IMP`;"));
                Assert.True(Global.DataTableField.ContainsKey("T_ADM_IMP"));
            }
            finally
            {
                DropTables("T_ADM_IMP");
                Directory.Delete(l_strFolder, true);
            }
        }

        #endregion

        #region Users

        /// <summary>
        /// AD15: Register is shown again after a failed sign-up (passwords differ); the user signed up
        /// is stored with the crypted password, the permission editor declined
        /// </summary>
        [Fact]
        public void AddUserRegistersNewUser()
        {
            DeleteUser("T_ADM_NEW");
            try
            {
                List<string> l_texts = Click("Add user", SignUp("T_ADM_NEW", "pw", "other"), SignUp("T_ADM_NEW", "pw", "pw"), Answer(DialogResult.No));
                Assert.Equal(new[] { "New User: User T_ADM_NEW has been added successfully\nDo you want to edit his permissions ?" }, l_texts);
                Assert.Equal(LogIn.CryptPassword("pw", "T_ADM_NEW"), Value("SELECT `Password` FROM `Users` WHERE `Username`='T_ADM_NEW';"));
                Assert.Equal("T_ADM_NEW", Main.m_TBUsernameGBUser.Text);
            }
            finally
            {
                DeleteUser("T_ADM_NEW");
                Main.m_TBUsernameGBUser.Text = "Username";
            }
        }

        /// <summary>
        /// AD19: the permission editor lists the tinyint(1) columns of Users checked as stored, and
        /// writes 1 for the checked ones and 0 for the others
        /// </summary>
        [Fact]
        public void PermissionUserWritesCheckedRights()
        {
            CreateUser("T_ADM_PERM", "Update");
            string[] l_strShown = null;
            try
            {
                Main.m_TBUsernameGBUser.Text = "T_ADM_PERM";
                List<string> l_texts = Click("Permission user", x_form =>
                {
                    CheckedListBox l_list = (CheckedListBox)x_form.Controls["m_clbList"];
                    l_strShown = l_list.CheckedItems.Cast<object>().Select(x_item => x_item.ToString()).ToArray();
                    Check("Insert", "AdminPanel")(x_form);
                });
                Assert.Equal(new[] { "Select", "Update", "ExportFile" }, l_strShown);
                Assert.Equal("User permission: T_ADM_PERM's rights has been successfully updated", l_texts.Last());
                DataRow l_row = Select("SELECT * FROM `Users` WHERE `Username`='T_ADM_PERM';").Rows[0];
                Assert.Equal(new object[] { false, false, true, true }, new[] { "Select", "Update", "Insert", "AdminPanel" }.Select(x_strRight => l_row[x_strRight]));
            }
            finally
            {
                DeleteUser("T_ADM_PERM");
                Main.m_TBUsernameGBUser.Text = "Username";
            }
        }

        /// <summary>
        /// AD16: double-clicking a user of the list puts the name in the user box and closes the list
        /// </summary>
        [Fact]
        public void ViewUsersPicksUser()
        {
            CreateUser("T_ADM_VIEW");
            try
            {
                Click("View users");
                DoubleClickRow("Username", "T_ADM_VIEW", false);
                Assert.Equal("T_ADM_VIEW", Main.m_TBUsernameGBUser.Text);
                Assert.Empty(Application.OpenForms.OfType<TableViewer>());
            }
            finally
            {
                DeleteUser("T_ADM_VIEW");
                Main.m_TBUsernameGBUser.Text = "Username";
            }
        }

        /// <summary>
        /// AD17: the user of the box is deleted once confirmed
        /// </summary>
        [Fact]
        public void DeleteUserRemovesUser()
        {
            CreateUser("T_ADM_DEL");
            try
            {
                Main.m_TBUsernameGBUser.Text = "T_ADM_DEL";
                Assert.Equal(new[] { "Delete user: Do you want to delete the user T_ADM_DEL ?" }, Click("Delete users", Answer(DialogResult.OK)));
                Assert.Equal(0, Select("SELECT * FROM `Users` WHERE `Username`='T_ADM_DEL';").Rows.Count);
                Assert.Equal("Username", Main.m_TBUsernameGBUser.Text);
            }
            finally
            {
                DeleteUser("T_ADM_DEL");
            }
        }

        /// <summary>
        /// AD18: the record form opens on the user, and its update is written; an unknown user is
        /// refused
        /// </summary>
        [Fact]
        public void ModifyUserUpdatesRecord()
        {
            CreateUser("T_ADM_MOD");
            try
            {
                Force("UPDATE `Users` SET `MailAddress`='old@localhost' WHERE `Username`='T_ADM_MOD';");
                Main.m_TBUsernameGBUser.Text = "T_ADM_NOBODY";
                Assert.Equal(new[] { "Delete user: Username 'T_ADM_NOBODY' not found in the database" }, Click("Modify user"));

                Main.m_TBUsernameGBUser.Text = "T_ADM_MOD";
                Click("Modify user");
                AddInDataBase l_form = Application.OpenForms.OfType<AddInDataBase>().Single();
                Assert.Equal("old@localhost", l_form.GetValue("Users", "MailAddress"));
                l_form.InsertFields.SetDataTextBox("new@localhost", l_form.InsertFields.GetTextBox("Users", "MailAddress"));
                using (DialogAnswers l_answers = new DialogAnswers(new Action<Form>[0]))
                {
                    l_form.SendToDataBase();
                    Assert.Equal(new[] { "Modify: Users T_ADM_MOD has been updated" }, l_answers.Texts);
                }
                Assert.Equal("new@localhost", Value("SELECT `MailAddress` FROM `Users` WHERE `Username`='T_ADM_MOD';"));
            }
            finally
            {
                DeleteUser("T_ADM_MOD");
                Main.m_TBUsernameGBUser.Text = "Username";
            }
        }

        #endregion

        #region Table tools

        /// <summary>
        /// AD21: "Get table" picks the table, "Table View" lists it, a double-click deletes the row
        /// </summary>
        [Fact]
        public void TableViewDeletesRow()
        {
            CreateTable("T_ADM_TV", "`ID` INT NOT NULL PRIMARY KEY, `Name` VARCHAR(20)");
            try
            {
                Force("INSERT INTO `T_ADM_TV` VALUES (1, 'a'), (2, 'b');");
                Click("Get table", Choose("T_ADM_TV"));
                Assert.Equal("T_ADM_TV", Main.m_TBTableGBTable.Text);
                Click("Table View");
                Assert.Equal(new[] { "Delete row: Do you want to delete the row corresponding with the primary key : '2' ?" },
                    DoubleClickRow("ID", "2", false, Answer(DialogResult.Yes)));
                Assert.Equal(new object[] { 1 }, Select("SELECT `ID` FROM `T_ADM_TV`;").Rows.Cast<DataRow>().Select(x_row => x_row[0]));
            }
            finally
            {
                DropTables("T_ADM_TV");
                Main.m_TBTableGBTable.Text = "Table";
            }
        }

        /// <summary>
        /// AD22: "Add in table" opens the record form of the table, which inserts the row
        /// </summary>
        [Fact]
        public void AddInTableInsertsRow()
        {
            CreateTable("T_ADM_ADD", "`Name` VARCHAR(20) NOT NULL PRIMARY KEY, `Remark` VARCHAR(20)");
            try
            {
                Main.m_TBTableGBTable.Text = "T_ADM_ADD";
                Click("Add in table");
                AddInDataBase l_form = Application.OpenForms.OfType<AddInDataBase>().Single();
                l_form.ChangeMode("added");
                l_form.InsertFields.SetDataTextBox("by admin", l_form.InsertFields.GetTextBox("T_ADM_ADD", "Remark"));
                using (DialogAnswers l_answers = new DialogAnswers(new Action<Form>[0]))
                {
                    l_form.SendToDataBase();
                    Assert.Equal(new[] { "New: T_ADM_ADD added has been added successfully" }, l_answers.Texts);
                }
                Assert.Equal("by admin", Value("SELECT `Remark` FROM `T_ADM_ADD` WHERE `Name`='added';"));
            }
            finally
            {
                DropTables("T_ADM_ADD");
                Main.m_TBTableGBTable.Text = "Table";
            }
        }

        /// <summary>
        /// AD23: "New field" adds the column as asked (type, length, name, default, NULL); a second
        /// VARCHAR gets its own length
        /// </summary>
        [Fact]
        public void NewFieldAddsColumn()
        {
            CreateTable("T_ADM_NF", "`ID` INT");
            try
            {
                Main.m_TBTableGBTable.Text = "T_ADM_NF";
                List<string> l_texts = Click("New field", Choose("VARCHAR"), Input("32"), Input("Extra"), Input("NULL"), Answer(DialogResult.Yes), Answer(DialogResult.Yes));
                Assert.Equal("Add field: Field 'Extra' successfully added to the table 'T_ADM_NF'", l_texts.Last());
                Click("New field", Choose("VARCHAR"), Input("10"), Input("Other"), Input("none"), Answer(DialogResult.No), Answer(DialogResult.Yes));
                DataTable l_columns = Select("SHOW COLUMNS FROM `T_ADM_NF`;");
                Assert.Equal(new[] { "ID|int(11)|YES|", "Extra|varchar(32)|YES|", "Other|varchar(10)|NO|none" },
                    l_columns.Rows.Cast<DataRow>().Select(x_row => x_row["Field"] + "|" + x_row["Type"] + "|" + x_row["Null"] + "|" + x_row["Default"]));
                Assert.Contains("Other", Global.DataTableField["T_ADM_NF"]);
            }
            finally
            {
                DropTables("T_ADM_NF");
                Main.m_TBTableGBTable.Text = "Table";
            }
        }

        /// <summary>
        /// AD24: the column list drops the double-clicked column and shows the list again
        /// </summary>
        [Fact]
        public void ColumnsInfoDropsColumn()
        {
            CreateTable("T_ADM_COL", "`ID` INT, `Extra` INT");
            try
            {
                Main.m_TBTableGBTable.Text = "T_ADM_COL";
                Click("Get columns info");
                List<string> l_texts = DoubleClickRow("Field", "Extra", false, Answer(DialogResult.Yes));
                Assert.Equal("Remove field: Field Extra has been deleted from T_ADM_COL", l_texts.Last());
                Assert.Equal(new object[] { "ID" }, Select("SHOW COLUMNS FROM `T_ADM_COL`;").Rows.Cast<DataRow>().Select(x_row => x_row["Field"]));
                Assert.Single(Application.OpenForms.OfType<TableViewer>());
            }
            finally
            {
                DropTables("T_ADM_COL");
                Main.m_TBTableGBTable.Text = "Table";
            }
        }

        /// <summary>
        /// Parent and child tables of the relation tests, the child's ParentID optionally a foreign key
        /// </summary>
        private void CreateRelationTables(bool x_bForeignKey)
        {
            DropTables("T_ADM_CHILD", "T_ADM_PARENT");
            CreateTable("T_ADM_PARENT", "`ID` INT NOT NULL PRIMARY KEY");
            CreateTable("T_ADM_CHILD", "`ID` INT NOT NULL PRIMARY KEY, `ParentID` INT"
                + (x_bForeignKey ? ", CONSTRAINT `FK_T_ADM_CHILD_ParentID` FOREIGN KEY (`ParentID`) REFERENCES `T_ADM_PARENT` (`ID`)" : ""));
            Main.m_TBTableGBTable.Text = "T_ADM_CHILD";
        }

        private int ForeignKeys(string x_strTable)
        {
            return Select("SELECT * FROM information_schema.REFERENTIAL_CONSTRAINTS WHERE `CONSTRAINT_SCHEMA`=DATABASE() AND `TABLE_NAME`='" + x_strTable + "';").Rows.Count;
        }

        /// <summary>
        /// AD25: the relation list shows a foreign key's details on double-click and drops it on
        /// Shift+double-click
        /// </summary>
        [Fact]
        public void ColumnsRelationsShowsAndDropsForeignKey()
        {
            CreateRelationTables(true);
            try
            {
                Click("Get columns relations");
                DoubleClickRow("Key_name", "FK_T_ADM_CHILD_ParentID", false);
                TableViewer l_details = Application.OpenForms.OfType<TableViewer>().Last();
                Assert.Equal("T_ADM_PARENT", ViewerList(l_details).GetData("REFERENCED_TABLE_NAME"));
                l_details.Close();

                DoubleClickRow("Key_name", "FK_T_ADM_CHILD_ParentID", true, Answer(DialogResult.Yes));
                Assert.Equal(0, ForeignKeys("T_ADM_CHILD"));
            }
            finally
            {
                DropTables("T_ADM_CHILD", "T_ADM_PARENT");
                Main.m_TBTableGBTable.Text = "Table";
            }
        }

        /// <summary>
        /// AD26: "Create relation" makes the chosen field a foreign key of the chosen table's field
        /// </summary>
        [Fact]
        public void CreateRelationAddsForeignKey()
        {
            CreateRelationTables(false);
            try
            {
                List<string> l_texts = Click("Create relation", Choose("ParentID"), Choose("T_ADM_PARENT"), Choose("ID"), Answer(DialogResult.Yes));
                Assert.Equal("New relation: New relation has been created", l_texts.Last());
                Assert.Equal(1, ForeignKeys("T_ADM_CHILD"));
            }
            finally
            {
                DropTables("T_ADM_CHILD", "T_ADM_PARENT");
                Main.m_TBTableGBTable.Text = "Table";
            }
        }

        /// <summary>
        /// AD27: "Add table" refuses an existing table, and creates a new one with its first column
        /// </summary>
        [Fact]
        public void AddTableCreatesTable()
        {
            DropTables("T_ADM_NEWT");
            try
            {
                Assert.Equal("New table: This table already exists\nCan't create it", Click("Add table", Input("Users")).Last());
                List<string> l_texts = Click("Add table", Input("T_ADM_NEWT"), Choose("INT"), Input("ID"), Input("NULL"), Answer(DialogResult.No), Answer(DialogResult.Yes));
                Assert.Equal("Add table: Table 'T_ADM_NEWT' successfully added", l_texts.Last());
                Assert.Equal("T_ADM_NEWT", Main.m_TBTableGBTable.Text);
                Assert.Equal(new[] { "ID" }, Global.DataTableField["T_ADM_NEWT"]);
                Assert.Equal("NO", Select("SHOW COLUMNS FROM `T_ADM_NEWT`;").Rows[0]["Null"]);
            }
            finally
            {
                DropTables("T_ADM_NEWT");
                Main.m_TBTableGBTable.Text = "Table";
            }
        }

        /// <summary>
        /// AD28: "Delete table" drops the table on Yes, empties it on No
        /// </summary>
        [Theory]
        [InlineData(DialogResult.Yes, "Delete Table: Table 'T_ADM_DROP' deleted", false)]
        [InlineData(DialogResult.No, "Clean Table: Table 'T_ADM_DROP' cleaned", true)]
        public void DeleteTableDropsOrEmpties(DialogResult x_answer, string x_strMessage, bool x_bTableKept)
        {
            CreateTable("T_ADM_DROP", "`ID` INT");
            try
            {
                Force("INSERT INTO `T_ADM_DROP` VALUES (1);");
                Main.m_TBTableGBTable.Text = "T_ADM_DROP";
                Assert.Equal(x_strMessage, Click("Delete table", Answer(x_answer)).Last());
                Assert.Equal(x_bTableKept, Db.TableExist("T_ADM_DROP"));
                if (x_bTableKept)
                    Assert.Equal(0, Select("SELECT * FROM `T_ADM_DROP`;").Rows.Count);
            }
            finally
            {
                DropTables("T_ADM_DROP");
                Main.m_TBTableGBTable.Text = "Table";
            }
        }

        /// <summary>
        /// AD29: the chosen field becomes AUTO_INCREMENT; a cancelled choice asks nothing more
        /// </summary>
        [Fact]
        public void SetAutoIncrementOnField()
        {
            CreateTable("T_ADM_AI", "`ID` INT NOT NULL PRIMARY KEY, `Name` VARCHAR(10)");
            try
            {
                Main.m_TBTableGBTable.Text = "T_ADM_AI";
                Assert.Equal(new[] { "Fields: All field found in the table T_ADM_AI" }, Click("Set Auto Increment"));
                Click("Set Auto Increment", Choose("ID"), Answer(DialogResult.Yes));
                Assert.Equal("auto_increment", Select("SHOW COLUMNS FROM `T_ADM_AI`;").Rows[0]["Extra"]);
            }
            finally
            {
                DropTables("T_ADM_AI");
                Main.m_TBTableGBTable.Text = "Table";
            }
        }

        /// <summary>
        /// AD32: phpMyAdmin is handed to the shell (stand-in) and the login hint is shown
        /// </summary>
        [Fact]
        public void PhpMyAdminOpensPageAndHint()
        {
            string l_strLog = Path.Combine(Path.GetTempPath(), "T_ADM_" + Guid.NewGuid().ToString("N") + ".log");
            string l_strOldLog = Environment.GetEnvironmentVariable("ZENRERO_STUB_LOG");
            Environment.SetEnvironmentVariable("ZENRERO_STUB_LOG", l_strLog);
            try
            {
                List<string> l_texts = Click("PhpMyAdmin");
                Assert.StartsWith("LogIn: Username : <USERNAME>", l_texts.Single());
                for (int i = 0; i < 50 && !File.Exists(l_strLog); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Contains("[http://dbserver.example/phpMyAdmin/index.php]", File.ReadAllText(l_strLog));
            }
            finally
            {
                Environment.SetEnvironmentVariable("ZENRERO_STUB_LOG", l_strOldLog);
                File.Delete(l_strLog);
            }
        }

        #endregion

        /// <summary>
        /// Answers the modal dialogs opened while it lives, in turn: each answer gets the dialog; a
        /// dialog beyond the answers is closed. Keeps "title: text" of each dialog.
        /// </summary>
        private class DialogAnswers : IDisposable
        {
            private readonly Timer m_Timer = new Timer() { Interval = 100 };
            private readonly Queue<Action<Form>> m_answers;
            private readonly Dictionary<Form, int> m_answered = new Dictionary<Form, int>();

            public List<string> Texts { get; } = new List<string>();

            public DialogAnswers(IEnumerable<Action<Form>> x_answers)
            {
                m_answers = new Queue<Action<Form>>(x_answers);
                m_Timer.Tick += delegate
                {
                    // A dialog object shown again (the folder dialog) is a new dialog
                    foreach (Form l_form in m_answered.Keys.Where(x_form => !x_form.Visible).ToList())
                        m_answered.Remove(l_form);
                    foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal && x_form.Visible).ToList())
                    {
                        // A dialog that its answer did not close is closed 3 s later
                        if (m_answered.ContainsKey(l_form))
                        {
                            if (++m_answered[l_form] == 30)
                                l_form.Close();
                            continue;
                        }
                        m_answered.Add(l_form, 0);
                        if (TextOf(l_form) != null)
                            Texts.Add(l_form.Text + ": " + TextOf(l_form));
                        try
                        {
                            if (m_answers.Count > 0)
                                m_answers.Dequeue()(l_form);
                            else
                                l_form.Close();
                        }
                        catch (Exception l_ex)
                        {
                            // A dialog the answer does not fit is kept in the texts and closed
                            Texts.Add("Unexpected " + l_form.GetType().Name + " '" + l_form.Text + "': " + l_ex.Message);
                            l_form.Close();
                        }
                    }
                };
                m_Timer.Start();
            }

            /// <summary>
            /// Message of a MessageBox or of a dialog of Tools.CustomMessage (null for other forms)
            /// </summary>
            private static string TextOf(Form x_form)
            {
                FieldInfo l_field = x_form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (l_field != null)
                    return (string)l_field.GetValue(x_form);
                if (!x_form.Controls.ContainsKey("m_lbText"))
                    return null;
                // A MessageDetails adds its details, one a line
                ListBox l_details = x_form.Controls["m_lbDetails"] as ListBox;
                return x_form.Controls["m_lbText"].Text + (l_details == null ? "" : "\n" + string.Join("\n", l_details.Items.Cast<object>()));
            }

            public void Dispose()
            {
                m_Timer.Dispose();
            }
        }
    }
}
