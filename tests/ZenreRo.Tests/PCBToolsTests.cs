using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GUI;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// The PCB Tools window opened from the PCBA tab on a board whose allegro folder holds the
    /// board file and the .cfg that the test writes (project folder under /tmp)
    /// </summary>
    [Collection("Program")]
    public class PCBToolsTests : IDisposable
    {
        private const string m_strPCB = "T_PT_PCB_01_01A";
        private const string m_strBoard = "DPNC901_01";
        private readonly ProgramFixture m_Program;
        private readonly string m_strProject = Path.Combine(Path.GetTempPath(), "T_PT_" + Guid.NewGuid().ToString("N"), m_strBoard);
        private readonly string m_strAllegro;
        private readonly TabControl m_Tabs;
        private readonly TabPage m_PreviousTab;

        /// <summary>
        /// The PCBA's path is the A60 folder of the project, as the PCBA tab makes it; the
        /// allegro folder beside it holds the board and a configuration (format 6): 6 layers,
        /// every standard file, one additional artwork A42-GOLD_TOP
        /// </summary>
        public PCBToolsTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            m_Program.SignInAdmin();
            m_Tabs = m_Program.Main.Controls.Find("m_tabControl", true).Cast<TabControl>().Single();
            m_PreviousTab = m_Tabs.SelectedTab;
            m_strAllegro = Path.Combine(m_strProject, "allegro");
            Directory.CreateDirectory(Path.Combine(m_strProject, "A60"));
            Directory.CreateDirectory(m_strAllegro);
            File.WriteAllText(Path.Combine(m_strAllegro, m_strBoard + ".brd"), "");

            List<string> l_lines = new List<string>() { "PCB Tools DRAMEDOR #version6", "Outdir=manufacturing", "BrdFile=" + m_strBoard + ".brd", "BrdDir=" + m_strAllegro + "/",
                "Portrait=0", "Layers=6", "PrintQuality=2400", "NoDrillingPdf=0", "Cutout=0", "DesignOutline=1", "Outline=1", "LayersPrintQuality=0" };
            for (int l_i = 1; l_i <= 11; l_i++) l_lines.AddRange(new[] { "Checked" + l_i + "=1", "StdPrintQuality" + l_i + "=0" });
            for (int l_i = 1; l_i <= 16; l_i++)
                l_lines.AddRange(new[] { "AddText" + l_i + "=" + (l_i == 1 ? "GOLD" : ""), "AddTextOut" + l_i + "=" + (l_i == 1 ? "A42-GOLD_TOP" : ""), "AddCheckedArt" + l_i + "=" + (l_i == 1 ? "1" : "0"),
                    "AddCheckedPdf" + l_i + "=0", "AddCheckedOutline" + l_i + "=0", "AddCheckedMirror" + l_i + "=0", "AddPrintQuality" + l_i + "=0" });
            File.WriteAllLines(Path.Combine(m_strAllegro, m_strBoard + ".cfg"), l_lines);

            Sql("DELETE FROM `PCBAssembly` WHERE `PCB`='" + m_strPCB + "';");
            Sql("INSERT INTO `PCBAssembly` (`PCB`, `Description`, `Designer`, `Path`) VALUES ('" + m_strPCB + "', 'PCB tools board', 'admin', '" + Path.Combine(m_strProject, "A60") + "/');");
        }

        public void Dispose()
        {
            foreach (PCBTools l_form in Application.OpenForms.OfType<PCBTools>().ToList()) l_form.Close();
            m_Program.Main.MTabPCBA.SetFilterValue("PCBAssembly", "PCB", "");
            m_Tabs.SelectedTab = m_PreviousTab;
            Sql("DELETE FROM `PCBAssembly` WHERE `PCB`='" + m_strPCB + "';");
            Directory.Delete(Path.GetDirectoryName(m_strProject), true);
        }

        private void Sql(string x_strRequest)
        {
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        /// <summary>
        /// Selects the PCBA in the PCBA tab and clicks "PCB Tools" of its tools area
        /// </summary>
        private PCBTools Open()
        {
            m_Tabs.SelectedTab = m_Tabs.TabPages["m_tabPCBA"];
            m_Program.Main.MTabPCBA.SetFilterValue("PCBAssembly", "PCB", m_strPCB);
            m_Program.Main.MTabPCBA.RefreshList();
            m_Program.Main.MTabPCBA.GoToRow("PCB", m_strPCB);
            CreateButtonArea l_tools = (CreateButtonArea)typeof(ManageTab).GetField("m_ToolsButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Program.Main.MTabPCBA);
            l_tools.ButtonCreated.Single(x_btn => x_btn.Text == "PCB Tools").PerformClick();
            Application.DoEvents();
            return Application.OpenForms.OfType<PCBTools>().Single();
        }

        /// <summary>
        /// Clicks a button of the window; gives the texts of the message boxes it showed
        /// </summary>
        private static List<string> Click(PCBTools x_form, string x_strButton)
        {
            using (DialogAnswer l_answer = new DialogAnswer(null))
            {
                x_form.Controls.Find("m_PanelBtn", true)[0].Controls.OfType<Button>().Single(x_btn => x_btn.Text == x_strButton).PerformClick();
                Application.DoEvents();
                return l_answer.Messages;
            }
        }

        /// <summary>
        /// PT1: the settings of the .cfg are shown; a change is saved back into it
        /// </summary>
        [Fact]
        public void SettingsShowAndSaveBack()
        {
            PCBTools l_form = Open();
            ComboBox l_layers = (ComboBox)l_form.Controls.Find("m_CBLayers", true)[0];
            Assert.Equal("6", l_layers.Text);
            Assert.Equal("manufacturing", l_form.Controls.Find("m_TBOutputDir", true)[0].Text);
            Assert.Equal("A42-GOLD_TOP", ((DataGridView)l_form.Controls.Find("m_GridAddFiles", true)[0]).Rows[0].Cells[1].Value);

            l_layers.Text = "8";
            List<string> l_messages = Click(l_form, "Save config");
            string l_strConfig = File.ReadAllText(Path.Combine(m_strAllegro, m_strBoard + ".cfg"));
            Assert.Contains("Layers=8", l_strConfig);
            Assert.Contains("AddTextOut1=A42-GOLD_TOP", l_strConfig);
            Assert.Contains(l_messages, x_str => x_str.StartsWith("Configuration saved in"));
        }

        /// <summary>
        /// PT2-PT5: each generator writes its files in the board folder or its output folder
        /// and says where
        /// </summary>
        [Theory]
        [InlineData("Allegro outputs", "DPNC901_01_outputs.bat", "allegro DPNC901_01.brd -s .\\DPNC901_01_outputs.scr")]
        [InlineData("Gerber viewer", "manufacturing/DPNC901_01.gvp", "/gerbers/A02-LAYER3.art")]
        [InlineData("Check symbols", "DPNC901_01_symbols_report.txt", "Errors:   1")]
        [InlineData("Delivered drawings", "manufacturing/DPNC901_01_delivered_drawings.csv", "A42;GOLD_TOP;X;Additional File")]
        public void GeneratorWritesItsFiles(string x_strButton, string x_strFile, string x_strText)
        {
            // The symbol versions Allegro's script dumps for the check (one package 6 versions
            // behind the library)
            File.WriteAllLines(Path.Combine(m_strAllegro, m_strBoard + "_symbols.csv"), new[] { "NB_ALL_SYMBOLS;2", "", "SAME_VERSION;BRD_SYM_VERSION;LIB_SYM_VERSION;TYPE;LIBRARY_PATH",
                "0;10;16;PACKAGE;/lib/soic8.dra", "1;3;3;MECHANICAL;/lib/hole.dra" });
            PCBTools l_form = Open();
            List<string> l_messages = Click(l_form, x_strButton);
            Assert.Contains(x_strText, File.ReadAllText(Path.Combine(m_strAllegro, x_strFile)));
            Assert.Contains(l_messages, x_str => x_str.Contains(m_strAllegro));
        }
    }
}
