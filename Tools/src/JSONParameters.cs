/*
 * Plain classes that mirror the parameters JSON file, with one property per key and no logic or
 * validation. JSONParameters is the root and groups the database login, the external application
 * paths, and the many named filter, list, import and export blocks. The rest of the program
 * selects each block through the property of the same name; for example, the MPN tab reads
 * InsertMPN, SqlListMPN and SqlListMPNDetails. A property whose key is absent keeps its C#
 * default: null for the classes and strings, 0 for Port.
 */
using BOM_Manager;

namespace Tools
{
    /// <summary>
    /// Content of Parameters.JSON: each property name is a key of the file
    /// </summary>
    public class JSONParameters
    {
        /// <summary>
        /// Login of the database
        /// </summary>
        public LogInInformation LogInInformation { get; set; }
        public MailingParams MailingParams { get; set; }

        /// <summary>
        /// Paths of the external applications and folders
        /// </summary>
        public ApplicationsParams Applications { get; set; }

        // Filters of the tabs and of the details forms
        public FilterParameters FilterPN { get; set; }
        /// <summary>
        /// All filter blocks share the FilterParameters shape; only the property name tells which
        /// tab or details form reads which block.
        /// </summary>
        public FilterParameters FilterMPN { get; set; }
        public FilterParameters FilterCase { get; set; }
        public FilterParameters FilterPCBA { get; set; }
        public FilterParameters FilterPCBADetails { get; set; }
        public FilterParameters FilterSearchPNinPCBA { get; set; }

        // Insert forms
        public FilterParameters InsertFilterPartNumber { get; set; }
        /// <summary>
        /// InsertMPN is the block handed to AddInDataBase whenever the MPN tab adds, modifies,
        /// views or copies an MPN.
        /// </summary>
        public FilterParameters InsertMPN { get; set; }
        public FilterParameters InsertFilterCase { get; set; }
        public FilterParameters InsertFilterPCBA { get; set; }
        public FilterParameters InsertFilterStock { get; set; }
        public FilterParameters InsertBOMReference { get; set; }

        // Lists
        public SqlListParameters SqlListPNAll { get; set; }
        public SqlListParameters SqlListPNDesign { get; set; }
        public SqlListParameters SqlListPNQuality { get; set; }
        public SqlListParameters SqlListPNStock { get; set; }
        /// <summary>
        /// SqlListMPN also supplies the Associations that the MPN modify and view form looks up by
        /// Field1 ("Purchasing &amp; Quality Status" and "WorkflowStatus"). That lookup uses First,
        /// so it throws when the form opens if either entry is missing.
        /// </summary>
        public SqlListParameters SqlListMPN { get; set; }
        public SqlListParameters SqlListCase { get; set; }
        public SqlListParameters SqlListPCBA { get; set; }
        /// <summary>
        /// SqlListMPNDetails is passed to the MPNDetails form opened from the MPN tab.
        /// </summary>
        public SqlListParameters SqlListMPNDetails { get; set; }
        public SqlListParameters SqlListMatesDetails { get; set; }
        public SqlListParameters SqlListPNDetailsMPN { get; set; }
        public SqlListParameters SqlListPNDetailsStock { get; set; }
        public SqlListParameters SqlListPCBADetails { get; set; }
        public SqlListParameters SqlListPCBADetailsBOM { get; set; }
        public SqlListParameters SqlListSearchCaseInPN { get; set; }
        public SqlListParameters SqlListSearchPNinPCBA { get; set; }
        public SqlListParameters SqlListStockDetailsStock { get; set; }
        public SqlListParameters SqlListStockDetailsInPrep { get; set; }
        public SqlListParameters SqlListStockDetailsPotRet { get; set; }
        public SqlListParameters SqlListStockDetailsOnOrder { get; set; }
        public SqlListParameters SqlListPCBAStockDetails { get; set; }
        public SqlListParameters SqlListPCBAStockDetailsAll { get; set; }
        public SqlListParameters SqlListPCBAStockDetailsDetails { get; set; }
        public SqlListParameters SqlListPCBAStockDetailsSum { get; set; }
        public SqlListParameters SqlListPCBAStockDetailsInPrep { get; set; }
        public SqlListParameters SqlListPCBAStockDetailsPotRet { get; set; }
        public SqlListParameters SqlListMfrOrderMfr { get; set; }
        public SqlListParameters SqlListMfrOrderDeliveryStockOnly { get; set; }
        public SqlListParameters SqlListMfrOrderDeliverySentOnly { get; set; }
        public SqlListParameters SqlListMfrOrderDeliveryInPrep { get; set; }
        public SqlListParameters SqlListMfrOrderDeliverySuppliedByMfr { get; set; }
        public SqlListParameters SqlListMfrOrderDeliverySynthesis { get; set; }
        public SqlListParameters SqlListMfrOrderDeliveryStockAll { get; set; }
        public SqlListParameters SqlListMfrOrderDeliveryReturned { get; set; }

