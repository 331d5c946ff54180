using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tools;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Database of the tests (epdb on 127.0.0.1) and the program's login, driven without its dialog
    /// </summary>
    public static class TestDataBase
    {
        /// <summary>
        /// Gateway on the test database, as MainForm builds it from Parameters.JSON
        /// </summary>
        public static ManageDataBase Create()
        {
            return new ManageDataBase(new LogInInformation()
            {
                Server = "127.0.0.1",
                Port = 3306,
                Database = "epdb",
                UserID = "epdb",
                Password = "epdb",
                CharacterSet = "utf8mb4"
            });
        }

        /// <summary>
        /// Log in as the program does after its dialog: the name typed becomes LogIn.LastUserName
        /// when the dialog closes, then Global.InitGlobalObject reads the user's rights
        /// </summary>
        public static void LogInAs(ManageDataBase x_db, string x_strUser)
        {
            using (TestLogIn l_logIn = new TestLogIn(x_db, x_strUser, ""))
                l_logIn.CloseDialog();
            Global.InitGlobalObject(x_db);
        }

        /// <summary>
        /// Send a request that no right or log may stop (setting up and cleaning test rows)
        /// </summary>
        public static void ForceWrite(ManageDataBase x_db, string x_strRequest)
        {
            x_db.SendRequest(x_strRequest, ManageDataBase.Access.ForceWrite);
        }
    }

    /// <summary>
    /// The login form with its boxes filled by the test instead of the user
    /// </summary>
    public class TestLogIn : LogIn
    {
        public TestLogIn(ManageDataBase x_db, string x_strUser, string x_strPassword) : base(x_db)
        {
            m_TBUsername.Text = x_strUser;
            m_TBPassword.Text = x_strPassword;
        }

        /// <summary>
        /// What closing the dialog does (keeps the user name for LogIn.LastUserName)
        /// </summary>
        public void CloseDialog()
        {
            OnFormClosed(new FormClosedEventArgs(CloseReason.UserClosing));
        }
    }

    /// <summary>
    /// Closes every modal dialog opened while it lives and keeps their titles
    /// </summary>
    public class DialogCloser : System.IDisposable
    {
        private readonly Timer m_Timer = new Timer() { Interval = 100 };

        public List<string> Titles { get; } = new List<string>();

        public DialogCloser()
        {
            m_Timer.Tick += delegate
            {
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal).ToList())
                {
                    Titles.Add(l_form.Text);
                    l_form.Close();
                }
            };
            m_Timer.Start();
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
