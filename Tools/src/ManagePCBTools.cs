/*
 * Builds the scripts and data files that turn a board file into a manufacturing set.
 * GenerateAllegroTCL writes a board-tool command script, and GenerateBatch writes a Windows batch
 * that runs it, copies the Gerber and NC outputs into a %1 subfolder, converts PostScript plots to
 * PDF and merges them. Other methods write a Gerber viewer project, a delivered-drawings CSV, and
 * a symbol version check script plus its report. Every generator reads the same three option
 * groups, which the caller or OpenConfig fills and SaveConfig stores. File names tie the outputs
 * together: the .ps and .art names the script produces must match what the batch converts and
 * copies, and the A-numbered names the batch writes are what the viewer project points to. Most
 * generators build text in a StringBuilder and return false, rather than throwing, when the final
 * write fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using MySql.Data.MySqlClient;

namespace Tools
{
    /// <summary>
    /// Options live in three mutable groups that each generator reads when it is called, so a
    /// change made after a file has been generated has no effect on that file.
    /// </summary>
    public class ManagePCBTools
    {
        //---------------------------------------------
        // Structures
        //---------------------------------------------
        public class OtherParams
        {
            /// <summary>
            /// Full path of the .brd file. OpenConfig rebuilds it as BrdDir + BrdFile and
            /// SaveConfig splits it back. The batch files cd into its directory and run the board
            /// tool on its file name.
            /// </summary>
            public string FullBoardFileName;
            /// <summary>
            /// Output directory stored in the config as Outdir. The generated batch takes its
            /// output subfolder from its first argument %1 instead.
            /// </summary>
            public string OutputDir;
            /// <summary>
            /// Sets the orientation of every PostScript plot: true emits orientation 1, false emits
            /// orientation 2.
            /// </summary>
            public bool Portrait;
            /// <summary>
            /// Print quality text passed to plotwint printquality when a plot's high-quality flag
            /// is set; otherwise the fixed 600 is used. Configs older than version 5 default it to
            /// 2400.
            /// </summary>
            public string QualityPDF;
            /// <summary>
            /// Holds either "TOP", "BOT" or a layer count such as "4". Each generator runs
            /// int.TryParse on it. A number means TOP, BOTTOM and (count - 2) inner layers, while
            /// "TOP" or "BOT" yields only that single side.
            /// </summary>
            public string Layers;
            /// <summary>
            /// High-quality flag shared by all conductor layer plots: TOP, BOTTOM and the inner
            /// layers.
            /// </summary>
            public bool LayersHiQPdf;
            /// <summary>
            /// Outline, Cutout and DesignOutline become, in that order, the three t/f arguments of
            /// each UGEShow line emitted by AllegroTCLAddDrawingFormatPlotPS.
            /// </summary>
            public bool Outline;
            /// <summary>
            /// Configs older than version 6 default DesignOutline and Outline to true and Cutout to
            /// false.
            /// </summary>
            public bool DesignOutline;
            public bool Cutout;
        }

        /// <summary>
        /// Indexes the standard outputs into StdFilesParameters.Files and HiQPdf, StdCheckBoxesName
        /// and StdGerberFilesName. Several methods also index these arrays with bare numbers, such
        /// as Files[4] for SILK_TOP and Files[10] for MANU. The numeric values must therefore not
        /// change.
        /// </summary>
        public enum StdFilesChecked
        {
            SOLDER_TOP = 0,
            SOLDER_BOT = 1,
            PASTE_TOP = 2,
            PASTE_BOT = 3,
            SILK_TOP = 4,
            SILK_BOT = 5,
            /// <summary>
            /// GenerateDrawingNumberDelivered marks drilling as drill drawing A51 plus drill data
            /// A53, and milling as data A54 plus drawing A55.
            /// </summary>
            DRILLING = 6,
            MILLING = 7,
            ASS_TOP = 8,
            ASS_BOT = 9,
            MANU = 10,

            /// <summary>
            /// Count of real entries and the size of every per-standard-file array. Config keys for
            /// these entries are numbered 1 to NB, e.g. Checked1 to Checked11.
            /// </summary>
            NB = 11
        }

        public class StdFileslParams
        {
            /// <summary>
            /// For each standard file, whether its PDF plot uses QualityPDF instead of the fixed
            /// 600.
            /// </summary>
            public bool[] HiQPdf;
            /// <summary>
            /// For each standard file, whether it is produced at all. The flag drives the script,
            /// the batch, the viewer project and the CSV.
            /// </summary>
            public bool[] Files;
            /// <summary>
            /// When set, drilling data is still generated but the drilling PostScript plot and its
            /// ps2pdf step are left out. The batch then ends with a warning about the missing
            /// drilling PDF.
            /// </summary>
            public bool NoDrillingPDF;
        }

        /// <summary>
        /// Sixteen parallel slots of extra films. Slot i is reported as drawing number A(71 + i)
        /// when it has no output name, and is drawn in the viewer at gray level 7 * i + 80.
        /// </summary>
        public class AdditionalFilesParams
        {
            /// <summary>
            /// Name of the film in the board tool. It is selected for artwork and plotting, and is
            /// the base name of the .art file the batch copies.
            /// </summary>
            public string[] AllegroArtwork;
            /// <summary>
            /// Base name for the copied .art file, the .ps and .pdf files, and the CSV row. In the
            /// CSV a name like "A72-EXTRA" is split into number A72 and title EXTRA.
            /// </summary>
            public string[] OutputFile;
            /// <summary>
            /// Produce Gerber artwork for this slot.
            /// </summary>
            public bool[] Gerber;
            /// <summary>
            /// Produce a PDF plot for this slot.
            /// </summary>
            public bool[] PDF;
            /// <summary>
            /// Lets the global outline, cutout and design outline flags apply to this slot's plot;
            /// each global flag is ANDed with this value.
            /// </summary>
            public bool[] Outline;
            /// <summary>
            /// Plot this slot in the mirrored pass of AllegroTCLPostscript rather than the normal
            /// pass.
            /// </summary>
            public bool[] Mirror;
            /// <summary>
            /// Use QualityPDF instead of 600 for this slot's plot.
            /// </summary>
            public bool[] HiQPdf;
        }

        //---------------------------------------------
        // Attributes
        //---------------------------------------------
        public OtherParams OtherParameters { get; set; }
        /// <summary>
        /// The constructor creates the three option groups. Generators read them directly, so the
        /// caller or OpenConfig must fill them before generating.
        /// </summary>
        public StdFileslParams StdFilesParameters { get; set; }
        public AdditionalFilesParams AddFilesParameters { get; set; }


        /// <summary>
        /// Number of additional file slots. It is also the size of every AddFilesParameters array
        /// and the number of slots OpenConfig reads for config versions 4 and later.
        /// </summary>
        public const int NB_ADDFILES = 16;
        /// <summary>
        /// Size of the viewer color table. GenerateDrawingNumberDelivered also marks inner layer
        /// A10 only when the layer count reaches this value.
        /// </summary>
        public const int NB_MAX_LAYERS = 12;

        //---------------------------------------------
        // Properties
        //---------------------------------------------
        public string[] StdCheckBoxesName { get; private set; }
        /// <summary>
        /// For each standard file, the A-numbered name used in the output folder. Entries 0 to 5
        /// are .art base names in gerbers. DRILLING and MILLING are subfolder names. The assembly
        /// and manufacturing entries are empty because the batch only converts those to PDF.
        /// </summary>
        private string[] StdGerberFilesName { get; set; }
        /// <summary>
        /// Viewer colors for conductor layers: index 0 for TOP, 1 to 10 for inner layers, 11 for
        /// BOTTOM.
        /// </summary>
        private Color[] GVPColors { get; set; }

        //-------------------------------------------------------
        // Constructor
        //-------------------------------------------------------
        public ManagePCBTools()
        {
            // All arrays are allocated here at full size, so generators can index them directly.
            // String elements stay null until the caller or OpenConfig sets them.
            OtherParameters = new OtherParams();
            StdFilesParameters = new StdFileslParams();
            AddFilesParameters = new AdditionalFilesParams();

            StdFilesParameters.HiQPdf = new bool[(int)StdFilesChecked.NB];
            StdFilesParameters.Files = new bool[(int)StdFilesChecked.NB];

            AddFilesParameters.AllegroArtwork = new string[NB_ADDFILES];
            AddFilesParameters.OutputFile = new string[NB_ADDFILES];
            AddFilesParameters.Gerber = new bool[NB_ADDFILES];
            AddFilesParameters.PDF = new bool[NB_ADDFILES];
            AddFilesParameters.Outline = new bool[NB_ADDFILES];
            AddFilesParameters.Mirror = new bool[NB_ADDFILES];
            AddFilesParameters.HiQPdf = new bool[NB_ADDFILES];

            // Labels in enum order; each carries the drawing number or numbers its output is filed
            // under.
            StdCheckBoxesName = new string[(int)StdFilesChecked.NB]
               { "Soldermask Top (A34)", "Soldermask Bot (A35)",
                 "Pastemask Top (A32)", "Pastemask Bot (A33)",
                 "Silkscreen Top (A36)", "Silkscreen Bot (A37)",
                 "Drilling (A51+A53)", "Milling (A54+A55)",
                 "Assembly Top (A58)", "Assembly Bot (A59)",
                 "Manufacturing (A52)" };

            // These names must match the batch. GenerateBatch creates A53-drilling_data and
            // A54-milling_data literally and copies into the names from this table.
            // GenerateGerberViewer looks for the same folders.
            StdGerberFilesName = new string[(int)StdFilesChecked.NB]
               { "A34-SOLDER_TOP", "A35-SOLDER_BOTTOM", "A32-PASTE_TOP", "A33-PASTE_BOTTOM", "A36-SILK_TOP", "A37-SILK_BOTTOM",
                 "A53-drilling_data", "A54-milling_data", "", "", "" };

            GVPColors = new Color[NB_MAX_LAYERS] { Color.Cyan, Color.BlueViolet, Color.Brown, Color.CadetBlue, Color.Chocolate,
                                      Color.DarkRed, Color.DarkSeaGreen, Color.Fuchsia, Color.Khaki, Color.Purple,
                                      Color.Sienna, Color.Gold };
        }
        
        // Generate GV layer in 'x_sb'
        private void GenerateGVLayer(StringBuilder x_sb, int x_layerNum, string x_gerberFile, bool x_visible, Color x_color, byte x_opacity = 177, bool x_drilling = false)
        {
            // Emits one define-layer! form. Backslashes become forward slashes so Windows paths
            // stay valid inside the quoted viewer string.
            x_sb.AppendLine(string.Format("(define-layer! {0} (cons 'filename \"{1}\")", x_layerNum, x_gerberFile.Replace('\\', '/')));
            x_sb.AppendLine("\t(cons 'visible #" + (x_visible ? "t" : "f") + ")");
            // Scales 8-bit channels to the viewer's 16-bit range. 255 * 257 = 65535 and 0 stays 0,
            // so Color.Yellow becomes (65535 65535 0).
            x_sb.AppendLine(string.Format("\t(cons 'color #({0} {1} {2}))", x_color.R * 257, x_color.G * 257, x_color.B * 257));

            // 177 stands for the default, so no alpha entry is written for it. Any other opacity
            // is scaled the same way as the colors; 255 gives 65535 for the opaque silkscreen
            // layers.
            if (x_opacity != 177) x_sb.AppendLine(string.Format("\t(cons 'alpha #({0}))", x_opacity * 257));

            // Drill layers get fixed parsing attributes instead of autodetection. The digit count
            // of 5 is the same value AllegroTCLDrillingMilling sets for integer and decimal
            // places.
            if (x_drilling)
            {
                x_sb.AppendLine("\t(cons 'attribs (list");
                x_sb.AppendLine("\t\t(list 'autodetect 'Boolean 0)");
                x_sb.AppendLine("\t\t(list 'zero_suppression 'Enum 0)");
                x_sb.AppendLine("\t\t(list 'units 'Enum 1)");
                x_sb.AppendLine("\t\t(list 'digits 'Integer 5)");
                x_sb.AppendLine("\t))");
            }

            // Closes the define-layer! form opened on the first line.
            x_sb.AppendLine(")");
        }

        /// <summary>
        /// Writes a Gerber viewer project. The folder of x_gvpFile is taken as the root holding
        /// gerbers and the drilling and milling subfolders, and its base name is the board name
        /// used to parse drill file names. Layers are numbered from 0 in the order emitted;
        /// top-side layers are visible and bottom-side layers hidden.
        /// </summary>
        public bool GenerateGerberViewer(string x_gvpFile)
        {
            StringBuilder l_sb = new StringBuilder();
            int l_idx = 0;
            string l_gerberPath = Path.GetDirectoryName(x_gvpFile).Replace('\\', '/');
            string l_boardName = Path.GetFileNameWithoutExtension(x_gvpFile);
            int l_nbLayers = 0;
            // A non-numeric Layers value ("TOP" or "BOT") leaves l_isNbLayers false and l_nbLayers
            // 0. That disables inner layers and the drill file guess below.
            bool l_isNbLayers = int.TryParse(OtherParameters.Layers, out l_nbLayers);

            // The outline comes next as layer 0 and is always added. This matches the OUTLINE film
            // the script always creates and the batch always copies to A44-OUTLINE.art.
            l_sb.AppendLine("(gerbv-file-version! \"2.0A\")");

            // Outline
            GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/A44-OUTLINE.art", true, Color.Yellow);

            // Drilling/Milling
            string l_gvFolder;
            l_gvFolder = l_gerberPath + "\\" + StdGerberFilesName[(int)StdFilesChecked.MILLING];
            if (Directory.Exists(l_gvFolder))
            {
                // Each .rou file in the milling folder becomes one visible layer.
                string[] l_rouFiles = Directory.GetFiles(l_gvFolder, "*.rou");

                for (int l_diam = 0; l_diam < l_rouFiles.Length; l_diam++)
                {
                    // Red stays at 50 while green rises by 20 per file and blue falls. With 2
                    // files the colors are (50,0,255) and then (50,20,192), since 1 * 127 / 2 =
                    // 63.
                    Color l_routColor = Color.FromArgb(50, l_diam * 20, 255 - (l_diam * 127 / l_rouFiles.Length));
                    GenerateGVLayer(l_sb, l_idx++, l_rouFiles[l_diam].Replace('\\', '/'), true, l_routColor, 177, false);
                }
            }

            // Drill files are only collected here. They are emitted later, grouped by the layer
            // they start from.
            l_gvFolder = l_gerberPath + "\\" + StdGerberFilesName[(int)StdFilesChecked.DRILLING];
            List<Tuple<int, string>> l_drillingList = new List<Tuple<int, string>>();
            if (Directory.Exists(l_gvFolder))
            {
                string[] l_drlFiles = Directory.GetFiles(l_gvFolder, "*.drl");
                for (int l_drl = 0; l_drl < l_drlFiles.Length; l_drl++)
                {
                    // Strips the board name plus one separator, then splits on '-'. For board "b",
                    // the file "b-1-4.drl" gives ["1","4"], so the span starts at layer 1. Files
                    // whose first part is not a number are skipped.
                    string[] l_type = Path.GetFileNameWithoutExtension(l_drlFiles[l_drl]).Remove(0, l_boardName.Length + 1).Split('-');
                    int l_fromLayer = -1;
                    if (int.TryParse(l_type[0], out l_fromLayer)) l_drillingList.Add(Tuple.Create(l_fromLayer, l_drlFiles[l_drl]));
                }
            }
            else
            {
                // Without a drilling folder, a numeric layer count still adds the expected
                // through-hole file, e.g. b-1-4.drl for 4 layers. Nothing is added when Layers is
                // TOP or BOT.
                if(l_isNbLayers) GenerateGVLayer(l_sb, l_idx++, l_gvFolder.Replace('\\', '/') + string.Format("/{0}-1-{1}.drl", l_boardName, l_nbLayers),
                                                 true, Color.FromArgb(0, 0, 255), 177, true);
            }

            // l_cnt keeps counting across this loop and the inner-layer loop, so each drill layer
            // gets its own shade. Blue is 255 - l_cnt * 127 / total; with 4 drill files this gives
            // 255, 224, 192, 160.
            int l_cnt = 0;
            // Drill spans starting at layer 1 are drawn first and visible, ahead of the top-side
            // layers.
            foreach (Tuple<int, string> l_tuple in l_drillingList.FindAll(d => d.Item1 == 1))
            {
                Color l_drColor = Color.FromArgb(0, l_cnt * 15, 255 - (l_cnt * 127 / l_drillingList.Count));
                GenerateGVLayer(l_sb, l_idx++, l_tuple.Item2.Replace('\\', '/'), true, l_drColor, 177, true);
                l_cnt++;
            }

            // Other standard files
            if (StdFilesParameters.Files[4]) GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/" + StdGerberFilesName[4] + ".art", true, Color.White, 255);
            // Top-side layers are emitted visible in the order silkscreen, paste, solder. The
            // silkscreen (Files[4]) is opaque white. The bottom-side set below follows the same
            // order but hidden.
            if (StdFilesParameters.Files[2]) GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/" + StdGerberFilesName[2] + ".art", true, Color.Red);
            if (StdFilesParameters.Files[0]) GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/" + StdGerberFilesName[0] + ".art", true, Color.Green);

            // Layers
            if(OtherParameters.Layers == "TOP" | l_isNbLayers)
                GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/A00-TOP.art", true, GVPColors[0]);

            // Inner layer artwork is named A{l_i+1:00}-LAYER{l_i+2}, so 4 layers give A01-LAYER2
            // and A02-LAYER3. Drill spans starting at that inner layer are inserted, hidden, just
            // before it.
            if (l_isNbLayers)
            {
                for (int l_i = 0; l_i < l_nbLayers-2; l_i++)
                {
                    foreach (Tuple<int, string> l_tuple in l_drillingList.FindAll(d => d.Item1 == (l_i + 2)))
                    {
                        Color l_drColor = Color.FromArgb(0, l_cnt * 15, 255 - (l_cnt * 127 / l_drillingList.Count));
                        GenerateGVLayer(l_sb, l_idx++, l_tuple.Item2.Replace('\\', '/'), false, l_drColor, 177, true);
                        l_cnt++;
                    }

                    // GVPColors[1] to [10] serve the first eleven inner layers. Aqua is used only
                    // from the twelfth inner layer onward, which needs a count of 14 or more.
                    Color l_layerColor = l_i < 11 ? GVPColors[l_i + 1] : Color.Aqua;
                    GenerateGVLayer(l_sb, l_idx++, string.Format("{0}/gerbers/A{1:00}-LAYER{2}.art", l_gerberPath, l_i + 1, l_i + 2), false, l_layerColor);
                }
            }

            // Bottom-side masks are added hidden, before the BOTTOM conductor layer, which takes
            // the last table color.
            if (StdFilesParameters.Files[5]) GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/" + StdGerberFilesName[5] + ".art", false, Color.White, 255);
            if (StdFilesParameters.Files[3]) GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/" + StdGerberFilesName[3] + ".art", false, Color.Red);
            if (StdFilesParameters.Files[1]) GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/" + StdGerberFilesName[1] + ".art", false, Color.Green);
            if(OtherParameters.Layers == "BOT" | l_isNbLayers)
                GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/A31-BOTTOM.art", false, GVPColors[11]);

            // Additional
            for (int l_i = 0; l_i < NB_ADDFILES; l_i++)
            {
                // Additional Gerber slots are drawn in gray that gets lighter per slot: shade 7 *
                // i + 80 gives 80 for slot 0 and 185 for slot 15. The file is looked up by
                // OutputFile, the name the batch copied it to.
                if (AddFilesParameters.Gerber[l_i])
                {
                    int l_shade = 7 * l_i + 80;
                    Color l_color = Color.FromArgb(l_shade, l_shade, l_shade);
                    GenerateGVLayer(l_sb, l_idx++, l_gerberPath + "/gerbers/" + AddFilesParameters.OutputFile[l_i] + ".art", true, l_color);
                }
            }

            // The render type setting is written after all layers.
            l_sb.AppendLine("(set-render-type! 2)");

            // Only the write is guarded; an exception while listing folders above reaches the
            // caller.
            try
            {
                File.WriteAllText(x_gvpFile, l_sb.ToString());
            }
            catch
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Prepares a symbol version check that the board tool runs from a batch. It writes a .scr
        /// script, then the batch that launches the tool with it. x_checkFile is passed to the
        /// check command as its first argument.
        /// </summary>
        public bool CheckSymbolsBatch(string x_batchFile, string x_fullBoardFileName, string x_checkFile, bool x_allegroGraphics)
        {
            StringBuilder l_sb = new StringBuilder();

            // The .scr file takes the batch file's folder and base name, so chk.bat produces
            // chk.scr beside it.
            string l_scriptFileName = Path.GetFileNameWithoutExtension(x_batchFile);

            // Check symbols script
            l_sb.AppendLine("# Allegro 16.2 dramedor script generation");
            l_sb.AppendLine("version 16.2");
            l_sb.AppendLine();
            l_sb.AppendLine("UGELibBrdSymbolsCheck " + x_checkFile + " f");
            l_sb.AppendLine("exit");

            // The script must be written before the batch; if this write fails, no batch is
            // produced.
            try
            {
                File.WriteAllText(Path.GetDirectoryName(x_batchFile) + "\\" + l_scriptFileName + ".scr", l_sb.ToString());
            }
            catch
            {
                return false;
            }

            // Generate batch
            l_sb.Clear();
            l_sb.AppendLine("@echo off");
            l_sb.AppendLine();

            l_sb.AppendLine("@echo Running Allegro script in background to retrieve all board symbols VERSION_IDs ...");

            // Keeps everything up to and including the first ':' so the batch switches drive
            // before cd. "D:\pcb\b.brd" gives "D:"; a path without a colon gives an empty line.
            string l_drive = x_fullBoardFileName.Remove(x_fullBoardFileName.IndexOf(':') + 1);
            l_sb.AppendLine(l_drive);
            l_sb.AppendLine("cd " + Path.GetDirectoryName(x_fullBoardFileName));
            // After the cd, the script is referenced relative to the board directory, so it is
            // found only when the batch file lies in that directory. -nographic is appended unless
            // x_allegroGraphics is set.
            l_sb.AppendLine("allegro " + Path.GetFileName(x_fullBoardFileName) + " -s .\\" + l_scriptFileName + ".scr " + (x_allegroGraphics ? "" : "-nographic"));

            try
            {
                File.WriteAllText(x_batchFile, l_sb.ToString());
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Column positions in each data row, in the order fixed by the header line CheckSymbols
        /// requires.
        /// </summary>
        private enum CsvCheck
        {
            SAME_VERSION = 0,
            BRD_SYM_VERSION = 1,
            LIB_SYM_VERSION = 2,
            TYPE = 3,
            LIBRARY_PATH = 4
        }

        public bool CheckSymbols(string x_checkFile, string x_reportFile, string x_caption)
        {
            string[] l_csv = File.ReadAllLines(x_checkFile);

            StringBuilder l_sbMech = new StringBuilder();
            StringBuilder l_sbPack = new StringBuilder();

            // The header is checked before any row is read, so a wrong file produces a single
            // message.
            if (l_csv[0].StartsWith("NB_ALL_SYMBOLS") == false)
            {
                MessageBox.Show("NB_ALL_SYMBOLS Header for check file is wrong : Impossible to check", x_caption, MessageBoxButtons.OK);
                return false;
            }

            // The column header must match exactly, because CsvCheck reads columns by position.
            if (l_csv[2] != "SAME_VERSION;BRD_SYM_VERSION;LIB_SYM_VERSION;TYPE;LIBRARY_PATH")
            {
                MessageBox.Show("Columns Header for check file is wrong : Impossible to check", x_caption, MessageBoxButtons.OK);
                return false;
            }

            // Index 0 counts PACKAGE symbols and index 1 MECHANICAL symbols, for files, warnings
            // and errors alike.
            int[] l_nbFiles = new int[] { 0, 0 };
            int[] l_nbErrors = new int[] { 0, 0 };
            int[] l_nbWarnings = new int[] { 0, 0 };

            // Rows are validated one at a time; the first unparsable version or unknown type
            // aborts the whole check.
            for (int l_sym = 3; l_sym < l_csv.Length; l_sym++)
            {
                string[] l_split = l_csv[l_sym].Split(';');

                int l_brdVer;
                if (int.TryParse(l_split[(int)CsvCheck.BRD_SYM_VERSION], out l_brdVer) == false)
                {
                    MessageBox.Show("Impossible to parse board symbol version for '" + Path.GetFileName(l_split[(int)CsvCheck.LIBRARY_PATH]) +
                                    "', version = '" + l_split[(int)CsvCheck.BRD_SYM_VERSION] + "'", x_caption, MessageBoxButtons.OK);
                    return false;
                }

                int l_libVer;
                if (int.TryParse(l_split[(int)CsvCheck.LIB_SYM_VERSION], out l_libVer) == false)
                {
                    MessageBox.Show("Impossible to parse lib symbol version for '" + Path.GetFileName(l_split[(int)CsvCheck.LIBRARY_PATH]) +
                                    "', version = '" + l_split[(int)CsvCheck.LIB_SYM_VERSION] + "'", x_caption, MessageBoxButtons.OK);
                    return false;
                }

                if (l_split[(int)CsvCheck.TYPE] != "PACKAGE" && l_split[(int)CsvCheck.TYPE] != "MECHANICAL")
                {
                    MessageBox.Show("Unknown symbol type for '" + Path.GetFileName(l_split[(int)CsvCheck.LIBRARY_PATH]) +
                                    "', type = '" + l_split[(int)CsvCheck.TYPE] + "'", x_caption, MessageBoxButtons.OK);
                    return false;
                }

                string l_line;
                // Versions are compared by absolute difference: 0 gives an info line, 1 to 4 a
                // warning, and 5 or more an error. Board 12 against library 20 gives diff 8 and an
                // error, and so does board 20 against library 12.
                int l_diff = Math.Abs(l_brdVer - l_libVer);
                if (l_diff == 0)
                {
                    l_line = "  Info:     No Difference for    '" +
                             Path.GetFileName(l_split[(int)CsvCheck.LIBRARY_PATH]) + "'";

                    if (l_split[(int)CsvCheck.TYPE] == "PACKAGE")
                    {
                        l_nbFiles[0]++;
                        l_sbPack.AppendLine(l_line);
                    }
                    else if (l_split[(int)CsvCheck.TYPE] == "MECHANICAL")
                    {
                        l_nbFiles[1]++;
                        l_sbMech.AppendLine(l_line);
                    }
                }
                else if (l_diff < 5)
                {
                    // The name is padded to 40 characters, with its closing quote included, so the
                    // diff values line up in the report.
                    l_line = string.Format("  Warning: <5s Difference for    '{0} / diff={1}",
                                           (Path.GetFileName(l_split[(int)CsvCheck.LIBRARY_PATH]) + "'").PadRight(40),
                                           l_diff);

                    if (l_split[(int)CsvCheck.TYPE] == "PACKAGE")
                    {
                        l_nbFiles[0]++;
                        l_nbWarnings[0]++;
                        l_sbPack.AppendLine(l_line);
                    }
                    else if (l_split[(int)CsvCheck.TYPE] == "MECHANICAL")
                    {
                        l_nbFiles[1]++;
                        l_nbWarnings[1]++;
                        l_sbMech.AppendLine(l_line);
                    }
                }
                else
                {
                    // A '#' in the SAME_VERSION column switches the error to a 'not found in lib'
                    // line that shows no version numbers.
                    if (l_split[(int)CsvCheck.SAME_VERSION] == "#")
                        l_line = "! Error:    Not found in lib for '" + (Path.GetFileName(l_split[(int)CsvCheck.LIBRARY_PATH]) + "'").PadRight(40) +
                                 " (Symbol might have been deleted or renamed in library)";
                    else
                        l_line = string.Format("! Error:       Difference for    '{0} / brd_ver={1} / lib_ver={2} / diff={3}",
                                               (Path.GetFileName(l_split[(int)CsvCheck.LIBRARY_PATH]) + "'").PadRight(40),
                                               l_brdVer, l_libVer, l_diff);

                    if (l_split[(int)CsvCheck.TYPE] == "PACKAGE")
                    {
                        l_nbFiles[0]++;
                        l_nbErrors[0]++;
                        l_sbPack.AppendLine(l_line);
                    }
                    else if (l_split[(int)CsvCheck.TYPE] == "MECHANICAL")
                    {
                        l_nbFiles[1]++;
                        l_nbErrors[1]++;
                        l_sbMech.AppendLine(l_line);
                    }
                }
            }

            // The writer is closed on both paths so a failure midway does not leave the report
            // file open.
            StreamWriter l_sw = null;
            try
            {
                l_sw = new StreamWriter(x_reportFile);
                l_sw.WriteLine("* * * * * * * * * * * * * * * * * * * * * * * * * * *");
                l_sw.WriteLine("*          CHECK REPORT FOR ALLEGRO SYMBOLS         *");
                l_sw.WriteLine("* * * * * * * * * * * * * * * * * * * * * * * * * * *");
                l_sw.WriteLine("Date : " + Global.CurrentDateTime);
                l_sw.WriteLine();
                // The library count is copied as text from the header's second field. The input
                // count is the number of lines minus the three header lines.
                l_sw.WriteLine("Nb of symbols in DB (duplicates not filtered): " + l_csv[0].Split(';')[1]);
                l_sw.WriteLine(string.Format("Nb of symbols in input check file: {0}", l_csv.Length - 3));
                l_sw.WriteLine();

                l_sw.WriteLine("-----------------------------------------------------");
                l_sw.WriteLine("Package symbols:");
                l_sw.Write(l_sbPack.ToString());
                l_sw.WriteLine();
                l_sw.WriteLine(string.Format("Warnings: {0}", l_nbWarnings[0]));
                l_sw.WriteLine(string.Format("Errors:   {0}", l_nbErrors[0]));
                l_sw.WriteLine(string.Format("Nb:       {0}", l_nbFiles[0]));
                l_sw.WriteLine();

                l_sw.WriteLine("-----------------------------------------------------");
                l_sw.WriteLine("Mechanical symbols:");
                l_sw.Write(l_sbMech.ToString());
                l_sw.WriteLine();
                l_sw.WriteLine(string.Format("Warnings: {0}", l_nbWarnings[1]));
                l_sw.WriteLine(string.Format("Errors:   {0}", l_nbErrors[1]));
                l_sw.WriteLine(string.Format("Nb:       {0}", l_nbFiles[1]));
                l_sw.WriteLine();

                l_sw.Close();
            }
            catch
            {
                if (l_sw != null) l_sw.Close();
                return false;
            }

            return true;
        }


        /// <summary>
        /// Writes the delivered-drawings CSV with ';' separated columns: number, title, delivered,
        /// notes. It lists one row per known drawing number, with X under Delivered when the
        /// current options produce that drawing. One row per active additional file follows.
        /// </summary>
        public bool GenerateDrawingNumberDelivered(string x_csvFile)
        {
            /*
                A00 : TOP
                A01 : bot layer 2
                A02 : bot layer 3...
                A31 : BOTTOM
                A32 : PASTE_TOP
                A33 : PASTE BOTTOM
                A34 : SOLDER_TOP
                A35 : SOLDER_BOTTOM
                A36 : SILK_TOP
                A37 : SILK BOTTOM
                A38 : PEELABLE TOP
                A39 : PEELABLE BOTTOM
                A40 : VIAPLUG TOP
                A41 : VIAPLUG BOTTOM
                A42 : GOLD FINGER TOP
                A43 : GOLD FINGER BOTTOM
                A44 : OUTLINE NC-FORM
                A51 : DRILLING dwg
                A52 : MANUFACTURING dwg
                A53 : DRILLING data
                A54 : MILLING data
                A55 : MILLING dwg
                A56 : PCB SPECIFICATIONS
                A57 : PANELIZATION REQUIREMENTS
                A58 : TOP assembly
                A59 : BOTTOM assembly
                A60 : Schematic
                A61 : MANUFACTURING ASSY FILE
                A62 : TEST POINTS DATAFILE
                A63 : GC PREVIEW FILE
                (A64 : ECO)
                A65 : MCAD
                A66 : ASSEMBLY_SPEC
                A70 : BOM
                A71-A85: ADDITIONALS
            */
            string[] l_mf = new string[NB_MANUF_FILES];
            // l_mf is indexed by drawing number plus one, so A00 sits at 1, A31 at 32 and A70 at
            // 71. Indices without a title stay null and are skipped when writing.
            bool[] l_delivered = new bool[NB_MANUF_FILES];

            for (int l_i = 0; l_i < NB_MANUF_FILES; l_i++) l_delivered[l_i] = false;
            l_mf[0] = "";
            l_mf[1] = "A00;Artwork conductor TOP (LAYER 1);";
            l_mf[2] = "A01;Artwork conductor LAYER 2;";
            l_mf[3] = "A02;Artwork conductor LAYER 3;";
            l_mf[4] = "A03;Artwork conductor LAYER 4;";
            l_mf[5] = "A04;Artwork conductor LAYER 5;";
            l_mf[6] = "A05;Artwork conductor LAYER 6;";
            l_mf[7] = "A06;Artwork conductor LAYER 7;";
            l_mf[8] = "A07;Artwork conductor LAYER 8;";
            l_mf[9] = "A08;Artwork conductor LAYER 9;";
            l_mf[10] = "A09;Artwork conductor LAYER 10;";
            l_mf[11] = "A10;Artwork conductor LAYER 11;";
            l_mf[32] = "A31;Artwork conductor BOTTOM;";
            l_mf[33] = "A32;Artwork paste mask TOP;";
            l_mf[34] = "A33;Artwork paste mask BOTTOM;";
            l_mf[35] = "A34;Artwork solder mask TOP;";
            l_mf[36] = "A35;Artwork solder mask BOTTOM;";
            l_mf[37] = "A36;Artwork silkscreen TOP;";
            l_mf[38] = "A37;Artwork silkscreen BOTTOM;";
            l_mf[39] = "A38;Artwork peelable ink TOP;";
            l_mf[40] = "A39;Artwork peelable ink BOTTOM;";
            l_mf[41] = "A40;Artwork via plug TOP;";
            l_mf[42] = "A41;Artwork via plug BOTTOM;";
            l_mf[43] = "A42;Artwork gold finish TOP;";
            l_mf[44] = "A43;Artwork gold finish BOTTOM;";
            l_mf[45] = "A44;Outline;";
            l_mf[52] = "A51;Drill drawing;";
            l_mf[53] = "A52;Manufacturing drawing;";
            l_mf[54] = "A53;Drilling data file;";
            l_mf[55] = "A54;Milling data file;";
            l_mf[56] = "A55;Milling drawing;";
            l_mf[57] = "A56;PCB TECHNICAL SPECIFICATION;";
            l_mf[58] = "A57;Panelization requirements;";
            l_mf[59] = "A58;Assembly TOP;";
            l_mf[60] = "A59;Assembly BOTTOM;";
            l_mf[61] = "A60;Generic schematic;";
            l_mf[62] = "A61;Assembly manufacturing file;";
            l_mf[63] = "A62;Test points data file;";
            l_mf[64] = "A63;GCPreview file (*.GWK);";
            l_mf[66] = "A65;CAD file;";
            l_mf[67] = "A66;Assembly specification;";
            l_mf[71] = "A70;Generic BOM;";

            StringBuilder l_sb = new StringBuilder();
            l_sb.AppendLine("N°;Manufacturing File;Delivered;Notes");

            int l_nbLayers = 0;
            // Layers "TOP" or "BOT" leaves the count at 0, so only that single side is marked.
            bool l_isNbLayers = int.TryParse(OtherParameters.Layers, out l_nbLayers);

            if (OtherParameters.Layers == "TOP" | l_isNbLayers) l_delivered[1] = true;
            if (OtherParameters.Layers == "BOT" | l_isNbLayers) l_delivered[32] = true;
            // Inner layer A(k-2) is marked once the count reaches k, so 4 layers mark A01 and A02
            // besides A00 and A31. Rows A01 to A10 are still listed, unmarked, for thinner boards.
            if (l_nbLayers >= 3) l_delivered[2] = true;
            if (l_nbLayers >= 4) l_delivered[3] = true;
            if (l_nbLayers >= 5) l_delivered[4] = true;
            if (l_nbLayers >= 6) l_delivered[5] = true;
            if (l_nbLayers >= 7) l_delivered[6] = true;
            if (l_nbLayers >= 8) l_delivered[7] = true;
            if (l_nbLayers >= 9) l_delivered[8] = true;
            if (l_nbLayers >= 10) l_delivered[9] = true;
            if (l_nbLayers >= 11) l_delivered[10] = true;
            if (l_nbLayers >= NB_MAX_LAYERS) l_delivered[11] = true;

            // The outline A44 is always marked delivered.
            l_delivered[45] = true;

            // Standard file indices map to rows out of order. Files[0] (solder top) is A34 at
            // index 35, and Files[2] (paste top) is A32 at index 33, following StdGerberFilesName.
            if (StdFilesParameters.Files[0]) l_delivered[35] = true;
            if (StdFilesParameters.Files[1]) l_delivered[36] = true;
            if (StdFilesParameters.Files[2]) l_delivered[33] = true;
            if (StdFilesParameters.Files[3]) l_delivered[34] = true;
            if (StdFilesParameters.Files[4]) l_delivered[37] = true;
            if (StdFilesParameters.Files[5]) l_delivered[38] = true;
            if (StdFilesParameters.Files[10]) l_delivered[53] = true;
            // Drilling marks both the drill drawing A51 and the drill data A53.
            if (StdFilesParameters.Files[6])
            {
                l_delivered[52] = true;
                l_delivered[54] = true;
            }
            // Milling marks the milling data A54 and the milling drawing A55.
            if (StdFilesParameters.Files[7])
            {
                l_delivered[55] = true;
                l_delivered[56] = true;
            }
            // The PCB specification A56 is always marked delivered.
            l_delivered[57] = true;
            if (StdFilesParameters.Files[8]) l_delivered[59] = true;
            if (StdFilesParameters.Files[9]) l_delivered[60] = true;

            string l_outLine;
            // The loop starts at 1 so the empty index 0 is never written. A delivered row gets X
            // appended after its trailing ';'.
            for (int l_mfNb = 1; l_mfNb < NB_MANUF_FILES; l_mfNb++)
            {
                if (l_delivered[l_mfNb]) l_outLine = l_mf[l_mfNb] + "X";
                else l_outLine = l_mf[l_mfNb];
                if (!string.IsNullOrEmpty(l_outLine)) l_sb.AppendLine(l_outLine);
            }

            for (int i = 0; i < NB_ADDFILES; i++)
            {
                // Only slots that produce Gerber or PDF and name a film are listed, and all of
                // them are marked delivered.
                if ((AddFilesParameters.Gerber[i] || AddFilesParameters.PDF[i]) && AddFilesParameters.AllegroArtwork[i] != "")
                {
                    // Naming rule: an empty OutputFile gives the slot number, so slot 2 becomes
                    // A73 titled ?No Name?. A name like "A72-EXTRA" splits into A72 and EXTRA. Any
                    // other name leaves the number column empty.
                    if (string.IsNullOrEmpty(AddFilesParameters.OutputFile[i])) l_outLine = string.Format("A{0};?No Name?;X;Additional File",
                                                                                                          i + 71);
                    else
                        if (AddFilesParameters.OutputFile[i].Length > 3 &&
                            AddFilesParameters.OutputFile[i][0] == 'A' && AddFilesParameters.OutputFile[i][3] == '-') l_outLine =
                                AddFilesParameters.OutputFile[i].Remove(3) + ";" + AddFilesParameters.OutputFile[i].Remove(0, 4) + ";X;Additional File";
                    else l_outLine = ";" + AddFilesParameters.OutputFile[i] + ";X;Additional File";

                    l_sb.AppendLine(l_outLine);
                }
            }

            try
            {
                File.WriteAllText(x_csvFile, l_sb.ToString());
            }
            catch
            {
                return false;
            }

            return true;
        }





        /// <summary>
        /// Writes the batch that produces the manufacturing set. It takes the output subfolder,
        /// relative to the board directory, as its first argument %1. Stages run in order: prepare
        /// folders, run the board tool on x_scriptFile, copy Gerber and NC outputs into %1, convert
        /// PostScript to PDF, merge, then delete the .ps files. The script from GenerateAllegroTCL
        /// must exist under the name given.
        /// </summary>
        public bool GenerateBatch(string x_batchFile, string x_scriptFile, string x_fullBoardFileName, bool x_warningWorkflow)
        {
            StringBuilder l_sb = new StringBuilder();

            l_sb.AppendLine("@echo off");
            l_sb.AppendLine();

            // Drive prefix up to and including ':', so the cd below lands on the right drive.
            string l_drive = x_fullBoardFileName.Remove(x_fullBoardFileName.IndexOf(':') + 1);
            l_sb.AppendLine(l_drive);
            l_sb.AppendLine("cd " + Path.GetDirectoryName(x_fullBoardFileName));
            l_sb.AppendLine();

            l_sb.AppendLine(C_SCRIPT_LINESEP);
            l_sb.AppendLine("echo Directories processing");
            l_sb.AppendLine(C_SCRIPT_LINESEP);
            l_sb.AppendLine();

            // The folders are created on every run; on an existing folder mkdir only prints a
            // message and the batch carries on.
            l_sb.AppendLine("mkdir .\\%1\\pdf");
            l_sb.AppendLine("mkdir .\\%1\\gerbers");
            // With drilling on, old .drl files in the board directory are deleted before the tool
            // runs, so the later *.drl copy picks up only this run's files. With drilling off, the
            // drilling folder in %1 is removed.
            if (StdFilesParameters.Files[(int)StdFilesChecked.DRILLING])
            {
                l_sb.AppendLine("mkdir .\\%1\\A53-drilling_data");
                l_sb.AppendLine("del .\\*.drl /Q");
            }
            else
                l_sb.AppendLine("rd /S /Q .\\%1\\A53-drilling_data");

            // Milling follows the same pattern with .rou files and the milling folder.
            if (StdFilesParameters.Files[(int)StdFilesChecked.MILLING])
            {
                l_sb.AppendLine("mkdir .\\%1\\A54-milling_data");
                l_sb.AppendLine("del .\\*.rou /Q");
            }
            else
                l_sb.AppendLine("rd /S /Q .\\%1\\A54-milling_data");
            // Old Gerber files are cleared so the gerbers folder holds only this run's copies.
            l_sb.AppendLine("del /Q .\\%1\\gerbers\\*.*");
            l_sb.AppendLine();

            l_sb.AppendLine(C_SCRIPT_LINESEP);
            l_sb.AppendLine("echo Allegro script processing");
            l_sb.AppendLine(C_SCRIPT_LINESEP);
            l_sb.AppendLine();
            // The script is referenced by file name only from the board directory, so it must sit
            // there; every output copied below is taken from that directory.
            l_sb.AppendLine("allegro " + Path.GetFileName(x_fullBoardFileName) + " -s .\\" + Path.GetFileName(x_scriptFile));
            l_sb.AppendLine();

            l_sb.AppendLine(C_SCRIPT_LINESEP);
            l_sb.AppendLine("echo Manufacturing files copy processing");
            l_sb.AppendLine(C_SCRIPT_LINESEP);
            l_sb.AppendLine();
            // Copies the NC parameter, tool and log files plus all .drl files into the drilling
            // folder named in StdGerberFilesName.
            if (StdFilesParameters.Files[(int)StdFilesChecked.DRILLING])
            {
                l_sb.AppendLine("echo .Drilling files copy");
                l_sb.AppendLine("copy .\\nc_param.txt          .\\%1\\" + StdGerberFilesName[(int)StdFilesChecked.DRILLING] + "\\nc_param.txt");
                l_sb.AppendLine("copy .\\nc_tools_auto.txt     .\\%1\\" + StdGerberFilesName[(int)StdFilesChecked.DRILLING] + "\\nc_tools_auto.txt");
                l_sb.AppendLine("copy .\\ncdrill.log           .\\%1\\" + StdGerberFilesName[(int)StdFilesChecked.DRILLING] + "\\ncdrill.log");
                l_sb.AppendLine("copy .\\*.drl                 .\\%1\\" + StdGerberFilesName[(int)StdFilesChecked.DRILLING] + "\\*.drl");
                l_sb.AppendLine();
            }


            if (StdFilesParameters.Files[(int)StdFilesChecked.MILLING])
            {
                l_sb.AppendLine("echo .Milling files copy");
                l_sb.AppendLine("copy .\\nc_param.txt    .\\%1\\" + StdGerberFilesName[(int)StdFilesChecked.MILLING] + "\\nc_param.txt");
                l_sb.AppendLine("copy .\\ncroutebits.txt .\\%1\\" + StdGerberFilesName[(int)StdFilesChecked.MILLING] + "\\ncroutebits.txt");
                l_sb.AppendLine("copy .\\ncroute.log     .\\%1\\" + StdGerberFilesName[(int)StdFilesChecked.MILLING] + "\\ncroute.log");
                l_sb.AppendLine("copy .\\*.rou           .\\%1\\" + StdGerberFilesName[(int)StdFilesChecked.MILLING] + "\\*.rou");
                l_sb.AppendLine();
            }

            // This stage renames the tool's .art outputs to A-numbered names, which are the names
            // GenerateGerberViewer expects.
            l_sb.AppendLine("echo .Artwork files copy");
            l_sb.AppendLine("copy .\\art_aper.txt      .\\%1\\gerbers\\art_aper.txt");
            l_sb.AppendLine("copy .\\art_param.txt     .\\%1\\gerbers\\art_param.txt");
            l_sb.AppendLine("copy .\\aperture.log      .\\%1\\gerbers\\aperture.log");
            l_sb.AppendLine("copy .\\photoplot.log     .\\%1\\gerbers\\photoplot.log");
            int l_nbLayers = 0;
            // Same TOP/BOT/count rule as elsewhere. Inner layers map layerN.art to
            // A(N-1)-LAYERN.art, e.g. layer2.art to A01-LAYER2.art.
            bool l_isNbLayers = int.TryParse(OtherParameters.Layers, out l_nbLayers);
            if (OtherParameters.Layers == "TOP" | l_isNbLayers) l_sb.AppendLine("copy .\\TOP.art           .\\%1\\gerbers\\A00-TOP.art");
            if (OtherParameters.Layers == "BOT" | l_isNbLayers) l_sb.AppendLine("copy .\\BOTTOM.art        .\\%1\\gerbers\\A31-BOTTOM.art");
            if (l_isNbLayers)
            {
                for (int l_i = 0; l_i < l_nbLayers-2; l_i++)
                {
                    l_sb.AppendLine(string.Format("copy .\\layer{0}.art        .\\%1\\gerbers\\A{1:00}-LAYER{2}.art", l_i + 2,
                                                  l_i + 1, l_i + 2));
                }
            }
            if (StdFilesParameters.Files[0]) l_sb.AppendLine("copy .\\SOLDER_TOP.art    .\\%1\\gerbers\\" + StdGerberFilesName[0] + ".art");
            if (StdFilesParameters.Files[1]) l_sb.AppendLine("copy .\\SOLDER_BOTTOM.art .\\%1\\gerbers\\" + StdGerberFilesName[1] + ".art");
            if (StdFilesParameters.Files[2]) l_sb.AppendLine("copy .\\PASTE_TOP.art     .\\%1\\gerbers\\" + StdGerberFilesName[2] + ".art");
            if (StdFilesParameters.Files[3]) l_sb.AppendLine("copy .\\PASTE_BOTTOM.art  .\\%1\\gerbers\\" + StdGerberFilesName[3] + ".art");
            if (StdFilesParameters.Files[4]) l_sb.AppendLine("copy .\\SILK_TOP.art      .\\%1\\gerbers\\" + StdGerberFilesName[4] + ".art");
            if (StdFilesParameters.Files[5]) l_sb.AppendLine("copy .\\SILK_BOTTOM.art   .\\%1\\gerbers\\" + StdGerberFilesName[5] + ".art");
            // OUTLINE.art is always copied, matching the OUTLINE film that AllegroTCLArtwork
            // always selects.
            l_sb.AppendLine("copy .\\OUTLINE.art       .\\%1\\gerbers\\A44-OUTLINE.art");
            l_sb.AppendLine();

            // Each additional Gerber slot copies its film's .art file under its OutputFile name.
            for (int l_file = 0; l_file < NB_ADDFILES; l_file++)
            {
                if (AddFilesParameters.Gerber[l_file]) l_sb.AppendLine("copy .\\" + AddFilesParameters.AllegroArtwork[l_file] + ".art      .\\%1\\gerbers\\" +
                                                                       AddFilesParameters.OutputFile[l_file] + ".art");
            }
            l_sb.AppendLine();

            l_sb.AppendLine(C_SCRIPT_LINESEP);
            l_sb.AppendLine("echo PDF files processing");
            l_sb.AppendLine(C_SCRIPT_LINESEP);
            l_sb.AppendLine();
            l_sb.AppendLine("echo .deleting old PDF files");
            // Old PDFs are deleted first because the merge step below takes every .pdf in the
            // folder.
            l_sb.AppendLine("del .\\%1\\pdf\\*.pdf /Q");
            l_sb.AppendLine();
            l_sb.AppendLine("echo .PS->PDF processing");
            // Each ps2pdf source name must equal the x_psFile passed to
            // AllegroTCLOrientationPlotPS in AllegroTCLPostscript; "Top" there becomes Top.ps
            // here.
            if (OtherParameters.Layers == "TOP" | l_isNbLayers) l_sb.AppendLine("call ps2pdf Top.ps             .\\%1\\pdf\\A00-Top.pdf");
            if (OtherParameters.Layers == "BOT" | l_isNbLayers) l_sb.AppendLine("call ps2pdf Bottom.ps          .\\%1\\pdf\\A31-Bottom.pdf");
            if (l_isNbLayers)
            {
                for (int l_i = 0; l_i < l_nbLayers-2; l_i++)
                {
                    l_sb.AppendLine(string.Format("call ps2pdf layer{0}.ps          .\\%1\\pdf\\A{1:00}-Layer{2}.pdf",
                                                  l_i + 2, l_i + 1, l_i + 2));
                }
            }
            if (StdFilesParameters.Files[0]) l_sb.AppendLine("call ps2pdf Solder-Top.ps      .\\%1\\pdf\\A34-Solder-Top.pdf");
            if (StdFilesParameters.Files[1]) l_sb.AppendLine("call ps2pdf Solder-Bottom.ps   .\\%1\\pdf\\A35-Solder-Bottom.pdf");
            if (StdFilesParameters.Files[2]) l_sb.AppendLine("call ps2pdf Paste-Top.ps       .\\%1\\pdf\\A32-Paste-Top.pdf");
            if (StdFilesParameters.Files[3]) l_sb.AppendLine("call ps2pdf Paste-Bottom.ps    .\\%1\\pdf\\A33-Paste-Bottom.pdf");
            if (StdFilesParameters.Files[4]) l_sb.AppendLine("call ps2pdf Silk-Top.ps        .\\%1\\pdf\\A36-Silk-Top.pdf");
            if (StdFilesParameters.Files[5]) l_sb.AppendLine("call ps2pdf Silk-Bottom.ps     .\\%1\\pdf\\A37-Silk-Bottom.pdf");
            if (StdFilesParameters.Files[10]) l_sb.AppendLine("call ps2pdf Manufacturing.ps   .\\%1\\pdf\\A52-Manufacturing.pdf");
            // The drilling PDF uses the same NoDrillingPDF test as the drilling plot in
            // AllegroTCLPostscript, so no conversion is attempted for a plot that was not made.
            if (StdFilesParameters.Files[6] && StdFilesParameters.NoDrillingPDF == false) l_sb.AppendLine("call ps2pdf Drilling.ps        .\\%1\\pdf\\A51-Drilling.pdf");
            if (StdFilesParameters.Files[7]) l_sb.AppendLine("call ps2pdf Milling.ps         .\\%1\\pdf\\A55-Milling.pdf");
            if (StdFilesParameters.Files[8]) l_sb.AppendLine("call ps2pdf Assembly-Top.ps    .\\%1\\pdf\\A58-Assembly-Top.pdf");
            if (StdFilesParameters.Files[9]) l_sb.AppendLine("call ps2pdf Assembly-Bottom.ps .\\%1\\pdf\\A59-Assembly-Bottom.pdf");
            l_sb.AppendLine();

            // Additional PDFs use OutputFile both as the .ps name, matching the plot name in
            // AllegroTCLPostscript, and as the .pdf name.
            for (int l_file = 0; l_file < NB_ADDFILES; l_file++)
            {
                if (AddFilesParameters.PDF[l_file]) l_sb.AppendLine("call ps2pdf " + AddFilesParameters.OutputFile[l_file] + ".ps .\\%1\\pdf\\" +
                                                                    AddFilesParameters.OutputFile[l_file] + ".pdf");
            }
            l_sb.AppendLine();

            l_sb.AppendLine("cd .\\%1\\pdf");
            l_sb.AppendLine("echo .PDF assembly");
            // The merge command is given a pattern matching every .pdf in %1\pdf and an output
            // named after the board. With x_warningWorkflow, that name is prefixed with
            // C_TEXT_NO_PROD, giving e.g. NOPROD_b.pdf.
            if (x_warningWorkflow == false) l_sb.AppendLine("call mbtPdfAsm -m.*\\.pdf -d" + Path.GetFileNameWithoutExtension(x_fullBoardFileName) + ".pdf");
            else l_sb.AppendLine("call mbtPdfAsm -m.*\\.pdf -d" + C_TEXT_NO_PROD + Path.GetFileNameWithoutExtension(x_fullBoardFileName) + ".pdf");
            
            // Two levels up returns from %1\pdf to the board directory when %1 is a single folder
            // name. The .ps cleanup then runs where the plots were written.
            l_sb.AppendLine("cd ..\\..");
            l_sb.AppendLine();

            l_sb.AppendLine("echo .PS deleting");
            l_sb.AppendLine("del *.ps /Q");
            l_sb.AppendLine();

            l_sb.AppendLine("echo Completed!");
            l_sb.AppendLine();

            // This warning appears only when drilling was requested but its PDF was suppressed.
            if (StdFilesParameters.Files[6] && StdFilesParameters.NoDrillingPDF)
            {
                l_sb.AppendLine("echo .");
                l_sb.AppendLine("echo WARNING : NO DRILLING PDF HAS BEEN GENERATED BUT GERBER HAS BEEN GENERATED");
                l_sb.AppendLine("echo           VERIFY .DRL FILENAME IN A53-drilling_data folder");
                l_sb.AppendLine("echo .");
            }

            if (x_warningWorkflow)
            {
                l_sb.AppendLine("echo .");
                l_sb.AppendLine("echo WARNING : NOT FOR PRODUCTION FILES (Workflow is not compliant)");
                l_sb.AppendLine("echo .");
            }

            // pause keeps the console open so the messages above can be read.
            l_sb.AppendLine("pause");

            try
            {
                File.WriteAllText(x_batchFile, l_sb.ToString());
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the board-tool script that GenerateBatch runs. The PostScript plots come first,
        /// then NC drilling and milling only when either is selected, then Gerber artwork, and
        /// finally exit.
        /// </summary>
        public bool GenerateAllegroTCL(string x_scriptFile)
        {

            StringBuilder l_sb = new StringBuilder();
            l_sb.AppendLine("# Allegro 16.2 dramedor script generation");
            l_sb.AppendLine("version 16.2");
            l_sb.AppendLine();
            l_sb.AppendLine();

            AllegroTCLPostscript(l_sb);
            if (StdFilesParameters.Files[(int)StdFilesChecked.DRILLING] ||
                StdFilesParameters.Files[(int)StdFilesChecked.MILLING]) AllegroTCLDrillingMilling(l_sb);

            AllegroTCLArtwork(l_sb);

            l_sb.AppendLine("exit");

            try
            {
                File.WriteAllText(x_scriptFile, l_sb.ToString());
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Emits the plotting part. It first resets plot setup to fit to page, black and white,
        /// sheet contents and no mirror. For each selected output it then shows that film,
        /// optionally adds drawing format layers with UGEShow, and plots to a .ps file. Mirrored
        /// outputs go into a separate pass wrapped in mirror YES and mirror NO.
        /// </summary>
        private void AllegroTCLPostscript(StringBuilder x_sb)
        {
            x_sb.AppendLine("# Postscript part -------------");
            x_sb.AppendLine();

            x_sb.AppendLine("setwindow pcb");
            x_sb.AppendLine("trapsize 12454");            // CENTER SCREEN COMMAND
            x_sb.AppendLine("generaledit");
            x_sb.AppendLine();

            // Plot option
            x_sb.AppendLine("plot setup");
            x_sb.AppendLine("setwindow Form.fpfileplotsetup");
            x_sb.AppendLine("FORM fpfileplotsetup fpplotfittopage YES");
            x_sb.AppendLine("FORM fpfileplotsetup fpplotblackwhite YES ");
            x_sb.AppendLine("FORM fpfileplotsetup fpplotsheetcontents YES");
            x_sb.AppendLine("FORM fpfileplotsetup fpplotmirror NO");
            x_sb.AppendLine("FORM fpfileplotsetup done ");
            x_sb.AppendLine("setwindow pcb");
            x_sb.AppendLine("generaledit");
            x_sb.AppendLine();

            // PostScript Generation
            if (StdFilesParameters.Files[(int)StdFilesChecked.ASS_TOP])
            {
                // Assembly top is plotted without drawing format layers, unlike the conductor and
                // mask films below.
                AllegroTCLSetArtworkPlotPS(x_sb, "ASS_TOP");
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    StdFilesParameters.HiQPdf[(int)StdFilesChecked.ASS_TOP], OtherParameters.QualityPDF, "Assembly-Top");
            }

            int l_nbLayers = 0;
            bool l_isNbLayers = int.TryParse(OtherParameters.Layers, out l_nbLayers);

            // Conductor plots share LayersHiQPdf. Each passes its own UGEShow layer name: l0 for
            // TOP, l31 for BOTTOM and l{N-1} for LAYERN.
            if (OtherParameters.Layers == "TOP" | l_isNbLayers)
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "TOP");
                AllegroTCLAddDrawingFormatPlotPS(x_sb, "l0", OtherParameters.Outline, OtherParameters.Cutout, OtherParameters.DesignOutline);
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    OtherParameters.LayersHiQPdf, OtherParameters.QualityPDF, "Top");
            }

            if (OtherParameters.Layers == "BOT" | l_isNbLayers)
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "BOTTOM");
                AllegroTCLAddDrawingFormatPlotPS(x_sb, "l31", OtherParameters.Outline, OtherParameters.Cutout, OtherParameters.DesignOutline);
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    OtherParameters.LayersHiQPdf, OtherParameters.QualityPDF, "Bottom");
            }

            if (l_isNbLayers)
            {
                for (int l_i = 0; l_i < l_nbLayers-2; l_i++)
                {
                    AllegroTCLSetArtworkPlotPS(x_sb, string.Format("LAYER{0}", l_i + 2));
                    AllegroTCLAddDrawingFormatPlotPS(x_sb, string.Format("l{0}", l_i + 1), OtherParameters.Outline, OtherParameters.Cutout, OtherParameters.DesignOutline);
                    AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                        OtherParameters.LayersHiQPdf, OtherParameters.QualityPDF, string.Format("layer{0}", l_i + 2));
                }
            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.DRILLING] && !StdFilesParameters.NoDrillingPDF)
            {
                // The drilling film name spans layer 1 to the layer count, e.g. DRILLING-1-4 for 4
                // layers, or DRILLING-1-2 when Layers is TOP or BOT.
                string l_routeLayer = l_isNbLayers ? string.Format("{0}", l_nbLayers) : "2";
                AllegroTCLSetArtworkPlotPS(x_sb, "DRILLING-1-" + l_routeLayer);
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    StdFilesParameters.HiQPdf[(int)StdFilesChecked.DRILLING], OtherParameters.QualityPDF, "Drilling");
            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.MANU])
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "MANUFACTURING");
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                   StdFilesParameters.HiQPdf[(int)StdFilesChecked.MANU], OtherParameters.QualityPDF, "Manufacturing");
            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.MILLING])
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "MILLING-PDF");
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    StdFilesParameters.HiQPdf[(int)StdFilesChecked.MILLING], OtherParameters.QualityPDF, "Milling");
            }

            // Mask and silkscreen films each add their own UGEShow layer name and use their own
            // HiQPdf flag.
            if (StdFilesParameters.Files[(int)StdFilesChecked.PASTE_TOP])
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "PASTE_TOP");
                AllegroTCLAddDrawingFormatPlotPS(x_sb, "pas_top", OtherParameters.Outline, OtherParameters.Cutout, OtherParameters.DesignOutline);
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    StdFilesParameters.HiQPdf[(int)StdFilesChecked.PASTE_TOP], OtherParameters.QualityPDF, "Paste-Top");
            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.PASTE_BOT])
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "PASTE_BOTTOM");
                AllegroTCLAddDrawingFormatPlotPS(x_sb, "pas_bot", OtherParameters.Outline, OtherParameters.Cutout, OtherParameters.DesignOutline);
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    StdFilesParameters.HiQPdf[(int)StdFilesChecked.PASTE_BOT], OtherParameters.QualityPDF, "Paste-Bottom");

            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.SOLDER_TOP])
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "SOLDER_TOP");
                AllegroTCLAddDrawingFormatPlotPS(x_sb, "sol_top", OtherParameters.Outline, OtherParameters.Cutout, OtherParameters.DesignOutline);
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    StdFilesParameters.HiQPdf[(int)StdFilesChecked.SOLDER_TOP], OtherParameters.QualityPDF, "Solder-Top");
            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.SOLDER_BOT])
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "SOLDER_BOTTOM");
                AllegroTCLAddDrawingFormatPlotPS(x_sb, "sol_bot", OtherParameters.Outline, OtherParameters.Cutout, OtherParameters.DesignOutline);
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                   StdFilesParameters.HiQPdf[(int)StdFilesChecked.SOLDER_BOT], OtherParameters.QualityPDF, "Solder-Bottom");

            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.SILK_TOP])
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "SILK_TOP");
                AllegroTCLAddDrawingFormatPlotPS(x_sb, "sil_top", OtherParameters.Outline, OtherParameters.Cutout, OtherParameters.DesignOutline);
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    StdFilesParameters.HiQPdf[(int)StdFilesChecked.SILK_TOP], OtherParameters.QualityPDF, "Silk-Top");
            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.SILK_BOT])
            {
                AllegroTCLSetArtworkPlotPS(x_sb, "SILK_BOTTOM");
                AllegroTCLAddDrawingFormatPlotPS(x_sb, "sil_bot", OtherParameters.Outline, OtherParameters.Cutout, OtherParameters.DesignOutline);
                AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                    StdFilesParameters.HiQPdf[(int)StdFilesChecked.SILK_BOT], OtherParameters.QualityPDF, "Silk-Bottom");
            }

            // Additionals postscripts PDF file
            bool l_mirrorExists = false;
            // Unmirrored additional PDFs are plotted here; a slot flagged Mirror only sets
            // l_mirrorExists and is plotted in the pass below. UGEShow uses l{71 + slot} and is
            // emitted only when the slot also makes Gerber, with each global flag ANDed with the
            // slot's Outline.
            for (int l_file = 0; l_file < NB_ADDFILES; l_file++)
            {
                if (AddFilesParameters.PDF[l_file] == true)
                {
                    if (AddFilesParameters.Mirror[l_file] == false)
                    {
                        AllegroTCLSetArtworkPlotPS(x_sb, AddFilesParameters.AllegroArtwork[l_file]);
                        if (AddFilesParameters.Gerber[l_file])
                            AllegroTCLAddDrawingFormatPlotPS(x_sb, string.Format("l{0}", 71 + l_file), OtherParameters.Outline &&
                                AddFilesParameters.Outline[l_file],
                                OtherParameters.Cutout && AddFilesParameters.Outline[l_file],
                                OtherParameters.DesignOutline && AddFilesParameters.Outline[l_file]);
                        AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                            AddFilesParameters.HiQPdf[l_file], OtherParameters.QualityPDF, AddFilesParameters.OutputFile[l_file]);
                    }
                    else l_mirrorExists = true;
                }
            }

            // Mirroring postscripts files
            if (StdFilesParameters.Files[(int)StdFilesChecked.ASS_BOT] || l_mirrorExists)
            {
                // Mirroring is switched on only when something needs it: assembly bottom or at
                // least one mirrored additional slot.
                x_sb.AppendLine("plot setup");
                x_sb.AppendLine("setwindow Form.fpfileplotsetup");
                x_sb.AppendLine("FORM fpfileplotsetup fpplotmirror YES");
                x_sb.AppendLine("FORM fpfileplotsetup done ");
                x_sb.AppendLine("setwindow pcb");
                x_sb.AppendLine("generaledit");
                x_sb.AppendLine();

                if (StdFilesParameters.Files[(int)StdFilesChecked.ASS_BOT])
                {
                    AllegroTCLSetArtworkPlotPS(x_sb, "ASS_BOTTOM");
                    AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                        StdFilesParameters.HiQPdf[(int)StdFilesChecked.ASS_BOT], OtherParameters.QualityPDF, "Assembly-Bottom");
                }

                for (int l_file = 0; l_file < NB_ADDFILES; l_file++)
                {
                    // Mirrored slots are plotted without UGEShow layers.
                    if (AddFilesParameters.PDF[l_file] == true && AddFilesParameters.Mirror[l_file])
                    {
                        AllegroTCLSetArtworkPlotPS(x_sb, AddFilesParameters.AllegroArtwork[l_file]);
                        AllegroTCLOrientationPlotPS(x_sb, OtherParameters.Portrait,
                            AddFilesParameters.HiQPdf[l_file], OtherParameters.QualityPDF, AddFilesParameters.OutputFile[l_file]);
                    }
                }

                // Mirror is switched back off so the parts of the script that follow run
                // unmirrored.
                x_sb.AppendLine("plot setup");
                x_sb.AppendLine("setwindow Form.fpfileplotsetup");
                x_sb.AppendLine("FORM fpfileplotsetup fpplotmirror NO");
                x_sb.AppendLine("FORM fpfileplotsetup done ");
                x_sb.AppendLine("setwindow pcb");
                x_sb.AppendLine("generaledit");
            }
            x_sb.AppendLine();
            x_sb.AppendLine();
        }

        /// <summary>
        /// Emits the NC part. It fills the drill parameter form: 5 integer and 5 decimal places,
        /// zero offsets, absolute metric coordinates, no zero suppression, enhanced ASCII format.
        /// It then runs drilling with automatic tool selection and routing, each only if its
        /// standard file flag is set. GenerateAllegroTCL calls this only when at least one of them
        /// is set.
        /// </summary>
        private void AllegroTCLDrillingMilling(StringBuilder x_sb)
        {
            x_sb.AppendLine("# drilling/milling part -------------");
            x_sb.AppendLine();

            x_sb.AppendLine("setwindow pcb");
            x_sb.AppendLine("trapsize 6774");           // CENTER SCREEN COMMAND
            x_sb.AppendLine("generaledit");
            x_sb.AppendLine("ncdrill param");
            x_sb.AppendLine("generaledit");
            x_sb.AppendLine("setwindow form.nc_parameters");
            x_sb.AppendLine("FORM nc_parameters integer_places 5");
            x_sb.AppendLine("FORM nc_parameters decimal_places 5");
            x_sb.AppendLine("FORM nc_parameters x_offset 0.0000");
            x_sb.AppendLine("FORM nc_parameters y_offset 0.0000");
            x_sb.AppendLine("FORM nc_parameters absolute_coords YES");
            x_sb.AppendLine("FORM nc_parameters metric_units YES");
            x_sb.AppendLine("FORM nc_parameters suppress_lead_zeroes NO");
            x_sb.AppendLine("FORM nc_parameters suppress_trail_zeroes NO");
            x_sb.AppendLine("FORM nc_parameters suppress_equal NO");
            x_sb.AppendLine("FORM nc_parameters enhanced_format YES");
            x_sb.AppendLine("FORM nc_parameters ascii_code YES");
            x_sb.AppendLine("FORM nc_parameters done");
            x_sb.AppendLine("setwindow pcb");
            x_sb.AppendLine("trapsize 17297");          // CENTER SCREEN COMMAND
            x_sb.AppendLine("generaledit");
            if (StdFilesParameters.Files[(int)StdFilesChecked.DRILLING])
            {
                x_sb.AppendLine("nctape_full");
                x_sb.AppendLine("setwindow Form.nc_drill");
                x_sb.AppendLine("FORM nc_drill auto_tool_select YES");
                x_sb.AppendLine("FORM nc_drill execute");
                x_sb.AppendLine("FORM nc_drill cancel");
                x_sb.AppendLine("setwindow pcb");
                x_sb.AppendLine("generaledit");
            }
            if (StdFilesParameters.Files[(int)StdFilesChecked.MILLING])
            {
                x_sb.AppendLine("ncroute");
                x_sb.AppendLine("setwindow Form.nc_route");
                x_sb.AppendLine("FORM nc_route execute");
                x_sb.AppendLine("FORM nc_route cancel");
                x_sb.AppendLine("setwindow pcb");
                x_sb.AppendLine("generaledit");
            }
            x_sb.AppendLine();
            x_sb.AppendLine();
        }

        /// <summary>
        /// Emits the artwork part. It opens the film control form and selects each wanted film with
        /// a MULTISEL YES line followed by the film name, always including OUTLINE. It then sets up
        /// apertures in metric with rotation and creates the films. The selected names are the base
        /// names of the .art files GenerateBatch copies, e.g. SOLDER_TOP.art.
        /// </summary>
        private void AllegroTCLArtwork(StringBuilder x_sb)
        {
            x_sb.AppendLine("# Artwork part -------------");
            x_sb.AppendLine();

            x_sb.AppendLine("setwindow pcb");
            x_sb.AppendLine("trapsize 17297");        // CENTER SCREEN COMMAND
            x_sb.AppendLine("generaledit");
            x_sb.AppendLine("artwork");
            x_sb.AppendLine("setwindow form.film_control");

            if (StdFilesParameters.Files[(int)StdFilesChecked.SOLDER_TOP])
            {
                x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' SOLDER_TOP ");
                x_sb.AppendLine("FORM film_control filmtree  SOLDER_TOP ");
            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.SOLDER_BOT])
            {
                x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' SOLDER_BOTTOM");
                x_sb.AppendLine("FORM film_control filmtree  SOLDER_BOTTOM ");

            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.PASTE_TOP])
            {
                x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' PASTE_TOP");
                x_sb.AppendLine("FORM film_control filmtree  PASTE_TOP ");
            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.PASTE_BOT])
            {
                x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' PASTE_BOTTOM");
                x_sb.AppendLine("FORM film_control filmtree  PASTE_BOTTOM ");

            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.SILK_TOP])
            {
                x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' SILK_TOP");
                x_sb.AppendLine("FORM film_control filmtree  SILK_TOP");
            }

            if (StdFilesParameters.Files[(int)StdFilesChecked.SILK_BOT])
            {
                x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' SILK_BOTTOM");
                x_sb.AppendLine("FORM film_control filmtree  SILK_BOTTOM");
            }

            int l_nbLayers = 0;
            bool l_isNbLayers = int.TryParse(OtherParameters.Layers, out l_nbLayers);
            
            // Conductor selection follows the same TOP/BOT/count rule as the other generators;
            // inner films run from LAYER2 to LAYER(N-1).
            if (OtherParameters.Layers == "TOP" | l_isNbLayers)
            {
                x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' TOP");
                x_sb.AppendLine("FORM film_control filmtree  TOP");
            }

            if (OtherParameters.Layers == "BOT" | l_isNbLayers)
            {
                x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' BOTTOM");
                x_sb.AppendLine("FORM film_control filmtree  BOTTOM");
            }

            if (l_isNbLayers)
            {
                for (int l_i = 0; l_i < l_nbLayers-2; l_i++)
                {
                    x_sb.AppendLine(string.Format("FORM film_control filmtree 'MULTISEL YES' LAYER{0}", l_i + 2));
                    x_sb.AppendLine(string.Format("FORM film_control filmtree  LAYER{0}", l_i + 2));
                }
            }

            // Additional files
            for (int l_file = 0; l_file < NB_ADDFILES; l_file++)
            {
                // An additional film is selected only when its Gerber flag is set and its film
                // name is not empty.
                if (AddFilesParameters.Gerber[l_file] && AddFilesParameters.AllegroArtwork[l_file] != "")
                {
                    x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' " + AddFilesParameters.AllegroArtwork[l_file]);
                    x_sb.AppendLine("FORM film_control filmtree  " + AddFilesParameters.AllegroArtwork[l_file]);
                }
            }

            // Aperture setup follows the film selection and comes before create.
            x_sb.AppendLine("FORM film_control filmtree 'MULTISEL YES' OUTLINE");
            x_sb.AppendLine("FORM film_control filmtree  OUTLINE");
            x_sb.AppendLine("FORM film_control apertures");
            x_sb.AppendLine("setwindow Form.apt_wheels");
            x_sb.AppendLine("FORM apt_wheels 1 edit");
            x_sb.AppendLine("setwindow Form.apt_stations");
            x_sb.AppendLine("FORM apt_stations metric_units YES");
            x_sb.AppendLine("FORM apt_stations auto With Rotation");
            x_sb.AppendLine("FORM apt_stations apt_done");
            x_sb.AppendLine("setwindow Form.apt_wheels");
            x_sb.AppendLine("FORM apt_wheels done");
            x_sb.AppendLine("setwindow Form.film_control");
            x_sb.AppendLine("FORM film_control create");
            x_sb.AppendLine("FORM film_control ok");
            x_sb.AppendLine("setwindow pcb");
            x_sb.AppendLine("generaledit");
            x_sb.AppendLine();
            x_sb.AppendLine();
        }

        //-------------------------------------------------------
        // PLOT OPTION
        //-------------------------------------------------------
        private void AllegroTCLOrientationPlotPS(StringBuilder x_sb, bool x_portrait, bool x_hiQuality, string x_quality, string x_psFile)
        {
            // Quality is QualityPDF when x_hiQuality is set, else the fixed 600. Orientation is 1
            // for portrait and 2 otherwise.
            string l_hiquality = x_hiQuality ? x_quality : "600";
            string l_pta = x_portrait ? "1" : "2";

            x_sb.AppendLine("setwindow pcb");
            x_sb.AppendLine("plotwint initialize \"PDFCreator\"");
            x_sb.AppendLine("plotwint orientation " + l_pta);
            x_sb.AppendLine("plotwint papername \"A4\"");
            x_sb.AppendLine("plotwint scale 100");
            x_sb.AppendLine("plotwint copies 1");
            x_sb.AppendLine("plotwint defaultsource 15");
            x_sb.AppendLine("plotwint printquality " + l_hiquality);
            x_sb.AppendLine("plotwint color 2");
            // The plot file name is relative, and the batch converts it from the board directory
            // by this same base name.
            x_sb.AppendLine("plotwint plottofile \"" + x_psFile + ".ps\"");
            x_sb.AppendLine("plotwint execute");
            x_sb.AppendLine();
        }

        /// <summary>
        /// Shows the named film in the visibility form so the plot that follows draws that film's
        /// layers.
        /// </summary>
        private void AllegroTCLSetArtworkPlotPS(StringBuilder x_sb, string x_artwork)
        {
            x_sb.AppendLine("setwindow Form.vf_vis");
            x_sb.AppendLine("FORM vf_vis colorview_list Film: " + x_artwork);
        }

        /// <summary>
        /// Adds the UGEShow line for x_addLayer with three t/f flags in the order outline, cutout,
        /// design outline. true, false, true gives "UGEShow l0 t f t" for layer l0.
        /// </summary>
        private void AllegroTCLAddDrawingFormatPlotPS(StringBuilder x_sb, string x_addLayer, bool x_outline, bool x_cutout, bool x_designOutline)
        {
            string l_params = "";
            if (x_outline == true) l_params += "t "; else l_params += "f ";
            if (x_cutout == true) l_params += "t "; else l_params += "f ";
            if (x_designOutline == true) l_params += "t"; else l_params += "f";

            x_sb.AppendLine("UGEShow " + x_addLayer + " " + l_params);
        }

        //-------------------------------------------------------
        // CONFIG FILE
        //-------------------------------------------------------
        private bool ReadConfigValue(string x_line, string x_keyword, out bool x_value)
        {
            // Accepts only "keyword=1" (true) or "keyword=0" (false). A different key or any other
            // value returns false with x_value false, which makes OpenConfig stop.
            x_value = false;

            if (x_line.StartsWith(x_keyword + "="))
            {
                string l_value = x_line.Remove(0, x_keyword.Length + 1);
                if (l_value == "1") x_value = true;
                else if (l_value != "0") return false;
            }
            else
                return false;

            return true;
        }

        private bool ReadConfigValue(string x_line, string x_keyword, out string x_value)
        {
            // Takes everything after "keyword=" as it stands, including an empty value; only a
            // wrong key fails.
            x_value = "";

            if (x_line.StartsWith(x_keyword + "=")) x_value = x_line.Remove(0, x_keyword.Length + 1);
            else return false;

            return true;
        }

        /// <summary>
        /// Loads options from a line-based config whose keys must appear in a fixed order, so lines
        /// cannot be reordered or skipped. A mismatch returns false, and any exception, such as
        /// reading past the last line, is caught and also returns false. Values read before a
        /// failure keep their new contents.
        /// </summary>
        public bool OpenConfig(string x_file)
        {
            try
            {
                string[] l_lines;
                int l_idx = 0;

                l_lines = File.ReadAllLines(x_file);

                // First line identification
                int l_version;
                // The first line selects format version 1 to 6; an unknown header rejects the
                // file.
                switch (l_lines[l_idx++])
                {
                    case C_TEXT_CFG0_1: l_version = 1; break;

                    case C_TEXT_CFG0_2: l_version = 2; break;

                    case C_TEXT_CFG0_3: l_version = 3; break;

                    case C_TEXT_CFG0_4: l_version = 4; break;

                    case C_TEXT_CFG0_5: l_version = 5; break;

                    case C_TEXT_CFG0_6: l_version = 6; break;

                    default: return false;
                }

                if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG1, out OtherParameters.OutputDir) == false) return false;

                string l_boardFile = "";
                if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG2, out l_boardFile) == false) return false;
                if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG3, out OtherParameters.FullBoardFileName) == false) return false;
                // BrdFile is read first and BrdDir next. The directory, saved with a trailing
                // backslash, is joined to the file name by plain concatenation, e.g. C:\pcb\ +
                // b.brd.
                OtherParameters.FullBoardFileName += l_boardFile;

                if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG4, out OtherParameters.Portrait) == false) return false;
                if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG5, out OtherParameters.Layers) == false) return false;
                // Version 5 added PrintQuality and NoDrillingPdf; older files get 2400 and false.
                if (l_version >= 5)
                {
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG16, out OtherParameters.QualityPDF) == false) return false;
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG17, out StdFilesParameters.NoDrillingPDF) == false) return false;
                }
                else
                {
                    OtherParameters.QualityPDF = "2400";
                    StdFilesParameters.NoDrillingPDF = false;
                }

                // Version 6 added Cutout, DesignOutline and Outline; older files get false, true
                // and true.
                if (l_version >= 6)
                {
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG18, out OtherParameters.Cutout) == false) return false;
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG19, out OtherParameters.DesignOutline) == false) return false;
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG20, out OtherParameters.Outline) == false) return false;
                }
                else
                {
                    OtherParameters.Cutout = false;
                    OtherParameters.DesignOutline = true;
                    OtherParameters.Outline = true;
                }

                // LayersPrintQuality comes after the version 5 and 6 keys, matching the order
                // SaveConfig writes.
                if (l_version >= 3)
                {
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG15, out OtherParameters.LayersHiQPdf) == false) return false;
                }
                else
                    OtherParameters.LayersHiQPdf = false;

                // For each standard file, Checked{n} is followed by StdPrintQuality{n} from
                // version 3 on, with n counting from 1. Older files leave HiQPdf unchanged.
                for (int l_i = 0; l_i < (int)(StdFilesChecked.NB); l_i++)
                {
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG6 + (l_i + 1), out StdFilesParameters.Files[l_i]) == false) return false;
                    if (l_version >= 3)
                    {
                        if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG14 + (l_i + 1), out StdFilesParameters.HiQPdf[l_i]) == false) return false;
                    }
                }

                int l_nbManF;
                // Version 4 raised the additional slots from 7 to NB_ADDFILES. For older files,
                // slots 7 to 15 keep their current values.
                if (l_version >= 4) l_nbManF = NB_ADDFILES;
                else l_nbManF = 7;
                for (int l_i = 0; l_i < l_nbManF; l_i++)
                {
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG7 + (l_i + 1), out AddFilesParameters.AllegroArtwork[l_i]) == false) return false;
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG8 + (l_i + 1), out AddFilesParameters.OutputFile[l_i]) == false) return false;
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG9 + (l_i + 1), out AddFilesParameters.Gerber[l_i]) == false) return false;
                    if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG10 + (l_i + 1), out AddFilesParameters.PDF[l_i]) == false) return false;
                    // Each slot reads AddText, AddTextOut, AddCheckedArt and AddCheckedPdf, then
                    // AddCheckedOutline from version 2, then AddCheckedMirror and AddPrintQuality
                    // from version 3. Keys absent in older versions default to false.
                    if (l_version >= 2)
                    {
                        if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG11 + (l_i + 1), out AddFilesParameters.Outline[l_i]) == false) return false;
                    }
                    else
                        AddFilesParameters.Outline[l_i] = false;

                    if (l_version >= 3)
                    {
                        if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG12 + (l_i + 1), out AddFilesParameters.Mirror[l_i]) == false) return false;
                        if (ReadConfigValue(l_lines[l_idx++], C_TEXT_CFG13 + (l_i + 1), out AddFilesParameters.HiQPdf[l_i]) == false) return false;
                    }
                    else
                    {
                        AddFilesParameters.Mirror[l_i] = false;
                        AddFilesParameters.HiQPdf[l_i] = false;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Formats a flag as keyword=1 or keyword=0, the only values ReadConfigValue accepts.
        /// </summary>
        private string WriteConfigValue(string x_keyword, bool x_value)
        {
            string l_value;
            if (x_value) l_value = "1";
            else l_value = "0";

            return x_keyword + "=" + l_value;
        }

        /// <summary>
        /// Always writes the version 6 layout, so an older file is upgraded on its next save. The
        /// literal keys written here (Outdir, BrdFile, BrdDir, Layers, PrintQuality) must stay
        /// equal to the matching C_TEXT_CFG constants, or OpenConfig will reject the file.
        /// </summary>
        public bool SaveConfig(string x_file)
        {
            StringBuilder l_sb = new StringBuilder();

            l_sb.AppendLine(C_TEXT_CFG0_6);
            l_sb.AppendLine("Outdir=" + OtherParameters.OutputDir);
            // The board path is split into file and directory, with a trailing backslash on the
            // directory so OpenConfig can join them by plain concatenation.
            l_sb.AppendLine("BrdFile=" + Path.GetFileName(OtherParameters.FullBoardFileName));
            l_sb.AppendLine("BrdDir=" + Path.GetDirectoryName(OtherParameters.FullBoardFileName) + "\\");
            l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG4, OtherParameters.Portrait));
            l_sb.AppendLine("Layers=" + OtherParameters.Layers);
            l_sb.AppendLine("PrintQuality=" + OtherParameters.QualityPDF);
            l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG17, StdFilesParameters.NoDrillingPDF));
            l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG18, OtherParameters.Cutout));
            l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG19, OtherParameters.DesignOutline));
            l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG20, OtherParameters.Outline));
            l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG15, OtherParameters.LayersHiQPdf));
            // Keys are numbered from 1 and interleaved per entry exactly as OpenConfig reads them.
            for (int l_i = 0; l_i < (int)(StdFilesChecked.NB); l_i++)
            {
                l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG6 + (l_i + 1), StdFilesParameters.Files[l_i]));
                l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG14 + (l_i + 1), StdFilesParameters.HiQPdf[l_i]));
            }

            for (int l_i = 0; l_i < NB_ADDFILES; l_i++)
            {
                l_sb.AppendLine(C_TEXT_CFG7 + (l_i + 1) + "=" + AddFilesParameters.AllegroArtwork[l_i]);
                l_sb.AppendLine(C_TEXT_CFG8 + (l_i + 1) + "=" + AddFilesParameters.OutputFile[l_i]);
                l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG9 + (l_i + 1), AddFilesParameters.Gerber[l_i]));
                l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG10 + (l_i + 1), AddFilesParameters.PDF[l_i]));
                l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG11 + (l_i + 1), AddFilesParameters.Outline[l_i]));
                l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG12 + (l_i + 1), AddFilesParameters.Mirror[l_i]));
                l_sb.AppendLine(WriteConfigValue(C_TEXT_CFG13 + (l_i + 1), AddFilesParameters.HiQPdf[l_i]));
            }

            try
            {
                File.WriteAllText(x_file, l_sb.ToString());
            }
            catch
            {
                return false;
            }
            return true;
        }



        //-------
        // Constants
        //------
        private const int NB_MANUF_FILES = 74;

        /// <summary>
        /// Header lines identifying each config version. OpenConfig maps them to versions 1 to 6,
        /// and SaveConfig always writes the last one.
        /// </summary>
        private const string C_TEXT_CFG0_1 = "PCB Tools DRAMEDOR #version1";
        private const string C_TEXT_CFG0_2 = "PCB Tools DRAMEDOR #version2";
        private const string C_TEXT_CFG0_3 = "PCB Tools DRAMEDOR #version3";
        private const string C_TEXT_CFG0_4 = "PCB Tools DRAMEDOR #version4";
        private const string C_TEXT_CFG0_5 = "PCB Tools DRAMEDOR #version5";
        private const string C_TEXT_CFG0_6 = "PCB Tools DRAMEDOR #version6";

        /// <summary>
        /// Config keys; the numbered ones (Checked, AddText and the rest) get the 1-based slot
        /// index appended.
        /// </summary>
        private const string C_TEXT_CFG1 = "Outdir";
        private const string C_TEXT_CFG2 = "BrdFile";
        private const string C_TEXT_CFG3 = "BrdDir";
        private const string C_TEXT_CFG4 = "Portrait";
        private const string C_TEXT_CFG5 = "Layers";
        private const string C_TEXT_CFG6 = "Checked";
        private const string C_TEXT_CFG7 = "AddText";
        private const string C_TEXT_CFG8 = "AddTextOut";
        private const string C_TEXT_CFG9 = "AddCheckedArt";
        private const string C_TEXT_CFG10 = "AddCheckedPdf";
        private const string C_TEXT_CFG11 = "AddCheckedOutline";
        private const string C_TEXT_CFG12 = "AddCheckedMirror";
        private const string C_TEXT_CFG13 = "AddPrintQuality";
        private const string C_TEXT_CFG14 = "StdPrintQuality";
        private const string C_TEXT_CFG15 = "LayersPrintQuality";
        private const string C_TEXT_CFG16 = "PrintQuality";
        private const string C_TEXT_CFG17 = "NoDrillingPdf";
        private const string C_TEXT_CFG18 = "Cutout";
        private const string C_TEXT_CFG19 = "DesignOutline";
        private const string C_TEXT_CFG20 = "Outline";

        /// <summary>
        /// Separator echoed around each stage heading in the generated batch.
        /// </summary>
        private const string C_SCRIPT_LINESEP = "echo ------------------------------------------------------------------";

        /// <summary>
        /// Prefix for the merged PDF name when the batch is generated with x_warningWorkflow set.
        /// </summary>
        public const string C_TEXT_NO_PROD = "NOPROD_";
    }


}
