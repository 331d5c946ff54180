using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// The program started as Program.Main starts it (new MainForm), signed in through its login
    /// dialog as the seeded admin; shared by the tests of the "Program" collection
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        public MainForm Main { get; }

        public ManageDataBase DataBase => Main.DVPELEC;

        /// <summary>
        /// Titles of the other dialogs that the start opened (and that were closed)
        /// </summary>
        public System.Collections.Generic.List<string> StartDialogs { get; private set; }

        public ProgramFixture()
        {
            // Parameters.JSON is read from the working directory, as when the program is started
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // EPDB_ini.json and StockIni.json are read beside the executable, here the test host
            string l_strExeFolder = Path.GetDirectoryName(Application.ExecutablePath);
            foreach (string l_strFile in new[] { "EPDB_ini.json", "StockIni.json" })
                if (!File.Exists(Path.Combine(l_strExeFolder, "ZenreRo.exe")))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, l_strFile), Path.Combine(l_strExeFolder, l_strFile), true);
            using (LogInAnswer l_answer = new LogInAnswer("admin", "admin"))
            {
                Main = new MainForm();
                StartDialogs = l_answer.Titles;
            }
            Main.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Signs the admin in again (other tests change the current user's rights)
        /// </summary>
        public void SignInAdmin()
        {
            TestDataBase.LogInAs(DataBase, "admin");
        }

        public void Dispose()
        {
            // The main window stays open until the test process ends: the program's static state
            // (Global's user-access event) keeps calling it when later tests sign in.
        }
    }

    /// <summary>
    /// Answers the program's login dialog with a user name and a password while it lives; closes
    /// any other modal dialog and keeps its title
    /// </summary>
    public class LogInAnswer : IDisposable
    {
        private readonly Timer m_Timer = new Timer() { Interval = 100 };

        public System.Collections.Generic.List<string> Titles { get; } = new System.Collections.Generic.List<string>();

        public LogInAnswer(string x_strUser, string x_strPassword)
        {
            m_Timer.Tick += delegate
            {
                Form l_logIn = Application.OpenForms.Cast<Form>().FirstOrDefault(x_form => x_form is LogIn && x_form.Visible);
                if (l_logIn != null)
                {
                    l_logIn.Controls.Find("m_TBUsername", true)[0].Text = x_strUser;
                    l_logIn.Controls.Find("m_TBPassword", true)[0].Text = x_strPassword;
                    ((Button)l_logIn.Controls.Find("m_btnSignIn", true)[0]).PerformClick();
                }
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal && !(x_form is LogIn)).ToList())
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

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
