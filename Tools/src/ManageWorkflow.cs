using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Tools.CustomMessage;

namespace Tools
{
    /// <summary>
    /// Manage the storage (any change) and log of part, MPN and case status
    /// </summary>
    public static partial class ManageWorkflow
    {
        // Raised exceptions
        public class WorkflowException : Exception
        {
            /// <summary>
            /// Thrown by CheckToBeVerifiedPN when a PN cannot be moved to 'Verified'. The message
            /// is written to be shown to the user as is.
            /// </summary>
            public WorkflowException(string message) : base(message) { }
        }

        /// <summary>
        /// Enum to know the action status of any part/MPN/case general or detailed settings button
        /// </summary>
        public enum ActionStatus
        {
            /// <summary>
            /// Callers must not perform the action.
            /// </summary>
            False,       // action unauthorized
            /// <summary>
            /// Callers perform the action and leave the workflow status as it is.
            /// </summary>
            True,        // action authorized
            /// <summary>
            /// Callers perform the action but must also move the item to another status first:
            /// 'Modified', 'To Be Deleted' or 'Updated', depending on the check that returned it.
            /// </summary>
            ChangeStatus, // action authorized but changing the workflow status

            // Names used by the callers for the same three answers
            NotAllowed = False, Inhibted = False, Failed = False, Denied = False,
            Allowed = True, Modify = True, Success = True, Done = True,
            AllowedWithStatusChange = ChangeStatus, ModifyWithWarning = ChangeStatus,
            SuccessWithWorkflow = ChangeStatus, AskSupplementaryAction = ChangeStatus
        }

        /// <summary>
        /// Enum to know the type of conditions to take into account during the filtering for the workflow log
        /// </summary>
        public enum CurrentConditions
        {
            /// <summary>
            /// These values are keys into m_workflowLogFilterIndex, which maps Type to text box 0
            /// and Reference to text box 1 of FilterParams. Nb has no entry there, so looking it up
            /// fails.
            /// </summary>
            Type,      // 0
            Reference, // 1
            Nb         // 2
        };

        /// <summary>
        /// Type of item tracked by the workflow
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Member names are stored as text in the LogWorkflow Type column via ToString() and
            /// matched again in RenameLogEntries and the log queries. Renaming a member breaks the
            /// link with existing log rows.
            /// The other names are those of the callers. ToString() of a value with several
            /// names returns the one Enum's binary search lands on, so each name stored above is
            /// placed where it lands: check it again when a name is added.
            /// </summary>
            PN = 0,
            Part = PN,
            MPN = 1,
            Mates = MPN,
            CaseDB = Case,
            Case = 2,
            MPNPN = PNAssembly,
            PNA = PNAssembly,
            PNAssembly = 3,

            /// <summary>
            /// Tabs without workflow (no table, nothing logged)
            /// </summary>
            LaunchPcb = 4,
            LaunchLot = 5
        }

        /// <summary>
        /// Workflow status of an item
        /// </summary>
        public enum WorkflowStatus
        {
            Unknow = NotFound,
            /// <summary>
            /// The numeric values are written to the WorkflowStatus columns and to
            /// PreviousStatus/NextStatus in LogWorkflow, so they must not be renumbered. NotFound
            /// is only used here as a "no filter / not requested" marker for optional parameters.
            /// The other names are those of the callers. ToString() must give the names of the
            /// WorkflowStatus table (compared as text, shown in messages), so each of them is
            /// placed where Enum's binary search lands: check it again when a name is added.
            /// </summary>
            NotFound = -1,
            /// <summary>
            /// Returned by GetCurrentStatus, GetPreviousStatus and GetLastApprovedOrVerifiedStatus
            /// when the item or log row does not exist, or when the type has no table.
            /// </summary>
            NA = 0,
            None = NA,
            New = 1,
            MPN_New = New,
            /// <summary>
            /// New item still being completed by its user (a new PN, a copied MPN)
            /// </summary>
            ModifiedInternaly = New,
            Verified = 2,
            ProductionReleasedLimited = Verified,
            ProductionReleased = Approved,
            Approved = 3,
            /// <summary>
            /// PCB, PCB Stencil and PCBA part numbers, released without the workflow
            /// </summary>
            Released = Approved,
            Modified = 4,
            Deleted = 5,
            MPN_Deleted = Deleted,
            /// <summary>
            /// Case deleted
            /// </summary>
            Closed = Deleted,
            ToBeVerified = 6,
            ToBeDeleted = 7,
            MPN_ToBeDeleted = ToBeDeleted,
            Rejected = 8,
            Updated = 9,
            NotTracked = 10,

            /// <summary>
            /// Only in the attachment conditions "Approved|ApprovedInBOM": no row has it
            /// </summary>
            ApprovedInBOM = 11
        }

        /// <summary>
        /// Link id conditions:
        /// 0 -> type
        /// 1 -> reference
        /// </summary>
        public static Dictionary<CurrentConditions, int> WorkflowLogFilterIndex
        { get { return m_workflowLogFilterIndex; } }

        /// <summary>
        /// Store all the colors in a Dictionary
        /// </summary>
        public static Dictionary<string, Color> WorkflowColors
        { get { return m_colorDictionary; } }

        /// <summary>
        /// Store all the colors in an array
        /// </summary>
        public static Color[] WorkflowColorsArray
        { get { return m_colorArray; } }

        /// <summary>
        /// Filter parameters for the workflow log
        /// </summary>
        public static FilterParameters FilterParams
        { get; private set; }

        /// <summary>
        /// The Sql list parameters for the list of workflow log
        /// </summary>
        public static SqlListParameters SqlListParams
        { get; private set; }

        /// <summary>
        /// A table converter from table type to the actual table name
        /// </summary>
        public static Dictionary<Type, string> TableDictionary
        { get { return m_table; } }

        /// <summary>
        /// A condition converter from table type to the actual table condition field
        /// </summary>
        public static Dictionary<Type, string> ConditionFieldDictionary
        { get { return m_conditionField; } }

        //////////////////////////////////////////////////
        // Public functions
        //////////////////////////////////////////////////

        /// <summary>
        /// Initialization function
        /// </summary>
        public static void Init(ManageDataBase x_DataBase)
        {
            // Set the connected database
            m_ConnectedDataBase = x_DataBase;

            // Initialize the simpilification class
            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);

            // The workflog filter parameters
            FilterParams = new FilterParameters()
            {
                TextBox = new ParamsTextBox[]
                {
                    new ParamsTextBox(){ TableName = "LogWorkflow", Field = "Type", 
                        Type = ParamsTextBox.InputType.SmartTextBox, Description = "", Enabled = new bool[] { true }},
                    new ParamsTextBox(){ TableName = "LogWorkflow", Field  = "Reference", 
                        Type = ParamsTextBox.InputType.SmartTextBox, Description = "", Enabled = new bool[] { true }},
                    new ParamsTextBox(){ TableName = "LogWorkflow", Field  = "User", 
                        Type = ParamsTextBox.InputType.SmartTextBox, Description = "", Enabled = new bool[] { true }},
                    new ParamsTextBox(){ TableName = "LogWorkflow", Field  = "Recipient", 
                        Type = ParamsTextBox.InputType.SmartTextBox, Description = "", Enabled = new bool[] { true }},
                    new ParamsTextBox(){ TableName = "WorkflowStatus", Field  = "Workflow Status", Type = ParamsTextBox.InputType.SmartList, Description = "Prev. Status", 
                        Enabled = new bool[] { true }, OverwrittenTableNameCondition = "DTRefFK_t0", OverwrittenFieldCondition = "Workflow Status"},
                    new ParamsTextBox(){ TableName = "WorkflowStatus", Field  = "Workflow Status", Type = ParamsTextBox.InputType.SmartList, Description = "Next Status", 
                        Enabled = new bool[] { true }, OverwrittenTableNameCondition = "DTRefFK_t1", OverwrittenFieldCondition = "Workflow Status"},
                    new ParamsTextBox(){ TableName = "LogWorkflow", Field  = "Comment", 
                        Type = ParamsTextBox.InputType.SmartTextBox, Description = "", Enabled = new bool[] { true }},
                }
            };

            // Dictionary of table index and condition index
            m_workflowLogFilterIndex = new Dictionary<CurrentConditions, int>()
            {
                { CurrentConditions.Type, 0 }, { CurrentConditions.Reference, 1 }
            };

            // The link filter parameters definitions
            FilterParams.Filter = new ParamsFilter
            {
                NbTextBox = FilterParams.TextBox.Length, NbColumn = 4,
                VerticalSpace = -3, HorizontalSpace = 10,
                HorizontalPaddingLeft = 10, WidthColumn = new int[] { 200, 200, 200, 400 }
            };

            // The pn list parameters
            SqlListParams = new SqlListParameters
            {
                SqlList = new ParamsSqlList
                {                    
                    Tables = new Table[]
                    {
                        new Table()
                        {
                            TableName = "LogWorkflow",                            
                            Columns = new Column[] {
                                new Column("N°", 0, 60),                                 //0
                                new Column("Type", 2, 80),                               //1
                                new Column("Reference", 3, 100),                         //2
                                new Column("Date", 1, 80),                               //3
                                new Column("User", 4, 100),                              //4
                                new Column("Comment", 5, 400),                           //5
                                new Column("Recipient", 8, 100), //6
                                new Column("PersonalComment", 9, 400)
                            }
                        },
                        new Table()
                        {
                            TableName = "DTRefFK_t0",                            
                            Columns = new Column[] { new Column("Workflow Status", 6, 70, "Prev. Status") }
                        },
                        new Table()
                        {
                            TableName = "DTRefFK_t1",                            
                            Columns = new Column[] { new Column("Workflow Status", 7, 70, "Next Status") }
                        }
                    },
                    Associations = new Association[]
                    {
                        new Association() { TableName1 = "LogWorkflow", Field1 = "PreviousStatus",
                            TableName2 = "DTRefFK_t0", Field2 = "ID", Alias = "WorkflowStatus"},
                        new Association() { TableName1 = "LogWorkflow", Field1 = "NextStatus",
                            TableName2 = "DTRefFK_t1", Field2 = "ID", Alias = "WorkflowStatus"}
                    }
                },
                SmartSqlList = new ParamsSmartSqlList()
                {HeaderHeight = 20, SpaceBetweenLabel = 100, TextToDisplay = "Total:"}
            };

            // Allocate color dictionary
            m_colorDictionary = new Dictionary<string, Color>();

            // Fill color dictionary
            DataTable colorTable = m_ConnectedDataBase.SendRequest(
                    MySQLRequestCreator.SelectInTable("WorkflowStatus",
                    new string[] { "Workflow Status", "Color", "ID" }), ManageDataBase.Access.Read);

