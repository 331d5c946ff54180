/*
 * Reads and totals stock data through ManageDataBase: locations and quantities from the Stock
 * table, delivery-note quantities from BOMorder, BL and MFGorder, and on-order, reserved and
 * paternoster filters. Queries are built as text by MySQLRequestCreator and sent with read access,
 * except the final update that marks a delivery note as sent. Static helpers take the database as
 * an argument, while the querying instance methods use the connection and RequestSimplifier given
 * to the second constructor. Two exports write a DataTable to a workbook through ManageExcel after
 * a save dialog, returning false with a message on each failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Tools
{
    public class ManageStock
    {
        //-------------Class def----------------------------
        private ManageDataBase m_ConnectedDataBase;
        /// <summary>
        /// Both fields stay null when the empty constructor is used. Every instance method that
        /// sends a request dereferences them, so such an object can only call the methods that
        /// build condition or request text without sending it.
        /// </summary>
        private RequestSimplifier m_RequestSimplifier;

        //---------Constructors---------
        public ManageStock() { }

        /// <summary>
        /// Construct the class WITH database connection
        /// </summary>
        /// <param name="x_DataBase"></param>
        public ManageStock(ManageDataBase x_DataBase)
        {
            // The database must be stored first, because the RequestSimplifier below is created
            // from this field and SentDeliveryNote uses the two together.
            this.m_ConnectedDataBase = x_DataBase;
            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
        }

        /// <summary>
        /// Static function to get the location where a PN is stocked
        /// </summary>
        /// <param name="x_db"></param>
        /// <param name="x_id"></param>
        /// <returns></returns>
        public static string[] GetLocation(ManageDataBase x_db, string x_id)
        {
            // Always returns three entries in the order Cabinet/Shelf, Drawer, Box, taken from the
            // first matching row. With no match all three are empty strings rather than null, so
            // callers can index them without checks.
            string[] l_loc = new string[3];
            DataTable l_dt = x_db.SendRequest(MySQLRequestCreator.SelectInTable("Stock", new string[] { "Cabinet/Shelf", "Drawer", "Box" }, MySQLRequestCreator.CreateCondition("Stock", new string[] { "ID=" + x_id })), ManageDataBase.Access.Read);
            if (l_dt.Rows.Count > 0)
            {
                l_loc[0] = l_dt.Rows[0][0].ToString();
                l_loc[1] = l_dt.Rows[0][1].ToString();
                l_loc[2] = l_dt.Rows[0][2].ToString();
            }
            else
            {
                l_loc[0] = "";
                l_loc[1] = "";
                l_loc[2] = "";
            }
            return l_loc;
        }

        /// <summary>
        /// Static function 
        /// Get the stockID of a stock according to ID/Cabinet/Drawer/Box (same as the selection boxes in localisation form
        /// Gives me the Nb of stockID that match the condition, if more than 1 => error, 0 no match, 1 => gives stockID
        /// </summary>
        /// <param name="x_db"></param>
        /// <param name="x_id">set "" to not consider ID</param>
        /// <param name="x_cabinet">set "" to not consider Cabinet/Shelf</param>
        /// <param name="x_drawer">set "" to not consider Drawer</param>
        /// <param name="x_box">set "" to not consider Box</param>
        /// <returns></returns>
        public static int GetStockIDNb(ManageDataBase x_db, string x_id, string x_cabinet, string x_drawer, string x_box, out string l_pn)
        {
            // l_pn is assigned up front so the out parameter holds a value even on the early
            // return below.
            l_pn = "";
            // Each argument that is null or empty adds no restriction. For example, cabinet "C1"
            // and drawer "3" with empty ID and box give exactly two restrictions.
            List<String> l_strLstCondition = new List<string>();
            if (!String.IsNullOrEmpty(x_id)) l_strLstCondition.Add("ID=!" + x_id);
            if (!String.IsNullOrEmpty(x_cabinet)) l_strLstCondition.Add("Cabinet/Shelf=" + x_cabinet);
            if (!String.IsNullOrEmpty(x_drawer)) l_strLstCondition.Add("Drawer=" + x_drawer);
            if (!String.IsNullOrEmpty(x_box)) l_strLstCondition.Add("Box=" + x_box);

            // With no criteria at all the method returns 0 without querying, the same value as a
            // real miss.
            if (l_strLstCondition.Count == 0) return 0;

            DataTable l_dt = x_db.SendRequest(MySQLRequestCreator.SelectInTable("Stock", new string[] { "Part Number" }, MySQLRequestCreator.CreateCondition("Stock", l_strLstCondition.ToArray())), ManageDataBase.Access.Read);
            // l_pn comes from the first returned row only. When two rows match, the return value 2
            // tells the caller the match is not unique, while l_pn still holds one of the part
            // numbers.
            if (l_dt.Rows.Count > 0) l_pn = (string)l_dt.Rows[0][0];
            return l_dt.Rows.Count;
        }


        //---------Methods--------

        /// <summary>
        /// Function to return quantity of a part number specified in Stock table
        /// </summary>
        /// <param name="x_strStockID"></param>
        /// <returns></returns>
        public int GetStock(string x_strStockID)
        {

            // Looks up by the Stock table's ID, not by part number, and reads only the first row's
            // Stock column; a missing ID gives 0, the same as an empty slot. A call with a single
            // string argument binds to this overload, because C# prefers the candidate that needs
            // no default values; the part-number overload below needs at least one more argument.
            DataTable l_dt = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("Stock", new string[] { "Stock" }, MySQLRequestCreator.CreateCondition("Stock", "ID", x_strStockID)), ManageDataBase.Access.Read);
            return l_dt.Rows.Count > 0 ? Convert.ToInt32(l_dt.Rows[0][0]) : 0;
        }

        /// <summary>
        /// Function that checks if a specified ID is from the paternoster cabinet
        /// </summary>
        /// <param name="x_strStockID"></param>
        /// <returns></returns>
        public bool IsPTStock(string x_strStockID)
        {

            DataTable l_dt = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("Stock", new string[] { "Cabinet/Shelf" }, MySQLRequestCreator.CreateCondition("Stock", "ID", x_strStockID)), ManageDataBase.Access.Read);
            // True only when a row exists and its Cabinet/Shelf text equals "PT" exactly; an
            // unknown ID gives false.
            return l_dt.Rows.Count > 0 && l_dt.Rows[0][0].ToString() == "PT" ? true : false;
        }
        /// <summary>
        /// Function to return quantity of a part number specified in Stock table
        /// </summary>
        /// <param name="x_strPartNumber"></param>
        /// <param name="x_bRecord"></param>
        /// <param name="onOrder">Is PN currently in order ?</param>
        /// <returns></returns>
        public int GetStock(string x_strPartNumber, bool x_bRecord = false, bool onOrder = false, CheckState x_reserved = CheckState.Unchecked)
        {
            // Sums the Stock column over every row for the part number, since one part number can
            // sit in several Stock rows. Example: rows holding 5 and 3 return 8, or 2 when
            // x_bRecord asks for the row count instead.
            int l_nStockQty = 0;
            List<string> l_strLstCondition = new List<string>();
            l_strLstCondition.Add("Part Number=" + x_strPartNumber);
            // On Order is always restricted, so on-order and in-stock rows are never mixed.
            // Reserved is restricted only for Checked or Unchecked; Indeterminate counts both
            // reserved and unreserved rows.
            l_strLstCondition.Add("On Order=" + (onOrder ? "1" : "0"));
            if (x_reserved != CheckState.Indeterminate)
                l_strLstCondition.Add("Reserved=" + (x_reserved == CheckState.Checked ? "1" : "0"));
            DataTable l_dt = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("Stock", new string[] { "Stock" }, MySQLRequestCreator.CreateCondition("Stock", l_strLstCondition.ToArray())), ManageDataBase.Access.Read);

            // The sum is skipped when only the row count is wanted.
            if (!x_bRecord)
            {
                for (int i = 0; i < l_dt.Rows.Count; i++)
                {
                    l_nStockQty += Convert.ToInt32(l_dt.Rows[i]["Stock"]);
                }
            }

            return x_bRecord ? l_dt.Rows.Count : l_nStockQty;
        }



        /// <summary>
        /// Function to return the PN in preparation request
        /// </summary>
        /// <param name="x_strPartNumber"></param>
        /// <param name="x_bRecord"></param>
        /// <returns></returns>
        public int GetStockPrep(string x_strPartNumber, bool x_bRecord = false)
        {
            int l_nStockQty = 0;

            // Counts parts sitting in delivery notes not yet sent: the condition keeps BL rows
            // with Sent=0 and BOMorder rows with SuppliedMFR=0 for this PN, and the join pairs
            // each BOMorder line with its BL row through DN N°.
            string l_strCondition = GetConditionStockPrep(x_strPartNumber);
            DataTable l_dt = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] { new Table() { TableName = "BOMorder", Columns = new Column[] { new Column() { Field = "Delivered Qty" } } }, new Table() { TableName = "BL", Columns = new Column[] { new Column() { Field = "Sent" } } } }, new Association[] { new Association() { TableName1 = "BOMorder", TableName2 = "BL", Field1 = "DN N°", Field2 = "DN N°" } }, l_strCondition), ManageDataBase.Access.Read);

            if (!x_bRecord)
            {
                for (int i = 0; i < l_dt.Rows.Count; i++)
                {
                    // Adds each line's Delivered Qty; with x_bRecord the number of such lines is
                    // returned instead.
                    l_nStockQty += Convert.ToInt32(l_dt.Rows[i]["Delivered Qty"]);
                }
            }

            return x_bRecord ? l_dt.Rows.Count : l_nStockQty;
        }

        /// <summary>
        /// Extends the base condition from the parameterless overload with the BOMorder PN
        /// restriction, joined by AND.
        /// </summary>
        public string GetConditionStockPrep(string x_strPartNumber)
        {
            string l_strCondition = GetConditionStockPrep();
            l_strCondition += " AND " + MySQLRequestCreator.CreateCondition("BOMorder", "PN", x_strPartNumber);
            return l_strCondition;
        }
        /// <summary>
        /// Base condition shared by the preparation queries: the note is not sent and the line is
        /// not supplied by the manufacturer. It names both the BL and BOMorder tables, so it only
        /// fits a query that joins them.
        /// </summary>
        public string GetConditionStockPrep()
        {
            string l_strCondition = MySQLRequestCreator.CreateCondition("BL", "Sent", "0");
            l_strCondition += " AND " + MySQLRequestCreator.CreateCondition("BOMorder", "SuppliedMFR", "0");
            return l_strCondition;
        }

        public int GetStockPotRet(string x_strPartNumber, bool x_bRecord = false)
        {
            // Estimates parts that could come back from sent delivery notes. The query groups by
            // delivery note and PN, keeping lines not supplied by the manufacturer and not yet
            // returned, on notes already sent, and only groups whose delivered total reaches what
            // the boards need.
            int l_nStockQty = 0;
            int l_nBomAssQty = 0;

            // Only the delivery notes with at least one part more than the boards need are counted
            DataTable l_dt = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInMultitable(new Table[] { new Table() { TableName = "BOMorder", Columns = new Column[] { new Column() { Field = "(SUM)Delivered Qty(DEFAULT)0", Alias = "Delivered Qty" }, new Column() { Field = "Unitary Qty" } } }, new Table() { TableName = "BL", Columns = new Column[] { new Column() { Field = "MFG Order" } } }, new Table() { TableName = "MFGorder", Columns = new Column[] { new Column() { Field = "Boards Qty", Index = 8, Width = 60 } } } }, new Association[] { new Association() { TableName1 = "BOMorder", TableName2 = "BL", Field1 = "DN N°", Field2 = "DN N°" }, new Association() { TableName1 = "MFGorder", TableName2 = "BL", Field1 = "MFG Order", Field2 = "MFG Order" } }, new Condition[] { new Condition() { Table = "BOMorder", Restriction = "SuppliedMFR=0" }, new Condition() { Table = "BOMorder", Restriction = "Returned=0" }, new Condition() { Table = "BOMorder", Restriction = "PN=" + x_strPartNumber }, new Condition() { Table = "BL", Restriction = "Sent=1" } }, new TableField[] { new TableField() { TableName = "BOMorder", Field = "DN N°" }, new TableField() { TableName = "BOMorder", Field = "PN" } }, new Condition[] { new Condition() { Table = "", Restriction = "SUM(IFNULL(`BOMorder`.`Delivered Qty`,0))-`BOMorder`.`Unitary Qty`(multiply)`MFGorder`.`Boards Qty`=>0" } }), ManageDataBase.Access.Read);

            if (!x_bRecord)
            {
                for (int i = 0; i < l_dt.Rows.Count; i++)
                {
                    // Both totals are built over all rows and subtracted once after the loop, not
                    // per row. Example: one note with 12 delivered for 2 per board on 5 boards,
                    // and another with 4 delivered for 1 per board on 4 boards, give 16 - 14 = 2.
                    l_nStockQty += Convert.ToInt32(l_dt.Rows[i]["Delivered Qty"]);
                    l_nBomAssQty += Convert.ToInt32(l_dt.Rows[i]["Unitary Qty"]) * Convert.ToInt32(l_dt.Rows[i]["Boards Qty"]);
                }

                // The result is clamped to 0 when the need equals or exceeds the delivered total.
                l_nStockQty = l_nStockQty > l_nBomAssQty ? l_nStockQty - l_nBomAssQty : 0;
            }

            return x_bRecord ? l_dt.Rows.Count : l_nStockQty;
        }

        public string Conditioning(string x_strID)
        {
            // Returns the first row's Conditioning text for the ID. With no matching row, Rows[0]
            // throws, so callers must pass an existing ID.
            return m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("Conditioning", new string[] { "Conditioning" }, MySQLRequestCreator.CreateCondition("Conditioning", "ID", x_strID)), ManageDataBase.Access.Read).Rows[0][0].ToString();
        }

        public string CreateExtraCondition(List<Condition> x_cond, ExtraFilter x_extraFilter)
        {
            // Appends plain restrictions to the caller's list x_cond, which is modified in place,
            // and gathers in l_LstOR_condition the alternatives that must be OR-ed with them. The
            // return value is those alternatives, each prefixed with " OR ", or an empty string
            // when none were made.
            List<string> l_LstOR_condition = new List<string>();
            switch (x_extraFilter.m_onOrder)
            {
                case CheckState.Checked:
                    // Checked keeps only on-order rows, further narrowed to the given Remark when
                    // a criterion is set.
                    x_cond.Add(new Condition() { Table = "Stock", Restriction = "On Order=1" });
                    if (!String.IsNullOrEmpty(x_extraFilter.m_onOrderCriteria))
                        x_cond.Add(new Condition() { Table = "Stock", Restriction = "Remark=" + x_extraFilter.m_onOrderCriteria });
                    break;
                case CheckState.Unchecked:
                    x_cond.Add(new Condition() { Table = "Stock", Restriction = "On Order=0" });
                    break;
                case CheckState.Indeterminate:
                    // Indeterminate with a criterion means rows not on order, or on-order rows
                    // whose Remark matches. The first half joins x_cond and the second becomes a
                    // bracketed fragment: criterion "X" gives On Order=0 in x_cond and an On
                    // Order=1 AND Remark=X fragment in the list.
                    if (!String.IsNullOrEmpty(x_extraFilter.m_onOrderCriteria))
                    {
                        x_cond.Add(new Condition() { Table = "Stock", Restriction = "On Order=0" });
                        string l_strCondition = " (" + MySQLRequestCreator.CreateCondition("Stock", "On Order", "1");
                        l_strCondition += " AND " + MySQLRequestCreator.CreateCondition("Stock", "Remark", x_extraFilter.m_onOrderCriteria) + ") ";
                        l_LstOR_condition.Add(l_strCondition);
                    }
                    else x_cond.Add(new Condition() { Table = "Stock", Restriction = "On Order=0" });
                    break;
                default:
                    break;
            }

            // The reserved filter follows the same three cases, with its criterion matched against
            // Cabinet/Shelf instead of Remark.
            switch (x_extraFilter.m_reserved)
            {
                case CheckState.Checked:
                    x_cond.Add(new Condition() { Table = "Stock", Restriction = "Reserved=1" });
                    if (!String.IsNullOrEmpty(x_extraFilter.m_reservedCriteria))
                        x_cond.Add(new Condition() { Table = "Stock", Restriction = "Cabinet/Shelf=" + x_extraFilter.m_reservedCriteria });
                    break;
                case CheckState.Unchecked:
                    x_cond.Add(new Condition() { Table = "Stock", Restriction = "Reserved=0" });
                    break;
                case CheckState.Indeterminate:
                    if (!String.IsNullOrEmpty(x_extraFilter.m_reservedCriteria))
                    {
                        x_cond.Add(new Condition() { Table = "Stock", Restriction = "Reserved=0" });
                        string l_strCondition = " (" + MySQLRequestCreator.CreateCondition("Stock", "Reserved", "1");
                        l_strCondition += " AND " + MySQLRequestCreator.CreateCondition("Stock", "Cabinet/Shelf", x_extraFilter.m_reservedCriteria) + ") ";
                        l_LstOR_condition.Add(l_strCondition);
                    }
                    else x_cond.Add(new Condition() { Table = "Stock", Restriction = "Reserved=0" });
                    break;
                default:
                    break;
            }

            // Paternoster has no Indeterminate case, so an indeterminate state adds no
            // Cabinet/Shelf restriction at all.
            switch (x_extraFilter.m_paterNoster)
            {
                case CheckState.Checked:
                    x_cond.Add(new Condition() { Table = "Stock", Restriction = "Cabinet/Shelf=PT" });
                    break;
                case CheckState.Unchecked:
                    x_cond.Add(new Condition() { Table = "Stock", Restriction = "Cabinet/Shelf=!PT" });
                    break;
                default:
                    break;
            }

            //Add extra condition
            string l_strOtherCondition = "";
            // With both filters indeterminate and both criteria set, the result is " OR (on-order
            // part) OR (reserved part)".
            foreach (String l_strCondition in l_LstOR_condition)
            {
                l_strOtherCondition += " OR "+l_strCondition;
            }
            return l_strOtherCondition;
        }

        public DataTable SumStockPN(string[] x_strPartNumber, ExtraFilter x_extraFilter)
        {
            DataTable l_DT_result = new DataTable();

            string l_strPNCondition = "";

            // Joins the part numbers with "|" into a single Part Number restriction, e.g.
            // {"A","B","C"} gives "A|B|C"; an empty array gives an empty value.
            for (int i = 0; i < x_strPartNumber.Length; i++)
            {
                l_strPNCondition += x_strPartNumber[i];
                if (i != x_strPartNumber.Length - 1)
                {
                    l_strPNCondition += "|";
                }
            }

            List<Condition> l_lstCondition = new List<Condition>();

            l_lstCondition.Add(new Condition() { Table = "Stock", Restriction = "Part Number=" + l_strPNCondition });
            // CreateExtraCondition adds the filter restrictions to l_lstCondition, so the list
            // holds the PN restriction at index 0 followed by the filters.
            string l_strOtherCondition = CreateExtraCondition(l_lstCondition, x_extraFilter);
            // Sums Stock per Part Number. When OR fragments exist, only the PN restriction is
            // passed to the builder, because the filters must be grouped with the OR fragments
            // rather than listed on their own. That group is then inserted just before the first
            // "GROUP" in the request text, so the built request must contain it.
            string l_strRequest = MySQLRequestCreator.SelectInMultitable(new Table[] { new Table() { TableName = "Stock", Columns = new Column[] { new Column() { Field = "(SUM)Stock(DEFAULT)0", Alias = "Stock Qty" }, new Column() { Field = "Part Number" } } } }, null, (l_strOtherCondition == "" ? l_lstCondition : l_lstCondition.Take(1)).ToArray(), new TableField[] { new TableField() { TableName = "Stock", Field = "Part Number" } });

            // The OR part goes in brackets with the filter's AND conditions, after the part numbers
            if (l_strOtherCondition != "")
                l_strRequest = l_strRequest.Insert(l_strRequest.IndexOf("GROUP"), " AND ((" + MySQLRequestCreator.CreateCondition(l_lstCondition.Skip(1).ToArray(), true) + ")" + l_strOtherCondition + ") ");

            // With fragments, the request now reads PN AND ((filters) OR fragments), e.g. PN AND
            // ((On Order=0 AND Reserved=0) OR (On Order=1 AND Remark=X)); a row matching an OR
            // fragment is then not bound by the other filters.
            l_DT_result = m_ConnectedDataBase.SendRequest(l_strRequest, ManageDataBase.Access.Read);

            return l_DT_result;
        }

        /// <summary>
        /// Only builds and returns the SQL text; nothing is sent here. It sums BOMorder Delivered
        /// Qty per PN over every line, whatever its Sent or SuppliedMFR state, uses the same "|"
        /// joined value as SumStockPN, and aliases PN as Part Number, the column SumStockPN groups
        /// by.
        /// </summary>
        public string SumSentInPrepRqst(string[] x_strPartNumber)
        {
            string l_strResult = "";
            string l_strPNCondition = "";

            for (int i = 0; i < x_strPartNumber.Length; i++)
            {
                l_strPNCondition += x_strPartNumber[i];
                if (i != x_strPartNumber.Length - 1)
                {
                    l_strPNCondition += "|";
                }
            }
            l_strResult = MySQLRequestCreator.SelectInMultitable(new Table[] { new Table() { TableName = "BOMorder", Columns = new Column[] { new Column() { Field = "(SUM)Delivered Qty(DEFAULT)0", Alias = "In prep/Sent Qty" }, new Column() { Field = "PN", Alias = "Part Number" } } } }, null, new Condition[] { new Condition() { Table = "BOMorder", Restriction = "PN=" + l_strPNCondition } }, new TableField[] { new TableField() { TableName = "BOMorder", Field = "PN" } });

            return l_strResult;
        }

        /// <summary>
        /// Export a data table into an excel file chosen by the user
        /// </summary>
        public static bool ExportTable(DataTable x_DataTable, ExportExcel x_Params, string x_strPath, bool x_bCreateDirectory, string x_strFileName, bool x_bExportToPDF)
        {
            // Returns true only after the workbook is written and closed; every cancel or failure
            // path returns false.
            bool l_bResult = false;
            SaveFileDialog l_saveDialog = new SaveFileDialog();
            ManageExcel l_excel = new ManageExcel();
            FileStream l_file = null;

            // The directory is created only when asked for. If creation fails, OK on the prompt
            // clears the path so the dialog opens at its default location, and Cancel aborts.
            if (!Directory.Exists(x_strPath) && x_bCreateDirectory)
            {
                try
                {
                    Directory.CreateDirectory(x_strPath);
                }
                catch
                {
                    if (MessageBox.Show("Impossible to create the directory, the PCBA might be protected/archived...\nDo you want to continue and export into a another directory ?", "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
                        return false;
                    x_strPath = "";
                }
            }

            l_saveDialog.InitialDirectory = x_strPath;
            l_saveDialog.FileName = x_strFileName;
            l_saveDialog.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm|All files|*.*";
            if (l_saveDialog.ShowDialog() == DialogResult.OK)
            {
                x_strPath = l_saveDialog.FileName;
                try
                {
                    // Creating and closing an empty file tests write access before any export;
                    // File.Create truncates an existing file of that name.
                    l_file = File.Create(x_strPath);
                    l_file.Close();
                }
                catch
                {
                    if (MessageBox.Show("Impossible to create the file here, the PCBA might be protected/archived...\nDo you want to continue and export into a another directory ?", "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
                        return false;
                    // After a failure the user gets a second dialog without an initial directory;
                    // cancelling it aborts.
                    l_saveDialog.InitialDirectory = "";
                    if (l_saveDialog.ShowDialog() == DialogResult.OK)
                        x_strPath = l_saveDialog.FileName;
                    else
                        return false;
                }

                try
                {
                    // The file is created again because the chosen path may have changed in the
                    // retry above, and ManageExcel then opens this empty file.
                    l_file = File.Create(x_strPath);
                    l_file.Close();
                    try
                    {
                        l_excel.Open(x_strPath);
                        // Headers come from the table's own column names, while titles, styles and
                        // PDF headers and footers all come from x_Params.
                        l_excel.WriteDataTable(new DataTable[] { x_DataTable }, x_strPath, x_Params.WidthColumn, x_Params.TitleText, x_Params.StyleTitle, ManageDataTable.GetColumnName(x_DataTable), x_Params.StyleHeader, x_Params.StyleHeaderTable, x_bExportToPDF, x_Params.RightHeaderPDF, x_Params.LeftHeaderPDF, x_Params.RightFooterPDF, x_Params.LeftFooterPDF, null);
                        l_excel.Close();
                        l_bResult = true;
                    }
                    catch
                    {
                        MessageBox.Show("Can't write in the excel file.\nCheck if it's not already open", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // ManageExcel is closed on a write failure too, and l_bResult stays false.
                        l_excel.Close();
                    }
                }
                catch
                {
                    if (l_file != null) l_file.Close();
                    MessageBox.Show("Can't create the excel file\nCheck if it's not already open or if the PCBA is protected/archived", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            return l_bResult;
        }

        /// <summary>
        /// Export the delivery note into an excel file and set it as sent
        /// </summary>
        public bool SentDeliveryNote(string x_DN, ExportExcel x_Params, Condition[] x_BOMCondition)
        {
            // The checks run in a fixed order and each one stops the export with a message:
            // prepared PNs exist, none has delivered quantity 0, the PCBA folder is not protected,
            // and every mounted PN is Verified or Approved. The Sent flag is written last, so any
            // earlier return leaves the note unsent.
            bool l_bSent = false;
            int l_nZeroQty = m_RequestSimplifier.CheckDeliveredQty(x_DN);
            string l_strPath = "";
            SaveFileDialog l_saveDialog = new SaveFileDialog();
            ManageExcel l_excel = new ManageExcel();
            FileStream l_file = null;
            DataTable l_dtBOM = null;
            // All later parameter changes are made on this clone of x_Params.
            ExportExcel l_params = (ExportExcel)x_Params.Clone();
            string l_strRequest = "";

            if (m_RequestSimplifier.CountPNInPrep(x_DN) == 0)
            {
                MessageBox.Show("The DN n°" + x_DN + " has no associated PNs prepared, impossible to sent", "Error Send Delivery Note", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // l_nZeroQty was read at the start, before the prepared-PN check; any count above zero
            // blocks sending.
            if (l_nZeroQty > 0)
            {
                MessageBox.Show(String.Format("{0} prepared PN(s) have a delivered Qty = 0\nPlease delete {1} before !", l_nZeroQty, l_nZeroQty > 1 ? "them" : "it"), "Error Send Delivery Note", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // When this path does not exist, the protection check, the workflow check and the
            // Delivery_Notes folder are all skipped, and the dialog opens at that path.
            l_strPath = m_RequestSimplifier.GetPCBPathDN(x_DN);
            if (Directory.Exists(l_strPath))
            {
                string l_strPCBA = m_RequestSimplifier.GetMFGDataFromDN(x_DN, "PCBA");
                // The Protected value is compared as text with true.ToString(), which is "True".
                if (m_RequestSimplifier.DataPCBA(l_strPCBA, "Protected") == true.ToString())
                {
                    MessageBox.Show("The folder is protected, you must unprotect or unarchive before to sent the DN", "Error Send Delivery Note", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                string l_strWorkflowRequest = ManageBOM.GetPNforBomExportRequest(x_BOMCondition, l_strPCBA);
                // The BOM export request is nested as a subquery so its rows can be filtered on
                // WorkflowStatus and Part Number. Any row neither Verified nor Approved, other
                // than the 'Not Mounted' entries, blocks the export.
                l_strWorkflowRequest = "SELECT * FROM (" + l_strWorkflowRequest + ") AS INNER_TBL WHERE ";
                l_strWorkflowRequest += String.Format("WorkflowStatus <> {0} AND WorkflowStatus <> {1} AND `Part Number` NOT LIKE 'Not Mounted'", (int)ManageWorkflow.WorkflowStatus.Verified, (int)ManageWorkflow.WorkflowStatus.Approved);
                DataTable l_dtWorkflow = m_ConnectedDataBase.SendRequest(l_strWorkflowRequest, ManageDataBase.Access.Read);
                if (l_dtWorkflow.Rows.Count > 0)
                {
                    List<string> l_lstPN = new List<string>();
                    // The message counts rows as RefDes and distinct part numbers separately:
                    // three rows over PNs A, A and B report 3 RefDes and 2 PNs.
                    foreach (DataRow l_row in l_dtWorkflow.Rows)
                    {
                        string l_strPN = l_row.Field<string>("Part Number");
                        if (!l_lstPN.Contains(l_strPN)) l_lstPN.Add(l_strPN);
                    }
                    Tools.CustomMessage.MessageDetails.Show("Error PN Workflow", String.Format("There {0} {1} RefDes / {2} PN(s) NOT {3} or NOT {4} !\nImpossible to export DN !", l_dtWorkflow.Rows.Count > 1 ? "are" : "is", l_dtWorkflow.Rows.Count, l_lstPN.Count, ManageWorkflow.WorkflowStatus.Approved, ManageWorkflow.WorkflowStatus.Verified), l_lstPN.ToArray(), MessageBoxIcon.Hand, false, MessageBoxButtons.OK);
                    return false;
                }

                // Notes go in a Delivery_Notes subfolder; TrimEnd avoids a doubled backslash when
                // the stored path already ends with one.
                l_strPath = l_strPath.TrimEnd('\\') + "\\Delivery_Notes";
                if (!Directory.Exists(l_strPath))
                {
                    try
                    {
                        Directory.CreateDirectory(l_strPath);
                    }
                    catch
                    {
                        MessageBox.Show("Impossible to create the directory, the PCBA might be protected/archived", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
            }

            l_saveDialog.InitialDirectory = l_strPath;
            // The default name joins the PCBA, the manufacturing order and the note: PCBA A1,
            // order 7 and note 42 give A1_ODR7_DN42.
            l_saveDialog.FileName = m_RequestSimplifier.GetMFGDataFromDN(x_DN, "PCBA") + "_ODR" + m_RequestSimplifier.GetMFGOrderOfDN(x_DN) + "_DN" + x_DN;
            l_saveDialog.Filter = "Excel Files|*.xls;*.xlsx;*.xlsm|All files|*.*";
            if (l_saveDialog.ShowDialog() == DialogResult.OK)
            {
                l_strPath = l_saveDialog.FileName;
                try
                {
                    l_file = File.Create(l_strPath);
                    l_file.Close();
                    try
                    {
                        // Note-specific text is substituted in the parameters before the request
                        // is built from l_params.BOMTable.
                        l_params = Utils.ChangeCharAllParamExportDeliveryNote(l_params, x_DN, m_ConnectedDataBase);
                        // The DN is escaped with MySqlHelper.EscapeString before it replaces the
                        // $CurrentDNN° placeholder in the generated SQL.
                        l_strRequest = MySQLRequestCreator.SelectInMultitable(l_params.BOMTable).Replace("$CurrentDNN°", MySql.Data.MySqlClient.MySqlHelper.EscapeString(x_DN));
                        // The last character of the generated request is dropped before it is
                        // wrapped in brackets as a subquery.
                        l_strRequest = l_strRequest.Remove(l_strRequest.Length - 1);
                        // The user variable starts at 0 and is incremented per row, adding an Item
                        // column numbered 1, 2, 3 and so on ahead of the BOM columns.
                        l_strRequest = "SET @`item_num`=0; SELECT @`item_num` := @`item_num` + 1 AS Item, A.* FROM (" + l_strRequest + ") A;";
                        l_dtBOM = m_ConnectedDataBase.SendRequest(l_strRequest, ManageDataBase.Access.Read);

                        // Moves the first column of each ordered table to positions 1, 2 and so on
                        // after Item, found by its alias when set, otherwise by its field. The
                        // headers collect these names, and slots past the table count stay null.
                        // With three tables, columns 1 to 3 become the first columns of those
                        // tables in order.
                        Table[] l_orderedTables = ManageDataTable.OrdereringTable(ManageDataTable.InitDictionnary(l_params.BOMTable.Tables));
                        string[] l_strHeaders = new string[l_dtBOM.Columns.Count];
                        l_strHeaders[0] = l_dtBOM.Columns[0].ColumnName;
                        for (int i = 1; i < l_orderedTables.Length + 1; i++)
                        {
                            Column l_column = l_orderedTables[i - 1].Columns[0];
                            l_dtBOM.Columns[l_column.Alias == null ? l_column.Field : l_column.Alias].SetOrdinal(i);
                            l_strHeaders[i] = l_dtBOM.Columns[i].ColumnName;
                        }

                        l_excel.Open(l_strPath);
                        // The delivery note is always also exported as PDF, while ExportTable
                        // leaves that choice to its caller.
                        l_excel.WriteDataTable(new DataTable[] { l_dtBOM }, l_strPath, l_params.WidthColumn, l_params.TitleText, l_params.StyleTitle, l_strHeaders, l_params.StyleHeader, l_params.StyleHeaderTable, true, l_params.RightHeaderPDF, l_params.LeftHeaderPDF, l_params.RightFooterPDF, l_params.LeftFooterPDF, null);
                        l_excel.Close();
                    }
                    catch
                    {
                        MessageBox.Show("Can't write in the excel file\nCheck if it's not already open", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        l_excel.Close();
                        return false;
                    }
                }
                catch
                {
                    if (l_file != null) l_file.Close();
                    MessageBox.Show("Can't create the excel file\nCheck if it's not already open", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // Only reached after a successful write: the BL row for the note gets Sent=1 and
                // Global.CurrentSQLDate as its emission date, sent with write access. Cancelling
                // the save dialog skips this and returns false.
                m_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("BL", new string[] { "Sent=1", "Emission Date=" + Global.CurrentSQLDate }, MySQLRequestCreator.CreateCondition("BL", "DN N°", x_DN)), ManageDataBase.Access.Write);
                l_bSent = true;
            }
            return l_bSent;
        }

        /// <summary>
        /// Filter options read by CreateExtraCondition. Checked keeps only flagged rows, Unchecked
        /// only unflagged ones, and Indeterminate unflagged rows plus flagged rows meeting the
        /// criterion; the reserved and on-order criteria are matched against Cabinet/Shelf and
        /// Remark, and an indeterminate paternoster state applies no restriction.
        /// </summary>
        public struct ExtraFilter
        {
            public CheckState m_reserved;
            public string m_reservedCriteria;
            public CheckState m_onOrder;
            public string m_onOrderCriteria;
            public CheckState m_paterNoster;
        }
    }
}
