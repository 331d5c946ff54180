/*
 * Moves bill-of-materials data for one PCB assembly between Excel sheets, placement text files and
 * the MySQL database, and every step is driven through Windows Forms dialogs and message boxes.
 * Placement export reads a '!'-separated placement file and matches each reference designator
 * against the filtered BOM rows. It then writes a combined file, a top file, a bottom file and a
 * log. The two import methods read an Excel sheet, check it against the PartNumber table and
 * workflow status, then insert BOM rows and flag the assembly in PCBAssembly. Export builds one
 * DataTable per BOM row through CreateDataTableExcel and InitHeaderText, then writes two workbooks
 * and a text report. All methods share m_ConnectedDataBase and m_RequestSimplifier, and any method
 * that sets Utils.WaitCursor resets it with Utils.DefaultCursor before each of its returns.
 */
using BOM_Manager;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Tools
{
    /// <summary>
    /// Keeps no per-call state in fields, so one instance can serve repeated imports and exports.
    /// Every public operation is user-driven: it blocks on a file dialog and reports through
    /// message boxes rather than exceptions, apart from the few IO calls that are not wrapped.
    /// </summary>
    public class ManageBOM
    {
        /// <summary>
        /// Public, so callers can share the same connection. Every query, insert and update in this
        /// class goes through SendRequest on this object with a ManageDataBase.Access flag.
        /// </summary>
        public ManageDataBase m_ConnectedDataBase;
        /// <summary>
        /// Built in the constructor from m_ConnectedDataBase, so both fields always target the same
        /// database. Used for the PCBA path lookup, PN existence checks and single PartNumber field
        /// reads.
        /// </summary>
        private RequestSimplifier m_RequestSimplifier;

        #region "INIT METHODS"

        /// <summary>
        /// The database handle must be set before any other call, because no method checks either
        /// field for null.
        /// </summary>
        public ManageBOM(ManageDataBase x_DataBase)
        {
            m_ConnectedDataBase = x_DataBase;
            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
        }

        #endregion

        #region "EXPORT TO SM 902"

        /// <summary>
        /// Asks for a placement text file and rewrites its part-number field from the BOM of
        /// x_pcba. It writes four files under a folder named after x_pcba without its last '_'
        /// suffix, then a subfolder named x_pcba. x_SM902Path is concatenated directly, so it must
        /// already end with a path separator. x_pcba must contain '_', because Remove(-1) throws
        /// otherwise.
        /// </summary>
        public void ExportPlacement(string x_pcba, string x_SM902Path)
        {
            string l_AllegroPCBPath;
            string l_SM902PlacePath;
            string l_SM902PlaceFile;
            StringBuilder sbLog;
            Dictionary<string, string> bomEntryOk;
            Dictionary<string, string> bomEntryOkTop;
            Dictionary<string, string> bomEntryOkBottom;
            string[] arrPlaceFile;
            OpenFileDialog dlg;
            //Get Everything from DB
            l_AllegroPCBPath = m_RequestSimplifier.DataPCBA(x_pcba, "Path");

            // if the directory does not exist, it gets replaced with the default one
            if (!Directory.Exists(l_AllegroPCBPath))
            {
                // Fallback start folder for the dialog whenever the stored PCBA path is missing or
                // can't be mapped. The import and export methods use the same folder.
                l_AllegroPCBPath = @"V:\EnCours";
            }
            else
            {
                // remove the last \A60 or \C60
                int idx = l_AllegroPCBPath.LastIndexOf(@"\A60");
                // The stored path is cut at its last \A60 folder, or at the last \C60 when there
                // is no \A60. For example, ...\Proj\A60\Rev1 is cut back to ...\Proj before the
                // fixed subfolder is appended.
                if (idx == -1) idx = l_AllegroPCBPath.LastIndexOf(@"\C60");
                // A path with neither marker can't be mapped, so the dialog starts in the fallback
                // folder.
                if (idx == -1)
                {
                    l_AllegroPCBPath = @"V:\EnCours";
                }
                else
                {
                    // Remove(idx) drops the matched folder and everything after it. If the
                    // resulting sibling folder does not exist, the next line switches to the
                    // fallback.
                    l_AllegroPCBPath = l_AllegroPCBPath.Remove(idx) + @"\Allegro";
                    if (!Directory.Exists(l_AllegroPCBPath)) l_AllegroPCBPath = @"V:\EnCours";
                }
            }

            // Only .txt files are offered. Cancelling ends the method silently, with no folder
            // created and no file written.
            dlg = new OpenFileDialog();
            dlg.InitialDirectory = l_AllegroPCBPath;
            dlg.Filter = "Placement Files|*.txt";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Example: an x_pcba of 'B12_03' gives the folder <x_SM902Path>B12, then
                // B12\B12_03, and the base name B12_03_SM902Place.
                l_SM902PlacePath = x_SM902Path + x_pcba.Remove(x_pcba.LastIndexOf("_"));
                // Both folder levels are created on demand. They remain even if validation below
                // aborts before any file is written.
                if (!Directory.Exists(l_SM902PlacePath)) Directory.CreateDirectory(l_SM902PlacePath);
                l_SM902PlacePath = l_SM902PlacePath + @"\" + x_pcba;
                if (!Directory.Exists(l_SM902PlacePath)) Directory.CreateDirectory(l_SM902PlacePath);
                // Base name without extension. The outputs append .txt, _Top.txt, _Bottom.txt and
                // _Log.txt to it.
                l_SM902PlaceFile = l_SM902PlacePath + @"\" + x_pcba + "_SM902Place";

                sbLog = new StringBuilder();
                // Each map is keyed by the full rewritten placement line and holds the part number
                // used on it, so output can be sorted by part number later. Dictionary.Add throws
                // if two identical lines arrive, and nothing here catches that.
                bomEntryOk = new Dictionary<string, string>();
                bomEntryOkTop = new Dictionary<string, string>();
                bomEntryOkBottom = new Dictionary<string, string>();

                // Only the log file's existence triggers the overwrite question. Cancel returns
                // before the wait cursor is set. OK lets the writes below replace all four files
                // without asking again.
                if (File.Exists(l_SM902PlaceFile + "_Log.txt"))
                {
                    if (MessageBox.Show("Placement file '" + l_SM902PlaceFile + "' already exists, do you want to replace it ?", "Placement Export", MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;
                }

                // From here on, every early return resets the cursor first.
                Utils.WaitCursor();

                // Take entire place file in memory
                arrPlaceFile = File.ReadAllLines(dlg.FileName);

                //GET PN from DB
                DataTable dataTable = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOM",
                                                                                                               new string[] { "Part Number", "Part Reference", "PCB Footprint", "ALT_SYMBOLS", "Value", "SC_PN" },
                                                                                                               MySQLRequestCreator.CreateCondition("BOM",
                                                                                                               new string[] { "PCB=" + x_pcba, "NoExport=0", "Value=!TP", "Value=!VIS", "Value=!NC" })), ManageDataBase.Access.Read);

                // Test first lines
                if (arrPlaceFile[0] != "VERSION = 2.0")
                {
                    // The first two lines must match the exact version and unit headers, character
                    // for character. A file with fewer than two lines throws
                    // IndexOutOfRangeException before reaching this message.
                    Utils.DefaultCursor();
                    MessageBox.Show("Error: Placement Header Format error encountered while reading placement file", "Placement Export");
                    return;
                }

                // Millimetres are required because coordinates are copied as text and only their
                // sign is ever changed, never converted.
                if (arrPlaceFile[1] != "UUNITS = MILLIMETERS")
                {
                    Utils.DefaultCursor();
                    MessageBox.Show("Error: Placement Unit Format error encountered while reading placement file", "Placement Export");
                    return;
                }

                // bomEntryKo counts refdes missing from the filtered BOM, which are warnings only.
                // bomEntryCnt counts lines written to the combined file and always equals
                // bomEntryCntTop plus bomEntryCntBottom.
                int bomEntryCnt = 0;
                int bomEntryKo = 0;
                int scEntryCnt = 0;
                int bomEntryCntTop = 0;
                int bomEntryCntBottom = 0;

                // Write LOG

                sbLog.AppendLine(x_pcba + " SM902 Placement export on " + DateTime.Now.ToString());
                sbLog.AppendLine("");
                sbLog.AppendLine("BOM is read and filtered by removing all TP, VIS, NC and noExport, then checked with placement file");
                // These lines only describe the transformation. The rewrite itself happens in the
                // bottom-side branch of the loop below.
                sbLog.AppendLine("Bottom references are modified wrt X coordinates : X location is inverted and orientation is mirrored wrt X (0=>180, 180=>0)");
                sbLog.AppendLine("");

                // Fill Dictionnaries according to placement file
                for (int iPlaceLine = 5; iPlaceLine < arrPlaceFile.Length; iPlaceLine++)
                {
                    // Lines before index 5 are treated as header and never processed. Each later
                    // line is split on '!' and its fields are used by position: 0 is the refdes
                    // for the BOM lookup, 1 the coordinate negated for bottom parts, 3 the
                    // orientation, 4 the side flag, 5 the footprint, and 6 the overwritten part
                    // number. A line with fewer than seven fields throws IndexOutOfRangeException.
                    string[] PlaceSplit;
                    DataRow[] dataRow;

                    // Fields keep their surrounding padding. Comparisons strip spaces and tabs,
                    // but rewritten fields are padded back to their original width, so the output
                    // columns line up like the input.
                    PlaceSplit = arrPlaceFile[iPlaceLine].Split('!');

                    // Find RefDes from Placement file in BOM

                    dataRow = dataTable.Select("`Part reference` LIKE '" + PlaceSplit[0].Replace("'", "''") + "'");

                    // If not found
                    if (dataRow.Length == 0)
                    {
                        // A refdes absent from the filtered BOM is logged and skipped, not treated
                        // as an error; that covers excluded TP, VIS, NC and NoExport rows as well
                        // as true mismatches. The LIKE filter above doubles single quotes so the
                        // refdes stays a valid string literal.
                        sbLog.AppendLine(PlaceSplit[0] + " (" + PlaceSplit[5].Replace(" ", string.Empty) + ") not found in filtered BOM");
                        bomEntryKo++;
                        continue;
                    }

                    // If found more than 1
                    if (dataRow.Length > 1)
                    {
                        Utils.DefaultCursor();
                        // A refdes matching more than one BOM row stops the whole export before
                        // any file is written. The reported line number is 1-based.
                        MessageBox.Show(string.Format("Error: RefDes from placement file (line {0}) is found more than 1 in BOM", iPlaceLine + 1), "Placement Export");
                        return;
                    }

                    // Check PCB footprint and ALT_SYMBOLS part
                    List<string> ALT_SYMBOLS_Split = new List<string>();
                    // The allowed footprints are the BOM PCB Footprint plus every ';'-separated
                    // ALT_SYMBOLS entry, all upper-cased. The entries are compared untrimmed, so
                    // text with a space after ';' keeps that space.
                    ALT_SYMBOLS_Split.Add(((string)dataRow[0]["PCB Footprint"]).ToUpper());

                    // Both casts assume the columns hold text. An empty ALT_SYMBOLS string adds no
                    // alternatives, leaving only the main footprint.
                    string ALT_SYMBOLS_Content = ((string)dataRow[0]["ALT_SYMBOLS"]).ToUpper();
                    if (!string.IsNullOrEmpty(ALT_SYMBOLS_Content))
                    {
                        string[] ALT_SYMBOLS;
                        ALT_SYMBOLS = ALT_SYMBOLS_Content.Split(';');
                        ALT_SYMBOLS_Split.AddRange(ALT_SYMBOLS);
                    }

                    // The placement footprint is stripped of spaces and tabs and upper-cased
                    // before the lookup. For example, ' soic8 ' matches a BOM footprint 'SOIC8'. A
                    // mismatch aborts the export with no files written.
                    if (!ALT_SYMBOLS_Split.Contains(PlaceSplit[5].Replace(" ", string.Empty).Replace("\t", string.Empty).ToUpper()))
                    {
                        Utils.DefaultCursor();
                        MessageBox.Show(string.Format("Error: PCB footprint/ALT_SYMBOLS from placement file (line {0}) differs from BOM", iPlaceLine + 1), "Placement Export");
                        return;
                    }

                    string BOMName; // Normal PN or SC_PN
                    string curValue;
                    curValue = dataRow[0]["Value"].ToString();
                    // Rows whose Value is SC, in any case, are exported with their SC_PN
                    // replacement part number. An empty SC_PN aborts the export, and each accepted
                    // SC row raises scEntryCnt for the log.
                    if (curValue.ToUpper() == "SC")
                    {
                        BOMName = dataRow[0]["SC_PN"].ToString();
                        if( string.IsNullOrEmpty(BOMName)) // Check if SC_PN part is empty
                        {
                            Utils.DefaultCursor();
                            MessageBox.Show(string.Format("Error: SC_PN replacement part is EMPTY from placement file (line {0}) differs from BOM", iPlaceLine + 1), "Placement Export");
                            return;
                        }
                        scEntryCnt++;
                    }
                    else
                    {
                        // All other rows keep their own Part Number.
                        BOMName = dataRow[0]["Part Number"].ToString();
                    }

                    // Replace from Placement file with BOM
                    PlaceSplit[6] = " " + BOMName;

                    // Field 6 was just set to one leading space plus the part number, so its width
                    // follows the part number rather than the original field. A side flag of
                    // exactly 'm' after removing blanks selects bottom handling; any other value
                    // is handled as top.
                    if (PlaceSplit[4].Replace(" ", string.Empty).Replace("\t", string.Empty) == "m")
                    {
                        // Bottom Part =>
                        PlaceSplit[4] = "t";

                        // Store RefDes and Orientation before changing it
                        string l_origRefDes = PlaceSplit[1];
                        string l_origOrient = PlaceSplit[3];
                        // The coordinate is negated by prefixing '-', and a resulting '--' becomes
                        // two spaces so the length is kept. For example, ' 12.5 ' becomes '-12.5 '
                        // and ' -3.0 ' becomes '  3.0 '.
                        PlaceSplit[1] = "-" + PlaceSplit[1].Replace(" ", string.Empty) + " ";
                        PlaceSplit[1] = PlaceSplit[1].Replace("--", "  ");
                        // PadLeft never shortens, so a value wider than the original field keeps
                        // its extra width.
                        PlaceSplit[1] = PlaceSplit[1].PadLeft(l_origRefDes.Length, ' ');

                        // Change orientation
                        int iNewRot;
                        // The orientation must parse as an integer once spaces are removed. Text
                        // such as '90.0' aborts the export.
                        if (!int.TryParse(PlaceSplit[3].Replace(" ", string.Empty), out iNewRot))
                        {
                            Utils.DefaultCursor();
                            MessageBox.Show(string.Format("Error: Orientation is not an integer (line {0})", iPlaceLine + 1), "Placement Export");
                            return;
                        }
                        // Mirrors the angle: 0 becomes 180, 90 stays 90, 180 becomes 0 and 270
                        // stays 270. Any input from 0 to 540 lands in 0..359. Inputs above 540
                        // give a negative result, because C# % keeps the sign of the dividend.
                        iNewRot = (540 - iNewRot) % 360;
                        // The new angle gets a trailing space and is left-padded to the original
                        // field width, like the coordinate.
                        PlaceSplit[3] = (iNewRot.ToString() + " ").PadLeft(l_origOrient.Length, ' ');

                        // The bottom file receives the mirrored line with side flag 't', so every
                        // line in it is written as a top-side placement.
                        bomEntryOkBottom.Add(string.Join("!", PlaceSplit), BOMName);

                        // Restore Refdes and Orientation for Top file
                        PlaceSplit[4] = "b";
                        // The combined file keeps the original coordinate and orientation but gets
                        // side flag 'b', so only the _Bottom file carries mirrored values.
                        PlaceSplit[1] = l_origRefDes;
                        PlaceSplit[3] = l_origOrient;
                        bomEntryCntBottom++;
                    }
                    else
                    {
                        // Top Part =>
                        PlaceSplit[4] = "t";
                        // Top parts go to the top file with flag 't' and unchanged values. The
                        // same line text is then added to the combined file below.
                        bomEntryOkTop.Add(string.Join("!", PlaceSplit), BOMName);
                        bomEntryCntTop++;
                    }

                    // Common Part To all files
                    bomEntryOk.Add(string.Join("!", PlaceSplit), BOMName);
                    // Two identical placement lines make Dictionary.Add throw ArgumentException
                    // here, which propagates out of the method.
                    bomEntryCnt++;
                }
                
                // Finish Log
                sbLog.AppendLine("");
                // Every other outcome of the loop aborts the export, so when this point is reached
                // the total always equals the not-found count plus the exported count.
                sbLog.AppendLine(string.Format("{0} ref. des. found in placement file", arrPlaceFile.Length - 5));
                sbLog.AppendLine(string.Format("{0} ref. des. not found in filtered BOM and not exported", bomEntryKo));
                sbLog.AppendLine(string.Format("{0} short circuit ref. des. found in BOM and exported", scEntryCnt));
                sbLog.AppendLine(string.Format("=> {0} ref. des. found in BOM and exported in SM902 placement file", bomEntryCnt));
                sbLog.AppendLine("");
                sbLog.AppendLine(string.Format("{0} Top ref. des. exported in '_Top' file", bomEntryCntTop));
                sbLog.AppendLine(string.Format("{0} Bottom ref. des. exported in '_Bottom' file", bomEntryCntBottom));

                // Write All Files
                IEnumerable<string> lineOutput = from l_entry in bomEntryOk orderby l_entry.Value select l_entry.Key;
                // Each output is ordered by part number, the dictionary value, which groups
                // identical parts together. The queries are deferred and only run when
                // WriteAllLines enumerates them.
                IEnumerable<string> lineOutputTop = from l_entry in bomEntryOkTop orderby l_entry.Value select l_entry.Key;
                IEnumerable<string> lineOutputBottom = from l_entry in bomEntryOkBottom orderby l_entry.Value select l_entry.Key;
                // The log is written first. All four files are then overwritten without any
                // further prompt.
                File.WriteAllText(l_SM902PlaceFile + "_Log.txt", sbLog.ToString());
                File.WriteAllLines(l_SM902PlaceFile + ".txt", lineOutput);
                File.WriteAllLines(l_SM902PlaceFile + "_Top.txt", lineOutputTop);
                File.WriteAllLines(l_SM902PlaceFile + "_Bottom.txt", lineOutputBottom);

                Utils.DefaultCursor();

                // Missing-refdes warnings open the log automatically. Otherwise only a
                // confirmation is shown.
                if (bomEntryKo > 0)
                {
                    MessageBox.Show(string.Format("SM902 Placement file successfully written in '{0}' with {1} warnings (NoExport, NC...), check log file", l_SM902PlaceFile, bomEntryKo), "Placement Export");
                    Utils.OpenFile(l_SM902PlaceFile + "_Log.txt");
                }
                else
                {
                    MessageBox.Show("SM902 Placement file successfully written in '" + l_SM902PlaceFile + "' (no warning)", "Placement Export");
                }
            }
        }
        #endregion

        #region "IMPORT"

        /// <summary>
        /// Adds BOM rows for x_strPCB from a sheet whose first three columns are Ref. Des., PN and
        /// NC. It works row by row and never replaces rows already present. Returns Critical when
        /// the sheet can't be read or its column names differ, Warning when any row was skipped,
        /// and NoError when all rows were inserted. Error, the initial value, is returned when the
        /// dialog is cancelled.
        /// </summary>
        public ErrorType ImportExtBOM(string x_strPCB)
        {
            ErrorType eReturn = ErrorType.Error;
            string strFileNamePath = "";
            string strWorkingDirectory = "";
            StringBuilder sbErrLog = new StringBuilder();
            List<string> l_strListOfWarningNonExistantPN = new List<string>();
            bool xl_err = false;
            DataTable DT = new DataTable();

            OpenFileDialog dlg = new OpenFileDialog();
            // ManageExcel is closed on both the success and the failure path of the read, so the
            // workbook is not left open.
            ManageExcel mExcel = new ManageExcel();

            //Get the file information
            strWorkingDirectory = m_RequestSimplifier.DataPCBA(x_strPCB, "Path");
            // Same fallback start folder as the other dialogs.
            if (!Directory.Exists(strWorkingDirectory)) strWorkingDirectory = @"V:\EnCours";

            //Set the Open Dialog
            dlg.InitialDirectory = strWorkingDirectory;
            dlg.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";

            //Select a file
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Utils.WaitCursor();
                //Get the full path of the file
                strFileNamePath = dlg.FileName;

                try
                {
                    mExcel.Open(strFileNamePath);
                    DT = mExcel.GetAllData(0);
                    mExcel.Close();
                }
                catch
                {
                    // Any failure while opening or reading returns Critical before anything is
                    // written to the database.
                    xl_err = true;
                    mExcel.Close();
                    MessageBox.Show("Error reading Excel file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Utils.DefaultCursor();
                    return ErrorType.Critical;
                }

                //Check the excel file to see if all the needed columns exist
                if (DT.Columns.Count < 3)
                {
                    // Fewer than three columns fails here, before the name check would index past
                    // the end of the column list.
                    MessageBox.Show("The 3 columns 'Ref. Des.', 'PN' and 'NC' doesn't exist");
                    Utils.DefaultCursor();
                    return ErrorType.Critical;
                }

                string[] strColumnNames = { "Ref. Des.", "PN", "NC" };
                for (int i = 0; i < strColumnNames.Length; i++)
                {
                    // Names must match exactly and in this order. |= keeps the flag set once any
                    // column differs, so a sheet starting with 'PN', 'Ref. Des.' fails.
                    xl_err |= DT.Columns[i].ColumnName != strColumnNames[i];
                }

                //Check the columns name
                if (xl_err)
                {
                    MessageBox.Show("The 3 columns 'Ref. Des.', 'PN' and 'NC' doesn't exist");
                    Utils.DefaultCursor();
                    return ErrorType.Critical;
                }

                // Counts only rows actually inserted. The report prints it next to DT.Rows.Count,
                // so the difference shows how many rows were skipped.
                int iImportCnt = 0;

                //Go through all the transferred data
                for (int iIdx = 0; iIdx < DT.Rows.Count; iIdx++)
                {
                    bool l_xl_warningPN = false;
                    string l_strPN = "";
                    string l_strRefDes = "";
                    string l_strNC = "";

                    // Each cell is read in its own try, so a failure on one column is recorded as
                    // a warning for that row instead of stopping the import. Row numbers in all
                    // warnings are the 0-based DataTable index.
                    try
                    {
                        //Get the current PN
                        l_strPN = DT.Rows[iIdx][1].ToString();
                    }
                    catch
                    {
                        l_strListOfWarningNonExistantPN.Add(string.Format("The 'PN' does not exist in the BOM Import Excel file at Row #{0}", iIdx));
                        l_xl_warningPN = true;
                    }
                    try
                    {
                        //Get the current RefDes
                        l_strRefDes = DT.Rows[iIdx][0].ToString();
                    }
                    catch
                    {
                        l_strListOfWarningNonExistantPN.Add(string.Format("The 'Ref. Des.' does not exist in the BOM Import Excel file at Row #{0}.", iIdx));
                        l_xl_warningPN = true;
                    }

                    try
                    {
                        // The NC cell is optional: a read failure leaves it empty. Only the exact
                        // text 'NC' marks the part as not mounted.
                        l_strNC = DT.Rows[iIdx][2].ToString();
                    }
                    catch
                    {
                    }

                    // Rows with a missing PN or refdes are not looked up and not inserted.
                    if (!l_xl_warningPN)
                    {
                        //Verify that the current PN exist in the database
                        if (!m_RequestSimplifier.PNExist(l_strPN))
                        {
                            // An unknown PN is skipped with a warning. PadRight(15) aligns the PN
                            // column in the report.
                            l_strListOfWarningNonExistantPN.Add(string.Format("The PN '{0}' defined in the BOM Import Excel file for part reference '{1}' at Row #{2} does not exist in the DB. PN is skipped", l_strPN.PadRight(15), l_strRefDes, iIdx));
                        }
                        else
                        {
                            //PN and RefDes need to be unique pair
                            DataTable X_DT_BOM_C_BOM_ID = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new string[] { "Part Number", "Item Number", "Short Description" },
                                MySQLRequestCreator.CreateCondition(new Condition[]{
                                    new Condition{ Table = "BOM", Restriction = "PCB=" + x_strPCB },
                                    new Condition{ Table = "BOM", Restriction = "Part Reference=" + l_strRefDes }},
                                true)), ManageDataBase.Access.Read);

                            // Any existing BOM row for this PCB with the same Part Reference
                            // blocks the insert, whatever its part number. Re-running the same
                            // sheet therefore only produces warnings.
                            if (X_DT_BOM_C_BOM_ID.Rows.Count > 0)
                            {
                                l_strListOfWarningNonExistantPN.Add(string.Format("The part reference '{0}' corresponding to the PN '{1}' already exists at row #{2}", l_strRefDes, l_strPN, iIdx));
                            }
                            else
                            {
                                //Get the PN Short description and the PCB Footprint info
                                DataTable X_DT_PN = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumber",
                                new string[] { "Part Number", "Value", "Short Description", "PCB_Footprint", "ALT_SYMBOLS" },
                                MySQLRequestCreator.CreateCondition(new Condition[] { new Condition { Table = "PartNumber", Restriction = "Part Number=" + l_strPN } }, true)), ManageDataBase.Access.Read);

                                // Reading Rows[0] relies on PNExist having just confirmed the PN.
                                // The Value comes from the PartNumber table unless the sheet marks
                                // the row NC.
                                string strValue = l_strNC == "NC" ? "NC" : X_DT_PN.Rows[0]["Value"].ToString();

                                //The part reference corresponding to the PN does not exist, then adding the data in the BOM table
                                m_ConnectedDataBase.SendRequest(MySQLRequestCreator.InsertInTable("BOM", new string[] {  //clear field is 1 > so should not be null
                                   "PCB=" + x_strPCB, "Item Number=0", "Quantity=1", "Value=" + strValue,
                                   string.Format("Short Description={0}",X_DT_PN.Rows[0]["Short Description"]),
                                   "Part Number=" + l_strPN, "Part Reference=" + l_strRefDes, "BOM ID=NULL",
                                   string.Format("PCB Footprint={0}",X_DT_PN.Rows[0]["PCB_Footprint"]),
                                   string.Format("ALT_SYMBOLS={0}",X_DT_PN.Rows[0]["ALT_SYMBOLS"]),
                                   "Comment=NULL", "NoExport=0", "Modified=0", "Added=0","SC_PN=NULL"}),ManageDataBase.Access.Write);
                                           // Each inserted row gets Item Number 0 and Quantity 1,
                                           // and copies Short Description, PCB Footprint and
                                           // ALT_SYMBOLS from the PartNumber row. SC_PN, Comment
                                           // and BOM ID are sent as NULL.
                                           iImportCnt++;
                            }
                        }
                    }
                }

                //Set the BOM import OK value in the database
                m_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly",
                                new string[] { "Import OK=1", "Date Import=" + Global.CurrentSQLDate },
                                MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_strPCB)), ManageDataBase.Access.Read);

                // The PCBAssembly update just above runs for every completed pass, including
                // partial ones. Import OK=1 therefore does not mean every sheet row was inserted.
                sbErrLog.AppendLine("* * * * * * * * * * * * * * * * * * * * * * * * * * *");
                sbErrLog.AppendLine("*          IMPORT REPORT FOR BOM PN                 *");
                sbErrLog.AppendLine("* * * * * * * * * * * * * * * * * * * * * * * * * * *");
                sbErrLog.AppendLine("PCBA : " + x_strPCB);
                sbErrLog.AppendLine("Date : " + Global.CurrentDateTime);
                sbErrLog.AppendLine();
                sbErrLog.AppendLine("Excel File import");
                // SafeFileName is the file name without its directory.
                sbErrLog.AppendLine("File name : " + dlg.SafeFileName);
                //Write in the report if no import error appear
                sbErrLog.AppendLine("Excel File import : OK");
                sbErrLog.AppendLine(string.Format(" {0} records read", DT.Rows.Count));
                sbErrLog.AppendLine();
                sbErrLog.AppendLine(string.Format(" {0} records imported in database BOM", iImportCnt ));
                sbErrLog.AppendLine();
                sbErrLog.AppendLine(string.Format("Warnings detected : {0}", l_strListOfWarningNonExistantPN.Count));
                sbErrLog.AppendLine();
                //Write in the report if WARNING appear (some data not included cause of error when parsing the excel file)
                for (int i = 0; i < l_strListOfWarningNonExistantPN.Count; i++)
                {
                    sbErrLog.AppendLine(l_strListOfWarningNonExistantPN[i]);
                }
                sbErrLog.AppendLine();
                // 'Partial Import OK' appears whenever at least one warning exists, even if no row
                // at all was inserted.
                if (l_strListOfWarningNonExistantPN.Count == 0) sbErrLog.AppendLine("Import OK");
                else sbErrLog.AppendLine("Partial Import OK");

                //Write in the report

                strFileNamePath = Path.GetDirectoryName(strFileNamePath) + "\\BOM_IMPORT.txt";
                // BOM_IMPORT.txt is written next to the Excel file and overwrites any earlier
                // report. The writer is not inside a try, so a write failure propagates to the
                // caller.
                StreamWriter ErrLogFile = new StreamWriter(strFileNamePath);
                ErrLogFile.Write(sbErrLog.ToString());
                ErrLogFile.Close();
                bool ErrLogOpen = false;
                if (l_strListOfWarningNonExistantPN.Count > 0)
                {
                    // Any warning makes the result Warning. The Yes/No answer only decides whether
                    // the report is opened.
                    eReturn = ErrorType.Warning;
                    ErrLogOpen = MessageBox.Show("Warning : Partial import of BOM\nMore details in the report with the path : " + strFileNamePath + "\nOpen the report ?", "BOM Import",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes;
                }
                else
                {
                    eReturn = ErrorType.NoError;
                    ErrLogOpen = MessageBox.Show("Import OK\nMore details in the report with the path : " + strFileNamePath + "\nOpen the report ?", "Warning",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes;
                }

                //Display the report if the user want it
                if (ErrLogOpen)
                {
                    try
                    {
                        // Only FileNotFoundException is caught around the shell open.
                        Utils.ShellOpen(strFileNamePath);
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                        MessageBox.Show("'" + strFileNamePath + "' File not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                Utils.DefaultCursor();
            }
            return eReturn;
        }

        /// <summary>
        /// Checks a whole Excel BOM for x_strPCB and bulk-inserts it only if no error was counted.
        /// Unknown PNs, unparsable quantities or workflow values, missing check columns and
        /// unhandled error types return Critical at once, with no report. Other problems are
        /// counted as infos, warnings or errors and listed in BOM_IMPORT.txt next to the sheet.
        /// Returns Error when errors were found or the dialog is cancelled, Warning when only
        /// warnings were found, and NoError otherwise.
        /// </summary>
        public ErrorType ImportBOM(string x_strPCB, ImportBomParameters x_ParamsBOM)
        {
            ErrorType eReturn = ErrorType.Error;
            //Windows path for files on Windows server : V:\EnCours or V:\Archive
            string strFileNamePath = "";
            string strWorkingDirectory = "";
            StringBuilder sbErrLog = new StringBuilder();

            string l_strBom = "";
            int[] iSkipCntValue = null;
            int[] iNoExportCnt = null;
            // iErr alone decides whether the table is inserted. iWarning and iInfo only affect the
            // report and the return value.
            int iErr = 0;
            int iWarning = 0;
            int iInfo = 0;

            List<string> l_strValueListOfPN = new List<string>();
            List<string> l_strOthersListOfPN = new List<string>();
            // One message list per CheckValues rule, so the report can print each rule's failures
            // under its own heading.
            List<string>[] bomErrCheckLogList = new List<string>[x_ParamsBOM.CheckValues.Length];

            for (int iCheckIdx = 0; iCheckIdx < bomErrCheckLogList.Length; iCheckIdx++)
            {
                bomErrCheckLogList[iCheckIdx] = new List<string>();
            }
            // Import Params

            Dictionary<string, bool> l_dicSkip = new Dictionary<string, bool>();
            // The counter arrays run parallel to the parameter arrays. The report pairs
            // iSkipCntValue[i] with SkipValue[i] and iNoExportCnt[i] with SkipRefDes[i].
            iSkipCntValue = (new int[x_ParamsBOM.SkipValue.Length]);
            for (int i = 0; i < x_ParamsBOM.SkipValue.Length; i++)
            {
                // SkipValue keywords are later matched against the Value column. The bool says
                // whether a matching row is also flagged NoExport. Dictionary.Add throws on a
                // repeated keyword.
                l_dicSkip.Add(x_ParamsBOM.SkipValue[i].Keyword, x_ParamsBOM.SkipValue[i].NoExport);
                iSkipCntValue[i] = 0;
            }
            Dictionary<string, bool> l_dicCritical = new Dictionary<string, bool>();
            iNoExportCnt = new int[x_ParamsBOM.SkipRefDes.Length];
            for (int i = 0; i < x_ParamsBOM.SkipRefDes.Length; i++)
            {
                // SkipRefDes keywords are matched against Part Reference, with the same NoExport
                // meaning.
                l_dicCritical.Add(x_ParamsBOM.SkipRefDes[i].Keyword, x_ParamsBOM.SkipRefDes[i].NoExport);
                iNoExportCnt[i] = 0;
            }

            string l_strPN = "";
            bool xl_err = false;

            DataTable dataTable = new DataTable();

            OpenFileDialog oFileBrowser = new OpenFileDialog();
            ManageExcel mExcel = new ManageExcel();

            //Get the Path of the PCB/A
            strWorkingDirectory = m_RequestSimplifier.DataPCBA(x_strPCB, "Path");
            // Same fallback start folder as the other dialogs.
            if (!Directory.Exists(strWorkingDirectory)) strWorkingDirectory = @"V:\EnCours";

            //Set the Open Dialog
            oFileBrowser.InitialDirectory = strWorkingDirectory;
            oFileBrowser.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm";

            // True only for the layout recognised by 'Item Number' in A1. It switches off quantity
            // expansion and takes workflow status from the database instead of the sheet.
            bool xl_importConditionChange = false;

            //Select a file
            if (oFileBrowser.ShowDialog() == DialogResult.OK)
            {
                Utils.WaitCursor();

                // Counts rows that pass both skip tests and therefore go through the value and
                // workflow checks.
                int iDbOkValue = 0;

                //Get the full path of the file
                strFileNamePath = oFileBrowser.FileName;

                //Read Data
                try
                {
                    mExcel.Open(strFileNamePath);

                    //Standard CIS Export BOM Format
                    if (mExcel.WorkSheet.Range["A1"].Value2 == "Item Number")
                    {
                        // A1 holding 'Item Number' selects the first layout, which is read with
                        // GetAllData(0) and used without renaming columns.
                        xl_importConditionChange = true;
                        dataTable = mExcel.GetAllData(0);
                    }
                    //Capture BOM Format
                    else if (mExcel.WorkSheet.Range["A10"].Value2.StartsWith("Bill Of Materials"))
                    {
                        // The second layout is recognised by A10 starting with 'Bill Of
                        // Materials'. An empty A10 makes the dynamic StartsWith call fail at
                        // runtime, which lands in the catch as a read error.
                        dataTable = mExcel.GetAllData(11);
                        dataTable.Rows[0].Delete();
                        dataTable.Rows[0].Delete(); // first and second line might be empty
                        // The two renames give the first and sixth columns the BOM field names
                        // that the rest of the method reads by name. All other columns must
                        // already carry BOM field names to pass the check below.
                        dataTable.Columns[0].ColumnName = "Item Number";
                        dataTable.Columns[5].ColumnName = "Part Reference";
                    }
                    else
                    {
                        MessageBox.Show("Excel file format is not compatible with BOM import", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // An unrecognised layout is counted as one error later, so a report is
                        // still written.
                        xl_err = true;
                    }

                    mExcel.Close();
                }
                catch
                {
                    xl_err = true;
                    mExcel.Close();
                    MessageBox.Show("Error reading Excel file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                if( !xl_err)
                {
                    //Check if all excel column is in database
                    for (int iNumCol = 0; iNumCol < dataTable.Columns.Count; iNumCol++)
                    {
                        // Every sheet column must be a field of the BOM table, because the whole
                        // DataTable is later passed to the bulk insert. The first missing field
                        // ends the check.
                        xl_err = !m_ConnectedDataBase.FieldExist("BOM", dataTable.Columns[iNumCol].ColumnName);
                        if (xl_err)
                        {
                            break;
                        }
                    }
                }

                if (xl_err)
                {
                    // A read or column failure skips all row processing. The report then shows
                    // zero skips and no check messages.
                    iErr++;
                }
                else
                {
                    //Add new columns
                    dataTable.Columns.Add("PCB");
                    // WorkflowStatus is added only for the first layout. The second already
                    // carries that column, and its values are parsed further down.
                    if (xl_importConditionChange)
                        dataTable.Columns.Add("WorkflowStatus");
                    // Modified and NoExport default to 0 and are set to 1 only for skip matches
                    // whose keyword is flagged NoExport.
                    dataTable.Columns.Add(new DataColumn("Modified") { DefaultValue = 0 });
                    dataTable.Columns.Add(new DataColumn("NoExport") { DefaultValue = 0 });

                    // These two track the current quantity group in the second layout. A row is a
                    // group head when its index equals the previous head index plus the head's
                    // quantity. Starting both at 0 makes row 0 the first head.
                    int iLastValidQuantityIdx = 0;
                    int iLastValidQuantity = 0;
                    for (int iRowIdx = 0; iRowIdx < dataTable.Rows.Count; iRowIdx++)
                    {
                        dataTable.Rows[iRowIdx]["PCB"] = x_strPCB;

                        //IF NOT STANDARD CIS Export BOM Format
                        if (xl_importConditionChange || (iRowIdx == (iLastValidQuantityIdx + iLastValidQuantity)))
                        {
                            try
                            {
                                // l_strPN is read only on head rows, or on every row in the first
                                // layout. Continuation rows keep the head's PN, which matches the
                                // Part Number copied into them.
                                l_strPN = dataTable.Rows[iRowIdx]["Part Number"].ToString();
                                if (!xl_importConditionChange)
                                {
                                    iLastValidQuantityIdx = iRowIdx;

                                    // Example: a head at row 4 with Quantity '3' makes rows 5 and
                                    // 6 continuation rows and row 7 the next head. A Quantity of 0
                                    // means no later index matches, so every following row copies
                                    // from that head.
                                    string strQty = (string)dataTable.Rows[iRowIdx]["Quantity"];
                                    if( !int.TryParse(strQty, out iLastValidQuantity))
                                    {
                                        MessageBox.Show(string.Format("The Quantity '{0}' at Row {1} for PN [{2}] can't be parsed. BOM cannot be imported", strQty, iRowIdx, l_strPN));
                                        Utils.DefaultCursor();
                                        return ErrorType.Critical;
                                    }

                                    // The head row is rewritten to Quantity 1 with a 1-based Item
                                    // Number equal to its row position, so each reference becomes
                                    // its own BOM row.
                                    dataTable.Rows[iRowIdx]["Quantity"] = "1";
                                    dataTable.Rows[iRowIdx]["Item Number"] = string.Format("{0}",iRowIdx+1);
                                }
                            }
                            catch
                            {
                                // Any exception in this block, including a missing or non-string
                                // Quantity cell, is reported with this Part Number message.
                                MessageBox.Show("The Column 'Part Number' does not exist in the BOM Import Excel file. BOM cannot be imported");
                                Utils.DefaultCursor();
                                return ErrorType.Critical;
                            }
                        }
                        else
                        {
                            // Continuation rows get the same numbering and copy Value, Short
                            // Description and Part Number from their head. Their other columns
                            // keep what the sheet had, such as their own Part Reference.
                            dataTable.Rows[iRowIdx]["Item Number"] = string.Format("{0}",iRowIdx+1);
                            dataTable.Rows[iRowIdx]["Quantity"] = "1";
                            dataTable.Rows[iRowIdx]["Value"] = dataTable.Rows[iLastValidQuantityIdx]["Value"];
                            dataTable.Rows[iRowIdx]["Short Description"] = dataTable.Rows[iLastValidQuantityIdx]["Short Description"];
                             
                            // The values may not be empty, so copy item 1 in the rest, except the MPN
                            dataTable.Rows[iRowIdx]["Part Number"] = dataTable.Rows[iLastValidQuantityIdx]["Part Number"];
                        }

                        //Check if all the PN exist in the Database
                        if (!m_RequestSimplifier.PNExist(l_strPN))
                        {
                            // One unknown PN stops the import with Critical. No report is written
                            // and the PCBAssembly flags are left as they were.
                            MessageBox.Show("The PN '" + l_strPN + "' defined in the BOM Import Excel file does not exist in the DB. BOM cannot be imported");
                            Utils.DefaultCursor();
                            return ErrorType.Critical;
                        }
                        else
                        {
                            //PN EXIST !! 1/3  Must check if empty ? RefDes is empty OK
                            //BOM_ID is never (timestamp, no autoupdate)
                            //SC_PN if empty OK
                            
                            bool l_aSkip = false;
                            // i follows the dictionary's enumeration position, so a hit is counted
                            // in the slot the report later prints beside the parameter with the
                            // same index.
                            int i = 0;
                            foreach (KeyValuePair<string, bool> l_entry in l_dicSkip)
                            {
                                // Matching is a case-sensitive substring test on Value, and the
                                // first matching keyword wins. A keyword 'NC', for example,
                                // matches any value containing 'NC'.
                                if(dataTable.Rows[iRowIdx]["Value"].ToString().Contains(l_entry.Key))
                                {
                                    l_aSkip = true;
                                    iSkipCntValue[i]++;
                                    if (l_entry.Value)
                                    {
                                        // Skipped rows stay in the table and are still inserted.
                                        // NoExport and Modified only mark them.
                                        dataTable.Rows[iRowIdx]["NoExport"] = 1;
                                        dataTable.Rows[iRowIdx]["Modified"] = 1;
                                    }
                                    break;
                                }
                                i++;
                            }
                            if (!l_aSkip)
                            {
                                i = 0;
                                // Refdes keywords are tried only when no Value keyword matched, so
                                // each row raises at most one skip counter.
                                foreach (KeyValuePair<string, bool> l_entry in l_dicCritical)
                                {
                                    if(dataTable.Rows[iRowIdx]["Part Reference"].ToString().Contains(l_entry.Key))
                                    {
                                        l_aSkip = true;
                                        iNoExportCnt[i]++;
                                        if (l_entry.Value)
                                        {
                                            dataTable.Rows[iRowIdx]["NoExport"] = 1;
                                            dataTable.Rows[iRowIdx]["Modified"] = 1;
                                        }
                                        break;
                                    }
                                    i++;
                                }
                            }

                            if (!l_aSkip)
                            {
                                iDbOkValue++;

                                //PN EXIST !! 2/3

                                // Value Check
                                foreach (CheckInfoPN info in x_ParamsBOM.CheckInfoPN)
                                {
                                    // Each CheckInfoPN compares one sheet column with one
                                    // PartNumber field, case-insensitively through ToUpper. A
                                    // configured column missing from the sheet returns Critical.
                                    if (dataTable.Columns.Contains(info.BOMFieldName))
                                    {
                                        string xlParam = dataTable.Rows[iRowIdx][info.BOMFieldName].ToString().ToUpper();
                                        // The database value is read for this row's PN through
                                        // m_RequestSimplifier and upper-cased the same way.
                                        string dbParam = m_RequestSimplifier.DataPartNumber(l_strPN, info.PNFieldName).ToUpper();

                                        if (xlParam != dbParam)
                                        {
                                            // With CheckContain, a database value that contains
                                            // the sheet value is only an Info. For example, sheet
                                            // '10K' against database '10K 1%' is an Info. An empty
                                            // sheet value is always contained, so it never raises
                                            // more than an Info.
                                            if (info.CheckContain)
                                            {
                                                if (!dbParam.Contains(xlParam))
                                                {
                                                    l_strValueListOfPN.Add("  " + info.TErrorBOM.ToString().PadRight(7) + ": RefDes " + dataTable.Rows[iRowIdx]["Part Reference"].ToString().PadRight(5) + " for PN " + l_strPN.PadRight(15)
                                                            + " with value " + dataTable.Rows[iRowIdx]["Value"].ToString().PadRight(10) + " doesn't contain the " +
                                                            info.BOMFieldName + " (" + xlParam + ") present in DB PartNumber table (" + dbParam + ")");
                                                    // The rule's TErrorBOM picks the counter: NoError
                                                    // only logs the line, Warning and Error raise their
                                                    // counts, and any other ErrorType aborts with
                                                    // Critical.
                                                    switch (info.TErrorBOM)
                                                    {
                                                        case ErrorType.NoError:
                                                            break;
                                                        case ErrorType.Warning:
                                                            iWarning++;
                                                            break;
                                                        case ErrorType.Error:
                                                            iErr++;
                                                            break;
                                                        default:
                                                            MessageBox.Show("  Error is defined in Parameters.Json for " + info.BOMFieldName + " but is not processed in the code. BOM cannot be imported");
                                                            Utils.DefaultCursor();
                                                            return ErrorType.Critical;
                                                    }
                                                }
                                                else
                                                {
                                                    l_strValueListOfPN.Add("  Info   : RefDes " + dataTable.Rows[iRowIdx]["Part Reference"].ToString().PadRight(5) + " for PN " + l_strPN.PadRight(15)
                                                            + " with value " + dataTable.Rows[iRowIdx]["Value"].ToString().PadRight(10) + " is different but contains the " +
                                                            info.BOMFieldName + " (" + xlParam + ") present in DB PartNumber table (" + dbParam + ")");

                                                    iInfo++;
                                                }
                                            }
                                            else
                                            {
                                                // Without CheckContain, any difference is reported
                                                // with the rule's TErrorBOM severity, using the same
                                                // counter switch.
                                                l_strValueListOfPN.Add("  " + info.TErrorBOM.ToString().PadRight(7) + ": RefDes " + dataTable.Rows[iRowIdx]["Part Reference"].ToString().PadRight(5) + " for PN " + l_strPN.PadRight(15)
                                                        + " with value " + dataTable.Rows[iRowIdx]["Value"].ToString().PadRight(10) + " has not the same " +
                                                        info.BOMFieldName + " (" + xlParam + ") than in DB PartNumber table (" + dbParam + ")");
                                                switch (info.TErrorBOM)
                                                {
                                                    case ErrorType.NoError:
                                                        break;
                                                    case ErrorType.Warning:
                                                        iWarning++;
                                                        break;
                                                    case ErrorType.Error:
                                                        iErr++;
                                                        break;
                                                    default:
                                                        MessageBox.Show("  Error is defined in Parameters.Json for " + info.BOMFieldName + " but is not processed in the code. BOM cannot be imported");
                                                        Utils.DefaultCursor();
                                                        return ErrorType.Critical;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("The field " + info.BOMFieldName + " is not present in the BOM Import Excel file. BOM cannot be imported");
                                        Utils.DefaultCursor();
                                        return ErrorType.Critical;
                                    }
                                }

                                // Get Status
                                ManageWorkflow.WorkflowStatus wkf_status = ManageWorkflow.WorkflowStatus.NA;

                                if (xl_importConditionChange)
                                {
                                    //CIS BOM don't know about Workflow Status => DB Replacement
                                    wkf_status = ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.PN, l_strPN, "-1");
                                    // In the first layout, the PN's current status is fetched from
                                    // the database and stored in the added WorkflowStatus column,
                                    // so it is inserted with the row.
                                    dataTable.Rows[iRowIdx]["WorkflowStatus"] = (int)wkf_status;
                                }
                                else
                                {
                                    //Capture BOM knows about Workflow Status => Fill DataTable
                                    int iTemp;
                                    // The second layout supplies the status as text. Empty text
                                    // means 0, and non-integer text returns Critical.
                                    string strTemp = (string)dataTable.Rows[iRowIdx]["WorkflowStatus"];
                                    if (string.IsNullOrEmpty(strTemp)) iTemp = 0; // c70 export empty column
                                    else if (!int.TryParse(strTemp, out iTemp))
                                    {
                                        MessageBox.Show(string.Format("The WorkflowStatus '{0}' at Row {1} for PN [{2}] can't be parsed. BOM cannot be imported", strTemp, iRowIdx, l_strPN));
                                        Utils.DefaultCursor();
                                        return ErrorType.Critical;
                                    }
                                    try
                                    {
                                        // Casting an int to an enum accepts any value, so the
                                        // number is used as is even if it names no member.
                                        wkf_status = (ManageWorkflow.WorkflowStatus)iTemp;
                                    }
                                    catch
                                    {
                                        wkf_status = ManageWorkflow.WorkflowStatus.NA;
                                    }
                                }

                                //Check Part Workflow status
                                if (   wkf_status != ManageWorkflow.WorkflowStatus.Approved 
                                    && wkf_status != ManageWorkflow.WorkflowStatus.Verified )
                                {
                                    // Approved and Verified pass silently. ToBeVerified is a
                                    // warning that still allows the import. Every other status,
                                    // including NA, counts as an error.
                                    if (wkf_status == ManageWorkflow.WorkflowStatus.ToBeVerified)
                                    {
                                        iWarning++;
                                        l_strOthersListOfPN.Add("  Warning: RefDes " + dataTable.Rows[iRowIdx]["Part Reference"].ToString().PadRight(5) + " for PN " + l_strPN.PadRight(15)
                                                        + " with value " + dataTable.Rows[iRowIdx]["Value"].ToString().PadRight(10) + " has a workflow status '" + wkf_status.ToString() + "' (import OK and export NOT_FOR_PROD PN/MPN BOM later OK)");
                                    }
                                    else
                                    {
                                        iErr++;
                                        l_strOthersListOfPN.Add("  Error  : RefDes " + dataTable.Rows[iRowIdx]["Part Reference"].ToString().PadRight(5) + " for PN " + l_strPN.PadRight(15)
                                                        + " with value " + dataTable.Rows[iRowIdx]["Value"].ToString().PadRight(10) + " has a workflow status '" + wkf_status.ToString() + "'");
                                    }
                                }

                                // Check Case Workflow status
                                string l_strCase = m_RequestSimplifier.DataPartNumber(l_strPN, "Case");
                                // The part's Case is also checked against its own workflow status,
                                // with the same three outcomes.
                                wkf_status = ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.Case, l_strCase, "-1");

                                if (wkf_status != ManageWorkflow.WorkflowStatus.Approved
                                    && wkf_status != ManageWorkflow.WorkflowStatus.Verified)
                                {
                                    // A ToBeVerified case overwrites the row's WorkflowStatus with
                                    // the case status, so the stored status reflects the case
                                    // rather than the part.
                                    if (wkf_status == ManageWorkflow.WorkflowStatus.ToBeVerified)
                                    {
                                        iWarning++;
                                        l_strOthersListOfPN.Add("  Warning: RefDes " + dataTable.Rows[iRowIdx]["Part Reference"].ToString().PadRight(5) + " for PN " + l_strPN.PadRight(15)
                                                        + " with case " + l_strCase.PadRight(10) + " has a case workflow status '" + wkf_status.ToString() + "' (import OK but impossible to export BOM later)");

                                        // Higher status for PN if Case is not satisfied
                                        dataTable.Rows[iRowIdx]["WorkflowStatus"] = (int)wkf_status;
                                    }
                                    else
                                    {
                                        iErr++;
                                        l_strOthersListOfPN.Add("  Error  : RefDes " + dataTable.Rows[iRowIdx]["Part Reference"].ToString().PadRight(5) + " for PN " + l_strPN.PadRight(15)
                                                        + " with case " + l_strCase.PadRight(10)+ " has a case workflow status '" + wkf_status.ToString() + "'");
                                    }
                                }
                            }// PN is not skipped
                        } // PN parte of DB

                        //PN EXIST !! 3/3
                        //Manual DB check
                        for (int iCondIdx=0;iCondIdx < x_ParamsBOM.CheckValues.Length ; iCondIdx++ )
                        {
                            // Each CheckValues rule has the form 'Column=Expected', and only the
                            // text between the first and second '=' is used as the expected value.
                            // These rules run on every row, skipped or not. A column missing from
                            // the sheet throws ArgumentException.
                            if (dataTable.Rows[iRowIdx][x_ParamsBOM.CheckValues[iCondIdx].Split('=')[0]].ToString() != x_ParamsBOM.CheckValues[iCondIdx].Split('=')[1])
                            {
                                bomErrCheckLogList[iCondIdx].Add("  Error  : RefDes " + dataTable.Rows[iRowIdx]["Part Reference"].ToString().PadRight(5) + " for PN " + l_strPN.PadRight(15)
                                                            + " with value " + dataTable.Rows[iRowIdx]["Value"].ToString().PadRight(10) + " " + string.Format("has not {0} but {1}={2}", x_ParamsBOM.CheckValues[iCondIdx], x_ParamsBOM.CheckValues[iCondIdx].Split('=')[0], dataTable.Rows[iRowIdx][x_ParamsBOM.CheckValues[iCondIdx].Split('=')[0]]));
                                // Every mismatch is an error and so blocks the whole insert.
                                iErr++;
                            }
                        }
                    }

                    //Remove the last character (that is unuseful)
                    l_strBom = l_strBom.TrimEnd('\\');

                    // Nothing reaches the BOM table unless the error count is still zero after all
                    // rows, which makes the import all-or-nothing. Warnings and infos never block
                    // it.
                    if (iErr == 0)
                    {
                        //Write Log
                        ManageLog.SetLog("Import BOM references", new string[] { "PCBA:" + x_strPCB, "File:" + strFileNamePath,
                            string.Format("XLS Records read:{0}",dataTable.Rows.Count) });

                        //Add the BOM to the database (Bulk Insert)
                        m_ConnectedDataBase.SendRequest(MySQLRequestCreator.InsertInTable("BOM", dataTable), ManageDataBase.Access.Read);

                        //Set the BOM import OK value in the database
                        m_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly",
                            new string[] { "Import OK=1", "Date Import=" + Global.CurrentSQLDate },
                            MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_strPCB)), ManageDataBase.Access.Read);
                    }
                    else
                    {
                        //Set the BOM import NOT OK value in the database
                        m_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly",
                            new string[] { "Import OK=0", "Date Import=NULL" },
                            MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_strPCB)), ManageDataBase.Access.Read);
                    }
                }

                // The report is built on both the success and the failure path, including when the
                // file could not be read.
                sbErrLog.AppendLine("* * * * * * * * * * * * * * * * * * * * * * * * * * *");
                sbErrLog.AppendLine("*          IMPORT REPORT FOR BOM PN                 *");
                sbErrLog.AppendLine("* * * * * * * * * * * * * * * * * * * * * * * * * * *");
                sbErrLog.AppendLine("PCBA : " + x_strPCB);
                sbErrLog.AppendLine("Date : " + Global.CurrentDateTime);
                sbErrLog.AppendLine();
                sbErrLog.AppendLine("Excel File import");
                sbErrLog.AppendLine("File name : " + oFileBrowser.SafeFileName);

                //Write in the report if error appear (Error that are preventing Import)
                if (xl_err) sbErrLog.AppendLine("  Error: Something wrong happened while reading the Excel file import (check the column name or BOM format)");
                else sbErrLog.AppendLine("Excel File import : OK");
                if (xl_importConditionChange)
                {
                    // The first layout always adds one warning here, after the database step. It
                    // can turn a NoError result into Warning without affecting the insert.
                    sbErrLog.AppendLine("  Warning: File format : Standard CIS Bill of Materials (legacy) with DB Current Workflow Status import. Your schematics might not be up to date (Please use Tools\\Bill Of Materials)");
                    iWarning++;
                }
                else
                {
                    sbErrLog.AppendLine("File format : Capture Bill of Materials with Part Worklow Status import");
                }
                sbErrLog.AppendLine();
                sbErrLog.AppendLine("-- PN test according to DB --");
                sbErrLog.AppendLine("PN test according to DB : " + (l_strBom == "" ? "OK" : string.Format("{0} wrong PN deleted : ", l_strBom.Split('\\').Length) + l_strBom));
                sbErrLog.AppendLine(string.Format(" {0} records read", dataTable.Rows.Count));
                sbErrLog.AppendLine();

                //Write in the report if SKIP appear (Error by skipping some data from BOM Import)
                sbErrLog.AppendLine("-- Skipped Refdes/Value test according to DB --");
                sbErrLog.AppendLine("Skipped Refdes/Value test according to DB : Done");
                sbErrLog.AppendLine(string.Format(" {0} records read", dataTable.Rows.Count));
                // The skip total sums the refdes and value counters. Each row is counted at most
                // once, so the total never exceeds the rows read.
                int l_iSkipCnt = 0;
                for (int i = 0; i < x_ParamsBOM.SkipRefDes.Length; i++)
                {
                    sbErrLog.AppendLine(string.Format(" {0} {1} skipped {2}", iNoExportCnt[i], x_ParamsBOM.SkipRefDes[i].Keyword, (x_ParamsBOM.SkipRefDes[i].NoExport ? "(No Export)" : "")));
                    if (iNoExportCnt != null) l_iSkipCnt += iNoExportCnt[i];
                }
                for (int i = 0; i < x_ParamsBOM.SkipValue.Length; i++)
                {
                    sbErrLog.AppendLine(string.Format(" {0} {1} skipped {2}", iSkipCntValue[i], x_ParamsBOM.SkipValue[i].Keyword, (x_ParamsBOM.SkipValue[i].NoExport ? "(No Export)" : "")));
                    if (iSkipCntValue != null) l_iSkipCnt += iSkipCntValue[i];
                }

                sbErrLog.AppendLine(string.Format(" {0} record(s) skipped", l_iSkipCnt));

                //Write in the report if PN not available in the DB not necessarily error
                sbErrLog.AppendLine();
                sbErrLog.AppendLine("-- Value test according to DB --");
                sbErrLog.AppendLine("Value test according to DB : Done");
                sbErrLog.AppendLine(string.Format(" {0} not skipped records read", iDbOkValue));
                for (int i = 0; i < l_strValueListOfPN.Count; i++)
                {
                    sbErrLog.AppendLine(l_strValueListOfPN[i]);
                }

                //Write in the report if PN not buildable
                sbErrLog.AppendLine();
                sbErrLog.AppendLine("-- Workflow test according to DB --");
                sbErrLog.AppendLine("Workflow test according to DB : Done");
                sbErrLog.AppendLine(string.Format(" {0} not skipped records read", iDbOkValue));
                if (l_strOthersListOfPN.Count > 0) sbErrLog.AppendLine("  To fix 'NA' Errors, please link part with DB:");
                for (int i = 0; i < l_strOthersListOfPN.Count; i++)
                {
                    sbErrLog.AppendLine(l_strOthersListOfPN[i]);
                }

                //Write in the report if NP not conformant to the xlsm rule
                for (int iCondIdx = 0; iCondIdx < x_ParamsBOM.CheckValues.Length; iCondIdx++)
                {
                    sbErrLog.AppendLine();
                    // Each rule gets its own section, headed by the column name before '='.
                    sbErrLog.AppendLine("-- " + x_ParamsBOM.CheckValues[iCondIdx].Split('=')[0] + " test according to the rule " + x_ParamsBOM.CheckValues[iCondIdx] + " --");
                    sbErrLog.AppendLine(x_ParamsBOM.CheckValues[iCondIdx].Split('=')[0] + " test according to the rule " + x_ParamsBOM.CheckValues[iCondIdx] + " : Done");
                    sbErrLog.AppendLine(string.Format(" {0} records read", dataTable.Rows.Count));
                    for (int i = 0; i < bomErrCheckLogList[iCondIdx].Count; i++)
                    {
                        sbErrLog.AppendLine(bomErrCheckLogList[iCondIdx][i]);
                    }
                    sbErrLog.AppendLine();
                }

                if (iErr == 0) sbErrLog.AppendLine("Import OK");
                else sbErrLog.AppendLine("Import failed");
                // The plural suffix is added only for counts above 1, so a count of 0 prints
                // 'Info'.
                sbErrLog.AppendLine(string.Format("{0} Info{1}",iInfo,(iInfo > 1 ? "s" : "")));
                sbErrLog.AppendLine(string.Format("{0} Warning{1}",iWarning,(iWarning > 1 ? "s" : "")));
                sbErrLog.AppendLine(string.Format("{0} Error{1}",iErr,(iErr > 1 ? "s" : "")));
                if (xl_importConditionChange)
                {
                    sbErrLog.AppendLine();
                    sbErrLog.AppendLine("Warning: File format : Standard CIS Bill of Materials (legacy) with DB Current Workflow Status import. Your schematics might not be up to date (Please use Tools\\Bill Of Materials)");
                }
                // Overwrites BOM_IMPORT.txt next to the sheet, the same report name ImportExtBOM
                // uses.
                strFileNamePath = Path.GetDirectoryName(strFileNamePath) + "\\BOM_IMPORT.txt";
                StreamWriter ErrLogFile = new StreamWriter(strFileNamePath);
                ErrLogFile.Write(sbErrLog.ToString());
                ErrLogFile.Close();

                bool ErrLogOpen = false;
                // Errors take precedence over warnings in both the message and the return value.
                if (iErr > 0)
                {
                    eReturn = ErrorType.Error;
                    ErrLogOpen = MessageBox.Show("Error can't import BOM\nMore details in the report with the path : " + strFileNamePath + "\nOpen the report ?", "BOM Import",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes;
                }
                else if (iWarning > 0)
                {
                    eReturn = ErrorType.Warning;
                    ErrLogOpen = MessageBox.Show(string.Format("Import OK with {0} Warning{1}\nMore details in the report with the path : {2}\nOpen the report ?",iWarning,(iWarning > 1 ? "s" : ""),strFileNamePath), "BOM Import",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes;
                }
                else
                {
                    eReturn = ErrorType.NoError;
                    ErrLogOpen = MessageBox.Show(string.Format("Import OK ({0} Infos)\nMore details in the report with the path : {1}\nOpen the report ?", iInfo,strFileNamePath), "BOM Import",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes;
                }

                //Display the report if the user want it
                if (ErrLogOpen)
                {
                    try
                    {
                        Utils.ShellOpen(strFileNamePath);
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                        MessageBox.Show("'" + strFileNamePath + "' File not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                Utils.DefaultCursor();
            }
            return eReturn;
        }

        #endregion

        #region "EXPORT"

        /// <summary>
        /// Builds the SELECT that lists a PCBA's BOM for export. A row whose Value is NC becomes
        /// 'Not Mounted' with an empty description and comment. SC and RP rows show their SC_PN
        /// replacement with that part's description, MSL and workflow. Other rows show their own
        /// part number and BOM description, the MSL of their own PN, and the status stored on the
        /// BOM row.
        /// </summary>
        public static string GetPNforBomExportRequest(Condition[] x_conditions, string x_PCBA)
        {
            // The NC test comes first in every column, so an NC row never reports a replacement
            // part.
            string strRequest = "SELECT IF(`BOM`.`Value`= 'NC', 'Not Mounted', IF(`BOM`.`Value`= 'SC' OR `BOM`.`Value`= 'RP',`BOM`.`SC_PN`,`BOM`.`Part Number`)) AS `Part Number`, ";
            strRequest += "IF(`BOM`.`Value`= 'NC', '', IF(`BOM`.`Value`= 'SC', CONCAT('Short-circuit PN replaced by : ',`PartNumber`.`Short Description`), IF(`BOM`.`Value`= 'RP', CONCAT('PN replaced by : ',`PartNumber`.`Short Description`),`BOM`.`Short Description`))) AS `Description`, ";
            strRequest += "`BOM`.`Part Reference`, IF(`BOM`.`Value`= 'NC', '', IF(`BOM`.`Value`= 'SC' OR `BOM`.`Value`= 'RP', CONCAT('MSL: ',`MSL`.`MSL`), CONCAT('MSL: ',`MSL2`.`MSL`))) AS `Comment`, ";
            // Status is the workflow status name from the WorkflowStatus table, while
            // WorkflowStatus is the numeric ID. ExportBOM compares the Status text with the enum
            // names Approved and Verified.
            strRequest += "IF(`BOM`.`Value`= 'SC' OR `BOM`.`Value`= 'RP', `WKF`.`Workflow Status`, `WKF3`.`Workflow Status`) AS `Status`, ";
            strRequest += "IF(`BOM`.`Value`= 'SC' OR `BOM`.`Value`= 'RP', `PartNumber`.`WorkflowStatus`, `BOM`.`WorkflowStatus`) AS `WorkflowStatus`, `BOM`.`NoExport` ";
            // PartNumber joins on SC_PN, the replacement, and PN2 on the BOM's own part number.
            // The LEFT JOINs keep BOM rows when a lookup finds nothing; their columns are then
            // NULL, and CONCAT with a NULL MSL yields NULL.
            strRequest += "FROM `BOM` LEFT JOIN `PartNumber` ON `PartNumber`.`Part Number`=`BOM`.`SC_PN` ";
            strRequest += "LEFT JOIN `MSL` ON `PartNumber`.`MSL`=`MSL`.`ID` ";
            strRequest += "LEFT JOIN `PartNumber` AS `PN2` ON `PN2`.`Part Number`=`BOM`.`Part Number` ";
            strRequest += "LEFT JOIN `MSL` AS `MSL2` ON `PN2`.`MSL`=`MSL2`.`ID` ";
            strRequest += "LEFT JOIN `WorkflowStatus` AS `WKF` ON `PartNumber`.`WorkflowStatus`=`WKF`.`ID` ";
            strRequest += "LEFT JOIN `WorkflowStatus` AS `WKF2` ON `PN2`.`WorkflowStatus`=`WKF2`.`ID` ";
            strRequest += "LEFT JOIN `WorkflowStatus` AS `WKF3` ON `BOM`.`WorkflowStatus`=`WKF3`.`ID` ";
            string conditionsPN = MySQLRequestCreator.CreateCondition(x_conditions, true);
            // The $CurrentPCB placeholder is replaced in the finished condition text, so it can
            // appear in any configured restriction.
            conditionsPN = conditionsPN.Replace("$CurrentPCB", x_PCBA);
            strRequest += "WHERE " + conditionsPN;

            return strRequest;
        }
        /// <summary>
        /// Export the BOM in 2 Excel formats (PN/MPN and assembly) with an export report
        /// </summary>
        public ErrorType ExportBOM(string x_PCB, DataTable x_BOMTable, ExportExcel x_Params, ExportExcel x_ParamsAssembly, bool x_notForProd)
        {
            // Returns Error if a workbook or the report can't be written, Warning when some PN has
            // no MPN rows, and NoError otherwise. Cancelling the dialog returns NoError with
            // nothing written. x_BOMTable supplies one row per part. x_notForProd adds a warning
            // title row, a file-name prefix and red marking.
            string l_strFilePath = "";
            SaveFileDialog dlg = new SaveFileDialog();
            ManageExcel mExcel = new ManageExcel();
            // Shared by both workbook attempts and by the report's catch, so it may point at
            // either created file.
            FileStream oFile = null;
            //search condition has PN criteria inside, so each PN found in search result needs to be searched in second table
            DataTable[] dataTables = null;
            //Init error report file
            StringBuilder sbErrLog = new StringBuilder();
            // iItem sums each table's PN Qty. iMPNadded counts mounted PNs whose table has no rows
            // beyond the BOM row.
            int iItem = 0;
            int iMPNadded = 0;

            string strVisualResultExcelDir = "";
            ErrorType l_eRetVal = ErrorType.NoError;

            //Get the Row and the column size in the text title
            string[,] titleText;
            if (x_notForProd)
            {
                // The extra row holds the not-for-production warning. Both workbooks use this
                // title block.
                titleText = new string[x_Params.TitleText.GetLength(0) + 1, x_Params.TitleText.GetLength(1)];
            }else
            {
                titleText = new string[x_Params.TitleText.GetLength(0), x_Params.TitleText.GetLength(1)];
            }

            //Initialize the Title text
            int numRowTitle = 0;
            for (int i = 0; i < titleText.GetLength(0); i++)
            {
                // The warning goes on the second-to-last row, and numRowTitle advances only for
                // copied rows, so the source rows shift around it. With 4 source rows, output rows
                // 0-2 take source rows 0-2, row 3 is the warning and row 4 takes source row 3. The
                // warning writes columns 0 to 2, so TitleText needs at least three columns.
                if( x_notForProd && (i == titleText.GetLength(0) - 2))
                {
                    titleText[i, 0] = "Warning :";
                    titleText[i, 1] = "";
                    titleText[i, 2] = "NOT FOR PRODUCTION : 1 or more PN(s) have a workflow status not Approved nor Verified (see PN(s) in red & BOM_EXPORT report)";
                    continue;
                }
                // A cell containing '$' anywhere is looked up as the PCBA field named by the text
                // after any leading '$'. Other cells are copied as they are.
                for (int j = 0; j < titleText.GetLength(1); j++)
                {
                    //Title text that needs to be got form the Data table information
                    if (x_Params.TitleText[numRowTitle, j].Contains('$'))
                        titleText[i, j] = m_RequestSimplifier.DataPCBA(x_PCB, x_Params.TitleText[numRowTitle, j].TrimStart('$'));
                    //Title text that are not in the Data table
                    else titleText[i, j] = x_Params.TitleText[numRowTitle, j];
                }
                numRowTitle++;
            }
            //Configure the initial file name to save
            dlg.FileName = x_PCB + "_C70";
            //Add NOT FOR PROD before the generated file to save
            if (x_notForProd)
            {
                // The prefix is only a suggestion here. It is enforced again after the dialog.
                dlg.FileName = "NOT_FOR_PROD_" + dlg.FileName;
            }
            dlg.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm|All files|*.*";

            //Get the Path of the PCB/A
            strVisualResultExcelDir = m_RequestSimplifier.DataPCBA( x_PCB, "Path" );
            dlg.InitialDirectory = Directory.Exists(strVisualResultExcelDir) ? strVisualResultExcelDir : "V:\\EnCours";

            //Asking the file name to save
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The extension the user picks is dropped. The outputs are always .xls,
                // _ASSEMBLY.xls and BOM_EXPORT.txt in the chosen folder.
                string l_strFileName = Path.GetFileNameWithoutExtension(dlg.FileName);
                //Add NOT FOR PROD before the generated files
                if (x_notForProd)
                {
                    // Avoids doubling the prefix when the suggested name was kept.
                    if (!l_strFileName.StartsWith("NOT_FOR_PROD_"))
                        l_strFileName = "NOT_FOR_PROD_" + l_strFileName;
                }
                l_strFilePath = Path.GetDirectoryName(dlg.FileName) + "\\" + l_strFileName;

                //PN FULL REPORT
                try
                {
                    //Create the ".xls" file
                    oFile = File.Create(l_strFilePath + ".xls");
                    // An empty file is created and closed first, so Excel opens an existing path.
                    // If creation fails, for example because the file is open elsewhere, this
                    // workbook is skipped.
                    oFile.Close();

                    try
                    {
                        // $Date is replaced with the current time in en-GB format, whatever the
                        // machine's culture.
                        string strLeftHeaderPDF = x_Params.LeftHeaderPDF.Replace("$Date", DateTime.Now.ToString(new System.Globalization.CultureInfo("en-GB")));

                        ManageExcel.SetRedCell mRedCell = null;
                        if (x_notForProd)
                        {
                            strLeftHeaderPDF = "NOT FOR PRODUCTION - " + strLeftHeaderPDF;

                            mRedCell = new ManageExcel.SetRedCell();
                            mRedCell.ColorColumn = new uint[] { 1, 8 };
                            mRedCell.CheckColumn = new uint[] { 1, 8 };
                            // CheckFunc receives the values of the CheckColumn cells. It reads its
                            // first value as the part number and its second as the status text,
                            // and marks a row whose status is neither Approved nor Verified unless
                            // the part is 'Not Mounted'.
                            mRedCell.CheckFunc = delegate (string[] x_cellValueArray)
                            {
                                return (   x_cellValueArray[1] != string.Format("{0}", ManageWorkflow.WorkflowStatus.Approved)
                                        && x_cellValueArray[1] != string.Format("{0}", ManageWorkflow.WorkflowStatus.Verified)
                                        && x_cellValueArray[0] != "Not Mounted");
                            };

                        }

                        //dataTables is array not to mess with Algo
                        dataTables = CreateDataTableExcel(x_BOMTable, x_Params, x_PCB);

                        // Open Excel COM FILE
                        mExcel.Open(l_strFilePath + ".xls");
                        // dataTables stays null if the failure happens before CreateDataTableExcel
                        // returns, and the report then counts zero parts.
                        mExcel.WriteDataTable(dataTables, l_strFilePath + ".xls", x_Params.WidthColumn, titleText,
                            x_Params.StyleTitle, InitHeaderText(x_Params), x_Params.StyleHeader,
                            x_Params.StyleHeaderTable, true, x_Params.RightHeaderPDF.Replace("$CurrentPCB", x_PCB),
                            strLeftHeaderPDF, x_Params.RightFooterPDF, x_Params.LeftFooterPDF, mRedCell);
                        mExcel.Close();
                    }
                    catch
                    {
                        MessageBox.Show("Can't write in the excel file\nCheck if it's not already open", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        l_eRetVal = ErrorType.Error;
                        mExcel.Close();
                    }
                }
                catch
                {
                    if (oFile != null) oFile.Close();
                    MessageBox.Show("Can't create the excel file\nCheck if it's not already open", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    l_eRetVal = ErrorType.Error;
                }

                //ASSEMBLY REPORT
                l_strFilePath = l_strFilePath + "_ASSEMBLY.xls";
                // The assembly workbook is attempted even when the first one failed. l_strFilePath
                // now points at it, which later gives the report its folder.
                try
                {
                    //Create the ".xls" file
                    oFile = File.Create(l_strFilePath);
                    oFile.Close();

                    try
                    { 
                        string strLeftHeaderPDF = x_ParamsAssembly.LeftHeaderPDF.Replace("$Date", DateTime.Now.ToString(new System.Globalization.CultureInfo("en-GB")));

                        ManageExcel.SetRedCell mRedCell = null;
                        if (x_notForProd)
                        {
                            strLeftHeaderPDF = "NOT FOR PRODUCTION - " + strLeftHeaderPDF;

                            mRedCell = new ManageExcel.SetRedCell();
                            // Only column 1 is coloured here, while columns 1 and 7 are checked
                            // with the same rule as the first workbook.
                            mRedCell.ColorColumn = new uint[] { 1 };
                            mRedCell.CheckColumn = new uint[] { 1, 7 };
                            mRedCell.CheckFunc = delegate (string[] x_cellValueArray)
                            {
                                return (x_cellValueArray[1] != string.Format("{0}", ManageWorkflow.WorkflowStatus.Approved)
                                        && x_cellValueArray[1] != string.Format("{0}", ManageWorkflow.WorkflowStatus.Verified)
                                        && x_cellValueArray[0] != "Not Mounted");
                            };
                        }

                        //dataTables is array not to mess with Algo
                        DataTable[] dataTablesAssembly = CreateDataTableExcel(x_BOMTable, x_ParamsAssembly, x_PCB);

                        // Open Excel COM FILE
                        mExcel.Open(l_strFilePath);
                        // Uses the titleText built from x_Params, so both workbooks share the same
                        // title block.
                        mExcel.WriteDataTable(dataTablesAssembly, l_strFilePath, x_ParamsAssembly.WidthColumn, titleText,
                            x_ParamsAssembly.StyleTitle, InitHeaderText(x_ParamsAssembly), x_ParamsAssembly.StyleHeader,
                            x_ParamsAssembly.StyleHeaderTable, true, x_ParamsAssembly.RightHeaderPDF.Replace("$CurrentPCB", x_PCB),
                            strLeftHeaderPDF, x_ParamsAssembly.RightFooterPDF, x_ParamsAssembly.LeftFooterPDF, mRedCell);
                        mExcel.Close();
                    }
                    catch
                    {
                        MessageBox.Show("Can't write in the excel file\nCheck if it's not already open", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        l_eRetVal = ErrorType.Error;
                        mExcel.Close();
                    }
                }
                catch
                {
                    if (oFile != null) oFile.Close();
                    MessageBox.Show("Can't create the excel file\nCheck if it's not already open", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    l_eRetVal = ErrorType.Error;
                }

                //PN Report
                sbErrLog.AppendLine("* * * * * * * * * * * * * * * * * * * * * * * * * * *");
                sbErrLog.AppendLine("*          EXPORT REPORT FOR BOM PN /MPN            *");
                if (x_notForProd)
                {
                    sbErrLog.AppendLine("*                                                   *");
                    sbErrLog.AppendLine("*  NOT FOR PRODUCTION BOM DUE TO WORKFLOW STATUS    *");
                }
                sbErrLog.AppendLine("* * * * * * * * * * * * * * * * * * * * * * * * * * *");
                sbErrLog.AppendLine("PCBA : " + x_PCB);
                sbErrLog.AppendLine("Date : " + Global.CurrentDateTime);
                sbErrLog.AppendLine();
                sbErrLog.AppendLine("Construct temporary compressed BOM");
                if (dataTables != null)
                {
                    for (int iIdx = 0; iIdx < dataTables.Length; iIdx++)
                    {
                        // Only each table's first row is the BOM row carrying PN Qty. Tables
                        // lacking that column or any rows add nothing.
                        if (dataTables[iIdx].Columns.Contains("PN Qty") && dataTables[iIdx].Rows.Count > 0)
                            iItem += Utils.StringToInt(dataTables[iIdx].Rows[0]["PN Qty"].ToString());
                    }
                }
                sbErrLog.AppendLine(string.Format(" {0} Part references read", iItem));
                sbErrLog.AppendLine(string.Format(" {0} different Part Number", dataTables != null ? dataTables.Length : 0));
                // Lists the fixed BOM-table filters. Conditions with a placeholder are left out
                // because their value depends on the PCB or PN.
                for (int iIdx = 0; iIdx < x_Params.BOMTable.Conditions.Length; iIdx++)
                {
                    if (!x_Params.BOMTable.Conditions[iIdx].Restriction.Contains('$')
                        && x_Params.BOMTable.Conditions[iIdx].Table == "BOM")
                        sbErrLog.AppendLine(" With " + x_Params.BOMTable.Conditions[iIdx].Restriction + " in the BOM table");
                }
                sbErrLog.AppendLine();
                sbErrLog.AppendLine("Construct temporary BOM PN/MPN");
                if (dataTables != null)
                {
                    for (int i = 0; i < dataTables.Length; i++)
                    {
                        string l_strErrLog = "";
                        if (l_strErrLog == "")
                        {
                            // Rows[0] is the BOM row, and the rows merged after it come from the
                            // TableToExport query, so Rows.Count - 1 is the MPN count. The cast
                            // assumes Part Number holds text.
                            string pn = (string)dataTables[i].Rows[0]["Part Number"];
                            string wkf_status = dataTables[i].Rows[0]["Status"].ToString();                                
                            // A leading '!' flags a mounted PN with no MPN row. A table holding
                            // only its BOM row prints '! Item : ...' with 'MPN added : 0'.
                            string info = " " + (((dataTables[i].Rows.Count == 1) && (pn != "Not Mounted")) ? "! ":"  ") + 
                                                "Item : " + i.ToString().PadRight(6) + " PN : ";
                            info += pn.PadRight(15) + " MPN added : " + (dataTables[i].Rows.Count - 1).ToString().PadRight(5);
                            // The status text is compared with the enum member names, so any other
                            // spelling is always flagged.
                            if (wkf_status != string.Format("{0}", ManageWorkflow.WorkflowStatus.Approved)
                                && wkf_status != string.Format("{0}", ManageWorkflow.WorkflowStatus.Verified)
                                && pn != "Not Mounted")
                                info += " ! WorkflowStatus : " + wkf_status;

                            sbErrLog.AppendLine(info);
                            if (dataTables[i].Rows.Count == 1 && pn != "Not Mounted")
                            {
                                // Such PNs downgrade the result to Warning but never override an
                                // Error.
                                iMPNadded++;
                                if (l_eRetVal != ErrorType.Error)
                                {
                                    l_eRetVal = ErrorType.Warning;
                                }
                            }
                        }
                        else sbErrLog.AppendLine(l_strErrLog);
                    }
                }
                sbErrLog.AppendLine();
                sbErrLog.AppendLine("------------------------------------------------------------------------------");
                if (l_eRetVal == ErrorType.Error)
                {
                    sbErrLog.AppendLine("Can't write in Excel File");
                    sbErrLog.AppendLine("Exportation failed");
                }
                else
                {
                    sbErrLog.AppendLine("Write to Excel File OK");
                    sbErrLog.AppendLine(string.Format("Exportation OK with {0} PN{1} without MPNs",iMPNadded,(iMPNadded > 1 ? "s" : "")));

                    if (x_notForProd)
                        sbErrLog.AppendLine("WARNING : NOT FOR PRODUCTION BOM EXPORTED DUE TO WORKFLOW STATUS");
                }

                //Write in the report
                l_strFilePath = Path.GetDirectoryName(l_strFilePath) + "\\BOM_EXPORT.txt";
                // BOM_EXPORT.txt lands in the folder of the assembly path, which is the folder
                // chosen in the dialog.
                StreamWriter ErrLogFile = null;
                try
                {
                    ErrLogFile = new StreamWriter(l_strFilePath);
                    ErrLogFile.Write(sbErrLog.ToString());
                    ErrLogFile.Close();
                }
                catch
                {
                    MessageBox.Show("Error while writting the report\nCheck path access permission\nCheck if the file already exist", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    l_eRetVal = ErrorType.Error;
                    if (ErrLogFile != null) ErrLogFile.Close();
                    if (oFile != null) oFile.Close();
                }

                bool ErrLogOpen = false;

                // Error has no case, so after a failure no report question is shown and the
                // earlier error message stands.
                switch (l_eRetVal)
                {
                    case ErrorType.NoError:
                        ErrLogOpen = MessageBox.Show("Exportation OK.\nDo you want to open the report file\n" + l_strFilePath + " ?", "ExportBOM",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes;
                        break;
                    case ErrorType.Warning:
                        ErrLogOpen = MessageBox.Show(string.Format("Exportation OK with {0} PN{1}",iMPNadded,(iMPNadded > 1 ? "s" : "")) + " without MPN(s)\nDo you want to open the report file\n" + l_strFilePath + " ?", "ExportBOM",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes;
                        break;
                }

                //Display the report if the user want it
                if (ErrLogOpen)
                {
                    try
                    {
                        Utils.ShellOpen(l_strFilePath);
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                        MessageBox.Show("File not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }

            return l_eRetVal;
        }

        /// <summary>
        /// Builds the column headers shared by CreateDataTableExcel and the Excel writer. 'ID'
        /// comes first; then each table, in the order ManageDataTable.OrdereringTable returns,
        /// contributes its first column's Alias, or its Field when there is no alias, with leading
        /// '$' removed. The result has one more entry than the ordered tables.
        /// </summary>
        private string[] InitHeaderText(ExportExcel x_Params)
        {
            Table[] headerTableOrdered;
            string[] headerText;

            //Init the main table with the BOM table
            List<Table> allTables = new List<Table>();
            // BOM tables go into the list first, but the final column order is whatever
            // OrdereringTable returns.
            allTables.AddRange(x_Params.BOMTable.Tables);
            //Get the table containing the information that need to be exported
            allTables.AddRange(x_Params.TableToExport.Tables);

            //Get the table list ordered by columns
            headerTableOrdered = ManageDataTable.OrdereringTable(ManageDataTable.InitDictionnary(allTables.ToArray()));

            //Init the header text
            headerText = new string[headerTableOrdered.Length + 1];

            //Always contain the ID column
            headerText[0] = "ID";

            //Get all the columns till the column have been found
            for (int iIdx = 0; iIdx < headerTableOrdered.Length; iIdx++)
            {
                //ALIAS if doesn't exist or FIELD NAME
                headerText[iIdx + 1] = (headerTableOrdered[iIdx].Columns[0].Alias == null ? headerTableOrdered[iIdx].Columns[0].Field :
                    headerTableOrdered[iIdx].Columns[0].Alias).TrimStart('$');
            }

            return headerText;
        }
        /// <summary>
        /// Produces one DataTable per row of x_FullDataTable. Each holds that BOM row's values in
        /// the matching header columns, followed by the rows the TableToExport query returns for
        /// the row's Part Number. ID values run on across all tables, so they are unique within one
        /// call.
        /// </summary>
        public DataTable[] CreateDataTableExcel(DataTable x_FullDataTable, ExportExcel x_Params, string x_strPCB)
        {

            List<DataTable> l_aListAssemblyRecordTables = new List<DataTable>();

            DataTable dtAssemblyTable;
            string[] strHeaderText;

            strHeaderText = InitHeaderText(x_Params);
            // Reused for every BOM row and cleared each time. Conditions without $CurrentPN are
            // added unchanged.
            List<Condition> ltmpCondition = new List<Condition>();

            //Find PN in search condition, to find precise conditions for each PN
            int l_iNextBestPictureID = 1;
            //Getting the Assembly record table for each PN returned from the bom table
            for (int l_iBOM_Idx = 0; l_iBOM_Idx < x_FullDataTable.Rows.Count; l_iBOM_Idx++)
            {
                dtAssemblyTable = new DataTable();

                //Create the columns header
                for (int iIdx = 0; iIdx < strHeaderText.Length; iIdx++)
                {
                    dtAssemblyTable.Columns.Add(strHeaderText[iIdx]);
                }
                //Add a empty row
                dtAssemblyTable.Rows.Add(new object[] { });
                // A header name must equal an x_FullDataTable column name to be filled. Unmatched
                // columns stay empty.
                for (int iIdx = 0; iIdx < strHeaderText.Length; iIdx++)
                {
                    //If the column exist in the database
                    if (x_FullDataTable.Columns.Contains(strHeaderText[iIdx]))
                    {
                        //Get all the value
                        dtAssemblyTable.Rows[0][strHeaderText[iIdx]] = x_FullDataTable.Rows[l_iBOM_Idx][strHeaderText[iIdx]];
                    }
                }

                // Get Value in all tables
                ltmpCondition.Clear();
                for (int i = 0; i < x_Params.TableToExport.Conditions.Length; i++)
                {
                    // $CurrentPN is replaced with the row's Part Number text, so a 'Not Mounted'
                    // row queries with that literal text.
                    if (x_Params.TableToExport.Conditions[i].Restriction.Contains("$CurrentPN"))
                    {
                        ltmpCondition.Add(new Condition()
                        {
                            Table = x_Params.TableToExport.Conditions[i].Table,
                            Restriction = x_Params.TableToExport.Conditions[i].Restriction.Replace("$CurrentPN", x_FullDataTable.Rows[l_iBOM_Idx]["Part Number"].ToString())
                        });
                    }
                    else ltmpCondition.Add(x_Params.TableToExport.Conditions[i]);
                }

                // Merge with MissingSchemaAction.Ignore keeps only columns already in the header
                // and drops any extra query columns. With no primary key, the query rows are
                // appended after the BOM row.
                dtAssemblyTable.Merge(m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(x_Params.TableToExport.Tables, x_Params.TableToExport.Associations, ltmpCondition.ToArray()), ManageDataBase.Access.Read)
                    , true, MissingSchemaAction.Ignore);
                for (int i = 0; i < dtAssemblyTable.Rows.Count; i++)
                {
                    // Example: if the first table has 3 rows they get IDs 1-3, and the next table
                    // starts at 4.
                    dtAssemblyTable.Rows[i]["ID"] = l_iNextBestPictureID;
                    l_iNextBestPictureID++;
                }

                l_aListAssemblyRecordTables.Add(dtAssemblyTable);
            }

            return l_aListAssemblyRecordTables.ToArray();
        }

        /// <summary>
        /// Encodes the text as ASCII, where unsupported characters become '?', then appends the
        /// platform newline bytes.
        /// </summary>
        public static byte[] NewLineToByte(string x_strDataTaConvert)
        {
            List<byte> bytesArrayList = new List<byte>();
            bytesArrayList.AddRange(System.Text.Encoding.ASCII.GetBytes(x_strDataTaConvert));
            bytesArrayList.AddRange(NewLineToByte());
            return bytesArrayList.ToArray();
        }

        public static byte[] NewLineToByte()
        {
            // Environment.NewLine is CR LF on Windows, so this returns two bytes there.
            return System.Text.Encoding.ASCII.GetBytes(System.Environment.NewLine);
        }
        #endregion
    }
}
