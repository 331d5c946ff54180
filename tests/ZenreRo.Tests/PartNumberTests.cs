using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Part numbers from the program's start: PN tab, PN details, mates and PN in PCBAs. Each test
    /// writes its own T_PN_ rows and removes them.
    /// </summary>
    [Collection("Program")]
    public class PartNumberTests : IDisposable
    {
        private readonly ProgramFixture m_Program;

        public PartNumberTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            m_Program.SignInAdmin();
            Cleanup();
        }

        public void Dispose()
        {
            using (new PNDialogAnswer(DialogResult.No, DialogResult.Cancel, DialogResult.OK))
            {
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => !(x_form is MainForm)).ToList())
                    l_form.Close();
                Application.DoEvents();
            }
            m_Program.SignInAdmin();
            m_Program.Main.MTabPN.SetFilterValue("PartNumber", "Part Number", "");
            m_Program.Main.MTabPN.RefreshList();
            Cleanup();
        }

        private void Sql(string x_strRequest)
        {
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        private string Value(string x_strRequest)
        {
            DataTable l_dt = m_Program.DataBase.SendRequest(x_strRequest, ManageDataBase.Access.ForceRead);
            return l_dt.Rows.Count == 0 ? null : l_dt.Rows[0][0].ToString();
        }

        private void Cleanup()
        {
            Sql("DELETE FROM `BOM` WHERE `PCB` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `PCBAssembly` WHERE `PCB` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `MatesWith` WHERE `PartNumber1` LIKE 'T\\_PN\\_%' OR `PartNumber2` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `PartNumberAssembly` WHERE `Part Number` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `MfrPartNumber` WHERE `Mfr Item No` LIKE 'T\\_PN\\_%' OR `Mfr Item No` LIKE 'Copied T\\_PN\\_%';");
            Sql("DELETE FROM `Stock` WHERE `Part Number` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `PartType` WHERE `Part Type` LIKE 'T\\_PN\\_%';");
            Sql("DELETE FROM `LogWorkflow` WHERE `Reference` LIKE 'T\\_PN\\_%' OR `Reference` LIKE 'DEL\\_T\\_PN\\_%';");
        }

        /// <summary>
        /// A part number of type T_PN_TYPE in a workflow status (1 New, 3 Approved, ...)
        /// </summary>
        private void InsertPN(string x_strPN, int x_iWorkflow)
        {
            Sql("INSERT IGNORE INTO `PartType` (`Part Type`) VALUES ('T_PN_TYPE');");
            Sql("INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `Part Type`, `Value`, `WorkflowStatus`, `WorkflowUser`) VALUES ('"
                + x_strPN + "', 'T desc', 'T_PN_TYPE', '10k', " + x_iWorkflow + ", 'admin');");
        }

        /// <summary>
        /// An MPN (P&amp;Q status, workflow status), attached to the PN (quantity 2) with a link
        /// status when x_strPN is given; returns its ID
        /// </summary>
        private string InsertMPN(string x_strPN, string x_strItem, int x_iLinkStatus, int x_iMPNStatus = 3, int x_iQuality = 1)
        {
            Sql("INSERT INTO `MfrPartNumber` (`Mfr Item No`, `Purchasing & Quality Status`, `WorkflowStatus`) VALUES ('" + x_strItem + "', " + x_iQuality + ", " + x_iMPNStatus + ");");
            string l_strID = Value("SELECT `ID` FROM `MfrPartNumber` WHERE `Mfr Item No`='" + x_strItem + "';");
            if (x_strPN != null)
                Sql("INSERT INTO `PartNumberAssembly` (`Part Number`, `Mfr Part Number ID`, `Quantity`, `WorkflowStatus`) VALUES ('" + x_strPN + "', " + l_strID + ", 2, " + x_iLinkStatus + ");");
            return l_strID;
        }

        private static void Click(IEnumerable<Button> x_buttons, string x_strText)
        {
            x_buttons.Single(x_btn => x_btn.Text == x_strText).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Selects the PN in the PN tab list (filter on its number) and clicks a button of the tab
        /// </summary>
        private void ClickPNTab(string x_strPN, string x_strButton)
        {
            m_Program.Main.MTabPN.SetFilterValue("PartNumber", "Part Number", x_strPN);
            m_Program.Main.MTabPN.RefreshList();
            m_Program.Main.MTabPN.GoToRow("Part Number", x_strPN);
            Click(m_Program.Main.MTabPN.ButtonCreated, x_strButton);
        }

        private static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().Single();
        }

        private static IEnumerable<Button> Buttons(Control x_control)
        {
            return x_control.Controls.Cast<Control>().SelectMany(x_child => (x_child is Button ? new[] { (Button)x_child } : new Button[0]).Concat(Buttons(x_child)));
        }

        // ---------------------------------------------------------------- PN tab

        [Fact]
        public void AddPNSetsWorkflowUserStatusesAndLog()
        {
            Sql("INSERT INTO `PartType` (`Part Type`) VALUES ('T_PN_TYPE');");
            using (new PNDialogAnswer(DialogResult.OK))
            {
                Click(m_Program.Main.MTabPN.ButtonCreated, "Add PN");
                AddInDataBase l_form = Open<AddInDataBase>();
                l_form.SetValue("PartNumber", "Part Number", "T_PN_NEW1");
                l_form.SetValue("PartType", "Part Type", "T_PN_TYPE");
                l_form.SendToDataBase();
                Application.DoEvents();
            }
            Assert.Equal("admin|2|5|1", Value("SELECT CONCAT_WS('|', `WorkflowUser`, `ECAD Status`, `Multi-Source Status`, `WorkflowStatus`) FROM `PartNumber` WHERE `Part Number`='T_PN_NEW1';"));
            Assert.Equal("1", Value("SELECT `NextStatus` FROM `LogWorkflow` WHERE `Type`='PN' AND `Reference`='T_PN_NEW1';"));
        }

        [Fact]
        public void ModifyApprovedPNMovesItToModified()
        {
            InsertPN("T_PN_M1", 3);
            PNDialogAnswer l_answer;
            using (l_answer = new PNDialogAnswer(DialogResult.Yes, DialogResult.OK))
            {
                ClickPNTab("T_PN_M1", "Modify PN (C+DClic)");
                AddInDataBase l_form = Open<AddInDataBase>();
                Assert.Equal(AddInDataBase.DBAccessMode.Update, l_form.CurrentDBAccessMode);
                l_form.SetValue("PartNumber", "Short Description", "changed");
                l_form.SendToDataBase();
                Application.DoEvents();
            }
            Assert.Equal("changed|4", Value("SELECT CONCAT_WS('|', `Short Description`, `WorkflowStatus`) FROM `PartNumber` WHERE `Part Number`='T_PN_M1';"));
        }

        [Theory]
        [InlineData(1, null, "5")]
        [InlineData(3, "7", "7")]
        public void DeletePNDeletesOrAsksTheLibrarian(int x_iStatus, string x_strStatusAfter, string x_strLogged)
        {
            InsertPN("T_PN_X1", x_iStatus);
            PNDialogAnswer l_answer;
            using (l_answer = new PNDialogAnswer(DialogResult.Yes, DialogResult.OK))
                ClickPNTab("T_PN_X1", "Delete PN");
            Assert.Single(l_answer.Titles);
            Assert.Equal(x_strStatusAfter, Value("SELECT `WorkflowStatus` FROM `PartNumber` WHERE `Part Number`='T_PN_X1';"));
            Assert.Equal(x_strLogged, Value("SELECT `NextStatus` FROM `LogWorkflow` WHERE `Type`='PN' AND `Reference` LIKE '%T_PN_X1' ORDER BY `N°` DESC LIMIT 1;"));
        }

        [Fact]
        public void DeletePNWithMPNsIsRefused()
        {
            InsertPN("T_PN_X2", 1);
            InsertMPN("T_PN_X2", "T_PN_MPNX", 1);
            PNDialogAnswer l_answer;
            using (l_answer = new PNDialogAnswer(DialogResult.Yes, DialogResult.OK))
                ClickPNTab("T_PN_X2", "Delete PN");
            Assert.Equal(new[] { "Delete PN" }, l_answer.Titles);
            Assert.Equal("1", Value("SELECT `WorkflowStatus` FROM `PartNumber` WHERE `Part Number`='T_PN_X2';"));
        }

        [Fact]
        public void ViewPNShowsTheRecordReadOnly()
        {
            InsertPN("T_PN_V1", 3);
            ClickPNTab("T_PN_V1", "View PN");
            AddInDataBase l_form = Open<AddInDataBase>();
            Assert.Equal(AddInDataBase.DBAccessMode.View, l_form.CurrentDBAccessMode);
            Assert.Equal("T desc", l_form.GetValue("PartNumber", "Short Description"));
        }

        [Theory]
        [InlineData("Copy PN", 0)]
        [InlineData("Copy PN + MPNs", 1)]
        [InlineData("Copy PN + new MPNs", 1)]
        public void CopyPN(string x_strButton, int x_iMPNs)
        {
            InsertPN("T_PN_C1", 3);
            string l_strMPN = InsertMPN("T_PN_C1", "T_PN_MPNC", 3);
            using (new PNDialogAnswer(DialogResult.No, DialogResult.OK))
            {
                ClickPNTab("T_PN_C1", x_strButton);
                AddInDataBase l_form = Open<AddInDataBase>();
                l_form.SetValue("PartNumber", "Part Number", "T_PN_C2");
                l_form.SendToDataBase();
                Application.DoEvents();
            }
            Assert.Equal("Copied T desc|Copied 10k", Value("SELECT CONCAT_WS('|', `Short Description`, `Value`) FROM `PartNumber` WHERE `Part Number`='T_PN_C2';"));
            Assert.Equal(x_iMPNs.ToString(), Value("SELECT COUNT(*) FROM `PartNumberAssembly` WHERE `Part Number`='T_PN_C2' AND `Quantity`=2;"));
            Assert.Equal(x_strButton == "Copy PN + new MPNs" ? "1" : "0",
                Value("SELECT COUNT(*) FROM `PartNumberAssembly` JOIN `MfrPartNumber` ON `ID`=`Mfr Part Number ID` WHERE `Part Number`='T_PN_C2' AND `Mfr Item No`='Copied T_PN_MPNC';"));
        }

        [Fact]
        public void SwitchPNListView()
        {
            RadioButton l_all = (RadioButton)m_Program.Main.Controls.Find("m_RadioButtonOpt0", true).First();
            RadioButton l_design = (RadioButton)m_Program.Main.Controls.Find("m_RadioButtonOpt1", true).First();
            try
            {
                l_all.Checked = true;
                Application.DoEvents();
                Assert.Equal("All", m_Program.Main.MTabPN.ParamsChecked());
                Assert.Equal(m_Program.Main.Params.SqlListPNAll.SqlList.Tables.Length, m_Program.Main.MTabPN.GetList().Params.Tables.Length);
                Assert.True(m_Program.Main.MTabPN.GetList().TotalRow >= 0);
            }
            finally
            {
                l_design.Checked = true;
                Application.DoEvents();
            }
            Assert.Equal("Design", m_Program.Main.MTabPN.ParamsChecked());
        }

        // ---------------------------------------------------------------- PN details

        [Fact]
        public void PNDetailsShowsStatusesStockAndMPNs()
        {
            InsertPN("T_PN_D1", 3);
            InsertMPN("T_PN_D1", "T_PN_MPN1", 1);
            Sql("INSERT INTO `Stock` (`Part Number`, `Stock`) VALUES ('T_PN_D1', 7);");
            ClickPNTab("T_PN_D1", "View PN/MPNs (DClic)");
            PNDetails l_form = Open<PNDetails>();
            Func<string, string> l_text = x_strName => l_form.Controls.Find(x_strName, true).Single().Text;
            Assert.Equal("T_PN_D1", l_form.PNSelected);
            Assert.Equal("Approved", l_text("m_lbWorkflowStatusState"));
            Assert.Equal("Incomplete", l_text("m_lbECADStatusState"));
            Assert.Equal("7 part(s)", l_text("m_lbStockState"));
            Assert.Equal("T_PN_MPN1", l_form.CurrentMfrItemNo);
            Assert.Equal("New", ((GUI.SqlList)l_form.Controls.Find("m_SqlListMPN", true).Single()).GetData("PN Ass. Workflow Status"));
        }
    }

    /// <summary>
    /// Answers every modal dialog opened while it lives with the first of the given results that
    /// it offers (closes it otherwise), types the queued texts into input dialogs and keeps the
    /// titles
    /// </summary>
    public class PNDialogAnswer : IDisposable
    {
        private readonly Timer m_Timer = new Timer() { Interval = 100 };

        public List<string> Titles { get; } = new List<string>();

        public Queue<string> Inputs { get; } = new Queue<string>();

        public PNDialogAnswer(params DialogResult[] x_answers)
        {
            m_Timer.Tick += delegate
            {
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal).ToList())
                {
                    Titles.Add(l_form.Text);
                    Control[] l_input = l_form.Controls.Find("m_tbInput", true);
                    if (l_input.Length > 0 && Inputs.Count > 0)
                        l_input[0].Text = Inputs.Dequeue();
                    List<Button> l_buttons = l_form.Controls.OfType<Button>().ToList();
                    Button l_button = x_answers.Select(x_answer => l_buttons.FirstOrDefault(x_btn => x_btn.Text.Replace("&", "") == x_answer.ToString())).FirstOrDefault(x_btn => x_btn != null);
                    if (l_button != null)
                        l_button.PerformClick();
                    else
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
