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
        private const string c_strPN = "T_WF_PN1";
        private const string c_strCase = "T_WF_CASE1";
        private const string c_strUser = "T_WF_USER";
        private const string c_strLib = "T_WF_LIB2";
        private readonly ProgramFixture m_Program;
        private readonly string m_strMPN;
        private readonly string m_strMailLog = Path.Combine(Path.GetTempPath(), "zenrero-wf-mails.log");
        private readonly string m_strOldLog = Environment.GetEnvironmentVariable("ZENRERO_STUB_LOG");

        public WorkflowTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            Cleanup();
            Write("INSERT INTO `Users` (`Username`, `MailAddress`, `Select`, `Update`, `Insert`, `Delete`, `Librarian`) VALUES "
                + $"('{c_strUser}', 't_wf_user@localhost', 1, 1, 1, 1, 0), ('{c_strLib}', 't_wf_lib2@localhost', 1, 1, 1, 1, 1);");
            Write("UPDATE `DBProperties` SET `LastLibrarian`='t_wf_lib2@localhost' WHERE `ID`=0;");
            Write($"INSERT INTO `MfrName` (`Manufacturer Name`) VALUES ('T_WF_MFR');");
            Write($"INSERT INTO `Case` (`Case`, `WorkflowStatus`, `WorkflowUser`) VALUES ('{c_strCase}', 1, '{c_strUser}');");
            Write("INSERT INTO `MfrPartNumber` (`Mfr Item No`, `Manufacturer Name`, `PDF`, `Purchasing & Quality Status`, `WorkflowStatus`, `WorkflowUser`) "
                + $"SELECT 'T_WF_MPN1', `ID`, 'ds.pdf', 1, 1, '{c_strUser}' FROM `MfrName` WHERE `Manufacturer Name`='T_WF_MFR';");
            m_strMPN = Read("SELECT `ID` FROM `MfrPartNumber` WHERE `Mfr Item No`='T_WF_MPN1';");
            Write($"INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `Case`, `WorkflowStatus`, `WorkflowUser`) VALUES ('{c_strPN}', 'wf test', '{c_strCase}', 1, '{c_strUser}');");
            Write($"INSERT INTO `PartNumberAssembly` (`Part Number`, `Mfr Part Number ID`, `WorkflowStatus`) VALUES ('{c_strPN}', {m_strMPN}, 1);");
            File.Delete(m_strMailLog);
            Environment.SetEnvironmentVariable("ZENRERO_STUB_LOG", m_strMailLog);
        }

        public void Dispose()
        {
            foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form is WorkflowValidate || x_form is WorkflowNotify || x_form is TableViewer).ToList())
                l_form.Close();
            Environment.SetEnvironmentVariable("ZENRERO_STUB_LOG", m_strOldLog);
            m_Program.SignInAdmin();
            Cleanup();
        }

        private void Cleanup()
        {
            Write("DELETE FROM `LogWorkflow` WHERE `Reference` LIKE '%T_WF_%' OR `Reference` IN (SELECT `ID` FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T_WF_%') AND `Type`='MPN';");
            Write("DELETE FROM `PartNumberAssembly` WHERE `Part Number` LIKE 'T_WF_%';");
            Write("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T_WF_%';");
            Write("DELETE FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T_WF_%';");
            Write("DELETE FROM `MfrName` WHERE `Manufacturer Name` LIKE 'T_WF_%';");
            Write("DELETE FROM `Case` WHERE `Case` LIKE 'T_WF_%';");
            Write("DELETE FROM `Users` WHERE `Username` LIKE 'T_WF_%';");
            Write("UPDATE `DBProperties` SET `LastLibrarian`='' WHERE `ID`=0;");
        }

        private void Write(string x_strRequest)
        {
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        private string Read(string x_strRequest)
        {
            DataTable l_table = m_Program.DataBase.SendRequest(x_strRequest, ManageDataBase.Access.ForceRead);
            return l_table.Rows.Count > 0 ? l_table.Rows[0][0].ToString() : null;
        }

        private List<string[]> LogRows()
        {
            return m_Program.DataBase.SendRequest("SELECT `Type`, `Reference`, `User`, `PreviousStatus`, `NextStatus`, `Recipient`, `Comment`, `PersonalComment` FROM `LogWorkflow` "
                + $"WHERE `Reference` IN ('{c_strPN}', '{c_strCase}', '{m_strMPN}') ORDER BY `N°`;", ManageDataBase.Access.ForceRead)
                .AsEnumerable().Select(x_row => x_row.ItemArray.Select(x_o => x_o.ToString()).ToArray()).ToList();
        }

        private string Status(string x_strTable, string x_strKey, string x_strValue)
        {
            return Read($"SELECT `WorkflowStatus` FROM `{x_strTable}` WHERE `{x_strKey}`='{x_strValue}';");
        }

        private string Mails()
        {
            return File.Exists(m_strMailLog) ? File.ReadAllText(m_strMailLog) : "";
        }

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
        private WorkflowValidate Open(string x_strUser, bool x_bLibrarian)
        {
            TestDataBase.LogInAs(m_Program.DataBase, x_strUser);
            TabPage l_page = m_Program.Main.Controls.Find("m_tabControl", true).Cast<TabControl>().Single().TabPages[0];
            if (!x_bLibrarian)
            {
                m_Program.Main.MTabPN.RefreshList();
                m_Program.Main.MTabPN.GetList().GoToRowWithValue("Part Number", c_strPN);
            }
            Find<Button>(l_page, x_btn => x_btn.Text == (x_bLibrarian ? "Workflow LIB" : "Workflow...")).PerformClick();
            Application.DoEvents();
            return Application.OpenForms.OfType<WorkflowValidate>().Last();
        }

        /// <summary>
        /// Selects the row of x_strValue in the list (after choosing the type radio) and clicks a
        /// button of the window, answering its dialogs
        /// </summary>
        private WorkflowAnswer Click(WorkflowValidate x_form, string x_strRadio, string x_strKey, string x_strValue, string x_strButton, string x_strComment = null, int x_iListIndex = 0)
        {
            ((RadioButton)x_form.Controls.Find(x_strRadio, true)[0]).Checked = true;
            x_form.m_SqlListPart.GoToRowWithValue(x_strKey, x_strValue);
            Assert.Equal(x_strValue, x_form.m_SqlListPart.GetData(x_strKey));
            Button l_button = (Button)x_form.Controls.Find(x_strButton, true)[0];
            Assert.True(l_button.Visible, x_strButton + " not shown");
            WorkflowAnswer l_answer = new WorkflowAnswer(x_strComment, x_iListIndex);
            using (l_answer)
                l_button.PerformClick();
            return l_answer;
        }

        [Fact]
        public void RequestVerificationCascadesAndMailsNextLibrarian()
        {
            WorkflowValidate l_form = Open(c_strUser, false);
            WorkflowAnswer l_answer = Click(l_form, "m_rbPN", "Part Number", c_strPN, "m_btToBeVerified");

            Assert.Equal("6", Status("PartNumber", "Part Number", c_strPN));
            Assert.Equal("6", Status("MfrPartNumber", "ID", m_strMPN));
            Assert.Equal("6", Status("Case", "Case", c_strCase));
            List<string[]> l_log = LogRows();
            Assert.Equal(new[] { "MPN", "Case", "PN" }, l_log.Select(x_row => x_row[0]));
            Assert.All(l_log, x_row => Assert.Equal("admin", x_row[5]));
            Assert.Contains("DVPELEC LIB REQ to [admin] from [T_WF_USER]", Uri.UnescapeDataString(Mails()));
            Assert.Equal("admin@localhost", Read("SELECT `LastLibrarian` FROM `DBProperties` WHERE `ID`=0;"));
        }
    }

    /// <summary>
    /// Answers the dialogs of a workflow job as its user would: OK/Yes on message boxes, the
    /// comment in an input box, the element x_iListIndex in a list; keeps their texts
    /// </summary>
    public class WorkflowAnswer : IDisposable
    {
        private static readonly System.Reflection.FieldInfo m_MessageText = typeof(MessageBox).GetNestedType("MessageBoxForm", System.Reflection.BindingFlags.NonPublic)
            .GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        private readonly Timer m_Timer = new Timer() { Interval = 100 };

        public List<string> Texts { get; } = new List<string>();

        public WorkflowAnswer(string x_strComment, int x_iListIndex)
        {
            m_Timer.Tick += delegate
            {
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal && x_form.Visible).ToList())
                {
                    Control[] l_input = l_form.Controls.Find("m_tbInput", true);
                    Control[] l_list = l_form.Controls.Find("m_lbList", true);
                    if (l_input.Length > 0)
                        l_input[0].Text = x_strComment ?? "";
                    if (l_list.Length > 0)
                        ((ListBox)l_list[0]).SelectedIndex = x_iListIndex;
                    Texts.Add(m_MessageText.DeclaringType.IsInstanceOfType(l_form) ? (string)m_MessageText.GetValue(l_form) : l_form.Text + ": " + string.Join("|", l_form.Controls.Cast<Control>().Select(x_c => x_c.Text)));
                    Button l_ok = l_form.Controls.OfType<Button>().FirstOrDefault(x_btn => x_btn.Enabled && (x_btn.Text.Replace("&", "") == "OK" || x_btn.Text.Replace("&", "") == "Yes"));
                    if (l_ok != null) l_ok.PerformClick();
                    else l_form.Close();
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
