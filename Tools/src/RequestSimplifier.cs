using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Tools.CustomMessage;

namespace Tools
{
    /// <summary>
    /// Class used to simplify the use of the MySqlRequestCreator class.
    /// </summary>
    public class RequestSimplifier
    {
        #region Attributes

        /// <summary>
        /// MySql database to query.
        /// </summary>
        private ManageDataBase ConnectedDataBase { get; }

        /// <summary>
        /// Instance of the class allowing stock management.
        /// </summary>
        private ManageStock m_StockManagement = new ManageStock();

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor from a database created from the ManageDataBase class.
        /// </summary>
        /// <param name="x_DataBase">Connection to the MySql database.</param>
        public RequestSimplifier(ManageDataBase x_DataBase)
        {
            // Stored once and never replaced, since the property has only a getter; every query
            // and update in the class goes through this connection.
            ConnectedDataBase = x_DataBase;
        }

        #endregion

        #region Check case or part number existence in database

        /// <summary>
        /// Method that allows to know if a specified case exists in the Engineering database.
        /// </summary>
        /// <param name="x_strCase">Specified case to check.</param>
        /// <returns>Case exists or not in database.</returns>
        public bool CaseExist(string x_strCase)
        {
            // Delegates to FieldValueExists, which counts Case rows whose Case column equals the
            // value, so true means at least one matching row.
            return FieldValueExists("Case", "Case", x_strCase);
        }

        #endregion

        #region Methods case

        /// <summary>
        /// Method for retrieving the image path of a Case associated with a PN.
        /// </summary>
        /// <param name="x_strPartNumber">PN of which you want to get the Case image path.</param>
        /// <returns>Retrive the Case image path.</returns>
        public string GetCaseImagePathFromPN(string x_strPartNumber)
        {
            // Joins Case to PartNumber on their Case columns and filters on the part number, so
            // the Image of the case that the part number points to comes back next to the Part
            // Number column.
            var dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(
                                                    new Table[] { new Table() { TableName = "Case", Columns = new Column[] { new Column() { Field = "Image" } } },
                                                                   new Table() { TableName = "PartNumber", Columns = new Column[] { new Column() { Field = "Part Number" } } } },
                                                    new Association[] { new Association() { TableName1 = "PartNumber", TableName2 = "Case", Field1 = "Case", Field2 = "Case" } },
                                            MySQLRequestCreator.CreateCondition("PartNumber", "Part Number", x_strPartNumber)),
                                            ManageDataBase.Access.Read);

            // When the part number is unknown or its Case matches no Case row, the join yields no
            // row and the method falls back to the empty string.
            if (dtResult.Rows.Count > 0)
            {
                return dtResult.Rows[0]["Image"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Method for retrieving the image path from a specified case.
        /// </summary>
        /// <param name="x_strCase">Specified case.</param>
        /// <returns>Retrive the image path of the specified case.</returns>
        public string GetCaseImagePathFromCase(string x_strCase)
        {
            // Same Image lookup as GetCaseImagePathFromPN but keyed directly on the case name,
            // with no join, and sent with ForceRead rather than Read.
            var dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("Case", new[] { "Image" },
                                                                                            MySQLRequestCreator.CreateCondition("Case", "Case", x_strCase)),
                                                            ManageDataBase.Access.ForceRead);

            if(dtResult.Rows.Count > 0)
            {
                return dtResult.Rows[0]["Image"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Method for retrieving the image path of the case.
        /// </summary>
        /// <param name="x_case">Case name of the file to find.</param>
        /// <param name="x_defaultPath">Default path of the image (which part of the path is based on the exe of the librarian).</param>
        /// <returns>The image path desired.</returns>
        public string GuessImagePath(string x_case, string x_defaultPath)
        {
            // The pattern accepts any extension: for case X it is X.*, so X.png or X.jpg both
            // qualify. Directory.GetFiles throws when the folder does not exist, so x_defaultPath
            // must name an existing directory.
            var files = System.IO.Directory.GetFiles(x_defaultPath, x_case + ".*");

            // Only the first match GetFiles reports is used; with no match the result is the empty
            // string.
            return files.Length > 0 ? files[0] : "";
        }

        /// <summary>
        /// Method for retrieving the data sheets of a specified case.
        /// </summary>
        /// <param name="x_strCase">Specified case.</param>
        /// <returns>Retrive the data sheet(s) of the specified case. (length = 3)</returns>
        public string[] DataSheetCase(string x_strCase)
        {
            // Reads the three datasheet columns PDF, PDF2 and PDF3 of the case; the result array
            // follows that column order.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("Case", new[] { "PDF", "PDF2", "PDF3" },
                                                                        MySQLRequestCreator.CreateCondition("Case", "Case", x_strCase)),
                                                                ManageDataBase.Access.ForceRead);

            List<string> lstPath = new List<string>();

            // Loops over columns, not rows, so the array length equals the number of selected
            // columns, three here. Rows[0] is read without a row count check, so the case has to
            // exist in the table.
            for (int i = 0; i < dtResult.Columns.Count; i++)
            {
                lstPath.Add(dtResult.Rows[0][i].ToString());
            }

            return lstPath.ToArray();
        }

        /// <summary>
        /// Method for retrieving a specific field of a case.
        /// </summary>
        /// <param name="x_strCase">The case name.</param>
        /// <param name="x_strField">The field you want to find.</param>
        /// <returns>Retrive the data available in the field.</returns>
        public string DataCase(string x_strCase, string x_strField)
        {
            // x_strField is used both as the selected column and as the name read back from the
            // row, so it must match the column name exactly as the DataTable exposes it.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("Case", new[] { x_strField },
                                                                MySQLRequestCreator.CreateCondition("Case", "Case", x_strCase)),
                                                            ManageDataBase.Access.Read);

            // The empty string covers an unknown case; a stored NULL also comes back through
            // ToString of the cell.
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][x_strField].ToString() : "";
        }

        /// <summary>
        /// Method for retrieving the ALT_SYMBOLS of a CASE.
        /// </summary>
        /// <param name="x_strCase">Case to search ALT_SYMBOLS on.</param>
        /// <returns>Retrive the ALT_SYMBOLS.</returns>
        public string AltCasePath(string x_strCase)
        {
            // Both values come from separate queries on the same Case row.
            string strBasePath = DataCase(x_strCase, "Path");
            string strAltSymbols = DataCase(x_strCase, "ALT_SYMBOLS");
            string strPath = string.Empty;
            // Without ALT_SYMBOLS there is no alternative symbol to point to and the method
            // returns the empty string.
            if (strAltSymbols != "")
            {
                // Rebuilds the folder of the base path by joining every backslash-separated
                // segment except the last, each followed by a backslash. Example: Path A\B\sym.dra
                // gives A\ then A\B\, and with ALT_SYMBOLS ALT1 the result is A\B\ALT1.dra.
                for (int i = 0; i < strBasePath.Split('\\').Length - 1; i++)
                {
                    strPath += strBasePath.Split('\\')[i] + "\\";
                }
                // Queries ALT_SYMBOLS a second time instead of reusing strAltSymbols; both reads
                // target the same column of the same case.
                strPath += DataCase(x_strCase, "ALT_SYMBOLS") + ".dra";
            }

            return strPath;
        }

        #endregion

        #region Method PN

        /// <summary>
        /// Method for retrieving the number of PNs in a case.
        /// </summary>
        /// <param name="x_case">The specified case.</param>
        /// <returns>The number of PNs.</returns>
        public int GetNbPNsFromCase(string x_case)
        {
            // GetRows builds a row count request for PartNumber rows of the case; the first cell
            // of its result is parsed as that count, the same way FieldValueExists reads it.
            string strRequest = MySQLRequestCreator.GetRows("PartNumber", MySQLRequestCreator.CreateCondition("PartNumber", "Case", x_case));
            var dtResult = ConnectedDataBase.SendRequest(strRequest, ManageDataBase.Access.Read);

            // Rows[0] is read without a check, so the request must return a row even when no part
            // number belongs to the case.
            return Utils.StringToInt(dtResult.Rows[0][0].ToString());
        }

        /// <summary>
        /// Method for retrieving all Part Numbers in a case.
        /// </summary>
        /// <param name="x_case">The specified case.</param>
        /// <param name="x_limit">If we want to limit the number of results to x_limit (0 if no limit) </param>
        /// <returns>A list containing all the Part Numbers for the selected case.</returns>
        public string[] GetPNsFromCase(string x_case, int x_limit = 0)
        {
            // Selects only the Part Number column of PartNumber rows whose Case equals x_case.
            string strRequest = MySQLRequestCreator.SelectInTable("PartNumber", new[] { "Part Number" }, MySQLRequestCreator.CreateCondition("PartNumber", "Case", x_case));

            // remove the ";" usually put at the end of request
            if (x_limit > 0)
            {
                // The generated request is taken to end with a single semicolon, which is cut and
                // re-added after the LIMIT clause. Example: with x_limit 5, text ending in ;
                // becomes text ending in LIMIT 5;. A limit of 0 or below leaves the request
                // unlimited.
                strRequest = strRequest.Remove(strRequest.Length - 1, 1);
                strRequest += string.Format(" LIMIT {0};", x_limit);
            }

            var dtResult = ConnectedDataBase.SendRequest(strRequest, ManageDataBase.Access.Read);

            // Returns null, not an empty array, when the case has no part number, so callers must
            // test for null before using the result.
            return dtResult.Rows.Count > 0 ? (from DataRow p in dtResult.Rows select p[0].ToString()).ToArray() : null;
        }

