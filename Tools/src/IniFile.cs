/*
 * Loads application settings from JSON files beside the executable with Newtonsoft.Json, and opens
 * the stock file in Notepad for editing. GetIniParams and GetStockIniParams write the deserialised
 * object through their ref argument and return whether loading succeeded. On handled errors they
 * show a message box instead of throwing. Property initialisers on the parameter classes act as
 * defaults for keys missing from the JSON, because the deserialiser only sets the properties it
 * finds.
 */
using System;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Tools
{
    /// <summary>
    /// Application parameters management from the Json ini file
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// Get the application parameters from the ini file
        /// </summary>
        /// <param name="x_param">Parameters returned</param>
        /// <returns>If everything is valid</returns>
        public static bool GetIniParams(ref IniParameters x_param)
        {
            bool l_bStatus = false;

            // The parent of the executable's folder is tried first, then the executable's own
            // folder. For an executable in Root\bin, Root\EPDB_ini.json is checked before
            // Root\bin\EPDB_ini.json.
            string l_strFinalPath = Directory.GetParent(Directory.GetParent(Application.ExecutablePath).FullName).FullName + "\\EPDB_ini.json";

            if (!File.Exists(l_strFinalPath))
                l_strFinalPath = Directory.GetParent(Application.ExecutablePath).FullName + "\\EPDB_ini.json";

            // If neither file exists, ReadAllText throws FileNotFoundException, which is an
            // IOException. The error box is shown, false is returned and x_param keeps the
            // caller's value. Other exception types, such as UnauthorizedAccessException, are not
            // caught and reach the caller.
            try
            {
                x_param = JsonConvert.DeserializeObject<IniParameters>(File.ReadAllText(l_strFinalPath));
                l_bStatus = true;
            }
            catch (JsonException l_Ex)
            {
                MessageBox.Show(l_Ex.Message, l_Ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (IOException l_Ex)
            {
                MessageBox.Show(l_Ex.Message, l_Ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return l_bStatus;
        }

        /// <summary>
        /// Build the parameters from the ini file
        /// </summary>
        /// <param name="x_param">Parameters returned</param>
        /// <returns>If everything is valid</returns>
        public static bool GetStockIniParams(ref StockIniParameters x_param)
        {
            bool l_bStatus = false;
            string l_strFinalPath = Directory.GetParent(Application.ExecutablePath).FullName + "\\StockIni.json";

            // A missing stock file is reported but counts as success: true is returned, with
            // x_param left exactly as the caller passed it.
            if (!File.Exists(l_strFinalPath))
            {
                MessageBox.Show("'" + l_strFinalPath + "' doesn't exist, Stock Initialization fields set to empty ", "Stock Initialization file load", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            // Only JSON errors are caught here; an IOException while reading the file propagates
            // to the caller, unlike in GetIniParams.
            try
            {
                x_param = JsonConvert.DeserializeObject<StockIniParameters>(File.ReadAllText(l_strFinalPath));
                l_bStatus = true;
            }
            catch (JsonException l_Ex)
            {
                MessageBox.Show(l_Ex.Message, l_Ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return l_bStatus;
        }

        /// <summary>
        /// Parameters structure
        /// </summary>
        public class IniParameters
        {
            /// <summary>
            /// Hardware parameters
            /// </summary>
            public HardwareDesc Hardware { get; set; }

            /// <summary>
            /// External Tools parameters
            /// </summary>
            public PathDesc Path { get; set; }
        }

        /// <summary>
        /// Hardware structure
        /// </summary>
        public class HardwareDesc
        {
            /// <summary>
            /// For tester machine
            /// </summary>
            public bool SM902driveEnable { get; set; } = false;

            /// <summary>
            /// For tester machine
            /// </summary>
            public string SM902PTdrivePort { get; set; } = "COM1";

            /// <summary>
            /// For tester machine
            /// </summary>
            public string SM902CAdrivePort { get; set; } = "COM1";
        }

        /// <summary>
        /// External path tool structure
        /// </summary>
        public class PathDesc
        {
            /// <summary>
            /// String path of Cadence installation
            /// </summary>
            public string CadenceInstallDir { get; set; } = "";

            /// <summary>
            /// Path of the executable to protect Pads or Allegro design
            /// </summary>
            public string Allegro { get; set; } = "";

            /// <summary>
            /// Path of the executable to view Pads or Allegro design (without beeing in edit mode )
            /// </summary>
            public string AllegroViewer { get; set; } = "";

            /// <summary>
            /// Max execution delay for the executable to protect Pads or Allegro design
            /// </summary>
            public int ProtectDelay { get; set; } = 500;
        }

        /// <summary>
        /// Open the Stock ini file using notepad
        /// </summary>
        public static void OpenFileStockIniParams()
        {
            try
            {
                // The path is passed to Notepad without checking first that the file exists.
                Process.Start("notepad.exe", Directory.GetParent(Application.ExecutablePath).FullName + "\\StockIni.json");
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("'StockIni.json' File not found in application directory",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Parameters structure
        /// </summary>
        public class StockIniParameters
        {
            /// <summary>
            /// Distributor string for stock in/out
            /// </summary>
            public string Distributor { get; set; } = "";

            /// <summary>
            /// Used for user
            /// </summary>
            public string User { get; set; } = "";

            /// <summary>
            /// State of the component
            /// </summary>
            public string Conditioning { get; set; } = "";

            /// <summary>
            /// Activity with this component
            /// </summary>
            public string PCBAprod { get; set; } = "";
        }
    }
}
