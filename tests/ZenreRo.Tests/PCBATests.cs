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
    /// program's main window, on the TBOARD*/T_PCBA_ rows of the test database
    /// </summary>
    [Collection("Program")]
    public class PCBATests : IDisposable
    {
        private const string m_strPCB = "TBOARD901_01_01A";
        private readonly ProgramFixture m_Program;
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "T_PCBA_" + Guid.NewGuid().ToString("N"));
        private readonly JobDialogs m_Dialogs = new JobDialogs();
        private readonly TabControl m_Tabs;
        private readonly TabPage m_TabBefore;
        /// <summary>
        /// PCBA added by a test under the name the program gave it
        /// </summary>
        private string m_strAdded = "";

        /// <summary>
        /// Two part numbers (Approved, New) and the PCBA of the admin, shown alone in the PCBA tab
        /// </summary>
        public PCBATests(ProgramFixture x_program)
        {
            m_Program = x_program;
            m_Program.SignInAdmin();
            Cleanup();
            Directory.CreateDirectory(m_strFolder);
            Write("INSERT INTO `Case` (`Case`, `WorkflowStatus`) VALUES ('T_PCBA_0603', 3);");
            Write("INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `Case`, `Value`, `PCB_Footprint`, `WorkflowStatus`) VALUES "
                + "('T_PCBA_R10K', 'Resistor 10k', 'T_PCBA_0603', '10k', 'R0603', 3), ('T_PCBA_C100N', 'Capacitor 100nF', 'T_PCBA_0603', '100nF', 'C0603', 1);");
            Write("INSERT INTO `PCBAssembly` (`PCB`, `Revision`, `Designer`, `Path`) VALUES ('" + m_strPCB + "', '01A', 'admin', '" + m_strFolder + "/');");
            m_Tabs = (TabControl)m_Program.Main.Controls.Find("m_tabControl", true)[0];
            m_TabBefore = m_Tabs.SelectedTab;
            m_Tabs.SelectedTab = m_Tabs.TabPages["m_tabPCBA"];
            m_Program.Main.MTabPCBA.SetFilterValue("PCBAssembly", "PCB", "TBOARD*");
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
            m_Tabs.SelectedTab = m_TabBefore;
            m_Dialogs.Dispose();
            Directory.Delete(m_strFolder, true);
        }

        private void Cleanup()
        {
            Write("DELETE FROM `BOM` WHERE `PCB` LIKE 'TBOARD%';");
            Write("DELETE FROM `PCBAssembly` WHERE `PCB` LIKE 'TBOARD%' OR `PCB`='" + m_strAdded + "';");
            Write("DELETE FROM `Projects` WHERE `Project` LIKE 'T\\_PCBA\\_%';");
            Write("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_PCBA\\_%';");
            Write("DELETE FROM `Case` WHERE `Case` LIKE 'T\\_PCBA\\_%';");
            Write("DELETE FROM `Log` WHERE `Action` LIKE '%TBOARD%' OR `Comment1` LIKE '%TBOARD%';");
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
            if (x_strPCB != null)
            {
                m_Program.Main.MTabPCBA.GoToRow("PCB", x_strPCB);
                Assert.Equal(x_strPCB, m_Program.Main.MTabPCBA.GetSelectedValue("PCB"));
            }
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

        private T Opened<T>() where T : Form
        {
            Assert.True(Application.OpenForms.OfType<T>().Any(), string.Join("\n", m_Dialogs.Messages));
            return Application.OpenForms.OfType<T>().Last();
        }

        /// <summary>
        /// The BOM of the PCBA: R1, R2, R3 of the resistor (imported Approved), C1 of the
        /// capacitor (imported New)
        /// </summary>
        private void InsertBOM()
        {
            Write("INSERT INTO `BOM` (`PCB`, `Item Number`, `Quantity`, `Value`, `Short Description`, `Part Number`, `Part Reference`, `PCB Footprint`, `ALT_SYMBOLS`, `WorkflowStatus`) VALUES "
                + "('" + m_strPCB + "', 1, 1, '10k', 'Resistor 10k', 'T_PCBA_R10K', 'R1', 'R0603', '', 3), ('" + m_strPCB + "', 1, 1, '10k', 'Resistor 10k', 'T_PCBA_R10K', 'R2', 'R0603', '', 3), "
                + "('" + m_strPCB + "', 1, 1, '10k', 'Resistor 10k', 'T_PCBA_R10K', 'R3', 'R0603', '', 3), ('" + m_strPCB + "', 2, 1, '100nF', 'Capacitor 100nF', 'T_PCBA_C100N', 'C1', 'C0603', '', 1);");
        }

        /// <summary>
        /// Fields of the BOM references of the PCBA, "Ref field field ..." in the order of the references
        /// </summary>
        private string[] BOM(params string[] x_strFields)
        {
            return Read("SELECT " + string.Join(", ", new[] { "Part Reference" }.Concat(x_strFields).Select(x_str => "`" + x_str + "`")) + " FROM `BOM` WHERE `PCB`='" + m_strPCB + "' ORDER BY `Part Reference`;")
                .Rows.Cast<DataRow>().Select(x_row => string.Join(" ", x_row.ItemArray)).ToArray();
        }

        /// <summary>
        /// The BOM window of the PCBA, opened by "View BOM  (DClic)" of the PCBA tab
        /// </summary>
        private PCBADetails OpenBOM()
        {
            ClickTab("View BOM  (DClic)");
            PCBADetails l_window = Opened<PCBADetails>();
            Assert.Equal(m_strPCB, l_window.PCBASelected);
            return l_window;
        }

        /// <summary>
        /// Grid of the BOM window
        /// </summary>
        private static DataGridView Grid(PCBADetails x_window)
        {
            return Controls(x_window.m_SqlListBOM).OfType<DataGridView>().First();
        }

        /// <summary>
        /// Values of a column of the BOM window, row by row
        /// </summary>
        private static string[] Column(PCBADetails x_window, string x_strColumn)
        {
            return ((DataTable)Grid(x_window).DataSource).Rows.Cast<DataRow>().Select(x_row => x_row[x_strColumn].ToString()).ToArray();
        }

        /// <summary>
        /// Opens the BOM reference form of a reference of the BOM window
        /// </summary>
        private AddInDataBase ModifyReference(PCBADetails x_window, string x_strRef)
        {
            x_window.m_SqlListBOM.GoToRowWithValue("Part Reference", x_strRef);
            Click(x_window, "Modify Reference(s)\n(C+DClic)");
            return Opened<AddInDataBase>();
        }

        private static CheckBox CheckBox(Control x_window, string x_strText)
        {
            return Controls(x_window).OfType<CheckBox>().First(x_chk => x_chk.Text == x_strText);
        }

        /// <summary>
        /// A click on a check box (it ticks it)
        /// </summary>
        private static void Tick(CheckBox x_checkBox)
        {
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(x_checkBox, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Writes a sheet of rows in a new .xlsx of the PCBA folder
        /// </summary>
        private string WriteXlsx(string x_strFile, object[][] x_rows)
        {
            string l_strPath = Path.Combine(m_strFolder, x_strFile);
            using (ClosedXML.Excel.XLWorkbook l_book = new ClosedXML.Excel.XLWorkbook())
            {
                ClosedXML.Excel.IXLWorksheet l_sheet = l_book.AddWorksheet("BOM");
                for (int l_iRow = 0; l_iRow < x_rows.Length; l_iRow++)
                {
                    for (int l_iCol = 0; l_iCol < x_rows[l_iRow].Length; l_iCol++)
                        l_sheet.Cell(1 + l_iRow, 1 + l_iCol).Value = ClosedXML.Excel.XLCellValue.FromObject(x_rows[l_iRow][l_iCol]);
                }
                l_book.SaveAs(l_strPath);
            }
            return l_strPath;
        }

        /// <summary>
        /// "Add PCBA" proposes the next board, "Set revisions ..." takes its next PCB revision and
        /// "Add project..." a new project; the PCBA is added with its designer and folder path
        /// </summary>
        [Fact]
        public void AddPCBA_WithRevisionAndProject()
        {
            string l_strNext = Utils.GuessNextPCB(m_Program.DataBase);
            m_strAdded = l_strNext.Replace("_01_01A", "_02_01A");
            ClickTab("Add PCBA", null);
            AddInDataBase l_form = Opened<AddInDataBase>();
            Assert.Equal(l_strNext, l_form.GetValue("PCBAssembly", "PCB"));
            m_Dialogs.Answer("Next PCB rev.|OK");
            Click(l_form, "Set revisions ...");
            Assert.Equal(m_strAdded, l_form.GetValue("PCBAssembly", "PCB"));
            m_Dialogs.Answer("=T_PCBA_Project");
            Click(l_form, "Add project...");
            Click(l_form, "Add");
            Assert.Contains("PCBAssembly " + m_strAdded + " has been added successfully", m_Dialogs.Messages);
            Assert.Equal(@"01A T_PCBA_Project admin V:\EnCours\" + m_strAdded.Replace("_01A", "") + @"\A60\",
                string.Join(" ", Read("SELECT `Revision`, `Project`, `Designer`, `Path` FROM `PCBAssembly` WHERE `PCB`='" + m_strAdded + "';").Rows[0].ItemArray));
            Assert.Equal(1, Read("SELECT * FROM `Projects` WHERE `Project`='T_PCBA_Project';").Rows.Count);
        }

        /// <summary>
        /// "Modify PCBA" writes the fields changed and keeps the flags of the PCBA
        /// </summary>
        [Fact]
        public void ModifyPCBA_KeepsItsFlags()
        {
            Write("UPDATE `PCBAssembly` SET `Protected`=1 WHERE `PCB`='" + m_strPCB + "';");
            ClickTab("Modify PCBA (C+DClic)");
            AddInDataBase l_form = Opened<AddInDataBase>();
            l_form.SetValue("PCBAssembly", "Description", "T_PCBA board");
            // Its folder is not the standard one: kept (No)
            m_Dialogs.Answer("No");
            Click(l_form, "Update");
            Assert.Contains("PCBAssembly " + m_strPCB + " has been updated", m_Dialogs.Messages);
            Assert.Equal("T_PCBA board True", string.Join(" ", Read("SELECT `Description`, `Protected` FROM `PCBAssembly` WHERE `PCB`='" + m_strPCB + "';").Rows[0].ItemArray));
        }

        /// <summary>
        /// "Delete PCBA" refuses an archived PCBA, else deletes it with its BOM once confirmed
        /// </summary>
        [Fact]
        public void DeletePCBA_RefusedWhenArchived()
        {
            InsertBOM();
            Write("UPDATE `PCBAssembly` SET `Archived`=1 WHERE `PCB`='" + m_strPCB + "';");
            ClickTab("Delete PCBA");
            Assert.Contains("The PCBA " + m_strPCB + " is archived: can not delete PCBA", m_Dialogs.Messages);
            Write("UPDATE `PCBAssembly` SET `Archived`=0 WHERE `PCB`='" + m_strPCB + "';");
            m_Dialogs.Answer("Yes");
            ClickTab("Delete PCBA");
            Assert.Empty(Read("SELECT * FROM `PCBAssembly` WHERE `PCB`='" + m_strPCB + "';").Rows);
            Assert.Empty(BOM("Part Number"));
        }

        /// <summary>
        /// "View PCBA" shows the PCBA read-only, with a button opening its BOM
        /// </summary>
        [Fact]
        public void ViewPCBA_OpensItsBOM()
        {
            ClickTab("View PCBA");
            AddInDataBase l_form = Opened<AddInDataBase>();
            Assert.Equal(AddInDataBase.DBAccessMode.View, l_form.CurrentDBAccessMode);
            Click(l_form, "View BOM");
            Assert.Equal(m_strPCB, Opened<PCBADetails>().PCBASelected);
        }

        /// <summary>
        /// "Copy PCBA" proposes the next board with the data of the PCBA copied
        /// </summary>
        [Fact]
        public void CopyPCBA_TakesItsData()
        {
            Write("UPDATE `PCBAssembly` SET `Description`='T_PCBA source' WHERE `PCB`='" + m_strPCB + "';");
            m_strAdded = Utils.GuessNextPCB(m_Program.DataBase);
            ClickTab("Copy PCBA");
            AddInDataBase l_form = Opened<AddInDataBase>();
            Assert.Equal(m_strAdded, l_form.GetValue("PCBAssembly", "PCB"));
            Click(l_form, "Add");
            Assert.Contains("PCBAssembly " + m_strAdded + " has been added successfully", m_Dialogs.Messages);
            Assert.Equal(@"T_PCBA source V:\EnCours\" + m_strAdded.Replace("_01A", "") + @"\A60\",
                string.Join(" ", Read("SELECT `Description`, `Path` FROM `PCBAssembly` WHERE `PCB`='" + m_strAdded + "';").Rows[0].ItemArray));
        }

        /// <summary>
        /// "View BOM" lists the references, coloured by their imported workflow status, or by the
        /// current one of their PN with "Current Worklow Colors"
        /// </summary>
        [Fact]
        public void ViewBOM_ColoursTheWorkflowStatus()
        {
            InsertBOM();
            Write("UPDATE `PartNumber` SET `WorkflowStatus`=4 WHERE `Part Number`='T_PCBA_R10K';");
            PCBADetails l_window = OpenBOM();
            Assert.Equal(new[] { "R1", "R2", "R3", "C1" }, Column(l_window, "Part Reference").OrderBy(x_str => x_str[0] == 'C').ThenBy(x_str => x_str));
            DataGridView l_grid = Grid(l_window);
            DataGridViewRow l_row = l_grid.Rows.Cast<DataGridViewRow>().First(x_row => x_row.Cells["Part Reference"].Value.ToString() == "R1");
            Assert.Equal("Approved", l_row.Cells["Imported Workflow Status"].Value);
            Assert.Equal(ManageWorkflow.WorkflowColors["Approved"], l_row.Cells["Imported Workflow Status"].Style.ForeColor);
            Tick(CheckBox(l_window, "Current Worklow Colors"));
            l_row = Grid(l_window).Rows.Cast<DataGridViewRow>().First(x_row => x_row.Cells["Part Reference"].Value.ToString() == "R1");
            Assert.Equal(ManageWorkflow.WorkflowColorsArray[4], l_row.Cells["Part Number"].Style.ForeColor);
        }

        /// <summary>
        /// The views of the BOM window: condensed by PN, dash condensed, detailed, and the added or
        /// modified references only
        /// </summary>
        [Fact]
        public void ChangeView_CondensesTheReferences()
        {
            InsertBOM();
            Write("UPDATE `BOM` SET `Modified`=1 WHERE `PCB`='" + m_strPCB + "' AND `Part Reference`='C1';");
            PCBADetails l_window = OpenBOM();
            Click(l_window, "View Condensed");
            Assert.Contains("R1, R2, R3", Column(l_window, "Part Reference"));
            Assert.Equal(new[] { "3", "1" }, Column(l_window, "Quantity").OrderByDescending(x_str => x_str));
            Click(l_window, "View Dash condensed\n(R1-R10)");
            Assert.Contains("R1-R3", Column(l_window, "Part Reference"));
            Click(l_window, "View Detailed");
            Assert.Equal(4, Column(l_window, "Part Reference").Length);
            Click(l_window, "View Added/Modified Ref.");
            Assert.Equal(new[] { "C1" }, Column(l_window, "Part Reference"));
        }

        /// <summary>
        /// "Add Reference" adds the references confirmed to the BOM, as added and modified
        /// </summary>
        [Fact]
        public void AddReference_AddsTheConfirmedOnes()
        {
            InsertBOM();
            PCBADetails l_window = OpenBOM();
            m_Dialogs.Answer("=T_PCBA_C100N", "=C2 C3", "Yes", "No");
            Click(l_window, "Add Reference");
            Assert.Equal(new[] { "C1 100nF False False", "C2 100nF True True" }, BOM("Value", "Added", "Modified").Where(x_str => x_str.StartsWith("C")));
            Assert.Equal(5, Column(l_window, "Part Reference").Length);
        }

        /// <summary>
        /// A reference added by hand must be letters then digits, and new on the board
        /// </summary>
        [Theory]
        [InlineData("R1", "The part reference (R1) already exists.")]
        [InlineData("3R", "The part reference (3R) must have a part letter followed by a number part.")]
        [InlineData("R", "The part reference (R) doesn't have a numeric part.")]
        public void AddReference_RefusesAWrongReference(string x_strRef, string x_strMessage)
        {
            InsertBOM();
            PCBADetails l_window = OpenBOM();
            m_Dialogs.Answer("=T_PCBA_R10K", "=" + x_strRef);
            Click(l_window, "Add Reference");
            Assert.Contains(m_Dialogs.Messages, x_str => x_str.StartsWith(x_strMessage));
            Assert.Equal(4, BOM("Value").Length);
        }

        /// <summary>
        /// "Modify Reference(s)": "Not Mounted (NC)" then "Update This reference" keeps the old
        /// value; "Back This to initial prop." gives it back
        /// </summary>
        [Fact]
        public void ModifyReference_NotMountedThenBack()
        {
            InsertBOM();
            PCBADetails l_window = OpenBOM();
            AddInDataBase l_form = ModifyReference(l_window, "R1");
            Tick(CheckBox(l_form, "Not Mounted (NC)"));
            Click(l_form, "Update This reference");
            Assert.Equal("R1 NC True Val:10k|SDesc:Resistor 10k", BOM("Value", "Modified", "OldFieldValue")[1]);
            l_form = ModifyReference(l_window, "R1");
            m_Dialogs.Answer("OK");
            Click(l_form, "Back This to initial prop.");
            Assert.Equal("R1 10k False", BOM("Value", "Modified")[1]);
        }

        /// <summary>
        /// "Update All references" changes the references of same PN and value; "Back All to
        /// initial prop." gives them back
        /// </summary>
        [Fact]
        public void ModifyReference_AllThenBackAll()
        {
            InsertBOM();
            PCBADetails l_window = OpenBOM();
            AddInDataBase l_form = ModifyReference(l_window, "R2");
            l_form.SetValue("BOM", "Comment", "T_PCBA not fitted");
            Tick(CheckBox(l_form, "Not Mounted (NC)"));
            m_Dialogs.Answer("OK");
            Click(l_form, "Update All references");
            Assert.Equal(new[] { "R1 NC True T_PCBA not fitted", "R2 NC True T_PCBA not fitted", "R3 NC True T_PCBA not fitted" }, BOM("Value", "Modified", "Comment").Skip(1));
            l_form = ModifyReference(l_window, "R3");
            m_Dialogs.Answer("OK", "OK");
            Click(l_form, "Back All to initial prop.");
            Assert.Equal(new[] { "R1 10k False ", "R2 10k False ", "R3 10k False " }, BOM("Value", "Modified", "Comment").Skip(1));
        }

        /// <summary>
        /// A short-circuited reference needs an existing replacement PN in SC_PN
        /// </summary>
        [Fact]
        public void ModifyReference_ShortCircuitNeedsItsPN()
        {
            InsertBOM();
            PCBADetails l_window = OpenBOM();
            AddInDataBase l_form = ModifyReference(l_window, "R1");
            Tick(CheckBox(l_form, "Short Circuit (SC)"));
            Assert.False(CheckBox(l_form, "Not Mounted (NC)").Enabled);
            Click(l_form, "Update This reference");
            Assert.Contains(m_Dialogs.Messages, x_str => x_str.StartsWith("The 'Short-Circuit' or 'Replaced by' PN to be associated with the SC/RP value is not existing"));
            l_form.SetValue("BOM", "SC_PN", "T_PCBA_C100N");
            Click(l_form, "Update This reference");
            Assert.Equal("R1 SC T_PCBA_C100N", BOM("Value", "SC_PN")[1]);
        }

        /// <summary>
        /// "Delete Reference" deletes a reference added by hand only
        /// </summary>
        [Fact]
        public void DeleteReference_OnlyAnAddedOne()
        {
            InsertBOM();
            Write("UPDATE `BOM` SET `Added`=1 WHERE `PCB`='" + m_strPCB + "' AND `Part Reference`='C1';");
            PCBADetails l_window = OpenBOM();
            l_window.m_SqlListBOM.GoToRowWithValue("Part Reference", "R1");
            Click(l_window, "Delete Reference");
            Assert.Contains("This is not a manual added reference : impossible to delete the reference", m_Dialogs.Messages);
            l_window.m_SqlListBOM.GoToRowWithValue("Part Reference", "C1");
            m_Dialogs.Answer("Yes");
            Click(l_window, "Delete Reference");
            Assert.Equal(new[] { "R1", "R2", "R3" }, BOM());
            Assert.Equal(3, Column(l_window, "Part Reference").Length);
        }

        /// <summary>
        /// "Export Modified Ref." writes the modified references in a CSV file that "Import
        /// modified Ref." applies again to a new BOM
        /// </summary>
        [Fact]
        public void ModifiedReferences_ExportThenImport()
        {
            // A test point without workflow status, excluded from export, in both BOMs
            string l_strTestPoint = "INSERT INTO `BOM` (`PCB`, `Quantity`, `Value`, `Part Number`, `Part Reference`, `PCB Footprint`) VALUES ('" + m_strPCB + "', 1, 'TP', 'T_PCBA_TP', 'TP1', 'TP');";
            InsertBOM();
            Write(l_strTestPoint);
            Write("UPDATE `BOM` SET `Value`='NC', `Modified`=1, `Comment`='T_PCBA; 2\" not fitted', `OldFieldValue`='Val:10k|SDesc:Resistor 10k' WHERE `PCB`='" + m_strPCB + "' AND `Part Reference`='R2';");
            Write("UPDATE `BOM` SET `NoExport`=1, `Modified`=1 WHERE `PCB`='" + m_strPCB + "' AND `Part Reference`='TP1';");
            PCBADetails l_window = OpenBOM();
            string l_strFile = Path.Combine(m_strFolder, "T_PCBA_ModRef.csv");
            m_Dialogs.Answer(l_strFile);
            Click(l_window, "Export Modified Ref.");
            Assert.Equal(3, File.ReadAllLines(l_strFile).Length);
            Write("DELETE FROM `BOM` WHERE `PCB`='" + m_strPCB + "';");
            InsertBOM();
            Write(l_strTestPoint);
            m_Dialogs.Answer(l_strFile, "OK");
            Click(l_window, "Import modified Ref.");
            Assert.Contains("Import succeeded : read 2 references from import file and imported 2 references to new BOM", m_Dialogs.Messages);
            Assert.Equal(new[] { "R1 10k False", "R2 NC True", "R3 10k False", "TP1 TP True" }, BOM("Value", "Modified").Skip(1));
            Assert.Equal("TP1 True", BOM("NoExport")[4]);
            Assert.Equal("T_PCBA; 2\" not fitted", BOM("Comment")[2].Substring(3));
        }

        /// <summary>
        /// "Import external BOM" reads the references, PN and NC of a sheet
        /// </summary>
        [Fact]
        public void ImportExternalBOM()
        {
            string l_strFile = WriteXlsx("T_PCBA_ext.xlsx", new[] { new object[] { "Ref. Des.", "PN", "NC" }, new object[] { "R1", "T_PCBA_R10K", "" },
                new object[] { "C1", "T_PCBA_C100N", "NC" }, new object[] { "C2", "T_PCBA_UNKNOWN", "" } });
            PCBADetails l_window = OpenBOM();
            m_Dialogs.Answer(l_strFile);
            Click(l_window, "Import external BOM");
            Assert.Equal(new[] { "C1 NC", "R1 10k" }, BOM("Value"));
            Assert.Contains("The PN 'T_PCBA_UNKNOWN ' defined in the BOM Import Excel file for part reference 'C2'", File.ReadAllText(Path.Combine(m_strFolder, "BOM_IMPORT.txt")));
        }

        /// <summary>
        /// "Export placement" writes the SM902 files from the Allegro placement file, the PN of
        /// each reference in it, the bottom ones mirrored
        /// </summary>
        [Fact]
        public void ExportPlacement()
        {
            InsertBOM();
            // The PCBA in its A60 folder, the placement files of Allegro beside it
            Directory.CreateDirectory(Path.Combine(m_strFolder, "A60"));
            Directory.CreateDirectory(Path.Combine(m_strFolder, "Allegro"));
            Write("UPDATE `PCBAssembly` SET `Path`='" + (m_strFolder + @"\A60\").Replace("\\", "\\\\") + "' WHERE `PCB`='" + m_strPCB + "';");
            string l_strPlace = Path.Combine(m_strFolder, "Allegro", "T_PCBA_place.txt");
            File.WriteAllLines(l_strPlace, new[] { "VERSION = 2.0", "UUNITS = MILLIMETERS", "", "", "",
                "R1   !  10.0 !  5.0 !  90 ! t ! R0603 ! x", "C1   !  20.0 !  5.0 !   0 ! m ! C0603 ! x", "TP1  !  30.0 !  5.0 !   0 ! t ! TP ! x" });
            string l_strOut = Path.Combine(Path.GetTempPath(), "TBOARD901_01");
            try
            {
                PCBADetails l_window = OpenBOM();
                m_Dialogs.Answer(l_strPlace);
                Click(l_window, "Export placement");
                string l_strBase = Path.Combine(l_strOut, m_strPCB, m_strPCB + "_SM902Place");
                Assert.Equal(new[] { "C1   !  20.0 !  5.0 !   0 !b! C0603 ! T_PCBA_C100N", "R1   !  10.0 !  5.0 !  90 !t! R0603 ! T_PCBA_R10K" }, File.ReadAllLines(l_strBase + ".txt"));
                Assert.Equal(new[] { "C1   ! -20.0 !  5.0 ! 180 !t! C0603 ! T_PCBA_C100N" }, File.ReadAllLines(l_strBase + "_Bottom.txt"));
                Assert.Contains("(TP) not found in filtered BOM", File.ReadAllText(l_strBase + "_Log.txt"));
            }
            finally
            {
                if (Directory.Exists(l_strOut))
                    Directory.Delete(l_strOut, true);
            }
        }

        /// <summary>
        /// A BOM of OrCAD Capture ("Bill Of Materials" in A10, header in row 12, lines from row
        /// 15): R1, R2 of the resistor, C1 of the capacitor with the workflow status given
        /// </summary>
        private string WriteCaptureBOM(int x_iStatusC1)
        {
            object[] l_empty = new object[0];
            return WriteXlsx("T_PCBA_cis.xlsx", new[] { new object[] { "T_PCBA board" }, l_empty, l_empty, l_empty, l_empty, l_empty, l_empty, l_empty, l_empty,
                new object[] { "Bill Of Materials        December 14,2025      15:40:00" }, l_empty,
                new object[] { "Item", "Quantity", "Part Number", "Value", "Short Description", "Reference", "PCB Footprint", "WorkflowStatus" }, l_empty, l_empty,
                new object[] { 1, 2, "T_PCBA_R10K", "10k", "Resistor 10k", "R1", "R0603", 3 }, new object[] { "", "", "", "", "", "R2", "R0603", 3 },
                new object[] { 2, 1, "T_PCBA_C100N", "100nF", "Capacitor 100nF", "C1", "C0603", x_iStatusC1 } });
        }

        /// <summary>
        /// "Import BOM PN" of the PCBA tab imports the BOM of OrCAD Capture and marks the PCBA
        /// imported
        /// </summary>
        [Fact]
        public void ImportBOM_FromThePCBATab()
        {
            m_Dialogs.Answer(WriteCaptureBOM(2));
            ClickTab("Import BOM PN");
            Assert.Equal(new[] { "C1 T_PCBA_C100N", "R1 T_PCBA_R10K", "R2 T_PCBA_R10K" }, BOM("Part Number"));
            Assert.Equal(true, Read("SELECT `Import OK` FROM `PCBAssembly` WHERE `PCB`='" + m_strPCB + "';").Rows[0][0]);
        }

        /// <summary>
        /// A BOM with a PN not yet verified is not imported; the report names it
        /// </summary>
        [Fact]
        public void ImportBOM_RefusesAPNNotVerified()
        {
            m_Dialogs.Answer(WriteCaptureBOM(1));
            ClickTab("Import BOM PN");
            Assert.Empty(BOM());
            Assert.Contains("Error  : RefDes C1    for PN T_PCBA_C100N    with value 100nF      has a workflow status 'New'", File.ReadAllText(Path.Combine(m_strFolder, "BOM_IMPORT.txt")));
        }

        /// <summary>
        /// A BOM is not imported in an archived PCBA, nor in a PCBA that has one
        /// </summary>
        [Theory]
        [InlineData("UPDATE `PCBAssembly` SET `Archived`=1 WHERE `PCB`='" + m_strPCB + "';", "The PCB " + m_strPCB + " is archived : can not import BOM")]
        [InlineData("INSERT INTO `BOM` (`PCB`, `Part Number`, `Part Reference`) VALUES ('" + m_strPCB + "', 'T_PCBA_R10K', 'R9');", "A BOM is already attached to this PCBA\nPlease delete it first before importing a new one")]
        public void ImportBOM_Refused(string x_strSetUp, string x_strMessage)
        {
            Write(x_strSetUp);
            PCBADetails l_window = OpenBOM();
            Click(l_window, "Import BOM");
            Assert.Equal(new[] { x_strMessage }, m_Dialogs.Messages);
        }

        /// <summary>
        /// "Export BOM PN/MPN" of the PCBA tab warns of the PN not released for production and
        /// writes the dash condensed BOM
        /// </summary>
        [Fact]
        public void ExportBOM_FromThePCBATab()
        {
            InsertBOM();
            string l_strFile = Path.Combine(m_strFolder, "NOT_FOR_PROD_" + m_strPCB + "_C70.xls");
            m_Dialogs.Answer("OK", "Yes", l_strFile);
            ClickTab("Export BOM PN/MPN");
            Assert.StartsWith("There is 1 RefDes / 1 PN(s) NOT Approved or NOT Verified !", m_Dialogs.Messages[0]);
            using (ClosedXML.Excel.XLWorkbook l_book = new ClosedXML.Excel.XLWorkbook(new MemoryStream(File.ReadAllBytes(l_strFile))))
                Assert.Contains(l_book.Worksheet(1).CellsUsed(), x_cell => x_cell.GetFormattedString() == "R1-R3");
            Assert.True(File.Exists(Path.Combine(m_strFolder, "NOT_FOR_PROD_" + m_strPCB + "_C70_ASSEMBLY.xls")));
        }

        /// <summary>
        /// "Delete BOM" of the PCBA tab deletes the references, but keeps those added by hand if
        /// asked to
        /// </summary>
        [Fact]
        public void DeleteBOM_KeepsTheAddedReferences()
        {
            InsertBOM();
            Write("UPDATE `BOM` SET `Added`=1, `Modified`=1 WHERE `PCB`='" + m_strPCB + "' AND `Part Reference`='C1';");
            Write("UPDATE `PCBAssembly` SET `Import OK`=1 WHERE `PCB`='" + m_strPCB + "';");
            m_Dialogs.Answer("Yes", "No");
            ClickTab("Delete BOM");
            Assert.Equal(new[] { "C1" }, BOM());
            Assert.Equal(false, Read("SELECT `Import OK` FROM `PCBAssembly` WHERE `PCB`='" + m_strPCB + "';").Rows[0][0]);
            Assert.Equal(1, Read("SELECT * FROM `Log` WHERE `Action`='Delete all BOM references' AND `Comment1`='PCBA:" + m_strPCB + "';").Rows.Count);
        }

        /// <summary>
        /// "Folder..." of the PCBA tab hands the folder of the PCBA to the shell, "Allegro..." its
        /// board to Allegro
        /// </summary>
        [Fact]
        public void FolderAndAllegro_HandedToTheirPrograms()
        {
            Directory.CreateDirectory(Path.Combine(m_strFolder, "A60"));
            Directory.CreateDirectory(Path.Combine(m_strFolder, "allegro"));
            File.WriteAllText(Path.Combine(m_strFolder, "allegro", "T_PCBA_board.brd"), "");
            Write("UPDATE `PCBAssembly` SET `Path`='" + (m_strFolder + @"\A60\").Replace("\\", "\\\\") + "' WHERE `PCB`='" + m_strPCB + "';");
            long l_lStart = StubLogLength();
            ClickTab("Folder...");
            ClickTab("Allegro...");
            string l_strLog = StubLogSince(l_lStart, "T_PCBA_board.brd");
            Assert.Contains("xdg-open [" + m_strFolder + @"\A60]", l_strLog);
            Assert.Contains(m_strFolder + @"\allegro/T_PCBA_board.brd]", l_strLog);
            Assert.Empty(m_Dialogs.Messages);
        }

        /// <summary>
        /// "Capture..." sets the BOM report properties of the Capture project and hands it to
        /// Capture in a script
        /// </summary>
        [Fact]
        public void Capture_OpensTheProject()
        {
            string l_strProject = Path.Combine(m_strFolder, m_strPCB + "_A60.opj");
            File.WriteAllLines(l_strProject, new[] { "(ExpressProject \"T_PCBA\"", "  (Configuration", "    (Netlist_TAB \"0\")", "  )", ")" });
            long l_lStart = StubLogLength();
            ClickTab("Capture...");
            Assert.Contains("Open " + l_strProject, StubLogSince(l_lStart, l_strProject));
            Assert.Contains("    (BOM_One_Part_Per_Line \"TRUE\")", File.ReadAllLines(l_strProject));
            // Capture is not seen running: the program says so after 10 s
            for (int i = 0; i < 150 && !m_Dialogs.Messages.Contains("Error : Capture has not been started within 10s"); i++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            Assert.Equal(new[] { "Error : Capture has not been started within 10s" }, m_Dialogs.Messages);
        }

        /// <summary>
        /// The PCBA in its A60 folder, with its schematic PDF, and beside it the layout PDF and tech
        /// file of its board in allegro\&lt;board&gt; (a60/a56 in lower case: the search patterns
        /// match case-sensitively here, unlike Windows)
        /// </summary>
        private string[] WritePDFs()
        {
            string l_strBoard = Path.Combine(m_strFolder, "allegro", "TBOARD901_01");
            Directory.CreateDirectory(Path.Combine(m_strFolder, "A60"));
            Directory.CreateDirectory(Path.Combine(l_strBoard, "PDF"));
            string[] l_strFiles = { Path.Combine(m_strFolder, "A60", m_strPCB + "_a60.pdf"), Path.Combine(l_strBoard, "PDF", "TBOARD901_01.pdf"),
                Path.Combine(l_strBoard, "TBOARD901_01-a56-PCB technical specification.pdf") };
            foreach (string l_strFile in l_strFiles)
                File.WriteAllText(l_strFile, "");
            File.WriteAllText(Path.Combine(m_strFolder, "allegro", "TBOARD901_01.brd"), "");
            Write("UPDATE `PCBAssembly` SET `Path`='" + (m_strFolder + @"\A60\").Replace("\\", "\\\\") + "' WHERE `PCB`='" + m_strPCB + "';");
            return l_strFiles;
        }

        /// <summary>
        /// The "Get PDF ..." buttons of the PCBA form find the schematic, layout and tech PDFs
        /// </summary>
        [Fact]
        public void GetPDF_FindsTheThreePDFs()
        {
            string[] l_strFiles = WritePDFs();
            ClickTab("Modify PCBA (C+DClic)");
            AddInDataBase l_form = Opened<AddInDataBase>();
            m_Dialogs.Answer("OK", "OK", "OK");
            foreach (Button l_button in Controls(l_form).OfType<Button>().Where(x_btn => x_btn.Text == "Get PDF ...").ToList())
                l_button.PerformClick();
            Assert.Equal(l_strFiles.Select(Path.GetFileName), new[] { "Schematic PDF", "Layout PDF", "PCB tech file" }.Select(x_str => Path.GetFileName(l_form.GetValue("PCBAssembly", x_str).Replace('\\', '/'))));
        }

        /// <summary>
        /// "Schematic PDF", "Layout PDF" and "Tech. file" of the PCBA tab hand the PDFs of the PCBA
        /// to the shell
        /// </summary>
        [Fact]
        public void OpenPDFs_HandedToTheShell()
        {
            string[] l_strFiles = WritePDFs();
            Write("UPDATE `PCBAssembly` SET `Schematic PDF`='" + l_strFiles[0] + "', `Layout PDF`='" + l_strFiles[1] + "', `PCB tech file`='" + l_strFiles[2] + "' WHERE `PCB`='" + m_strPCB + "';");
            long l_lStart = StubLogLength();
            ClickTab("Schematic PDF");
            ClickTab("Layout PDF");
            ClickTab("Tech. file");
            string l_strLog = StubLogSince(l_lStart, "a56");
            foreach (string l_strFile in l_strFiles)
                Assert.Contains("xdg-open [" + l_strFile + "]", l_strLog);
            Assert.Empty(m_Dialogs.Messages);
        }

        private static readonly string m_strStubLog = Environment.GetEnvironmentVariable("ZENRERO_STUB_LOG") ?? "/tmp/zenrero-stubs.log";

        private static long StubLogLength()
        {
            return File.Exists(m_strStubLog) ? new FileInfo(m_strStubLog).Length : 0;
        }

        /// <summary>
        /// What the stand-ins wrote to their log after x_lStart, once it holds x_strExpected (5 s at most)
        /// </summary>
        private static string StubLogSince(long x_lStart, string x_strExpected)
        {
            string l_strText = "";
            for (int i = 0; i < 50 && !l_strText.Contains(x_strExpected); i++)
            {
                System.Threading.Thread.Sleep(100);
                if (File.Exists(m_strStubLog))
                    l_strText = System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(m_strStubLog).Skip((int)x_lStart).ToArray());
            }
            return l_strText;
        }
    }

    /// <summary>
    /// Answers the modal dialogs of the jobs in turn, as their user would: each answer is the text of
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

        public JobDialogs()
        {
            m_Answers = new Queue<string>();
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
            {
                // A message of another thread is closed on its thread
                if (x_form.InvokeRequired)
                    x_form.BeginInvoke((Action)x_form.Close);
                else
                    x_form.Close();
            }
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

        /// <summary>
        /// Answers of the next dialogs, in the order they open
        /// </summary>
        public void Answer(params string[] x_strAnswers)
        {
            foreach (string l_strAnswer in x_strAnswers)
                m_Answers.Enqueue(l_strAnswer);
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
