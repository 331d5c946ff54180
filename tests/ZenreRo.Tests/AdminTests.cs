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
            foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form is TableViewer || x_form is AddInDataBase).ToList())
                l_form.Close();
            m_Program.SignInAdmin();
            Main.m_tabControl.SelectedTab = m_PreviousTab;
            Application.DoEvents();
        }

        private MainForm Main => m_Program.Main;

        private ManageDataBase Db => m_Program.DataBase;

        #region Helpers

        /// <summary>
        /// Clicks the Admin tab button showing this text; the dialogs it opens get the answers in
        /// turn (any further dialog is closed). Returns "title: text" of each dialog.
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
                {
                    ((FolderBrowserDialog)l_dialog).SelectedPath = x_strPath;
                    x_form.DialogResult = DialogResult.OK;
                }
                else
                {
                    // Mono's file dialog takes its file from the name box when "Open" is clicked
                    BindingFlags l_flags = BindingFlags.Instance | BindingFlags.NonPublic;
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", l_flags).GetValue(l_dialog)).Text = x_strPath;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", l_flags).GetValue(l_dialog)).PerformClick();
                }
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
        /// AD29: the chosen field becomes AUTO_INCREMENT
        /// </summary>
        [Fact]
        public void SetAutoIncrementOnField()
        {
            CreateTable("T_ADM_AI", "`ID` INT NOT NULL PRIMARY KEY, `Name` VARCHAR(10)");
            try
            {
                Main.m_TBTableGBTable.Text = "T_ADM_AI";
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
            private readonly HashSet<Form> m_answered = new HashSet<Form>();

            public List<string> Texts { get; } = new List<string>();

            public DialogAnswers(IEnumerable<Action<Form>> x_answers)
            {
                m_answers = new Queue<Action<Form>>(x_answers);
                m_Timer.Tick += delegate
                {
                    foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal && x_form.Visible && !m_answered.Contains(x_form)).ToList())
                    {
                        m_answered.Add(l_form);
                        if (TextOf(l_form) != null)
                            Texts.Add(l_form.Text + ": " + TextOf(l_form));
                        if (m_answers.Count > 0)
                            m_answers.Dequeue()(l_form);
                        else
                            l_form.Close();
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
