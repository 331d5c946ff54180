using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MySql.Data.Types;
using Tools.CustomMessage;

namespace Tools
{
    /// <summary>
    /// Gateway to the MySQL/MariaDB database. One object is shared by the whole program; every
    /// request opens its own pooled connection, so Open and Close only test that the server can
    /// be reached.
    /// </summary>
    public class ManageDataBase
    {
        /// <summary>
        /// Access level a request is sent with. Read checks the user's right for the request type;
        /// Write, ExclusiveWrite and RetrieveAndEdit check it and also log the request through
        /// ManageLog; ForceRead and ForceWrite do neither (used before login and by ManageLog
        /// itself). The last names are other spellings used by some callers.
        /// </summary>
        public enum Access
        {
            Read,
            Write,
            ForceRead,
            ForceWrite,
            RetrieveAndEdit,
            ExclusiveWrite,
            Select = Read,
            Update = Write,
            Delete = Write,
            WRITE = Write,
            User = Write,
            UserRights = ForceRead
        }

        /// <summary>
        /// Kind of request, read from its first keyword
        /// </summary>
        public enum RequestType
        {
            Select,
            Insert,
            Update,
            Delete,
            Alter,
            Drop,
            Undefined
        }

        /// <summary>
        /// Connection string built from the login information
        /// </summary>
        private readonly string m_strConnectionString;

        /// <summary>
        /// Connection opened by Open, only to test that the database is reachable
        /// </summary>
        private MySqlConnection m_Connection;

        /// <summary>
        /// Keep the login information of the database
        /// </summary>
        /// <param name="x_info">Server, port, database, user, password and character set</param>
        public ManageDataBase(LogInInformation x_info)
        {
            MySqlConnectionStringBuilder l_builder = new MySqlConnectionStringBuilder()
            {
                Server = x_info.Server,
                Port = (uint)x_info.Port,
                Database = x_info.Database,
                UserID = x_info.UserID,
                Password = x_info.Password,
                CharacterSet = string.IsNullOrEmpty(x_info.CharacterSet) ? "utf8mb4" : x_info.CharacterSet,
                // ManageStock sends "SET @`item_num`=0; SELECT @`item_num` := ..."
                AllowUserVariables = true,
                // Old rows may hold 0000-00-00 dates (see Utils.UpdateDateType): they are read as
                // DateTime.MinValue instead of throwing.
                ConvertZeroDateTime = true
            };
            m_strConnectionString = l_builder.ConnectionString;
        }

        /// <summary>
        /// Open the connection to check that the database can be reached
        /// </summary>
        /// <returns><see langword="true"/> if the connection is opened</returns>
        public bool Open()
        {
            bool l_bOpened = false;
            try
            {
                m_Connection = new MySqlConnection(m_strConnectionString);
                m_Connection.Open();
                l_bOpened = true;
            }
            catch (Exception l_ex)
            {
                MessageDetails.Show("Connection error", "The connection to the database failed\n", new string[] { l_ex.Message }, MessageBoxIcon.Error, true, MessageBoxButtons.OK);
            }
            return l_bOpened;
        }

        /// <summary>
        /// Close the connection opened by Open
        /// </summary>
        public void Close()
        {
            m_Connection?.Close();
        }

        /// <summary>
        /// Send any request and return its result
        /// </summary>
        /// <param name="x_strRequest">SQL request, several statements allowed</param>
        /// <param name="x_access">Access level (see <see cref="Access"/>)</param>
        /// <returns>The first result set; an empty table for other requests, a refused or a failed one</returns>
        public DataTable SendRequest(string x_strRequest, Access x_access = Access.Read)
        {
            DataTable l_Table = new DataTable();
            Execute(x_strRequest, x_access, l_command =>
            {
                using (MySqlDataAdapter l_adapter = new MySqlDataAdapter(l_command))
                {
                    l_adapter.Fill(l_Table);
                }
            });
            return l_Table;
        }

        /// <summary>
        /// Send an UPDATE (or any statement without result)
        /// </summary>
        /// <returns>Number of rows changed, 0 when refused or failed</returns>
        public int SendUpdateRequest(string x_strRequest, Access x_access)
        {
            int l_iRows = 0;
            Execute(x_strRequest, x_access, l_command => { l_iRows = l_command.ExecuteNonQuery(); });
            return l_iRows;
        }

        /// <summary>
        /// Send an INSERT
        /// </summary>
        /// <returns>Id given to the new row by AUTO_INCREMENT, -1 when refused or failed</returns>
        public long SendInsertRequest(string x_strRequest, Access x_access)
        {
            long l_iID = -1;
            Execute(x_strRequest, x_access, l_command =>
            {
                l_command.ExecuteNonQuery();
                l_iID = l_command.LastInsertedId;
            });
            return l_iID;
        }

