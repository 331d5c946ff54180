using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// The PCBA stock window (PCBA tab "Stock view") on a PCBA whose BOM, stock, preparation and
    /// sent parts are the T_PS_ rows of the test
    /// </summary>
    [Collection("Program")]
    public class PCBAStockTests : IDisposable
    {
        private const string m_strPCB = "T_PS_PCB_01_01A";
        private readonly ProgramFixture m_Program;
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "T_PS_" + Guid.NewGuid().ToString("N"));
        private readonly TabControl m_Tabs;
        private readonly TabPage m_PreviousTab;

        /// <summary>
        /// BOM: R1, R2 of T_PS_R (2 per board), C1 of T_PS_C, R3 not mounted. Stock of T_PS_R: 100
        /// free, 20 reserved for the PCBA, 7 reserved for another; T_PS_C: 50 on order for
        /// another. Order of 10 boards: 5 T_PS_C in preparation, 25 T_PS_R sent (5 to return).
        /// </summary>
        public PCBAStockTests(ProgramFixture x_program)
        {
            m_Program = x_program;
            m_Program.SignInAdmin();
            m_Tabs = m_Program.Main.Controls.Find("m_tabControl", true).Cast<TabControl>().Single();
            m_PreviousTab = m_Tabs.SelectedTab;
            Cleanup();
            Directory.CreateDirectory(m_strFolder);
            Sql("INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `WorkflowStatus`) VALUES ('T_PS_R', 'Resistor', 3), ('T_PS_C', 'Capacitor', 3);");
            Sql("INSERT INTO `PCBAssembly` (`PCB`, `Description`, `Designer`, `Path`) VALUES ('" + m_strPCB + "', 'Stock board', 'admin', '" + m_strFolder + "');");
            Sql("INSERT INTO `BOM` (`PCB`, `Part Reference`, `Part Number`, `Value`, `Short Description`) VALUES ('" + m_strPCB + "', 'R1', 'T_PS_R', '10k', 'Resistor'), "
                + "('" + m_strPCB + "', 'R2', 'T_PS_R', '10k', 'Resistor'), ('" + m_strPCB + "', 'C1', 'T_PS_C', '1u', 'Capacitor'), ('" + m_strPCB + "', 'R3', 'T_PS_R', 'NC', 'Resistor');");
            Sql("INSERT INTO `Stock` (`Part Number`, `Stock`, `Cabinet/Shelf`, `Drawer`, `Box`, `Reserved`, `On Order`, `Remark`) VALUES ('T_PS_R', 100, 'A', '1', '1', 0, 0, NULL), "
                + "('T_PS_R', 20, '" + m_strPCB + "', '', '', 1, 0, NULL), ('T_PS_R', 7, 'OTHER', '', '', 1, 0, NULL), ('T_PS_C', 50, 'Order', '', '', 0, 1, 'OTHER');");
            Sql("INSERT INTO `MFGorder` (`MFG Order`, `PCBA`, `Boards Qty`) VALUES ('T_PS_MO1', '" + m_strPCB + "', 10);");
            Sql("INSERT INTO `BL` (`MFG Order`, `Sent`) VALUES ('T_PS_MO1', 0), ('T_PS_MO1', 1);");
            Sql("INSERT INTO `BOMorder` (`DN N°`, `PN`, `Delivered Qty`, `Unitary Qty`) SELECT `DN N°`, IF(`Sent`, 'T_PS_R', 'T_PS_C'), IF(`Sent`, 25, 5), IF(`Sent`, 2, 1) FROM `BL` WHERE `MFG Order`='T_PS_MO1';");
        }

        public void Dispose()
        {
            foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form is PCBAStockDetails || x_form is PNDetails || x_form is PNStockView || x_form is ManufacturingOrder).ToList())
                l_form.Close();
            m_Program.Main.MTabPCBA.SetFilterValue("PCBAssembly", "PCB", "");
            m_Tabs.SelectedTab = m_PreviousTab;
            Cleanup();
            Directory.Delete(m_strFolder, true);
        }

        private void Cleanup()
        {
            Sql("DELETE `BOMorder` FROM `BOMorder` JOIN `BL` ON `BL`.`DN N°`=`BOMorder`.`DN N°` WHERE `BL`.`MFG Order` LIKE 'T\\_PS\\_%';");
            Sql("DELETE FROM `BL` WHERE `MFG Order` LIKE 'T\\_PS\\_%';");
            Sql("DELETE FROM `MFGorder` WHERE `MFG Order` LIKE 'T\\_PS\\_%';");
            Sql("DELETE FROM `Stock` WHERE `Part Number` LIKE 'T\\_PS\\_%';");
            Sql("DELETE FROM `BOM` WHERE `PCB`='" + m_strPCB + "';");
            Sql("DELETE FROM `PCBAssembly` WHERE `PCB`='" + m_strPCB + "';");
            Sql("DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'T\\_PS\\_%';");
        }

        private void Sql(string x_strRequest)
        {
            TestDataBase.ForceWrite(m_Program.DataBase, x_strRequest);
        }

        /// <summary>
        /// Selects the PCBA in the PCBA tab and clicks "Stock view"
        /// </summary>
        private PCBAStockDetails Open()
        {
            m_Tabs.SelectedTab = m_Tabs.TabPages["m_tabPCBA"];
            m_Program.Main.MTabPCBA.SetFilterValue("PCBAssembly", "PCB", m_strPCB);
            m_Program.Main.MTabPCBA.RefreshList();
            m_Program.Main.MTabPCBA.GoToRow("PCB", m_strPCB);
            m_Program.Main.MTabPCBA.ButtonCreated.Single(x_btn => x_btn.Text == "Stock view").PerformClick();
            Application.DoEvents();
            return Application.OpenForms.OfType<PCBAStockDetails>().Single();
        }

        private static void Click(PCBAStockDetails x_form, string x_strButton)
        {
            x_form.Controls.Find("m_PanelBtnBottom", true)[0].Controls.OfType<Button>().Single(x_btn => x_btn.Text == x_strButton).PerformClick();
            Application.DoEvents();
        }

        private static void View(PCBAStockDetails x_form, string x_strView)
        {
            ComboBox l_view = (ComboBox)x_form.Controls.Find("m_CBView", true)[0];
            l_view.SelectedItem = x_strView;
        }

        /// <summary>
        /// Rows of the shown view as "column=value" texts of the given columns
        /// </summary>
        private static string[] Rows(PCBAStockDetails x_form, params string[] x_strColumns)
        {
            return x_form.m_SqlListPCBAStock.CurrentDataTable.AsEnumerable()
                .Select(x_row => string.Join(" ", x_strColumns.Select(x_strCol => x_row[x_strCol].ToString()))).OrderBy(x_str => x_str).ToArray();
        }

        /// <summary>
        /// PS1: each view lists the BOM's PNs with their stock; the reserved box filters the
        /// stock (Indeterminate: free or reserved for this PCBA); Refresh reloads
        /// </summary>
        [Fact]
        public void ViewsShowTheBOMStockAndRefresh()
        {
            PCBAStockDetails l_form = Open();
            Assert.Equal(new[] { "T_PS_C 1 0 5", "T_PS_R 2 120 25" }, Rows(l_form, "Part Number", "Qty/board", "Stock Qty", "In prep/Sent Qty"));
            ((CheckBox)l_form.Controls.Find("m_CBReserved", true)[0]).CheckState = CheckState.Unchecked;
            Assert.Equal(new[] { "T_PS_C 0", "T_PS_R 100" }, Rows(l_form, "Part Number", "Stock Qty"));
            // The sums hold the PNs asked for alone: T_PS_R reserved for the PCBA is not in T_PS_C's
            ManageStock.ExtraFilter l_filter = new ManageStock.ExtraFilter() { m_reserved = CheckState.Indeterminate, m_reservedCriteria = m_strPCB, m_onOrder = CheckState.Indeterminate, m_onOrderCriteria = m_strPCB };
            Assert.Empty(new ManageStock(m_Program.DataBase).SumStockPN(new[] { "T_PS_C" }, l_filter).Rows);

            View(l_form, "Details");
            Assert.Equal(new[] { "T_PS_R 100 A" }, Rows(l_form, "Part Number", "Stock", "Cabinet/Shelf"));
            View(l_form, "All");
            Assert.Equal(new[] { "T_PS_C 50", "T_PS_R 100", "T_PS_R 20", "T_PS_R 7" }, Rows(l_form, "Part Number", "Stock"));
            View(l_form, "In prep.");
            Assert.Equal(new[] { "T_PS_C 5" }, Rows(l_form, "Part Number", "Delivered Qty"));
            View(l_form, "Pot. return");
            Assert.Equal(new[] { "T_PS_R 5" }, Rows(l_form, "Part Number", "Pot. Return"));

            View(l_form, "All");
            Sql("INSERT INTO `Stock` (`Part Number`, `Stock`, `Cabinet/Shelf`) VALUES ('T_PS_C', 3, 'B');");
            Click(l_form, "Refresh");
            Assert.Contains("T_PS_C 3", Rows(l_form, "Part Number", "Stock"));
        }

        /// <summary>
        /// PS2: "get PN" keeps only the selected PN, a second click clears the filter
        /// </summary>
        [Fact]
        public void GetPNFiltersTheSelectedPN()
        {
            PCBAStockDetails l_form = Open();
            l_form.m_SqlListPCBAStock.GoToRowWithValue("Part Number", "T_PS_C");
            Click(l_form, "get PN (S+DClic)");
            Assert.Equal(new[] { "T_PS_C" }, Rows(l_form, "Part Number"));
            Click(l_form, "Clear filter (S+DClic)");
            Assert.Equal(new[] { "T_PS_C", "T_PS_R" }, Rows(l_form, "Part Number"));
        }

        /// <summary>
        /// PS3: "Print..." writes the current view into the Excel file chosen, with its title
        /// </summary>
        [Fact]
        public void PrintExportsTheCurrentView()
        {
            PCBAStockDetails l_form = Open();
            View(l_form, "Details");
            string l_strFile = Path.Combine(m_strFolder, "stock.xlsx");
            using (new DialogAnswer(l_strFile))
                Click(l_form, "Print...");
            using (XLWorkbook l_book = new XLWorkbook(new MemoryStream(File.ReadAllBytes(l_strFile))))
            {
                string[] l_strCells = l_book.Worksheet(1).CellsUsed().Select(x_cell => x_cell.GetFormattedString()).ToArray();
                Assert.Contains("PCBA STOCK - DETAILS", l_strCells);
                Assert.Contains(m_strPCB + " - Stock board", l_strCells);
                Assert.Contains("T_PS_R", l_strCells);
            }
        }

        /// <summary>
        /// The buttons of the selected PN and of the PCBA open the PN details, the PN stock and the
        /// manufacturing order windows
        /// </summary>
        [Fact]
        public void ButtonsOpenThePNAndOrderWindows()
        {
            PCBAStockDetails l_form = Open();
            l_form.m_SqlListPCBAStock.GoToRowWithValue("Part Number", "T_PS_R");
            Click(l_form, "View PN/MPNs (DClic)");
            Click(l_form, "Stock (C+DClic)");
            Click(l_form, "Manufacturing order...");
            Assert.Equal("T_PS_R", Application.OpenForms.OfType<PNStockView>().Single().PartNumberSelected);
            Assert.Single(Application.OpenForms.OfType<PNDetails>());
            Assert.Equal(m_strPCB, Application.OpenForms.OfType<ManufacturingOrder>().Single().PCBASelected);
        }
    }
}
