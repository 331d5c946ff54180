/*
 * Loads JSONParameters from a file and checks list and filter definitions against the connected
 * database. Every problem is reported in a message box. Checks combine results with &=, so all
 * problems are shown rather than only the first. The table checks use m_ConnectedDatabase, which
 * only the constructor taking a database sets. Besides checking, CheckParamsTable also fills in
 * default column widths, and GetParams applies any non-empty application paths set on this object
 * over the values from the file.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using Tools;

using Newtonsoft.Json;
using System.IO;

namespace ZenreRo
{
    public class ManageParameters
    {
        /// <summary>
        /// An empty string means GetParams keeps the file's value for this path.
        /// </summary>
        public string CadenceInstallDir { get; set; } = "";
        public string Allegro { get; set; } = "";
        public string AllegroViewer { get; set; } = "";
        Tools.ManageDataBase m_ConnectedDatabase;

        /// <summary>
        /// Given to any column found in the database whose Width is 0.
        /// </summary>
        private int m_iDefaultWidthSqlList = 100;

        public ManageParameters()
        {
        }

        public ManageParameters(Tools.ManageDataBase x_ConnectedDatabase)
        {
            m_ConnectedDatabase = x_ConnectedDatabase;
        }

        /// <summary>
        /// Check parameters (Future content to come :) )
        /// </summary>
        /// <param name="x_Params">Parameters to check</param>
        /// <returns>Error in the parameters</returns>
        public bool CheckParams(JSONParameters x_Params)
        {
            // Returns true without inspecting x_Params.
            bool bOk = true;

            return bOk;
        }

        /// <summary>
        /// Function to check parameters in winform
        /// </summary>
        /// <param name="x_SqlListParams">Parameters to check</param>
        /// <returns>Error in the parameters</returns>
        public bool CheckParamsSqlList(SqlListParameters x_SqlListParams)
        {
            // Keeps checking after a failure so every missing table or field gets its own message.
            bool bLastOk = true;
            //Check table
            bLastOk &= CheckParamsTable(x_SqlListParams.SqlList.Tables);

            //Check Association
            if (x_SqlListParams.SqlList.Tables.Length == 1 && x_SqlListParams.SqlList.Associations != null)   //Check if table is use for SmartSqlList
            {
                // A single table with associations also has each association's two table/field
                // endpoints verified.
                bLastOk &= CheckParamsTable(x_SqlListParams.SqlList.Associations);
            }

            if (x_SqlListParams.SqlList.Associations != null)
            {
                // With several tables, n tables are expected to be joined by n-1 associations; for
                // example, 3 tables need 2. A mismatch only warns and does not change the result.
                if (x_SqlListParams.SqlList.Tables.Length != x_SqlListParams.SqlList.Associations.Length + 1 && x_SqlListParams.SqlList.Tables.Length > 1)
                    MessageBox.Show("Number of association might be wrong.\nAn issue could occur.", "Warning SqlListDesign",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
                

            return bLastOk;
        }

        /// <summary>
        /// Function to check parameters for filter
        /// </summary>
        /// <param name="x_FilterParams">The parameter to check</param>
        /// <returns>Error in the parameters</returns>
        public bool CheckParamsFilter(FilterParameters x_FilterParams)
        {
            bool bLastOk = true;

            // The text boxes' tables and fields are checked first, then the filter's counts
            // against them.
            bLastOk &= CheckParamsTable(x_FilterParams.TextBox);
            bLastOk &= CheckParamsFilter(x_FilterParams.Filter, x_FilterParams.TextBox);
            return bLastOk;
        }

        /// <summary>
        /// For the programmer (Check if table or field doesn't exist)
        /// </summary>
        /// <param name="x_Table">Parameters to check</param>
        /// <returns>Check if table exist</returns>
        public bool CheckParamsTable(Table[] x_Table)
        {
            bool bExist = true;
            // A missing table gets one message and its columns are skipped. Each missing field
            // gets its own message.
            for (int i = 0; i < x_Table.Length; i++)
            {
                if (!m_ConnectedDatabase.TableExist(x_Table[i].TableName))
                {
                    bExist = false;
                    MessageBox.Show("Table \"" + x_Table[i].TableName + "\" doesn't exist", "Error table",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    for (int x = 0; x < x_Table[i].Columns.Length; x++)
                    {
                        if (!m_ConnectedDatabase.FieldExist(x_Table[i].TableName, x_Table[i].Columns[x].Field))
                        {
                            bExist = false;
                            MessageBox.Show("Field \"" + x_Table[i].Columns[x].Field + "\" in the table \"" + x_Table[i].TableName + "\" doesn't exist", "Error field",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            if (x_Table[i].Columns[x].Width == 0)
                            {
                                // Writes into the caller's Column objects, so widths of 0 come
                                // back as 100.
                                x_Table[i].Columns[x].Width = m_iDefaultWidthSqlList;
                            }
                        }
                        
                    }
                } 
            }
                
            return bExist;
        }

        /// <summary>
        /// For the programmer (Check if table or field doesn't exist)
        /// </summary>
        /// <param name="x_Association">Parameters to check</param>
        /// <returns>Check if table exist</returns>
        public bool CheckParamsTable(Association x_Association)
        {
            // Each association end becomes a one-column table so that both joined fields are
            // checked to exist.
            return CheckParamsTable(new Table[2] {
                new Table{ Columns = new Column[1]{new Column{ Field = x_Association.Field1} }, TableName = x_Association.TableName1},
                new Table{ Columns = new Column[1]{new Column{ Field = x_Association.Field2} }, TableName = x_Association.TableName2}
            });
        }

        public bool CheckParamsTable(Association[] x_Association)
        {
            bool bExist = true;
            for(int i = 0; i < x_Association.Length; i++)
            {
                bExist &= CheckParamsTable(x_Association[i]);
            }
            return bExist;
        }

        public bool CheckParamsTable(ParamsTextBox x_Params)
        {
            // The text box's table and field are wrapped as a one-column table.
            return CheckParamsTable(new Table[1] {
                new Table{ Columns = new Column[1]{new Column{ Field = x_Params.Field} }, TableName = x_Params.TableName} });
        }

        public bool CheckParamsTable(ParamsTextBox[] x_Params)
        {
            bool bExist = true;
            for (int i = 0; i < x_Params.Length; i++)
            {
                bExist &= CheckParamsTable(x_Params[i]);
            }
            return bExist;
        }

        /// <summary>
        /// Check that parameters are coherent (for programmer)
        /// </summary>
        /// <param name="x_Params">Parameters to check</param>
        /// <param name="x_ParamsLength">TextBox' name</param>
        /// <returns>Returns true if it succeed</returns>
        public bool CheckParamsFilter(ParamsFilter x_Params, ParamsTextBox[] x_ParamsLength)
        {
            bool bOk = true;
            // A filter asking for more text boxes than are defined fails; for example, NbTextBox 3
            // with 2 entries.
            if (x_Params.NbTextBox > x_ParamsLength.Length)
            {
                MessageBox.Show("Number of TextBox is too low", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bOk = false;
            }

            // Every declared column needs a width entry.
            if (x_Params.NbColumn > x_Params.WidthColumn.Length)
            {
                MessageBox.Show("Number of columns width is too low", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bOk = false;
            }
                
            return bOk;
        }

        public void ClipBoardSqlList(JSONParameters x_Params)
        {
            // Converted to a JObject so its top-level properties can be walked by name.
            JObject jsonParams =  JObject.FromObject(x_Params);

            String caption = "";
            String jsonString = "";
            // Each of these names gives one True/False column in the clipboard report.
            string[] Link = { "Part Number", "Case", "MfrPartNumber", "PCBAssembly", "PartNumberAssembly", "Stock", "MFGorder" };
            foreach (JProperty property in jsonParams.Properties())
            {
                // Only properties whose name contains SqlList produce a report row.
                if (property.Name.Contains("SqlList"))
                {
                    caption += property.Name;
                    jsonString = property.Value.ToString();

                    for (int j = 0; j < Link.Length; j++)
                    {
                        // A plain substring test on the property's whole JSON text, so the name
                        // counts wherever it appears, including inside a longer word.
                        if (jsonString.Contains(Link[j]))
                        {
                            caption += "\tTrue";
                        }
                        else
                        {
                            caption += "\tFalse";
                        }
                    }
                    caption += "\n";
                }
            }
            // Rows have the form "name\tTrue\tFalse…" with one line per matching property, ready
            // to paste as a table.
            Clipboard.SetText(caption);
        }

        /// <summary>
        /// Check and get Parameters
        /// </summary>
        /// <param name="x_strPath">Path of parameters file</param>
        /// <returns>Parameters</returns>
        public JSONParameters GetParams(string x_strPath)
        {
            JSONParameters params_JSON = null;
            try
            {
                // read JSON directly from a file
                params_JSON = JsonConvert.DeserializeObject<JSONParameters>(File.ReadAllText(x_strPath));
            }
            catch (JsonException ex)
            {
                // Only JSON errors are caught here; the message is shown and the method goes on
                // with null. File read errors propagate to the caller.
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            //Overwrite variable by constructor
            if (params_JSON != null)
            {
                // The path properties set on this object take precedence over the file's
                // Applications values.
                if (CadenceInstallDir != "") params_JSON.Applications.CadenceInstallDir = CadenceInstallDir;
                if (Allegro != "") params_JSON.Applications.Allegro = Allegro;
                if (AllegroViewer != "") params_JSON.Applications.AllegroViewer = AllegroViewer;
            }

            // Null when deserialisation failed or the file held no object.
            return params_JSON;
        }
    }
}