        /// <summary>
        /// Check if the table exists in the database
        /// </summary>
        public bool TableExist(string x_strTable)
        {
            return SendRequest("SELECT `TABLE_NAME` FROM information_schema.TABLES WHERE `TABLE_SCHEMA`=DATABASE() AND `TABLE_NAME`='"
                + MySqlHelper.EscapeString(x_strTable) + "';", Access.ForceRead).Rows.Count > 0;
        }

        /// <summary>
        /// Check if the field exists in the table
        /// </summary>
        public bool FieldExist(string x_strTable, string x_strField)
        {
            return TypeField(x_strTable, x_strField) != "";
        }

        /// <summary>
        /// Type of a field as MySQL writes it, for example "tinyint(1)" or "varchar(45)"
        /// </summary>
        /// <returns>The type, "" when the field does not exist</returns>
        public string TypeField(string x_strTable, string x_strField)
        {
            DataTable l_Table = SendRequest("SELECT `COLUMN_TYPE` FROM information_schema.COLUMNS WHERE `TABLE_SCHEMA`=DATABASE() AND `TABLE_NAME`='"
                + MySqlHelper.EscapeString(x_strTable) + "' AND `COLUMN_NAME`='" + MySqlHelper.EscapeString(x_strField) + "';", Access.ForceRead);
            return l_Table.Rows.Count > 0 ? l_Table.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Number of rows of a table
        /// </summary>
        public int NumberRows(string x_strTable)
        {
            DataTable l_Table = SendRequest("SELECT COUNT(*) FROM `" + x_strTable + "`;", Access.Read);
            return l_Table.Rows.Count > 0 ? Convert.ToInt32(l_Table.Rows[0][0]) : 0;
        }

        /// <summary>
        /// Write a SQL dump (structure and rows) in the folder, that ImportFile can read back
        /// </summary>
        /// <param name="x_strFolder">Folder of the new file</param>
        /// <param name="x_tables">Tables to export, <see langword="null"/> for the whole database</param>
        public void ExportFile(string x_strFolder, List<string> x_tables)
        {
            List<string> l_lstTables = x_tables;
            if (l_lstTables == null)
            {
                l_lstTables = new List<string>();
                foreach (DataRow l_row in SendRequest(MySQLRequestCreator.GetTable(), Access.Read).Rows)
                    l_lstTables.Add(l_row[0].ToString());
            }

            StringBuilder l_sbDump = new StringBuilder();
            l_sbDump.AppendLine("-- Export of " + new MySqlConnectionStringBuilder(m_strConnectionString).Database + " " + Global.CurrentDateTime);
            l_sbDump.AppendLine("SET NAMES utf8mb4;");
            l_sbDump.AppendLine("SET FOREIGN_KEY_CHECKS=0;");
            foreach (string l_strTable in l_lstTables)
            {
                DataTable l_Create = SendRequest("SHOW CREATE TABLE `" + l_strTable + "`;", Access.Read);
                if (l_Create.Rows.Count == 0)
                    continue;
                l_sbDump.AppendLine();
                l_sbDump.AppendLine("DROP TABLE IF EXISTS `" + l_strTable + "`;");
                l_sbDump.AppendLine(l_Create.Rows[0][1].ToString() + ";");

                DataTable l_Rows = SendRequest(MySQLRequestCreator.SelectAllInTable(l_strTable), Access.Read);
                if (l_Rows.Rows.Count == 0)
                    continue;
                string[] l_strColumns = new string[l_Rows.Columns.Count];
                for (int i = 0; i < l_strColumns.Length; i++)
                    l_strColumns[i] = "`" + l_Rows.Columns[i].ColumnName + "`";
                foreach (DataRow l_row in l_Rows.Rows)
                {
                    string[] l_strValues = new string[l_strColumns.Length];
                    for (int i = 0; i < l_strValues.Length; i++)
                        l_strValues[i] = DumpValue(l_row[i]);
                    l_sbDump.AppendLine("INSERT INTO `" + l_strTable + "` (" + string.Join(", ", l_strColumns) + ") VALUES (" + string.Join(", ", l_strValues) + ");");
                }
            }
            l_sbDump.AppendLine();
            l_sbDump.AppendLine("SET FOREIGN_KEY_CHECKS=1;");

            string l_strFile = Path.Combine(x_strFolder, new MySqlConnectionStringBuilder(m_strConnectionString).Database + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".sql");
            try
            {
                File.WriteAllText(l_strFile, l_sbDump.ToString(), new UTF8Encoding(false));
            }
            catch (Exception l_ex)
            {
                MessageDetails.Show("Export error", "The file cannot be written\n", new string[] { l_strFile, l_ex.Message }, MessageBoxIcon.Error, true, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Run a SQL script (for example a file written by ExportFile)
        /// </summary>
        /// <param name="x_strSqlFile">Path of the .sql file</param>
        /// <returns><see langword="true"/> if the whole script ran</returns>
        public bool ImportFile(string x_strSqlFile)
        {
            bool l_bDone = false;
            try
            {
                using (MySqlConnection l_connection = new MySqlConnection(m_strConnectionString))
                {
                    MySqlScript l_script = new MySqlScript(l_connection, File.ReadAllText(x_strSqlFile));
                    l_script.Execute();
                    l_bDone = true;
                }
            }
            catch (Exception l_ex)
            {
                MessageDetails.Show("Import error", "The file cannot be imported\n", new string[] { x_strSqlFile, l_ex.Message }, MessageBoxIcon.Error, true, MessageBoxButtons.OK);
            }
            return l_bDone;
        }

        /// <summary>
        /// Kind of request read from its first keyword: SELECT/SHOW, INSERT, UPDATE, DELETE/TRUNCATE,
        /// ALTER/CREATE, DROP; anything else (SET ...) is Undefined
        /// </summary>
        public static RequestType GetRequestType(string x_strRequest)
        {
            string l_strRequest = (x_strRequest ?? "").TrimStart(' ', '\t', '\r', '\n', '(').ToUpper();
            string l_strKeyword = l_strRequest.Split(' ', '\t', '\r', '\n', ';', '(')[0];
            switch (l_strKeyword)
            {
                case "SELECT":
                case "SHOW":
                    return RequestType.Select;
                case "INSERT":
                    return RequestType.Insert;
                case "UPDATE":
                    return RequestType.Update;
                case "DELETE":
                case "TRUNCATE":
                    return RequestType.Delete;
                case "ALTER":
                case "CREATE":
                    return RequestType.Alter;
                case "DROP":
                    return RequestType.Drop;
                default:
                    return RequestType.Undefined;
            }
        }

        /// <summary>
        /// Check the user's right, log, and run the request with x_action on a new command.
        /// The right is checked by request type and only once a user is known (Global.UserAccess
        /// is null before the login).
        /// </summary>
        private void Execute(string x_strRequest, Access x_access, Action<MySqlCommand> x_action)
        {
            bool l_bForce = x_access == Access.ForceRead || x_access == Access.ForceWrite;
            bool l_bLog = !l_bForce && x_access != Access.Read && Global.UserAccess != null;
            if (!l_bForce && Global.UserAccess != null)
            {
                RequestType l_type = GetRequestType(x_strRequest);
                if (!Utils.CheckUserAccessRequest(l_type, ManageLog.GetMainTable(x_strRequest, l_type)))
                {
                    MessageDetails.Show("Access denied", "Sorry but you don't have the access for this request type", Global.UserAccess.ToString().Replace(":", ":,").Split(','), MessageBoxIcon.Error, false, MessageBoxButtons.OK);
                    return;
                }
            }

            // An update or a delete is parsed before it runs (ManageLog reads the old row), an
            // insert after it (ManageLog reads the new row for a key the database gives)
            bool l_bInsert = GetRequestType(x_strRequest) == RequestType.Insert;
            if (l_bLog && !l_bInsert)
                ManageLog.InitLog(this, x_strRequest);
            try
            {
                using (MySqlConnection l_connection = new MySqlConnection(m_strConnectionString))
                using (MySqlCommand l_command = new MySqlCommand(x_strRequest, l_connection))
                {
                    l_connection.Open();
                    x_action(l_command);
                }
            }
            catch (MySqlException l_ex)
            {
                MessageDetails.Show("Request error", "The request failed\n" + l_ex.Message, x_strRequest.Split('\n'), MessageBoxIcon.Error, false, MessageBoxButtons.OK);
                return;
            }
            if (l_bLog && l_bInsert)
                ManageLog.InitLog(this, x_strRequest);
            if (l_bLog)
                ManageLog.SetLog(this);
        }

        /// <summary>
        /// Value written in the dump for one cell
        /// </summary>
        private static string DumpValue(object x_value)
        {
            if (x_value == null || x_value == DBNull.Value)
                return "NULL";
            if (x_value is bool)
                return (bool)x_value ? "1" : "0";
            if (x_value is DateTime)
                return "'" + ((DateTime)x_value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            if (x_value is MySqlDateTime)
                return ((MySqlDateTime)x_value).IsValidDateTime ? DumpValue(((MySqlDateTime)x_value).GetDateTime()) : "'0000-00-00 00:00:00'";
            if (x_value is byte[])
                return ((byte[])x_value).Length == 0 ? "''" : "0x" + BitConverter.ToString((byte[])x_value).Replace("-", "");
            if (x_value is IFormattable)
                return "'" + ((IFormattable)x_value).ToString(null, CultureInfo.InvariantCulture) + "'";
            return "'" + MySqlHelper.EscapeString(x_value.ToString()) + "'";
        }
    }
}
