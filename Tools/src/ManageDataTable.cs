/*
 * Static helpers that reshape System.Data tables. CondenseList groups rows that share the same
 * values in a set of comparison columns, joins the grouped column's values into one comma list and
 * can add a count column; Column Width then drops or records columns and Column Index sets their
 * final order. DashCondensed can run afterwards and turn those comma lists into ranges. Most
 * helpers work on a Copy or Clone of their input; DashCondensed, AddColumnIndex and AddEmptyColumn
 * change the table they are given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Tools
{
    public class ManageDataTable
    {
        #region CondenseList

        /// <summary>
        /// Function to condense a list
        /// </summary>
        /// <param name="x_dataTableToCondense">DataTable with all rows</param>
        /// <param name="x_Params">Column to condense, columns to compare for the condense and the column counting how many have been condensed</param>
        /// <returns>Return the data condensed and the width of the columns</returns>
        public static Tuple<DataTable, Dictionary<string, int>> CondenseList(
            DataTable x_dataTableToCondense, CondensedList x_Params)
        {
            // Unpacks the CondensedList settings into the main overload; a null CoutingColumn
            // means no count column is added.
            return CondenseList(x_dataTableToCondense, x_Params.ColumnToCondense, x_Params.ColumnConsistence,
                x_Params.CoutingColumn);
        }

        /// <summary>
        /// Each pass takes the first remaining row of a private copy, builds a Select filter
        /// matching it on every comparison column, writes one result row and removes the matched
        /// rows, until the copy is empty. Example: comparison column Code, condensed column Id,
        /// rows (A,1),(A,2),(B,3) give "A" with Id "1, 2" (after Utils.SortData) and count 2, then
        /// "B" with "3" and count 1.
        /// </summary>
        public static Tuple<DataTable, Dictionary<string, int>> CondenseList(
            DataTable x_dataTableToCondense,
            Column x_ColumnToCondense,
            Column[] x_ColumnConsistence,
            Column x_ColumnCountCondensed = null)
        {
            DataTable dtRes = new DataTable();
            // Rows are removed as they are grouped, so the work is done on a copy and the caller's
            // table keeps its rows.
            DataTable dTOfCopy = x_dataTableToCondense.Copy();
            int iCount = 0;
            int iCountBeginData = dTOfCopy.Rows.Count;
            string strToReplace = "";
            string strRequest = "";
            string[] strNbrColumns;
            DataRow[] drFiltered;
            Dictionary<string, int> dicWidthColumns = new Dictionary<string, int>();
            string[] strColOrder;
            int[] tabIndex;
            string[] strHolder;

            // With no comparison columns given, every column except the condensed one is compared,
            // matched by ColumnName against Alias.
            if (x_ColumnConsistence == null)
            {
                x_ColumnConsistence = new Column[dTOfCopy.Columns.Count - (x_ColumnToCondense == null ? 0 : 1)];
                for (int i = 0; i < dTOfCopy.Columns.Count; i++)
                {
                    if (x_ColumnToCondense != null)
                    {
                        if (dTOfCopy.Columns[i].ColumnName != x_ColumnToCondense.Alias)
                        {
                            x_ColumnConsistence[iCount] = new Column();
                            x_ColumnConsistence[iCount].Alias = dTOfCopy.Columns[i].ColumnName;
                            iCount++;
                        }
                    }
                    else
                    {
                        x_ColumnConsistence[i] = new Column();
                        x_ColumnConsistence[i].Alias = dTOfCopy.Columns[i].ColumnName;
                    }
                }
            }

            // Slot 0 is kept for the condensed column; when there is none it stays null, and the
            // later loops start at 1 so they skip it.
            strColOrder = new string[x_ColumnConsistence.Length + 1];
            if (x_ColumnToCondense != null)
            {
                strColOrder[0] = x_ColumnToCondense.Alias;
                dtRes.Columns.Add(strColOrder[0]);
            }

            for (int i = 0; i < x_ColumnConsistence.Length; i++)
            {
                strColOrder[i + 1] = x_ColumnConsistence[i].Alias;
                dtRes.Columns.Add(strColOrder[i + 1]);
            }

            if (x_ColumnCountCondensed != null)
            {
                // The count column is typed Int32, so it holds numbers rather than text.
                dtRes.Columns.Add(x_ColumnCountCondensed.Alias, Type.GetType("System.Int32"));
            }

            iCount = 0;
            // Each pass relies on the filter matching at least the current first row, so the row
            // count drops on every iteration.
            while (dTOfCopy.Rows.Count > 0)
            {
                strRequest = "";
                for (int i = 1; i < strColOrder.Length; i++)
                {
                    // An empty value (DBNull or "") matches both empty text and NULL, e.g.
                    // "(`Name` = '' OR `Name` IS NULL)".
                    if (dTOfCopy.Rows[0][strColOrder[i]].ToString() == "")
                    {
                        strRequest +=
                            $"(`{strColOrder[i]}` = '{dTOfCopy.Rows[0][strColOrder[i]]}' OR `{strColOrder[i]}` IS NULL)";
                    }
                    else
                    {
                        // Backticks quote the column name, and single quotes are doubled so a
                        // value such as it's becomes 'it''s' in the expression.
                        strRequest += $"`{strColOrder[i]}` = '{dTOfCopy.Rows[0][strColOrder[i]].ToString().Replace("'", "''")}'";
                    }

                    // Joins clauses with AND, leaving none after the last one.
                    if (i == strColOrder.Length - 1) continue;
                    strRequest += " AND ";
                }

                drFiltered = dTOfCopy.Select(strRequest);
                strNbrColumns = new string[drFiltered.Length];

                // Grouping with a joined list happens only when a condensed column exists;
                // otherwise the else branch gives one row per distinct combination.
                if (drFiltered.Length > 0 && strColOrder[0] != null)
                {
                    // One result row is added per pass, so iCount is always the index of that new
                    // row.
                    dtRes.Rows.Add();
                    for (int i = 1; i < strColOrder.Length; i++)
                    {
                        // Values are read from Rows[0] before the matched rows are removed;
                        // Rows[0] is one of them, so removing first would read the wrong row.
                        dtRes.Rows[iCount][strColOrder[i]] = dTOfCopy.Rows[0][strColOrder[i]];
                    }

                    if (x_ColumnCountCondensed != null)
                    {
                        dtRes.Rows[iCount][x_ColumnCountCondensed.Alias] = drFiltered.Length;
                    }

                    for (int j = 0; j < drFiltered.Length; j++)
                    {
                        // Each slot starts as null, and appending to null yields just the value's
                        // text.
                        strNbrColumns[j] += drFiltered[j][strColOrder[0]];
                        dTOfCopy.Rows.Remove(drFiltered[j]);
                    }

                    strNbrColumns = Utils.SortData(strNbrColumns);
                    strToReplace = "";
                    // Joins with ", ", the separator DashCondensed later splits on.
                    for (int k = 0; k < strNbrColumns.Length; k++)
                    {
                        strToReplace += strNbrColumns[k];
                        if (k != strNbrColumns.Length - 1)
                        {
                            strToReplace += ", ";
                        }
                    }

                    dtRes.Rows[iCount][strColOrder[0]] = strToReplace;
                }
                else
                {
                    // Without a condensed column only the comparison values and the count are
                    // kept.
                    dtRes.Rows.Add();

                    if (x_ColumnCountCondensed != null)
                    {
                        dtRes.Rows[iCount][x_ColumnCountCondensed.Alias] = drFiltered.Length;
                    }

                    for (int i = 1; i < strColOrder.Length; i++)
                    {
                        dtRes.Rows[iCount][strColOrder[i]] = dTOfCopy.Rows[0][strColOrder[i]];
                    }

                    for (int i = 0; i < drFiltered.Length; i++)
                    {
                        dTOfCopy.Rows.Remove(drFiltered[i]);
                    }
                }

                iCount++;
            }

            iCount = 0;
            // Slots hold the comparison columns first, then the count column, then the condensed
            // column last; e.g. 3 comparison columns with both extras give length 5, count at 3
            // and condensed at 4.
            tabIndex = new int[x_ColumnConsistence.Length + (x_ColumnCountCondensed == null ? 0 : 1) +
                               (x_ColumnToCondense == null ? 0 : 1)];
            strHolder = new string[tabIndex.Length];
            for (int i = 0; i < x_ColumnConsistence.Length; i++)
            {
                // A negative Width removes the column from the result, a nonzero Width is recorded
                // for the caller and zero does neither; recording the same alias twice makes Add
                // throw.
                if (x_ColumnConsistence[i].Width < 0)
                {
                    dtRes.Columns.Remove(x_ColumnConsistence[i].Alias);
                }
                else if (x_ColumnConsistence[i].Width != 0)
                {
                    dicWidthColumns.Add(x_ColumnConsistence[i].Alias, x_ColumnConsistence[i].Width);
                }

                tabIndex[i] = x_ColumnConsistence[i].Index;
                strHolder[i] = x_ColumnConsistence[i].Alias;
            }

            if (x_ColumnToCondense != null)
            {
                if (x_ColumnToCondense.Width < 0)
                {
                    dtRes.Columns.Remove(x_ColumnToCondense.Alias);
                }
                else if (x_ColumnToCondense.Width != 0)
                {
                    dicWidthColumns.Add(x_ColumnToCondense.Alias, x_ColumnToCondense.Width);
                }

                tabIndex[tabIndex.Length - 1] = x_ColumnToCondense.Index;
                strHolder[strHolder.Length - 1] = x_ColumnToCondense.Alias;
            }

            if (x_ColumnCountCondensed != null)
            {
                tabIndex[tabIndex.Length - (x_ColumnToCondense == null ? 1 : 2)] = x_ColumnCountCondensed.Index;
                strHolder[strHolder.Length - (x_ColumnToCondense == null ? 1 : 2)] = x_ColumnCountCondensed.Alias;
                // For the count column a negative Width is not removed but recorded as it stands.
                if (x_ColumnCountCondensed.Width != 0)
                {
                    dicWidthColumns.Add(x_ColumnCountCondensed.Alias, x_ColumnCountCondensed.Width);
                }
            }

            // Sorts the aliases by their Index values, e.g. Index 2, 0, 1 for A, B, C gives B, C,
            // A.
            Array.Sort<int, string>(tabIndex, strHolder);

            iCount = 0;
            // Columns removed for negative Width are skipped, so the remaining ones get
            // consecutive ordinals starting at 0.
            for (int i = 0; i < strHolder.Length; i++)
            {
                if (dtRes.Columns.Contains(strHolder[i]))
                {
                    dtRes.Columns[strHolder[i]].SetOrdinal(iCount);
                    iCount++;
                }
            }

            return Tuple.Create(dtRes, dicWidthColumns);
        }
        #endregion CondenseList

        #region DashCondensed

        /// <summary>
        /// Only the table is dashed; the width dictionary is passed through unchanged.
        /// </summary>
        public static Tuple<DataTable, Dictionary<string, int>> DashCondensed(
            Tuple<DataTable, Dictionary<string, int>> x_DataToCondense,
            string x_strColumnToDashCondensed)
        {
            return Tuple.Create(DashCondensed(x_DataToCondense.Item1, x_strColumnToDashCondensed),
                x_DataToCondense.Item2);
        }

        /// <summary>
        /// Function to condense consecutive values of a column into dashed ranges
        /// </summary>
        public static DataTable DashCondensed(DataTable x_DataToCondense, string x_strColumnToDashCondensed)
        {
            // No copy is made: the caller's table is rewritten and also returned.
            DataTable dtRes = x_DataToCondense;
            string[] strNumbers;
            string strBuffer = "";
            string[] strTempSortArray;
            for (int i = 0; i < dtRes.Rows.Count; i++)
            {
                // Splits the ", " list built by CondenseList and trims the spaces left after the
                // split.
                strNumbers = dtRes.Rows[i][x_strColumnToDashCondensed].ToString().Split(',');
                strBuffer = "";
                strTempSortArray = new string[strNumbers.Length];

                for (int j = 0; j < strNumbers.Length; j++)
                {
                    strNumbers[j] = strNumbers[j].Trim(' ');
                }

                strTempSortArray = Utils.SortData(strNumbers);
                for (int k = 0; k < strTempSortArray.Length; k++)
                {
                    // If GuessNextValue gives "2" for "1", the sorted values 1,2,3,5 trace as:
                    // "1-2, "; 2 is found and replaced by 3, giving "1-3, "; 3 has no successor
                    // and is already present; 5 is appended, giving "1-3, 5".
                    if (strTempSortArray.Contains(Utils.GuessNextValue(strTempSortArray[k])))
                    {
                        // The test is a text search over the whole buffer, not a match on whole
                        // items.
                        if (strBuffer.Contains(strTempSortArray[k]))
                        {
                            strBuffer = strBuffer.Replace(strTempSortArray[k],
                                Utils.GuessNextValue(strTempSortArray[k]));
                        }
                        else
                        {
                            strBuffer += $"{strTempSortArray[k]}-{Utils.GuessNextValue(strTempSortArray[k])}, ";
                        }
                    }
                    else if (!strBuffer.Contains(strTempSortArray[k]))
                    {
                        strBuffer += strTempSortArray[k] + ", ";
                    }
                }

                // Drops the trailing ", " left by the last item.
                dtRes.Rows[i][x_strColumnToDashCondensed] = strBuffer.TrimEnd(' ', ',');
            }

            return dtRes;
        }
        #endregion DashCondensed

        #region Ordering and sorting

        /// <summary>
        /// A SortedDictionary yields its values in ascending key order, so the array follows the
        /// Index keys.
        /// </summary>
        public static Table[] OrdereringTable(SortedDictionary<int, Table> x_DataToOrder)
        {
            var listRetourn = new List<Table>();

            listRetourn.AddRange(x_DataToOrder.Values);
            return listRetourn.ToArray();
        }
        #endregion

        #region Get
        /// <summary>
        /// Each entry from InitDictionnary holds one column, so Columns[0] is the only column to
        /// read.
        /// </summary>
        public static string[] GetColumnName(Table[] x_Tables)
        {

            string[] strRes;

            var tables = OrdereringTable(InitDictionnary(x_Tables));

            strRes = new string[tables.Length];

            for (int i = 0; i < tables.Length; i++)
            {
                // Alias is used when set, otherwise Field; any leading '$' is stripped in both
                // cases.
                strRes[i] = (tables[i].Columns[0].Alias ?? tables[i].Columns[0].Field.TrimStart('$')).TrimStart('$');
            }
            return strRes;
        }

        public static string[] GetColumnName(DataTable x_DataTable)
        {

            string[] strRes = new string[x_DataTable.Columns.Count];

            for (int i = 0; i < strRes.Length; i++)
            {
                strRes[i] = x_DataTable.Columns[i].ColumnName;
            }

            return strRes;
        }
        #endregion Get
        #region Init
        /// <summary>
        /// Flattens the tables into one single-column Table per column, keyed by Index. Tables with
        /// null Columns and columns with negative Index are skipped, and two columns sharing an
        /// Index make Add throw ArgumentException.
        /// </summary>
        public static SortedDictionary<int, Table> InitDictionnary(Table[] x_Table)
        {
            SortedDictionary<int, Table> dicRes = new SortedDictionary<int, Table>();



            for (int i = 0; i < x_Table.Length; i++)
            {
                if (x_Table[i].Columns != null)
                {
                    for (int j = 0; j < x_Table[i].Columns.Length; j++)
                    {
                        if (x_Table[i].Columns[j].Index > -1)
                            dicRes.Add(x_Table[i].Columns[j].Index,

                                new Table
                                {
                                    TableName = x_Table[i].TableName,
                                    Columns = new Column[] { x_Table[i].Columns[j] }
                                });
                    }
                }
            }

            return dicRes;
        }
        #endregion Init

        #region Safe access
        /// <summary>
        /// Runs the action only when the column exists.
        /// </summary>
        public static void SafeActionColumn(DataTable x_DataTable, string x_strColumn, Action x_Action)
        {
            if (x_DataTable.Columns.Contains(x_strColumn))
            {
                x_Action.Invoke();
            }
        }

        /// <summary>
        /// Runs the action and swallows ArgumentException only, such as the one DataRow raises for
        /// an unknown column name; other exceptions still propagate.
        /// </summary>
        public static void SafeActionColumn(Action x_Action)
        {
            try
            {
                x_Action.Invoke();
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>
        /// Runs the action only when every listed column exists; an empty list counts as all
        /// present.
        /// </summary>
        public static void SafeActionColumn(DataTable x_DataTable, string[] x_strColumns, Action x_Action)
        {
            bool allCollumnExist = true;
            for (int i = 0; i < x_strColumns.Length; i++)
            {
                allCollumnExist &= x_DataTable.Columns.Contains(x_strColumns[i]);
            }

            if (allCollumnExist)
            {
                x_Action.Invoke();
            }
        }
        #endregion Safe access

        #region DataRow
        /// <summary>
        /// One string per row; DBNull becomes "" through ToString.
        /// </summary>
        public static string[] DataColumn(DataTable x_DataTable, string x_strColumnName)
        {
            string[] strRes = new string[x_DataTable.Rows.Count];

            for (int i = 0; i < strRes.Length; i++)
            {
                strRes[i] = x_DataTable.Rows[i][x_strColumnName].ToString();
            }

            return strRes;
        }
        #endregion DataRow
        #region Merge
        /// <summary>
        /// When no column name of the second table exists in the first, its columns are appended
        /// and row i is filled from its row i; first-table rows beyond its row count are left as
        /// they are and its extra rows are dropped. When any name is shared, its rows are appended
        /// with ImportRow instead.
        /// </summary>
        public static DataTable MergeDataTable(DataTable x_DataTable1, DataTable x_DataTable2, object x_DefaultValue)
        {
            DataTable dtRes = new DataTable();

            dtRes = x_DataTable1.Copy();
            string[] strAdditionalColumns = new string[x_DataTable2.Columns.Count];
            List<string> strColumnNotMatching = new List<string>();
            bool addRow = true;

            for (int i = 0; i < strAdditionalColumns.Length; i++)
            {
                strAdditionalColumns[i] = x_DataTable2.Columns[i].ColumnName;

                if (dtRes.Columns.Contains(strAdditionalColumns[i]))
                {
                    // A single shared column name switches the whole merge to appending rows.
                    addRow = false;
                }
                else
                {
                    dtRes.Columns.Add(strAdditionalColumns[i], x_DataTable2.Columns[i].DataType);
                    dtRes.Columns[strAdditionalColumns[i]].DefaultValue = x_DefaultValue;
                }
            }

            if (addRow)
            {
                for (int i = 0; i < dtRes.Rows.Count; i++)
                {
                    if (i < x_DataTable2.Rows.Count)
                    {
                        for (int j = 0; j < strAdditionalColumns.Length; j++)
                        {
                            dtRes.Rows[i][strAdditionalColumns[j]] = x_DataTable2.Rows[i][strAdditionalColumns[j]];
                        }
                    }
                }
            }
            else
            {
                for (int j = 0; j < x_DataTable2.Rows.Count; j++)
                {
                    dtRes.ImportRow(x_DataTable2.Rows[j]);
                }
            }



            return dtRes;
        }
        #endregion Merge

        #region DBNull or empty to 0
        /// <summary>
        /// Convert DT DBNull or empty to 0
        /// </summary>
        public static DataTable SetDefaultValue(DataTable x_DataTable)
        {
            DataTable dtRes = x_DataTable.Copy();

            for (int row = 0; row < dtRes.Rows.Count; row++)
            {
                for (int col = 0; col < dtRes.Columns.Count; col++)
                {
                    if (dtRes.Rows[row][col] == DBNull.Value && (dtRes.Columns[col].DataType == 0.GetType() ||
                                                                 dtRes.Columns[col].DataType == ((short)0).GetType() ||
                                                                 dtRes.Columns[col].DataType == 0L.GetType() ||
                                                                 dtRes.Columns[col].DataType == (0.0f).GetType() ||
                                                                 dtRes.Columns[col].DataType == 0.0.GetType() ||
                                                                 dtRes.Columns[col].DataType == 0L.GetType() ||
                                                                 dtRes.Columns[col].DataType == 0.0M.GetType() ||
                                                                 dtRes.Columns[col].DataType == false.GetType() ||
                                                                 dtRes.Columns[col].DataType == false.GetType()))
                    {
                        dtRes.Rows[row][col] = 0;
                    }
                }
            }

            return dtRes;
        }

        #endregion DBNull or empty to 0

        #region Int everywere
        /// <summary>
        /// Every int, short, float, double, long or decimal column is replaced by an Int64 column
        /// of the same name, which moves it to the end of the column order.
        /// </summary>
        public static DataTable ConvertToInt64(DataTable x_DataTable)
        {
            DataTable dtRes = x_DataTable.Copy();
            List<string> strTemp = new List<string>();

            for (int col = 0; col < dtRes.Columns.Count; col++)
            {
                if (dtRes.Columns[col].DataType == 0.GetType() || dtRes.Columns[col].DataType == ((short)0).GetType() ||
                    dtRes.Columns[col].DataType == (0.0F).GetType() ||
                    dtRes.Columns[col].DataType == 0.0.GetType() || dtRes.Columns[col].DataType == 0L.GetType() ||
                    dtRes.Columns[col].DataType == 0M.GetType())
                {
                    strTemp.Add(dtRes.Columns[col].ColumnName);
                }
            }

            for (int i = 0; i < strTemp.Count; i++)
            {
                // Dropping the column also drops the copy's values, so they are read back from the
                // original table.
                dtRes.Columns.Remove(strTemp[i]);
                dtRes.Columns.Add(strTemp[i], 0L.GetType());
                for (int j = 0; j < x_DataTable.Rows.Count; j++)
                {
                    try
                    {
                        // Convert.ToInt64 rounds floating values to nearest even, e.g. 2.5 becomes
                        // 2; values it cannot convert, such as DBNull or out-of-range numbers, are
                        // stored as 0.
                        dtRes.Rows[j][strTemp[i]] = Convert.ToInt64(x_DataTable.Rows[j][strTemp[i]]);
                    }
                    catch (Exception e)
                    {
                        dtRes.Rows[j][strTemp[i]] = 0;
                    }
                }

            }

            return dtRes;
        }
        #endregion Int everywere

        #region Compute
        /// <summary>
        /// Adds a result column holding the first column minus each listed column, e.g. 10 minus 3
        /// and 2 gives 5. Nothing is added unless all source columns exist and the result column
        /// does not; the result column takes the first column's type while the arithmetic runs on
        /// Utils.GetInt values.
        /// </summary>
        public static DataTable ComputeSubstract(DataTable x_DataTable, string x_strColumnToSubtract, string[] x_strSubstractingColumn, string x_strColumnResName)
        {
            DataTable dtRes = new DataTable();

            dtRes = x_DataTable.Copy();
            bool formerlyFilled = true;
            int computedValue = 0;
            formerlyFilled = dtRes.Columns.Contains(x_strColumnToSubtract);

            for (int i = 0; i < x_strSubstractingColumn.Length; i++)
            {
                formerlyFilled &= dtRes.Columns.Contains(x_strSubstractingColumn[i]);
            }

            formerlyFilled &= !dtRes.Columns.Contains(x_strColumnResName);

            if (formerlyFilled)
            {
                dtRes.Columns.Add(x_strColumnResName, x_DataTable.Columns[x_strColumnToSubtract].DataType);
                for (int i = 0; i < dtRes.Rows.Count; i++)
                {
                    computedValue = Utils.GetInt(dtRes.Rows[i][x_strColumnToSubtract]);
                    for (int j = 0; j < x_strSubstractingColumn.Length; j++)
                    {
                        computedValue -= Utils.GetInt(dtRes.Rows[i][x_strSubstractingColumn[j]]);
                    }

                    dtRes.Rows[i][x_strColumnResName] = computedValue;
                }
            }

            return dtRes;
        }

        /// <summary>
        /// Overwrites the column with x_value minus the cell, not the cell minus x_value: 100 and a
        /// cell of 30 give 70.
        /// </summary>
        public static DataTable ComputeSubstract(DataTable x_dataTable, string x_column, int x_value)
        {
            DataTable dataResult = x_dataTable.Copy();
            if (x_dataTable.Columns.Contains(x_column))
            {
                for (int i = 0; i < x_dataTable.Rows.Count; i++)
                {
                    dataResult.Rows[i][x_column] = x_value - Convert.ToInt32(x_dataTable.Rows[i][x_column]);
                }
            }
            return dataResult;
        }
        #endregion Compute
        #region Format
        /// <summary>
        /// Each DateTime column is replaced by a string column holding "yyyy-MM-dd HH:mm:ss" text,
        /// DBNull becoming "".
        /// </summary>
        public static DataTable AdjustFormat(DataTable x_DataTable)
        {
            DataTable dataTableRes = x_DataTable.Copy();
            string strColTemp = "";
            string strValueTemp = "";
            for (int i = 0; i < dataTableRes.Columns.Count; i++)
            {
                if (dataTableRes.Columns[i].DataType == new DateTime().GetType())
                {
                    strColTemp = dataTableRes.Columns[i].ColumnName;
                    dataTableRes.Columns.RemoveAt(i);
                    // The new column is added at the end, so the loop will reach it again, but as
                    // a string column it is not converted twice.
                    dataTableRes.Columns.Add(strColTemp, Type.GetType("System.String"));
                    for (int j = 0; j < dataTableRes.Rows.Count; j++)
                    {
                        // Values come from the original table because the copy's column was
                        // dropped.
                        strValueTemp = x_DataTable.Rows[j][strColTemp] != DBNull.Value
                            ? ((DateTime)x_DataTable.Rows[j][strColTemp]).ToString("yyyy-MM-dd HH:mm:ss")
                            : "";
                        dataTableRes.Rows[j][strColTemp] = strValueTemp;
                    }

                    // Removal shifts the next column into index i, so i is stepped back to check
                    // it.
                    i--;
                }
            }

            return dataTableRes;
        }
        #endregion

        #region Remove

        /// <summary>
        /// Clone copies only the schema, so when the column is missing an empty table is returned.
        /// </summary>
        public static DataTable RemoveRows(DataTable x_DataTable, string x_strColumn, string[] x_strValue)
        {
            DataTable dtRes = x_DataTable.Clone();

            if (dtRes.Columns.Contains(x_strColumn))
            {
                for (int i = 0; i < x_DataTable.Rows.Count; i++)
                {
                    // Cells are compared as objects, so only cells that hold strings can match; an
                    // integer cell 5 does not match "5".
                    if (x_strValue.Contains(x_DataTable.Rows[i][x_strColumn]))
                    {
                        continue;
                    }
                    dtRes.ImportRow(x_DataTable.Rows[i]);
                }
            }

            return dtRes;
        }
        #endregion Remove

        #region Index

        /// <summary>
        /// Puts an int "N°" column first, filled with 0-based row numbers, and keeps the other
        /// columns in their previous order after it; an existing "N°" column is reused and
        /// overwritten.
        /// </summary>
        public static void AddColumnIndex(DataTable x_DataTable)
        {
            string[] strColumnsList;
            strColumnsList = GetColumnName(x_DataTable);
            List<string> strColumnToReorder = new List<string>(strColumnsList);
            // "N°" is taken out of the list so the reordering loop does not move it away from
            // position 0.
            strColumnToReorder.Remove("N°");
            strColumnsList = strColumnToReorder.ToArray();
            if (!x_DataTable.Columns.Contains("N°"))
                x_DataTable.Columns.Add("N°", 0.GetType());

            for (int i = 0; i < x_DataTable.Rows.Count; i++)
            {
                x_DataTable.Rows[i]["N°"] = i;
            }

            x_DataTable.Columns["N°"].SetOrdinal(0);

            for (int i = 0; i < strColumnsList.Length; i++)
            {
                x_DataTable.Columns[strColumnsList[i]].SetOrdinal(i + 1);
            }
        }
        #endregion

        #region AddEmptyColumn
        /// <summary>
        /// Add a column empty and keep the DT sorted as x_iIndex
        /// </summary>
        public static void AddEmptyColumn(DataTable x_DataTable, string x_strColumnName, int x_iIndex)
        {
            string[] strColumnsList;
            strColumnsList = GetColumnName(x_DataTable);

            if (!x_DataTable.Columns.Contains(x_strColumnName))
                x_DataTable.Columns.Add(x_strColumnName);

            x_DataTable.Columns[x_strColumnName].SetOrdinal(x_iIndex);

            for (int i = x_iIndex; i < strColumnsList.Length; i++)
            {
                x_DataTable.Columns[strColumnsList[i]].SetOrdinal(i + 1);
            }
        }

        #endregion
    }
}