        /// <summary>
        /// Method for retrieving a specific data of a part number.
        /// </summary>
        /// <param name="x_PN">Specified part number.</param>
        /// <param name="x_field">The field we need to recover.</param>
        /// <returns>The specific data stored in the mentioned field.</returns>
        public string DataPartNumber(string x_PN, string x_field)
        {
            // Same single-field pattern as DataCase, applied to the PartNumber table keyed on its
            // Part Number column.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumber", new[] { x_field },
                                                                MySQLRequestCreator.CreateCondition("PartNumber", "Part Number", x_PN)),
                                                            ManageDataBase.Access.Read);

            // The field is read back by name, so x_field must be spelled as the column appears in
            // the result.
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][x_field].ToString() : "";
        }

        /// <summary>
        /// Method for retrieving specific datas of a part number.
        /// </summary>
        /// <param name="x_PN">Specified part number.</param>
        /// <param name="x_fields">The fields we need to recover.</param>
        /// <returns>The specific datas stored in the mentioned fields.(length = number of fields)</returns>
        public string[] DataPartNumber(string x_PN, string[] x_fields)
        {
             // Multi-field variant: one query selects every requested column of the part number at
             // once.
             DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumber", x_fields,
                                                                MySQLRequestCreator.CreateCondition("PartNumber", "Part Number", x_PN)),
                                                            ManageDataBase.Access.Read);
            // null signals an unknown part number, whereas the single-field overload returns the
            // empty string for the same case.
            if (dtResult.Rows.Count == 0)
                return null;

            // The array is sized from the columns actually returned, and each slot is read by the
            // requested name in x_fields order, so results[i] holds the value of x_fields[i].
            string[] results = new string[dtResult.Columns.Count];
            for(int i = 0; i < results.Length; i++)
            {
                results[i] = dtResult.Rows[0][x_fields[i]].ToString();
            }
            return results;
        }

        /// <summary>
        /// Method that allows to know if a specified part number exists in the database.
        /// </summary>
        /// <param name="x_strPartNumber">Specified part number to check.</param>
        /// <returns>Part number exists or not in database.</returns>
        public bool PNExist(string x_strPartNumber)
        {
            // Selects only the key column and tests whether any row came back; unlike CaseExist it
            // counts rows locally instead of asking the database for a count.
            return ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumber", new[] { "Part Number" },
                                                            MySQLRequestCreator.CreateCondition("PartNumber", "Part Number", x_strPartNumber)),
                                                            ManageDataBase.Access.Read).Rows.Count > 0;
        }

        /// <summary>
        /// Method that allows to know if a specified MatesWith ID exists in the database.
        /// </summary>
        /// <param name="x_matesID">Specified MatesWith ID to check.</param>
        /// <returns>MatesWith ID exists or not in database.</returns>
        public bool MatesIDExist(string x_matesID)
        {
            // Same existence test as PNExist, applied to the ID column of MatesWith.
            return ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("MatesWith", new[] { "ID" },
                                                            MySQLRequestCreator.CreateCondition("MatesWith", "ID", x_matesID)),
                                                            ManageDataBase.Access.Read).Rows.Count > 0;
        }

        #endregion

        #region Methods PCB

        /// <summary>
        /// Method for knowing if a PCA is used in at least one BOM.
        /// </summary>
        /// <param name="x_pcba">Specified PCA.</param>
        /// <returns>Answer.</returns>
        public bool IsBOMAttachedToPCBA(string x_pcba)
        {
            // True when at least one BOM row carries this value in its PCB column; the row
            // contents are not inspected.
            return ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new[] { "PCB" },
                                                                                    MySQLRequestCreator.CreateCondition("BOM", "PCB", x_pcba))
                                                                                    , ManageDataBase.Access.Read).Rows.Count > 0;
        }

        /// <summary>
        /// Method for retrieving a specific datas of a PCA.
        /// </summary>
        /// <param name="x_strPCB">Specified PCA.</param>
        /// <param name="x_strField">The field we need to recover.</param>
        /// <returns>The specific data stored in the mentioned field.</returns>
        public string DataPCBA(string x_strPCB, string x_strField)
        {
            // Single-field lookup on PCBAssembly keyed on the PCB column; returns the empty string
            // when the assembly is unknown, which the path helpers below build on.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] { x_strField },
                                                                                    MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_strPCB)),
                                                                                ManageDataBase.Access.Read);
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][x_strField].ToString() : "";
        }

        /// <summary>
        /// Method for retrieving the capture project file of a PCA.
        /// </summary>
        /// <param name="x_strPCB">Specified PCA.</param>
        /// <returns>The path of the first .opj file found in the PCA folder.</returns>
        public string CapturePathPCBA(string x_strPCB)
        {
            string strFolderPath = DataPCBA(x_strPCB, "Path");

            // An empty or null Path stops here with null, before Directory.GetFiles is reached.
            if (strFolderPath == null || strFolderPath == "") return null;

            // Searches only the top level of the assembly folder for files ending in .opj.
            var arrStrFound = System.IO.Directory.GetFiles(strFolderPath, "*.opj");

            // Returns the first match GetFiles reports after confirming it exists as a file; every
            // other outcome gives null.
            if (arrStrFound.Length > 0 && arrStrFound[0] != null && System.IO.File.Exists(arrStrFound[0]))
                return arrStrFound[0];
            else
                return null;
        }

        /// <summary>
        /// Method for retrieving the allegro board path.
        /// </summary>
        /// <param name="x_strPCB">Specified PCA.</param>
        /// <returns>The path where the allegro board is stored.</returns>
        public string AllegroBoardPathPCBA(string x_strPCB)
        {
            // Trailing backslashes are removed so GetParent below moves up from the assembly
            // folder itself rather than from an empty last segment.
            string strAllegroFolderPath = DataPCBA(x_strPCB, "Path").TrimEnd('\\');
            string[] arrStrFound;
            string strBrdFilePath = "";
            int chosenBoardIndex = -1;

            // Maps each list position to its full path, because the array shown in the dialog is
            // overwritten with bare file names.
            Dictionary<int, string> dicBrdFiles = new Dictionary<int, string>();
            if (System.IO.Directory.Exists(strAllegroFolderPath))
            {
                // The board folder is a sibling named allegro next to the assembly folder.
                // Example: Path A\B\fab\ is trimmed to A\B\fab, its parent is A\B, and boards are
                // searched in A\B\allegro.
                strAllegroFolderPath = System.IO.Directory.GetParent(strAllegroFolderPath).FullName;
                strAllegroFolderPath = strAllegroFolderPath.TrimEnd('\\') + "\\allegro";

                // A missing allegro folder gives an empty list, so the method returns the empty
                // string instead of letting GetFiles throw.
                arrStrFound = System.IO.Directory.Exists(strAllegroFolderPath) ? System.IO.Directory.GetFiles(strAllegroFolderPath, "*.brd") : new string[0];

                // check if there are some boards
                if (arrStrFound.Length > 0)
                {
                    // if there are several, ask the user to choose one
                    if (arrStrFound.Length == 1)
                    {
                        strBrdFilePath = arrStrFound[0];  // else, its the only one and there is no doubt
                    }
                    else
                    {
                        // Fills the index map with full paths, then replaces each array entry with
                        // its file name, so the dialog lists short names while the map keeps the
                        // real paths under the same index.
                        for (int i = 0; i < arrStrFound.Length; i++)
                        {
                            dicBrdFiles.Add(i, arrStrFound[i]);
                            arrStrFound[i] = System.IO.Path.GetFileName(arrStrFound[i]);
                        }

                        // present list of boards
                        chosenBoardIndex = ListMessage.Show("PCB.brd", "Please choose which file you want to open", arrStrFound, System.Windows.Forms.MessageBoxIcon.Question);
                        // ListMessage.Show returns the chosen position; -1 or lower leaves
                        // strBrdFilePath empty, so a dialog closed without a choice yields the
                        // empty string.
                        if (chosenBoardIndex > -1)
                        {
                            // find the full path of the selected board
                            strBrdFilePath = dicBrdFiles[chosenBoardIndex];
                        }
                    }


                }
            }

            // Possible results: the only board, the chosen board, or the empty string when the
            // assembly folder, the allegro folder, any .brd file or a choice is missing.
            return strBrdFilePath;
        }

        /// <summary>
        /// Method for retrieving a PCA path as is in database.
        /// </summary>
        /// <param name="x_strPCB">Specified PCA.</param>
        /// <returns>The path where the fabrication and assembly files are stored.</returns>
        public string PathPCBA(string x_strPCB)
        {
            // The stored path comes back without trailing backslashes, so A\B\ is returned as A\B.
            // An unknown PCB gives the empty string from DataPCBA.
            return DataPCBA(x_strPCB, "Path").TrimEnd('\\');
        }

        /// <summary>
        /// Method for retrieving all the unprotected PCBAs with Archived equal to 1.
        /// </summary>
        /// <param name="x_strCustomMessage">If there is a custom string to put ($PCB) instead of every PCB name.</param>
        /// <param name="x_designer">Designer filter.</param>
        /// <returns>The unprotected PCBAs with Archived equal to 1.</returns>
        public string[] WarningPCBAnotProtected(string x_strCustomMessage, string x_designer)
        {
            DataTable dtSqlResult;

            // The three restrictions are passed together to CreateCondition with the true flag,
            // and the designer value is concatenated into the restriction text as is.
            dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] { "PCB" },
                                                                                            MySQLRequestCreator.CreateCondition(new Condition[]
                                                                                            {
                                                                                            new Condition() { Table = "PCBAssembly", Restriction = "Designer=" + x_designer },
                                                                                            new Condition() { Table = "PCBAssembly", Restriction = "Protected=0" },
                                                                                            new Condition() { Table = "PCBAssembly", Restriction = "Archived=1" }
                                                                                            }, true)),
                                                                                            ManageDataBase.Access.Read);

            // One entry per matching PCB, in the order the query returns them; no match gives an
            // empty array.
            string[] pcbNotProtected = new string[dtSqlResult.Rows.Count];
            for (int i = 0; i < pcbNotProtected.Length; i++)
            {
                // An empty template returns bare PCB names; otherwise every $PCB in the template
                // is replaced. Example: template PCB $PCB is not protected with PCB X1 gives PCB
                // X1 is not protected.
                if (x_strCustomMessage == "")
                    pcbNotProtected[i] = dtSqlResult.Rows[i][0].ToString();
                else
                    pcbNotProtected[i] = x_strCustomMessage.Replace("$PCB", dtSqlResult.Rows[i][0].ToString());
            }
            return pcbNotProtected;
        }

        #endregion

        #region Methods MULTI-SOURCE STATUS and PURCHASING & QUALITY STATUS

        #region Methods update/get

        /// <summary>
        /// Retrieving the MPN ID of a PN.
        /// </summary>
        /// <param name="x_PN">Specified Part Number.</param>
        /// <returns>The MPN ID of the PN.</returns>
        public string[] GetMfrPartNumberID(string x_PN)
        {
            string[] x_mfrPartNumberID;

            // Reads the Mfr Part Number ID of every PartNumberAssembly row of the PN, with no
            // distributor or status filter, so the array length is the total number of MPN links
            // of that PN.
            DataTable dtMfrPartNumberID = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumberAssembly", new[] { "Mfr Part Number ID" },
                                                                                            MySQLRequestCreator.CreateCondition("PartNumberAssembly", "Part Number", x_PN)),
                                                                                            ManageDataBase.Access.Read);

            // One string per row; an unknown PN gives an empty array, whose length of 0
            // GetMultiSourceStatus treats as no attached MPN.
            x_mfrPartNumberID = new string[dtMfrPartNumberID.Rows.Count];
            for (int i = 0; i < x_mfrPartNumberID.Length; i++)
            {
                x_mfrPartNumberID[i] = dtMfrPartNumberID.Rows[i][0].ToString();
            }

            return x_mfrPartNumberID;
        }

        /// <summary>
        /// Retrieving the number of Manufacturer Part Number that has a PN as Part Number.
        /// </summary>
        /// <param name="x_PN">Specified PN.</param>
        /// <returns>Number of MPN linked to a x_PN.</returns>
        public int GetNbMPNsFromPN(string x_PN)
        {
            // Same query as GetMfrPartNumberID, but only the row count is kept.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumberAssembly", new[] { "Mfr Part Number ID" },
                                                                                MySQLRequestCreator.CreateCondition("PartNumberAssembly", "Part Number", x_PN))
                                                                                , ManageDataBase.Access.Read);

            return dtResult.Rows.Count;
        }

        /// <summary>
        /// Retrieving the quantity associated with a x_strPartNumber using a x_strMfrPartNumberID.
        /// </summary>
        /// <param name="x_strMfrPNID">MfrPartNumber ID.</param>
        /// <param name="x_strPartNumber">Specified PN.</param>
        /// <returns>Return the quantity of the mfr attached to a specific PN.</returns>
        public string GetQuantity(string x_strMfrPNID, string x_strPartNumber)
        {
            // Both restrictions target the same PartNumberAssembly row, the link between one MPN
            // and one PN.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumberAssembly", new[] { "Quantity" },
                                                                    MySQLRequestCreator.CreateCondition("PartNumberAssembly", new[] { "Mfr Part Number ID=" + x_strMfrPNID, "Part Number=" + x_strPartNumber })),
                                                                    ManageDataBase.Access.Read);

            // Quantity is returned as text; the empty string means no such link exists.
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : "";
        }

        #endregion

        #region Methods MULTI-SOURCE STATUS

        /// <summary>
        /// Method for retrieving the Multi-Source Status of a PN.
        /// </summary>
        /// <param name="x_strPartNumber">Specified PN.</param>
        /// <returns>The Multi-Source Status of the PN.</returns>
        public string GetMultiSourceStatus(string x_strPartNumber)
        {
            // Starts as Undefined, which survives only when MPNs are attached but none are
            // approved, restricted or all forbidden and the unfiltered count also finds none.
            int iResult = (int)ManageWorkflow.MultiSourceStatus.Undefined;
            // Counts every PartNumberAssembly row of the PN, distributor and unapproved links
            // included; this total is later compared with the forbidden count.
            int iMPNnumber = GetMfrPartNumberID(x_strPartNumber).Length;
            int iUsedMPNnumber = 0;

            if (iMPNnumber <= 0)
                iResult = (int)ManageWorkflow.MultiSourceStatus.NoAttachedMPN;  // red
            else
            {
                // no point checking if there are no MPN attached

                int iNbApprovedVerifiedNPRDs = Utils.StringToInt(ConnectedDataBase.SendRequest(RequestGetMPNnumberFromPurchasingState(x_strPartNumber, "Approved", "Approved|Verified", true), ManageDataBase.Access.Read).Rows[0][0].ToString());  // number of Approved MPNs
                // Each count comes from RequestGetMPNnumberFromPurchasingState with workflow
                // Approved|Verified and only approved links, and always excludes distributors.
                // Checks run from best to worst state and the first non-zero count decides.
                // Example: 2 approved MPNs give MultipleApproved, 1 gives SingleApproved, and
                // restricted or forbidden ones are then never queried.
                if (iNbApprovedVerifiedNPRDs > 0)
                {
                    // green
                    if (iNbApprovedVerifiedNPRDs > 1)
                        iResult = (int)ManageWorkflow.MultiSourceStatus.MultipleApproved;
                    else
                        iResult = (int)ManageWorkflow.MultiSourceStatus.SingleApproved;
                }
                else
                {
                    // Reached only when no approved MPN was counted; the restricted count is read
                    // the same way and split into single and multiple.
                    int iNbRestrictedVerifiedNPRDs = Utils.StringToInt(ConnectedDataBase.SendRequest(RequestGetMPNnumberFromPurchasingState(x_strPartNumber, "Restricted", "Approved|Verified", true), ManageDataBase.Access.Read).Rows[0][0].ToString());  // number of Restricted MPNs
                    if (iNbRestrictedVerifiedNPRDs > 0)
                    {
                        // orange
                        if (iNbRestrictedVerifiedNPRDs > 1)
                            iResult = (int)ManageWorkflow.MultiSourceStatus.MultipleRestricted;
                        else
                            iResult = (int)ManageWorkflow.MultiSourceStatus.SingleRestricted;
                    }
                    else
                    {
                        // red
                        int iNbForbiddenVerifiedNPRDs = Utils.StringToInt(ConnectedDataBase.SendRequest(RequestGetMPNnumberFromPurchasingState(x_strPartNumber, "Forbidden", "Approved|Verified", true), ManageDataBase.Access.Read).Rows[0][0].ToString());  // number of Forbidden MPNs
                        // AllForbidden needs the forbidden count to equal the total from
                        // GetMfrPartNumberID, which also includes distributor and unapproved links
                        // that the forbidden count leaves out. Example: 3 links with 2 forbidden
                        // give 2, not 3, so the method falls through to the last count.
                        if (iNbForbiddenVerifiedNPRDs == iMPNnumber)
                            iResult = (int)ManageWorkflow.MultiSourceStatus.AllForbidden;
                        else
                        {
                            // grey
                            iUsedMPNnumber = Utils.StringToInt(ConnectedDataBase.SendRequest(RequestGetMPNnumberFromPurchasingState(x_strPartNumber, null, null, false), ManageDataBase.Access.Read).Rows[0][0].ToString());     // number of used MPNs
                            // The last query passes null status, null workflow and false, so only
                            // the PN and Distributor=0 restrictions remain; any counted MPN gives
                            // UnusedMPN, none leaves Undefined.
                            if (iUsedMPNnumber > 0)
                                iResult = (int)ManageWorkflow.MultiSourceStatus.UnusedMPN;
                        }
                    }
                }
            }

            // The enum's integer value is returned as text, the same form the update requests
            // write into Multi-Source Status.
            return iResult.ToString();
        }

        /// <summary>
        /// Create a request for counting the number of distinct MfrPartNumber that have a specific x_strPurchasingStatusState, and a specific x_mfrWorkflowStatus and are attached to a specific x_strPartNumber.
        /// </summary>
        /// <param name="x_strPartNumber">Specific PN.</param>
        /// <param name="x_strPurchasingStatusState">Specific state for the MPN Purchasing and quality status.</param>
        /// <param name="x_mfrWorkflowStatus">Specific state for the MPN`s workflow status.</param>
        /// <param name="x_checkPNAssemblyApproved">Adding a restriction in order to only check the attached MPNs validated by the developers.</param>
        /// <returns>Return the requested string.</returns>
        public string RequestGetMPNnumberFromPurchasingState(string x_strPartNumber, string x_strPurchasingStatusState, string x_mfrWorkflowStatus, bool x_checkPNAssemblyApproved)
        {
            // The PN restriction is always present; the others are appended only for non-null
            // arguments or a true flag.
            List<Condition> lstCondition = new List<Condition>() { new Condition() { Table = "PartNumberAssembly", Restriction = "Part Number=" + x_strPartNumber } };

            if (x_strPurchasingStatusState != null)
                lstCondition.Add(new Condition() { Table = "PurchasingQualityStatus", Restriction = "Purchasing and quality status=" + x_strPurchasingStatusState });

            // Distributor=0 is always added, so distributor MPNs never count here whatever the
            // other arguments are.
            lstCondition.Add(new Condition() { Table = "MfrName", Restriction = "Distributor=0" });

            if (x_mfrWorkflowStatus != null)
                lstCondition.Add(new Condition() { Table = "MfrWorkflowStatus", Restriction = "Workflow Status=" + x_mfrWorkflowStatus });

            // When requested, only links whose WorkflowStatus is Approved or ApprovedInBOM count;
            // the two enum values are written as integers joined by a bar in one restriction.
            if (x_checkPNAssemblyApproved)
                lstCondition.Add(new Condition() { Table = "PartNumberAssembly", Restriction = "WorkflowStatus=" + (int)ManageWorkflow.WorkflowStatus.Approved + "|" + (int)ManageWorkflow.WorkflowStatus.ApprovedInBOM });

            // Returns request text only; nothing is sent. The count column (COUNT)Part Number sits
            // on PartNumberAssembly, and the joins lead from each link to MfrPartNumber, then to
            // PurchasingQualityStatus, MfrName and, through the alias WorkflowStatus,
            // MfrWorkflowStatus, which is how conditions on those tables filter the links.
            return MySQLRequestCreator.SelectInMultitable(new ParamsSqlList()
            {
                Tables = new Table[]
                {
                    new Table { TableName = "PartNumberAssembly", Columns = new Column[] { new Column() { Field = "(COUNT)Part Number" } } },
                    new Table() { TableName = "MfrPartNumber" },
                    new Table() { TableName = "PurchasingQualityStatus" },
                    new Table() { TableName = "MfrName" },
                    new Table() { TableName = "MfrWorkflowStatus" }
                },
                Associations = new Association[]
                {
                    new Association() { TableName1 = "PartNumberAssembly", Field1 = "Mfr Part Number ID", TableName2 = "MfrPartNumber", Field2="ID" },
                    new Association() { TableName1 = "MfrPartNumber", Field1 = "Purchasing & Quality Status", TableName2 = "PurchasingQualityStatus", Field2 = "ID" },
                    new Association() { TableName1 = "MfrPartNumber", Field1 = "Manufacturer Name", TableName2 = "MfrName", Field2 = "ID" },
                    new Association { TableName1 = "MfrWorkflowStatus", Field1 = "ID", TableName2 = "MfrPartNumber", Field2 = "WorkflowStatus", Alias = "WorkflowStatus" },
                },
                Conditions = lstCondition.ToArray(),
            });
        }

        /// <summary>
        /// Method for updating the Multi-Source Status for PNs.
        /// Conditions on (COUNT)Part Number are mainly :
        ///     =>0 - at least one (more than 0)
        ///     =>1 - more than one
        ///     =1  - only one
        ///     =<1 - none (less than one)
        /// </summary>
        /// <param name="x_strPurchasingAndQualityStatus">String corresponding to the state chosen if purchasing and quality status have to be respected.</param>
        /// <param name="x_strAttachedMPN">MPN Assembly represents the number of MPN attached.(x_strAttachedMPN = "ATTACHED MPNS", no MPN attached if x_strAttachedMPN = "=0, use >/</= to check number of MPN.</param>
        /// <param name="x_strMultiSourceStatus">MultiSourceStatus value to apply on PN.</param>
        /// <param name="x_PN">Specific PN, null if checking every PN.</param>
        /// <param name="x_mfrWorkflowStatus">Specific state for the MPN`s workflow status.</param>
        /// <param name="x_checkPNAssemblyApproved">Adding a restriction in order to only check the attached MPNs validated by the developers.</param>
        /// <returns>Return the update request.</returns>
        public string RequestUpdateMultiSourceStatus(string x_strPurchasingAndQualityStatus, string x_strAttachedMPN, string x_strMultiSourceStatus, string x_PN, string x_mfrWorkflowStatus, bool x_checkPNAssemblyApproved)
        {
            // Unlike the count request, Distributor=0 is added only together with a purchasing and
            // quality status, so the calls passing null here also count distributor MPNs.
            List<Condition> lstCondition = new List<Condition>();

            if (x_strPurchasingAndQualityStatus != null)
            {
                lstCondition.Add(new Condition() { Table = "MfrName", Restriction = "Distributor=0" });
                lstCondition.Add(new Condition() { Table = "PurchasingQualityStatus", Restriction = "Purchasing and quality status=" + x_strPurchasingAndQualityStatus });
            }

            if (x_checkPNAssemblyApproved)
                lstCondition.Add(new Condition() { Table = "PartNumberAssembly", Restriction = "WorkflowStatus=" + (int)ManageWorkflow.WorkflowStatus.Approved + "|" + (int)ManageWorkflow.WorkflowStatus.ApprovedInBOM });

            // A null PN leaves out the PN restriction, and the update applies to every part number
            // that satisfies the count condition.
            if (x_PN != null)
                lstCondition.Add(new Condition() { Table = "PartNumber", Restriction = "Part Number=" + x_PN });

            if (x_mfrWorkflowStatus != null)
                lstCondition.Add(new Condition() { Table = "MfrWorkflowStatus", Restriction = "Workflow Status=" + x_mfrWorkflowStatus });

            string strTable = "PartNumber";  // select the Table to update
            string strRequest;

            // The inner selection counts matching PartNumberAssembly rows grouped by
            // PartNumber.Part Number; its result, named Select, is joined back to PartNumber on
            // Part Number, and the outer condition appends x_strAttachedMPN to (COUNT)Part Number.
            // Example: =1 yields (COUNT)Part Number=1, so PNs meeting that count get `Multi-Source
            // Status` set to x_strMultiSourceStatus.
            strRequest = MySQLRequestCreator.UpdateMultiTable(strTable,
                                                                new ParamsSqlList()
                                                                {
                                                                    Tables = new Table[]
                                                                    {
                                                                        new Table { TableName = strTable , Columns = new Column[] { new Column() { Field = "Part Number" } } },
                                                                        new Table { TableName = "PartNumberAssembly" , Columns = new Column[] { new Column() { Field = "(COUNT)Part Number" } } },
                                                                        new Table() { TableName = "MfrPartNumber" },
                                                                        new Table() { TableName = "PurchasingQualityStatus" },
                                                                        new Table() { TableName = "MfrName" },
                                                                        new Table { TableName = "MfrWorkflowStatus" }
                                                                    },
                                                                    Associations = new Association[]
                                                                    {
                                                                        new Association() { TableName1 = "PartNumberAssembly", Field1 = "Part Number", TableName2 = "PartNumber", Field2 = "Part Number" },
                                                                        new Association() { TableName1 = "PartNumberAssembly", Field1 = "Mfr Part Number ID", TableName2 = "MfrPartNumber", Field2="ID" },
                                                                        new Association() { TableName1 = "MfrPartNumber", Field1 = "Purchasing & Quality Status", TableName2 = "PurchasingQualityStatus", Field2 = "ID" },
                                                                        new Association() { TableName1 = "MfrPartNumber", Field1 = "Manufacturer Name", TableName2 = "MfrName", Field2 = "ID" },
                                                                        new Association { TableName1 = "MfrWorkflowStatus", Field1 = "ID", TableName2 = "MfrPartNumber", Field2 = "WorkflowStatus", Alias = "WorkflowStatus" }
                                                                    },
                                                                    Conditions = lstCondition.ToArray(),
                                                                    GroupBys = new[] { new TableField() { TableName = "PartNumber", Field = "Part Number" } }
                                                                },
                                                                new[] { new Condition() { Table = "PartNumberAssembly", Restriction = "(COUNT)Part Number" + x_strAttachedMPN } },
                                                                "Select",
                                                                new Association() { TableName1 = "PartNumber", TableName2 = "Select", Field1 = "Part Number", Field2 = "Part Number" },
                                                                "`PartNumber`.`Multi-Source Status`", x_strMultiSourceStatus);
            // Only the text is returned; UpdateMultiSourceStatusAll and UpdateMultiSourceStatusPN
            // send it through SendUpdateRequest.
            return strRequest;
        }

        #endregion

        #region Methods PURCHASING & QUALITY STATUS

        /// <summary>
        /// Method for updating the field Purchasing & Quality Status of every MPN from its quality and purchasing status.
        /// </summary>
        public void UpdateAllMFRPurchAndQualityStatus()
        {
            // Every MPN is first reset to 3 with no row filter; the next updates set 1 when
            // quality and purchasing status are both 1, 2 when purchasing status is 2|3|4 or
            // quality status is 2, and 4 when quality status is 3 with purchasing status 1. Rows
            // matched by none keep 3. Example: quality 3 with purchasing 1 ends at 4. The orange
            // filter joins two condition texts with a literal OR.
            Utils.WaitCursor();

            // reset all status to default
            ConnectedDataBase.SendRequest("UPDATE `MfrPartNumber` SET `Purchasing & Quality Status`='3'", ManageDataBase.Access.Write);

            // green
            ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("MfrPartNumber", new[] { "Purchasing & Quality Status=1" },
                                                                                            MySQLRequestCreator.CreateCondition(new Condition[]
                                                                                            {
                                                                                            new Condition() { Table = "MfrPartNumber", Restriction = "Quality Status (1st Level)=1" },
                                                                                            new Condition() { Table = "MfrPartNumber", Restriction = "Purchasing Status=1" }
                                                                                            }, true)
                                                                                            ), ManageDataBase.Access.Write);
            // orange
            ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("MfrPartNumber", new[] { "Purchasing & Quality Status=2" },
                                                                          MySQLRequestCreator.CreateCondition(new Condition[]
                                                                          {
                                                                              new Condition() { Table = "MfrPartNumber", Restriction = "Purchasing Status=2|3|4" }
                                                                          }, true) + " OR " +
                                                                          MySQLRequestCreator.CreateCondition("MfrPartNumber", "Quality Status (1st Level)", "2")),
                                                                          ManageDataBase.Access.Write);
            // red
            ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("MfrPartNumber", new[] { "Purchasing & Quality Status=4" },
                                                                          MySQLRequestCreator.CreateCondition(new Condition[]
                                                                          {
                                                                              new Condition() { Table = "MfrPartNumber", Restriction = "Quality Status (1st Level)=3" },
                                                                              new Condition() { Table = "MfrPartNumber", Restriction = "Purchasing Status=1" }
                                                                          }, true)),
                                                                          ManageDataBase.Access.Write);
            // Restores the normal cursor once all four writes have been sent.
            Utils.DefaultCursor();
        }

        #endregion

        /// <summary>
        /// Method for updating all the Multi-Source Status for PNs.
        /// Conditions on (COUNT)Part Number are mainly :
        ///     =>0 - at least one (more than 0)
        ///     =>1 - more than one
        ///     =1  - only one
        ///     =<1 - none (less than one)
        /// </summary>
        public void UpdateMultiSourceStatusAll()
        {
            // Status is rebuilt from scratch: every PN is reset to Undefined, then each update
            // overwrites the PNs it matches, so the last matching update wins. The order therefore
            // runs from weakest to strongest and ends with approved: a PN with one approved and
            // two restricted MPNs is first set to MultipleRestricted and then overwritten with
            // SingleApproved.
            Utils.WaitCursor();

            // reseting to grey mode
            ConnectedDataBase.SendRequest("UPDATE `PartNumber` SET `Multi-Source Status`='" + (int)ManageWorkflow.MultiSourceStatus.Undefined + "'", ManageDataBase.Access.Write);

            // clearing any unused one
            ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus(null, "=<1", ((int)ManageWorkflow.MultiSourceStatus.NoAttachedMPN).ToString(), null, null, false), ManageDataBase.Access.Write);
            // Per the condition legend, =<1 means none and =>0 at least one, so these two passes
            // split PNs between NoAttachedMPN and UnusedMPN before the status-specific passes
            // refine the second group; neither applies a distributor, workflow or approval filter.
            ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus(null, "=>0", ((int)ManageWorkflow.MultiSourceStatus.UnusedMPN).ToString(), null, null, false), ManageDataBase.Access.Write);

            // red
            ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Forbidden", "=>0", ((int)ManageWorkflow.MultiSourceStatus.AllForbidden).ToString(), null, "Approved|Verified", true), ManageDataBase.Access.Write);

            // orange
            ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Restricted", "=1", ((int)ManageWorkflow.MultiSourceStatus.SingleRestricted).ToString(), null, "Approved|Verified", true), ManageDataBase.Access.Write);
            // MultipleRestricted (=>1) follows SingleRestricted (=1); per the legend the two
            // counts never select the same PN.
            ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Restricted", "=>1", ((int)ManageWorkflow.MultiSourceStatus.MultipleRestricted).ToString(), null, "Approved|Verified", true), ManageDataBase.Access.Write);

            // green
            ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Approved", "=1", ((int)ManageWorkflow.MultiSourceStatus.SingleApproved).ToString(), null, "Approved|Verified", true), ManageDataBase.Access.Write);
            // Approved passes run last so a PN with any approved MPN ends green whatever its
            // restricted or forbidden MPNs, the same priority GetMultiSourceStatus applies.
            ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Approved", "=>1", ((int)ManageWorkflow.MultiSourceStatus.MultipleApproved).ToString(), null, "Approved|Verified", true), ManageDataBase.Access.Write);
            // Restores the normal cursor after the seven updates.
            Utils.DefaultCursor();
        }

        /// <summary>
        /// Method for updating the Multi-Source Status for a specific PN.
        /// Conditions on (COUNT)Part Number are mainly :
        ///     =>0 - at least one (more than 0)
        ///     =>1 - more than one
        ///     =1  - only one
        ///     =<1 - none (less than one)
        /// </summary>
        /// <param name="x_PN">Specific PN.</param>
        public void UpdateMultiSourceStatusPN(string x_PN)
        {
            // Runs in the reverse order of UpdateMultiSourceStatusAll: there is no reset, and the
            // first update that reports changed rows ends the method, so earlier checks take
            // priority over later ones. Every early exit restores the cursor before returning.
            Utils.WaitCursor();

            // checking unused MPN
            if (ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus(null, "=<1", ((int)ManageWorkflow.MultiSourceStatus.NoAttachedMPN).ToString(), x_PN, null, false), ManageDataBase.Access.Write) > 0)
            { Utils.DefaultCursor(); return; }

            // green
            if (ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Approved", "=>1", ((int)ManageWorkflow.MultiSourceStatus.MultipleApproved).ToString(), x_PN, "Approved|Verified", true), ManageDataBase.Access.Write) > 0)
            { Utils.DefaultCursor(); return; }
            // Multiple approved is tried before single approved; both use the same filters and
            // differ only in the count condition.
            if (ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Approved", "=1", ((int)ManageWorkflow.MultiSourceStatus.SingleApproved).ToString(), x_PN, "Approved|Verified", true), ManageDataBase.Access.Write) > 0)
            { Utils.DefaultCursor(); return; }
            // orange
            if (ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Restricted", "=>1", ((int)ManageWorkflow.MultiSourceStatus.MultipleRestricted).ToString(), x_PN, "Approved|Verified", true), ManageDataBase.Access.Write) > 0)
            { Utils.DefaultCursor(); return; }
            // Restricted counts are tried only after both approved checks changed nothing.
            if (ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Restricted", "=1", ((int)ManageWorkflow.MultiSourceStatus.SingleRestricted).ToString(), x_PN, "Approved|Verified", true), ManageDataBase.Access.Write) > 0)
            { Utils.DefaultCursor(); return; }
            // red
            if (ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus("Forbidden", "=>0", ((int)ManageWorkflow.MultiSourceStatus.AllForbidden).ToString(), x_PN, "Approved|Verified", true), ManageDataBase.Access.Write) > 0)
            { Utils.DefaultCursor(); return; }

            // grey
            if (ConnectedDataBase.SendUpdateRequest(RequestUpdateMultiSourceStatus(null, "=>0", ((int)ManageWorkflow.MultiSourceStatus.UnusedMPN).ToString(), x_PN, null, false), ManageDataBase.Access.Write) > 0)
            { Utils.DefaultCursor(); return; }

            // Reached when no update above changed a row: the PN is set to Undefined explicitly
            // with a plain update keyed on Part Number.
            ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("PartNumber", new[] { "Multi-Source Status=" + (int)ManageWorkflow.MultiSourceStatus.Undefined }, MySQLRequestCreator.CreateCondition(new Condition[]
                                                                                                                                                                    { new Condition() { Table = "PartNumber", Restriction = "Part Number=" + x_PN } }, true
                                                                                                                                                                    )), ManageDataBase.Access.Write);
            // Restores the normal cursor on the path where no earlier update returned.
            Utils.DefaultCursor();
        }

        #endregion

        #region Update

        /// <summary>
        /// Function for updating part number multi source status state from a given MPN.
        /// </summary>
        /// <param name="x_MPNid">ID for Mfr Part Numbeer in database.</param>
        public void UpdateAllPNsMultiSourceStatus(string x_MPNid)
        {
            // Skips the work when the MPN has no linked part number, using the count from
            // GetNbPNsFromMPN.
            if (GetNbPNsFromMPN(x_MPNid) > 0)
            {
                // Lists the Part Number of every PartNumberAssembly row linked to the MPN; a PN
                // linked twice is recomputed twice.
                DataTable fields = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumberAssembly", new string[] { "Part Number" }, MySQLRequestCreator.CreateCondition(new Condition() { Table = "PartNumberAssembly", Restriction = "Mfr Part Number ID=" + x_MPNid })), ManageDataBase.Access.Read);
                foreach (DataRow row in fields.Rows)
                {
                    string strPN = row["Part Number"].ToString();
                    // Each PN is recomputed independently through UpdateMultiSourceStatusPN, so a
                    // change on one MPN reaches every part number that uses it; each call sets and
                    // restores the cursor itself.
                    UpdateMultiSourceStatusPN(strPN);
                }
            }
        }

        #endregion

        #region Methods BOM

        /// <summary>
        /// Method for retrieving a BOM ID from a PCA which contains a PN.
        /// </summary>
        /// <param name="x_strPCB">The specified PCA.</param>
        /// <param name="x_strPartNumber">The specified PN.</param>
        /// <returns>The BOM ID.</returns>
        public string GetBOMID(string x_strPCB, string x_strPartNumber)
        {
            // Both restrictions go into one condition list on BOM, so the row must match the PN
            // and the PCB; the first BOM ID is returned, or the empty string.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new[] { "BOM ID" },
                                                            MySQLRequestCreator.CreateCondition("BOM", new[] { "Part Number=" + x_strPartNumber, "PCB=" + x_strPCB })),
                                                            ManageDataBase.Access.Read);

            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Method for retrieving the data from a BOM ID from a specific field.
        /// </summary>
        /// <param name="x_strBOMID">The BOM ID.</param>
        /// <param name="x_strField">Wanted field.</param>
        /// <returns>The data of a BOM ID field.</returns>
        public string DataBOM(string x_strBOMID, string x_strField)
        {
            // Reads one field of the BOM row with this BOM ID, returning the first cell or the
            // empty string.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOM", new[] { x_strField },
                                                            MySQLRequestCreator.CreateCondition("BOM", new[] { "BOM ID=" + x_strBOMID })),
                                                            ManageDataBase.Access.Read);

            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Method for retrieving the SC PN from a PCA which contains a PN.
        /// </summary>
        /// <param name="x_strPCB">The PCA.</param>
        /// <param name="x_strPartNumber">The PN.</param>
        /// <returns>The SC_PN.</returns>
        public string GetSC_PN(string x_strPCB, string x_strPartNumber)
        {
            // Chains GetBOMID and DataBOM in two queries: the ID found for the PCB and PN is used
            // to read SC_PN.
            return DataBOM(GetBOMID(x_strPCB, x_strPartNumber), "SC_PN");
        }

        /// <summary>
        /// Method for checking SC and RP PN in BOMs are right in the database.
        /// </summary>
        /// <param name="x_strPCB">x_strPCB.</param>
        /// <param name="x_bCustomMessage">Custom message.</param>
        /// <returns>The array of wrong SC or RP in PCB.</returns>
        public string[] GetAllWrongSC_RP_PN(string x_strPCB, bool x_bCustomMessage)
        {
            List<string> lstWrongSC_RP_PNs = new List<string>();
            string strSC_RP_PNinBOM = "";
            bool blFound = true;

            // Loads SC_PN, Part Reference and Part Number of every BOM row of the PCB whose Value
            // matches SC|RP, with no joins.
            DataTable dtPartReferenceSCP_RPN = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] { new Table { TableName = "BOM", Columns = new Column[] { new Column { Field = "SC_PN" }, new Column { Field = "Part Reference" }, new Column { Field = "Part Number" } } } },
                                                                                                                    (string[])null, MySQLRequestCreator.CreateCondition("BOM", new[] { "PCB=" + x_strPCB, "Value=SC|RP" }), null, null), ManageDataBase.Access.Read);

            // Joins all SC_PN values into one bar-separated text with a leading separator.
            // Example: rows with A and B give |A|B. The text is then passed as one value to the
            // PartNumber lookup.
            for (int i = 0; i < dtPartReferenceSCP_RPN.Rows.Count; i++)
            {
                strSC_RP_PNinBOM = strSC_RP_PNinBOM + "|" + dtPartReferenceSCP_RPN.Rows[i]["SC_PN"].ToString();
            }

            // Returns the PartNumber rows found for the collected SC_PN list.
            DataTable dtWorkingSC_RPN = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("PartNumber", new[] { "Part Number" }, MySQLRequestCreator.CreateCondition("PartNumber", "Part Number", strSC_RP_PNinBOM)), ManageDataBase.Access.Read);

            // Equal row counts are taken as every replacement existing, and the detailed search is
            // skipped, giving an empty result; only when the counts differ is each BOM row
            // checked.
            if (dtWorkingSC_RPN.Rows.Count != dtPartReferenceSCP_RPN.Rows.Count)
            {
                for (int i = 0; i < dtPartReferenceSCP_RPN.Rows.Count; i++)
                {
                    blFound = false;
                    // Linear search of each BOM row's SC_PN among the found part numbers, compared
                    // after ToUpper on both sides so case differences do not matter.
                    for (int j = 0; j < dtWorkingSC_RPN.Rows.Count; j++)
                    {
                        if (dtWorkingSC_RPN.Rows[j][0].ToString().ToUpper() == dtPartReferenceSCP_RPN.Rows[i]["SC_PN"].ToString().ToUpper())
                        {
                            blFound = true;
                        }
                    }
                    if (!blFound)
                    {
                        // The message form builds a readable sentence per row, printing NULL for
                        // database nulls and quoting the Part Number; the plain form returns only
                        // the SC_PN text.
                        if (x_bCustomMessage)
                        {
                            lstWrongSC_RP_PNs.Add("SC or RP PN replacement not found (" + (dtPartReferenceSCP_RPN.Rows[i]["SC_PN"] == DBNull.Value ? "NULL" : dtPartReferenceSCP_RPN.Rows[i]["SC_PN"].ToString()) + ") for the Part Reference " + (dtPartReferenceSCP_RPN.Rows[i]["Part Reference"] == DBNull.Value ? "NULL" : dtPartReferenceSCP_RPN.Rows[i]["Part Reference"].ToString()) + ", and the PN " + (dtPartReferenceSCP_RPN.Rows[i]["Part Number"] == DBNull.Value ? "NULL" : $"'{dtPartReferenceSCP_RPN.Rows[i]["Part Number"]}'"));
                        }
                        else
                        {
                            lstWrongSC_RP_PNs.Add(dtPartReferenceSCP_RPN.Rows[i]["SC_PN"].ToString());
                        }
                    }
                }
            }
            return lstWrongSC_RP_PNs.ToArray();
        }

        /// <summary>
        /// Method that allows to get the unitary quantity of a PN.
        /// </summary>
        /// <param name="x_strPartNumber">Part Number to check.</param>
        /// <param name="x_strPCB">PCB that contains the PN.</param>
        /// <returns>Returns the unitary quantity of the Part Number.</returns>
        public int GetUnitaryQty(string x_strPartNumber, string x_strPCB)
        {
            // Counts BOM rows of the PCB whose (IF) expression equals the PN and whose Value is
            // not NC; the same (IF) text over BOM.Value=SC|RP, BOM.SC_PN and BOM.Part Number is
            // the join key used by the DN counting methods below.
            DataTable table = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new ParamsSqlList()
            {
                Tables = new[]
                {
                    new Table()
                    {
                        TableName = "BOM",
                        Columns = new[] { new Column() { Field = "(COUNT)(IF)BOM.Value=SC|RP,BOM.SC_PN,BOM.Part Number" } }
                    }
                },
                Conditions = new[]
                {
                    new Condition() { Table = "BOM", Restriction = "PCB=" + x_strPCB },
                    new Condition() { Table = "BOM", Restriction = "(IF)BOM.Value=SC|RP,BOM.SC_PN,BOM.Part Number=" + x_strPartNumber },
                    new Condition() { Table = "BOM", Restriction = "BOM.Value=!NC" }
                }
            }), ManageDataBase.Access.Read);
            // A count query is expected to return exactly one row; any other row count yields 0.
            return (table.Rows.Count == 1) ? Convert.ToInt32(table.Rows[0][0]) : 0;
        }
        #endregion

        #region Methods BL

        /// <summary>
        /// Method for retrieving the DN(s) numbers from a MFG Order.
        /// </summary>
        /// <param name="x_strMFGOrder">Mfg order to search in.</param>
        /// <param name="x_strCondition">Condition to pass.</param>
        /// <returns>Returns an array with all the DNs.</returns>
        public string[] GetDNFromMfgOrder(string x_strMFGOrder, string x_strCondition = "")
        {
            // x_strCondition is raw condition text appended with AND only when non-empty, so it
            // must already be valid SQL for the BL query.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BL", new string[] { "DN N°" },
                                                                MySQLRequestCreator.CreateCondition("BL", "MFG Order", x_strMFGOrder) + (x_strCondition == "" ? "" : " AND " + x_strCondition)),
                                                                ManageDataBase.Access.Read);

            // One DN per matching BL row; an unknown order gives an empty array, not null.
            string[] arrDNList = new string[dtResult.Rows.Count];
            for (int i = 0; i < arrDNList.Length; i++)
            {
                arrDNList[i] = dtResult.Rows[i][0].ToString();
            }

            return arrDNList;
        }

        #endregion

        #region Methods MFGorder

        /// <summary>
        /// Method for retrieving the path of the PCBAssembly from a specific BL (DN). If multiple MFGorder on a PCB, only the last will be used.
        /// </summary>
        /// <param name="x_strDN">DN from witch we want to find the PCB`s path</param>
        /// <returns>Return the path of a PCBAssembly.</returns>
        public string GetPCBPathDN(string x_strDN)
        {
            // Joins BL to MFGorder on MFG Order and MFGorder to PCBAssembly on PCBA and PCB,
            // filtered by the DN, and returns the Path of the first row.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] { new Table { TableName = "BL" },
                                                                                                                    new Table { TableName = "MFGorder" },
                                                                                                                    new Table { TableName = "PCBAssembly", Columns = new Column[] { new Column { Field = "Path" } } } },
                                                                                                    MySQLRequestCreator.AssociationMultiTable(new Association[] { new Association() { TableName1 = "MFGorder", Field1 = "MFG Order", TableName2 = "BL", Field2 = "MFG Order" },
                                                                                                                                                                                new Association() { TableName1 = "MFGorder", Field1 = "PCBA", TableName2 = "PCBAssembly", Field2 = "PCB" } }, false),
                                                                                                    MySQLRequestCreator.CreateCondition("BL", "DN N°", x_strDN)),
                                                            ManageDataBase.Access.Read);
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Method for retrieving the type of a mfg order.
        /// </summary>
        /// <param name="x_strMFGorder">x_strMFGorder.</param>
        /// <returns>The mfg order type.</returns>
        public string MfgType(string x_strMFGorder)
        {
            // Resolves the Type ID stored in MFGorder to its text through TypeMFGOrder; the empty
            // string means the order or its type was not found.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] { new Table { TableName = "MFGorder" },
                                                                                                                    new Table { TableName = "TypeMFGOrder", Columns = new Column[] { new Column { Field = "Type" } } } },
                                                                                                    MySQLRequestCreator.AssociationMultiTable(new Association[] { new Association() { TableName1 = "MFGorder", Field1 = "Type", TableName2 = "TypeMFGOrder", Field2 = "ID" } }, false),
                                                                                                    MySQLRequestCreator.CreateCondition("MFGorder", "MFG Order", x_strMFGorder)),
                                                            ManageDataBase.Access.Read);
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Method for retrieving the mfg name of a mfg order.
        /// </summary>
        /// <param name="x_strMFGorder">x_strMFGorder.</param>
        /// <returns>The mfg order name.</returns>
        public string MfgName(string x_strMFGorder)
        {
            // Resolves MFG ID through the Manufacturer table to its MFG Name, with the same empty
            // string fallback as MfgType.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] { new Table { TableName = "MFGorder" },
                                                                                                                    new Table { TableName = "Manufacturer", Columns = new Column[] { new Column { Field = "MFG Name" } } } },
                                                                                                    MySQLRequestCreator.AssociationMultiTable(new Association[] { new Association() { TableName1 = "MFGorder", Field1 = "MFG ID", TableName2 = "Manufacturer", Field2 = "ID" } }, false),
                                                                                                    MySQLRequestCreator.CreateCondition("MFGorder", "MFG Order", x_strMFGorder)),
                                                            ManageDataBase.Access.Read);
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Method for retrieving the MFG order from a DN.
        /// </summary>
        /// <param name="x_strDN">DN that we want to get the MFG order from.</param>
        /// <returns>The MFG Order.</returns>
        public string GetMFGOrderOfDN(string x_strDN)
        {
            // Reads the MFG Order column of the BL row of the DN; the empty string means the DN is
            // unknown.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BL", new[] { "MFG Order" },
                                                                                                                    MySQLRequestCreator.CreateCondition("BL", "DN N°", x_strDN)),
                                                                                                    ManageDataBase.Access.Read);
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Function that allows to know the value of a field from a BL.
        /// </summary>
        /// <param name="x_DN">Look in BL with this DN.</param>
        /// <param name="x_field">Field we want to have the value.</param>
        /// <returns></returns>
        public string GetMFGDataFromDN(string x_DN, string x_field)
        {
            // Two lookups: DN to MFG order through BL, then the field from MFGorder; an unknown DN
            // stops after the first and returns the empty string.
            string sReturn = GetMFGOrderOfDN(x_DN);
            if (sReturn == "")
                return "";
            else
                return GetMFGData(sReturn, x_field);
        }

        /// <summary>
        /// Function that allows to know the value of a field from a DN.
        /// </summary>
        /// <param name="x_DN">Look in DN with this number.</param>
        /// <param name="x_field">Field we want to have the value.</param>
        /// <returns></returns>
        public string GetDNData(string x_DN, string x_field)
        {
            // Reads a field from the BL row itself, unlike GetMFGDataFromDN, which reads the
            // linked MFGorder row.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BL", new[] { x_field },
                                                                                                        MySQLRequestCreator.CreateCondition("BL", "DN N°", x_DN)),
                                                                                                        ManageDataBase.Access.Read);
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Function that allows to know the value of a field from a mfg order.
        /// </summary>
        /// <param name="x_mfgOrder">Look in manufacturing order database with this order number.</param>
        /// <param name="x_field">Field we want te have the value.</param>
        /// <returns></returns>
        public string GetMFGData(string x_mfgOrder, string x_field)
        {
            // Single-field read of the MFGorder row, first cell or the empty string.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("MFGorder", new[] { x_field },
                                                                                                MySQLRequestCreator.CreateCondition("MFGorder", "MFG Order", x_mfgOrder)),
                                                                                                ManageDataBase.Access.Read);
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : "";
        }
        #endregion

        #region Method DN

        /// <summary>
        /// Method for retrieving number of differents PN for a DN which are on a PCA and Multioption.
        /// </summary>
        /// <param name="x_strDN">Delivery Note number to search on.</param>
        /// <returns>Return an int corresponding to the number of different PNs.</returns>
        public int CountPNInPrep(string x_strDN)
        {
            // Starts from the stock preparation condition built by the ManageStock field, then
            // ANDs the BOM exclusions (NoExport 0, Value not TP, VIS or NC) and the DN restriction
            // as plain text.
            string strCondition = m_StockManagement.GetConditionStockPrep();
            strCondition = strCondition + " AND " + MySQLRequestCreator.CreateCondition("BOM", new[] { "NoExport=0", "Value=!TP", "Value=!VIS", "Value=!NC", "NoExport=0" });
            strCondition = strCondition + " AND " + MySQLRequestCreator.CreateCondition("BL", "DN N°", x_strDN); // only DN selected

            // BL is joined to MFGorder by order and to BOMorder by DN, and the combined
            // association pairs MFGorder.PCBA and BOMorder.PN with BOM.PCB and the (IF) part
            // number expression. Grouping by BOMorder.PN leaves one row per PN, so the row count
            // is the number of distinct PNs. Example: three BOMorder lines for two PNs give 2.
            var dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] { new Table { TableName = "BL", Columns = new Column[] { new Column { Field = "DN N°" } } },
                                                                                                                    new Table { TableName = "MFGorder" },
                                                                                                                    new Table { TableName = "BOMorder" },
                                                                                                                    new Table { TableName = "BOM" } },
                                                                                                                    MySQLRequestCreator.AssociationMultiTable(new Association[] { new Association{ TableName1 = "MFGorder", Field1 = "MFG Order", TableName2 = "BL", Field2 = "MFG Order" },
                                                                                                                                                                                                new Association{ TableName1 = "BOMorder", Field1 = "DN N°", TableName2 = "BL", Field2 = "DN N°" },
                                                                                                                                                                                                new Association{ TableName1 = "MFGorder+BOMorder", Field1 = "PCBA+PN", TableName2 = "BOM+$BOM", Field2 = "PCB+(IF)BOM.Value=SC|RP,BOM.SC_PN,BOM.Part Number" }}, false),
                                                                                                                    strCondition, MySQLRequestCreator.CreateGroupBy(new TableField[] { new TableField { TableName = "BOMorder", Field = "PN" } }), null), ManageDataBase.Access.Read);


            return dtSqlResult.Rows.Count;
        }

        /// <summary>
        /// Method for retrieving number of differents PN returned for a DN which are on a PCA and Multioption.
        /// </summary>
        /// <param name="x_strDN">Delivery Note number to search on.</param>
        /// <returns>Return an int corresponding to the number of different Returned PNs.</returns>
        public int CountPNReturned(string x_strDN)
        {
            // Same query shape as CountPNInPrep with stricter filters: the DN must be sent, and
            // BOMorder rows must have SuppliedMFR 0 and Returned 1.
            string strCondition = m_StockManagement.GetConditionStockPrep();
            strCondition = strCondition + " AND " + MySQLRequestCreator.CreateCondition("BOM", new[] { "NoExport=0", "Value=!TP", "Value=!VIS", "Value=!NC" });
            strCondition = strCondition + " AND " + MySQLRequestCreator.CreateCondition("BL", new[] { "DN N°=" + x_strDN, "Sent=1" }); // only DN selected
            strCondition = strCondition + " AND " + MySQLRequestCreator.CreateCondition("BOMorder", new[] { "SuppliedMFR=0", "Returned=1" });

            var dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] { new Table { TableName = "BL", Columns = new Column[] { new Column { Field = "DN N°" } } },
                                                                                                                    new Table { TableName = "MFGorder" },
                                                                                                                    new Table { TableName = "BOMorder" },
                                                                                                                    new Table { TableName = "BOM" } },
                                                                                                                    MySQLRequestCreator.AssociationMultiTable(new Association[] { new Association{ TableName1 = "MFGorder", Field1 = "MFG Order", TableName2 = "BL", Field2 = "MFG Order" },
                                                                                                                        new Association{ TableName1 = "BOMorder", Field1 = "DN N°", TableName2 = "BL", Field2 = "DN N°" },
                                                                                                                    new Association{ TableName1 = "MFGorder+BOMorder", Field1 = "PCBA+PN", TableName2 = "BOM+$BOM", Field2 = "PCB+(IF)BOM.Value=SC|RP,BOM.SC_PN,BOM.Part Number" }}, false),
                                                                                                                    strCondition, MySQLRequestCreator.CreateGroupBy(new TableField[] { new TableField { TableName = "BOMorder", Field = "PN" } }), null), ManageDataBase.Access.Read);

            return dtSqlResult.Rows.Count;
        }

        /// <summary>
        /// Method for retrieving good or wrong delivered quantity from a DN which are on a PCA and Multioption.
        /// </summary>
        /// <param name="x_strDN">Delivery Note number to search on.</param>
        /// <returns>Return the numbers of PNs with wrong delivered quantity.</returns>
        public int CheckDeliveredQty(string x_strDN)
        {
            // Same query as CountPNInPrep plus a Delivered Qty restriction with value <1; the
            // returned count is the number of PNs whose rows meet it.
            string strCondition = m_StockManagement.GetConditionStockPrep();
            strCondition = strCondition + " AND " + MySQLRequestCreator.CreateCondition("BOM", new[] { "NoExport=0", "Value=!TP", "Value=!VIS", "Value=!NC", "NoExport=0" });
            strCondition = strCondition + " AND " + MySQLRequestCreator.CreateCondition("BL", "DN N°", x_strDN); // only DN selected
            strCondition = strCondition + " AND " + MySQLRequestCreator.CreateCondition("BOMorder", "Delivered Qty", "<1");

            var dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] { new Table { TableName = "BL", Columns = new Column[] { new Column { Field = "DN N°" } } },
                                                                                                                    new Table { TableName = "MFGorder" },
                                                                                                                    new Table { TableName = "BOMorder" },
                                                                                                                    new Table { TableName = "BOM" } },
                                                                                                                    MySQLRequestCreator.AssociationMultiTable(new Association[] { new Association{ TableName1 = "MFGorder", Field1 = "MFG Order", TableName2 = "BL", Field2 = "MFG Order" },
                                                                                                                                                                                                new Association{ TableName1 = "BOMorder", Field1 = "DN N°", TableName2 = "BL", Field2 = "DN N°" },
                                                                                                                                                                                                new Association{ TableName1 = "MFGorder+BOMorder", Field1 = "PCBA+PN", TableName2 = "BOM+$BOM", Field2 = "PCB+(IF)BOM.Value=SC|RP,BOM.SC_PN,BOM.Part Number" }}, false),
                                                                                                                    strCondition, MySQLRequestCreator.CreateGroupBy(new TableField[] { new TableField { TableName = "BOMorder", Field = "PN" } }), null), ManageDataBase.Access.Read);

            return dtSqlResult.Rows.Count;
        }

        /// <summary>
        /// Method for retrieving the Part Number of Returned Part.
        /// </summary>
        /// <param name="x_strDN">Delivery Note number to search on.</param>
        /// <returns>Return a request for the Part Number of Returned Part.</returns>
        public string GetPNReturned(string x_strDN)
        {
            // Returns request text, not data: the PN column, aliased Part Number, of BOMorder rows
            // joined to BL by DN and marked Returned for this DN.
            return MySQLRequestCreator.SelectInMultitable(new ParamsSqlList()
            {
                Tables = new[]
                {
                    new Table { TableName = "BL" },
                    new Table { TableName = "BOMorder", Columns = new[] { new Column() { Field = "PN", Alias = "Part Number" } } }
                },
                Associations = new[]
                {
                    new Association() { TableName1 = "BL", Field1 = "DN N°", TableName2 = "BOMorder", Field2 = "DN N°" },
                },
                Conditions = new[]
                {
                    new Condition() { Table = "BOMorder", Restriction = "Returned=1" },
                    new Condition() { Table = "BOMorder", Restriction = "DN N°=" + x_strDN },
                }
            });
        }

        #endregion

        #region Method BL

        /// <summary>
        /// Method for retrieving the Sent values of the BL table -1 for not found, 1 for sent, 0 for not sent.
        /// </summary>
        /// <param name="x_strDN">DN number to search on.</param>
        /// <returns>1 - Sent, 0 - Not Sent, -1 - Not found.</returns>
        public int IsDNSent(string x_strDN)
        {
            // -1 is kept when the DN has no BL row.
            int iResult = -1;
            string strRequest = MySQLRequestCreator.SelectInTable("BL", new[] { "Sent" }, MySQLRequestCreator.CreateCondition("BL", "DN N°", x_strDN));
            DataTable dtSqlResult = ConnectedDataBase.SendRequest(strRequest, ManageDataBase.Access.Read);

            if (dtSqlResult.Rows.Count > 0)
            {
                // Compares the cell text with true.ToString(), the text a Boolean True cell gives;
                // any other text maps to 0.
                iResult = dtSqlResult.Rows[0][0].ToString() == true.ToString() ? 1 : 0;
            }
            return iResult;
        }

        /// <summary>
        /// Fonction that allows to get the DN list which are not sent for a specified PCB.
        /// </summary>
        /// <param name="x_strPCB">The PCB that we are looking for the info</param>
        /// <param name="x_strMFGorder">MFG order to get unclosed DN</param>
        /// <returns>An array containing the information</returns>
        public string[] GetDNNotSent(string x_strPCB, string x_strMFGorder)
        {
            List<Condition> lstConditions = new List<Condition>();
            lstConditions.Add(new Condition() { Table = "MFGorder", Restriction = "PCBA=" + x_strPCB });
            // Added only for a non-empty order, so with a null or empty x_strMFGorder every unsent
            // DN of the PCB is listed.
            if (!string.IsNullOrEmpty(x_strMFGorder)) lstConditions.Add(new Condition() { Table = "MFGorder", Restriction = "MFG Order=!" + x_strMFGorder });// Skip current mfg order
            lstConditions.Add(new Condition() { Table = "BL", Restriction = "Sent=0" });

            // Joins BL to MFGorder on MFG Order so the PCBA restriction on MFGorder filters BL
            // rows; only the DN column is returned.
            var dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new ParamsSqlList()
            {
                Tables = new[]
                {
                    new Table { TableName = "BL", Columns = new[] { new Column() { Field = "DN N°" } } },
                    new Table { TableName = "MFGorder" }
                },
                Associations = new[]
                {
                    new Association() { TableName1 = "BL", TableName2 = "MFGorder", Field1 = "MFG Order", Field2 = "MFG Order" },
                },
                Conditions = lstConditions.ToArray()
            }), ManageDataBase.Access.Read);

            // One DN per row; no match gives an empty array.
            string[] arrDNsFound = new string[dtResult.Rows.Count];
            for (int i = 0; i < arrDNsFound.Length; i++)
            {
                arrDNsFound[i] = dtResult.Rows[i][0].ToString();
            }
            return arrDNsFound;
        }

        #endregion

        #region Method BOMorder

        /// <summary>
        /// Method for retrieving a BOMorder ID from a DN.
        /// </summary>
        /// <param name="x_strPartNumber">Specified PN.</param>
        /// <param name="x_strMFGorder">The MFG order.</param>
        /// <param name="x_blSent">If we are looking for all the bomorderID or those that are sent (bl)</param>
        /// <returns>The BOMorder ID.</returns>
        public int[] GetBOMorderID(string x_strPartNumber, string x_strMFGorder, bool x_blSent = false)
        {
            // The stock preparation condition is built for this PN and narrowed to the MFG order
            // with AND.
            string strCondition = m_StockManagement.GetConditionStockPrep(x_strPartNumber) + " AND " + MySQLRequestCreator.CreateCondition("MFGorder", "Mfg Order", x_strMFGorder);
            // Switching to sent DNs is a plain text replacement, so it takes effect only when the
            // condition from GetConditionStockPrep contains exactly `Sent`='0'; otherwise the
            // condition is unchanged.
            if (x_blSent) strCondition = strCondition.Replace("`Sent`='0'", "`Sent`='1'"); // select sent DNs (bl)

            // BOMorder is joined to BL by DN and BL to MFGorder by order; the N° of each matching
            // BOMorder row is returned.
            var table = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[]
            {
                new Table() { TableName = "BOMorder", Columns = new Column[] { new Column() { Field = "N°" } } },
                new Table { TableName = "BL" },
                new Table() { TableName = "MFGorder" },
            }, new Association[]
            {
                new Association { TableName1 = "BOMorder", TableName2 = "BL", Field1 = "DN N°", Field2 = "DN N°" },
                new Association { TableName1 = "MFGorder", TableName2 = "BL", Field1 = "MFG Order", Field2 = "MFG Order" },
            }, strCondition), ManageDataBase.Access.Read);
            int[] _id = new int[table.Rows.Count];
            for (int i = 0; i < _id.Length; i++)
            {
                // Convert.ToInt32 turns each N° into an int; an empty result gives an empty array.
                _id[i] = Convert.ToInt32(table.Rows[i][0]);
            }
            return _id;
        }

        /// <summary>
        /// Method for retrieving a BOMorder information MovedToPT.
        /// </summary>
        /// <param name="x_BOMID">The BOM order ID.</param>
        /// <returns>Return MovedToPT ID</returns>
        public string GetBOMMovedToPT(string x_BOMID)
        {
            // Returns null, not the empty string, when no BOMorder row has this N°.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOMorder", new[] { "MovedToPT" }, MySQLRequestCreator.CreateCondition("BOMorder", "N°", x_BOMID)), ManageDataBase.Access.Read);

            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][0].ToString() : null;
        }

        /// <summary>
        /// Method for retrieving the Stock ID from BOMorder from the data MovedToPT.
        /// </summary>
        /// <param name="x_MovedToPTID">MovedToPT ID.</param>
        /// <param name="x_stockPT">True to get the MovedToPTStockID, false to get the Stock ID.</param>
        /// <returns>Return stock ID</returns>
        public string GetMovedToPTStockID(string x_MovedToPTID, bool x_stockPT)
        {
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOMorderPT", new[] { "Stock ID", "MovedToPTStockID" }, MySQLRequestCreator.CreateCondition("BOMorderPT", "N°", x_MovedToPTID)), ManageDataBase.Access.Read);

            // Columns come back in request order, Stock ID at 0 and MovedToPTStockID at 1, so the
            // flag picks the index. Example: x_stockPT true reads MovedToPTStockID.
            int field = x_stockPT ? 1 : 0;
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][field].ToString() : null;
        }

        /// <summary>
        /// Method for retrieving a BOMorder information delivered qty.
        /// </summary>
        /// <param name="x_strBOMID">The BOM order ID.</param>
        /// <returns>Return a int representing the delivered quantity for a specific PN on a specific PCA</returns>
        public int GetBOMDeliveredQty(string x_strBOMID)
        {
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOMorder", new[] { "Delivered Qty" }, MySQLRequestCreator.CreateCondition("BOMorder", "N°", x_strBOMID)), ManageDataBase.Access.Read);

            // -1 marks an unknown BOMorder, which keeps it apart from a real delivered quantity of
            // 0.
            return dtResult.Rows.Count > 0 ? Convert.ToInt32(dtResult.Rows[0][0]) : -1;
        }

        #endregion

        #region Method Stock

        /// <summary>
        /// Method for getting sent TOT from inPrep for a specific PN.
        /// </summary>
        /// <param name="x_strPartNumber">The Part number.</param>
        /// <param name="x_strConditionSQLDN">SQL String containing condition for DN.</param>
        /// <returns>Sent TOT for a specific PN</returns>
        public int GetInPrepSentTot(string x_strPartNumber, string x_strConditionSQLDN)
        {
            int iReturn = 0;

            // Builds a SUM of Delivered Qty over BOMorder rows of the PN, then inserts the
            // caller's condition by replacing WHERE with WHERE, the condition and AND.
            // String.Replace changes every occurrence, and x_strConditionSQLDN is inserted as raw
            // text, so it must be complete SQL for the tables this request reaches.
            var dtSqlResult = ConnectedDataBase.SendRequest((MySQLRequestCreator.SelectInMultitable(new ParamsSqlList()
            {
                Tables = new Table[] { new Table { TableName = "BOMorder", Columns = new[] { new Column() { Field = "(SUM)Delivered Qty" } } } },
                Conditions = new Condition[] { new Condition() { Table = "BOMorder", Restriction = "PN=" + x_strPartNumber } }
            })).Replace("WHERE", "WHERE " + x_strConditionSQLDN + " AND "), ManageDataBase.Access.Read);

            if (dtSqlResult.Rows.Count > 0)
            {
                // SUM over no matching rows yields NULL, which is kept as 0 instead of being
                // passed to Convert.ToInt32.
                if (dtSqlResult.Rows[0][0] != DBNull.Value)
                {
                    iReturn = Convert.ToInt32(dtSqlResult.Rows[0][0]);
                }
            }
            return iReturn;
        }

        #endregion

        #region Method BL&BOMorder

        /// <summary>
        /// Method for retrieving the values from the BOMorder Table.
        /// </summary>
        /// <param name="x_strBOMorderID">The BOMorder ID.</param>
        /// <param name="x_strField">The field that we need.</param>
        /// <returns>Retrieving a value from a specific bomorder field.</returns>
        public string BOMorderData(string x_strBOMorderID, string x_strField)
        {
            string x_result = "";
            // Single-field read of the BOMorder row with this N°; the empty string when not found.
            DataTable dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOMorder", new[] { x_strField }, MySQLRequestCreator.CreateCondition("BOMorder", "N°", x_strBOMorderID)), ManageDataBase.Access.Read);
            if (dtSqlResult.Rows.Count > 0)
            {
                x_result = dtSqlResult.Rows[0][0].ToString();
            }

            return x_result;
        }

        /// <summary>
        /// If several BOM order are present for a same PN, this function will result in the correct BOMorderID.
        /// </summary>
        /// <param name="x_strPartNumber">Searched PN.</param>
        /// <param name="x_strDN">Searched DN number.</param>
        /// <param name="x_strDeliveredQty">Deliveries qty.</param>
        /// <returns>The searched BOMorderID</returns>
        public string GuessBOMorderID(string x_strPartNumber, string x_strDN, string x_strDeliveredQty)
        {
            // Three condition texts ANDed together: PN, DN and delivered quantity.
            var dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("BOMorder", new[] { "N°" },
                                                            MySQLRequestCreator.CreateCondition("BOMorder", "PN", x_strPartNumber) + " AND " +
                                                            MySQLRequestCreator.CreateCondition("BOMorder", "DN N°", x_strDN) + " AND " +
                                                            MySQLRequestCreator.CreateCondition("BOMorder", "Delivered Qty", x_strDeliveredQty)), ManageDataBase.Access.Read);

            // Only a unique match is accepted: zero rows or several equally matching rows both
            // give null, so an ambiguous match is never resolved by picking one.
            return dtSqlResult.Rows.Count ==1 ? dtSqlResult.Rows[0][0].ToString() : null;
        }

        #endregion

        #region Method MfrePartNumber

        /// <summary>
        /// Method for getting attached part number to a MPN.
        /// </summary>
        /// <param name="x_MPNID">The MPN ID.</param>
        /// <returns>Returns the number of numbers linked to the MPN ID.</returns>
        public int GetNbPNsFromMPN(string x_MPNID)
        {
            // Row count request over PartNumberAssembly links of the MPN; the first cell is parsed
            // as the count, and 0 is returned when no row comes back.
            var dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.GetRows("PartNumberAssembly", MySQLRequestCreator.CreateCondition("PartNumberAssembly", "Mfr Part Number ID", x_MPNID)), ManageDataBase.Access.Read);
            return dtSqlResult.Rows.Count > 0 ? Utils.StringToInt(dtSqlResult.Rows[0][0].ToString()) : 0;
        }

        /// <summary>
        /// Method for getting attached part number to a MPN.
        /// </summary>
        /// <param name="x_MPNID">The MPN ID.</param>
        /// <param name="x_limit">Limit number of PNs.(0 if No limit)</param>
        /// <returns>Retrieving all Part Number attached to the MPN ID.</returns>
        public string[] GetPNsFromMPN(string x_MPNID, int x_limit = 0)
        {
            // Same LIMIT handling as GetPNsFromCase: the final semicolon is cut and LIMIT n;
            // appended when x_limit is positive.
            string strRequest = MySQLRequestCreator.SelectInTable("PartNumberAssembly", new[] { "Part Number" }, MySQLRequestCreator.CreateCondition("PartNumberAssembly", "Mfr Part Number ID", x_MPNID));

            // remove the ";" usually put at the end of request
            if (x_limit > 0)
            {
                strRequest = strRequest.Remove(strRequest.Length - 1, 1);
                strRequest += string.Format(" LIMIT {0};", x_limit);
            }

            var dtResult = ConnectedDataBase.SendRequest(strRequest, ManageDataBase.Access.Read);


            // Returns null, not an empty array, when no part number uses the MPN.
            return dtResult.Rows.Count > 0 ? (from DataRow p in dtResult.Rows select p[0].ToString()).ToArray() : null;
        }

        /// <summary>
        /// Function to know a field value from an id of Mfr Part Number table.
        /// </summary>
        /// <param name="x_MPNID">Mfr part number ID.</param>
        /// <param name="x_field">Field we want to know.</param>
        /// <returns>Field value.</returns>
        public string DataMfrPartNumber(string x_MPNID, string x_field)
        {
            // Single-field read by MfrPartNumber ID; null, not the empty string, when the ID is
            // unknown.
            var dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("MfrPartNumber", new[] { x_field }, MySQLRequestCreator.CreateCondition("MfrPartNumber", "ID", x_MPNID)), ManageDataBase.Access.Read);
            return dtSqlResult.Rows.Count > 0 ? dtSqlResult.Rows[0][0].ToString() : null;
        }

        /// <summary>
        /// Function to get specific data a MPN.
        /// </summary>
        /// <param name="x_MPNID">Mfr part number ID.</param>
        /// <param name="x_fields">Fieldnames we want from MPN.</param>
        /// <returns>The data of those fiels.</returns>
        public string[] DataMfrPartNumber(string x_MPNID, string[] x_fields)
        {
             // Same contract as the multi-field DataPartNumber: null when the ID is unknown,
             // otherwise values in x_fields order.
             var dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("MfrPartNumber", x_fields,
                                                                                                MySQLRequestCreator.CreateCondition("MfrPartNumber", "ID", x_MPNID)), ManageDataBase.Access.Read);
            if (dtSqlResult.Rows.Count == 0)
                return null;

            string[] results = new string[dtSqlResult.Columns.Count];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = dtSqlResult.Rows[0][x_fields[i]].ToString();
            }
            return results;
        }

        /// <summary>
        /// Retrieving specific Mfr Part Number joined to Mfr Name to obtain the Mfr Part Number Name.
        /// </summary>
        /// <param name="x_MPNID">Mfr part number ID.</param>
        /// <returns>The Mfr Part Number linked to MPNID.</returns>
        public string GetMfrPartNumberName(string x_MPNID)
        {
            // Selects the MPN ID and joins MfrPartNumber.Manufacturer Name, which holds an MfrName
            // ID, to MfrName to get the readable name.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new[] { new Table { TableName = "MfrPartNumber", Columns = new Column[]{ new Column() { Field = "ID" } } },
                                                                                                       new Table { TableName = "MfrName", Columns = new Column[] { new Column() { Field = "Manufacturer Name" } } } },
                                                                                                       new[] { new Association() { TableName1 = "MfrPartNumber", TableName2 = "MfrName", Field1 = "Manufacturer Name", Field2 = "ID" } },
                                                                                                       MySQLRequestCreator.CreateCondition("MfrPartNumber", "ID", x_MPNID)),
                                                                                                       ManageDataBase.Access.Read);

            // Index 1 is the Manufacturer Name column, the second one selected; only the
            // manufacturer name is returned.
            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][1].ToString() : "";
        }

        /// <summary>
        /// Method to know mfr part number item no and name from its ID.
        /// </summary>
        /// <param name="x_MPNID">Mfr part number ID.</param>
        /// <returns>Mfr part number and Name.</returns>
        public string[] GetMfrItemAndPartNumberName(string x_MPNID)
        {
            // Both slots start as empty strings, so an unknown ID yields two empty strings instead
            // of nulls.
            string[] _result = new string[2];
            _result[0] = "";
            _result[1] = "";
            // Same join as GetMfrPartNumberName but selecting Mfr Item No, so slot 0 holds the
            // item number and slot 1 the manufacturer name.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] {
                new Table { TableName = "MfrPartNumber", Columns = new Column[]{ new Column() { Field = "Mfr Item No" } } },
                new Table { TableName = "MfrName", Columns = new Column[] { new Column() { Field = "Manufacturer Name" } } } },
                new[] { new Association() { TableName1 = "MfrPartNumber", TableName2 = "MfrName", Field1 = "Manufacturer Name", Field2 = "ID" } },
                MySQLRequestCreator.CreateCondition("MfrPartNumber", "ID", x_MPNID)),
                ManageDataBase.Access.Read);

            if (dtResult.Rows.Count > 0)
            {
                _result[0] = dtResult.Rows[0][0].ToString();
                _result[1] = dtResult.Rows[0][1].ToString();
            }
            return _result;
        }

        /// <summary>
        /// Method to know the PDFs of a MPN.
        /// </summary>
        /// <param name="x_strMPNID">Mfr Part Number ID.</param>
        /// <returns>Every PDF of MPNID.</returns>
        public string[] DataSheetMPN(string x_strMPNID)
        {
            // Same as DataSheetCase for an MPN: three entries for PDF, PDF2 and PDF3, and Rows[0]
            // is read without a check, so the ID must exist.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("MfrPartNumber", new[] { "PDF", "PDF2", "PDF3" },
                                                                        MySQLRequestCreator.CreateCondition("MfrPartNumber", "ID", x_strMPNID)),
                                                                ManageDataBase.Access.Read);

            string[] x_DataSheetName = new string[dtResult.Columns.Count];

            for (int i = 0; i < dtResult.Columns.Count; i++)
            {
                x_DataSheetName[i] = dtResult.Rows[0][i].ToString();
            }

            return x_DataSheetName;
        }

        /// <summary>
        /// Method for retrieving the parent folder of every existing datasheet of a MPN.
        /// </summary>
        /// <param name="x_strMPNID">Mfr Part Number ID.</param>
        /// <returns>Parent folders path for every PDF of MPNID.</returns>
        public string[] DataSheetFolderMPN(string x_strMPNID)
        {
            // Reads the same three PDF columns as DataSheetMPN, and likewise requires the ID to
            // exist.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("MfrPartNumber", new[] { "PDF", "PDF2", "PDF3" },
                                                                        MySQLRequestCreator.CreateCondition("MfrPartNumber", "ID", x_strMPNID)),
                                                                ManageDataBase.Access.Read);

            string[] x_DataSheetFolderName = new string[dtResult.Columns.Count];

            for (int i = 0; i < dtResult.Columns.Count; i++)
            {
                // Each stored PDF path that exists on disk is replaced by its folder, other slots
                // get the empty string. Example: X\Y\a.pdf gives X\Y.
                if (System.IO.File.Exists(dtResult.Rows[0][i].ToString()))
                {
                    x_DataSheetFolderName[i] = System.IO.Directory.GetParent(dtResult.Rows[0][i].ToString().TrimEnd('\\')).FullName;
                }
                else
                {
                    x_DataSheetFolderName[i] = "";
                }
            }

            return x_DataSheetFolderName;
        }

        /// <summary>
        /// Method for knowing if an MPN exists in the database.
        /// </summary>
        /// <param name="x_strMPNID">Mfr Part Number ID.</param>
        /// <returns>Answer.</returns>
        public bool MPNExists(string x_strMPNID)
        {
            // Delegates to FieldValueExists with the ID column of MfrPartNumber.
            return FieldValueExists("MfrPartNumber", "ID", x_strMPNID);
        }

        #endregion

        #region Method MfrName

        /// <summary>
        /// Method to know if a manufacturer name exists in the database.
        /// </summary>
        /// <param name="x_strMfrName">MFR Name.</param>
        /// <returns>Answer.</returns>
        public bool MfrNameExists(string x_strMfrName)
        {
            // Selects whole MfrName rows matching the name and only tests whether any came back.
            return ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectAllInTable("MfrName", MySQLRequestCreator.CreateCondition("MfrName", "Manufacturer Name", x_strMfrName)), ManageDataBase.Access.Read).Rows.Count > 0;
        }

        #endregion

        #region Methods WorkflowStatus

        /// <summary>
        /// Method for retrieving WorkfloaStatus from a given string.
        /// </summary>
        /// <param name="x_status">Wanted Workflow status.</param>
        /// <returns>The answer.</returns>
        public ManageWorkflow.WorkflowStatus WorkflowStatus(string x_status)
        {
            // The enum cast unboxes the ID cell, so the column must come back as the enum's
            // underlying integer type; Unknow is returned when the text matches no row.
            DataTable sqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("WorkflowStatus", new[] { "ID" }, MySQLRequestCreator.CreateCondition("WorkflowStatus", "Workflow Status", x_status)), ManageDataBase.Access.Read);
            return sqlResult.Rows.Count > 0 ? (ManageWorkflow.WorkflowStatus)sqlResult.Rows[0][0] : ManageWorkflow.WorkflowStatus.Unknow;
        }

        /// <summary>
        /// Method for retrieving workflow status from a given status number.
        /// </summary>
        /// <param name="x_status">Status.</param>
        /// <returns>Workflow String.</returns>
        public string WorkflowStatus(ManageWorkflow.WorkflowStatus x_status)
        {
            // Reverse lookup: the enum's integer value selects the row and its Workflow Status
            // text is returned, or the empty string.
            DataTable sqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("WorkflowStatus", new[] { "Workflow Status" }, MySQLRequestCreator.CreateCondition("WorkflowStatus", "ID", ((int)x_status).ToString())), ManageDataBase.Access.Read);
            return sqlResult.Rows.Count > 0 ? (string)sqlResult.Rows[0][0] : "";
        }

        /// <summary>
        /// Method for retrieving workflow status color for a given WF status.
        /// </summary>
        /// <param name="x_status">Wanted status.</param>
        /// <returns>The color string.</returns>
        public string GetWorkflowColor(ManageWorkflow.WorkflowStatus x_status)
        {
            // Falls back to Black when the status has no row.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("WorkflowStatus", new[] { "Color" }, MySQLRequestCreator.CreateCondition("WorkflowStatus", "ID", ((int)x_status).ToString())), ManageDataBase.Access.Read);
            return dtResult.Rows.Count > 0 ? (string)dtResult.Rows[0][0] : "Black";
        }

        #endregion

        #region Methods user

        /// <summary>
        /// Method for getting the ref to the mail adress contained in the user ID.
        /// </summary>
        /// <param name="x_user">User name (login).</param>
        /// <returns>The mail adresse complete string.</returns>
        public string GetMailAddress(string x_user)
        {
            // Reads MailAddress of the row with this Username, or the empty string.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("Users", new[] { "MailAddress" },
                                                MySQLRequestCreator.CreateCondition("Users", "Username", x_user)), ManageDataBase.Access.Read);

            return dtResult.Rows.Count > 0 ? (string)dtResult.Rows[0][0] : "";
        }

        #endregion

        #region Methods validation

        /// <summary>
        /// Method for knowing if a value exists in a field of a table.
        /// </summary>
        /// <param name="x_strTable">Table name.</param>
        /// <param name="x_strField">Field name.</param>
        /// <param name="x_strValue">Value to check.</param>
        /// <returns>Answer.</returns>
        public bool FieldValueExists(string x_strTable, string x_strField, string x_strValue)
        {
            // GetRows is used as a count request; its first cell is parsed and the value exists
            // when that count is above 0. No row at all counts as 0.
            DataTable dtSqlResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.GetRows(x_strTable, MySQLRequestCreator.CreateCondition(x_strTable, x_strField, x_strValue)), ManageDataBase.Access.Read);
            return (dtSqlResult.Rows.Count > 0 ? Utils.StringToInt(dtSqlResult.Rows[0][0].ToString()) : 0) > 0;
        }

        #endregion

        #region Primary Key

        /// <summary>
        /// Method for retrieving the name of the primary key of a table.
        /// </summary>
        /// <param name="x_strTable">Table name.</param>
        /// <returns>The column name primary key in the table.</returns>
        public string GetNamePrimaryKey(string x_strTable)
        {
            // Reads Column_name from the first row of the primary key information; the empty
            // string when nothing is reported.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.GetInfoPrimaryKey(x_strTable), ManageDataBase.Access.Read);

            return dtResult.Rows.Count > 0 ? dtResult.Rows[0]["Column_name"].ToString() : "";
        }

        /// <summary>
        /// Method for retrieving the last Primary Key index added.
        /// </summary>
        /// <param name="x_table">The table name.</param>
        /// <returns>The last row id.</returns>
        public string LastPKValue(string x_table)
        {
            // Two queries: the primary key name first, then every value of that column.
            string strField = GetNamePrimaryKey(x_table);
            // The trailing semicolon is trimmed so ORDER BY can be appended; sorting descending
            // puts the largest key value first, which is the value returned.
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable(x_table, new string[] { strField }).TrimEnd(';') + " ORDER BY `" + x_table + "`." + "`" + strField + "` DESC", ManageDataBase.Access.Read);

            return dtResult.Rows.Count > 0 ? dtResult.Rows[0][strField].ToString() : "";
        }

        #endregion

        #region Method color

        /// <summary>
        /// Method for getting the color of a specified field in a table.
        /// </summary>
        /// <param name="x_table">Table name to search on.</param>
        /// <param name="x_field">Field to search on.</param>
        /// <param name="x_value">Value to get the color from.</param>
        /// <returns>Returns the color.</returns>
        public System.Drawing.Color GetColor(string x_table, string x_field, string x_value)
        {
            // WindowText is the default kept when the value matches no row or its Color cell is
            // empty.
            System.Drawing.Color color = System.Drawing.SystemColors.WindowText;
            DataTable dtResult = ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectAllInTable(x_table, MySQLRequestCreator.CreateCondition(x_table, x_field, x_value)), ManageDataBase.Access.Read);
            if (dtResult.Rows.Count > 0)
            {
                // Reads a column named Color, so the table must have one; a non-empty value goes
                // through Utils.TryConvertColor.
                string strColor = dtResult.Rows[0]["Color"].ToString();
                if (!string.IsNullOrEmpty(strColor)) color = Utils.TryConvertColor(strColor);
            }

            return color;
        }

        #endregion

    }
}