            // With an empty WorkflowStatus table, m_colorArray stays null and m_colorDictionary
            // stays empty.
            if (colorTable.Rows.Count > 0)
            {
                // Load all the status
                m_colorArray = new Color[colorTable.Rows.Count];
                // Init must run after the WorkflowStatus table is filled. Colors are read once
                // here, so later changes to the table are not seen until Init runs again.
                for (int i = 0; i < colorTable.Rows.Count; ++i)
                {
                    // Status names must be unique in WorkflowStatus, because Dictionary.Add throws
                    // on a duplicate key.
                    m_colorDictionary.Add((string)colorTable.Rows[i][0],
                                                Utils.TryConvertColor((string)colorTable.Rows[i][1]));

                    // The array is sized by the row count and indexed by the ID column. Every ID
                    // must therefore lie in 0..Count-1: eleven rows allow IDs 0 to 10, and an ID
                    // of 11 throws IndexOutOfRangeException.
                    m_colorArray[(int)colorTable.Rows[i][2]] = Utils.TryConvertColor((string)colorTable.Rows[i][1]);
                }
            }
        }

        ///////////////////////////////////////////
        // Workflow settings
        ///////////////////////////////////////////

        /// <summary>
        /// Get the current workflow conditions of the selected item depending on the item type
        /// </summary>
        /// <param name="x_type">Item type to select the correct condition</param>
        /// <param name="x_referenceCondition">PN/MPN/Case reference condition selected by the user</param>
        /// <returns>A vector containing the condition name [0] and the condition to apply [1]</returns>
        public static string[] GetCurrentConditions(Type x_type, string x_referenceCondition)
        {
            // [0] is the Type filter and [1] the Reference filter. For a PN the type filter is
            // "PN|PNAssembly", so the log of a PN also shows the attach and detach entries stored
            // under the PN reference.
            string[] conditions = new string[2]{"",""};

            // The type condition
            if(x_type == Type.MPN || x_type == Type.Case)
            {
                // If the type is MPN or a Case
                conditions[0] = x_type.ToString();
            }
            else
            {
                // else, PN belongs to 2 types of reference, "PN or PNAssembly"
                conditions[0] = x_type.ToString() + "|" + Type.PNAssembly.ToString();
            }

            // The reference condition
            conditions[1] = x_referenceCondition;

            // Fill in the clause
            return conditions;
        }

        /// <summary>
        /// private function to get the next selected mail address of librarian
        /// </summary>
        /// <returns>The mail address of the next librarian</returns>
        private static string GetNextLibrarianMailAddr()
        {
            // Get the list of librarians
            DataTable librarianTable = GetAllLibrarians();

            // Get stored index
            string lastLib = LastLibrarian;

            // Cycling algo
            int i;
            // With a single librarian that librarian is always returned, even when it is the
            // current user.
            if (librarianTable.Rows.Count == 1)
            {
                i = 0;
            }
            else
            {
                // Get the current index
                for (i = 0; i < librarianTable.Rows.Count; ++i)
                {
                    // LastLibrarian holds a mail address, so the rotation is matched on
                    // MailAddress. The order of rows from GetAllLibrarians defines the turn order.
                    if (lastLib == librarianTable.Rows[i]["MailAddress"].ToString())
                    {
                        break;
                    }
                }

                // Case where lastLib doesn't appear in the list of lib : start at 0
                if (i >= librarianTable.Rows.Count) i = 0;
                else
                {
                    // Change to next
                    if (i == librarianTable.Rows.Count - 1) i = 0;
                    else ++i;
                }

                // Not the current user
                if (Global.UserAccess.MailAddress == librarianTable.Rows[i]["MailAddress"].ToString())
                {
                    // Change to next
                    if (i == librarianTable.Rows.Count - 1) i = 0;
                    else ++i;
                }
            }

            // Get current mail address
            lastLib = librarianTable.Rows[i]["MailAddress"].ToString();
            // Persisted in DBProperties, so the turn continues across sessions and users. Example
            // with librarians A, B, C and last = B: C is chosen. If C is the current user, the
            // index wraps to A. With only A and B, last = A and user = B, A is chosen again. With
            // no librarian rows, Rows[0] is out of range.
            LastLibrarian = lastLib;

            // Return
            return lastLib;
        }

        /// <summary>
        /// Function to get the next selected person
        /// </summary>
        /// <returns>The next selected person</returns>
        public static string[] GetNextLibrarian()
        {
            // [0] is the display name and [1] the mail address. Callers use [0] as the log
            // recipient and [1] as the mail destination.
            string[] retValues = new string[2];

            // Get the next librarian
            retValues[1] = GetNextLibrarianMailAddr();

            // The part before the first '@' becomes the display name. An address without '@' is
            // kept whole.
            string[] preEndMail = retValues[1].Split('@');
            retValues[0] = preEndMail[0];
            return retValues;
        }

        /// <summary>
        /// Get all librarians
        /// </summary>
        /// <returns>The table of all librarians</returns>
        private static DataTable GetAllLibrarians()
        {
            // Only users whose Librarian field equals 1 are returned, in the order the database
            // gives them.
            return m_ConnectedDataBase.SendRequest(
                 MySQLRequestCreator.SelectInTable("Users", new string[] { "Username", "MailAddress" },
                 MySQLRequestCreator.CreateCondition("Users", "Librarian", "1")), ManageDataBase.Access.Read);
        }

        /// <summary>
        /// Function to get the all librarians mail adresses
        /// </summary>
        /// <returns>The all the mail adresses of librarians, separated by semicolumns ';'</returns>
        public static string GetAllLibrariansMailAddr()
        {
            // Builds "a;b;c" from three rows: the loop adds every address but the last with a
            // trailing ';', then the last is appended without one. At least one librarian row is
            // required, since Rows[index] is read after the loop.
            string allAddresses = "";

            // Get all rows
            DataTable allRows = GetAllLibrarians();

            // Concatenate the mail addresses
            int index;
            // Stops one row short so that the separator is not appended after the last address.
            for (index = 0; index < allRows.Rows.Count - 1; ++index)
            {
                allAddresses = allAddresses + allRows.Rows[index]["MailAddress"].ToString() + ";";
            }

            // Isolate the last address without the semicolumn
            allAddresses += allRows.Rows[index]["MailAddress"].ToString();

            // Return all mail addresses
            return allAddresses;
        }

        /// <summary>
        /// Function to get the all librarians mail adresses
        /// </summary>
        /// <returns>All the mail adresses of librarians as an array</returns>
        public static string[] GetAllLibrariansMailAddrList()
        {
            // Get all rows
            DataTable allRows = GetAllLibrarians();

            // Collect the mail addresses
            string[] allAddressesList = new string[allRows.Rows.Count];
            // Same rows and order as GetAllLibrariansMailAddr, but with no separator. An empty
            // table gives an empty array.
            for (int i = 0; i < allRows.Rows.Count; ++i)
            {
                allAddressesList[i] = allRows.Rows[i]["MailAddress"].ToString();
            }

            // Return all mail addresses
            return allAddressesList;
        }

        /// <summary>
        /// Update all the workflow status which need to be updated
        /// </summary>
        /// <param name="x_PCBA">The PCBA to pass in admin settings mode</param>
        /// <param name="x_oldStatus">The current PN status to overwrite</param>
        /// <param name="x_newStatus">The PN new status to set to all PN satisfying the old status, after this update</param>
        /// <param name="x_MPNNewStatus">The new status to update for the MPN associated with the PN</param>
        /// <param name="x_avoidTPNENC">To avoid any TP, N.C., and VIS components to be taken into account into the selection of PN to change</param>
        /// <returns>The number of PN which has been updated</returns>
        public static int UpdatePNWorkflowStatusFromPCBA(string x_PCBA, WorkflowStatus x_oldStatus, WorkflowStatus x_newStatus,
            WorkflowStatus x_MPNNewStatus = WorkflowStatus.NotFound, bool x_avoidTPNENC = false)
        {
            // Get all PN where the status need to be 'tuned'
            string request;

            // Only PNs of this PCBA whose current status equals x_oldStatus are selected. Each is
            // logged before it is written, so the log records x_oldStatus as the previous status.
            // The MPNs and attachments of each PN are updated only when x_MPNNewStatus is
            // Approved; the default NotFound leaves them untouched.
            if (x_avoidTPNENC)
            {
                request = "SELECT `PartNumber`.`Part Number`, `PartNumber`.`WorkflowStatus` FROM `BOM` ";
                // For rows whose Value is 'SC', the PN is taken from SC_PN instead of Part Number.
                // The same IF is repeated in the WHERE and GROUP BY, so all three must stay in
                // step.
                request += "LEFT JOIN `PartNumber` ON IF(`BOM`.`Value`= 'SC',`BOM`.`SC_PN`,`BOM`.`Part Number`) =`PartNumber`.`Part Number` ";
                // This variant also drops rows flagged NoExport and rows whose Value is TP, VIS or
                // NC.
                request += "WHERE `BOM`.`NoExport`= '0' AND `BOM`.`Value`!= 'TP' AND `BOM`.`Value`!= 'VIS' AND `BOM`.`Value`!= 'NC' AND ";
                request += "`BOM`.`PCB`= '" + EscapeSql(x_PCBA) + "' AND IF(`BOM`.`Value`= 'SC',`BOM`.`SC_PN`,`BOM`.`Part Number`) =`PartNumber`.`Part Number`";
                request += string.Format(" AND `PartNumber`.`WorkflowStatus` = '{0}' ", (int)x_oldStatus);
                // Grouping by the resolved PN returns each PN once even when it appears on several
                // BOM lines. The returned count is therefore the number of distinct PNs.
                request += "GROUP BY IF(`BOM`.`Value`= 'SC',`BOM`.`SC_PN`,`BOM`.`Part Number`)";
            }
            else
            {
                request = "SELECT `PartNumber`.`Part Number`, `PartNumber`.`WorkflowStatus` FROM `BOM` ";
                request += "LEFT JOIN `PartNumber` ON IF(`BOM`.`Value`= 'SC',`BOM`.`SC_PN`,`BOM`.`Part Number`) =`PartNumber`.`Part Number` ";
                request += "WHERE `BOM`.`PCB`= '" + EscapeSql(x_PCBA) + "' AND IF(`BOM`.`Value`= 'SC',`BOM`.`SC_PN`,`BOM`.`Part Number`) =`PartNumber`.`Part Number`";
                request += string.Format(" AND `PartNumber`.`WorkflowStatus` = '{0}' ", (int)x_oldStatus);
                // Same query as above without the NoExport/TP/VIS/NC exclusions.
                request += "GROUP BY IF(`BOM`.`Value`= 'SC',`BOM`.`SC_PN`,`BOM`.`Part Number`)";
            }

            // Apply the request
            DataTable PNtable = m_ConnectedDataBase.SendRequest(request, ManageDataBase.Access.Read);

            // Update the status of every PN found
            foreach(DataRow row in PNtable.Rows)
            {
                // Get the PN
                string PN = (string)row["Part Number"];

                // Log
                LogAppend(Type.PN, PN, x_newStatus, "Automatic admin update from " + x_PCBA);

                //UPDATE The PN status
                m_ConnectedDataBase.SendRequest(
                    MySQLRequestCreator.UpdateTable("PartNumber", new string[] {
                        string.Format("WorkflowStatus={0}", (int)x_newStatus) }, MySQLRequestCreator.CreateCondition(
                        new Condition[] { new Condition() { Table = "PartNumber", Restriction = "Part Number=" + PN } }, true)),
                    ManageDataBase.Access.Write);

                // Update the statuses of the MPNs if required
                if (x_MPNNewStatus == WorkflowStatus.Approved)
                    UpdateMPNWorkflowStatusFromPN(PN, x_MPNNewStatus, x_MPNNewStatus);

            }

            // send nb rows
            return PNtable.Rows.Count;
        }

        /// <summary>
        /// Update the statuses of all MPNs depending on attachment statuses with a PN
        /// </summary>
        /// <param name="x_PN">The PN to update depending on its related MPNs</param>
        /// <param name="x_MPNNewStatus">The new status for the MPN to be set</param>
        /// <param name="x_PNassemblyNewStatus">The new status for the attachment to be set</param>
        /// <returns>two control values. First value equal to the number of Attachment status updated, the second value equal to the number of MPN status updated</returns>
        public static int[] UpdateMPNWorkflowStatusFromPN(string x_PN, WorkflowStatus x_MPNNewStatus, WorkflowStatus x_PNassemblyNewStatus)
        {
            // Number of updated MPNs for nb tracking
            int[] nbUpdatedMPNs = new int[2];

            // Get all MPN attachments related to a PN
            string request = "SELECT `PartNumberAssembly`.`Part Number`, `PartNumberAssembly`.`Mfr Part Number ID`, `PartNumberAssembly`.`WorkflowStatus` FROM `PartNumberAssembly` ";
            // Returns one row per MPN attached to this PN. The returned array is [attachments
            // updated, MPNs updated].
            request += "LEFT JOIN `PartNumber` ON `PartNumberAssembly`.`Part Number` =`PartNumber`.`Part Number` ";
            // The PN is escaped because it is pasted into raw SQL.
            request += "WHERE `PartNumberAssembly`.`Part Number` = '" + EscapeSql(x_PN) + "'";

            // An attachment already at x_PNassemblyNewStatus is not logged or written, so
            // repeating the call changes nothing and counts 0.
            DataTable MPNtable = m_ConnectedDataBase.SendRequest(request, ManageDataBase.Access.Read);

            // Update the attachment and MPN statuses
            foreach (DataRow row in MPNtable.Rows)
            {
                // Get the PN
                string PN = (string)row["Part Number"];

                // Get the MPN
                int MPN = (int)row["Mfr Part Number ID"];

                // Shortcut if PNAssembly is the same
                if ((int)row["WorkflowStatus"] == (int)x_PNassemblyNewStatus)
                {
                    // Don't touch the attachment status
                }
                else
                {
                    // Log
                    LogAppendMPN(Type.PNAssembly, PN, x_PNassemblyNewStatus, "Automatic admin update for MPN [" + m_RequestSimplifier.DataMfrPartNumber(MPN.ToString(), "Mfr Item No") + "]",MPN.ToString());

                    //UPDATE The attachment status
                    m_ConnectedDataBase.SendRequest(
                        MySQLRequestCreator.UpdateTable("PartNumberAssembly", new string[] {
                        string.Format("WorkflowStatus={0}", (int)x_PNassemblyNewStatus) }, MySQLRequestCreator.CreateCondition(
                        new Condition[] {
                        new Condition() { Table = "PartNumberAssembly", Restriction = "Part Number=" + PN },
                        new Condition() { Table = "PartNumberAssembly", Restriction = string.Format("Mfr Part Number ID={0}",MPN)} }, true)),
                        ManageDataBase.Access.Write);

                    // Tracking
                    ++nbUpdatedMPNs[0];
                }

                // The MPN status is read back from the database on each row and compared as text
                // against the numeric value, for example "3" for Approved.
                if (m_RequestSimplifier.DataMfrPartNumber(MPN.ToString(), "WorkflowStatus") == ((int)x_MPNNewStatus).ToString())
                {
                    // Don't touch the MPN status
                }
                else
                {
                    // Log
                    LogAppend(Type.MPN, MPN.ToString(), x_MPNNewStatus, "Automatic admin update from " + PN);

                    //UPDATE The MPN status
                    m_ConnectedDataBase.SendRequest(
                        MySQLRequestCreator.UpdateTable("MfrPartNumber", new string[] {
                            string.Format("WorkflowStatus={0}", (int)x_MPNNewStatus) }, MySQLRequestCreator.CreateCondition(
                            new Condition[] { new Condition() { Table = "MfrPartNumber", Restriction = string.Format("ID={0}",MPN) } }, true)),
                        ManageDataBase.Access.Write);

                    // Tracking
                    ++nbUpdatedMPNs[1];
                }
            }

            // Update multi-source status
            if (MPNtable.Rows.Count > 0)
                m_RequestSimplifier.UpdateMultiSourceStatusPN(x_PN);

            // send nb rows
            return nbUpdatedMPNs;
        }

        /// <summary>
        /// Update the statuses of all MPNs and attachments depending on a PN statuses
        /// </summary>
        /// <param name="x_MPNNewStatus">The new status for the MPN to be set</param>
        /// <param name="x_pnStatus">The refrence PN status to be taken into account to update respective attachments and MPNs</param>
        /// <param name="x_PNassemblyNewStatus">The new status for the attachment to be set</param>
        /// <param name="x_oldPNassemblyStatus">The status of the attachment before the update</param>
        /// <returns>two control values. First value equal to the number of Attachment status updated, the second value equal to the number of MPN status updated</returns>
        public static int[] UpdateMPNWorkflowStatusFromPNs(WorkflowStatus x_MPNNewStatus, WorkflowStatus x_pnStatus,
                                                            WorkflowStatus x_PNassemblyNewStatus = WorkflowStatus.Approved,
                                                            WorkflowStatus x_oldPNassemblyStatus = WorkflowStatus.NotFound)
        {
            // Number of updated MPNs for nb tracking
            int[] nbUpdatedMPNs = new int[2];

            // Get all MPN attachments related to a PN
            string request = "SELECT `PartNumber`.`Part Number`, `PartNumberAssembly`.`Mfr Part Number ID`, `PartNumberAssembly`.`WorkflowStatus` FROM `PartNumber` ";
            // Unlike UpdateMPNWorkflowStatusFromPN, this covers every PN whose status equals
            // x_pnStatus. The returned array has the same layout: [attachments, MPNs].
            request += "LEFT JOIN `PartNumberAssembly` ON `PartNumberAssembly`.`Part Number` =`PartNumber`.`Part Number` ";
            // The status is compared as its integer value.
            request += string.Format("WHERE `PartNumber`.`WorkflowStatus` = '{0}'", (int)x_pnStatus);
            // NotFound disables this filter. Otherwise rows whose attachment already has
            // x_oldPNassemblyStatus are left out. In SQL, a NULL attachment status compared with
            // != is not true, so with this filter PNs without any attachment drop out.
            if (x_oldPNassemblyStatus != WorkflowStatus.NotFound)
                request += string.Format(" AND `PartNumberAssembly`.`WorkflowStatus`!='{0}'", (int)x_oldPNassemblyStatus);

            // Unlike UpdateMPNWorkflowStatusFromPN, the multi-source status is not refreshed after
            // this loop.
            DataTable MPNtable = m_ConnectedDataBase.SendRequest(request, ManageDataBase.Access.Read);

            // Update the attachment and MPN statuses
            foreach (DataRow row in MPNtable.Rows)
            {
                // A PN without attachment comes with no MPN (LEFT JOIN): nothing to update
                if (row["Mfr Part Number ID"] == DBNull.Value) continue;

                // Get the PN
                string PN = (string)row["Part Number"];

                // Get the MPN
                int MPN = (int)row["Mfr Part Number ID"];

                // Shortcut if PNAssembly is the same
                if ((int)row["WorkflowStatus"] == (int)x_PNassemblyNewStatus)
                {
                    // Don't touch the attachment status
                }
                else
                {
                    // Log
                    LogAppendMPN(Type.PNAssembly, PN, x_PNassemblyNewStatus, "Automatic admin update for MPN [" + m_RequestSimplifier.DataMfrPartNumber(MPN.ToString(), "Mfr Item No") + "]", MPN.ToString());

                    //UPDATE The attachment status
                    m_ConnectedDataBase.SendRequest(
                        MySQLRequestCreator.UpdateTable("PartNumberAssembly", new string[] {
                        string.Format("WorkflowStatus={0}", (int)x_PNassemblyNewStatus) }, MySQLRequestCreator.CreateCondition(
                        new Condition[] {
                        new Condition() { Table = "PartNumberAssembly", Restriction = "Part Number=" + PN },
                        new Condition() { Table = "PartNumberAssembly", Restriction = string.Format("Mfr Part Number ID={0}",MPN)} }, true)),
                        ManageDataBase.Access.Write);

                    // Tracking
                    ++nbUpdatedMPNs[0];
                }

                // The MPN status is re-read from the database on each row. When one MPN is
                // attached to several selected PNs, only the first row logs and writes it; later
                // rows see the new value and are skipped, so nbUpdatedMPNs[1] counts each MPN
                // once.
                if (m_RequestSimplifier.DataMfrPartNumber(MPN.ToString(), "WorkflowStatus") == ((int)x_MPNNewStatus).ToString())
                {
                    // Don't touch the MPN status
                }
                else
                {
                    // Log
                    LogAppend(Type.MPN, MPN.ToString(), x_MPNNewStatus, "Automatic admin update from " + PN);

                    //UPDATE The MPN status
                    m_ConnectedDataBase.SendRequest(
                        MySQLRequestCreator.UpdateTable("MfrPartNumber", new string[] {
                            string.Format("WorkflowStatus={0}", (int)x_MPNNewStatus) }, MySQLRequestCreator.CreateCondition(
                            new Condition[] { new Condition() { Table = "MfrPartNumber", Restriction = string.Format("ID={0}",MPN) } }, true)),
                        ManageDataBase.Access.Write);

                    // Tracking
                    ++nbUpdatedMPNs[1];
                }
            }

            // send nb rows
            return nbUpdatedMPNs;
        }

        /// <summary>
        /// Update the status of all cases depending on PN status
        /// </summary>
        /// <param name="x_caseNewStatus">New case status to be set</param>
        /// <param name="x_pnStatus">PN status to be taken into account for cases to be modified</param>
        /// <param name="x_oldCaseStatus">old Case status to be taken into account for cases to be modified</param>
        /// <returns>the number of updated cases</returns>
        public static int UpdateCaseWorkflowStatusFromPN(WorkflowStatus x_caseNewStatus, WorkflowStatus x_pnStatus,
                                                            WorkflowStatus x_oldCaseStatus = WorkflowStatus.NotFound)
        {
            // Number of updated cases for nb tracking
            int nbUpdatedCases = 0;

            // Get all cases
            string request = "SELECT `PartNumber`.`Part Number`, `PartNumber`.`Case`, `Case`.`WorkflowStatus` FROM `PartNumber` ";
            // Returns one row per PN, carrying the status of its case.
            request += "LEFT JOIN `Case` ON `Case`.`Case` =`PartNumber`.`Case` ";
            // Only PNs whose status equals x_pnStatus are considered.
            request += string.Format("WHERE `PartNumber`.`WorkflowStatus` = '{0}'", (int)x_pnStatus);
            // NotFound disables this filter. Otherwise cases already at x_oldCaseStatus are left
            // out.
            if (x_oldCaseStatus != WorkflowStatus.NotFound)
                request += string.Format(" AND `Case`.`WorkflowStatus`!='{0}'", (int)x_oldCaseStatus);

            // The case status compared in the loop is the value from this single read, not re-read
            // per row.
            DataTable CaseTable = m_ConnectedDataBase.SendRequest(request, ManageDataBase.Access.Read);

            // Update the status of the cases found
            foreach (DataRow row in CaseTable.Rows)
            {
                // A PN without case comes with no case (LEFT JOIN): nothing to update
                if (row["Case"] == DBNull.Value) continue;

                // Get the Case
                string Case = (string)row["Case"];

                // Get the PN
                string PN = (string)row["Part Number"];

                // Shortcut if case status is the same
                if ((int)row["WorkflowStatus"] == (int)x_caseNewStatus)
                {
                    // Don't touch the case status
                }
                else
                {
                    // Log
                    LogAppend(Type.Case, Case, x_caseNewStatus, "Automatic admin update from " + PN);

                    //UPDATE The case status
                    m_ConnectedDataBase.SendRequest(
                        MySQLRequestCreator.UpdateTable("Case", new string[] {
                            string.Format("WorkflowStatus={0}", (int)x_caseNewStatus) }, MySQLRequestCreator.CreateCondition(
                            new Condition[] { new Condition() { Table = "Case", Restriction = "Case=" + Case } }, true)),
                        ManageDataBase.Access.Write);

                    // Tracking
                    ++nbUpdatedCases;
                }
            }

            // send nb rows
            return nbUpdatedCases;
        }

        /// <summary>
        /// Update the statuses of all PNs depending on attachment statuses with a MPN
        /// </summary>
        /// <param name="x_pnNewStatus">The new status for the PN to be set</param>
        /// <param name="x_mpnStatus">The reference MPN status to be taken into account to update respective attachments and PNs</param>
        /// <param name="x_PNassemblyNewStatus">The new status for the attachment to be set</param>
        /// <param name="x_oldPNStatus">The status of the PN before the update</param>
        /// <returns>The number of PN status updated</returns>
        public static int UpdatePNWorkflowStatusFromMPN(WorkflowStatus x_pnNewStatus,
            WorkflowStatus x_mpnStatus, WorkflowStatus x_PNassemblyNewStatus = WorkflowStatus.Approved,
            WorkflowStatus x_oldPNStatus = WorkflowStatus.New)
        {
            // Number of updated PNs for nb tracking
            int nbUpdatedPNs = 0;

            // Get all Pns related to a MPN
            string request = "SELECT `PartNumber`.`Part Number`, `PartNumberAssembly`.`Mfr Part Number ID` FROM `PartNumber` ";
            // Returns one row per PN/MPN pair whose MPN has status x_mpnStatus. The WHERE on
            // MfrPartNumber removes rows where the joins found nothing.
            request += "LEFT JOIN `PartNumberAssembly` ON `PartNumber`.`Part Number` = `PartNumberAssembly`.`Part Number` ";
            request += "LEFT JOIN `MfrPartNumber` ON `PartNumberAssembly`.`Mfr Part Number ID` = `MfrPartNumber`.`ID` ";
            // The status is compared as its integer value.
            request += string.Format("WHERE `MfrPartNumber`.`WorkflowStatus` = '{0}'", (int)x_mpnStatus);

            // The default x_oldPNStatus is New, so by default only PNs in 'New' are touched. Pass
            // NotFound to update PNs of any status.
            if (x_oldPNStatus != WorkflowStatus.NotFound)
                request += string.Format(" AND `PartNumber`.`WorkflowStatus` = '{0}'", (int)x_oldPNStatus);

            // No check is made against the current status here. Every selected row is logged and
            // written for both the PN and the attachment.
            DataTable MPNtable = m_ConnectedDataBase.SendRequest(request, ManageDataBase.Access.Read);

            // Update the PN and attachment statuses
            foreach (DataRow row in MPNtable.Rows)
            {
                // Get the PN
                string PN = (string)row["Part Number"];

                // Get the MPN
                int MPN = (int)row["Mfr Part Number ID"];

                // Log
                LogAppend(Type.PN, PN, x_pnNewStatus, string.Format("Automatic admin update from MPN w. status = {0}", x_mpnStatus));

                //UPDATE The PN status
                m_ConnectedDataBase.SendRequest(
                    MySQLRequestCreator.UpdateTable("PartNumber", new string[] {
                        string.Format("WorkflowStatus={0}", (int)x_pnNewStatus) }, MySQLRequestCreator.CreateCondition(
                        new Condition[] { new Condition() { Table = "PartNumber", Restriction = "Part Number=" + PN } }, true)),
                    ManageDataBase.Access.Write);

                // Log
                LogAppendMPN(Type.PNAssembly, PN, x_PNassemblyNewStatus, "Automatic admin update for MPN [" + m_RequestSimplifier.DataMfrPartNumber(MPN.ToString(), "Mfr Item No") + "]",MPN.ToString());

                //UPDATE The attachment status
                m_ConnectedDataBase.SendRequest(
                    MySQLRequestCreator.UpdateTable("PartNumberAssembly", new string[] {
                        string.Format("WorkflowStatus={0}", (int)x_PNassemblyNewStatus) }, MySQLRequestCreator.CreateCondition(
                        new Condition[] {
                        new Condition() { Table = "PartNumberAssembly", Restriction = "Part Number=" + PN },
                        new Condition() { Table = "PartNumberAssembly", Restriction = string.Format("Mfr Part Number ID={0}",MPN)} }, true)),
                    ManageDataBase.Access.Write);

                // Counts PN/MPN pairs from the join, not distinct PNs.
                ++nbUpdatedPNs;
            }

            // send nb rows
            return nbUpdatedPNs;
        }

        /// <summary>
        /// Get whether the user is allowed to take action on this item or not
        /// </summary>
        /// <param name="x_type">The type of item</param>
        /// <param name="x_itemRef">The reference of item</param>
        public static ActionStatus IsModifyAllowed(Type x_type, string x_itemRef)
        {
            // Attachments are never edited through this check; attach and detach use
            // IsAttachDetachAllowed.
            if (x_type == Type.PNAssembly)
                return ActionStatus.False;

            // Get the workflow status
            WorkflowStatus status = GetCurrentStatus(x_type, x_itemRef);

            // Statuses not listed (NA, Deleted, ToBeDeleted, Updated) fall through to False.
            switch (status)
            {
                // check if the status prevent from modifying the item
                case WorkflowStatus.New:
                // These statuses are still open for editing, so the item keeps its status.
                case WorkflowStatus.Modified:
                case WorkflowStatus.NotTracked:
                case WorkflowStatus.Rejected:
                    {
                        // modifying allowed
                        return ActionStatus.True;
                    }
                // A librarian edits an item under review in place. Anyone else gets ChangeStatus,
                // which sends the item back to 'Modified'.
                case WorkflowStatus.ToBeVerified:
                    {
                        if (Global.UserAccess.Librarian)
                        {
                            // modifying allowed
                            return ActionStatus.True;
                        }
                        else
                        {
                            // if not a librarian, then it can change it in 'modified' like the creator of this part
                            return ActionStatus.ChangeStatus;
                        }
                    }
                // Released items can be edited, but only by moving them back to 'Modified'.
                case WorkflowStatus.Verified:
                case WorkflowStatus.Approved:
                    {
                        // set modifying in 'modified' status
                        return ActionStatus.ChangeStatus;
                    }
            }
            // case not managed
            return ActionStatus.False;
        }

        /// <summary>
        /// Get whether the user is allowed to delete this item or not
        /// </summary>
        /// <param name="x_type">The type of item</param>
        /// <param name="x_itemRef">The reference of item</param>
        public static ActionStatus IsDeleteAllowed(Type x_type, string x_itemRef)
        {
            // Attachments are removed through DetachMPN, not through this check.
            if (x_type == Type.PNAssembly)
                return ActionStatus.False;

            // Get the workflow status
            WorkflowStatus status = GetCurrentStatus(x_type, x_itemRef);

            // NA, Deleted and Updated fall through to False.
            switch (status)
            {
                // check if the status prevent from deleting the item
                case WorkflowStatus.New:
                // Items never released, or not tracked, are deleted directly.
                case WorkflowStatus.NotTracked:
                    {
                        // Deleting allowed
                        return ActionStatus.True;
                    }
                // Only a librarian can complete a deletion already requested. For anyone else the
                // break leads to False.
                case WorkflowStatus.ToBeDeleted:
                    {
                        if (Global.UserAccess.Librarian)
                        {
                            // Deleting allowed
                            return ActionStatus.True;
                        }
                        else break;
                    }

                // Items in review or released are not deleted directly; the caller moves them to
                // 'To Be Deleted' for a librarian to confirm.
                case WorkflowStatus.Verified:
                case WorkflowStatus.Approved:
                case WorkflowStatus.Rejected:
                case WorkflowStatus.ToBeVerified:
                case WorkflowStatus.Modified:
                    {
                        // set deleting in 'to be deleted' status
                        return ActionStatus.ChangeStatus;
                    }
            }
            // case not managed
            return ActionStatus.False;
        }

        /// <summary>
        /// Get whether the user is allowed to attach or detach a MPN to a PN
        /// </summary>
        /// <param name="x_PN">The reference of PN</param>
        /// <returns>True if allowed, False otherwise</returns>
        public static ActionStatus IsAttachDetachAllowed(string x_PN)
        {
            // Get the workflow status of the PN
            WorkflowStatus status = GetCurrentStatus(Type.PN, x_PN);

            // NotTracked is not listed, so it gives False here although IsModifyAllowed gives True
            // for it.
            switch (status)
            {
                // check if the status prevent from modifying the item
                case WorkflowStatus.New:
                case WorkflowStatus.Modified:
                case WorkflowStatus.Rejected:
                // 'Updated' already marks a PN whose MPN list changed, so further attach and
                // detach keep that status.
                case WorkflowStatus.Updated:
                    {
                        // modifying allowed
                        return ActionStatus.True;
                    }
                case WorkflowStatus.ToBeVerified:
                case WorkflowStatus.ToBeDeleted:
                    {
                        // While a PN is in review or awaiting deletion, only a librarian may
                        // change its attachments. For anyone else the break leads to False.
                        if (Global.UserAccess.Librarian)
                        {
                            // modifying allowed
                            return ActionStatus.True;
                        }
                        else break;
                    }
                // The caller moves the PN to 'Updated' before changing its attachments.
                case WorkflowStatus.Approved:
                case WorkflowStatus.Verified:
                    {
                        // set modifying in 'modified' or 'to be deleted' status
                        return ActionStatus.ChangeStatus;
                    }
            }
            // case not managed
            return ActionStatus.False;
        }

        /// <summary>
        /// Get whether the user is allowed to change the attachment status of a PN and a MPN
        /// </summary>
        /// <param name="x_PN">The reference of PN</param>
        /// <returns>True if allowed, False otherwise</returns>
        public static bool IsApproveRejectAttachmentDetachmentAllowed(string x_PN)
        {
            // Get the workflow status of the PN
            WorkflowStatus status = GetCurrentStatus(Type.PN, x_PN);

            // Only librarians may approve or reject an attachment change, and only for PNs in
            // these statuses. Every other status, and any non-librarian, gives false.
            switch (status)
            {
                // check if the status allows a librarian to approve or reject
                case WorkflowStatus.Approved:
                case WorkflowStatus.ToBeVerified:
                case WorkflowStatus.ToBeDeleted:
                case WorkflowStatus.Updated:
                case WorkflowStatus.Verified:
                    {
                        if (Global.UserAccess.Librarian) return true;
                        else break;
                    }
            }
            // case not managed
            return false;
        }

        /// <summary>
        /// Attach a MPN to a PN
        /// </summary>
        /// <param name="x_PN">The reference of PN</param>
        /// <param name="x_MPNID">The ID of MPN</param>
        public static bool AttachMPN(string x_PN, string x_MPNID, string x_quantity)
        {
            // Is the action "authorized"?
            var isAttachDetachAllowed = IsAttachDetachAllowed(x_PN);
            // With False, nothing is logged, inserted or mailed.
            if (isAttachDetachAllowed == ActionStatus.False) return false;

            // For a released PN, the status moves to 'Updated' and the next librarian is mailed
            // before the attachment is added. This consumes one turn of the librarian rotation.
            if (isAttachDetachAllowed == ActionStatus.ChangeStatus)
            {
                // Setting the workflow status of the pn to 'updated'
                string message = string.Format("Set to [{0}] from attached MPN [{1}] by user",
                                               WorkflowStatus.Updated, m_RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No"));

                // Get the next librarian
                string[] nextLibrarian = GetNextLibrarian();

                // Change status
                ChangeStatus(Type.PN, x_PN, WorkflowStatus.Updated, message, false, nextLibrarian[0]);

                // Send mail message
                ManageMail.SendMail(Global.UserAccess.MailAddress, nextLibrarian[1], GetAllLibrariansMailAddr(),
                    "DVPELEC LIB REQ to [" + nextLibrarian[0] + "] from [" + Global.UserAccess.Username + "]",
                    "PN [" + x_PN + "]: " + message + " '" + Global.UserAccess.Username + "'.\n(MPN(s) attached)");
            }

            // Log action
            LogAppendMPN(Type.PNAssembly, x_PN, WorkflowStatus.New, "Req. to Attach MPN [" + m_RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No") + "] by user",x_MPNID);

            // Apply Attachment in DB
            m_ConnectedDataBase.SendRequest(
            MySQLRequestCreator.InsertInTable("PartNumberAssembly", new string[] { "Part Number=" + x_PN, "Mfr Part Number ID=" + x_MPNID, "Quantity=" + x_quantity }), ManageDataBase.Access.Write);

            // The log entry is written before the insert, so the previous status recorded for the
            // new attachment is NA.
            return true;
        }

        /// <summary>
        /// Detach a MPN to a PN
        /// </summary>
        /// <param name="x_PN">The reference of PN</param>
        /// <param name="x_MPNID">The ID of MPN</param>
        public static ActionStatus DetachMPN(string x_PN, string x_MPNID)
        {
            // Is the action "authorized"?
            var isAttachDetachAllowed = IsAttachDetachAllowed(x_PN);
            // With False, the attachment is left as it is and nothing is logged.
            if (isAttachDetachAllowed == ActionStatus.False) return ActionStatus.False;

            // Get the current workflow status of the assembly
            WorkflowStatus _pnAssemblyWorkflowStatus = ManageWorkflow.GetCurrentStatus(Type.PNAssembly, x_PN, x_MPNID);

            // The PN moves to 'Updated' only when the attachment being removed was already
            // approved. A 'New' attachment is removed without touching the PN status.
            if (isAttachDetachAllowed == ActionStatus.ChangeStatus && _pnAssemblyWorkflowStatus == WorkflowStatus.Approved)
            {
                // Setting the workflow status of the pn to 'updated'
                string message = string.Format("Set to [{0}] from detached MPN [{1}] by user",
                                               WorkflowStatus.Updated, m_RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No"));

                // Get the next librarian
                string[] nextLibrarian = GetNextLibrarian();

                // Change status
                ChangeStatus(Type.PN,x_PN,WorkflowStatus.Updated,message,false,nextLibrarian[0]);

                // Send mail message
                ManageMail.SendMail(Global.UserAccess.MailAddress, nextLibrarian[1], GetAllLibrariansMailAddr(),
                    "DVPELEC LIB REQ to [" + nextLibrarian[0] + "] from [" + Global.UserAccess.Username + "]",
                    "PN [" + x_PN + "]: " + message + " '" + Global.UserAccess.Username + "'.\n(MPN(s) detached)");
            }

            // The row is deleted outright only for a 'New' attachment, or when a librarian
            // confirms a requested detach. The log is written first so that it records the status
            // before deletion.
            if (_pnAssemblyWorkflowStatus == WorkflowStatus.New ||
                (_pnAssemblyWorkflowStatus == WorkflowStatus.ToBeDeleted && Global.UserAccess.Librarian))
            {
                // log action
                LogAppendMPN(Type.PNAssembly, x_PN, WorkflowStatus.Deleted,
                    "Detached MPN [" + m_RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No") + "] by user",x_MPNID);

                // Delete attachment in DB
                m_ConnectedDataBase.SendRequest(
                    MySQLRequestCreator.DeleteTableRowFromCond("PartNumberAssembly",
                    MySQLRequestCreator.CreateCondition("PartNumberAssembly",
                    new string[] {"Part Number=" + x_PN,"Mfr Part Number ID=" + x_MPNID})
                    ), ManageDataBase.Access.Read
                    );
                // The return value tells the caller whether the attachment is gone (True) or only
                // marked for deletion (ChangeStatus).
                isAttachDetachAllowed = ActionStatus.True;
            }
            else
            {
                // Change status of attachment
                ChangePNAssemblyStatus(x_PN,x_MPNID,WorkflowStatus.ToBeDeleted,"Req. to Detach MPN [" + m_RequestSimplifier.DataMfrPartNumber(x_MPNID, "Mfr Item No") + "] by user");
                // If the attachment is already 'To Be Deleted' (a non-librarian detaching it
                // again), ChangePNAssemblyStatus writes nothing, but ChangeStatus is still
                // returned.
                isAttachDetachAllowed = ActionStatus.ChangeStatus;
            }

            // Returns False, True or ChangeStatus as described above.
            return isAttachDetachAllowed;
        }

        /// <summary>
        /// Check if the status passed in argument is set to the item before changing that status
        /// </summary>
        /// <param name="x_type">The type of item</param>
        /// <param name="x_ref">The item reference</param>
        /// <param name="x_nextStatus">The status to be set</param>
        /// <param name="x_librarian">Whether in librarian mode or user</param>
        /// <param name="x_mailMessageRequested">vector of booleans to know if a default mail message to a librarian, user or the librarian (to indicate it has been validated)</param>
        /// <returns>True if everything is ok to set the status, False to prevent from doing it</returns>
        public static bool CheckStatus(Type x_type, string x_ref, WorkflowStatus x_nextStatus, bool x_librarian, out bool[] x_mailMessageRequested)
        {
            // be restrictive :)
            bool performChecking = false;

            // Output mail message vector:
            // [0] LIB's MAIL:                raised when rejected
            // [1] USER's MAIL:               raised if to be deleted or to be verified
            // [2] LIB's notification MAIL:   raised if verification
            x_mailMessageRequested = new bool[3];
            // A new bool array already starts with all values false.
            for (int i = 0; i < 3; ++i)
                x_mailMessageRequested[i] = false;

            // Get the workflow status
            WorkflowStatus currentStatus = GetCurrentStatus(x_type, x_ref);

            // Allowed transitions, by current status. New to ToBeVerified by a user. ToBeVerified
            // to Verified, Approved, Rejected or New by a librarian, or to Modified by a user.
            // Verified to Approved by a librarian, or to Modified by a user. Approved to Modified
            // by a user. Modified or Rejected to ToBeVerified by a user. ToBeDeleted to Verified,
            // Approved or Rejected by a librarian. Updated to Verified or Approved by a librarian,
            // PN only. Every other current status always gives false.
            switch (currentStatus)
            {
                // check if the status prevent from modifying the item
                case WorkflowStatus.New:
                    {
                        // On bool operands, & gives the same result as &&; it only skips
                        // short-circuiting. Since == binds tighter than &, each line reads (next
                        // == X) & librarian.
                        performChecking |= x_nextStatus == WorkflowStatus.ToBeVerified && !x_librarian;
                        break;
                    }
                case WorkflowStatus.ToBeVerified:
                    {
                        // A librarian may also send an item under review back to 'New'.
                        performChecking |= x_nextStatus == WorkflowStatus.Verified & x_librarian;
                        performChecking |= x_nextStatus == WorkflowStatus.Approved & x_librarian;
                        performChecking |= x_nextStatus == WorkflowStatus.Rejected & x_librarian;
                        performChecking |= x_nextStatus == WorkflowStatus.New & x_librarian;
                        // A user answering a rejection in review goes through 'Modified', not
                        // directly back to 'New'.
                        performChecking |= x_nextStatus == WorkflowStatus.Modified && !x_librarian;
                        break;
                    }
                case WorkflowStatus.Verified:
                    {
                        performChecking |= x_nextStatus == WorkflowStatus.Approved & x_librarian;
                        performChecking |= x_nextStatus == WorkflowStatus.Modified && !x_librarian;
                        break;
                    }
                case WorkflowStatus.Approved:
                    {
                        performChecking |= x_nextStatus == WorkflowStatus.Modified && !x_librarian;
                        break;
                    }
                case WorkflowStatus.Modified:
                case WorkflowStatus.Rejected:
                    {
                        performChecking |= x_nextStatus == WorkflowStatus.ToBeVerified && !x_librarian;
                        break;
                    }
                case WorkflowStatus.ToBeDeleted:
                    {
                        performChecking |= x_nextStatus == WorkflowStatus.Verified & x_librarian;
                        performChecking |= x_nextStatus == WorkflowStatus.Approved & x_librarian;
                        performChecking |= x_nextStatus == WorkflowStatus.Rejected & x_librarian;
                        break;
                    }
                case WorkflowStatus.Updated:
                    {
                        // & binds tighter than &&, so this reads ((next == Verified) & librarian)
                        // && type == PN. Only PNs use 'Updated'.
                        performChecking |= x_nextStatus == WorkflowStatus.Verified & x_librarian && x_type == Type.PN;
                        performChecking |= x_nextStatus == WorkflowStatus.Approved & x_librarian && x_type == Type.PN;
                        break;
                    }
            }

            // See if default mails should trigger
            x_mailMessageRequested[0] = x_nextStatus == WorkflowStatus.Rejected & x_librarian;
            // The mail flags depend only on the next status, the role and, for one case, the
            // current status. They are set even when performChecking is false, so callers must
            // check the return value first.
            x_mailMessageRequested[0] |= x_nextStatus == WorkflowStatus.ToBeDeleted && !x_librarian;
            x_mailMessageRequested[0] |= x_nextStatus == WorkflowStatus.ToBeVerified && !x_librarian;
            x_mailMessageRequested[0] |= x_nextStatus == WorkflowStatus.Verified & x_librarian;
            x_mailMessageRequested[0] |= x_nextStatus == WorkflowStatus.Updated & x_librarian;
            x_mailMessageRequested[0] |= x_nextStatus == WorkflowStatus.New & x_librarian;
            // Parsed as next == Approved && (current == ToBeVerified & librarian). Approving an
            // item that was already 'Verified' does not set this flag.
            x_mailMessageRequested[0] |= x_nextStatus == WorkflowStatus.Approved && currentStatus == WorkflowStatus.ToBeVerified & x_librarian;

            // [1] is set only for the two requests a user sends to librarians.
            x_mailMessageRequested[1] = x_nextStatus == WorkflowStatus.ToBeDeleted && !x_librarian;
            x_mailMessageRequested[1] |= x_nextStatus == WorkflowStatus.ToBeVerified && !x_librarian;

            // [2] starts false, so |= here sets it for an Approved or Verified result from a
            // librarian.
            x_mailMessageRequested[2] |= x_nextStatus == WorkflowStatus.Approved & x_librarian;
            x_mailMessageRequested[2] |= x_nextStatus == WorkflowStatus.Verified & x_librarian;

            // return wether performing the verification is allowed
            return performChecking;
        }

        /// <summary>
        /// Check the consistency between workflow status PN and its componants
        /// </summary>
        /// <param name="x_pn">The selected PN</param>
        /// <param name="x_warning">Any warning that might be returned</param>
        /// <returns>wether performing the verification is allowed or not</returns>
        public static bool CheckToBeVerifiedPN(string x_pn, out string x_warning)
        {
            // be restrictive :)
            bool check_ok = true;          
            // x_warning stays null unless some, but not all, attachments fail the check.
            x_warning = null;

            // get the associated case
            string _case = m_RequestSimplifier.DataPartNumber(x_pn, "Case");


            // The Case MUST be of the status 'verified' or 'approved'
            WorkflowStatus status_case = ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.Case, _case);
            // The case must already be Verified or Approved. A case still 'To Be Verified' only
            // makes the method return false; any other case status throws.
            switch (status_case)
            {
                case WorkflowStatus.Verified:
                case WorkflowStatus.Approved:
                    break;
                // The method returns false without throwing, but the MPN checks below still run
                // and may throw.
                case WorkflowStatus.ToBeVerified:
                    check_ok = false;
                    break;
                default:
                    {
                        throw new ManageWorkflow.WorkflowException("Impossible to change the workflow status of PN ["
                                                                    + x_pn + "] to 'Verified', Case:[" + _case
                                                                    + "] is not 'Verified' or 'Approved'");
                    }
            }

            // check if there is at least one MPN attached
            int nb_MPN_attached = m_RequestSimplifier.GetNbMPNsFromPN(x_pn);
            // A PN without any MPN can never be verified.
            if (nb_MPN_attached == 0)
            {
                throw new ManageWorkflow.WorkflowException("Impossible to change the workflow status of PN ["
                                                            + x_pn + "] to 'Verified', no MPN is attached");
            }

            // check if every MPN and attachemnt is verified or approved
            DataTable result = m_ConnectedDataBase.SendRequest(
                "SELECT `PartNumberAssembly`.`Mfr Part Number ID`, `MfrPartNumber`.`Mfr Item No` FROM `PartNumberAssembly`" +
                "LEFT JOIN `MfrPartNumber` ON `PartNumberAssembly`.`Mfr Part Number ID` = `MfrPartNumber`.`ID`" +
                "WHERE `PartNumberAssembly`.`Part Number` = '" + EscapeSql(x_pn) + "' AND " +
                string.Format("((`MfrPartNumber`.`WorkflowStatus` != '{0}' AND `MfrPartNumber`.`WorkflowStatus` != '{1}') OR ",(int)ManageWorkflow.WorkflowStatus.Verified,(int)ManageWorkflow.WorkflowStatus.Approved) +
                string.Format("(`PartNumberAssembly`.`WorkflowStatus` != '{0}'))",(int)ManageWorkflow.WorkflowStatus.Approved)
                , ManageDataBase.Access.Read);

            // Counts attachments whose MPN is neither Verified nor Approved, or whose attachment
            // is not Approved.
            int errors = result.Rows.Count;
            if (errors > 0)
            {
                // If at least one attachment passes, the PN may still be verified, with a warning.
                // For example, 3 attached with 1 failing gives "2 MPN(s) are correctly attached
                // ... but 1 MPN(s) are not."
                if (nb_MPN_attached - errors >= 1)
                {
                    x_warning = string.Format("{0} MPN(s) are correctly attached (Approved Attachment and MPN Verified or Approved) but {1} MPN(s) are not.",(nb_MPN_attached - errors),errors);
                }
                else
                {
                    // When every attachment fails, the method throws. The message names the single
                    // MPN when only one is attached.
                    if (errors > 1)
                        throw new ManageWorkflow.WorkflowException(
                                string.Format("Impossible to change the workflow status of PN [{0}] to 'Verified', {1} MPNs are not 'Verified' or 'Approved', or attachment is not 'Approved'",
                                            x_pn, result.Rows.Count));
                    else
                        throw new ManageWorkflow.WorkflowException(
                                string.Format("Impossible to change the workflow status of PN [{0}] to 'Verified', MPN:[{1}]/ID:[{2}] is not 'Verified' or 'Approved', or attachment is not 'Approved'",
                                x_pn,result.Rows[0][1],result.Rows[0][0]));
                }
            }

            return check_ok;
        }

        /// <summary>
        /// Check if every MPN of a PN has a certain status
        /// </summary>
        /// <param name="x_PN">Selected PN</param>
        /// <param name="x_status">The status to find among all the MPNs</param>
        /// <returns>whether the status is found or not</returns>
        public static bool CheckAllMPNstatus(string x_PN,WorkflowStatus x_status)
        {
            // Get all the MPNs associated with the PN which are different of the status
            DataTable result = m_ConnectedDataBase.SendRequest(
                "SELECT `PartNumberAssembly`.`Mfr Part Number ID` FROM `PartNumberAssembly`" +
                "LEFT JOIN `MfrPartNumber` ON `PartNumberAssembly`.`Mfr Part Number ID` = `MfrPartNumber`.`ID`" +
                string.Format("WHERE `PartNumberAssembly`.`Part Number` = '{0}' AND `MfrPartNumber`.`WorkflowStatus` != '{1}'",EscapeSql(x_PN),(int)x_status)
                , ManageDataBase.Access.Read);

            // A PN without MPNs gives true, because no row differs from the status.
            return result.Rows.Count == 0;
        }

        /// <summary>
        /// Check if somme MPN are a certain status
        /// </summary>
        /// <param name="x_PN">Selected PN</param>
        /// <param name="x_status">The status to find among all the MPNs</param>
        /// <returns>whether the status is found or not</returns>
        public static bool CheckSomeMPNstatus(string x_PN, WorkflowStatus x_status)
        {
            // Get all the MPNs associated with the PN which have the status
            DataTable result = m_ConnectedDataBase.SendRequest(
            "SELECT `PartNumberAssembly`.`Mfr Part Number ID` FROM `PartNumberAssembly`" +
            "LEFT JOIN `MfrPartNumber` ON `PartNumberAssembly`.`Mfr Part Number ID` = `MfrPartNumber`.`ID`" +
            string.Format("WHERE `PartNumberAssembly`.`Part Number` = '{0}' AND `MfrPartNumber`.`WorkflowStatus` = '{1}'", EscapeSql(x_PN), (int)x_status)
            , ManageDataBase.Access.Read);

            // A PN without MPNs gives false.
            return result.Rows.Count > 0;
        }

        /// <summary>
        /// Change the status of all the MPNs of a PN and its case according to a certain status
        /// </summary>
        /// <param name="x_pn">The PN selected</param>
        /// <param name="x_previous">Previous status to set (all the MPNs which do not have this status, are left untouched)</param>
        /// <param name="x_new">The new status to set according to the PN</param>
        /// <param name="x_recipient">The recipient of the MPN workflow changed</param>
        /// <param name="x_addedMessage">An added message to the log</param>
        /// <param name="x_force">Force the change of workflow status</param>
        /// <param name="x_keepUser">Keep original user for workflow status</param>
        /// <param name="x_discardForbiddenOrEmptyPdf">Discard if not valid according to the datasheet and purchasing and quality status</param>
        /// <returns>The string of all the updated MPNs</returns>
        public static string ChangeStatusAllMPNsAndCase(string x_pn, WorkflowStatus x_previous, WorkflowStatus x_new, string x_recipient = ""
            , string x_addedMessage = "", bool x_force = false, bool x_discardForbiddenOrEmptyPdf = false, bool x_keepUser = false)
        {
            // Response to set
            string logMessagesAut = "";

            // Get all the attached MPNs
            string[] mpnIDs = m_RequestSimplifier.GetMfrPartNumberID(x_pn);

            // Each MPN is changed only if it currently has x_previous. Others are skipped and do
            // not appear in the returned text.
            foreach (string mpnID in mpnIDs)
            {
                // Get PDF and purchasing status
                string[] pdfAndStatus = null;

                // PDF and purchasing status are read only when the filter is on. Otherwise
                // pdfAndStatus stays null and the short-circuit below never reads it.
                if(x_discardForbiddenOrEmptyPdf)
                    pdfAndStatus = m_RequestSimplifier.DataMfrPartNumber(mpnID, new string[] { "PDF", "Purchasing & Quality Status" });

                // With the filter on, an MPN is skipped when its PDF is empty or its "Purchasing &
                // Quality Status" equals "2".
                if (!x_discardForbiddenOrEmptyPdf || (x_discardForbiddenOrEmptyPdf && !string.IsNullOrEmpty(pdfAndStatus[0]) && pdfAndStatus[1] != "2"))
                {
                    // The status is re-read from the database for each MPN rather than taken from
                    // a cached list.
                    if (ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.MPN, mpnID) == x_previous)
                    {
                        ManageWorkflow.ChangeStatus(ManageWorkflow.Type.MPN, mpnID, x_new, string.Format("Direct set from PN [{0}] set to [{1}]{2}", x_pn, x_new, x_addedMessage)
                            , x_force, x_recipient, x_keepUser);

                        // Get name
                        string[] itemName = m_RequestSimplifier.GetMfrItemAndPartNumberName(mpnID);
                        // One line per changed MPN is appended, ending with '\n'. The case line
                        // below is appended last without one.
                        logMessagesAut += " - MPN [" + itemName[0] + "] / Mfr [" + itemName[1] + "] / ID [" + mpnID + "]";

                        logMessagesAut += string.Format(" status set to [{0}]{1}\n", x_new, x_addedMessage);
                    }
                }
            }

            // Get the case associated with the PN
            string _case = m_RequestSimplifier.DataPartNumber(x_pn, "Case");

            // Trigger the Case
            if (ManageWorkflow.GetCurrentStatus(ManageWorkflow.Type.Case, _case) == x_previous)
            {
                // The case follows the same x_previous rule as the MPNs. Its log comment does not
                // include x_addedMessage, while the returned text does.
                ManageWorkflow.ChangeStatus(ManageWorkflow.Type.Case, _case, x_new, string.Format("Direct set from PN [{0}] set to [{1}]", x_pn, x_new), x_force, x_recipient, x_keepUser);
                logMessagesAut += string.Format(" - Case [{0}] status set to [{1}]{2}", _case, x_new, x_addedMessage);
            }
            // Return all messages
            return logMessagesAut;
        }

        /// <summary>
        /// Check if an updated PN can be verified
        /// </summary>
        /// <param name="x_PN">Selected PN</param>
        /// <param name="x_warning">The warning string returned</param>
        /// <returns>whether the status is 'Verifiable' or not</returns>
        public static bool CheckUpdatedPN(string x_PN, out string x_warning)
        {
            // Init output params
            x_warning = null;
            
            // Is there any MPN?
            int nbMpns = m_RequestSimplifier.GetNbMPNsFromPN(x_PN);

            // no MPN -> nothing to check
            if (nbMpns == 0)
                return false;

            // check if every MPN and attachemnt is verified or approved
            DataTable result = m_ConnectedDataBase.SendRequest(
                "SELECT `PartNumberAssembly`.`Mfr Part Number ID` FROM `PartNumberAssembly`" +
                "LEFT JOIN `MfrPartNumber` ON `PartNumberAssembly`.`Mfr Part Number ID` = `MfrPartNumber`.`ID`" +
                "WHERE `PartNumberAssembly`.`Part Number` = '" + EscapeSql(x_PN) + "' AND " +
                string.Format("((`MfrPartNumber`.`WorkflowStatus` != '{0}' AND `MfrPartNumber`.`WorkflowStatus` != '{1}') OR ", (int)ManageWorkflow.WorkflowStatus.Verified, (int)ManageWorkflow.WorkflowStatus.Approved) +
                string.Format("(`PartNumberAssembly`.`WorkflowStatus` != '{0}'))", (int)ManageWorkflow.WorkflowStatus.Approved)
                , ManageDataBase.Access.Read);

            // Update warning message
            int errors = result.Rows.Count;

            // Returns false when the PN has no MPN, or when every attachment fails. Returns true
            // when all pass, or when some pass, with a warning in that case.
            if (errors > 0)
            {
                // Example: 4 MPNs with 1 failing gives true and the warning "3 MPN(s) ... but 1
                // MPN(s) are not."
                if (nbMpns - errors >= 1)
                {
                    x_warning = string.Format("{0} MPN(s) are correctly attached (Approved Attachment and MPN Verified or Approved) but {1} MPN(s) are not.", (nbMpns - errors), errors);
                }
                else
                {
                    // not verifiable
                    return false;
                }
            }

            // verifiable
            return true;
        }

        /// <summary>
        /// Set the workflow status to "Verifying" by the librarian to the item and send it a mail,
        /// or notify the user the item is rejected (with a personal message to write and included) and send it a mail
        /// </summary>
        /// <param name="x_type">Item type</param>
        /// <param name="x_itemRef">Item reference</param>
        /// <param name="x_nextStatus">Next status to be set</param>
        /// <param name="x_mailMessage">Whether or not to trigger the mail</param>
        public static void ChangeStatusWithMailToLib(Type x_type, string x_itemRef, WorkflowStatus x_nextStatus, bool x_mailMessage)
        {
            // no workflow status for attachments
            if (x_type == Type.PNAssembly)
                return;

            // Get the current workflow status
            WorkflowStatus wStatus = ManageWorkflow.WorkflowStatus.NA;
            // Stays empty when the item is not found or has no table. A 'Rejected' item with an
            // empty user then falls back to the librarian rotation.
            string user = "";
            string table;
            string clause = ManageWorkflow.GetItemCondition(x_type, out table, x_itemRef);
            // GetItemCondition returns null only when the type has no table; wStatus then stays
            // NA.
            if (clause != null)
            {
                DataTable all_status = m_ConnectedDataBase.SendRequest(
                    MySQLRequestCreator.SelectInTable(table, new string[] { "WorkflowStatus", "WorkflowUser" }, clause), ManageDataBase.Access.Read);

                if (all_status.Rows.Count > 0)
                {
                    // The current status and WorkflowUser are read in one request because both
                    // choose the recipient below.
                    wStatus = (WorkflowStatus)all_status.Rows[0][0];
                    user = (string)all_status.Rows[0][1];
                }
            }

            // The next recipient
            string[] nextLibrarian;

            // Get mail from user if item has been rejected
            if (wStatus == WorkflowStatus.Rejected)
            {
                // Keep the user and its mail address if rejected
                nextLibrarian = string.IsNullOrEmpty(user) ? GetNextLibrarian() : new string[] { user, m_RequestSimplifier.GetMailAddress(user) };
            }
            else
            {
                // Get the next librarian person
                nextLibrarian = GetNextLibrarian();
            }

            // Set the message to the lib
            string message = x_type == Type.MPN ? "Set MPN [" + m_RequestSimplifier.DataMfrPartNumber(x_itemRef, "Mfr Item No") + "]" : "Set";
            // The recipient name appears in the log comment, so the log records who the item was
            // sent to.
            message += string.Format(" to [{0}] by user to librarian [{1}]", x_nextStatus, nextLibrarian[0]);
            string messageUser = "";

            // If rejected or modified, send a personnal comment for the user to say why again the item has been modified
            if (x_nextStatus == WorkflowStatus.Rejected)
            {
                // The dialog requires a comment of at least 20 characters. It is stored in the
                // PersonalComment column and added to the mail body.
                messageUser = (string)InputMessage.Show(
                    string.Format("Please enter a comment to be sent to the user [{0}] for the\n{1} [{2}] to be set to [{3}] (min. 20 char):",
                    user, x_type, x_itemRef, x_nextStatus), "", "Rejected Item Message", false, 20, false, true, false);
            }
            else if (wStatus == WorkflowStatus.Modified)
            {
                messageUser = (string)InputMessage.Show(
                    string.Format("Please enter a comment to be sent to the user [{0}] for the\n{1} [{2}] to be set to [{3}] (min. 20 char):",
                    user, x_type, x_itemRef, x_nextStatus), "", "Modified Item Message", false, 20, false, true, false);
            }
            else if (x_nextStatus == ManageWorkflow.WorkflowStatus.ToBeDeleted)
            {
                messageUser = (string)InputMessage.Show(
                    string.Format("Please enter a comment to be sent to the user [{0}] for the\n{1} [{2}] to be set to [{3}] (min. 20 char):",
                    user, x_type, x_itemRef, x_nextStatus), "", "To Be Deleted Item Message", false, 20, false, true, false);
            }

            // Change status
            ManageWorkflow.ChangeStatus(x_type, x_itemRef, x_nextStatus, message, false, nextLibrarian[0], false, messageUser);

            // Add personal comment
            if (!string.IsNullOrEmpty(messageUser))
                message += "\n\nPersonal comment from [" + Global.UserAccess.Username + "]:\n" + messageUser;

            // Send mail only if requested
            if (x_mailMessage)
                ManageMail.SendMail(Global.UserAccess.MailAddress, nextLibrarian[1], GetAllLibrariansMailAddr(),
                    "DVPELEC LIB REQ to [" + nextLibrarian[0] + "] from [" + Global.UserAccess.Username + "]",
                    string.Format("{0} [{1}]: {2} '{3}'", x_type, x_itemRef, message, Global.UserAccess.Username));
        }

        /// <summary>
        /// Set the workflow status to "to be verified" by the user directly, or ask the user if it should be set
        /// to "modified" to continue modifying and then "to be verified after having done the last modification
        /// or set to "to be verified" and send a mail to a librarian or send him an mail without any change made
        /// </summary>
        /// <param name="x_type">Item type</param>
        /// <param name="x_itemRef">Item reference</param>
        public static void ChangeStatusToModifiedWithWarningMessageBox(Type x_type, string x_itemRef)
        {
            // no workflow status change for attachments
            if (x_type == Type.PNAssembly)
                return;

            // The next status should be "modified"
            WorkflowStatus nextStatus = WorkflowStatus.Modified;

            // Message to be set
            string message = x_type == Type.MPN ? "Set MPN [" + m_RequestSimplifier.DataMfrPartNumber(x_itemRef, "Mfr Item No") + "]" : "Set";

            // Ask if the part is directly set to "Verifiyng" or "Modifying"
            if (System.Windows.Forms.MessageBox.Show(
                string.Format("If you have completed the modifications, do you want to set the {0} workflow status directly to '{1}' (Yes)\n",x_type,ManageWorkflow.WorkflowStatus.ToBeVerified) +
                string.Format("else the status will be set to '{0}'\n(then do not forget to set it later to '{1}' once modifications have been done)",nextStatus,ManageWorkflow.WorkflowStatus.ToBeVerified),
                "Change Workflow Status", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
            {
                // Get the next librarian mail address
                string[] nextLibrarian = GetNextLibrarian();

                // Complete the message
                message += string.Format(" to [{0}] then [{1}] by user to librarian [{2}]", nextStatus, ManageWorkflow.WorkflowStatus.ToBeVerified, nextLibrarian[0]);

                // get the comment from the user to express his modification have all been done
                string message2 = (string)InputMessage.Show(
                    string.Format("Please enter a personal comment for the\n{0} [{1}] to be set to [{2}] (min. 20 char):",
                                   x_type, x_itemRef, nextStatus), "", "Personal Comment", false, 20, false, true, false);
                // The mail body is built before ChangeStatus, so GetCurrentStatus here still
                // reports the status before the change.
                string mailMessage = BuildMailMessage(x_type, x_itemRef);
                // The mail says "Modified then ToBeVerified", but only ToBeVerified is written:
                // the item never passes through 'Modified' in the database.
                mailMessage += string.Format("\nfrom [{0}] to [{1}] then directly to [{2}] by user [{3}]",
                    GetCurrentStatus(x_type, x_itemRef),nextStatus,ManageWorkflow.WorkflowStatus.ToBeVerified,Global.UserAccess.Username);
                mailMessage += "\n\nPersonal Comment:\n" + message2;

                // Change status
                ManageWorkflow.ChangeStatus(x_type, x_itemRef, ManageWorkflow.WorkflowStatus.ToBeVerified, message,false, nextLibrarian[0], false, message2);

                // Send mail message
                ManageMail.SendMail(Global.UserAccess.MailAddress, nextLibrarian[1], GetAllLibrariansMailAddr(),
                    "DVPELEC LIB REQ to [" + nextLibrarian[0] + "] from [" + Global.UserAccess.Username + "]",
                    string.Format("{0} [{1}]: {2}", x_type, x_itemRef, mailMessage));
            }
            else
            {
                // The 'No' path writes 'Modified' without mail and without using the librarian
                // rotation.
                message += string.Format(" to [{0}] by user", nextStatus);

                // Otherwise, just change the status to the next status (should be the status to be modified in such case)
                ManageWorkflow.ChangeStatus(x_type, x_itemRef, nextStatus, message);
            }
        }

        /// <summary>
        /// Function to build a mail message related to an item
        /// </summary>
        /// <param name="x_type">Type of item workflow tracking</param>
        /// <param name="x_itemRef">Item reference</param>
        /// <returns>The default automatic built message</returns>
        private static string BuildMailMessage(Type x_type, string x_itemRef)
        {
            // PNAssembly, or any other type not listed, gives an empty message.
            string message = "";

            switch (x_type)
            {
                case Type.PN:
                    {
                        // A PN message shows its short description and case, not the PN reference
                        // itself; callers prefix the reference.
                        string[] PNRow = m_RequestSimplifier.DataPartNumber(x_itemRef, new string[] { "Short Description", "Case" });
                        message += "Set PN (" + PNRow[0] + ") / Case [" + PNRow[1] + "]";
                        break;
                    }
                case Type.MPN:
                    {
                        int nbPNs = m_RequestSimplifier.GetNbPNsFromMPN(x_itemRef);
                        message += "Set MPN [" + m_RequestSimplifier.DataMfrPartNumber(x_itemRef, "Mfr Item No") + "] / Mfr [" + m_RequestSimplifier.GetMfrPartNumberName(x_itemRef) + "]";
                        // Only one example PN is fetched, and only when nbPNs > 0, so [0] is never
                        // read from an empty result.
                        message += nbPNs > 0 ? string.Format(" of {0} PN(s) (which [{1}])", nbPNs, m_RequestSimplifier.GetPNsFromMPN(x_itemRef, 1)[0]) : " (0 associated PNs)";
                        break;
                    }
                case Type.Case:
                    {
                        int nbPNs = m_RequestSimplifier.GetNbPNsFromCase(x_itemRef);
                        message += "Set Case";
                        // Same rule as for MPNs: the example PN is read only when at least one PN
                        // uses the case.
                        message += nbPNs > 0 ? string.Format(" of {0} PN(s) (which [{1}])", nbPNs, m_RequestSimplifier.GetPNsFromCase(x_itemRef, 1)[0]) : " (0 associated PNs)";
                        break;
                    }
            }

            // The text starts with "Set ..." so that callers can append the transition after it.
            return message;
        }

        /// <summary>
        /// Send mail to all users for an item which has been verified
        /// </summary>
        /// <param name="x_type">Item type</param>
        /// <param name="x_itemRef">Item reference</param>
        /// <param name="x_status">Item status to be included in the automatic mail sent</param>
        public static void SendMailToAllUsers(Type x_type, string x_itemRef, WorkflowStatus x_status)
        {
            // Send only if librarian
            if (Global.UserAccess.Librarian)
            {
                // Set the last log message to be sent as a default mail message to all users
                string message = x_type == Type.MPN ? "MPN [" + m_RequestSimplifier.DataMfrPartNumber(x_itemRef, "Mfr Item No") + "] s" : "S";
                // The first letter is chosen above so that the text reads "MPN [x] set to [...]"
                // or "Set to [...]". It is only shown in a message box to librarians; no mail is
                // sent here.
                message += string.Format("et to [{0}] by librarian", x_status);

                MessageBox.Show(message, string.Format("Send Mail To All users using this {0} [{1}]", x_type, x_itemRef));
            }
        }


        ///////////////////////////////////////////
        // Workflow status functions
        ///////////////////////////////////////////

        /// <summary>
        /// Set the workflow status to the item and log its information with the associated message (comment)
        /// </summary>
        /// <param name="x_type">Item type</param>
        /// <param name="x_ref">Item reference</param>
        /// <param name="x_nextStatus">Next status to be set</param>
        /// <param name="x_message">Item comment</param>
        /// <param name="x_force">force setting the status, or setting the status only if it is different</param>
        /// <param name="x_recipient">Recipient to keep track of in the log (empty by default)</param>
        /// <param name="x_keepUser">Whether or not to update the user name in the current tracking</param>
        /// <param name="x_personalComment">Personal comment to keep in the log</param>
        /// <returns>boolean to know if the change status has been performed</returns>
        public static bool ChangeStatus(Type x_type, string x_ref, WorkflowStatus x_nextStatus, string x_message,
            bool x_force = false, string x_recipient = "", bool x_keepUser = false, string x_personalComment ="")
        {
            // No status change for attachments
            if (x_type == Type.PNAssembly)
                return false;

            // Get the item condition for DB request
            if ((GetCurrentStatus(x_type, x_ref) != x_nextStatus) | x_force)
            {
                // Runs only when the status differs, unless x_force is set. With x_force, the same
                // status is logged and written again.
                string table;
                string clause = ManageWorkflow.GetItemCondition(x_type, out table, x_ref);
                // When the type has no table, nothing is logged or written and false is returned.
                if (clause == null) return false;

                // Log action
                LogAppend(x_type, x_ref, x_nextStatus, x_message, x_recipient, x_personalComment);

                // Apply the workflow status
                if (x_nextStatus == WorkflowStatus.Rejected | x_keepUser)
                    m_ConnectedDataBase.SendRequest(
                        MySQLRequestCreator.UpdateTable(table, new string[] {
                        string.Format("WorkflowStatus={0}", (int)x_nextStatus) }, clause), ManageDataBase.Access.Write);
                else
                    m_ConnectedDataBase.SendRequest(
                        MySQLRequestCreator.UpdateTable(table, new string[] {
                        string.Format("WorkflowStatus={0}", (int)x_nextStatus), "WorkflowUser=" + Global.UserAccess.Username }, clause), ManageDataBase.Access.Write);
            }
            // Reached when no change was needed, as well as after a write.
            return true;
        }

        /// <summary>
        /// Set the workflow status to the MPN dedicated to a PN
        /// </summary>
        /// <param name="x_pn">PN attached to a MPN</param>
        /// <param name="x_MPNid">MPN attahced to a PN</param>
        /// <param name="x_nextStatus">status to be set</param>
        /// <param name="x_message">message</param>
        public static void ChangePNAssemblyStatus(string x_pn, string x_MPNid, WorkflowStatus x_nextStatus, string x_message)
        {
            // first check if the status to be set is not already set
            if (GetCurrentStatus(Type.PNAssembly, x_pn, x_MPNid) != x_nextStatus)
            {
                // log action
                ManageWorkflow.LogAppendMPN(Type.PNAssembly, x_pn, x_nextStatus, x_message,x_MPNid);

                // Apply the workflow status
                m_ConnectedDataBase.SendRequest(
                    MySQLRequestCreator.UpdateTable("PartNumberAssembly", new string[] {
                        string.Format("WorkflowStatus={0}", (int)x_nextStatus) }, MySQLRequestCreator.CreateCondition("PartNumberAssembly", new string[] {"Part Number=" + x_pn,"Mfr Part Number ID=" + x_MPNid})), ManageDataBase.Access.Write);
            }
        }

        /// <summary>
        /// convert item type to item condition (in SQL request)
        /// </summary>
        /// <param name="x_type">Type of item</param>
        /// <param name="x_table">the table of the corresponding reference</param>
        /// <param name="x_ref">the item reference</param>
        /// <param name="x_MPNid">if attachment, then set the MPN reference, otherwise keep "-1"</param>
        /// <returns>The new condition</returns>
        private static string GetItemCondition(Type x_type, out string x_table, string x_ref, string x_MPNid = "-1")
        {
            // retrieve table name and condition
            m_table.TryGetValue(x_type, out x_table);

            // checking table
            if (string.IsNullOrEmpty(x_table))
                return null;

            // A PN alone does not identify an attachment row, so PNAssembly is matched on both PN
            // and MPN ID.
            string clause;

            // for PN attachment to also match with the MPN, since PN is not unique
            if (x_type == Type.PNAssembly)
                clause = MySQLRequestCreator.CreateCondition(x_table, new string[] {
                                                        "Part Number=" + x_ref, "Mfr Part Number ID=" + x_MPNid });
            else
            {
                // For a type missing from m_conditionField, the condition stays null and the
                // clause starts with "=".
                string condition = "";
                m_conditionField.TryGetValue(x_type, out condition);
                // PN is keyed by "Part Number", MPN by its numeric "ID" passed as text, and Case
                // by "Case".
                clause = MySQLRequestCreator.CreateCondition(x_table, new string[] { condition + "=" + x_ref });
            }
            // Null only when the type has no table, and callers treat null as "type not tracked".
            return clause;
        }

        /// <summary>
        /// Function to get the current workflow status from a PN, PN Assemly or MPN
        /// </summary>
        /// <param name="x_type">The type of the reference to use for reading the table</param>
        /// <param name="x_itemRef">The item-reference to use</param>
        /// <param name="x_MPNid">if attachment type, the ID of MPN must be specified, otherwise keep "-1"</param>
        /// <returns>The workflow status of the reference (PN/MPN), and NA otherwise</returns>
        public static WorkflowStatus GetCurrentStatus(Type x_type, string x_itemRef, string x_MPNid = "-1")
        {
            // The reference name stored in the specified table
            string table;
            // For PNAssembly, x_MPNid must be the real MPN ID. The default "-1" matches no
            // attachment, so NA is returned.
            string clause = GetItemCondition(x_type, out table, x_itemRef, x_MPNid);

            // Check if the table exists otherwise, error
            if (clause == null) return ManageWorkflow.WorkflowStatus.NA;

            // Only the first matching row is read.
            DataTable status = m_ConnectedDataBase.SendRequest(
                MySQLRequestCreator.SelectInTable(table, new string[] { "WorkflowStatus" }, clause), ManageDataBase.Access.Read);

            // Check if the reference is found otherwise, error
            if (status.Rows.Count > 0) return (WorkflowStatus)status.Rows[0][0];
            else return WorkflowStatus.NA;
        }

        /// <summary>
        /// Function to get the previous workflow status from a PN, PN Assemly or MPN
        /// </summary>
        /// <param name="x_type">The type of the reference to use for reading the table</param>
        /// <param name="x_itemRef">The item-reference to use</param>
        /// <param name="x_MPNid">if attachment type, the ID of MPN must be specified, otherwise keep "-1"</param>
        /// <returns></returns>
        public static WorkflowStatus GetPreviousStatus(Type x_type, string x_itemRef, string x_MPNid = "-1")
        {
            // Reads the most recent log row of the item, taking the status it had before that
            // change.
            string clause;
            // for PN attachment to also match with the MPN, since PN is not unique
            if (x_type == Type.PNAssembly)
                clause = MySQLRequestCreator.CreateCondition("LogWorkflow", new string[] {
                                                        string.Format("Type={0}",x_type), "Reference=" + x_itemRef, "MPNID=" + x_MPNid });
            else
                clause = MySQLRequestCreator.CreateCondition("LogWorkflow", new string[] {
                                                        string.Format("Type={0}",x_type), "Reference=" + x_itemRef });

            // Type is stored as the enum name, the same form LogAppendMPN writes.
            string request = MySQLRequestCreator.SelectInTable("LogWorkflow", new string[] { "PreviousStatus" }, clause);
            // Drops the last character of the generated statement so that ORDER BY and LIMIT can
            // be appended after the WHERE clause. This relies on SelectInTable ending its text
            // with exactly one terminating character.
            request = request.Remove(request.Length - 1, 1);

            // The highest N° is the latest entry, so this gives the previous status of the most
            // recent change, or NA when the item has no log.
            DataTable status = m_ConnectedDataBase.SendRequest(request + " ORDER BY `N°` DESC LIMIT 1", ManageDataBase.Access.Read);

            // Check if the reference is found otherwise, error
            if (status.Rows.Count > 0) return (WorkflowStatus)status.Rows[0][0];
            else return WorkflowStatus.NA;
        }

        /// <summary>
        /// Function to get the last object in the N° column for the last approved or verified status of an item
        /// </summary>
        /// <param name="x_type">The type of the reference to use for reading the table</param>
        /// <param name="x_itemRef">The item-reference to use</param>
        /// <param name="x_MPNid">if attachment type, the ID of MPN must be specified, otherwise keep "-1"</param>
        /// <returns>WorkflowStatus</returns>
        public static WorkflowStatus GetLastApprovedOrVerifiedStatus(Type x_type, string x_itemRef, string x_MPNid = "-1")
        {
            // Only log rows that left Approved or Verified are matched. The "a|b" value has the
            // same form as the PN|PNAssembly filter built in GetCurrentConditions.
            string clause;
            // for PN attachment to also match with the MPN, since PN is not unique
            if (x_type == Type.PNAssembly)
                clause = MySQLRequestCreator.CreateCondition("LogWorkflow", new string[] {string.Format("Type={0}", x_type),
                                                                                          "Reference=" + x_itemRef, 
                                                                                          "MPNID=" + x_MPNid,
                                                                                          string.Format("PreviousStatus={0}|{1}",(int)WorkflowStatus.Approved,(int)WorkflowStatus.Verified)});
            else
                clause = MySQLRequestCreator.CreateCondition("LogWorkflow", new string[] {string.Format("Type={0}", x_type),
                                                                                          "Reference=" + x_itemRef,
                                                                                          string.Format("PreviousStatus={0}|{1}",(int)WorkflowStatus.Approved,(int)WorkflowStatus.Verified) });

            // The last row is taken in the order the query returns them; unlike GetPreviousStatus,
            // no ORDER BY is added.
            DataTable request = m_ConnectedDataBase.SendRequest(
                      MySQLRequestCreator.SelectInTable("LogWorkflow", new string[] { "PreviousStatus" }, clause), ManageDataBase.Access.Read);

            // Check if the reference is found otherwise, error
            if (request.Rows.Count > 0) return (WorkflowStatus)request.Rows[request.Rows.Count - 1][0];
            else return WorkflowStatus.NA;
        }

        /// <summary>
        /// Rename log entries depending on the item type and old/new references
        /// </summary>
        /// <param name="x_type">The reference type to use for reading the table</param>
        /// <param name="x_oldItemRef">The old item-reference defined in the workflow log</param>
        /// <param name="x_newItemRef">The new item-reference to replace any old item reference in the workflow log</param>
        /// <returns>The number of row modfied in table LogWorkflow</returns>
        public static int RenameLogEntries(Type x_type, string x_oldItemRef, string x_newItemRef)
        {
            // Specific types matter!
            string request;
            // Renaming a PN also renames its attachment entries, which are logged under the PN
            // reference. MPNs are logged by numeric ID, and they and any other type return 0
            // without touching the log.
            switch (x_type)
            {
                // Both PN and PNAssembly rows are renamed together.
                case Type.PN:
                    request = string.Format("(`Type`='{0}' OR `Type`='{1}')", Type.PN, Type.PNAssembly);
                    break;
                // Only Case rows are renamed.
                case Type.Case:
                    request = string.Format("`Type`='{0}'", Type.Case);
                    break;
                // Returns 0 without sending any request.
                default:
                    return 0;
            }

            // Create the complete request
            string final = "UPDATE `LogWorkflow` SET `Reference`= '" + EscapeSql(x_newItemRef) + "' WHERE " + request + " AND `Reference`='" + EscapeSql(x_oldItemRef) +"'";

            // Send request
            int nbRows = m_ConnectedDataBase.SendUpdateRequest(final, ManageDataBase.Access.Write);

            // send number of rows modified
           return nbRows;           
        }

        /// <summary>
        /// Function to get the last log number for an item of a selected type
        /// </summary>
        /// <param name="x_type">Type of item</param>
        /// <param name="x_itemRef">Item refernce</param>
        /// <param name="x_status">Status set for the corresponding index at the end</param>
        /// <param name="x_field">the field to get the last log value for</param>
        /// <param name="x_MPNid"></param>
        public static string GetLastLogFieldFromStatus(Type x_type, string x_itemRef, WorkflowStatus x_status, string x_field, string x_MPNid = "-1")
        {
            // Selects log rows that set the item to x_status, newest first, and returns the named
            // field of the latest one.
            string clause;
            // for PN attachment to also match with the MPN, since PN is not unique
            if (x_type == Type.PNAssembly)
                clause = MySQLRequestCreator.CreateCondition("LogWorkflow", new string[] {
                                                        string.Format("Type={0}",x_type), "Reference=" + x_itemRef, "MPNID=" + x_MPNid ,string.Format("NextStatus={0}",(int)x_status)});
            else
                clause = MySQLRequestCreator.CreateCondition("LogWorkflow", new string[] {
                                                        string.Format("Type={0}",x_type), "Reference=" + x_itemRef , string.Format("NextStatus={0}",(int)x_status)});

            // x_field must be a text column, since the value is cast to string below.
            string request = MySQLRequestCreator.SelectInTable("LogWorkflow", new string[] { x_field }, clause);
            // Same trailing-character removal as in GetPreviousStatus, so that ORDER BY and LIMIT
            // can be appended.
            request = request.Remove(request.Length - 1, 1);

            // Returns an empty string when no log row set that status.
            DataTable value = m_ConnectedDataBase.SendRequest(request + " ORDER BY `N°` DESC LIMIT 1", ManageDataBase.Access.Read);

            // Check if the reference is found otherwise, error
            if (value.Rows.Count > 0) return (string)value.Rows[0][0];
            else return "";
        }

        /// <summary>
        /// Reads the given fields of one log entry by its N° number. Returns null when no entry has
        /// that number.
        /// </summary>
        public static string[] GetLogData(string x_logNum, string[] x_fields)
        {
            DataTable request = m_ConnectedDataBase.SendRequest(
                MySQLRequestCreator.SelectInTable("LogWorkflow", x_fields, 
                                                   MySQLRequestCreator.CreateCondition("LogWorkflow", "N°", x_logNum)),ManageDataBase.Access.Read);
            // An unknown number gives null, not an empty array.
            if (request.Rows.Count == 0)
                return null;

            // Fill data
            string[] allData = new string[request.Columns.Count];
            // The result has one value per requested field, in the order of x_fields. The request
            // returns exactly those columns.
            for (int i = 0; i<allData.Length;++i)
            {
                // Values are read by field name and converted with ToString(), so a DBNull value
                // becomes an empty string.
                allData[i] = request.Rows[0][x_fields[i]].ToString();
            }
            return allData;
        }

        ///////////////////////////////////////////
        // Workflow log-related functions
        ///////////////////////////////////////////

        /// <summary>
        /// Get the name of the user
        /// </summary>
        /// <param name="x_type">Item type</param>
        /// <param name="x_ref">Reference of the selected item</param>
        /// <returns>The latest workflow user as a string</returns>
        public static string GetCurrentUser(Type x_type, string x_ref)
        {
            // The reference name stored in the specified table
            string table;
            // Returns the WorkflowUser stored on the item, not the last user in the log.
            // PNAssembly never matches here because no MPN ID is passed.
            string clause = GetItemCondition(x_type, out table, x_ref);

            // Check if the table exists otherwise, error
            if (clause == null) return "";

            DataTable status = m_ConnectedDataBase.SendRequest(
                MySQLRequestCreator.SelectInTable(table, new string[] { "WorkflowUser" }, clause), ManageDataBase.Access.Read);

            // Check if the reference is found otherwise, error
            if (status.Rows.Count > 0) return (string)status.Rows[0][0];
            else return "";
        }

        /// <summary>
        /// Append a log to the database depending on item type and item reference
        /// </summary>
        /// <param name="x_type">Item type</param>
        /// <param name="x_ref">Item reference</param>
        /// <param name="x_nextStatus">Status to be set</param>
        /// <param name="x_comment">add the comment in the log</param>
        /// <param name="x_recipient">To add in the log the recipient of the MPN modified</param>
        public static void LogAppend(Type x_type, string x_ref, WorkflowStatus x_nextStatus, string x_comment = null, string x_recipient = "",string x_personalComment ="")
        {
            // "-1" marks an entry that does not concern a specific attachment.
            LogAppendMPN(x_type, x_ref, x_nextStatus, x_comment, "-1", x_recipient, x_personalComment);
        }

        /// <summary>
        /// Append a log to the database depending on item type and item reference
        /// </summary>
        /// <param name="x_type">Item type</param>
        /// <param name="x_ref">Item reference</param>
        /// <param name="x_nextStatus">Status to be set</param>
        /// <param name="x_MPNid">The MPN id when Type is PNAssembly</param>
        /// <param name="x_comment">add the comment in the log</param>
        /// <param name="x_recipient">To add in the log the recipient of the MPN modified</param>
        public static void LogAppendMPN(Type x_type, string x_ref, WorkflowStatus x_nextStatus, string x_comment = null, string x_MPNid = "-1", string x_recipient = "",string x_personalComment ="")
        {
            // Get the current workflow status
            WorkflowStatus wStatus = GetCurrentStatus(x_type, x_ref,x_MPNid);

            // Build log parameters
            string[] pLogValues = new string[] { "Type=" + x_type.ToString(),
                                                    "Reference=" + x_ref, "Date=" + Global.CurrentSQLDate,
                                                    "User=" + Global.UserAccess.Username,
                                                    "Comment=" + (x_comment == null ? "NULL" : x_comment),
                                                    "PreviousStatus=" + ((int)wStatus).ToString(),
                                                    "NextStatus=" + ((int)x_nextStatus).ToString(),
                                                    "MPNID=" + x_MPNid, "Recipient=" + x_recipient,
                                                    "PersonalComment="+x_personalComment};

            // build request
            string request = MySQLRequestCreator.InsertInTable("LogWorkflow", pLogValues);
            // PreviousStatus is the status read at the start of this method. Callers must
            // therefore log before writing the new status, as every caller in this class does;
            // otherwise previous and next would be equal.
            m_ConnectedDataBase.SendRequest(request, ManageDataBase.Access.Write);
        }

        /// <summary>
        /// Escape a value pasted into a raw SQL string
        /// </summary>
        /// <param name="x_value">The value to escape</param>
        /// <returns>The escaped value</returns>
        private static string EscapeSql(string x_value)
        {
            // Null passes through unchanged. Every other value goes through
            // MySqlHelper.EscapeString before being pasted between quotes.
            return x_value == null ? null : MySqlHelper.EscapeString(x_value);
        }

        //////////////////////////////////////////////////
        // Private members
        //////////////////////////////////////////////////

        /// <summary>
        /// Dictionary of table used for workflow
        /// </summary>
        private static Dictionary<Type, string> m_table = new Dictionary<Type, string>()
        {
            {Type.PN, "PartNumber"}, {Type.MPN,"MfrPartNumber"}, {Type.Case,"Case"}, {Type.PNAssembly,"PartNumberAssembly"}
        };

        /// <summary>
        /// Dictionary of condition used for workflow (not for PNAssembly)
        /// </summary>
        private static Dictionary<Type, string> m_conditionField = new Dictionary<Type, string>()
        {
            {Type.PN, "Part Number"}, {Type.MPN,"ID"}, {Type.Case,"Case"}
        };

        /// <summary>
        /// Get the last used librarian
        /// </summary>
        private static string LastLibrarian
        {
            // Reads the first DBProperties row. It returns an empty string when the table has no
            // row, and the rotation then starts at the first librarian.
            get
            {
                // An empty value matches no librarian, which restarts the rotation at row 0.
                string value = "";

                // Read on every call, so all clients share the same turn.
                DataTable test = m_ConnectedDataBase.SendRequest(
                MySQLRequestCreator.SelectInTable("DBProperties", new string[] { "LastLibrarian" }), ManageDataBase.Access.Read);
                if (test.Rows.Count > 0)
                    value = test.Rows[0]["LastLibrarian"].ToString();

                return value;
            }
            // Writes to the row with ID 0. The getter reads whichever row comes first, so that row
            // must be the one with ID 0.
            set
            {
                // Set last lib
                m_ConnectedDataBase.SendRequest(
                    MySQLRequestCreator.UpdateTable("DBProperties", new string[] { "LastLibrarian=" + value }, "`ID` = 0")
                    , ManageDataBase.Access.Read);
            }
        }

        /// <summary>
        /// Production database
        /// </summary>
        private static ManageDataBase m_ConnectedDataBase;

        /// <summary>
        /// Prodution request simplification
        /// </summary>
        private static RequestSimplifier m_RequestSimplifier;

        /// <summary>
        /// dictionary of index in log filter and Enum CurrentConditions
        /// </summary>
        private static Dictionary<CurrentConditions, int> m_workflowLogFilterIndex;

        /// <summary>
        /// Dictionary of status to colors
        /// </summary>
        private static Dictionary<string, Color> m_colorDictionary;

        /// <summary>
        /// Array of status to colors
        /// </summary>
        private static Color[] m_colorArray;         
    }
}
