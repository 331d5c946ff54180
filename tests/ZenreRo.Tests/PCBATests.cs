using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// PCBA tab, BOM window (PCBADetails) and BOM reference form, driven through the buttons of the
    /// program's main window, on the TJFIVE*/T_J5_ rows of the test database
    /// </summary>
    [Collection("Program")]
    public class PCBATests : IDisposable
    {
        private const string m_strPCB = "TJFIVE901_01_01A";
        private readonly ProgramFixture m_Program;
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "T_J5_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Two part numbers (Approved, New) and the PCBA of the admin, shown alone in the PCBA tab
        /// </summary>
        public PCBATests(ProgramFixture x_program)
        {
            m_Program = x_program;
            m_Program.SignInAdmin();
            Cleanup();
            Directory.CreateDirectory(m_strFolder);
            Write("INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `Value`, `PCB_Footprint`, `WorkflowStatus`) VALUES "
                + "('T_J5_R10K', 'Resistor 10k', '10k', 'R0603', 3), ('T_J5_C100N', 'Capacitor 100nF', '100nF', 'C0603', 1);");
            Write("INSERT INTO `PCBAssembly` (`PCB`, `Revision`, `Designer`, `Path`) VALUES ('" + m_strPCB + "', '01A', 'admin', '" + m_strFolder + "/');");
            m_Program.Main.MTabPCBA.SetFilterValue("PCBAssembly", "PCB", "TJFIVE*");
            m_Program.Main.MTabPCBA.RefreshList();
        }

        public void Dispose()
        {
            foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form is AddInDataBase || x_form is PCBADetails).ToList())
            {
                if (l_form is AddInDataBase)
                    ((AddInDataBase)l_form).DataChanged = false;
                l_form.Close();
            }
            Cleanup();
            m_Program.Main.MTabPCBA.SetFilterValue("PCBAssembly", "PCB", "");
            m_Program.Main.MTabPCBA.RefreshList();
            Directory.Delete(m_strFolder, true);
        }

        private void Cleanup()
        {
            Write("DELETE FROM `BOM` WHERE `PCB` LIKE 'TJFIVE%';");
            Write("DELETE FROM `PCBAssembly` WHERE `PCB` LIKE 'TJFIVE%';");
            Write("DELETE FROM `Projects` WHERE `Project` LIKE 'T\\_J5\\_%';");
            Write("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_J5\\_%';");
            Write("DELETE FROM `Log` WHERE `Action` = 'Delete all BOM references' AND `Description` LIKE '%TJFIVE%';");
        }

        private void Write(string x_strRequest)
        {
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        private DataTable Read(string x_strRequest)
        {
            return m_Program.DataBase.SendRequest(x_strRequest, ManageDataBase.Access.ForceRead);
        }

        /// <summary>
        /// Clicks the button of the PCBA tab that has this text, with the PCBA x_strPCB selected
        /// </summary>
        private void ClickTab(string x_strButton, string x_strPCB = m_strPCB)
        {
            m_Program.Main.MTabPCBA.RefreshList();
            m_Program.Main.MTabPCBA.GoToRow("PCB", x_strPCB);
            Assert.Equal(x_strPCB, m_Program.Main.MTabPCBA.GetSelectedValue("PCB"));
            m_Program.Main.MTabPCBA.ButtonCreated.Single(x_btn => x_btn.Text == x_strButton).PerformClick();
        }

        /// <summary>
        /// Clicks the button of a window that has this text
        /// </summary>
        private static void Click(Control x_window, string x_strButton)
        {
            Controls(x_window).OfType<Button>().First(x_btn => x_btn.Text == x_strButton).PerformClick();
        }

        private static IEnumerable<Control> Controls(Control x_parent)
        {
            foreach (Control l_control in x_parent.Controls)
            {
                yield return l_control;
                foreach (Control l_child in Controls(l_control))
                    yield return l_child;
            }
        }

        private static T Opened<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().Last();
        }

        [Fact]
        public void AddPCBA_WithRevisionAndProject()
        {
            ClickTab("Add PCBA");
            AddInDataBase l_form = Opened<AddInDataBase>();
            l_form.SetValue("PCBAssembly", "PCB", m_strPCB);
            using (new JobDialogs("Next PCBA rev.|OK"))
                Click(l_form, "Set revisions ...");
            Assert.Equal("TJFIVE901_01_02A", l_form.GetValue("PCBAssembly", "PCB"));
            Assert.Equal(@"V:\EnCours\TJFIVE901_01\C60_02A\", l_form.GetValue("PCBAssembly", "Path"));
            using (new JobDialogs("=T_J5_Project"))
                Click(l_form, "Add project...");
            using (JobDialogs l_dialogs = new JobDialogs())
            {
                Click(l_form, "Add");
                Assert.Contains("PCBAssembly TJFIVE901_01_02A has been added successfully", l_dialogs.Messages);
            }
            Assert.Equal("02A T_J5_Project admin", string.Join(" ", Read("SELECT `Revision`, `Project`, `Designer` FROM `PCBAssembly` WHERE `PCB`='TJFIVE901_01_02A';").Rows[0].ItemArray));
            Assert.Equal(1, Read("SELECT * FROM `Projects` WHERE `Project`='T_J5_Project';").Rows.Count);
        }
    }

    /// <summary>
    /// Answers the modal dialogs of a job in turn, as its user would: each answer is the text of
    /// the buttons to click ("Yes", "Next PCBA rev.|OK"), "=text" typed in an input dialog, or a
    /// file name for a file dialog; a dialog without answer is closed. The texts of the messages
    /// are kept.
    /// </summary>
    public class JobDialogs : IDisposable
    {
        private static readonly FieldInfo m_DialogOwner = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic).GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo m_MessageText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        private readonly Timer m_Timer = new Timer() { Interval = 100 };
        private readonly HashSet<Form> m_Answered = new HashSet<Form>();
        private readonly Queue<string> m_Answers;

        public List<string> Messages { get; } = new List<string>();

        public JobDialogs(params string[] x_strAnswers)
        {
            m_Answers = new Queue<string>(x_strAnswers);
            m_Timer.Tick += delegate
            {
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal && x_form.Visible && m_Answered.Add(x_form)).ToList())
                    Answer(l_form, m_Answers.Count > 0 ? m_Answers.Dequeue() : null);
            };
            m_Timer.Start();
        }

        private void Answer(Form x_form, string x_strAnswer)
        {
            FileDialog l_dialog = m_DialogOwner.DeclaringType.IsInstanceOfType(x_form) ? m_DialogOwner.GetValue(x_form) as FileDialog : null;
            Control l_text = x_form.Controls.Find("m_lbText", true).FirstOrDefault();
            Messages.Add(m_MessageText.DeclaringType.IsInstanceOfType(x_form) ? (string)m_MessageText.GetValue(x_form) : l_text != null ? l_text.Text : x_form.Text);
            if (x_strAnswer == null)
                x_form.Close();
            else if (l_dialog != null)
            {
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(l_dialog)).Text = x_strAnswer;
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(l_dialog)).PerformClick();
            }
            else if (x_strAnswer.StartsWith("="))
            {
                x_form.Controls.Find("m_tbInput", true)[0].Text = x_strAnswer.Substring(1);
                ((Button)x_form.Controls.Find("m_btnOK", true)[0]).PerformClick();
            }
            else
            {
                foreach (string l_strButton in x_strAnswer.Split('|'))
                    Find(x_form).OfType<Button>().First(x_btn => x_btn.Text.Replace("&", "") == l_strButton).PerformClick();
            }
        }

        private static IEnumerable<Control> Find(Control x_parent)
        {
            foreach (Control l_control in x_parent.Controls)
            {
                yield return l_control;
                foreach (Control l_child in Find(l_control))
                    yield return l_child;
            }
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
