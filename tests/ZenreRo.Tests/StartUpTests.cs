/*
 * Drives the already started MainForm held by ProgramFixture through version checks, the daily
 * timer, the window limit, log off, register, the record form, filter syntax, refresh selection,
 * documentation buttons and the audit log. Modal forms are answered by DialogAnswer, whose
 * UI-thread timer still ticks while a form's own modal loop runs, so a test can open a dialog and
 * keep going. Rows are written with ForceWrite and removed in finally blocks. Each test puts back
 * the shared form state it changed, because the "Program" collection runs these classes on the
 * same window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GUI;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Start-up and background jobs, the tab chrome, the record form, sign in, register and the
    /// table viewer, driven on the MainForm of the program's start
    /// </summary>
    [Collection("Program")]
    public class StartUpTests
    {
        /// <summary>
        /// Username shared by the log off and register tests. Both delete its row before and after,
        /// so a leftover from a failed run cannot collide on insert or sign-up.
        /// </summary>
        private const string m_strUser = "T_STARTUP_USER";
        /// <summary>
        /// Log file the shell commands are appended to. Tests take its length before acting and
        /// read only the bytes added after it, so commands from earlier tests or runs never count.
        /// The fallback path is used when the environment variable is unset.
        /// </summary>
        private static readonly string m_strStubLog = Environment.GetEnvironmentVariable("ZENRERO_STUB_LOG") ?? "/tmp/zenrero-stubs.log";
        private readonly ProgramFixture m_Program;

        public StartUpTests(ProgramFixture x_program)
        {
            m_Program = x_program;
        }

        #region Helpers

        /// <summary>
        /// Answers every modal dialog opened while it lives with x_answer and keeps their titles
        /// </summary>
        private sealed class DialogAnswer : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer raises Tick on the UI thread. While a test is blocked inside a
            /// dialog's modal loop, that loop still dispatches these ticks every 100 ms, which is
            /// how an answer reaches a dialog the test itself opened.
            /// </summary>
            private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer() { Interval = 100 };
            /// <summary>
            /// A form stays in OpenForms until its modal loop ends. Without this set, the next tick
            /// would answer it again and record its title twice.
            /// </summary>
            private readonly HashSet<Form> m_Answered = new HashSet<Form>();

            public List<string> Titles { get; } = new List<string>();

            public DialogAnswer(Action<Form> x_answer)
            {
                m_Timer.Tick += delegate
                {
                    // ToList takes a snapshot because answering can close a form or open another,
                    // which changes Application.OpenForms during the loop. A dialog opened by
                    // x_answer is picked up on a later tick.
                    foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal && x_form.Visible && !m_Answered.Contains(x_form)).ToList())
                    {
                        m_Answered.Add(l_form);
                        // Titles are recorded in the order the ticks find the forms, which is the
                        // order the tests assert.
                        Titles.Add(l_form.Text);
                        x_answer(l_form);
                    }
                };
                m_Timer.Start();
            }

            public void Dispose()
            {
                // After disposal no more ticks come, so dialogs opened after the using block are
                // left unanswered.
                m_Timer.Dispose();
            }
        }

        private static Button FindButton(Control x_root, string x_strText)
        {
            // The search is depth-first, so the first matching button in control order wins. First
            // throws InvalidOperationException when no button has exactly this text.
            return AllControls(x_root).OfType<Button>().First(x_button => x_button.Text == x_strText);
        }

        /// <summary>
        /// Clicks a button of the Admin tab, that tab shown as the user does
        /// </summary>
        private void ClickAdmin(string x_strText)
        {
            m_Program.Main.SetTabFocus("m_TabPageAdmin");
            FindButton(m_Program.Main.m_TabPageAdmin, x_strText).PerformClick();
        }

        /// <summary>
        /// Yields each control before its own children, recursing to any depth rather than only the
        /// direct children.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control x_root)
        {
            foreach (Control l_control in x_root.Controls)
            {
                yield return l_control;
                foreach (Control l_child in AllControls(l_control))
                    yield return l_child;
            }
        }

        private static string[] FirstColumn(SqlList x_list, string x_strPrefix)
        {
            // Reads column 0 of rows 0 to TotalRow-1 through GetData and keeps only values with
            // the prefix, so other rows in the shared database never count. The result is sorted,
            // so the comparison ignores list order. For example, after filter "T_STARTUP_F_A*" the
            // result is {"T_STARTUP_F_A1", "T_STARTUP_F_A2"}.
            return Enumerable.Range(0, x_list.TotalRow).Select(i => x_list.GetData(0, i)).Where(x_str => x_str.StartsWith(x_strPrefix)).OrderBy(x_str => x_str).ToArray();
        }

        private static long Length(string x_strFile)
        {
            // Returns 0 while the file does not exist, so a later StubLogSince call reads the
            // whole file once it is created.
            return File.Exists(x_strFile) ? new FileInfo(x_strFile).Length : 0;
        }

        /// <summary>
        /// What the stand-ins logged after x_lStart, once it holds x_strExpected (5 s at most)
        /// </summary>
        private static string StubLogSince(long x_lStart, string x_strExpected)
        {
            // The command reaches the log from another process some time after the click. The file
            // is therefore polled every 100 ms, 50 times at most (5 s). Whatever was read is
            // returned even if x_strExpected never appeared, so the caller's assert shows the
            // actual text.
            string l_strText = "";
            for (int i = 0; i < 50 && !l_strText.Contains(x_strExpected); i++)
            {
                Thread.Sleep(100);
                if (File.Exists(m_strStubLog))
                    l_strText = Encoding.UTF8.GetString(File.ReadAllBytes(m_strStubLog).Skip((int)x_lStart).ToArray());
            }
            return l_strText;
        }

        private DataTable Log(string x_strTable, string x_strAction)
        {
            // LIKE lets callers pass % patterns. Ordering by `N°` returns entries in insertion
            // order, which the asserts rely on when they index Rows[0] and Rows[1].
            return m_Program.DataBase.SendRequest("SELECT * FROM `" + x_strTable + "` WHERE `Action` LIKE '" + x_strAction + "' ORDER BY `N°`;", ManageDataBase.Access.ForceRead);
        }

        private void Write(string x_strRequest)
        {
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        #endregion

        [Fact]
        public void VersionCheck_OtherLatestVersion_OffersTheVersionsFolderAndRaisesTheUserVersion()
        {
            // A database latest version differing from the program's and a user version below
            // 1.0.0.1054 make ManageVersion ask about both, as the asserted titles show.
            Write("UPDATE `DBProperties` SET `LatestVersion`='9.9.9.9' WHERE `ID`=0;");
            Write("UPDATE `Users` SET `Version`='1.0.0.1000' WHERE `Username`='admin';");
            // Signs in again so the program reads the changed Users row.
            m_Program.SignInAdmin();
            // The log length is taken before ManageVersion runs, so only the command it launches
            // is read.
            long l_lStart = Length(m_strStubLog);
            try
            {
                using (DialogAnswer l_answer = new DialogAnswer(x_form => x_form.DialogResult = DialogResult.OK))
                {
                    // ManageVersion is private and is invoked by reflection on the fixture's
                    // window. The OK answers let each of its dialogs return.
                    string l_strVersion = (string)typeof(MainForm).GetMethod("ManageVersion", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_Program.Main, null);
                    Assert.Equal("1.0.0.1054", l_strVersion);
                    // The user's version was below 1.0.0.1054: the files of L:\_install are copied,
                    // which this machine has not.
                    Assert.Equal(new[] { "Latest DB version Check", "Update User Version" }, l_answer.Titles);
                }
                // The versions folder is opened with xdg-open after the dialogs. StubLogSince
                // waits for it and the next assert checks the user row was raised.
                Assert.Contains("xdg-open [/tmp/zenrero]", StubLogSince(l_lStart, "[/tmp/zenrero]"));
                Assert.Equal("1.0.0.1054", m_Program.DataBase.SendRequest("SELECT `Version` FROM `Users` WHERE `Username`='admin';", ManageDataBase.Access.ForceRead).Rows[0][0]);
            }
            finally
            {
                // Puts both versions back to matching values and signs in again, so later tests
                // start without version dialogs.
                Write("UPDATE `DBProperties` SET `LatestVersion`='1.0.0.1054' WHERE `ID`=0;");
                Write("UPDATE `Users` SET `Version`='1.0.0.1054' WHERE `Username`='admin';");
                m_Program.SignInAdmin();
            }
        }

        [Fact]
        public void StartTimer_OpensTheWorkflowNotifications_WhoseListCopiesAPN()
        {
            // Inserts one PN in status New assigned to admin and one Verified PN whose assembly
            // row is New.
            Write("INSERT INTO `PartNumber` (`Part Number`, `WorkflowStatus`, `WorkflowUser`) VALUES ('T_STARTUP_NOTIFY', " + (int)ManageWorkflow.WorkflowStatus.New + ", 'admin'), "
                + "('T_STARTUP_PNA', " + (int)ManageWorkflow.WorkflowStatus.Verified + ", 'admin');");
            Write("INSERT INTO `MfrPartNumber` (`Mfr Item No`) VALUES ('T_STARTUP_MPN');");
            // INSERT … SELECT takes the ID of the MfrPartNumber row just written, so this must run
            // after that insert.
            Write("INSERT INTO `PartNumberAssembly` (`Part Number`, `Mfr Part Number ID`, `WorkflowStatus`) SELECT 'T_STARTUP_PNA', `ID`, " + (int)ManageWorkflow.WorkflowStatus.New + " FROM `MfrPartNumber` WHERE `Mfr Item No`='T_STARTUP_MPN';");
            try
            {
                // m_timer is private, so it is read by reflection.
                System.Windows.Forms.Timer l_timer = (System.Windows.Forms.Timer)typeof(MainForm).GetField("m_timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Program.Main);
                // Closes notifications left by earlier ticks, so Single below finds only the one
                // this tick opens.
                foreach (WorkflowNotify l_old in Application.OpenForms.OfType<WorkflowNotify>().ToList())
                    l_old.Close();
                // The expected count is read from the database rather than assumed to be 1,
                // because other New rows assigned to admin may exist.
                string l_strExpected = m_Program.DataBase.SendRequest("SELECT COUNT(*) FROM `PartNumber` WHERE `WorkflowUser`='admin' AND `WorkflowStatus`=" + (int)ManageWorkflow.WorkflowStatus.New + ";", ManageDataBase.Access.ForceRead).Rows[0][0].ToString();

                // OnTick raises the Tick handlers at once instead of waiting for the real
                // interval.
                typeof(System.Windows.Forms.Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(l_timer, new object[] { EventArgs.Empty });

                WorkflowNotify l_notify = Application.OpenForms.OfType<WorkflowNotify>().Single();
                Assert.True(l_notify.Visible);
                // After the first tick the timer waits one day: 1000 * 60 * 60 * 24 = 86,400,000
                // ms.
                Assert.Equal(1000 * 60 * 60 * 24, l_timer.Interval);
                Assert.Equal(l_strExpected, l_notify.Controls.Find("m_lbNewPN", true)[0].Text);
                Assert.True(l_notify.Controls.Find("m_gbLibrarian", true)[0].Visible);

                // "PNA list": the table viewer copies the PN of its selected row to the clipboard
                FindButton(l_notify, "PNA list").PerformClick();
                // Last picks the viewer the button just opened, even if another TableViewer is
                // already open.
                TableViewer l_viewer = Application.OpenForms.OfType<TableViewer>().Last();
                AllControls(l_viewer).OfType<SqlList>().Single().GoToRowWithValue("Part Number", "T_STARTUP_PNA");
                Button l_button = FindButton(l_viewer, "PN");
                // GetChildAtPoint at the button's centre returns the button only if no other
                // visible control covers it there, so a user could actually click it.
                Assert.Same(l_button, l_viewer.GetChildAtPoint(l_button.Location + new System.Drawing.Size(l_button.Width / 2, l_button.Height / 2), GetChildAtPointSkip.Invisible));
                l_button.PerformClick();
                Assert.Equal("T_STARTUP_PNA", Clipboard.GetText());
                l_viewer.Close();

                // "Ok" hides the notification window, as the next assert checks.
                FindButton(l_notify, "Ok").PerformClick();
                Assert.False(l_notify.Visible);
            }
            finally
            {
                // The assembly row is removed before the MfrPartNumber row whose ID it holds.
                Write("DELETE FROM `PartNumberAssembly` WHERE `Part Number`='T_STARTUP_PNA';");
                Write("DELETE FROM `MfrPartNumber` WHERE `Mfr Item No`='T_STARTUP_MPN';");
                Write("DELETE FROM `PartNumber` WHERE `Part Number` IN ('T_STARTUP_NOTIFY', 'T_STARTUP_PNA');");
            }
        }

        [Fact]
        public void WindowRegistry_NumbersTheTitlesAndRefusesAFourthWindowOfAKind()
        {
            // The Admin tab's table box selects which table "Table View" opens.
            m_Program.Main.m_TBTableGBTable.Text = "Conditioning";
            try
            {
                using (DialogAnswer l_answer = new DialogAnswer(x_form => x_form.Close()))
                {
                    // Five clicks. The first three open TableViewer1 to TableViewer3, and the
                    // fourth and fifth each raise "Form overflow", which the answer closes. At
                    // most three windows of a kind are allowed.
                    for (int i = 0; i < 5; i++)
                    {
                        ClickAdmin("Table View");
                    }
                    Assert.Equal(new[] { "Form overflow", "Form overflow" }, l_answer.Titles);
                }
                Assert.Equal(new[] { "TableViewer1", "TableViewer2", "TableViewer3" }, Application.OpenForms.OfType<TableViewer>().Select(x_form => x_form.Text).OrderBy(x_str => x_str));
                // ListForms holds one key per open window, named after its numbered title.
                Assert.Equal(3, m_Program.Main.ListForms.Keys.Count(x_key => x_key.StartsWith("TableViewer")));

                // A closed window frees its title and its place
                Application.OpenForms.OfType<TableViewer>().First(x_form => x_form.Text == "TableViewer2").Close();
                // The reopened window takes the freed number 2 rather than 4, so the titles are
                // again 1 to 3.
                ClickAdmin("Table View");
                Assert.Equal(new[] { "TableViewer1", "TableViewer2", "TableViewer3" }, Application.OpenForms.OfType<TableViewer>().Select(x_form => x_form.Text).OrderBy(x_str => x_str));
            }
            finally
            {
                // Closing each viewer must also drop its key from ListForms, as asserted after the
                // finally block. Later tests then start numbering at 1 again.
                foreach (TableViewer l_viewer in Application.OpenForms.OfType<TableViewer>().ToList())
                    l_viewer.Close();
                m_Program.Main.m_TBTableGBTable.Text = "Table";
                m_Program.Main.SetTabFocus("m_tabPN");
            }
            Assert.DoesNotContain(m_Program.Main.ListForms.Keys, x_key => x_key.StartsWith("TableViewer"));
        }

        [Fact]
        public void LogOff_WrongPasswordThenCancel_AsksAgainUntilTheNewUserSignsIn()
        {
            Write("DELETE FROM `Users` WHERE `Username`='" + m_strUser + "';");
            // The password is stored as LogIn.CryptPassword of "pwd" with the username, so signing
            // in with "pwd" can match. The user has Update and Insert rights but, as asserted
            // below, no admin panel.
            Write("INSERT INTO `Users` (`Username`, `Password`, `Version`, `Update`, `Insert`) VALUES ('" + m_strUser + "', '" + LogIn.CryptPassword("pwd", m_strUser) + "', '1.0.0.1054', 1, 1);");
            int l_iLogIn = 0;
            try
            {
                using (DialogAnswer l_answer = new DialogAnswer(x_form =>
                {
                    // Each new LogIn form gets the next step: the first a wrong password and Sign
                    // in, the second Cancel, the third the right password. The other dialogs get
                    // Yes for "Log off" and No otherwise.
                    if (x_form is LogIn)
                    {
                        l_iLogIn++;
                        x_form.Controls.Find("m_TBUsername", true)[0].Text = m_strUser;
                        x_form.Controls.Find("m_TBPassword", true)[0].Text = l_iLogIn == 1 ? "wrong" : "pwd";
                        ((Button)x_form.Controls.Find(l_iLogIn == 2 ? "m_btnCancel" : "m_btnSignIn", true)[0]).PerformClick();
                    }
                    else
                        x_form.DialogResult = x_form.Text == "Log off" ? DialogResult.Yes : DialogResult.No;
                }))
                {
                    // Double-click on the "Log as : admin" label of the PN tab
                    Label l_label = (Label)m_Program.Main.m_tabControl.TabPages["m_tabPN"].Controls.Find("m_lbUserName", true)[0];
                    Assert.Equal("Log as : admin", l_label.Text);
                    // OnDoubleClick is protected, so it is invoked by reflection to raise
                    // DoubleClick as a user's double-click would.
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(l_label, new object[] { EventArgs.Empty });

                    // The order is "Log off" (Yes), LogIn with the wrong password, "Exit" (No),
                    // LogIn cancelled, then LogIn with the right password.
                    Assert.Equal(new[] { "Log off", "LogIn", "Exit", "LogIn", "LogIn" }, l_answer.Titles);
                    Assert.Equal(m_strUser, Global.UserAccess.Username);
                    Assert.Equal("Log as : " + m_strUser, l_label.Text);
                    // Without the admin panel the Admin tab is taken out of the tab control.
                    Assert.False(Global.UserAccess.AdminPanel);
                    Assert.DoesNotContain(m_Program.Main.m_TabPageAdmin, m_Program.Main.m_tabControl.TabPages.Cast<TabPage>());
                }
            }
            finally
            {
                // Admin signs in again before the user row is deleted, so the window is never left
                // signed in as a user that no longer exists.
                m_Program.SignInAdmin();
                Write("DELETE FROM `Users` WHERE `Username`='" + m_strUser + "';");
            }
            // Signing admin back in puts the Admin tab back.
            Assert.Contains(m_Program.Main.m_TabPageAdmin, m_Program.Main.m_tabControl.TabPages.Cast<TabPage>());
        }

        [Fact]
        public void CloseMain_Cancelled_KeepsTheApplicationOpen()
        {
            // Cancel on "Main exit" stops the close. The shared window must stay visible and
            // undisposed for every later test.
            using (DialogAnswer l_answer = new DialogAnswer(x_form => x_form.DialogResult = DialogResult.Cancel))
            {
                m_Program.Main.Close();
                Assert.Equal(new[] { "Main exit" }, l_answer.Titles);
            }
            Assert.True(m_Program.Main.Visible);
            Assert.False(m_Program.Main.IsDisposed);
        }

        [Fact]
        public void Register_SignsUpANewUserWhoCanThenSignIn()
        {
            Write("DELETE FROM `Users` WHERE `Username`='" + m_strUser + "';");
            try
            {
                using (DialogAnswer l_answer = new DialogAnswer(x_form =>
                {
                    // The Register form is filled and submitted. The "New User" dialog that
                    // follows gets No.
                    if (x_form is Register)
                    {
                        x_form.Controls.Find("m_TBUsername", true)[0].Text = m_strUser;
                        x_form.Controls.Find("m_TBPassword", true)[0].Text = "pwd";
                        x_form.Controls.Find("m_TBPasswordConfirm", true)[0].Text = "pwd";
                        ((Button)x_form.Controls.Find("m_btnSignIn", true)[0]).PerformClick();
                    }
                    else
                        x_form.DialogResult = DialogResult.No;
                }))
                {
                    ClickAdmin("Add user");
                    Assert.Equal(new[] { "Register", "New User" }, l_answer.Titles);
                }
                // After sign-up the Admin tab's username box shows the new user.
                Assert.Equal(m_strUser, m_Program.Main.m_TBUsernameGBUser.Text);
                // TestLogIn checks the stored password directly: the right one must pass and any
                // other must fail.
                using (TestLogIn l_logIn = new TestLogIn(m_Program.DataBase, m_strUser, "pwd"))
                    Assert.True(l_logIn.CheckUserPassword());
                using (TestLogIn l_logIn = new TestLogIn(m_Program.DataBase, m_strUser, "other"))
                    Assert.False(l_logIn.CheckUserPassword());
            }
            finally
            {
                Write("DELETE FROM `Users` WHERE `Username`='" + m_strUser + "';");
                // Restores the box's default text and the PN tab, which later tests expect.
                m_Program.Main.m_TBUsernameGBUser.Text = "Username";
                m_Program.Main.SetTabFocus("m_tabPN");
            }
        }

        [Fact]
        public void RecordForm_AddThenUpdateAtTheClosePrompt_WritesTheRowAndItsLog()
        {
            // The Case row and its log entries are deleted first, so a leftover from a failed run
            // cannot duplicate the key or add extra log rows.
            const string l_strCase = "T_STARTUP_CASE1";
            Write("DELETE FROM `Case` WHERE `Case`='" + l_strCase + "';");
            // In MySQL LIKE the brackets are literal, so 'Case%[T_STARTUP_CASE1]' matches "Case
            // Add [T_STARTUP_CASE1]" and "Case Modify [T_STARTUP_CASE1]".
            Write("DELETE FROM `Log` WHERE `Action` LIKE 'Case%[" + l_strCase + "]';");
            m_Program.Main.m_TBTableGBTable.Text = "Case";
            try
            {
                // Every dialog gets Yes: "New" on the add, then "Form closing" and "Modify" on the
                // update.
                using (DialogAnswer l_answer = new DialogAnswer(x_form => x_form.DialogResult = DialogResult.Yes))
                {
                    // Add: the key and a comment, saved with the "Add" button
                    ClickAdmin("Add in table");
                    AddInDataBase l_form = m_Program.Main.FormAdd;
                    // Text box 0 holds the key field.
                    l_form.InsertFields.SetDataTextBox(l_strCase, 0);
                    l_form.SetValue("Case", "Comment", "first");
                    FindButton(l_form, "Add").PerformClick();
                    Assert.True(l_form.IsDisposed);

                    // Update: typing an existing key switches the form to UPDATE and fills it
                    ClickAdmin("Add in table");
                    l_form = m_Program.Main.FormAdd;
                    // An existing key switches the form to Update and loads the stored values, so
                    // Comment reads "first".
                    l_form.ChangeMode(l_strCase);
                    Assert.Equal(AddInDataBase.DBAccessMode.Update, l_form.CurrentDBAccessMode);
                    Assert.Equal("first", l_form.GetValue("Case", "Comment"));
                    Assert.Equal("Update", FindButton(l_form, "Update").Text);
                    // Changing the Comment box sets DataChanged, which makes Close ask whether to
                    // save.
                    l_form.InsertFields.SetDataTextBox("second", l_form.InsertFields.GetTextBox("Case", "Comment"));
                    Assert.True(l_form.DataChanged);
                    // Yes to "Form closing" then Yes to "Modify" writes "second" before the form
                    // goes.
                    l_form.Close();
                    Assert.Equal(new[] { "New", "Form closing", "Modify" }, l_answer.Titles);
                }
                Assert.Equal("second", m_Program.DataBase.SendRequest("SELECT `Comment` FROM `Case` WHERE `Case`='" + l_strCase + "';", ManageDataBase.Access.ForceRead).Rows[0][0]);
                DataTable l_log = Log("Log", "Case%[" + l_strCase + "]");
                Assert.Equal(new[] { "Case Add [" + l_strCase + "]", "Case Modify [" + l_strCase + "]" }, l_log.AsEnumerable().Select(x_row => x_row["Action"].ToString()));
                // The Modify entry holds the user, the new value under its label, and the old
                // value in OldComment1.
                Assert.Equal("admin", l_log.Rows[1]["User"]);
                Assert.Equal("Comment: second", l_log.Rows[1]["Comment1"]);
                Assert.Equal("first", l_log.Rows[1]["OldComment1"]);
            }
            finally
            {
                Write("DELETE FROM `Case` WHERE `Case`='" + l_strCase + "';");
                Write("DELETE FROM `Log` WHERE `Action` LIKE 'Case%[" + l_strCase + "]';");
                m_Program.Main.m_TBTableGBTable.Text = "Table";
                m_Program.Main.SetTabFocus("m_tabPN");
            }
        }

        [Fact]
        public void Start_WrongPasswordThenCancel_AsksAgainThenClosesTheProgram()
        {
            // Constructing a new MainForm replaces this static hook, so it is saved here to be put
            // back.
            Action l_actionOnUserAccessReset = Global.ActionOnUserAccessReset;
            int l_iLogIn = 0;
            string l_strInfo = null;
            try
            {
                using (DialogAnswer l_answer = new DialogAnswer(x_form =>
                {
                    // Every modal form here is a LogIn. The first gets a wrong password and Sign
                    // in; the second has its info label read and is cancelled.
                    l_iLogIn++;
                    x_form.Controls.Find("m_TBUsername", true)[0].Text = "admin";
                    x_form.Controls.Find("m_TBPassword", true)[0].Text = "wrong";
                    if (l_iLogIn == 2)
                        l_strInfo = x_form.Controls.Find("m_lbInfo", true)[0].Text;
                    ((Button)x_form.Controls.Find(l_iLogIn == 1 ? "m_btnSignIn" : "m_btnCancel", true)[0]).PerformClick();
                }))
                {
                    // A second MainForm runs the start-up sign-in during Show. Cancelling the
                    // second LogIn leaves this window disposed, as asserted.
                    MainForm l_main = new MainForm();
                    l_main.Show();
                    Application.DoEvents();
                    Assert.Equal(new[] { "LogIn", "LogIn" }, l_answer.Titles);
                    Assert.Equal("Wrong user name or password", l_strInfo);
                    Assert.True(l_main.IsDisposed);
                }
            }
            finally
            {
                // The second main window took the program's static hooks: give them back
                Global.ActionOnUserAccessReset = l_actionOnUserAccessReset;
                // The second window also set these static database hooks, so they are pointed at
                // the fixture's database again.
                ManageLog.InitDataBase(m_Program.DataBase);
                ManageWorkflow.Init(m_Program.DataBase);
                m_Program.SignInAdmin();
            }
        }

        /// <summary>
        /// Filter syntax as the cases show: * is a wildcard, | is or, &amp; is and, and ! or
        /// &lt;&gt; excludes a value. !( ) negates a group, VOID selects rows whose field is NULL,
        /// and !VOID keeps rows that have a value.
        /// </summary>
        [Theory]
        [InlineData("Part Number", "T_STARTUP_F_A*", "T_STARTUP_F_A1 T_STARTUP_F_A2")]
        [InlineData("Part Number", "T_STARTUP_F_A1|T_STARTUP_F_B1", "T_STARTUP_F_A1 T_STARTUP_F_B1")]
        [InlineData("Part Number", "T_STARTUP_F_*&!T_STARTUP_F_A2", "T_STARTUP_F_A1 T_STARTUP_F_B1")]
        [InlineData("Part Number", "T_STARTUP_F_*&<>T_STARTUP_F_A1", "T_STARTUP_F_A2 T_STARTUP_F_B1")]
        [InlineData("Part Number", "!(T_STARTUP_F_A*)", "T_STARTUP_F_B1")]
        [InlineData("Short Description", "VOID", "T_STARTUP_F_B1")]
        [InlineData("Short Description", "!VOID&*j1*", "T_STARTUP_F_A1 T_STARTUP_F_A2")]
        public void FilterBox_Syntax_SelectsTheRows(string x_strField, string x_strFilter, string x_strExpected)
        {
            // A1 and A2 have descriptions containing "j1" and B1 has none. For example,
            // "T_STARTUP_F_*&!T_STARTUP_F_A2" keeps A1 and B1.
            Write("INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `WorkflowStatus`) VALUES ('T_STARTUP_F_A1', 'j1 one', 1), ('T_STARTUP_F_A2', 'j1 two', 1), ('T_STARTUP_F_B1', NULL, 1);");
            try
            {
                // Puts the filter in the field's filter box of the PN tab and applies it to the
                // list.
                m_Program.Main.MTabPN.SetFilterValue("PartNumber", x_strField, x_strFilter);
                Assert.Equal(x_strExpected.Split(' '), FirstColumn(m_Program.Main.MTabPN.GetList(), "T_STARTUP_F_"));
            }
            finally
            {
                // "Clear All Filters" brings FilterCondition back to "1", the condition that keeps
                // every row, as checked after cleanup.
                FindButton(m_Program.Main.m_tabControl.TabPages["m_tabPN"], "Clear All Filters").PerformClick();
                // Underscores are escaped because _ matches any single character in LIKE. The C#
                // "\\" becomes a single backslash in the SQL.
                Write("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_STARTUP\\_F\\_%';");
            }
            Assert.Equal("1", m_Program.Main.MTabPN.FilterCondition);
        }

        [Fact]
        public void Refresh_AfterAnAddThenADelete_SelectsTheNewRowThenTheRowAbove()
        {
            TabPage l_tab = m_Program.Main.m_tabControl.TabPages["m_tabPN"];
            // R1 and R3 exist first and R3 is selected. R2 is then inserted between them to see
            // what Refresh selects.
            Write("INSERT INTO `PartNumber` (`Part Number`, `WorkflowStatus`) VALUES ('T_STARTUP_R1', 1), ('T_STARTUP_R3', 1);");
            try
            {
                m_Program.Main.SetTabFocus("m_tabPN");
                m_Program.Main.MTabPN.SetFilterValue("PartNumber", "Part Number", "T_STARTUP_R*");
                m_Program.Main.MTabPN.GoToRow("Part Number", "T_STARTUP_R3");

                Write("INSERT INTO `PartNumber` (`Part Number`, `WorkflowStatus`) VALUES ('T_STARTUP_R2', 1);");
                // After an add, Refresh selects the new row R2.
                FindButton(l_tab, "Refresh").PerformClick();
                Assert.Equal("T_STARTUP_R2", m_Program.Main.MTabPN.GetSelectedValue("Part Number"));

                Write("DELETE FROM `PartNumber` WHERE `Part Number`='T_STARTUP_R2';");
                // After R2 is deleted, Refresh selects the row above it, R1.
                FindButton(l_tab, "Refresh").PerformClick();
                Assert.Equal("T_STARTUP_R1", m_Program.Main.MTabPN.GetSelectedValue("Part Number"));

                // With nothing changed, Refresh keeps the last row R3 selected.
                FindButton(l_tab, "Last").PerformClick();
                Assert.Equal("T_STARTUP_R3", m_Program.Main.MTabPN.GetSelectedValue("Part Number"));
                FindButton(l_tab, "Refresh").PerformClick();
                Assert.Equal("T_STARTUP_R3", m_Program.Main.MTabPN.GetSelectedValue("Part Number"));
            }
            finally
            {
                FindButton(l_tab, "Clear All Filters").PerformClick();
                // Same escaping as above, so only R1 to R3 are removed.
                Write("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_STARTUP\\_R%';");
            }
        }

        [Fact]
        public void DocumentationButtons_HandTheConfiguredFilesToTheShell()
        {
            TabPage l_tab = m_Program.Main.m_tabControl.TabPages["m_tabPN"];
            m_Program.Main.SetTabFocus("m_tabPN");
            long l_lStart = Length(m_strStubLog);
            // No dialog should open: any that did would be closed and recorded, failing the Titles
            // assert.
            using (DialogAnswer l_answer = new DialogAnswer(x_form => x_form.Close()))
            {
                foreach (string l_strButton in new[] { "User Guides", "Versions...", "Bug Report..." })
                    FindButton(l_tab, l_strButton).PerformClick();
                Assert.Empty(l_answer.Titles);
            }
            string l_strLog = "";
            // Split on the folder text gives one more piece than there are matches. Four pieces
            // means three xdg-open calls, one per button. The loop keeps reading until all three
            // have arrived.
            for (int i = 0; i < 50 && l_strLog.Split(new[] { "xdg-open [/tmp/zenrero/]" }, StringSplitOptions.None).Length < 4; i++)
                l_strLog = StubLogSince(l_lStart, "xdg-open [/tmp/zenrero/]");
            Assert.Equal(4, l_strLog.Split(new[] { "xdg-open [/tmp/zenrero/]" }, StringSplitOptions.None).Length);
        }

        [Fact]
        public void AuditLog_EveryWriteOfTheProgram_IsLoggedAndShownByTheLogButton()
        {
            const string l_strCase = "T_STARTUP_CASE2";
            Write("DELETE FROM `Log` WHERE `Action` LIKE 'Case%[" + l_strCase + "]';");
            TabPage l_tab = m_Program.Main.m_tabControl.TabPages["m_tabCase"];
            string l_strStockID;
            try
            {
                // Insert and update (key first, as the record form sends it) sent by the program,
                // a stock row logged apart
                m_Program.DataBase.SendRequest(MySQLRequestCreator.InsertInTable("Case", new[] { "Case=" + l_strCase, "Pin Number=NULL", "Comment=old", "Jedec Name=NULL", "Allegro_PCB_Footprint=NULL" }), ManageDataBase.Access.Write);
                // The Modify log keeps only the changed fields with their old values: Comment from
                // "old" to "new", and Jedec Name from empty to SO8.
                m_Program.DataBase.SendRequest(MySQLRequestCreator.UpdateTable("Case", new[] { "Case=" + l_strCase, "Comment=new", "Jedec Name=SO8" }, MySQLRequestCreator.CreateCondition("Case", "Case", l_strCase)), ManageDataBase.Access.Write);
                // SendInsertRequest returns the new row's ID, which the stock log action names in
                // brackets.
                l_strStockID = m_Program.DataBase.SendInsertRequest(MySQLRequestCreator.InsertInTable("Stock", new[] { "Part Number=" + l_strCase, "Stock=5", "Cabinet/Shelf=PT" }), ManageDataBase.Access.Write).ToString();

                DataTable l_log = Log("Log", "Case%[" + l_strCase + "]");
                Assert.Equal(new[] { "Case Add [" + l_strCase + "]", "Case Modify [" + l_strCase + "]" }, l_log.AsEnumerable().Select(x_row => x_row["Action"].ToString()));
                Assert.Equal(new object[] { "PCB Footprint: ", "Comment: old", "Jedec: ", "Pin Number: " },
                    new[] { "Comment1", "Comment2", "Comment3", "Comment4" }.Select(x_col => l_log.Rows[0][x_col]));
                Assert.Equal(new object[] { "Comment: new", "old", "Jedec Name: SO8", "" },
                    new[] { "Comment1", "OldComment1", "Comment2", "OldComment2" }.Select(x_col => l_log.Rows[1][x_col]));
                // Stock inserts are written to LogStock, not to Log, as the next assert confirms.
                DataTable l_logStock = Log("LogStock", "Stock Location Add [" + l_strStockID + "]");
                Assert.Equal(new object[] { "PN: " + l_strCase, "Stock Location: 5", "Cabinet: PT" },
                    new[] { "Comment1", "Comment2", "Comment3" }.Select(x_col => l_logStock.Rows[0][x_col]));
                Assert.Empty(Log("Log", "Stock%[" + l_strStockID + "]").Rows);

                // The "Case" log button of the Case tab opens the item's history
                m_Program.Main.SetTabFocus("m_tabCase");
                m_Program.Main.MTabCase.SetFilterValue("Case", "Case", l_strCase);
                FindButton(l_tab, "Case").PerformClick();
                TableViewer l_viewer = Application.OpenForms.OfType<TableViewer>().Last();
                SqlList l_list = AllControls(l_viewer).OfType<SqlList>().Single();
                // Column 3 of the history viewer holds the Action text.
                Assert.Equal(new[] { "Case Add [" + l_strCase + "]", "Case Modify [" + l_strCase + "]" },
                    Enumerable.Range(0, l_list.TotalRow).Select(i => l_list.GetData(3, i)).OrderBy(x_str => x_str));
                // The list is drawn as wide as its visible columns, within the window
                DataGridView l_grid = AllControls(l_list).OfType<DataGridView>().Single();
                int l_iColumns = l_grid.Columns.Cast<DataGridViewColumn>().Where(x_col => x_col.Visible).Sum(x_col => x_col.Width);
                // The list must be at least as wide as its visible columns plus the row headers,
                // and no wider than the window's client area.
                Assert.InRange(l_list.Width, l_iColumns + l_grid.RowHeadersWidth, l_viewer.ClientSize.Width);
                l_viewer.Close();

                // Delete from the table viewer of the Admin tab
                m_Program.Main.m_TBTableGBTable.Text = "Case";
                using (DialogAnswer l_answer = new DialogAnswer(x_form => x_form.DialogResult = DialogResult.Yes))
                {
                    ClickAdmin("Table View");
                    // Filtering on the key selects the row, so PrimaryKeySelected returns it.
                    m_Program.Main.FormTableViewer.Filter.SetValue("Case", "Case", l_strCase);
                    Assert.Equal(l_strCase, m_Program.Main.FormTableViewer.PrimaryKeySelected);
                    // DeleteRow asks "Delete row". Yes deletes the row and leaves no key selected.
                    m_Program.Main.FormTableViewer.DeleteRow();
                    Assert.Equal(new[] { "Delete row" }, l_answer.Titles);
                    Assert.Equal("", m_Program.Main.FormTableViewer.PrimaryKeySelected);
                    m_Program.Main.FormTableViewer.Close();
                }
                // The Delete entry records every field as it was just before deletion.
                l_log = Log("Log", "Case Delete [" + l_strCase + "]");
                Assert.Equal(new object[] { "PCB Footprint: ", "Comment: new", "Jedec: SO8", "Pin Number: " },
                    new[] { "Comment1", "Comment2", "Comment3", "Comment4" }.Select(x_col => l_log.Rows[0][x_col]));
            }
            finally
            {
                FindButton(l_tab, "Clear All Filters").PerformClick();
                m_Program.Main.SetTabFocus("m_tabPN");
                m_Program.Main.m_TBTableGBTable.Text = "Table";
                Write("DELETE FROM `Case` WHERE `Case`='" + l_strCase + "';");
                Write("DELETE FROM `Stock` WHERE `Part Number`='" + l_strCase + "';");
                Write("DELETE FROM `Log` WHERE `Action` LIKE 'Case%[" + l_strCase + "]';");
                // LogStock rows are found by their PN text, since the stock ID is only known if
                // the insert succeeded.
                Write("DELETE FROM `LogStock` WHERE `Comment1`='PN: " + l_strCase + "';");
            }
        }
    }
}
