using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using Newtonsoft.Json;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// BOM import and export and the delivery note export, through the Excel stand-in, with the
    /// settings of Parameters.JSON, on the T_EXCEL_ rows of the test database
    /// </summary>
    [Collection("Database")]
    public class BomExcelTests : IDisposable
    {
        private const string m_strPCB = "T_EXCEL_PCB_01_01A";
        private readonly ManageDataBase m_Db = TestDataBase.Create();
        private readonly JSONParameters m_Params = JsonConvert.DeserializeObject<JSONParameters>(
            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Parameters.JSON")));
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "T_EXCEL_" + Guid.NewGuid().ToString("N"));
        private string m_strDN = null;

        /// <summary>
        /// Two part numbers (Approved, Verified) of an approved case, and a PCBA whose folder is
        /// a new temporary one
        /// </summary>
        public BomExcelTests()
        {
            Cleanup();
            Write(MySQLRequestCreator.InsertInTable("Case", "Case=T_EXCEL_0603", "WorkflowStatus=3"));
            Write(MySQLRequestCreator.InsertInTable("PartNumber", "Part Number=T_EXCEL_R10K", "Short Description=Resistor 10k",
                "Case=T_EXCEL_0603", "Value=10k", "PCB_Footprint=R0603", "WorkflowStatus=3"));
            Write(MySQLRequestCreator.InsertInTable("PartNumber", "Part Number=T_EXCEL_C100N", "Short Description=Capacitor 100nF",
                "Case=T_EXCEL_0603", "Value=100nF", "PCB_Footprint=C0603", "WorkflowStatus=2"));
            Write(MySQLRequestCreator.InsertInTable("PCBAssembly", "PCB=" + m_strPCB, "Description=Test board", "Path=" + m_strFolder));
            Directory.CreateDirectory(m_strFolder);
            TestDataBase.LogInAs(m_Db, "admin");
            ManageWorkflow.Init(m_Db);
        }

        public void Dispose()
        {
            Cleanup();
            Directory.Delete(m_strFolder, true);
        }

        private void Cleanup()
        {
            // The log row of the delivery note sent
            if (m_strDN != null)
                Write(MySQLRequestCreator.DeleteTableRowFromCond("LogStock", MySQLRequestCreator.CreateCondition("LogStock", "Action", "Delivery note Modify [" + m_strDN + "]")));
            string[] l_strTables = { "BOMorder.PN", "BL.MFG Order", "MFGorder.MFG Order", "BOM.PCB", "PCBAssembly.PCB", "PartNumberAssembly.Part Number",
                "MfrPartNumber.Mfr Item No", "MfrName.Manufacturer Name", "PartNumber.Part Number", "Case.Case" };
            foreach (string[] l_strTableField in l_strTables.Select(x_str => x_str.Split(new[] { '.' }, 2)))
                Write(MySQLRequestCreator.DeleteTableRowFromCond(l_strTableField[0], MySQLRequestCreator.CreateCondition(l_strTableField[0], l_strTableField[1], "T_EXCEL*")));
        }

        /// <summary>
        /// Send a request of the test; its error message, if any, is closed and fails the test
        /// </summary>
        private void Write(string x_strRequest)
        {
            using (DialogAnswer l_answer = new DialogAnswer(null))
            {
                TestDataBase.ForceWrite(m_Db, x_strRequest);
                Assert.Empty(l_answer.Messages);
            }
        }

        /// <summary>
        /// A BOM as the import leaves it: R1, R2 of the resistor, C1 of the capacitor, and an
        /// unmounted R3 without status (as the legacy CIS import leaves a skipped line); the
        /// resistor has one MPN
        /// </summary>
        private void InsertBOM()
        {
            foreach (string l_strRow in new[] { "R1,T_EXCEL_R10K,10k,3,Resistor 10k", "R2,T_EXCEL_R10K,10k,3,Resistor 10k", "C1,T_EXCEL_C100N,100nF,2,Capacitor 100nF", "R3,T_EXCEL_R10K,NC,NULL,Resistor 10k" })
            {
                string[] l_strValues = l_strRow.Split(',');
                Write(MySQLRequestCreator.InsertInTable("BOM", "PCB=" + m_strPCB, "Part Reference=" + l_strValues[0], "Part Number=" + l_strValues[1],
                    "Value=" + l_strValues[2], "WorkflowStatus=" + l_strValues[3], "Short Description=" + l_strValues[4]));
            }
            Write(MySQLRequestCreator.InsertInTable("MfrName", "Manufacturer Name=T_EXCEL Mfr"));
            string l_strMfr = m_Db.SendRequest(MySQLRequestCreator.SelectInTable("MfrName", "ID", MySQLRequestCreator.CreateCondition("MfrName", "Manufacturer Name", "T_EXCEL Mfr")), ManageDataBase.Access.ForceRead).Rows[0][0].ToString();
            Write(MySQLRequestCreator.InsertInTable("MfrPartNumber", "Mfr Item No=T_EXCEL-MPN-1", "Manufacturer Name=" + l_strMfr));
            string l_strMPN = m_Db.SendRequest(MySQLRequestCreator.SelectInTable("MfrPartNumber", "ID", MySQLRequestCreator.CreateCondition("MfrPartNumber", "Mfr Item No", "T_EXCEL-MPN-1")), ManageDataBase.Access.ForceRead).Rows[0][0].ToString();
            Write(MySQLRequestCreator.InsertInTable("PartNumberAssembly", "Part Number=T_EXCEL_R10K", "Mfr Part Number ID=" + l_strMPN));
        }

        /// <summary>
        /// A BOM of OrCAD Capture (title lines, "Bill Of Materials" in A10, the header in row 12,
        /// lines from row 15; the lines after a line of quantity n repeat it, only their reference
        /// is read): the resistor R1, R2, the part given for C1, an unmounted R3
        /// </summary>
        private string WriteCaptureBOM(string x_strFile, string x_strPNofC1)
        {
            string l_strPath = Path.Combine(m_strFolder, x_strFile);
            using (XLWorkbook l_book = new XLWorkbook())
            {
                IXLWorksheet l_sheet = l_book.AddWorksheet("BOM");
                l_sheet.Cell("A1").Value = "T_EXCEL test board";
                l_sheet.Cell("A10").Value = "Bill Of Materials        December 14,2025      15:40:00";
                object[][] l_rows =
                {
                    new object[] { "Item", "Quantity", "Part Number", "Value", "Short Description", "Reference", "PCB Footprint", "WorkflowStatus" },
                    new object[0],
                    new object[0],
                    new object[] { 1, 2, "T_EXCEL_R10K", "10k", "Resistor 10k", "R1", "R0603", 3 },
                    new object[] { "", "", "", "", "", "R2", "R0603", 3 },
                    new object[] { 2, 1, x_strPNofC1, "100nF", "Capacitor 100nF", "C1", "C0603", 2 },
                    new object[] { 3, 1, "T_EXCEL_R10K", "NC", "Resistor 10k", "R3", "R0603", 3 }
                };
                for (int l_iRow = 0; l_iRow < l_rows.Length; l_iRow++)
                {
                    for (int l_iCol = 0; l_iCol < l_rows[l_iRow].Length; l_iCol++)
                        l_sheet.Cell(12 + l_iRow, 1 + l_iCol).Value = XLCellValue.FromObject(l_rows[l_iRow][l_iCol]);
                }
                l_book.SaveAs(l_strPath);
            }
            return l_strPath;
        }

        /// <summary>
        /// Text of the used cells of the first sheet, row by row (the exports write .xlsx content
        /// whatever the extension)
        /// </summary>
        private static List<string[]> ReadCells(string x_strPath)
        {
            using (XLWorkbook l_book = new XLWorkbook(new MemoryStream(File.ReadAllBytes(x_strPath))))
                return l_book.Worksheet(1).RangeUsed().Rows().Select(x_row => x_row.Cells().Select(x_cell => x_cell.GetFormattedString()).ToArray()).ToList();
        }

        /// <summary>
        /// References of the BOM of the PCBA with their PN, value and NoExport
        /// </summary>
        private string[] BOMRows()
        {
            return m_Db.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new[] { "Part Reference", "Part Number", "Value", "NoExport" },
                MySQLRequestCreator.CreateCondition("BOM", "PCB", m_strPCB)), ManageDataBase.Access.ForceRead).Rows.Cast<DataRow>()
                .Select(x_row => string.Join(" ", x_row.ItemArray)).OrderBy(x_str => x_str).ToArray();
        }

        /// <summary>
        /// As "Import BOM PN" of the PCBA tab: a BOM with an unknown PN is refused with that PN
        /// named; the right one is imported, with its report next to the file
        /// </summary>
        [Fact]
        public void ImportBOM()
        {
            ManageBOM l_bom = new ManageBOM(m_Db);
            using (DialogAnswer l_answer = new DialogAnswer(WriteCaptureBOM("bad.xlsx", "T_EXCEL_UNKNOWN")))
            {
                Assert.Equal(ErrorType.Critical, l_bom.ImportBOM(m_strPCB, m_Params.ImportBOM));
                Assert.Contains(l_answer.Messages, x_str => x_str.StartsWith("The PN 'T_EXCEL_UNKNOWN' defined in the BOM Import Excel file does not exist"));
            }
            Assert.Empty(BOMRows());

            using (DialogAnswer l_answer = new DialogAnswer(WriteCaptureBOM("good.xlsx", "T_EXCEL_C100N")))
                Assert.Equal(ErrorType.NoError, l_bom.ImportBOM(m_strPCB, m_Params.ImportBOM));
            Assert.Equal(new[] { "C1 T_EXCEL_C100N 100nF False", "R1 T_EXCEL_R10K 10k False", "R2 T_EXCEL_R10K 10k False", "R3 T_EXCEL_R10K NC False" }, BOMRows());
            string l_strReport = File.ReadAllText(Path.Combine(m_strFolder, "BOM_IMPORT.txt"));
            Assert.Contains("File name : good.xlsx", l_strReport);
            Assert.Contains(" 4 records read", l_strReport);
            Assert.EndsWith("Import OK\n0 Info\n0 Warning\n0 Error\n", l_strReport.Replace("\r", ""));
        }

        /// <summary>
        /// As "Export BOM PN/MPN" of the PCBA tab (expanded list): the PN/MPN file holds the
        /// title block, a line per PN with its references and a line per MPN
        /// </summary>
        [Fact]
        public void ExportBOM()
        {
            InsertBOM();
            DataTable l_table = m_Db.SendRequest(ManageBOM.GetPNforBomExportRequest(m_Params.ExportBOM.BOMTable.Conditions, m_strPCB));
            l_table = ManageDataTable.CondenseList(l_table, m_Params.ExportBOM.BOMTableCondensed).Item1;
            string l_strFile = Path.Combine(m_strFolder, m_strPCB + "_C70.xls");
            // Every PN is Verified or Approved: not a "not for production" BOM
            using (new DialogAnswer(l_strFile))
                Assert.Equal(ErrorType.Warning, new ManageBOM(m_Db).ExportBOM(m_strPCB, l_table, (ExportExcel)m_Params.ExportBOM.Clone(), (ExportExcel)m_Params.ExportBOMAssembly.Clone(), false));

            List<string[]> l_cells = ReadCells(l_strFile);
            Assert.Equal(new[] { "PCBA :", m_strPCB, "Description :", "Test board" }, l_cells.Skip(1).Take(2).SelectMany(x_row => x_row.Take(2)));
            int l_iHeader = l_cells.FindIndex(x_row => x_row[0] == "ID");
            Assert.Equal(new[] { "ID", "Part Number", "Description", "Part Reference", "PN Qty", "Comment", "Manufacturer", "MPN", "Status" }, l_cells[l_iHeader]);
            Assert.Equal(new[] { "1", "T_EXCEL_R10K", "Resistor 10k", "R1, R2", "2", "", "", "", "Approved" }, l_cells[l_iHeader + 1]);
            Assert.Equal(new[] { "2", "", "", "", "", "", "T_EXCEL Mfr", "T_EXCEL-MPN-1", "" }, l_cells[l_iHeader + 2]);
            Assert.Contains(l_cells, x_row => x_row[1] == "T_EXCEL_C100N" && x_row[3] == "C1");
            Assert.Contains(l_cells, x_row => x_row[1] == "Not Mounted" && x_row[3] == "R3");
            Assert.True(File.Exists(Path.Combine(m_strFolder, m_strPCB + "_C70_ASSEMBLY.xls")));
            Assert.Contains("1 PN without MPNs", File.ReadAllText(Path.Combine(m_strFolder, "BOM_EXPORT.txt")));
        }

        /// <summary>
        /// As "Send DN" of the manufacturing order window: the delivery note is written in the
        /// Delivery_Notes folder of the PCBA with its parts, and set as sent
        /// </summary>
        [Fact]
        public void SentDeliveryNote()
        {
            InsertBOM();
            Write(MySQLRequestCreator.InsertInTable("MFGorder", "MFG Order=T_EXCEL_MO1", "PCBA=" + m_strPCB, "Boards Qty=2"));
            Write(MySQLRequestCreator.InsertInTable("BL", "MFG Order=T_EXCEL_MO1"));
            string l_strCondition = MySQLRequestCreator.CreateCondition("BL", "MFG Order", "T_EXCEL_MO1");
            string l_strDN = m_strDN = m_Db.SendRequest(MySQLRequestCreator.SelectInTable("BL", "DN N°", l_strCondition), ManageDataBase.Access.ForceRead).Rows[0][0].ToString();
            Write(MySQLRequestCreator.InsertInTable("BOMorder", "DN N°=" + l_strDN, "PN=T_EXCEL_R10K", "Delivered Qty=4", "Unitary Qty=2"));
            Write(MySQLRequestCreator.InsertInTable("BOMorder", "DN N°=" + l_strDN, "PN=T_EXCEL_C100N", "Delivered Qty=2", "Unitary Qty=1"));
            Condition[] l_BOMCondition = new Condition[]
            {
                new Condition() { Table = "BOM", Restriction = "PCB=$CurrentPCB" },
                new Condition() { Table = "BOM", Restriction = "NoExport=0" },
                new Condition() { Table = "BOM", Restriction = "Value=!TP" },
                new Condition() { Table = "BOM", Restriction = "Value=!VIS" }
            };
            string l_strFile = Path.Combine(m_strFolder, "Delivery_Notes", "T_EXCEL_DN.xls");
            using (new DialogAnswer(l_strFile))
                Assert.True(new ManageStock(m_Db).SentDeliveryNote(l_strDN, m_Params.ExportDeliveryNote, l_BOMCondition));

            Assert.Equal(true, m_Db.SendRequest(MySQLRequestCreator.SelectInTable("BL", "Sent", l_strCondition), ManageDataBase.Access.ForceRead).Rows[0][0]);
            List<string[]> l_cells = ReadCells(l_strFile);
            Assert.Equal("DELIVERY NOTE N° " + l_strDN, l_cells[0][0]);
            int l_iHeader = l_cells.FindIndex(x_row => x_row[0] == "Item");
            Assert.Equal(new[] { "Item", "Part Number", "Description", "Quantity", "Unitary Qty" }, l_cells[l_iHeader]);
            Assert.Equal(new[] { "1", "T_EXCEL_C100N", "Capacitor 100nF", "2", "1" }, l_cells[l_iHeader + 1]);
            Assert.Equal(new[] { "2", "T_EXCEL_R10K", "Resistor 10k", "4", "2" }, l_cells[l_iHeader + 2]);
        }
    }

    /// <summary>
    /// Answers the dialogs of a job as its user would: a file dialog gets the file name and is
    /// confirmed, any other modal dialog is closed; the texts of the closed message boxes are kept
    /// </summary>
    public class DialogAnswer : IDisposable
    {
        // Mono's dialog forms: a common dialog's form knows its dialog, a message box its text
        private static readonly FieldInfo m_DialogOwner = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic).GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo m_MessageText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        private readonly Timer m_Timer = new Timer() { Interval = 100 };
        private readonly HashSet<Form> m_Answered = new HashSet<Form>();

        public List<string> Messages { get; } = new List<string>();

        public DialogAnswer(string x_strFileName)
        {
            m_Timer.Tick += delegate
            {
                foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal && m_Answered.Add(x_form)).ToList())
                {
                    FileDialog l_dialog = m_DialogOwner.DeclaringType.IsInstanceOfType(l_form) ? m_DialogOwner.GetValue(l_form) as FileDialog : null;
                    if (l_dialog != null)
                    {
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(l_dialog)).Text = x_strFileName;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(l_dialog)).PerformClick();
                    }
                    else
                    {
                        Messages.Add(m_MessageText.DeclaringType.IsInstanceOfType(l_form) ? (string)m_MessageText.GetValue(l_form) : l_form.Text);
                        l_form.Close();
                    }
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