        /// <summary>
        /// BOM condensed by value in the search of a PN in the PCBAs
        /// </summary>
        public CondensedList BOMTableCondensed { get; set; }

        // BOM import and Excel exports
        public ImportBomParameters ImportBOM { get; set; }
        /// <summary>
        /// ExportExcel blocks, one per Excel export; the name selects which one an export uses.
        /// </summary>
        public ExportExcel ExportBOM { get; set; }
        public ExportExcel ExportBOMAssembly { get; set; }
        public ExportExcel ExportDeliveryNote { get; set; }
        public ExportExcel ExportDeliveryNoteAll { get; set; }
        public ExportExcel ExportDeliveryNoteInPrep { get; set; }
        public ExportExcel ExportDeliveryNoteRemaining { get; set; }
        public ExportExcel ExportDeliveryNoteReturned { get; set; }
        public ExportExcel ExportDeliveryNoteSentOnly { get; set; }
        public ExportExcel ExportDeliveryNoteStockOnly { get; set; }
        public ExportExcel ExportDeliveryNoteSuppliedByMfr { get; set; }
        public ExportExcel ExportDeliveryNoteSynthesis { get; set; }
        public ExportExcel ExportDeliveryNoteToReturn { get; set; }
        public ExportExcel ExportPCBAStockAll { get; set; }
        public ExportExcel ExportPCBAStockDetails { get; set; }
        public ExportExcel ExportPCBAStockInPrep { get; set; }
        public ExportExcel ExportPCBAStockPotRet { get; set; }
        public ExportExcel ExportPCBAStockSum { get; set; }
    }

    /// <summary>
    /// Login of the database
    /// </summary>
    public class LogInInformation
    {
        /// <summary>
        /// The six connection values have no default in this class, so each one comes only from the
        /// file.
        /// </summary>
        public string Server { get; set; }
        /// <summary>
        /// An int, so an absent key leaves 0 rather than null.
        /// </summary>
        public int Port { get; set; }
        public string Database { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public string CharacterSet { get; set; }
    }

    /// <summary>
    /// Mailing parameters (mails are opened in the mail program, nothing is read here)
    /// </summary>
    public class MailingParams
    {
    }

    /// <summary>
    /// Paths of the external applications and folders
    /// </summary>
    public class ApplicationsParams
    {
        /// <summary>
        /// Root folder for the executable entries below.
        /// </summary>
        public string CadenceInstallDir { get; set; }

        /// <summary>
        /// Executables, relative to CadenceInstallDir
        /// </summary>
        public string Allegro { get; set; }
        public string AllegroViewer { get; set; }
        public string Capture { get; set; }
        /// <summary>
        /// The Default…Path entries are starting folders; DefaultDatasheetPath is the starting
        /// folder of the three PDF path fields on the MPN insert form.
        /// </summary>
        public string DefaultCasePath { get; set; }
        public string DefaultDatasheetPath { get; set; }
        public string DefaultImagePath { get; set; }
        public string DefaultProjectPath { get; set; }
        public string DefaultSchematicLibPath { get; set; }
        public string LinuxProjectPath { get; set; }
        public string SSHPath { get; set; }
        public string TempPath { get; set; }
        public string SM902Path { get; set; }

        /// <summary>
        /// File of the versions notes
        /// </summary>
        public string Versions { get; set; }
        public string BugReport { get; set; }
        /// <summary>
        /// The only list in this block; its length follows the JSON array, and it is null when the
        /// key is absent.
        /// </summary>
        public string[] UserGuides { get; set; }
    }
}
