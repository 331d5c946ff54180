/*
 * Implements the actions behind the PCBA details window, where each button works on the currently
 * selected PCBA or BOM reference. Most actions first check the PCBA row (exists, archived,
 * protected, BOM attached) through m_Main.RequestSimplifier, then query or write through
 * m_Main.DVPELEC and report by message box. Modified BOM references go out to and come back from a
 * semicolon CSV: ExportModifiedRef writes the quoted file, and ImportModifiedRef parses it with
 * CheckCsvLine and QuotesLogic, matches each row against the current BOM, and applies the accepted
 * rows. ToggleArchive, ToggleProtect and SetGrelecRights change the project folder and then the
 * PCBAssembly rows. The two InitList methods turn all of this into indexed button descriptors for
 * the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tools;
using Tools.CustomMessage;
using Tools.PCBRevision;
using GUI.Params;
using ZenreRo.Properties;
using Application = System.Windows.Forms.Application;
using Capture = ZenreRo.Properties.Resources;

namespace ZenreRo
{
    /// <summary>
    /// Keeps no state besides the main form reference, so every call reads the database and the
    /// form's current selection fresh. Several methods call each other, for example ToggleArchive
    /// and OpenCapture call ToggleProtect with warnings off, and the button lambdas call the
    /// import, delete and export methods.
    /// </summary>
    public class MainActionPCBADetails
    {
        #region Fields

        /// <summary>
        /// CheckCsvLine splits on the first character of this string only, so it must stay one
        /// character long. The export header, the export rows and the import header check all use
        /// it, so changing it changes the file format in both directions.
        /// </summary>
        private const string m_csvSeparator = ";";

        /// <summary>
        /// Owned by the caller and set once in the constructor. Every database call, helper query,
        /// parameter set and child form used below is reached through it.
        /// </summary>
        readonly MainForm m_Main;
        #endregion

        #region Constructors
        public MainActionPCBADetails(MainForm x_Main)
        {
            m_Main = x_Main;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Looks up the reference by BOM ID and deletes it only when its Added flag is set and the
        /// user confirms. It returns true only after the delete request was sent. When no row has
        /// that ID, nothing is shown and false is returned, so the caller skips the list refresh.
        /// </summary>
        public bool DeleteSelectedRef(string x_strBOMID)
        {
            bool bDeleteRef = false;
            DataTable compoTable;

            compoTable = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new[] { "Part Number", "Part Reference", "Added" }, MySQLRequestCreator.CreateCondition("BOM", "BOM ID", x_strBOMID)));
            if (compoTable.Rows.Count > 0)
            {
                // Compares text forms in upper case, so any casing of True passes. Any other
                // rendering of the flag, such as 1, takes the error branch and blocks the delete.
                if (compoTable.Rows[0]["Added"].ToString().ToUpper() == (true).ToString().ToUpper())
                {
                    DialogResult resultMessageBox = MessageBox.Show($"Do you want to delete the reference : {compoTable.Rows[0]["Part Reference"]}, corresponding to the PN : {compoTable.Rows[0]["Part Number"]}", "Delete reference", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (resultMessageBox != DialogResult.Yes)
                        return false;
                    bDeleteRef = true;
                }
                else
                {
                    MessageBox.Show("This is not a manual added reference : impossible to delete the reference", "Delete reference", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            if (bDeleteRef)
            {
                // The delete is keyed on the BOM ID alone, with the condition built by
                // concatenation, so the ID passed in must be the exact key of the row shown in the
                // confirmation.
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTableRowFromFieldValue("BOM", "BOM ID=" + x_strBOMID), ManageDataBase.Access.Write);
            }
            return bDeleteRef;
        }

        /// <summary>
        /// Writes every BOM row of the PCB with Modified=1 to a semicolon CSV that
        /// ImportModifiedRef can read back. The file is written only after the user picks a path,
        /// and the first line is the exact column list the importer checks.
        /// </summary>
        private void ExportModifiedRef(string x_pcb)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            string strFileName = "BOM_ModRef_" + x_pcb;
            saveFileDialog.FileName = strFileName;
            saveFileDialog.Filter = "Import/Export Files|*.csv|All files|*.*";
            string initFilePath = m_Main.RequestSimplifier.DataPCBA(x_pcb, "Path");
            // Starts in the PCBA's stored folder when it exists on disk, otherwise in a fixed
            // fallback directory.
            saveFileDialog.InitialDirectory = (Directory.Exists(initFilePath)) ? initFilePath : "V:\\EnCours";
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;

            Utils.WaitCursor();

            // Selects all columns, so the file carries every BOM column in table order, not a
            // chosen subset.
            DataTable modRefTable = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectAllInTable("BOM", MySQLRequestCreator.CreateCondition("BOM", new[] { $"PCB={x_pcb}", "Modified=1" })));
            List<string> modRefLines = new List<string>();

            // Retrieve the table columns name to keep the same order in the import/export
            string[] columnNames = modRefTable.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray();
            // ImportModifiedRef builds the same string from the live BOM table and requires an
            // exact match, so adding, renaming or reordering a BOM column makes older export files
            // unreadable.
            string dynamicHeader = string.Join(m_csvSeparator, columnNames);
            modRefLines.Add(dynamicHeader);

            foreach (DataRow row in modRefTable.Rows)
            {
                // The five free-text columns are wrapped in double quotes with inner quotes
                // doubled, so a separator or quote inside them survives the split on import. For
                // example, 10" cable becomes "10"" cable". Only this in-memory table is changed,
                // and no update is sent back to the database.
                row["Value"] = "\"" + row["Value"].ToString().Replace("\"", "\"\"") + "\"";
                row["Short Description"] = "\"" + row["Short Description"].ToString().Replace("\"", "\"\"") + "\"";
                row["PCB Footprint"] = "\"" + row["PCB Footprint"].ToString().Replace("\"", "\"\"") + "\"";
                row["ALT_SYMBOLS"] = "\"" + row["ALT_SYMBOLS"].ToString().Replace("\"", "\"\"") + "\"";
                row["Comment"] = "\"" + row["Comment"].ToString().Replace("\"", "\"\"") + "\"";
            }
            // Joins the raw ItemArray, so DBNull values come out as empty fields. The importer
            // turns empty fields back into DBNull.
            var lines = modRefTable.AsEnumerable().Select(row => String.Join(m_csvSeparator, row.ItemArray));
            modRefLines.AddRange(lines);

            Utils.DefaultCursor();
            // Finally create a csv file containing the modified references
            try
            {
                // Any failure while writing, such as the file being open elsewhere, is caught and
                // reported, and the method then ends without a return value.
                File.WriteAllLines(saveFileDialog.FileName, modRefLines);
                MessageBox.Show($"{modRefTable.Rows.Count} modified ref(s) have been exported to {saveFileDialog.FileName} file", "Export Modified Ref.", MessageBoxButtons.OK);
            }
            catch
            {
                MessageBox.Show($"Can't write in the Export file\nCheck if it's not already open", "Export Modified Ref.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Read all lines of a import file containing BOM info with modified references CSV separators
        /// Match all unique PN / Part Reference / PCB Footprint and Quantity with new BOM, if found :
        /// - Import the ref. if value not modified or replace value is it is modified
        /// - Modify the ref. state 'Modified' to 1
        /// - Import CMP / Comment / NoExport fields in the BOM into DB
        /// In all other cases, write the lines on a txt report file
        /// </summary>
        /// <returns>True if import succeeded else false</returns>
        private bool ImportModifiedRef(string x_pcb)
        {
            // Runs in four stages: pick the file and check the header, classify every data row
            // against the current BOM while building a text report, ask the user according to the
            // counters, then insert or update the accepted rows. The report is written and opened
            // at the end whether or not the import went ahead.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            string initFilePath = m_Main.RequestSimplifier.DataPCBA(x_pcb, "Path");
            if (!Directory.Exists(initFilePath))
                initFilePath = "V:\\EnCours";
            openFileDialog.InitialDirectory = initFilePath;
            openFileDialog.Filter = "Import/Export Files|*.csv|All files|*.*";
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return false;

            // The rows of this query are cleared before use. It supplies only the column schema,
            // which serves for the header check and as the container for the accepted rows.
            DataTable dbBomTable = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectAllInTable("BOM", MySQLRequestCreator.CreateCondition("BOM", "PCB=1")));
            // Retrieve the table columns name to create a Headers criteria
            string[] columnNames = dbBomTable.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray();
            string dynamicHeader = string.Join(m_csvSeparator, columnNames);

            string[] lines;
            try
            {
                lines = File.ReadAllLines(openFileDialog.FileName);
            }
            catch
            {
                MessageBox.Show($"Can't read the modified ref. import file\nCheck if it's not already open", "Import Modified Ref.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Must have a header check
            if (lines.Length == 0 || lines[0] != dynamicHeader)
            {
                // The first line must equal the joined column names exactly, including order and
                // case. An empty file is rejected here too.
                MessageBox.Show($"The columns in the import file does not correspond to the DataTable columns to be imported\nImpossible to Import", "Import Modified Ref.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            Utils.WaitCursor();
            // Everything appended from here on goes into the report file at the end, including the
            // criteria legend that explains the case codes (2a, 3b and so on) used in each row's
            // entry.
            StringBuilder strBuilderReport = new StringBuilder();
            // Header
            strBuilderReport.AppendLine("***************************************************");
            strBuilderReport.AppendLine("****** BOM modified references Import report ******");
            strBuilderReport.AppendLine("***************************************************");

            // Check header
            strBuilderReport.AppendLine();
            strBuilderReport.AppendLine("---------------------------------------------------");
            strBuilderReport.AppendLine("Header Check OK:");
            strBuilderReport.AppendLine(dynamicHeader);

            // Lines count
            strBuilderReport.AppendLine();
            strBuilderReport.AppendLine("---------------------------------------------------");
            strBuilderReport.AppendLine("Check Import match criteria with new BOM is based on: ");
            strBuilderReport.AppendLine(" 1- PN AND Part Reference AND PCB_Footprint AND Quantity match, then");
            strBuilderReport.AppendLine(" 2a- if 1- returns a number of matches >1, ERROR: user must fix the error (BOM incoherence with multiple records) else");
            strBuilderReport.AppendLine(" 2b- if 1- returns 0 match and the imported ref. is not marked as' added', the import ref. is not imported in the new BOM (NOT MATCH) else");
            strBuilderReport.AppendLine(" 2c- if 1- returns 0 match and the imported ref. is marked as 'added' then goto 4a else");
            strBuilderReport.AppendLine(" 2d- if 1- returns 1 match then");
            strBuilderReport.AppendLine(" 3a- if value match => the import ref. is imported (IMPORTED) else");
            strBuilderReport.AppendLine(" 3b- if value mismatch but Import or BOM Value = NC, RP OR SC => the import ref. can be imported (WARNING) if user accepts else");
            strBuilderReport.AppendLine(" 3c- if value mismatch => ERROR: user must fix the error (VALUE incoherence)");
            strBuilderReport.AppendLine(" 4a- if added ref exists : the import ref. is not imported in the new BOM (REF EXISTS) else");
            strBuilderReport.AppendLine(" 4b- if added ref does not exist : the import ref. is imported (IMPORTED) in the new BOM with same ref and current DB PN (not import PN properties)");
            strBuilderReport.AppendLine();
            strBuilderReport.AppendLine("Columns imported (if not empty in import file): Short Description, Comment, NoExport, Added, SC_PN");

            strBuilderReport.AppendLine();
            strBuilderReport.AppendLine("---------------------------------------------------");
            strBuilderReport.AppendLine("Reading Import file with matching check:");
            // These counters decide the outcome. Errors block the import, not-match and
            // existing-ref rows need one confirmation, and warnings need their own confirmation.
            // The report summary also adds them up.
            int nb_import_ok = 0;
            int nb_warning_import = 0;
            int nb_error = 0;
            int nb_not_match = 0;
            int nb_new_ref = 0;

            // Runs parallel to dbBomTable.Rows. Every Rows.Add is paired with exactly one Add
            // here, so index i in the apply loop finds the BOM ID to update, or "*NEW*" for an
            // insert.
            List<string> idToUpdate = new List<string>();
            // Copy of the current BOM structure
            dbBomTable.Clear();
            for (int i = 1; i < lines.Length; i++)
            {
                // Returns an array sized to the column count. A line with fewer fields leaves
                // trailing entries null, and those become DBNull in the row below.
                string[] fields = CheckCsvLine(lines[i], columnNames.Length);

                DataRow newRow = dbBomTable.NewRow();
                for (int j = 0; j < dbBomTable.Columns.Count; j++)
                {
                    // The export writes NULL as an empty field
                    newRow[j] = string.IsNullOrEmpty(fields[j]) ? (object)DBNull.Value : fields[j];
                }
                string newPN = newRow["Part Number"].ToString();
                string newPartRef = newRow["Part Reference"].ToString();
                string newPCBFootprint = newRow["PCB Footprint"].ToString();
                string newShortDesc = newRow["Short Description"].ToString();
                string newValue = newRow["Value"].ToString();
                string newPartQty = newRow["Quantity"].ToString();
                // Added is a boolean column, so the field must hold a value convertible to a
                // boolean. An empty field becomes DBNull and cannot be cast here.
                bool newRowAdded = (bool)newRow["Added"];

                // A match needs the same PCB, Part Number, Quantity, Part Reference and PCB
                // Footprint. Value is left out on purpose, because the single-match branch
                // compares it separately.
                DataTable dbBomTableMatchCriteria = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectAllInTable("BOM", MySQLRequestCreator.CreateCondition("BOM", $"PCB={x_pcb}", $"Part Number={newPN}", $"Quantity={newPartQty}", $"Part Reference={newPartRef}", $"PCB Footprint={newPCBFootprint}")));

                // Several BOM rows with the same five criteria make the target ambiguous, so the
                // row counts as an error and is not queued.
                if (dbBomTableMatchCriteria.Rows.Count > 1)
                {
                    // case 2a	ERROR: user must fix the error (BOM incoherence with multiple records)
                    strBuilderReport.AppendLine($"Error          : import ref. has been found more than once in current BOM, import ref=Ref:{newPartRef}, PN:{newPN}, Desc:{newShortDesc}, Value:{newValue} on import file line {i}");
                    nb_error++;
                }
                else if (dbBomTableMatchCriteria.Rows.Count == 0)
                {
                    if (newRowAdded)
                    {
                        // case 2c-	if 1- returns 0 match and the imported ref. is marked as 'added' then goto 4a
                        DataTable dbBomTableMatchRefExist = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectAllInTable("BOM", MySQLRequestCreator.CreateCondition("BOM", new[] { $"PCB={x_pcb}", $"Part reference={newPartRef}" })));
                        if (dbBomTableMatchRefExist.Rows.Count == 0)
                        {
                            // case 4b	if added ref does not exist : the import ref. is imported (IMPORTED) in the new BOM with same ref and current DB PN (not import PN properties)
                            if (m_Main.RequestSimplifier.PNExist(newPN))
                            {
                                // case 4b-	if added ref does not exist and PN exists: the import ref. is imported (IMPORTED) in the new BOM with same ref and current DB PN (not import PN properties)
                                strBuilderReport.AppendLine($"Import Added OK: import line {i}, ref:{newPartRef}, PN:{newPN}, value:{newValue}");
                                strBuilderReport.AppendLine("               : (info) current DB PN properties will be imported");
                                dbBomTable.Rows.Add(newRow);
                                // The marker tells the apply loop to insert a new BOM row instead
                                // of updating one by ID.
                                idToUpdate.Add("*NEW*");
                                nb_import_ok++;
                            }
                            else
                            {
                                strBuilderReport.AppendLine($"Error          : Added import ref. PN does not exists, import line {i}, ref:{newPartRef}, PN:{newPN}, value:{newValue}");
                                nb_error++;
                            }
                        }
                        else
                        {
                            // error : new ref to be added already exists into BOM
                            strBuilderReport.AppendLine($"Add Ref Exists : import ref. already exists in BOM, import line {i}, ref:{newPartRef}, PN:{newPN}, value:{newValue}");
                            // Counted separately from errors, so it asks for confirmation instead
                            // of blocking the import.
                            nb_new_ref++;
                        }
                    }
                    else
                    {
                        // case 2b	if 1- returns 0 match and the imported ref. is not marked as' added, the import ref. is not imported in the new BOM (NOT MATCH)
                        strBuilderReport.AppendLine($"Not Match      : import ref. does not match in new BOM, import line {i}, ref:{newPartRef}, PN:{newPN}, value:{newValue}");
                        nb_not_match++;
                    }
                }
                else
                {
                    // case 2d- if 1- returns 1 match then, check the values
                    string oldValue = dbBomTableMatchCriteria.Rows[0]["Value"].ToString();
                    // case 3a- if value match => the import ref. is imported (IMPORTED)
                    if (newValue != oldValue)
                    {
                        // a difference has been detected on the value, check if a warning or an error
                        // case 3b- if value mismatch but Import or BOM Value = NC, RP OR SC => the import ref. can be imported (WARNING) if user accepts
                        string strUpValNew = newValue.ToUpper();
                        string strUpValBOM = oldValue.ToUpper();
                        // The comparison ignores case, and SC, RP or NC on either side turns a
                        // mismatch into a warning. For example, import "nc" against BOM "10k"
                        // gives a warning and the row is queued, while "10k" against "4k7" gives
                        // an error.
                        if (strUpValNew != "SC" && strUpValNew != "RP" && strUpValNew != "NC" && strUpValBOM != "SC" && strUpValBOM != "NC" && strUpValBOM != "RP")
                        {
                            // case 3c- if value mismatch	
                            strBuilderReport.AppendLine($"Error          : import ref. value differs from BOM value, import line {i}, ref:{newPartRef}, PN:{newPN}, value:{newValue}");
                            nb_error++;
                        }
                        else
                        {
                            // SC, RP or NC in import file or BOM value is a non mentionned /  don't matter part : we can import the value but show a warning
                            strBuilderReport.AppendLine($"Warning        : import or BOM ref. is SC, RP or NC and differs from the BOM value, import line {i}, ref:{newPartRef}, PN:{newPN}, value:{newValue}");

                            // The short description is not part of matching. A different one is
                            // only noted in the report, and the update later overwrites the BOM
                            // description when the imported one is not empty.
                            if (newShortDesc != dbBomTableMatchCriteria.Rows[0]["Short Description"].ToString())
                                strBuilderReport.AppendLine($"               : (info) import short description is different and will be imported: {newShortDesc}");

                            dbBomTable.Rows.Add(newRow);
                            // Queues the matched row's key, so the update targets that exact BOM
                            // row.
                            idToUpdate.Add(dbBomTableMatchCriteria.Rows[0]["BOM ID"].ToString());
                            nb_warning_import++;
                        }
                    }
                    else
                    {
                        // Values are equal, so the row is queued as a normal import with no user
                        // question.
                        strBuilderReport.AppendLine($"Import OK      : import line {i}, ref:{newPartRef}, PN:{newPN}, value:{newValue}");

                        if (newShortDesc != dbBomTableMatchCriteria.Rows[0]["Short Description"].ToString())
                            strBuilderReport.AppendLine($"               : (info) import short description different and will be imported: {newShortDesc}");

                        dbBomTable.Rows.Add(newRow);
                        idToUpdate.Add(dbBomTableMatchCriteria.Rows[0]["BOM ID"].ToString());
                        nb_import_ok++;
                    }
                }
            }
            strBuilderReport.AppendLine();
            strBuilderReport.AppendLine("Pre-Matching check between Import & current BOM:");
            // Counts every line after the header, blank ones included, so this total can exceed
            // the sum of the category counters.
            strBuilderReport.AppendLine($"  {lines.Length - 1} ref(s) read in import file");
            strBuilderReport.AppendLine();
            strBuilderReport.AppendLine($"Not imported = {nb_error + nb_not_match + nb_new_ref}:");
            strBuilderReport.AppendLine($"  {nb_error} error(s) found (2a/3c- condition)");
            strBuilderReport.AppendLine($"  {nb_not_match} mismatching ref(s) found (2b- condition)");
            strBuilderReport.AppendLine($"  {nb_new_ref} already existing ref(s) for added ref(s) found (4a- condition)");
            strBuilderReport.AppendLine();
            strBuilderReport.AppendLine($"Potential imported = {nb_warning_import + nb_import_ok}:");
            strBuilderReport.AppendLine($"  {nb_warning_import} warning(s) found (3b condition)");
            strBuilderReport.AppendLine($"  {nb_import_ok} potential ref(s) to import found (3a/4b- condition)");

            // The report sits beside the import file with "_report.txt" added to its base name.
            // For example, mods.csv gives mods_report.txt.
            string dirPath = Path.GetDirectoryName(openFileDialog.FileName);
            string fileName = Path.GetFileNameWithoutExtension(openFileDialog.FileName) + "_report.txt";
            string reportPath = $"{dirPath}\\{fileName}";
            bool isCancel = false;
            Utils.DefaultCursor();
            // Any error stops the import outright. Otherwise, not-matched or already-existing rows
            // need one OK before continuing.
            if (nb_error > 0)
            {
                MessageBox.Show($"{nb_error} errors where found during the import, import is impossible, please first fix errors by checking the report file {reportPath}", "Import Modified Ref.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                isCancel = true;
            }
            else if (nb_not_match > 0 || nb_new_ref > 0)
            {
                // Ask for a complementary verification if error found, if warning found no mandatory to ask again
                if (MessageBox.Show($"{nb_not_match} mismatching ref(s) / {nb_new_ref} already existing ref(s) where found during the import.\nAre you sure you want to continue (OK) or cancel and check the report file {reportPath} ?", "Import Modified Ref.", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    isCancel = true;
            }
            // Asked separately and only when nothing has cancelled yet, so a user who accepted the
            // not-match question is still asked about the warnings.
            if (nb_warning_import > 0 && !isCancel)
            {
                if (MessageBox.Show($"{nb_warning_import} warnings ref(s) will be imported.\nAre you sure you want to continue ?", "Import Modified Ref.", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    isCancel = true;
            }

            // Import the DB table
            if (!isCancel)
            {
                Utils.WaitCursor();
                strBuilderReport.AppendLine();
                strBuilderReport.AppendLine("---------------------------------------------------");
                strBuilderReport.AppendLine($"Import {dbBomTable.Rows.Count} ref(s) into database...");

                // Walks the accepted rows in the order they were queued. idToUpdate[i] says
                // whether row i is inserted or updates an existing BOM ID.
                for (int i = 0; i < dbBomTable.Rows.Count; i++)
                {

                    if (idToUpdate[i] == "*NEW*")
                    {
                        //New ref (Added=1) : we have to insert a new row with the required column
                        
                        // Copy all additional info from the PN data
                        string newPN = dbBomTable.Rows[i]["Part Number"].ToString();

                        // Loads the part number's stored properties. The new BOM row takes Value,
                        // description, footprint and symbols from here, not from the import file.
                        DataTable PNArray = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PartNumber", new[] { "Part Number", "Value", "Short Description", "PCB_Footprint", "ALT_SYMBOLS" }, MySQLRequestCreator.CreateCondition(new[] { new Condition() { Table = "PartNumber", Restriction = "Part Number=" + newPN } }, true)));

                        // Only the designator and Comment come from the import line. Quantity is
                        // fixed at 1, Item Number at 0, BOM ID at NULL, NoExport at 0, SC_PN at
                        // NULL, and both Modified and Added are set to 1, so the reference can
                        // later be deleted by DeleteSelectedRef.
                        m_Main.DVPELEC.SendRequest(MySQLRequestCreator.InsertInTable("BOM",
                            $"PCB={x_pcb}",
                            "Item Number=0",
                            "Quantity=1",
                            $"Value={PNArray.Rows[0]["Value"]}",
                            $"Short Description={PNArray.Rows[0]["Short Description"]}",
                            $"Part Number={newPN}",
                            $"Part Reference={dbBomTable.Rows[i]["Part Reference"]}",
                            "BOM ID=NULL",
                            $"PCB Footprint={PNArray.Rows[0]["PCB_Footprint"]}",
                            $"ALT_SYMBOLS={PNArray.Rows[0]["ALT_SYMBOLS"]}",
                            $"Comment={dbBomTable.Rows[i]["Comment"]}",
                            "NoExport=0",
                            "Modified=1",
                            "Added=1",
                            "SC_PN=NULL"), ManageDataBase.Access.Write);
                    }
                    else
                    {
                        // Here, we are updating an existing row
                        List<string> columns = new List<string>();
                        // Value, Modified and NoExport are always written. Short Description and
                        // Comment are written only when the import field is not empty, so an empty
                        // field keeps the BOM's current text.
                        string bomVal = dbBomTable.Rows[i]["Value"].ToString();
                        string bomDesc = dbBomTable.Rows[i]["Short Description"].ToString();
                        string bomComment = dbBomTable.Rows[i]["Comment"].ToString();
                        // NoExport must hold a boolean in the import file. The cast needs a
                        // non-empty field, and the result becomes 1 or 0 for the update.
                        string bomNoExport = ((bool)dbBomTable.Rows[i]["NoExport"] == true) ? "1" : "0";
                        if (!String.IsNullOrEmpty(bomDesc))
                            columns.Add($"Short Description={bomDesc}");
                        columns.Add($"Value={bomVal}");
                        columns.Add("Modified=1");
                        if (!String.IsNullOrEmpty(bomComment))
                            columns.Add($"Comment={bomComment}");
                        columns.Add($"NoExport={bomNoExport}");
                        // SC_PN is copied only when the imported value is SC or RP in any casing.
                        // For other values, the BOM's SC_PN is left as it is.
                        if (bomVal.ToUpper() == "SC" || bomVal.ToUpper() == "RP")
                            columns.Add($"SC_PN={dbBomTable.Rows[i]["SC_PN"].ToString()}");

                        // Check we have empty "OldFieldValue" ...
                        string sOldVal = m_Main.RequestSimplifier.DataBOM(idToUpdate[i], "OldFieldValue");
                        if (String.IsNullOrEmpty(sOldVal))
                        {
                            // If yes, update the current PN and Desc.
                            columns.Add($@"OldFieldValue=Val:{m_Main.RequestSimplifier.DataBOM(idToUpdate[i], "Value")}|SDesc:{m_Main.RequestSimplifier.DataBOM(idToUpdate[i], "Short Description")}");
                        }

                        // Updates only the row with the BOM ID that was matched during
                        // classification.
                        m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("BOM",
                            columns.ToArray(),
                            MySQLRequestCreator.CreateCondition("BOM", "BOM ID", idToUpdate[i])));
                    }

                    
                }

                strBuilderReport.AppendLine();
                strBuilderReport.AppendLine("---------------------------------------------------");
                // Uses the queued row count, which counts warnings and normal imports together.
                string strCompleted = $"Import succeeded : read {lines.Length - 1} references from import file and imported {dbBomTable.Rows.Count} references to new BOM";
                strBuilderReport.AppendLine(strCompleted);
                Utils.DefaultCursor();
                MessageBox.Show(strCompleted, "Import Modified Ref.", MessageBoxButtons.OK);
            }

            // Runs in every outcome, including cancel and error, so the user always gets the
            // report with the line-by-line classification.
            try
            {
                File.WriteAllText(reportPath, strBuilderReport.ToString());
                Utils.ShellOpen(reportPath);
                
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("'" + reportPath + "' report file not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch
            {
                MessageBox.Show("Can't write in the report file " + reportPath + "\nCheck if it's not already open", "Import Modified Ref.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            // True only when the user went through with the import. The button handler then
            // refreshes the BOM lists.
            return (!isCancel);
        }

        /// <summary>
        /// Rebuilds the fields of one CSV line whose quoted fields may contain the separator. The
        /// line is split on every semicolon, and pieces are rejoined while the running count of
        /// quotes is odd. For example, a;"x;y";b splits into a, "x, y", b. The piece "x has one
        /// quote, so it is joined with y" into "x;y", which QuotesLogic then turns into x;y, giving
        /// the fields a, x;y, b.
        /// </summary>
        private string[] CheckCsvLine(string x_row, int x_nbColumns)
        {
            string[] rowElements = x_row.Split(m_csvSeparator[0]);
            string[] fields = new string[x_nbColumns];
            StringBuilder sb = new StringBuilder();
            int i = 0;
            int j = 0;
            while (i < rowElements.Count())
            {
                // An even count, including zero, means the piece is a whole field, either unquoted
                // or quoted with all inner quotes doubled.
                if (rowElements[i].Count(x => x == '\"') % 2 == 0)
                    // case #1 no or 2 (“”) no copy paste semi colon needed
                    fields[j] = QuotesLogic(rowElements[i]);
                else if (rowElements[i].Count(x => x == '\"') % 2 != 0)
                {
                    // case #2 1 (“”) copy paste semi colon needed until another occurrence of (“) found
                    int Count = rowElements[i].Count(x => x == '\"');
                    sb.Clear();
                    // Keeps adding the next piece, with the separator put back, until the quotes
                    // balance. The separator that sat inside the quoted text is restored this way.
                    while (Count % 2 != 0)
                    {
                        sb.Append(rowElements[i] + m_csvSeparator);
                        i++;
                        Count += rowElements[i].Count(x => x == '\"');

                    }
                    sb.Append(rowElements[i]);
                    fields[j] = QuotesLogic(sb.ToString());
                }
                // i moves past the last piece used and j to the next output field, so j counts
                // rebuilt fields, not split pieces.
                i++;
                j++;
            }
            return fields;
        }

        /// <summary>
        /// Remove the extra " put by import tool e.g. at begining and end of string e.g. "RES 100 OHM"
        /// and copy past ;
        /// </summary>
        /// <param name="x_strIn">the texte with quotes and semi colon to test e.g. "RES 1000hm""RES 2560""RES 100.222"</param>
        /// <returns>the cleanned texte e.g. RES 100 OHM RES 2560 RES 100.222</returns>
        private string QuotesLogic(string x_strIn)
        {
            // Only a field that both starts and ends with a quote is changed. The outer quotes are
            // removed, and then each doubled quote collapses to one, scanning from the end. For
            // example, "10"" cable" becomes 10" cable, while an unquoted field comes back
            // unchanged.
            StringBuilder sb = new StringBuilder(x_strIn);
            // if 1st occurrence is (“) remove
            if (sb.ToString().StartsWith("\"") && sb.ToString().EndsWith("\""))
            {
                sb.Remove(0, 1);
                sb.Remove(sb.Length - 1, 1);
                for (int i = sb.Length - 1; i > 0; i--)
                {
                    if (sb[i] == '\"' && sb[i - 1] == '\"')
                        sb.Remove(i, 1);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Runs the same three checks as ImportBom, then hands over to ToolsBOM.ImportExtBOM. Every
        /// rejection path returns true after its message, so the button handler still refreshes the
        /// lists. Ok and Warning results both count as success.
        /// </summary>
        public bool ImportExtBom(string x_strPCB)
        {
            ErrorType retImport = ErrorType.Ok;
            if (!m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                MessageBox.Show("PCBA not found, please select a PCB in the list", "Import BOM", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            // Check that the PCBA is not archived
            if (m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Archived") == (true).ToString())
            {
                MessageBox.Show($"The PCB {x_strPCB} is archived : can not import BOM", "Import BOM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }

            // Check that a BOM is not already attached to the selected PCBA
            if (m_Main.RequestSimplifier.IsBOMAttachedToPCBA(x_strPCB))
            {
                MessageBox.Show("A BOM is already attached to this PCBA\nPlease delete it first before importing a new one", "Import BOM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }

            Utils.WaitCursor();
            // The wait cursor is restored right after the import tool returns.
            retImport = m_Main.ToolsBOM.ImportExtBOM(x_strPCB);
            Utils.DefaultCursor();
            return (retImport == ErrorType.Ok || retImport == ErrorType.Warning);
        }

        /// <summary>
        /// Refuses when the PCBA is unknown, archived or already has a BOM, then delegates the
        /// import to ToolsBOM with the import parameters. As in ImportExtBom, rejections return
        /// true, and Ok or Warning means success.
        /// </summary>
        public bool ImportBom(string x_strPCB)
        {
            ErrorType retImport = ErrorType.Ok;
            if (!m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                MessageBox.Show("PCBA not found, please select a PCB in the list", "Import BOM", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            // Check that the PCBA is not archived
            if (m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Archived") == (true).ToString())
            {
                MessageBox.Show($"The PCB {x_strPCB} is archived : can not import BOM", "Import BOM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }

            // Check that a BOM is not already attached to the selected PCBA
            if (m_Main.RequestSimplifier.IsBOMAttachedToPCBA(x_strPCB))
            {
                MessageBox.Show("A BOM is already attached to this PCBA\nPlease delete it first before importing a new one", "Import BOM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }

            Utils.WaitCursor();
            retImport = m_Main.ToolsBOM.ImportBOM(x_strPCB, m_Main.Params.ImportBOM);
            Utils.DefaultCursor();
            return (retImport == ErrorType.Ok || retImport == ErrorType.Warning);
        }

        /// <summary>
        /// Deletes the PCBA's BOM rows and resets its import state. With x_bWarning false, no
        /// question is asked and every row is deleted, including manually added ones. The return
        /// value is true when the delete went ahead, and also when the PCBA was not found.
        /// </summary>
        public bool DeleteBom(string x_strPCB, bool x_bWarning)
        {
            bool isDeleteOk = true;
            if (!m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                MessageBox.Show("PCBA not found, please select a PCB in the list", "Delete BOM", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return isDeleteOk;
            }

            // Check that the PCBA is not archived
            if (m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Archived").ToUpper() == (true).ToString().ToUpper())
            {
                MessageBox.Show($"The PCB {x_strPCB} is archived : can not delete BOM", "Delete BOM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The questions are asked only when a BOM is attached. Without one, isDeleteOk stays
            // true and the delete below still runs, clearing the import fields.
            if (x_bWarning)
            {
                if (m_Main.RequestSimplifier.IsBOMAttachedToPCBA(x_strPCB))
                {

                    switch (MessageBox.Show("Do you want to delete the BOM attached to the PCBA " + x_strPCB + " ?", "Delete BOM", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        case DialogResult.Yes:
                            // Check first if the BOM is modified and if we want to delete modified BOM
                            if (m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new[] { "PCB" }, MySQLRequestCreator.CreateCondition("BOM", $"PCB={x_strPCB}", "Modified=1", "Added=0"))).Rows.Count > 0)
                            {
                                if (MessageBox.Show("There is some modified references into this BOM, do you want to continue ?", "Delete BOM", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                    isDeleteOk = false;
                            }
                            break;
                        case DialogResult.No:
                            isDeleteOk = false;
                            break;
                    }
                }
            }
            if (isDeleteOk)
            {
                // Delete the BOM if only have PCBAAssembly not archived and safe to delete
                string strRequestCondition = MySQLRequestCreator.CreateCondition("BOM", "PCB", x_strPCB);
                // Check that some references where not added
                if (x_bWarning)
                {
                    // Added rows are counted separately, so the user can keep manual references
                    // while the imported ones are removed.
                    if (m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new[] { "PCB" }, MySQLRequestCreator.CreateCondition("BOM", new[] { $"PCB={x_strPCB}", "Added=1" }))).Rows.Count > 0)
                    {
                        if (MessageBox.Show("There is some manual added references in this BOM, do you want to remove them also ?", "Delete BOM", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                            strRequestCondition += " AND " + MySQLRequestCreator.CreateCondition("BOM", "Added", "0");
                    }
                }
                ManageLog.SetLog("Delete all BOM references", $"PCBA:{x_strPCB}");
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTableRowFromCond("BOM", strRequestCondition), ManageDataBase.Access.Write);
                // Clears Date Import and Import OK on the PCBAssembly row even when manual
                // references were kept.
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly", new[] { "Date Import=NULL", "Import OK=0" }, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_strPCB)), ManageDataBase.Access.Write);
                // Refresh the PCBA tab datagrid
                m_Main.m_ActTabPCBA.ActionOnRefreshPCBA(false);
            }

            return isDeleteOk;
        }

        /// <summary>
        /// Produces a production BOM through ToolsBOM.ExportBOM after the checks pass. It refuses
        /// protected PCBAs and any wrong SC_PN, and asks before exporting part numbers that are not
        /// production released. Then the user chooses the condensed or the dash-condensed layout.
        /// It returns Nok on every refusal or cancel, and otherwise the export tool's result.
        /// </summary>
        public ErrorType ExportBom(string x_strPCB)
        {
            ErrorType isExportOk = ErrorType.Nok;

            if (!m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                MessageBox.Show("PCBA not found, please select a PCB in the list", "PCBAStockView", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return isExportOk;
            }

            // Check that the PCBA is not protected
            if (m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Protected").ToUpper() == "True".ToUpper())
            {
                MessageBox.Show($"The PCB {x_strPCB} is protected : can not unprotect archive directory : export aborted", "BOM Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return isExportOk;
            }

            // The selection rules come from the export parameters, so the columns the later filter
            // relies on (WorkflowStatus, Part Number) must be part of that request.
            string strRequestFinal = ManageBOM.GetPNforBomExportRequest(m_Main.Params.ExportBOM.BOMTable.Conditions, x_strPCB);
            DataTable table = m_Main.DVPELEC.SendRequest(strRequestFinal);

            // Check that no SC_PN wrong for required ref.
            string[] sAllWrongSC_PN = m_Main.RequestSimplifier.GetAllWrongSC_RP_PN(x_strPCB, true);
            if (sAllWrongSC_PN.Length > 0)
            {
                MessageDetails.Show("Error SC_PN", $"There {(sAllWrongSC_PN.Length > 1 ? "are" : "is")} {sAllWrongSC_PN.Length} wrong SC_PN(s)\nCan't export BOM", sAllWrongSC_PN, MessageBoxIcon.Error, false, MessageBoxButtons.OK);
                return ErrorType.Nok;
            }

            // Check that no PN Not For Prod. exist in the BOM to be exported
            DataRow[] foundRows = table.Select(string.Format("WorkflowStatus <> {0} AND WorkflowStatus <> {1} AND `Part Number` NOT LIKE 'Not Mounted'", 
                (int)ManageWorkflow.WorkflowStatus.ProductionReleasedLimited, 
                (int)ManageWorkflow.WorkflowStatus.ProductionReleased));

            bool bPnNotForProd = (foundRows != null && foundRows.Length > 0);
            if (bPnNotForProd)
            {
                // Get list and number of RefDes concerned by NOT ProductionReleased OR ProductionReleasedLimited PN
                // to be displayed onto dialog box
                List<string> pnNotForProd = new List<string>();
                // Builds the distinct part numbers, so the message can show both the designator
                // count and the part number count.
                foreach (DataRow row in foundRows)
                {
                    string pn = row.Field<String>("Part Number");
                    if (!pnNotForProd.Contains(pn))
                        pnNotForProd.Add(pn);
                }
                if (MessageDetails.Show("Warning BOM Export", $"There {(foundRows.Length > 1 ? "are" : "is")} {foundRows.Length} RefDes / {pnNotForProd.Count} PN(s) NOT {ManageWorkflow.WorkflowStatus.ProductionReleased} or NOT {ManageWorkflow.WorkflowStatus.ProductionReleasedLimited} !\nDo you want to export a 'NOT_FOR_PROD' BOM ?", pnNotForProd.ToArray(), MessageBoxIcon.Error, false, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return ErrorType.Nok;
            }

            // Ask for condensed BOM or expended BOM
            switch (MessageBox.Show($"Would you like to have a dash condensed BOM [e.g. R1-R10](Yes)\nOr an expended BOM [e.g. R1,R2,R3...](No)", "BOM Export", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3))
            {
                case DialogResult.No:
                    table = ManageDataTable.CondenseList(table, m_Main.Params.ExportBOM.BOMTableCondensed).Item1;
                    // Passes clones of the export parameter sets, so the export tool gets its own
                    // copies rather than the objects held in m_Main.Params.
                    isExportOk = m_Main.ToolsBOM.ExportBOM(x_strPCB, table, (ExportExcel)m_Main.Params.ExportBOM.Clone(), (ExportExcel)m_Main.Params.ExportBOMAssembly.Clone(), bPnNotForProd);
                    break;
                case DialogResult.Yes:
                    table = ManageDataTable.CondenseList(table, m_Main.Params.ExportBOM.BOMTableCondensed).Item1;
                    table = ManageDataTable.DashCondensed(table, "Part Reference");
                    isExportOk = m_Main.ToolsBOM.ExportBOM(x_strPCB, table, (ExportExcel)m_Main.Params.ExportBOM.Clone(), (ExportExcel)m_Main.Params.ExportBOMAssembly.Clone(), bPnNotForProd);
                    break;
                default:
                    break;
            }
            return isExportOk;
        }

        /// <summary>
        /// Needs a known, non-archived PCBA with a BOM attached, then asks ToolsBOM to write the
        /// placement file using the configured SM902 path.
        /// </summary>
        private void ExportPlacement(string x_pcba)
        {
            if (!m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_pcba))
            {
                MessageBox.Show("PCBA not found, please select a PCB in the list", "Export Placements", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            //Check that the PCBA is not archived
            if (m_Main.RequestSimplifier.DataPCBA(x_pcba, "Archived") == (true).ToString())
            {
                MessageBox.Show($"The PCB {x_pcba} is archived : can not export placement file", "Export Placement", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Check there is a BOM assigned for a PCBA
            if (!m_Main.RequestSimplifier.IsBOMAttachedToPCBA(x_pcba))
            {
                MessageBox.Show("A BOM is not already attached to this PCBA\nPlease attach one before exporting a placement file", "Export Placement", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Utils.WaitCursor();
            m_Main.ToolsBOM.ExportPlacement(x_pcba, m_Main.Params.Applications.SM902Path);
            Utils.DefaultCursor();

        }

        /// <summary>
        /// Launch the BOM in stock view form with the PCB driven BOM from current MainPCBA list 
        /// </summary>
        /// <param name="x_strPCB"></param>
        public void PCBAStockView(string x_strPCB)
        {
            // Shows the form only for a known PCBA. The new form is stored on the main form,
            // replacing any previous reference.
            if (!m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                MessageBox.Show("PCBA not found, please select a PCB in the list", "PCBAStockView", MessageBoxButtons.OK, MessageBoxIcon.Error);                
            }
            else
            {                
                // Gives the stock form the database connection and the query and export parameter
                // sets for each of its views, along with this program's stock action handler.
                m_Main.FormPCBAStockDetails = new PCBAStockDetails(m_Main.DVPELEC, x_strPCB, m_Main.Params.SqlListPCBAStockDetails, m_Main.m_ActPCBAStockDetails.InitActionSqlListPCBA(),
                    m_Main.Params.SqlListPCBAStockDetailsAll, m_Main.Params.SqlListPCBAStockDetailsDetails, m_Main.Params.SqlListPCBAStockDetailsSum, 
                    m_Main.Params.SqlListPCBAStockDetailsInPrep, m_Main.Params.SqlListPCBAStockDetailsPotRet,
                    m_Main.m_ActPCBAStockDetails,m_Main.Params.ExportPCBAStockDetails,m_Main.Params.ExportPCBAStockSum,m_Main.Params.ExportPCBAStockInPrep, m_Main.Params.ExportPCBAStockPotRet, m_Main.Params.ExportPCBAStockAll);                
            }
        }

        /// <summary>
        /// Flips the protection state of the project folder and then of every PCBAssembly row
        /// sharing the PCB number and major revision. It needs the ArchiveProtect right. With
        /// x_bWarning false, every message and the confirmation are skipped, which lets
        /// ToggleArchive and OpenCapture call it silently. It returns true only when the folder
        /// change succeeded and the database was updated.
        /// </summary>
        public bool ToggleProtect(string x_strPCB, bool x_bWarning)
        {
            bool bToggle = false;
            if (!Global.UserAccess.ArchiveProtect)
            {
                if (x_bWarning)
                    MessageDetails.Show("Access denied", "Sorry but you don't have the access for this request type", Global.UserAccess.ToString().Replace(":", ":,").Split(','), MessageBoxIcon.Error, false, MessageBoxButtons.OK);
                return false;
            }
            else
            {
                if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
                {
                    bool bConfirmAction = true;
                    PCBStruct pcb = new PCBStruct(x_strPCB);
                    // A wildcard over the PCB number and major revision, so the database update
                    // reaches every BOM variant of that board, not just the selected one.
                    string requestMultipleBOM = $@"DPNC{pcb.PCBNumber}_{pcb.PCBMajRev}*";
                    DataTable PCBAarray = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] { "Protected", "Path" }, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_strPCB)));
                    if (PCBAarray.Rows.Count > 0)
                    {
                        bool bProtected = (PCBAarray.Rows[0]["Protected"].ToString().ToUpper() == (true).ToString().ToUpper());
                        string strBasePath = PCBAarray.Rows[0]["Path"].ToString();
                        // Walks up from the stored path until the last segment contains DPNC. For
                        // example, X\DPNC12_A\sch stops at X\DPNC12_A. The loop also stops once
                        // the path is one character or shorter.
                        while (strBasePath.Length > 1 && !strBasePath.Split('\\')[strBasePath.Split('\\').Length - 1].Contains("DPNC"))
                        {
                            strBasePath = Directory.GetParent(strBasePath).FullName;
                        }
                        // The new state is the inverse of the stored one, and it decides both the
                        // folder action and the value written to the database.
                        bProtected = !bProtected;
                        // The folder must exist and the path must contain at least one backslash.
                        // Otherwise nothing is changed and, with warnings on, an error is shown.
                        if (Directory.Exists(strBasePath) && strBasePath.Split('\\').Length > 1)
                        {
                            // Be sure to be confirm for protecting the directory
                            if (x_bWarning)
                            {
                                if (MessageBox.Show("Do you want to " + (bProtected ? "protect" : "unprotect") + " the path : " + strBasePath + "?", "Toggle protect", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                    bConfirmAction = true;
                                else
                                    bConfirmAction = false;
                            }
                            if (bConfirmAction)
                            {
                                // The database is updated only when the folder change reports
                                // success, so the stored Protected flag follows the folder's
                                // actual state.
                                if (Utils.ProtectPath(strBasePath, m_Main.Params.Applications.TempPath, Global.UserAccess.WindowsName, bProtected, m_Main.Params.Applications.SSHPath, m_Main.Params.Applications.LinuxProjectPath, false, m_Main.IniParameters.Path.ProtectDelay))
                                {
                                    // If no SSH error, the protected status can be toggled into the database
                                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly", new[] { "Protected=" + (bProtected ? "1" : "0") }, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", requestMultipleBOM)), ManageDataBase.Access.Write);
                                    bToggle = true;
                                }
                                else
                                    MessageBox.Show("SSH Error while " + (bProtected ? "protecting" : "unprotecting") + " project.\nCan't change protect state", "Toggle protect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            if (x_bWarning)
                                MessageBox.Show("PCBA path not found\nprotect\\unprotect action can't be done", "Toggle protect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        if (x_bWarning)
                            MessageBox.Show("PCBA not found\nPlease select a PCBA", "Toggle protect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    if (x_bWarning)
                        MessageBox.Show($"PCBA '{x_strPCB}' not found\nPlease select a PCBA in the list", "Toggle protect status", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return bToggle;
            }
        }

        /// <summary>
        /// Applies GRELEC rights to the project folder through Utils.ChangeRights after
        /// confirmation. It needs the ArchiveProtect right and finds the folder the same way as
        /// ToggleProtect. It returns true only on success and changes nothing in the database.
        /// </summary>
        public bool SetGrelecRights(string x_strPCB)
        {
            bool bRightsSet = false;
            if (!Global.UserAccess.ArchiveProtect)
            {
                MessageDetails.Show("Access denied", "Sorry but you don't have the access for this request type", Global.UserAccess.ToString().Replace(":", ":,").Split(','), MessageBoxIcon.Error, false, MessageBoxButtons.OK);
                return false;
            }
            else
            {
                if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
                {
                    DataTable PCBAarray = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] { "Protected", "Path" }, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_strPCB)));
                    if (PCBAarray.Rows.Count > 0)
                    {
                        string strBasePath = PCBAarray.Rows[0]["Path"].ToString();
                        // Walks up to the segment containing DPNC, the same folder ToggleProtect
                        // and ToggleArchive act on.
                        while (strBasePath.Length > 1 && !strBasePath.Split('\\')[strBasePath.Split('\\').Length - 1].Contains("DPNC"))
                        {
                            strBasePath = Directory.GetParent(strBasePath).FullName;
                        }
                        if (Directory.Exists(strBasePath) && strBasePath.Split('\\').Length > 1)
                        {
                            // Be sure to be confirm for changing the directory rights                            
                            if (MessageBox.Show("Do you want to set GRELEC rights for the path : " + strBasePath + "?", "Change Rights", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                return false;
                            // The AdminPanel right of the current user is passed through, along
                            // with the paths and delay from the parameters.
                            if (Utils.ChangeRights(strBasePath, m_Main.Params.Applications.TempPath, Global.UserAccess.WindowsName, m_Main.Params.Applications.SSHPath, m_Main.Params.Applications.LinuxProjectPath, false, Global.UserAccess.AdminPanel, m_Main.IniParameters.Path.ProtectDelay))
                                bRightsSet = true;
                            else
                                MessageBox.Show("SSH Error while changing rights for project", "Change Rights", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show("PCBA path not found, can't change rights", "Change Rights", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show("PCBA not found\nPlease select a PCBA", "Change Rights", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("PCBA '" + x_strPCB + "' not found\nPlease select a PCBA in the list", "Change Rights", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return bRightsSet;
            }
        }

        /// <summary>
        /// Toggle archive directory for PCB/PCBA reference :
        /// Change database and directory to 'Archives' path
        /// </summary>
        /// <param name="x_strPCB"></param>
        /// <returns></returns>
        public bool ToggleArchive(string x_strPCB)
        {
            bool pcbArchived = false;
            if (!Global.UserAccess.ArchiveProtect)
            {
                MessageDetails.Show("Access denied", "Sorry but you don't have the access for this request type", Global.UserAccess.ToString().Replace(":", ":,").Split(','), MessageBoxIcon.Error, false, MessageBoxButtons.OK);
                return false;
            }
            else
            {
                DataTable pcbaTable = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] { "Archived", "Protected", "Path", "PCB", "Schematic PDF", "Layout PDF", "PCB tech file" }, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_strPCB)));
                if (pcbaTable.Rows.Count > 0)
                {
                    PCBStruct pcb = new PCBStruct(x_strPCB);
                    string strFilter = $@"DPNC{pcb.PCBNumber}_{pcb.PCBMajRev}*";
                    // Counts the PCBAssembly rows matching the number and major revision wildcard.
                    // The count is only shown in the confirmation text.
                    int iMultiBOMNb = Utils.StringToInt(m_Main.DVPELEC.SendRequest(MySQLRequestCreator.GetRows("PCBAssembly", MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", strFilter))).Rows[0][0].ToString());
                    if (pcbaTable.Rows.Count > 0)
                    {
                        bool bArchived = (pcbaTable.Rows[0]["Archived"].ToString().ToUpper() == (true).ToString().ToUpper());
                        string strBasePath = pcbaTable.Rows[0]["Path"].ToString();
                        while (strBasePath.Length > 1 && !strBasePath.Split('\\')[strBasePath.Split('\\').Length - 1].Contains("DPNC"))
                        {
                            strBasePath = Directory.GetParent(strBasePath).FullName;
                        }
                        bArchived = !bArchived;
                        // Swaps the tree name in the path, ignoring case, and every occurrence is
                        // replaced. For example, an archive of X\EnCours\DPNC12_A targets
                        // X\Archives\DPNC12_A.
                        string destPath = bArchived ? Regex.Replace(strBasePath, "EnCours", "Archives", RegexOptions.IgnoreCase)
                                         : Regex.Replace(strBasePath, "Archives", "EnCours", RegexOptions.IgnoreCase);
                        if (Directory.Exists(strBasePath) && strBasePath.Split('\\').Length > 1)
                        {
                            // Be sure to be confirm for (un)archiving the directory                            
                            if (MessageBox.Show($"Do you want to {(bArchived ? "archive" : "unarchive")} the file '{strBasePath}' with {iMultiBOMNb} attached BOM{(iMultiBOMNb > 1 ? "s" : "")} to '{destPath}'", "Toggle archive", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // This prompt only pauses the process. Nothing checks that the
                                // design tool windows were actually closed before the move.
                                MessageBox.Show("Please close all Allegro and Capture windows opened on the board path and click OK", "Archive", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                if (bArchived)
                                {
                                    // ARCHIVE CASE ONLY :
                                    // CLEANUP  SOURCE PATH 
                                    switch (MessageBox.Show($"Do you want to clean up the 'a60{(Directory.GetDirectories(strBasePath, "C60*").Count() > 0 ? "/c60" : "")}' and allegro directories under '{strBasePath}'", "Archive", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                                    {
                                        case DialogResult.Yes:
                                            if (!Utils.CleanUpDirectory(strBasePath))
                                            {
                                                MessageBox.Show($"Something wrong happened when cleaning up file, stop process", "Archive", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                return false;
                                            }
                                            break;
                                        case DialogResult.No:
                                            break;
                                        case DialogResult.Cancel:
                                            return false;
                                        default:
                                            return false;
                                    }
                                    // MUST Call a second messagebox to let user to do 'Cleanup simulation file' before the archive process
                                    MessageBox.Show("Please clean up PSpice simulations .dat files if you have them and click OK", "Archive", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    // UNARCHIVE : must Unprotect the original Archive source path before moving it back to the EnCours path
                                    if (!ToggleProtect(x_strPCB, false))
                                        return false;
                                }
                                string folderMoveMessage = null;
                                // On failure the tool fills folderMoveMessage, which goes into the
                                // error shown below, and the database stays unchanged.
                                if (Utils.MoveDirectory(strBasePath, destPath, ref folderMoveMessage))
                                {
                                    // Get all references of multi BOM (PCB MajRev references)
                                    DataTable pcbaMultiArray = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] { "Archived", "Protected", "Path", "PCB", "Schematic PDF", "Layout PDF", "PCB tech file" }, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", strFilter)));
                                    if (bArchived)
                                    {
                                        // Update all archived boards
                                        for (int i = 0; i < pcbaMultiArray.Rows.Count; i++)
                                        {
                                            string pcbaToArchive = pcbaMultiArray.Rows[i]["PCB"].ToString();
                                            // Sets Archived and rewrites the three document paths
                                            // and the folder path with the same tree swap used for
                                            // the move.
                                            m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly",
                                                new[] { "Archived=1",
                                                    $"Schematic PDF={Regex.Replace(pcbaMultiArray.Rows[i]["Schematic PDF"].ToString(), "EnCours", "Archives", RegexOptions.IgnoreCase)}",
                                                    $"Layout PDF={Regex.Replace(pcbaMultiArray.Rows[i]["Layout PDF"].ToString(), "EnCours", "Archives", RegexOptions.IgnoreCase)}",
                                                    $"PCB tech file={Regex.Replace(pcbaMultiArray.Rows[i]["PCB tech file"].ToString(), "EnCours", "Archives", RegexOptions.IgnoreCase)}",
                                                    $"Path={Regex.Replace(pcbaMultiArray.Rows[i]["Path"].ToString(), "EnCours", "Archives", RegexOptions.IgnoreCase)}" },
                                                MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", pcbaToArchive)), ManageDataBase.Access.Write);

                                            // Manufacturing orders of each variant keep their
                                            // offer link in the same tree, so those links are
                                            // rewritten too.
                                            DataTable mfgOrderArray = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("MFGorder", new[] { "Offer link", "MFG Order" }, MySQLRequestCreator.CreateCondition("MFGorder", "PCBA", pcbaToArchive)));
                                            //Get MFG archived Orders on table
                                            for (int j = 0; j < mfgOrderArray.Rows.Count; j++)
                                            {
                                                // Update the Manufacturing Order
                                                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("MFGorder",
                                                    new[] { $"Offer link={Regex.Replace(mfgOrderArray.Rows[j]["Offer link"].ToString(), "EnCours", "Archives", RegexOptions.IgnoreCase)}" },
                                                    MySQLRequestCreator.CreateCondition("MFGorder", "MFG Order", mfgOrderArray.Rows[j]["MFG Order"].ToString())), ManageDataBase.Access.Write);
                                            }
                                        }
                                        // Create PSpice BOMs folder if necessary for PCBA selected
                                        string pathCaptureProject = m_Main.RequestSimplifier.CapturePathPCBA(x_strPCB);
                                        // Drops the last four characters as the extension, so the
                                        // stored path is expected to end in a four-character
                                        // extension such as .dsn.
                                        string pathCaptureNoExt = pathCaptureProject.Substring(0, pathCaptureProject.Length - 4); // Remove the .dsn extension
                                        if (!Directory.Exists(pathCaptureNoExt + "-PSpiceFiles"))
                                            Directory.CreateDirectory(pathCaptureNoExt + "-PSpiceFiles");
                                        // Finally Protect the directory for GRELEC users
                                        if (pcbaTable.Rows[0]["Protected"].ToString() == (false).ToString())
                                        {
                                            if (!ToggleProtect(x_strPCB, false))
                                                return false;
                                        }
                                    }
                                    else
                                    {
                                        // Update all unarchived boards
                                        for (int i = 0; i < pcbaMultiArray.Rows.Count; i++)
                                        {
                                            string pcbaToUnarchive = pcbaMultiArray.Rows[i]["PCB"].ToString();
                                            m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly",
                                                new[] { "Archived=0",
                                                    $"Schematic PDF={Regex.Replace(pcbaMultiArray.Rows[i]["Schematic PDF"].ToString(), "Archives", "EnCours", RegexOptions.IgnoreCase)}",
                                                    $"Layout PDF={Regex.Replace(pcbaMultiArray.Rows[i]["Layout PDF"].ToString(), "Archives", "EnCours", RegexOptions.IgnoreCase)}",
                                                    $"PCB tech file={Regex.Replace(pcbaMultiArray.Rows[i]["PCB tech file"].ToString(), "Archives", "EnCours", RegexOptions.IgnoreCase)}",
                                                    $"Path={Regex.Replace(pcbaMultiArray.Rows[i]["Path"].ToString(), "Archives", "EnCours", RegexOptions.IgnoreCase)}" },
                                                MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", pcbaToUnarchive)), ManageDataBase.Access.Write);

                                            DataTable mfgOrderArray = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("MFGorder", new[] { "Offer link", "MFG Order" }, MySQLRequestCreator.CreateCondition("MFGorder", "PCBA", pcbaToUnarchive)));
                                            //Get MFG archived Orders on table
                                            for (int j = 0; j < mfgOrderArray.Rows.Count; j++)
                                            {
                                                // Update the Manufacturing Order
                                                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("MFGorder",
                                                    new[] { $"Offer link={Regex.Replace(mfgOrderArray.Rows[j]["Offer link"].ToString(), "Archives", "EnCours", RegexOptions.IgnoreCase)}" },
                                                    MySQLRequestCreator.CreateCondition("MFGorder", "MFG Order", mfgOrderArray.Rows[j]["MFG Order"].ToString())), ManageDataBase.Access.Write);
                                            }
                                        }
                                    }
                                    // Set for either direction, so true means the toggle was
                                    // applied, not that the board is now archived.
                                    pcbArchived = true;
                                }
                                else
                                {
                                    MessageBox.Show($"Error while moving folder ({folderMoveMessage})\nCheck if the destination is empty", "Toggle archive", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("PCBA path not found\nArchive/Unarchive action can't be done", "Toggle archive", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show("PCBA not found\nPlease select a PCBA", "Toggle archive", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                return pcbArchived;
            }
        }

        /// <summary>
        /// Opens the PCBA's schematic project with the configured tool. If the folder is protected
        /// and the simulation folder is missing, protection is toggled off, the folder is created,
        /// and protection is toggled back on. Unprotected projects also get their BOM report
        /// settings checked and rewritten as needed.
        /// </summary>
        public void OpenCapture(string x_pcba)
        {
            string pathProject = m_Main.RequestSimplifier.CapturePathPCBA(x_pcba);
            bool pcbaProtected = m_Main.RequestSimplifier.DataPCBA(x_pcba, "Protected") == "True";

            string pathProjectNoExt = pathProject.Substring(0, pathProject.Length - 4); // remove the .dsn extension
            // A protected folder cannot receive the new directory, so protection is lifted around
            // the creation and then restored by the second toggle.
            if (pcbaProtected && !Directory.Exists(pathProjectNoExt + "-PSpiceFiles"))
            {
                if (!ToggleProtect(x_pcba, false))
                {
                    MessageBox.Show($"Impossible to unprotect readonly folder for creating Capture PSpiceFiles folder (check your rights with admin)", "Unprotect file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                Directory.CreateDirectory(pathProjectNoExt + "-PSpiceFiles");
                if (!ToggleProtect(x_pcba, false))
                {
                    MessageBox.Show($"Impossible to unprotect readonly folder for creating Capture PSpiceFiles folder (check your rights with admin)", "Unprotect file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // The check may rewrite the project file, so it runs only when the folder is not
            // protected. A failure only warns, and the project still opens.
            if (!pcbaProtected && !checkBOMReportProperties(pathProject))
            {
                MessageBox.Show($"Error while checking BOM report properties, please set manually BOM report properties when exporting BOM", "Setting BOM properties in .opj file", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Utils.OpenCaptureProject(pathProject, m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.Capture, m_Main.Params.Applications.TempPath);
        }

        /// <summary>
        /// Makes sure the project file holds four BOM report settings: the property combine line,
        /// the header line, the open-in-spreadsheet flag and the one-part-per-line flag. Missing
        /// entries are inserted right after the Netlist_TAB line, and differing ones are
        /// overwritten. It returns false, without writing anything, when an existing BOM entry is
        /// followed by a line of an unexpected form.
        /// </summary>
        private bool checkBOMReportProperties(string x_project)
        {
            bool isWriteNeeded = false;

            var lines = File.ReadLines(x_project).ToList();

            // header BOM
            int headerBOM1 = lines.FindIndex(s => s.EndsWith("(BOM_Property_Combine_7.0"));
            int iNetlistTabLine = lines.FindIndex(s => s.EndsWith("(Netlist_TAB \"0\")"));
            // Each insert goes to the same position after Netlist_TAB, so later inserts land above
            // earlier ones. When all four are missing, the final order is One_Part_Per_Line,
            // Open_BOM_in_Excel, the BOM_Header pair, then the Property_Combine pair. If
            // Netlist_TAB is absent, FindIndex gives -1 and the inserts go to the top of the file.
            if (headerBOM1 == -1)
            {
                lines.Insert(iNetlistTabLine + 1, "    (BOM_Property_Combine_7.0");
                lines.Insert(iNetlistTabLine + 2, "       \"{Item}\\t{Quantity}\\t{Value}\\t{Short Description}\\t{Part Number}\\t{Reference}\\t{PCB Footprint}\\t{ALT_SYMBOLS}\\t{WorkflowStatus}\")");
                isWriteNeeded = true;
            }
            else if (lines[headerBOM1 + 1].Contains("{Item}"))
            {
                if (lines[headerBOM1 + 1] != "       \"{Item}\\t{Quantity}\\t{Value}\\t{Short Description}\\t{Part Number}\\t{Reference}\\t{PCB Footprint}\\t{ALT_SYMBOLS}\\t{WorkflowStatus}\")")
                {
                    lines[headerBOM1 + 1] = "       \"{Item}\\t{Quantity}\\t{Value}\\t{Short Description}\\t{Part Number}\\t{Reference}\\t{PCB Footprint}\\t{ALT_SYMBOLS}\\t{WorkflowStatus}\")";
                    isWriteNeeded = true;
                }
            }
            else return false;
            // Searched after the first insert, so its index already takes any lines added above
            // into account.
            int headerBOM2 = lines.FindIndex(s => s.EndsWith("(BOM_Header"));
            if (headerBOM2 == -1)
            {
                lines.Insert(iNetlistTabLine + 1, "    (BOM_Header");
                lines.Insert(iNetlistTabLine + 2, "       \"Item\\tQuantity\\tValue\\tShort Description\\tPart Number\\tReference\\tPCB Footprint\\tALT_SYMBOLS\\tWorkflowStatus\")");
                isWriteNeeded = true;
            }
            else if (lines[headerBOM2 + 1].Contains("Item"))
            {
                if (lines[headerBOM2 + 1] != "       \"Item\\tQuantity\\tValue\\tShort Description\\tPart Number\\tReference\\tPCB Footprint\\tALT_SYMBOLS\\tWorkflowStatus\")")
                {
                    lines[headerBOM2 + 1] = "       \"Item\\tQuantity\\tValue\\tShort Description\\tPart Number\\tReference\\tPCB Footprint\\tALT_SYMBOLS\\tWorkflowStatus\")";
                    isWriteNeeded = true;
                }
            }
            else return false;

            // Found with Contains rather than EndsWith because key and value sit on the same line,
            // and the whole line is replaced when it differs.
            int headerOpenCSV = lines.FindIndex(s => s.Contains("(Open_BOM_in_Excel"));
            if (headerOpenCSV == -1)
            {
                lines.Insert(iNetlistTabLine + 1, "    (Open_BOM_in_Excel \"TRUE\")");
                isWriteNeeded = true;
            }
            else if (lines[headerOpenCSV] != "    (Open_BOM_in_Excel \"TRUE\")")
            {
                lines[headerOpenCSV] = "    (Open_BOM_in_Excel \"TRUE\")";
                isWriteNeeded = true;
            }

            int headerOnlyOnePartRefRow = lines.FindIndex(s => s.Contains("(BOM_One_Part_Per_Line"));
            if (headerOnlyOnePartRefRow == -1)
            {
                lines.Insert(iNetlistTabLine + 1, "    (BOM_One_Part_Per_Line \"TRUE\")");
                isWriteNeeded = true;
            }
            else if (lines[headerOnlyOnePartRefRow] != "    (BOM_One_Part_Per_Line \"TRUE\")")
            {
                lines[headerOnlyOnePartRefRow] = "    (BOM_One_Part_Per_Line \"TRUE\")";
                isWriteNeeded = true;
            }

            // Write the file only is isWriteNeeded : if the properties are ok in the .opj don't write the file to avoid a lock when BOMDB is opening 
            if (isWriteNeeded)
                System.IO.File.WriteAllLines(x_project, lines);

            // Also returns true when nothing needed changing, in which case the file was not
            // written at all.
            return true;
        }

        /// <summary>
        /// Builds the top button row of the details window. m_iIndex sets each button's place, and
        /// every lambda reads PCBASelected when clicked, so buttons act on the selection at that
        /// moment.
        /// </summary>
        public List<STParamsButton> InitListPCBADetailsButtonAreaTitle()
        {
            List<STParamsButton> list = new List<STParamsButton>();

            list.Add(new STParamsButton
            {
                m_ActButton = () => { OpenCapture(m_Main.FormPCBADetails.PCBASelected); },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "Capture...",
                m_strToolTipText = "Open the schematics with Capture",
                m_icon = Capture.Capture
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => {
                    // The board file path and the tool executable are both resolved when the
                    // button is clicked, from the PCBA row and the configured install directory.
                    Utils.OpenFileWithApp(m_Main.RequestSimplifier.AllegroBoardPathPCBA(m_Main.FormPCBADetails.PCBASelected), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.Allegro);
                },
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "Allegro...",
                m_strToolTipText = "Open the PCB with Allegro",
                m_icon = Capture.Allegro
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { Utils.OpenFile(m_Main.RequestSimplifier.DataPCBA(m_Main.FormPCBADetails.PCBASelected, "Path")); },
                m_bEnable = true,
                m_iIndex = 2,
                m_strBtnText = "Folder...",
                m_strToolTipText = "Open the schematics folder",
                m_icon = Capture.Folder
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { Utils.OpenFile(m_Main.RequestSimplifier.DataPCBA(m_Main.FormPCBADetails.PCBASelected, "Schematic PDF")); },
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "Schem. PDF",
                m_strToolTipText = "Open the schematics PDF",
                m_icon = Capture.Pdf
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { Utils.OpenFile(m_Main.RequestSimplifier.DataPCBA(m_Main.FormPCBADetails.PCBASelected, "Layout PDF")); },
                m_bEnable = true,
                m_iIndex = 4,
                m_strBtnText = "Layout PDF",
                m_strToolTipText = "Open the layout PDF",
                m_icon = Capture.Pdf
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { Utils.OpenFile(m_Main.RequestSimplifier.DataPCBA(m_Main.FormPCBADetails.PCBASelected, "PCB tech file")); },
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "Tech. file PDF",
                m_strToolTipText = "Open the technical file PDF",
                m_icon = Capture.Pdf
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { m_Main.m_ActTabPCBA.ViewPCBA(m_Main.FormPCBADetails.PCBASelected, null); },
                m_bEnable = true,
                m_iIndex = 6,
                m_strBtnText = "View PCBA",
                m_strToolTipText = "View the PCBA properties",
                m_icon = Capture.ViewDoc
            });

            return list;
        }
        /// <summary>
        /// Builds the bottom button row. The indices are positional and some lambdas pass their own
        /// index back to the form (ChangeView(9), UpdateCustomFilterAddModify(10)), so the
        /// placeholders at 8 and 11 keep every index stable.
        /// </summary>
        public List<STParamsButton> InitListPCBADetailsButtonAreaBottom()
        {
            List<STParamsButton> list = new List<STParamsButton>();

            list.Add(new STParamsButton
            {
                m_ActButton = () => {
                    // The lists are refreshed only when ImportBom returns true, and it returns
                    // true on its refusal messages as well.
                    if (ImportBom(m_Main.FormPCBADetails.PCBASelected))
                        m_Main.FormPCBADetails.RefreshLists();
                },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "Import BOM",
                m_strToolTipText = "Import a new PN BOM issued from ORCAD CIS into the selected PCBA",
                m_icon = Capture.Import
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { ExportBom(m_Main.FormPCBADetails.PCBASelected); },
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "Export BOM",
                m_strToolTipText = "Export the full MPN BOM (production use) of the selected PCBA",
                m_icon = Capture.Export
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => {
                    // The result of DeleteBom is not used, so the lists are refreshed even when
                    // the user declined.
                    DeleteBom(m_Main.FormPCBADetails.PCBASelected, true);
                    m_Main.FormPCBADetails.RefreshLists();
                },
                m_bEnable = true,
                m_iIndex = 2,
                m_strBtnText = "Delete BOM",
                m_strToolTipText = "Delete the BOM attached to the selected PCBA",
                m_icon = Capture.DeleteBOM
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { PCBAStockView(m_Main.FormPCBADetails.PCBASelected); },
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "Stock details",
                m_strToolTipText = "Open the stock details window",
                m_icon = Capture.Stock
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { m_Main.m_ActPCBAStockDetails.MfrOrderPCBA(m_Main.FormPCBADetails.PCBASelected); },
                m_bEnable = true,
                m_iIndex = 4,
                m_strBtnText = "Manufacturing orders",
                m_strToolTipText = "Open the manufacturing order window",
                m_icon = Capture.Manufacturing
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { ExportPlacement(m_Main.FormPCBADetails.PCBASelected); },
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "Export placement",
                m_strToolTipText = "Export SM902 Placement file from Allegro 'SM902Placement.txt' v2 file",
                m_icon = Capture.ExportSM902
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { m_Main.m_ActTabPN.PNDetails(m_Main.FormPCBADetails.PartNumberSelected, m_Main.FormPCBADetails.m_SqlListBOM, true); },
                m_bEnable = true,
                m_iIndex = 6,
                m_strBtnText = "View PN/MPNs (DClic)",
                m_strToolTipText = "Show the MPNs of th selected PN",
                m_icon = Capture.ViewMPN
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { m_Main.m_ActTabPN.SearchPNinPCBA(m_Main.FormPCBADetails.PartNumberSelected, m_Main.FormPCBADetails.m_SqlListBOM, true); },
                m_bEnable = true,
                m_iIndex = 7,
                m_strBtnText = "Associated PCBAs",
                m_strToolTipText = "Search all PCBAs containing the selected PN",
                m_icon = Capture.Find
            });
            // Hide the button by not deleting it from the list to keep indexing button consistency !
            list.Add(new STParamsButton
            {
                m_ActButton = () => { },
                m_bEnable = false,
                m_iIndex = 8,
                m_strBtnText = "Hidden button",
                m_bHide = true,
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { m_Main.FormPCBADetails.ChangeView(9); },
                m_bEnable = true,
                m_iIndex = 9,
                m_strBtnText = "View Condensed",
                m_strToolTipText = "Show a condensed list of the BOM",
                m_icon = Capture.ViewCondensed
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { m_Main.FormPCBADetails.UpdateCustomFilterAddModify(10); },
                m_bEnable = true,
                m_iIndex = 10,
                m_strBtnText = "View Added/Modified Ref.",
                m_strToolTipText = "Show only modified/added or all references",
                m_icon = Capture.ViewDoc
            });
            // Hide the button by not deleting it from the list to keep indexing button consistency !
            list.Add(new STParamsButton
            {
                m_ActButton = () => { },
                m_bEnable = false,
                m_iIndex = 11,
                m_strBtnText = "Hidden button",
                m_bHide = true,
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => {
                    // The lists are refreshed only when the form reports that a reference was
                    // added.
                    if (m_Main.FormPCBADetails.AddReference())
                        m_Main.FormPCBADetails.RefreshLists();
                },
                m_bEnable = true,
                m_iIndex = 12,
                m_strBtnText = "Add Reference",
                m_strToolTipText = "Add manually a reference to the BOM",
                m_icon = Capture.Add
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { m_Main.m_ActBOMReference.ModifyReference(m_Main.FormPCBADetails.SelectedBOMID); },
                m_bEnable = true,
                m_iIndex = 13,
                m_strBtnText = "Modify Reference(s)\n(C+DClic)",
                m_strToolTipText = "Modify the selected reference",
                m_icon = Capture.EditDoc
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => {
                    // The lists are refreshed only after a confirmed delete of a manually added
                    // reference.
                    if (DeleteSelectedRef(m_Main.FormPCBADetails.SelectedBOMID))
                    {
                        m_Main.FormPCBADetails.RefreshLists();
                    }
                },
                m_bEnable = true,
                m_iIndex = 14,
                m_strBtnText = "Delete Reference",
                m_strToolTipText = "Delete a manually added reference of the BOM",
                m_icon = Capture.Remove
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => {
                    // Refreshes only when the import went ahead. The report still opens after a
                    // cancel.
                    if (ImportModifiedRef(m_Main.FormPCBADetails.PCBASelected))
                        m_Main.FormPCBADetails.RefreshLists();
                },
                m_bEnable = true,
                m_iIndex = 15,
                m_strBtnText = "Import modified Ref.",
                m_strToolTipText = "Import a XLS file containing all modified references of a previous BOM",
                m_icon = Capture.ImportRef
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => { ExportModifiedRef(m_Main.FormPCBADetails.PCBASelected); },
                m_bEnable = true,
                m_iIndex = 16,
                m_strBtnText = "Export Modified Ref.",
                m_strToolTipText = "Export a XLS file containing all modified references of this BOM",
                m_icon = Capture.ExportRef
            });
            list.Add(new STParamsButton
            {
                m_ActButton = () => {
                    // Refreshes when ImportExtBom returns true, which includes its refusal paths.
                    if (ImportExtBom(m_Main.FormPCBADetails.PCBASelected))
                        m_Main.FormPCBADetails.RefreshLists();
                },
                m_bEnable = true,
                m_iIndex = 17,
                m_strBtnText = "Import external BOM",
                m_strToolTipText = "Import an XLS file containing an external BOM with 2 columns format ('Ref. Des.' / 'PN' / 'NC')",
                m_icon = Capture.ImportExtBom
            });
            return list;
        }

        /// <summary>
        /// A double-click on the BOM list opens the selected part number's details, and a control
        /// double-click opens the reference editor for the selected BOM ID.
        /// </summary>
        public ActionSQlList InitActionSqlListBOM() =>
            new ActionSQlList
            {
                m_ActDClickSqlList = () => { m_Main.m_ActTabPN.PNDetails(m_Main.FormPCBADetails.PartNumberSelected, m_Main.FormPCBADetails.m_SqlListBOM, true); },
                m_ActDClickControlSqlList = () => { m_Main.m_ActBOMReference.ModifyReference(m_Main.FormPCBADetails.SelectedBOMID); }
            };

        /// <summary>
        /// Returns an action set with no handlers, so the PCBA list reacts to neither kind of
        /// double-click.
        /// </summary>
        public ActionSQlList InitActionSqlListPCBA() => new ActionSQlList();

        #endregion
    }
}
