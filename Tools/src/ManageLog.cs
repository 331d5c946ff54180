/*
 * Turns INSERT, UPDATE and DELETE requests on watched tables into a row for the Log or LogStock
 * table, and sets up the filter and list layout used to view that table. InitLog reads the table
 * name, key values and column values out of the request text and looks the table up in
 * m_WatchTable. It reads the current row where needed and keeps the resulting insert in
 * m_strRequest, which SetLog(ManageDataBase) later sends. Old values and deleted rows are read
 * from the database, so InitLog has to run before the watched request itself executes. The other
 * SetLog overload, RenameLogEntries and UpdateSpecialLog write to the log directly through the
 * connection stored by InitDataBase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

using static Tools.Global;
using static Tools.ManageDataBase;

namespace Tools
{
    /// <summary>
    /// Static, so the pending log request, the connection and the viewer parameters are shared by
    /// every caller.
    /// </summary>
    public static class ManageLog
    {
        /// <summary>
        /// The other names are those of the callers. ToString() (text of the log button) of a
        /// value with several names returns the one Enum's binary search lands on, so each first
        /// name is placed where it lands: check it again when a name is added.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Several members share a value (Part, PartNumber and PN are all 0), so comparisons by
            /// value treat the aliases as one case. PNAssembly, PCBA and Test get an empty
            /// condition from GetCurrentConditions, and RenameLogEntries handles only PN and Case.
            /// </summary>
            Part = PN, PN = 0, PartNumber = PN, Mates = MPN, MPN = 1, Case = 2, CaseDB = Case, PNAssembly = 3, PCBA = 4,

            /// <summary>
            /// Tabs without log
            /// </summary>
            Test = 5
        }

        /// <summary>
        /// Describes how one watched table is logged; InitLog picks the entry whose TableName
        /// equals the request's table, ignoring case.
        /// </summary>
        private struct TSetLog
        {
            /// <summary>
            /// Also run through GetAlias to build the label at the start of the Action text, e.g.
            /// "PartNumber" gives "PN Add [...]".
            /// </summary>
            public string TableName;
            /// <summary>
            /// One or more key columns separated by ';'. Their values are joined with ", " inside
            /// the brackets of the Action text, e.g. BOMorder gives "[N° value, DN N° value, PN
            /// value]".
            /// </summary>
            public string PrimaryKey;
            /// <summary>
            /// A single "*" logs every UPDATE on the table. A single column name logs it only when
            /// that column is the first one after SET. With several names, each is compared with
            /// the column of the WHERE clause instead.
            /// </summary>
            public string[] FirstField;
            /// <summary>
            /// Columns logged with their values for an insert, read from the row for a delete, and
            /// used for an update when the row cannot be found. The first four go to Comment1-4,
            /// the next four to OldComment1-4, and the rest are dropped.
            /// </summary>
            public string[] WatchInsertString;
        }

        /// <summary>
        /// Keys of LogFilterIndex; only Action is given an index, by InitTableViewer.
        /// </summary>
        public enum CurrentConditions
        {
            Action, Nb
        }

        /// <summary>
        /// Display labels used by GetAlias, which replaces every occurrence of a key by its label.
        /// Labels starting with "$Stock" mark rows that InitLog sends to LogStock, and SetLog
        /// strips the marker before sending, so "$StockStock Location" ends up as "Stock Location".
        /// "BOMorder" first becomes "$StockB OM order", which the "BOM" key cannot match; the later
        /// "B OM" key then turns it into "$StockBOM order".
        /// </summary>
        private static Dictionary<string, string[]> m_strAlias { get; } = new Dictionary<string, string[]>
        {
            { "MfrPartNumber", new string[] { "MPN" } },
            { "PartNumberAssembly", new string[] { "MPN attach" } },
            { "PartNumber", new string[] { "PN" } },
            { "PCBAssembly", new string[] { "PCB" } },
            { "Tolerance", new string[] { "Tol." } },
            { "Description", new string[] { "Desc." } },
            { "Allegro_PCB_Footprint", new string[] { "PCB Footprint" } }, 
            { "Jedec Name", new string[] { "Jedec" } },
            { "Mfr Item No", new string[] { "MFR Item" } }, 
            { "Manufacturer Name", new string[] { "MFR" } },
            { "Part Reference", new string[] { "Ref" } },
            { "Part Number", new string[] { "PN" } },
            { "Mfr Part Number ID", new string[] { "MPN" } },
            { "Stock", new string[] { "$StockStock Location" } },
            { "Cabinet/Shelf", new string[] { "Cabinet" } },
            { "BOMorder", new string[] { "$StockB OM order" } },
            { "MFGorder", new string[] { "$StockMFG order" } },
            { "BL", new string[] { "$StockDelivery note" } },
            { "BOM", new string[] { "BOM Ref" } },
            { "B OM", new string[] { "BOM" } }
        };

        /// <summary>
        /// Watched tables; a request on any other table produces no log row. Table names must stay
        /// distinct, since INSERT and DELETE use only the first matching entry.
        /// </summary>
        private static readonly TSetLog[] m_WatchTable = new TSetLog[]
        {
            new TSetLog
            {
                // PartNumber, Case and MatesWith name a single FirstField, so their updates are
                // logged only when that column comes first after SET; the other entries use "*".
                TableName = "PartNumber",
                FirstField = new string[] { "Part Number" },
                PrimaryKey = "Part Number",
                WatchInsertString = new string[] { "Short Description","Part Type", "Case", "Value", "Schematic Part", "Rating", "Tolerance" }
            },
            new TSetLog // ! Case Only Modify / insert not watch
            {
                TableName = "Case",
                FirstField = new string[] { "Case" },
                PrimaryKey = "Case",
                WatchInsertString = new string[] {"Allegro_PCB_Footprint", "Comment", "Jedec Name", "Pin Number" }
            },
            new TSetLog // ! Watch and log Mfr Part Number
            {
                TableName = "MfrPartNumber",
                FirstField = new string[] { "*" },
                PrimaryKey = "ID",
                WatchInsertString = new string[] { "Mfr Item No", "Manufacturer Name", "Comment"}
            },
            new TSetLog // ! watch all
            {
                TableName = "PCBAssembly",
                FirstField = new string[] { "*" },
                PrimaryKey = "PCB",
                WatchInsertString = new string[] { "Description", "Project", "Remarks", "User" }
            },
            new TSetLog // ! watch all
            {
                TableName = "BOM",
                FirstField = new string[] { "*" },
                PrimaryKey = "BOM ID",
                WatchInsertString = new string[] { "PCB", "Part Reference", "BOM ID", "Part Number" }
            },
            new TSetLog // ! watch Primary key insert / modify / delete // ! Comment always scored the Watched Table not his alias for an Insert.
            {
                TableName = "PartNumberAssembly",
                FirstField = new string[] { "*" },
                PrimaryKey = "Part Number",
                WatchInsertString = new string[] { "Part Number", "Mfr Part Number ID" }
            },
            new TSetLog // ! watch all
            {
                TableName = "Stock",
                FirstField = new string[] { "*" },
                PrimaryKey = "ID",
                WatchInsertString = new string[] { "Part Number", "Stock", "Cabinet/Shelf", "Drawer", "Box", "Conditioning" }
            },
            new TSetLog // ! watch all
            {
                TableName = "BOMorder",
                FirstField = new string[] { "*" },
                PrimaryKey = "N°;DN N°;PN",
                WatchInsertString = new string[] { "DN N°", "Delivered Qty", "Returned", "SuppliedMFR", "PN", "Stock ID", "Unitary Qty" }
            },
            new TSetLog // ! watch all
            {
                TableName = "MFGorder",
                FirstField = new string[] { "*" },
                PrimaryKey = "MFG Order",
                WatchInsertString = new string[] { "Date", "PCBA", "Batch", "Boards Qty" }
            },
            new TSetLog // ! watch all
            {
                TableName = "BL",
                FirstField = new string[] { "*" },
                PrimaryKey = "DN N°",
                WatchInsertString = new string[] { "DN N°", "Sent", "Emission Date", "MFG Order"}
            },
            new TSetLog // ! watch all
            {
                TableName = "MatesWith",
                FirstField = new string[] { "ID" },
                PrimaryKey = "ID",
                WatchInsertString = new string[] { "PartNumber1", "PartNumber2" }
            },
        };

        /// <summary>
        /// Log insert prepared by InitLog and sent by SetLog(ManageDataBase); null when the last
        /// request gave nothing to log.
        /// </summary>
        static private String m_strRequest;

        /// <summary>
        /// Set by InitDataBase. SetLog(string, ...) silently skips logging while it is null, but
        /// RenameLogEntries and UpdateSpecialLog use it without a check, so InitDataBase must come
        /// first.
        /// </summary>
        private static ManageDataBase m_ConnectedDataBase { get; set; }

        private static Dictionary<CurrentConditions, int> m_logFilterIndex;
        /// <summary>
        /// Action maps to 1, the position of the Action box in FilterParams.TextBox.
        /// </summary>
        public static Dictionary<CurrentConditions, int> LogFilterIndex { get { return m_logFilterIndex; } }
        /// <summary>
        /// Replaced with new objects on each InitTableViewer call, so a reference kept from an
        /// earlier call does not see later changes.
        /// </summary>
        public static FilterParameters FilterParams { get; private set; }
        public static SqlListParameters SqlListParams { get; private set; }

        /// <summary>
        /// Must be called before direct logging, renaming or UpdateSpecialLog. InitLog and
        /// SetLog(ManageDataBase) take their connection as an argument instead.
        /// </summary>
        public static void InitDataBase(ManageDataBase x_ConnectedDataBase)
        {
            m_ConnectedDataBase = x_ConnectedDataBase;
            // The "Log" viewers need these parameters before the first logged request
            InitTableViewer();
        }

        /// <summary>
        /// Builds a filter expression that matches the Action texts written for one item. For PN
        /// with "R100" it gives "PN*[R100]|MPN attach*[R100]". Types other than PN, MPN and Case
        /// return a single empty string.
        /// </summary>
        public static String[] GetCurrentConditions(Type x_type, String x_referenceCondition)
        {
            String[] conditions = new String[] { "" };
            if (x_type == Type.PN)
            {
                conditions[0] = string.Format("{0}[{1}]|{2}[{1}]", "PN*", x_referenceCondition, "MPN attach*");
            }
            else if (x_type == Type.MPN)
            {
                // MPN actions are wanted without the "MPN attach" ones, which also start with
                // "MPN", so those are excluded.
                conditions[0] = string.Format("{0}[{1}]&{2}", "MPN*", x_referenceCondition, "(!(MPN attach*))");
            }
            else if (x_type == Type.Case)
            {
                conditions[0] = string.Format("{0}[{1}]", "Case*", x_referenceCondition);
            }
            return conditions;
        }

        /// <summary>
        /// Built by InitDataBase and rebuilt on every InitLog call, so FilterParams, SqlListParams
        /// and LogFilterIndex always reflect the latest initialisation.
        /// </summary>
        private static void InitTableViewer()
        {
            // Fresh objects each time, so any change made to the previous ones is discarded.
            FilterParams = new FilterParameters();

            // One box per searchable Log column; the order matters because LogFilterIndex refers
            // to boxes by position.
            FilterParams.TextBox = new ParamsTextBox[]
            {
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "User",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "Action",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "Comment1",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "Comment2",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "Comment3",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "Comment4",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "OldComment1",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "OldComment2",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "OldComment3",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
                new ParamsTextBox
                {
                    TableName = "Log",
                    Field = "OldComment4",
                    Type = ParamsTextBox.InputType.SmartTextBox,
                    Description = "",
                    Enabled = new bool[] { true }
                },
            };

            m_logFilterIndex = new Dictionary<CurrentConditions, int>();
            // 1 is the Action box, second in the array above; update this when boxes are
            // reordered.
            m_logFilterIndex.Add(CurrentConditions.Action, 1);

            // NbTextBox follows the array length, and WidthColumn needs one width per column
            // counted by NbColumn.
            FilterParams.Filter = new ParamsFilter
            {
                NbTextBox = FilterParams.TextBox.Length,
                NbColumn = 5,
                VerticalSpace = -3,
                HorizontalSpace = 10,
                HorizontalPaddingLeft = 10,
                WidthColumn = new int[]{ 300, 300, 300, 300, 300 }
            };
            

            SqlListParams = new SqlListParameters();

            // Columns of the Log table in the order InitLog and SetLog fill them: N°, DateLog and
            // User first, then Action and the eight comment fields.
            SqlListParams.SqlList = new ParamsSqlList
            {
                Tables = new Table[]
                {
                    new Table
                    {
                        TableName = "Log",
                        Columns = new Column[]
                        {
                            new Column("N°",            0, 60,      null),
                            new Column("DateLog",       1, 80,      null),
                            new Column("User",          2, 60,      null),
                            new Column("Action",        3, 120,     null),
                            new Column("Comment1",      4, 150,     null),
                            new Column("Comment2",      5, 150,     null),
                            new Column("Comment3",      6, 150,     null),
                            new Column("Comment4",      7, 150,     null),
                            new Column("OldComment1",   8, 120,     null),
                            new Column("OldComment2",   9, 150,     null),
                            new Column("OldComment3",   10, 120,    null),
                            new Column("OldComment4",   11, 120,    null)
                        }
                    }
                }
            };
            SqlListParams.SmartSqlList = new ParamsSmartSqlList
            {
                HeaderHeight = 20,
                SpaceBetweenLabel = 100,
                TextToDisplay = "Total:"
            };
        }

        /// <summary>
        /// Parses x_strRequest, builds the Log row describing it and stores the insert in
        /// m_strRequest without sending it. The database is queried for old or deleted values, so
        /// this must run before x_strRequest is executed.
        /// </summary>
        public static void InitLog(ManageDataBase x_ConnectedDataBase, string x_strRequest)
        {

            // Each entry is "Column=Value", ready for the final InsertInTable call.
            List<String> lstLogRequest = new List<string>();

            InitTableViewer();

            RequestType currentRequestType = GetRequestType(x_strRequest);

            // These three entries are always added, which is why the final check needs more than
            // three before anything is logged.
            lstLogRequest.Add("N°=NULL");
            lstLogRequest.Add("DateLog=" + CurrentDateTime);
            lstLogRequest.Add("User=" + UserAccess.Username);
            // Table between the first pair of backticks after the request keyword, or "#?#" when
            // none is found.
            string strMainTable = GetMainTable(x_strRequest, currentRequestType);


            // For UPDATE this is the first column after SET, e.g. "UPDATE `Case` SET `Case`='X'
            // WHERE ..." gives "Case".
            string strField = GetFirstField(x_strRequest, currentRequestType);
            // Parsing as Undefined takes the fourth backtick piece after WHERE, which is the
            // column of a table-qualified first condition. " `T`.`Col`=1" splits into " ", "T",
            // ".", "Col", so this is "Col".
            string strRealField = GetFirstField(x_strRequest, RequestType.Undefined);


            string strTo;
            switch (currentRequestType)
            {
                // Only the first watched entry with the same table name is used.
                case RequestType.Insert:
                    for (int i = 0; i < m_WatchTable.Length; i++)
                    {
                        if (strMainTable.ToUpper() == m_WatchTable[i].TableName.ToUpper()) // check Table
                        {
                            // Label for the Action text, e.g. "Stock" gives "$StockStock
                            // Location".
                            strTo = GetAlias(m_WatchTable[i].TableName, 0);
                            lstLogRequest.AddRange(InsertTable(m_WatchTable[i].TableName, m_WatchTable[i].PrimaryKey, x_strRequest, m_WatchTable[i].WatchInsertString, strTo, x_ConnectedDataBase));
                            break;
                        }
                    }
                    break;
                // No break here, so every entry with the table name is checked.
                case RequestType.Update:
                    for (int i = 0; i < m_WatchTable.Length; i++)
                    {
                        if (strMainTable.ToUpper() == m_WatchTable[i].TableName.ToUpper()) // check Table
                        {
                            if (m_WatchTable[i].FirstField.Length == 1)
                            {
                                if (m_WatchTable[i].FirstField[0].ToUpper() == strField.ToUpper() || m_WatchTable[i].FirstField[0].ToUpper() == "*") // check Field
                                {
                                    strTo = GetAlias(m_WatchTable[i].TableName, 0);
                                    lstLogRequest.AddRange(ModifyTable(m_WatchTable[i].TableName, m_WatchTable[i].PrimaryKey, x_strRequest, x_ConnectedDataBase, strTo, m_WatchTable[i].WatchInsertString));
                                }
                            }
                            else
                            {
                                for (int j = 0; j < m_WatchTable[i].FirstField.Length; j++)
                                {
                                    if (m_WatchTable[i].FirstField[j].ToUpper() == strRealField.ToUpper()) // check Field
                                    {
                                        // The alias index follows the matched field. Every
                                        // m_strAlias entry has one label, so any index above 0
                                        // leaves the table name unchanged.
                                        strTo = GetAlias(m_WatchTable[i].TableName, j);
                                        lstLogRequest.AddRange(ModifyTable(m_WatchTable[i].TableName, m_WatchTable[i].PrimaryKey, x_strRequest, x_ConnectedDataBase, strTo, m_WatchTable[i].WatchInsertString));
                                    }
                                }
                            }
                        }
                    }
                    break;
                // DeleteTable reads the row, so it must still exist when InitLog runs.
                case RequestType.Delete:
                    for (int j = 0; j < m_WatchTable.Length; j++)
                    {
                        if (strMainTable.ToUpper() == m_WatchTable[j].TableName.ToUpper()) // check Table
                        {
                            strTo = GetAlias(m_WatchTable[j].TableName, 0);
                            lstLogRequest.AddRange(DeleteTable(m_WatchTable[j].TableName, m_WatchTable[j].PrimaryKey, x_strRequest, m_WatchTable[j].WatchInsertString, strTo, x_ConnectedDataBase));
                            break;
                        }
                    }
                    break;
                // Any other request type adds nothing, so no log is prepared.
                default:
                    break;
            }

            // An entry containing "$Stock" from a stock-related alias sends the row to LogStock
            // instead of Log, e.g. an Action of "$StockStock Location Add [12]". When no watched
            // table matched, only the three fixed entries exist and m_strRequest becomes null.
            if (lstLogRequest.Count > 3)
                m_strRequest = MySQLRequestCreator.InsertInTable(lstLogRequest.Where(x_strData => x_strData.Contains("$Stock")).Count() > 0 ? "LogStock" : "Log", lstLogRequest.ToArray());
            else
                m_strRequest = null;
        }

        /// <summary>
        /// Sends the request left by the last InitLog. It is not cleared afterwards, so a second
        /// call without a new InitLog sends the same row again.
        /// </summary>
        public static void SetLog(ManageDataBase x_ConnectedDataBase)
        {
            if (m_strRequest != "" && m_strRequest != null)
            {
                if (m_strRequest.Contains("$Stock"))
                {
                    // Removes the routing marker so the stored labels read "Stock Location", "BOM
                    // order", "MFG order" and "Delivery note".
                    m_strRequest = m_strRequest.Replace("$Stock", "");
                }
                x_ConnectedDataBase.SendRequest(m_strRequest, Access.ForceWrite);
            }
        }

        /// <summary>
        /// Writes one row directly, always to the Log table. x_strData[0..3] fill Comment1-4 and
        /// [4..7] fill OldComment1-4, so six values fill Comment1-4 and OldComment1-2. Values past
        /// the eighth are dropped, and nothing is written before InitDataBase.
        /// </summary>
        public static void SetLog(string x_strAction, params string[] x_strData)
        {
            List<string> lstLogRequest = new List<string>();
            lstLogRequest.Add("N°=NULL");
            lstLogRequest.Add("DateLog=" + CurrentDateTime);
            lstLogRequest.Add("User=" + UserAccess.Username);
            lstLogRequest.Add("Action=" + x_strAction);
            for (int i = 0; i < x_strData.Length; i++)
            {
                if(i < 4)
                {
                    lstLogRequest.Add(string.Format("Comment{0}={1}", i + 1, x_strData[i]));
                }
                else if(i < 8)
                {
                    // i - 3 maps indexes 4..7 to OldComment1..4.
                    lstLogRequest.Add(string.Format("OldComment{0}={1}", i - 3, x_strData[i]));
                }
            }
            m_ConnectedDataBase?.SendRequest(
                MySQLRequestCreator.InsertInTable("Log",
                    lstLogRequest.ToArray()
                )
                , Access.ForceWrite);
        }

        /// <summary>
        /// Returns the text between the first pair of backticks after the keyword for the request
        /// type, e.g. "DELETE FROM `Stock` WHERE ..." gives "Stock". The keyword search is
        /// case-sensitive, and "#?#" is returned when the keyword or the backticks are missing. For
        /// DROP and Undefined the keyword stays "Not implemented", which normally yields "#?#".
        /// </summary>
        public static string GetMainTable(string x_strRequest, RequestType x_RequestType)
        {
            string strTo = "Not implemented";
            switch (x_RequestType)
            {
                case RequestType.Select:
                case RequestType.Delete:
                    strTo = "FROM";
                    break;
                case RequestType.Insert:
                    strTo = "INSERT";
                    break;
                case RequestType.Update:
                    strTo = "UPDATE";
                    break;
                case RequestType.Alter:
                    strTo = "TABLE";
                    break;
                case RequestType.Drop:
                    break;
                case RequestType.Undefined:
                    break;
                default:
                    // A value missing from the switch only shows a message; parsing still goes on
                    // with "Not implemented".
                    MessageBox.Show("Error switch", "ManageLog l262", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
            string strTable = "#?#";
            // Only the part after the first occurrence of the keyword is used.
            string[] arrValue = x_strRequest.Split(new string[] { strTo }, StringSplitOptions.None);
            if (arrValue.Length > 1)
            {
                arrValue = arrValue[1].Split('`');
                if (arrValue.Length > 1)
                {
                    strTable = arrValue[1];
                }
            }
            return strTable;
        }

        /// <summary>
        /// Replaces the bracketed reference "[old]" with "[new]" in every Log Action that starts
        /// with the item's label and ends with "[old]", e.g. "PN Modify [R1]" becomes "PN Modify
        /// [R2]". Types other than PN and Case return 0 without touching the database; otherwise
        /// the result of SendUpdateRequest is returned.
        /// </summary>
        public static int RenameLogEntries(Type x_type, string x_oldItemRef, string x_newItemRef)
        {
            // Null references become empty strings, and both are escaped for use inside the quoted
            // SQL literals below.
            string oldItemRef = MySql.Data.MySqlClient.MySqlHelper.EscapeString(x_oldItemRef ?? "");
            string newItemRef = MySql.Data.MySqlClient.MySqlHelper.EscapeString(x_newItemRef ?? "");
            string where;
            switch (x_type)
            {
                // PartNumberAssembly entries use the part number as key and carry the "MPN attach"
                // label, so they are renamed along with PN actions.
                case Type.PN:
                    where = "`Action` LIKE 'PN%[" + oldItemRef + "]' " +
                        "OR `Action` LIKE 'MPN attach%[" + oldItemRef + "]'";
                    break;
                case Type.Case:
                    where = "`Action` LIKE 'Case%[" + oldItemRef + "]'";                        
                    break;
                default:
                    return 0;
            }

            // REPLACE changes every "[old]" inside a matched Action, not only the trailing one.
            string request = 
                "UPDATE `Log` SET `Action`= REPLACE(`Action`, '[" + oldItemRef + "]', '[" + newItemRef + "]') " +
                "WHERE " + where;
            int result = m_ConnectedDataBase.SendUpdateRequest(request, Access.Write);

            return result;
        }

        /// <summary>
        /// Rewrites "MPN Modify [item]" Log rows within a fixed N° range so the brackets hold the
        /// MfrPartNumber ID found for that Mfr Item No, the form ModifyTable writes for that
        /// table's ID key. Returns counts: [0] rows with no matching item, [1] rows rewritten, [2]
        /// rows with several matches, which are left alone.
        /// </summary>
        public static int[] UpdateSpecialLog()
        {
            int[] res = new int[3];
            string query = "SELECT *  FROM `Log` WHERE `N°` BETWEEN 7300 AND 18900 AND `Action` like 'MPN Modify%'";
            DataTable dt = m_ConnectedDataBase.SendRequest(query, Access.Read);
            foreach (DataRow row in dt.Rows)
            {
                String action = (String)row["Action"];
                // Strips the prefix and every ']', so "MPN Modify [ABC-1]" gives "ABC-1".
                action = action.Replace("MPN Modify [", "");
                action = action.Replace("]", "");
                DataTable ids = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable("MfrPartNumber", new[] { "ID" }, 
                    MySQLRequestCreator.CreateCondition("MfrPartNumber", "Mfr Item No", action)), Access.Read);
                // Only an unambiguous match is written back.
                if (ids.Rows.Count == 1)
                {
                    m_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable(
                        "Log",
                        new[] { string.Format("Action=MPN Modify [{0}]", ids.Rows[0][0]) },
                        MySQLRequestCreator.CreateCondition(new[] { new Condition() { Table = "Log", Restriction = string.Format("N°={0}", row["N°"]) } }, true)
                        ), Access.Write);
                    res[1]++;
                }
                else if (ids.Rows.Count == 0)
                    res[0]++;
                else
                    res[2]++;
            }
            return res;
        }

        /// <summary>
        /// Finds the column a request targets first. For UPDATE this is the first backticked name
        /// after SET; for INSERT and Undefined it is the fourth backtick piece after WHERE. SELECT
        /// and DELETE only change the keyword and parse nothing, so they, ALTER and DROP return
        /// "#?#".
        /// </summary>
        private static string GetFirstField(string x_strRequest, RequestType x_RequestType)
        {
            string strTo = "FROM";
            string[] arrValue;
            string strField = "#?#";
            switch (x_RequestType)
            {
                case RequestType.Select:
                case RequestType.Delete:
                    strTo = "SELECT";
                    break;
                case RequestType.Update:
                    strTo = "SET";
                    arrValue = x_strRequest.Split(new string[] { strTo }, StringSplitOptions.None);
                    if (arrValue.Length > 1)
                    {
                        arrValue = arrValue[1].Split('`');
                        if (arrValue.Length > 1)
                        {
                            strField = arrValue[1];
                        }
                    }
                    break;
                case RequestType.Insert:
                case RequestType.Undefined:
                    strTo = "WHERE";
                    arrValue = x_strRequest.Split(new string[] { strTo }, StringSplitOptions.None);
                    if (arrValue.Length > 1)
                    {
                        arrValue = arrValue[1].Split('`');
                        // Needs at least four pieces, i.e. a table-qualified column such as
                        // `T`.`Col`.
                        if (arrValue.Length > 3)
                        {
                            strField = arrValue[3];
                        }
                    }
                    break;
                case RequestType.Alter:
                case RequestType.Drop:
                    break;
                default:
                    MessageBox.Show("Error switch", "Manage Log l326", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
            return strField;
        }

        /// <summary>
        /// Extracts the value assigned to x_strField in the request text. It returns "#?#" when the
        /// column is not found and "" for NULL; other request types also return "#?#".
        /// </summary>
        public static string GetValue(string x_strRequest, string x_strField, RequestType x_RequestType)
        {
            string strValue = "#?#";
            string[] arrValue;
            switch (x_RequestType)
            {
                case RequestType.Insert:
                    arrValue = x_strRequest.Split(new string[] { "VALUES" }, StringSplitOptions.None);
                    if (arrValue.Length > 1)
                    {
                        // Column names lie between the first '(' and VALUES, and the value at the
                        // same position is taken. For "INSERT INTO `T` (`A`,`B`) VALUES ('x','y,
                        // z');" field B is at index 1, and SplitValues keeps "'y, z');" together,
                        // which trims to "y, z".
                        string[] strField = arrValue[0].Substring(arrValue[0].IndexOf('(') + 1).Split(',');
                        for (int i = 0; i < strField.Length; i++)
                        {
                            if (strField[i].Trim(' ', ';', ')', '(').ToUpper() == ("`" + x_strField + "`").ToUpper())
                            {
                                strValue = SplitValues(arrValue[1])[i].Trim(' ', ';', ')', '(', '\'');
                                // NULL in any letter case becomes an empty string.
                                strValue = strValue.ToUpper() == "null".ToUpper() ? "" : strValue;
                            }
                        }
                    }
                    break;
                case RequestType.Update:
                    // Splits the whole request, so the first "`field`=" may be in SET or in WHERE;
                    // ModifyTable relies on this to read key values from the WHERE clause.
                    arrValue = x_strRequest.Split(new string[] { "`" + x_strField + "`=", "`" + x_strField + "` =" }, StringSplitOptions.None);
                    if (arrValue.Length > 1)
                    {
                        // NULL straight after the '=' means an empty value.
                        if (arrValue[1].StartsWith("NULL"))
                        {
                            strValue = "";
                        }
                        else
                        {
                            // A quoted value yields the text up to the next quote. An unquoted one
                            // yields everything before WHERE, without trimming.
                            arrValue = arrValue[1].Split('\'');
                            if (arrValue.Length > 1)
                                strValue = arrValue[1];
                            else{
                                arrValue = arrValue[0].Split(new string[]{"WHERE"}, StringSplitOptions.None);
                                strValue = arrValue[0];
                            }
                                
                        }
                    }
                    break;
                case RequestType.Delete:
                    // Without a WHERE clause no value is read.
                    arrValue = x_strRequest.Split(new string[] { "WHERE" }, StringSplitOptions.None);
                    if (arrValue.Length > 1)
                    {
                        arrValue = x_strRequest.Split(new string[] { "`" + x_strField + "`=", "`" + x_strField + "` =" }, StringSplitOptions.None);
                        if (arrValue.Length > 1)
                        {
                            // As for UPDATE, but an unquoted value keeps the whole rest of the
                            // request, e.g. "`ID`=12;" gives "12;".
                            arrValue = arrValue[1].Split('\'');
                            if (arrValue.Length > 1)
                                strValue = arrValue[1];
                            else
                                strValue = arrValue[0];
                        }
                    }
                    break;
                case RequestType.Select:
                case RequestType.Alter:
                case RequestType.Drop:
                case RequestType.Undefined:
                    break;
            }
            return strValue;
        }

        /// <summary>
        /// Builds the Action and comment entries for an UPDATE. Key values come from the request,
        /// the current row is read with those keys, and each column whose value in the request
        /// differs from the stored one is logged as a new/old pair. Must run before the update is
        /// executed, or no difference is seen.
        /// </summary>
        private static string[] ModifyTable(string x_strTable, string x_strPrimaryKey, string x_strRequest, 
            ManageDataBase x_ConnectedDataBase, string x_strAlias, string[] x_strDefault)
        {
            // Get new value
            string[] strPrimaryKeys = x_strPrimaryKey.Split(';');
            string[] strConditions = new string[strPrimaryKeys.Length];
            string strPrimaryKeyConcat = "";
            for (int i = 0; i < strPrimaryKeys.Length; i++)
            {
                strPrimaryKeyConcat += GetValue(x_strRequest, strPrimaryKeys[i], RequestType.Update);
                // The key value just appended is the last ", "-separated part of the running text.
                // For BOMorder with keys 5, 7 and R1, this gives the conditions "N°=5", "DN N°=7"
                // and "PN=R1", and the Action brackets read "5, 7, R1".
                strConditions[i] = strPrimaryKeys[i] + "=" + strPrimaryKeyConcat.Split(',')[strPrimaryKeyConcat.Split(',').Length - 1].Trim();
                if (i != strPrimaryKeys.Length - 1)
                {
                    strPrimaryKeyConcat += ", ";
                }
            }

            // Get old value
            int iIndex = 0;
            DataTable dtOld = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectAllInTable(x_strTable, 
                MySQLRequestCreator.CreateCondition(x_strTable, strConditions)), Access.ForceRead);
            string strValue = "";
            String strField = "";
            List<string> lstLogRequest = new List<string>();
            lstLogRequest.Add("Action=" + x_strAlias + " Modify [" + strPrimaryKeyConcat + "]");
            if (dtOld.Rows.Count > 0)
            {
                for (int i = 0; i < dtOld.Columns.Count; i++)
                {
                    strValue = GetValue(x_strRequest, dtOld.Columns[i].ColumnName, RequestType.Update);
                    // At most four changed columns are logged, each as Comment{n} and
                    // OldComment{n}. Columns absent from the request give "#?#" and are skipped.
                    if (iIndex < 4 && strValue != "#?#")
                    {
                        // The comparison ignores case, so a change of letter case alone is not
                        // logged. Key columns read from WHERE match the stored row and are not
                        // logged either.
                        if (strValue.ToUpper() != (dtOld.Rows[0][dtOld.Columns[i].ColumnName]?.ToString() ?? "").ToUpper())
                        {
                            lstLogRequest.Add(string.Format("Comment{0}={1}: {2}", iIndex + 1, dtOld.Columns[i].ColumnName, strValue));
                            lstLogRequest.Add(string.Format("OldComment{0}={1}", iIndex + 1, dtOld.Rows[0][dtOld.Columns[i].ColumnName]));
                            iIndex++;
                        }

                    }
                }
            }
            else
            {
                // No stored row: the watched columns are logged with their values from the
                // request, as InsertTable does, with "#?#" for any not set.
                for (int i = 0; i < x_strDefault?.Length; i++)
                {
                    strField = GetAlias(x_strDefault[i], 0);
                    if(i < 4)
                    {
                        lstLogRequest.Add(string.Format("Comment{0}={1}: {2}", i + 1, strField, GetValue(x_strRequest, x_strDefault[i], RequestType.Update)));
                    }
                    else if(i < 8)
                    {
                        lstLogRequest.Add(string.Format("OldComment{0}={1}: {2}", i - 3, strField, GetValue(x_strRequest, x_strDefault[i], RequestType.Update)));
                    }
                }
            }
            return lstLogRequest.ToArray();
        }

        /// <summary>
        /// Builds the Action and comment entries for an INSERT from the values in the request. No
        /// row is read unless the key cannot be taken from the request.
        /// </summary>
        private static string[] InsertTable(string x_strTable, string x_strPrimaryKey, string x_strRequest, string[] x_strWatchField, string x_strAlias, ManageDataBase x_ConnectedDataBase)
        {
            String value = "";
            string[] strPrimaryKeys2 = x_strPrimaryKey.Split(';');
            string strPrimaryKeyConcat = "";
            for (int i = 0; i < strPrimaryKeys2.Length; i++)
            {
                strPrimaryKeyConcat += GetValue(x_strRequest, strPrimaryKeys2[i], RequestType.Insert);
                if (i != strPrimaryKeys2.Length - 1)
                {
                    strPrimaryKeyConcat += ", ";
                }
            }

            // Get new value
            List<string> lstLogRequest = new List<string>();
            String strField = "";

            // E.g. an insert into PartNumber with key R1 gives "PN Add [R1]".
            lstLogRequest.Add("Action=" + x_strAlias + " Add [" + strPrimaryKeyConcat + "]");
            for (int i = 0; i < x_strWatchField.Length; i++)
            {
                strField = GetAlias(x_strWatchField[i], 0);
                value = GetValue(x_strRequest, x_strWatchField[i], RequestType.Insert);
                // Watched columns 1-4 fill Comment1-4 and 5-8 fill OldComment1-4, each as "Label:
                // value"; Stock has six, so two land in OldComment1-2.
                if(i < 4)
                {
                    lstLogRequest.Add(string.Format("Comment{0}={1}: {2}", i + 1, strField, value));
                }
                else if(i < 8)
                {
                    lstLogRequest.Add(string.Format("OldComment{0}={1}: {2}", i - 3, strField, value));
                }
            }

            // Falls back to the database when the key is missing ("#?#"), empty ("[]") or its
            // first part is empty ("[,"), e.g. for an insert that does not list the key column.
            if (lstLogRequest[0].Contains("#?#") || lstLogRequest[0].Contains("[]") || lstLogRequest[0].Contains("[,"))
            {
                // Reads the key columns of the row with the largest first key value. The trailing
                // ';' of the generated select is trimmed so ORDER BY can be appended.
                DataTable dt = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable(x_strTable, 
                    strPrimaryKeys2).TrimEnd(';') + " ORDER BY `" + x_strTable + "`.`" + strPrimaryKeys2[0] + "` DESC;", Access.ForceRead);
                if (dt.Rows.Count > 0)
                {
                    value = "";
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        value += dt.Rows[0][i].ToString();
                        if (i != dt.Columns.Count - 1)
                        {
                            value += ", ";
                        }
                    }
                    // Keeps the "Label Add " prefix and replaces the bracketed part with the key
                    // values read, joined with ", ".
                    lstLogRequest[0] = lstLogRequest[0].Remove(lstLogRequest[0].IndexOf('['));
                    lstLogRequest[0] += "[" + value + "]";
                }
            }

            return lstLogRequest.ToArray();
        }

        /// <summary>
        /// Builds the Action and comment entries for a DELETE by reading the watched columns of the
        /// row the request is about to remove. If the row is not found, only the Action is logged.
        /// </summary>
        private static string[] DeleteTable(string x_strTable, string x_strPrimaryKey, string x_strRequest, 
            string[] x_strWatchField, string x_strAlias, ManageDataBase x_ConnectedDataBase)
        {
            // Get new value
            string[] strPrimaryKeys = x_strPrimaryKey.Split(';');
            string[] strConditions = new string[strPrimaryKeys.Length];
            string strPrimaryKeyConcat = "";
            for (int i = 0; i < strPrimaryKeys.Length; i++)
            {
                strPrimaryKeyConcat += GetValue(x_strRequest, strPrimaryKeys[i], RequestType.Delete);
                // Same key extraction as ModifyTable, reading each key from the WHERE clause.
                strConditions[i] = strPrimaryKeys[i] + "=" + strPrimaryKeyConcat.Split(',')[strPrimaryKeyConcat.Split(',').Length - 1].Trim();
                if (i != strPrimaryKeys.Length - 1)
                {
                    strPrimaryKeyConcat += ", ";
                }
            }

            // Get old value
            List<string> lstLogRequest = new List<string>();
            String strField = "";


            DataTable dt = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable(x_strTable, x_strWatchField, 
                MySQLRequestCreator.CreateCondition(x_strTable, strConditions)), Access.ForceRead);
            lstLogRequest.Add("Action=" + x_strAlias + " Delete [" + strPrimaryKeyConcat + "]");
            if(dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Column names come from the result set and are turned into display labels.
                    strField = GetAlias(dt.Columns[i].ColumnName, 0);
                    if(i < 4)
                    {
                        lstLogRequest.Add(string.Format("Comment{0}={1}: {2}", i + 1, strField, dt.Rows[0][i]));
                    }
                    else if(i < 8)
                    {
                        lstLogRequest.Add(string.Format("OldComment{0}={1}: {2}", i - 3, strField, dt.Rows[0][i]));
                    }
                }
            }

            return lstLogRequest.ToArray();
        }

        /// <summary>
        /// Applies every m_strAlias key in turn as a substring replacement, using label number
        /// x_iIndexRemplace where an entry has that many. Later keys see the output of earlier
        /// ones. With the keys enumerated in their listed order, "MfrPartNumber" becomes "MPN"
        /// before the shorter "PartNumber" key could turn it into "MfrPN". Names that match no key
        /// are returned unchanged.
        /// </summary>
        private static string GetAlias(string x_strOlderValue, int x_iIndexRemplace)
        {
            string[] alias = m_strAlias.Keys.ToArray();
            string strResult = x_strOlderValue;
            for (int j = 0; j < alias.Length; j++)
            {
                if (m_strAlias[alias[j]].Length > x_iIndexRemplace)
                {
                    strResult = strResult.Replace(alias[j], m_strAlias[alias[j]][x_iIndexRemplace]);
                }
            }
            return strResult;
        }

        /// <summary>
        /// Splits a VALUES list on commas that are outside quoted text.
        /// </summary>
        private static string[] SplitValues(string x_strValues)
        {
            List<string> lstValues = new List<string>();
            bool bInQuote = false;
            int iStart = 0;
            for (int i = 0; i < x_strValues.Length; i++)
            {
                // Inside quotes a backslash skips the next character, so an escaped quote does not
                // end the quoted text.
                if (x_strValues[i] == '\\' && bInQuote)
                {
                    i++;
                }
                else if (x_strValues[i] == '\'')
                {
                    bInQuote = !bInQuote;
                }
                else if (x_strValues[i] == ',' && !bInQuote)
                {
                    lstValues.Add(x_strValues.Substring(iStart, i - iStart));
                    iStart = i + 1;
                }
            }
            // The text after the last separating comma is always added, so n such commas give n+1
            // pieces and an empty string gives one empty piece. Quotes and spaces stay in the
            // pieces for the caller to trim.
            lstValues.Add(x_strValues.Substring(iStart));
            return lstValues.ToArray();
        }
       
    }

}
