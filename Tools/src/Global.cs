/*
 * Holds application-wide static state: a map of table names to column names, the signed-in user's
 * privileges, counters that cap how many copies of each window and detail message are open, and
 * fixed MySQL type lists. InitGlobalObject must run once a database connection exists. It reads
 * the schema first, then the privileges for LogIn.LastUserName. Assigning UserAccess always fires
 * ActionOnUserAccessReset so subscribers can refresh. ResetUserAccess repeats only the privilege
 * step. Window counters live in a private dictionary keyed by form name; NewFormOpened raises a
 * counter and ClosedForm lowers it, so each open needs a matching close for the count to fall
 * again.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using static Tools.Utils;
using Tools.CustomMessage;

namespace Tools
{
    /// <summary>
    /// Global utilities
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Enable more information to help developer to find bugs
        /// </summary>
        public static bool DebugMode { get; set; } = false;

        /// <summary>
        /// Dictionary< string -> string[] >
        /// -> string = table name
        /// -> string[] = column names
        /// There is the same number of column names than the MySQL table
        /// </summary>
        public static Dictionary<string, string[]> DataTableField { get; private set; }

        /// <summary>
        /// Result getting for just being up to date
        /// </summary>
        public static string CurrentDate { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

        /// <summary>
        /// Result getting for just being up to date
        /// </summary>
        public static string CurrentSQLDate { get { return DateTime.Now.ToString("s"); } }

        /// <summary>
        /// Result getting for just being up to date
        /// </summary>
        public static string CurrentDateTime { get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); } }

        /// <summary>
        /// User privileges
        /// </summary>
        private static TUserAccess PrivateUserAccess;

        /// <summary>
        /// MessageDetails opened
        /// </summary>
        public static int MessageDetailsOpened { get; private set; } = 0;

        /// <summary>
        /// Max MessageDetails opened
        /// </summary>
        public static int MaxMessageDetails { get; } = 30;

        /// <summary>
        /// Increment/Decrement message details counter
        /// </summary>
        /// <param name="l_bIncrement">Increment/Decrement value</param>
        public static void AddMessageDetails(bool l_bIncrement)
        {
            // No bound is applied here: a decrement when the counter is 0 gives -1, and
            // MaxMessageDetails is not checked by this method.
            MessageDetailsOpened = (!l_bIncrement) ? MessageDetailsOpened - 1 : MessageDetailsOpened + 1;
        }

        /// <summary>
        /// Form opened from Window Menu
        /// </summary>
        public static int MaxWindows { get; } = 3;
        /// <summary>
        /// Form opened from Window Menu
        /// </summary>
        private static Dictionary<string, int> WindowsOpened { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// Stock tables
        /// </summary>
        public static string[] StockTable { get; } = new string[] { "Stock", "BL", "BOMorder", "MFGOrder" };

        /// <summary>
        /// Init global structure and object
        /// must be run after data base connection
        /// </summary>
        public static void InitGlobalObject(ManageDataBase x_DataBase)
        {
            // The schema map is filled before UserAccess is assigned, so handlers on
            // ActionOnUserAccessReset already see the new DataTableField when they run.
            DataTableField = InitTableDictionary(x_DataBase);
            UserAccess = InitUserAccess(x_DataBase);
        }

        /// <summary>
        /// Fills DataTableField without any database: six tables named "Table" plus a character
        /// built from InitChar offset by the loop index 0 to 5, each with the same six column names
        /// FieldA to FieldF. UserAccess is left unset by this method.
        /// </summary>
        public static void InitGlobalObjectTest()
        {
            Dictionary<string, string[]> l_Dico = new Dictionary<string, string[]>();
            for (int i = 0; i < 6; i++)
                l_Dico.Add("Table" + (char)(InitChar + i), new string[] { "FieldA", "FieldB", "FieldC", "FieldD", "FieldE", "FieldF" });
            // Replaces any map built earlier by InitGlobalObject.
            DataTableField = l_Dico;
        }

        /// <summary>
        /// Create Field and column names based on current data base
        /// </summary>
        /// <returns>Dictionary to be all up tp date for the data base structure</returns>
        private static Dictionary<string, string[]> InitTableDictionary(ManageDataBase x_DataBase)
        {
            Dictionary<string, string[]> l_Dictionary = new Dictionary<string, string[]>();

            // DebugMode is switched off for the one table-list request plus one column request per
            // table. There is no try/finally, so if a request throws, the restore below is skipped
            // and DebugMode stays false.
            bool l_bDebugMode = DebugMode;
            DebugMode = false;

            // Each result row is one table, with its name in column 0. All names are copied out
            // before the DataTable variable is reused for the column queries.
            DataTable l_DictTable = x_DataBase.SendRequest(MySQLRequestCreator.GetTable(), ManageDataBase.Access.Read);
            string[] l_TableName = new string[l_DictTable.Rows.Count];
            for (int i = 0; i < l_TableName.Length; i++)
                l_TableName[i] = l_DictTable.Rows[i][0].ToString();

            for (int i = 0; i < l_TableName.Length; i++)
            {
                // One request per table: each result row describes one column, and its name is
                // read from the "Field" column, so the array keeps the row order the server
                // returns. A table with no rows gives an empty array, and Dictionary.Add throws if
                // the same table name is listed twice.
                l_DictTable = x_DataBase.SendRequest(MySQLRequestCreator.GetColumn(l_TableName[i]), ManageDataBase.Access.Read);
                string[] l_aColumn = new string[l_DictTable.Rows.Count];
                for (int j = 0; j < l_aColumn.Length; j++)
                {
                    l_aColumn[j] = l_DictTable.Rows[j]["Field"].ToString();
                }
                l_Dictionary.Add(l_TableName[i], l_aColumn);
            }

            // Restores the setting captured at the start, so the schema load leaves DebugMode as
            // the caller had it.
            DebugMode = l_bDebugMode;
            return l_Dictionary;
        }

        /// <summary>
        /// UserAccess property
        /// </summary>
        public static TUserAccess UserAccess
        {
            get
            {
                // Returns null until InitGlobalObject or ResetUserAccess has assigned a value,
                // since only the setter writes the backing field.
                return PrivateUserAccess;
            }
            private set
            {
                // Every assignment invokes ActionOnUserAccessReset synchronously after the value
                // is stored. This includes an assignment of default privileges after a failed
                // lookup.
                PrivateUserAccess = value;
                ActionOnUserAccessReset();
            }
        }

        /// <summary>
        /// Update the user access based on the filter in the data base
        /// </summary>
        /// <param name="x_db"></param>
        /// <returns>A user privileges</returns>
        private static TUserAccess InitUserAccess(ManageDataBase x_db)
        {
            // The default-constructed object is the fallback result: empty names, Select true and
            // every other privilege false. It is returned when there is no connection or the user
            // lookup fails.
            TUserAccess l_Access = new TUserAccess();
            DataTable l_Table = null;

            // Without a connection the defaults are returned at once; ResetUserAccess(null) takes
            // this path.
            if (x_db != null)
            {
                // Matches Username against LogIn.LastUserName. This lookup uses ForceRead access,
                // while the schema requests use Read.
                l_Table = x_db.SendRequest(MySQLRequestCreator.SelectAllInTable("Users", MySQLRequestCreator.CreateCondition("Users", "Username", LogIn.LastUserName)),
                ManageDataBase.Access.ForceRead);
                // Exactly one matching row is required; zero rows or several rows show an error
                // dialog and then fall back to the defaults.
                if (l_Table.Rows.Count != 1)
                {
                    CustomMessage.MessageDetails.Show("Error user", "The username was not found in the database\n",
                        new string[] { "User not found : " + LogIn.LastUserName},
                        MessageBoxIcon.Error, true, MessageBoxButtons.OK);
                    return l_Access;
                }
                
            }
            else
                return l_Access;

            l_Access = new TUserAccess()
            {
                Username = LogIn.LastUserName,
                WindowsName = (l_Table.Columns.Contains("WindowsName")) ? l_Table.Rows[0]["WindowsName"].ToString() : "",
                MailAddress = (l_Table.Columns.Contains("MailAddress")) ? l_Table.Rows[0]["MailAddress"].ToString() : "",
                ArchiveProtect = (l_Table.Columns.Contains("ArchiveProtect")) ? l_Table.Rows[0]["ArchiveProtect"].ToString() == true.ToString() : false,
                Delete = (l_Table.Columns.Contains("Delete")) ?  l_Table.Rows[0]["Delete"].ToString() == true.ToString() : false,
                Select = ( l_Table.Columns.Contains("Select")) ?  l_Table.Rows[0]["Select"].ToString() == true.ToString() : false,
                Update = (l_Table.Columns.Contains("Update")) ?  l_Table.Rows[0]["Update"].ToString() == true.ToString() : false,
                Insert = (l_Table.Columns.Contains("Insert")) ?  l_Table.Rows[0]["Insert"].ToString() == true.ToString() : false,
                Alter = (l_Table.Columns.Contains("Alter")) ?  l_Table.Rows[0]["Alter"].ToString() == true.ToString() : false,
                Drop = (l_Table.Columns.Contains("Drop")) ? l_Table.Rows[0]["Drop"].ToString() == true.ToString() : false,
                ExportFile = (l_Table.Columns.Contains("ExportFile")) ? l_Table.Rows[0]["ExportFile"].ToString() == true.ToString() : false,
                AdminPanel = (l_Table.Columns.Contains("AdminPanel")) ? l_Table.Rows[0]["AdminPanel"].ToString() == true.ToString() : false,
                UserTools = (l_Table.Columns.Contains("UserTools")) ? l_Table.Rows[0]["UserTools"].ToString() == true.ToString() : false,
                TableTools = (l_Table.Columns.Contains("TableTools")) ? l_Table.Rows[0]["TableTools"].ToString() == true.ToString() : false,
                CryptTools = (l_Table.Columns.Contains("CryptTools")) ? l_Table.Rows[0]["CryptTools"].ToString() == true.ToString() : false,
                ExportTable = (l_Table.Columns.Contains("ExportTable")) ? l_Table.Rows[0]["ExportTable"].ToString() == true.ToString() : false,
                ImportTable = (l_Table.Columns.Contains("ImportTable")) ? l_Table.Rows[0]["ImportTable"].ToString() == true.ToString() : false,
                DeleteStock = (l_Table.Columns.Contains("DeleteStock")) ?l_Table.Rows[0]["DeleteStock"].ToString() == true.ToString() : false,
                InsertStock = (l_Table.Columns.Contains("InsertStock")) ? l_Table.Rows[0]["InsertStock"].ToString() == true.ToString() : false,
                UpdateStock =(l_Table.Columns.Contains("UpdateStock")) ? l_Table.Rows[0]["UpdateStock"].ToString() == true.ToString() : false,
                DeleteBOM = (l_Table.Columns.Contains("DeleteBOM")) ? l_Table.Rows[0]["DeleteBOM"].ToString() == true.ToString() : false,
                InsertBOM = (l_Table.Columns.Contains("InsertBOM")) ? l_Table.Rows[0]["InsertBOM"].ToString() == true.ToString() : false,
                UpdateBOM = (l_Table.Columns.Contains("UpdateBOM")) ? l_Table.Rows[0]["UpdateBOM"].ToString() == true.ToString() : false,
                Librarian = (l_Table.Columns.Contains("Librarian")) ? l_Table.Rows[0]["Librarian"].ToString() == true.ToString() : false,
                PCBA = (l_Table.Columns.Contains("PCBA")) ? l_Table.Rows[0]["PCBA"].ToString() == true.ToString() : false,
                Version = (l_Table.Columns.Contains("Version")) ? l_Table.Rows[0]["Version"].ToString() : "0.0.0.0"
            };

            return l_Access;
        }

        /// <summary>
        /// On user privileges reset/set, actions subscribe to this actions here
        /// </summary>
        public static Action ActionOnUserAccessReset = new Action(() => { return; });

        /// <summary>
        /// Update the user access
        /// </summary>
        /// <param name="x_DataBase"></param>
        public static void ResetUserAccess(ManageDataBase x_DataBase)
        {
            // Rebuilds only the privileges for LogIn.LastUserName and leaves DataTableField as it
            // is. A null database gives default privileges and still fires
            // ActionOnUserAccessReset.
            UserAccess = InitUserAccess(x_DataBase);
        }

        /// <summary>
        /// Increment number of form opened
        /// </summary>
        /// <param name="x_strForm"></param>
        public static void NewFormOpened(Form x_strForm)
        {
            // The counter is keyed by Form.Name, so all forms sharing a Name share one counter. It
            // is incremented before the limit check.
            if (!WindowsOpened.ContainsKey(x_strForm.Name))
                WindowsOpened.Add(x_strForm.Name, 1);
            else
                WindowsOpened[x_strForm.Name]++;

            // With MaxWindows 3, the fourth open raises the count to 4 and that form is closed at
            // once. The increment is kept, so the count stays 4 until ClosedForm is called for
            // that name.
            if (WindowsOpened[x_strForm.Name] > MaxWindows)
            {
                // Close runs before the warning is shown, so the rejected form is already closing
                // when the blocking message box appears.
                x_strForm.Close();
                MessageBox.Show("Too many form '" + x_strForm.Name + "' has been opened\nClose one of them before re-opening a new form", "Form overflow", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Decrement number of form opened
        /// </summary>
        /// <param name="x_strFormName"></param>
        public static void ClosedForm(string x_strFormName)
        {
            // Names never counted are ignored, and the count never drops below 0; extra calls at 0
            // have no effect.
            if (WindowsOpened.ContainsKey(x_strFormName))
                WindowsOpened[x_strFormName] = (WindowsOpened[x_strFormName] > 0) ? WindowsOpened[x_strFormName] - 1 : 0;
        }

        /// <summary>
        /// MySQL Data types
        /// </summary>
        public static string[] MySQLDataType { get; } = new string[] {
                    "TINYINT", "SMALLINT", "MEDIUMINT", "INT", "BIGINT",
                    "DECIMAL", "FLOAT", "DOUBLE", "REAL", "BIT",
                    "BOOLEAN", "SERIAL","DATE", "DATETIME", "TIMESTAMP",
                    "TIME","YEAR", "CHAR", "VARCHAR", "TINYTEXT",
                    "TEXT","MEDIUMTEXT", "LONGTEXT", "BINARY", "VARBINARY",
                    "TINYBLOB","MEDIUMBLOB", "BLOB", "LONGBLOB"
                };

        /// <summary>
        /// Help text for the types in MySQLDataType that take a length argument X. Types without an
        /// entry would make the indexer throw KeyNotFoundException, so lookups need ContainsKey or
        /// TryGetValue.
        /// </summary>
        public static Dictionary<string, string> MySQLDataTypeLength { get; } = new Dictionary<string, string>() {
                    {"BIT", "Storing X bits per value, maximum is 64" },
                    {"CHAR", "String length, maximum is 255" },
                    {"VARCHAR", "Variable string length where X is the\neffective max length\nmaximum is 65,535" },
                    {"BINARY", "Stores byte, maximum is 255" },
                    {"VARBINARY", "Variable byte length where X is the\neffective max length\nmaximum is 65,535"},
                };

        /// <summary>
        /// Class that defines all privileges or a user
        /// </summary>
        public class TUserAccess
        {
            /// <summary>
            /// Username of the users
            /// </summary>
            public string Username;
            /// <summary>
            /// WindowsName of the users
            /// </summary>
            public string WindowsName;
            /// <summary>
            /// Privilege : Archive protection
            /// </summary>
            public bool ArchiveProtect;
            /// <summary>
            /// Privilege : Delete
            /// </summary>
            public bool Delete;
            /// <summary>
            /// Privilege : Select
            /// </summary>
            public bool Select;
            /// <summary>
            /// Privilege : Update
            /// </summary>
            public bool Update;
            /// <summary>
            /// Privilege : Insert
            /// </summary>
            public bool Insert;
            /// <summary>
            /// Privilege : Alter
            /// </summary>
            public bool Alter;
            /// <summary>
            /// Privilege : Drop
            /// </summary>
            public bool Drop;
            /// <summary>
            /// Privilege : PCBA
            /// </summary>
            public bool PCBA;
            /// <summary>
            /// Allow export data base in CSV format
            /// </summary>
            public bool ExportFile;
            /// <summary>
            /// Allow open admin panel from the toolbox
            /// </summary>
            public bool AdminPanel;
            /// <summary>
            /// Allow to open user tools
            /// </summary>
            public bool UserTools;
            /// <summary>
            /// Allow to open table statistics
            /// </summary>
            public bool TableTools;
            /// <summary>
            /// Allow to open crypt tools
            /// </summary>
            public bool CryptTools;
            /// <summary>
            /// Allow to open backup/restore panel
            /// </summary>
            public bool ExportTable;
            /// <summary>
            /// Allow to open backup/restore panel
            /// </summary>
            public bool ImportTable;
            /// <summary>
            /// Allow to delete a stock product manually
            /// </summary>
            public bool DeleteStock;

            /// <summary>
            /// Allow to update a stock product manually
            /// </summary>
            public bool UpdateStock;
            /// <summary>
            /// Allow to insert a stock product manually
            /// </summary>
            public bool InsertStock;
            /// <summary>
            /// Allow to delete a pcba in the BOM
            /// </summary>
            public bool DeleteBOM;
            /// <summary>
            /// Allow to update a pcba in the BOM
            /// </summary>
            public bool UpdateBOM;
            /// <summary>
            /// Allow to add a pcba in the BOM
            /// </summary>
            public bool InsertBOM;
            /// <summary>
            /// Privilege : Librarian
            /// </summary>
            public bool Librarian;
            /// <summary>
            /// Mail address of the users
            /// </summary>
            public string MailAddress;
            /// <summary>
            /// Version of the user
            /// </summary>
            public string Version;

            /// <summary>
            /// Builds a readable list of the privileges that are granted.
            /// </summary>
            public override string ToString()
            {
                string l_strAccess = "Permission for the user " + Username + " : ";

                // Reflection takes the public instance fields and keeps only the bool ones, so
                // Username, WindowsName, MailAddress and Version never appear. Each true privilege
                // is appended as its field name plus a comma, in the order reflection returns the
                // fields.
                foreach (FieldInfo l_Privilege in from FieldInfo x_Type in GetType().GetFields() where (x_Type.FieldType == typeof(bool)) select x_Type)
                    l_strAccess += (l_Privilege.GetValue(this).ToString() == true.ToString()) ? l_Privilege.Name + "," : "";

                // If nothing was appended, Split yields one part and the no-permission sentence
                // replaces the text; otherwise the trailing comma is trimmed. Example: with only
                // Select true, the result is "Permission for the user <Username> : Select".
                l_strAccess = (l_strAccess.Split(',').Length > 1) ? l_strAccess.TrimEnd(',') : "The user " + Username + " has no permission";

                return l_strAccess;
            }

            /// <summary>
            /// Generate the access privileges for the specific user
            /// </summary>
            public TUserAccess()
            {
                // Select is the only privilege granted by default, so the fallback returned by
                // InitUserAccess still allows reading.
                Username = "";
                WindowsName = "";
                MailAddress = "";
                ArchiveProtect = false;
                Delete = false;
                Select = true;
                Update = false;
                Insert = false;
                Alter = false;
                Drop = false;
                PCBA = false;
                ExportFile = false;
                AdminPanel = false;
                UserTools = false;
                TableTools = false;
                CryptTools = false;
                ExportTable = false;
                ImportTable = false;
                DeleteStock = false;
                UpdateStock = false;
                InsertStock = false;
                DeleteBOM = false;
                UpdateBOM = false;
                InsertBOM = false;
                Version = "0.0.0.0";
            }
        }

        /// <summary>
        /// Used only by InitGlobalObjectTest to build table names. As a static initializer, it is
        /// assigned before that method can read it.
        /// </summary>
        private static int InitChar = 65;
    }
}
