/*
 * Static helpers shared across the program, grouped into regions: string rewriting, file and
 * process launching, remote permission changes, folder cleanup and moves, code numbering and
 * sorting, UI helpers, database-driven parameter building, template substitution and request
 * checks. The remote permission methods write a batch file into the caller's temp folder and run
 * it through Shell with a wait. They then poll a log folder on a mapped drive and read the second
 * line of an `ls -l` listing that the remote side wrote there. Two pieces of static state are
 * shared by all callers: one stopwatch, so only one timing runs at a time and TimerStart must come
 * before TimerEnd, and a wait-cursor counter, so every WaitCursor needs a matching DefaultCursor.
 * Many methods report problems by showing a MessageBox, so they expect to run where a UI can be
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Tools.CustomMessage;

namespace Tools
{
    /// <summary>
    /// Holds no instance state; the only shared data are the two static fields below, which every
    /// caller in the process sees.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// One stopwatch for the whole process: TimerStart restarts it and TimerEnd stops and reads
        /// it, so overlapping measurements overwrite each other.
        /// </summary>
        private static Stopwatch m_SW = new Stopwatch();
        /// <summary>
        /// Nesting depth of WaitCursor calls; DefaultCursor only restores the normal cursor once
        /// this drops back to zero.
        /// </summary>
        private static int m_nbWaitCursors = 0;

        #region rewrite string
        /// <summary>
        /// Doubles every backslash so the text can be embedded where a backslash is an escape; for
        /// example a\b becomes a\\b. Text without a backslash is returned as it is, and a null
        /// input throws at the Contains call.
        /// </summary>
        static public string DoubleSlash(string x_strInputString)
        {
            string TmpString = "";
            if (x_strInputString.Contains('\\'))
            {
                for (int i = 0; i < x_strInputString.Length; i++)
                {
                    if (x_strInputString[i] == '\\')
                    {
                        TmpString += "\\\\";
                        continue;
                    }
                    TmpString += x_strInputString[i];
                }
            }
            else
            {
                TmpString = x_strInputString;
            }
            return TmpString;
        }
        /// <summary>
        /// Strips leading and trailing '#' and keeps only the part before the first remaining '#'.
        /// For example "#page#part#" trims to "page#part" and returns "page"; "##" returns the
        /// empty string.
        /// </summary>
        static public string ReWriteLink(string x_strLink) { return x_strLink.Trim('#').Split('#')[0]; }

        #endregion
        #region static
        /// <summary>
        /// Passes the name straight to Color.FromName and returns whatever it yields, with no check
        /// that the name matched a known colour.
        /// </summary>
        public static Color TryConvertColor(String x_color)
        {
            Color c = Color.FromName(x_color);
            return c;
        }

        /// <summary>
        /// Only the search text is escaped, so it matches literally and case-insensitively. The
        /// replacement still goes through Regex substitution, so '$' sequences in it keep their
        /// regex meaning. A missing file is a silent no-op.
        /// </summary>
        public static void FindAndReplace(string x_filePath, string x_strToFind, string strToReplace)
        {
            if (File.Exists(x_filePath))
            {
                // Reads the whole file into memory and rewrites it in one call, so the file is
                // replaced even when nothing matched.
                File.WriteAllText(x_filePath, Regex.Replace(File.ReadAllText(x_filePath), Regex.Escape(x_strToFind), strToReplace, RegexOptions.IgnoreCase));
            }
        }
        /// <summary>
        /// Applies each pair in the dictionary's enumeration order to the output of the previous
        /// one, then writes the file once. An earlier replacement's output can therefore be matched
        /// again by a later key.
        /// </summary>
        public static void FindAndReplace(string x_filePath, Dictionary<string, string> x_findReplace)
        {
            if (File.Exists(x_filePath))
            {
                string l_strData = File.ReadAllText(x_filePath);
                foreach (var findReplace in x_findReplace)
                {
                    // Each key is escaped and matched without case, like the single-pair overload;
                    // values keep their regex substitution meaning.
                    l_strData = Regex.Replace(l_strData, Regex.Escape(findReplace.Key), findReplace.Value, RegexOptions.IgnoreCase);
                }
                File.WriteAllText(x_filePath, l_strData);
            }
        }

        /// <summary>
        /// Open all files with their associated app
        /// </summary>
        /// <param name="x_strPath">All path of the files to open, string.empty if we want to skip the file</param>
        public static void OpenFile(string[] x_strPath)
        {
            // Opens each entry independently and ignores the results; each entry that fails shows
            // its own message box and does not stop the loop.
            for (int i = 0; i < x_strPath.Length; i++)
            {
                // Only the exact empty string is skipped; a null entry still reaches
                // OpenFileWithApp, which shows the "Unknown path" box for it.
                if (x_strPath[i] != "") { OpenFileWithApp(x_strPath[i], null); };
            }
        }
        /// <summary>
        /// Open the file with its associated app
        /// </summary>
        /// <param name="x_strPath">Path to the file to open</param>
        /// <returns><see langword="true"/> if the file has been opened, <see langword="false"/> otherwise.</returns>
        public static bool OpenFile(string x_strPath)
        {
            return OpenFileWithApp(x_strPath, null);
        }
        /// <summary>
        /// Open the file with the specified app
        /// </summary>
        /// <param name="x_strPath">Path to the file to open</param>
        /// <param name="x_appPath">Path to the app to open the file with, or <see langword="null"/> to use the default associated app</param>
        /// <returns><see langword="true"/> if the file has been opened, <see langword="false"/> otherwise.</returns>
        public static bool OpenFileWithApp(string x_strPath, string x_appPath)
        {
            // Stays false unless a launch call returns without throwing; every failure path below
            // reports through a message box instead of an exception.
            bool opened = false;

            // Null or empty paths are rejected first, before any file system call.
            if (x_strPath != "" && x_strPath != null)
            {
                if (Directory.Exists(x_strPath) || File.Exists(x_strPath) || x_strPath.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // With no application given, the target goes to ShellOpen, which picks the
                        // OS handler; otherwise the given executable is started with the path as
                        // its argument.
                        if (x_appPath == "" || x_appPath == null)
                        {
                            ShellOpen(x_strPath);
                        }
                        else
                        {
                            // The Process object is started and left to run; it is not waited on
                            // and not disposed here.
                            Process appCall = new Process();
                            appCall.StartInfo.FileName = x_appPath;
                            // The path is wrapped in double quotes so that spaces in it keep it as
                            // one argument; quotes inside the path are not escaped.
                            appCall.StartInfo.Arguments = "\"" + x_strPath + "\"";
                            appCall.Start();
                        }
                        // Reached only if starting the process did not throw, so true means the
                        // launch was handed off, not that the file actually opened.
                        opened = true;
                    }
                    catch (System.IO.FileNotFoundException fnf)
                    {
                        // Each catch shows its own box and leaves opened false; the Win32Exception
                        // branch puts the error code in the box title.
                        MessageBox.Show("File " + fnf.FileName + " not found", "File not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (System.ComponentModel.Win32Exception w3e)
                    {
                        MessageBox.Show("File or application not found", w3e.ErrorCode.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch
                    {
                        MessageBox.Show("Can't open file" + "\n" + "Something wrong happened", "Unknown error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("File '" + x_strPath + "' not found", "404 file not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("Unknown path", "404 file not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // False after every message-box path above; true only after a launch returned without
            // an exception.
            return opened;
        }

        /// <summary>
        /// Hand a document, folder, web link or mailto: link to its associated app
        /// </summary>
        /// <param name="x_strTarget">Path, URL or mailto: link to open</param>
        public static void ShellOpen(string x_strTarget)
        {
            // Mono has no shell association: the desktop hand-off (xdg-open) gets the target as one argument
            // (a folder's trailing '\' would escape the closing quote).
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + x_strTarget.TrimEnd('\\') + "\"") { UseShellExecute = false });
            else
                Process.Start(x_strTarget);
        }

        /// <summary>
        /// Start a process with "cmd.exe"
        /// </summary>
        /// <param name="x_strExecutionLine">Execution line</param>
        /// <returns>Return the result of the process if x_waitForExit is specified, return 0 otherwise</returns>
        public static int Shell(string x_strExecutionLine, bool x_createNoWindow = true, bool x_waitForExit = false)
        {
            // Stays 0 when the caller does not wait, so 0 cannot tell "not waited" apart from a
            // real zero exit code.
            int l_nRet = 0;
            // The execution line is appended after "/c" without any quoting, so the caller must
            // quote paths that contain spaces.
            ProcessStartInfo psi = new ProcessStartInfo("cmd.exe", "/c " + x_strExecutionLine);
            psi.CreateNoWindow = x_createNoWindow;
            // UseShellExecute must be false for CreateNoWindow to have any effect on the console
            // window.
            psi.UseShellExecute = false;

            // Process.Start returns the process object used below for waiting and for the exit
            // code.
            Process l_cmdProcess = Process.Start(psi);

            // Without a wait the method returns at once while cmd.exe keeps running, and the
            // process object is left open.
            if (x_waitForExit)
            {
                // Blocks the calling thread, for example the UI thread, until cmd.exe and
                // everything the line ran have finished.
                l_cmdProcess.WaitForExit();
                l_nRet = l_cmdProcess.ExitCode;
                l_cmdProcess.Close();
            }

            // With x_waitForExit the exit code of cmd.exe, which is the exit code of the last
            // command the line ran; otherwise 0.
            return l_nRet;
        }

        /// <summary>
        /// Writes a one-line Tcl script that opens the project, then hands it to
        /// OpenCaptureWithTcl; a null project returns false before anything is written.
        /// </summary>
        public static bool OpenCaptureProject(string x_project, string x_captureAppPath, string x_tempPath)
        {
            if (x_project == null) return false;
            // The temp path is concatenated directly, so it must already end with a folder
            // separator; OpenCaptureSymbol writes the same script file, so close calls overwrite
            // each other.
            string l_tclToOpenFinalPath = x_tempPath + "dramedor_capture_tcl.tcl";
            if (File.Exists(l_tclToOpenFinalPath)) File.Delete(l_tclToOpenFinalPath);
            // Backslashes become forward slashes because Tcl reads a backslash as an escape
            // character.
            string l_project = x_project.Replace('\\', '/');
            // Creating the writer opens or creates the file; the old copy was deleted just above,
            // and Close below flushes it before launch.
            StreamWriter sw = new StreamWriter(l_tclToOpenFinalPath);
            sw.WriteLine("Open " + l_project);
            sw.Close();
            return OpenCaptureWithTcl(l_tclToOpenFinalPath, x_captureAppPath);
        }
        /// <summary>
        /// Same script as OpenCaptureProject plus two lines that select the named item and run the
        /// part-edit menu command; the symbol is placed in double quotes without escaping.
        /// </summary>
        public static bool OpenCaptureSymbol(string x_project, string x_symbol, string x_captureAppPath, string x_tempPath)
        {
            if (x_project == null) return false;
            string l_tclToOpenFinalPath = x_tempPath + "dramedor_capture_tcl.tcl";
            if (File.Exists(l_tclToOpenFinalPath)) File.Delete(l_tclToOpenFinalPath);
            string l_project = x_project.Replace('\\', '/');
            StreamWriter sw = new StreamWriter(l_tclToOpenFinalPath);
            sw.WriteLine("Open " + l_project);
            // A double quote inside x_symbol would end the Tcl string early, so symbol names are
            // expected to contain none.
            sw.WriteLine("SelectPMItem \"" + x_symbol + "\"");
            sw.WriteLine("Menu \"Edit::Part\"");
            sw.Close();
            return OpenCaptureWithTcl(l_tclToOpenFinalPath, x_captureAppPath);
        }
        /// <summary>
        /// Launches the script through OpenFileWithApp. If no process named Capture is running yet,
        /// a worker thread waits for one and then sends the script a second time. The return value
        /// reflects only the first launch.
        /// </summary>
        public static bool OpenCaptureWithTcl(string x_strFile, string x_captureAppPath)
        {
            // Upper bound, in whole seconds, that the worker thread polls for the process before
            // reporting a timeout.
            const int maxLaunchTime = 10; // in second
            bool opened = false;
            // The lookup is by process name only, so any process named Capture counts as already
            // running.
            Process[] l_p = Process.GetProcessesByName("Capture");
            if (l_p.Length == 0)
            {
                // First launch; the worker thread below is created only if this call returned
                // true.
                opened = OpenFileWithApp(x_strFile, x_captureAppPath);
                if (opened)
                {
                    // The thread is a foreground thread, since IsBackground is left false, so it
                    // can keep the application alive for up to about maxLaunchTime seconds.
                    Thread td = new Thread(delegate ()
                    {
                        int i = 0;
                        while (i < maxLaunchTime)
                        {
                            Thread.Sleep(1000);
                            i++;
                            // Polls once per second. The loop assigns this result to the captured
                            // outer array, which the outer method no longer reads.
                            l_p = Process.GetProcessesByName("Capture");
                            if (l_p.Length != 0)
                            {
                                // Waits one more second after the process appears and then sends
                                // the same script a second time; the result of that second call is
                                // ignored.
                                Thread.Sleep(1000);
                                OpenFileWithApp(x_strFile, x_captureAppPath);
                                // Setting i past the limit both ends the loop and marks success.
                                // For example, a process found on the third poll leaves i at 11,
                                // so no message is shown.
                                i = maxLaunchTime + 1;
                            }
                        }
                        // True only when all ten polls ran without finding the process, because
                        // success leaves i at 11. The message box is shown from the worker thread.
                        if (i == maxLaunchTime)
                            MessageBox.Show(string.Format("Error : Capture has not been started within {0}s", maxLaunchTime), "Capture Launch", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    });
                    td.Start();
                }
            }
            else opened = OpenFileWithApp(x_strFile, x_captureAppPath);
            // True if the first launch was handed off; a later failure on the worker thread is
            // reported only by its own message box.
            return opened;
        }
        /// <summary>
        /// Give the right to open and read but not edit a shared folder
        /// </summary>
        /// <param name="x_strPath">Path to the folder to protect</param>
        public static bool ProtectPath(string x_strPath, string x_tempPath, string x_usrName, bool x_bLock, string x_SSHappPath, string x_linuxProjectPath, bool x_ssh2 = false, int x_delayReadFile = 1000)
        {
            // Fixed mapped-drive folder where the remote `ls -l` output is expected to appear as
            // protect_<user>.log.
            const string l_logPath = "V:\\Encours\\Protect\\";
            bool l_bLogGood = false;
            // All four strings are required; any one missing returns false before anything is
            // written or run.
            if ((x_tempPath == null || x_tempPath == "") || (x_usrName == null || x_usrName == "") || (x_SSHappPath == null || x_SSHappPath == "") || (x_linuxProjectPath == null || x_linuxProjectPath == ""))
                return false;
            // The path must exist as seen from this machine; otherwise nothing runs and the result
            // is false.
            if (Directory.Exists(x_strPath) || File.Exists(x_strPath))
            {
                // The log name depends only on the user, so two runs for the same user share one
                // log file.
                string l_logFileFinalPath = $"{l_logPath}protect_{x_usrName}.log";
                // The old log is deleted so that a stale listing from an earlier run is not read
                // as this run's result.
                if (File.Exists(l_logFileFinalPath)) File.Delete(l_logFileFinalPath);

                // Rights to be set as an sudo root
                string l_batchFile = x_tempPath + "dramedor_protect_folder.bat";
                // Removes the previous batch file; ChangeRights writes the same file name.
                if (File.Exists(l_batchFile)) File.Delete(l_batchFile);
                // Converts the local path to the remote form: for example "P:\Proj\Board" becomes
                // "P:/Proj/Board", and Substring(3) then drops the "P:/" part.
                string l_stringPath = x_strPath.Replace('\\', '/');
                // The path must have at least three characters, a drive letter, colon and
                // separator; x_linuxProjectPath must end with '/' for the join below.
                l_stringPath = l_stringPath.Substring(3);
                // Quoted so that spaces, quotes and '%' in folder names survive both the batch
                // file and the remote shell.
                string l_remotePath = QuoteRemoteArg(x_linuxProjectPath + l_stringPath);
                // Remote path of the same log file that l_logFileFinalPath reads through the
                // mapped drive.
                string l_remoteLog = QuoteRemoteArg($"{x_linuxProjectPath}Encours/Protect/protect_{x_usrName}.log");
                // The batch switches to drive C: and the SSH client folder, so the client
                // executables are found by their bare names.
                StreamWriter sw = new StreamWriter(l_batchFile);
                sw.WriteLine("c:");
                sw.WriteLine($"cd \"{x_SSHappPath}\"");
                // Locking removes write permission for everyone (a-w); unlocking gives write back
                // to owner and group (ug+w). Both are recursive and run through sudo.
                if (x_bLock)
                {
                    // x_ssh2 picks one of the two SSH clients; each command line does the same job
                    // with that client's syntax.
                    if (x_ssh2)
                        sw.WriteLine($"ssh2.exe -l {x_usrName} sshhost.example -t \"sudo chmod -R a-w {l_remotePath}\"");
                    else
                        sw.WriteLine($"sexec.exe -keypairFile=z:\\" + x_usrName + $".bkp {x_usrName}@sshgate.example -cmd=\"sudo chmod -R a-w {l_remotePath}\"");
                }
                else
                {
                    if (x_ssh2)
                        sw.WriteLine($"ssh2.exe -l {x_usrName} sshhost.example -t \"sudo chmod -R ug+w {l_remotePath}\"");
                    else
                        sw.WriteLine($"sexec.exe -keypairFile=z:\\" + x_usrName + $".bkp {x_usrName}@sshgate.example -cmd=\"sudo chmod -R ug+w {l_remotePath}\"");
                }

                // Force read restriction refresh
                if (x_ssh2)
                {
                    // A short remote sleep runs before the listing, then `ls -l` of the target is
                    // redirected into the shared log.
                    sw.WriteLine($"ssh2.exe -l {x_usrName} sshhost.example -t \"sleep 0.02\"");
                    sw.WriteLine($"ssh2.exe -l {x_usrName} sshhost.example -t \"ls -l {l_remotePath} > {l_remoteLog}\"");
                }
                else
                {
                    // Same two steps for the other client, using the key pair file named after the
                    // user.
                    sw.WriteLine($"sexec.exe -keypairFile=z:\\" + x_usrName + $".bkp {x_usrName}@sshgate.example -cmd=\"sleep 0.02\"");
                    sw.WriteLine($"sexec.exe -keypairFile=z:\\" + x_usrName + $".bkp {x_usrName}@sshgate.example -cmd=\"ls -l {l_remotePath} > {l_remoteLog}\"");
                }
                sw.Close();

                // File read check 
                FileSystemWatcher watcher;
                // Watches the log folder itself, so Changed events from any entry in that folder
                // are seen, not only from this user's log.
                watcher = new FileSystemWatcher(System.IO.Path.GetDirectoryName(l_logFileFinalPath));
                // Every notify filter is on, so a write, size change or attribute change of any
                // entry counts as a change.
                watcher.NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName |
                                       NotifyFilters.Attributes | NotifyFilters.Size | NotifyFilters.CreationTime | NotifyFilters.Security;
                // Set from the watcher's event thread and read by the polling loop below.
                bool l_refreshed = false;
                Action<Object, FileSystemEventArgs> onChanged = (x_o, x_fsea) =>
                {
                    l_refreshed = true;
                };
                // The watcher is subscribed before Shell runs, so a log written during the batch
                // run is not missed.
                watcher.Changed += new FileSystemEventHandler(onChanged);
                watcher.EnableRaisingEvents = true;
                // Runs the batch with a visible window and blocks until cmd.exe exits.
                Shell(l_batchFile, false, true);
                // Waits up to five times x_delayReadFile (5 s with the default 1000 ms) for a
                // change to be seen.
                int l_count = 0;
                do
                {
                    // The do-while always sleeps at least once, even if the change was seen while
                    // the batch was running.
                    Thread.Sleep(x_delayReadFile);
                    l_count++;
                } while ((!l_refreshed) && l_count < 5);
                // A change must be seen within the first four waits: after the fifth the count
                // reaches 5 and the method returns false whatever the flag says.
                if (l_count >= 5) return false;
                // Throws if the log is still missing or locked when the watcher fired for another
                // entry; nothing here catches that.
                string[] lines = File.ReadAllLines(l_logFileFinalPath);
                // Expected mode string: read and execute only for everyone when locked, owner and
                // group writable when unlocked.
                string value = (x_bLock) ? "dr-xr-xr-x" : "drwxrwxr-x";
                l_bLogGood = lines.Length > 1 && lines[1].StartsWith(value);
            }
            // False when the path does not exist locally, the wait timed out, or the listing did
            // not show the expected mode.
            return l_bLogGood;
        }
        /// <summary>
        /// Give the right to open and read but not edit a shared folder
        /// </summary>
        /// <param name="x_strPath">Path to the folder to protect</param>
        public static bool ChangeRights(string x_strPath, string x_tempPath, string x_usrName, string x_SSHappPath, string x_linuxProjectPath, bool x_ssh2 = false, bool x_admin = false, int x_delayReadFile = 1000)
        {
            // Same log folder and log name as ProtectPath, so both methods read the same file for
            // a given user.
            const string l_logPath = "V:\\Encours\\Protect\\";
            bool l_bLogGood = false;
            // The same four strings as in ProtectPath are required; any one missing returns false
            // at once.
            if ((x_tempPath == null || x_tempPath == "") || (x_usrName == null || x_usrName == "") || (x_SSHappPath == null || x_SSHappPath == "") || (x_linuxProjectPath == null || x_linuxProjectPath == ""))
                return false;
            // Nothing runs unless the path exists as seen from this machine.
            if (Directory.Exists(x_strPath) || File.Exists(x_strPath))
            {
                // The log from any earlier run is removed just below so a stale file is not read
                // as this run's result.
                string l_logFileFinalPath = $"{l_logPath}protect_{x_usrName}.log";
                string l_batchFile;
                if (File.Exists(l_logFileFinalPath)) File.Delete(l_logFileFinalPath);

                // Rights to be set as an sudo root
                l_batchFile = x_tempPath + "dramedor_protect_folder.bat";
                // Same batch file name as ProtectPath; it is deleted and rewritten for each step.
                if (File.Exists(l_batchFile)) File.Delete(l_batchFile);
                // Converts the local path to the remote form, as in ProtectPath.
                string l_stringPath = x_strPath.Replace('\\', '/');
                // Case-sensitive rewrite of one spelling so the "Encours" test below and the
                // remote path use the same case.
                l_stringPath = l_stringPath.Replace("EnCours", "Encours");
                // Drops the drive prefix, for example "P:/", so the path must have at least three
                // characters.
                l_stringPath = l_stringPath.Substring(3);
                // The quoted remote path is used in every command of both batch runs.
                string l_remotePath = QuoteRemoteArg(x_linuxProjectPath + l_stringPath);
                string l_remoteLog = QuoteRemoteArg($"{x_linuxProjectPath}Encours/Protect/protect_{x_usrName}.log");

                // To check if the folder is locked to know if we need to unlock it
                bool l_BisLocked;
                // Paths containing "Encours" are taken as locked without asking the server, so
                // they skip the first batch run entirely.
                if (l_stringPath.Contains("Encours")) l_BisLocked = true;
                else
                {
                    // First run: only lists the target remotely so its current mode can be read
                    // back through the log.
                    StreamWriter sw = new StreamWriter(l_batchFile);
                    sw.WriteLine("c:");
                    sw.WriteLine($"cd \"{x_SSHappPath}\"");

                    // Force read restriction refresh
                    if (x_ssh2)
                    {
                        // `ls -l` output is redirected into the remote log, which the mapped drive
                        // shows as l_logFileFinalPath.
                        sw.WriteLine($"ssh2.exe -l {x_usrName} sshhost.example -t \"ls -l {l_remotePath} > {l_remoteLog}\"");
                    }
                    else
                    {
                        sw.WriteLine($"sexec.exe -keypairFile=z:\\" + x_usrName + $".bkp {x_usrName}@sshgate.example -cmd=\"ls -l {l_remotePath} > {l_remoteLog}\"");
                    }
                    sw.Close();
                    // Runs the listing with a visible window and waits for cmd.exe to finish.
                    Shell(l_batchFile, false, true);

                    // File read check 
                    int l_count = 0;
                    // Here the poll waits for the log file to exist, not for a watcher event; up
                    // to five waits of x_delayReadFile.
                    do
                    {
                        Thread.Sleep(x_delayReadFile);
                        Thread.Yield();
                        l_count++;
                    } while ((!File.Exists(l_logFileFinalPath)) && l_count < 5);
                    // As in ProtectPath, reaching five waits means a timeout even if the file
                    // appeared during the fifth one.
                    if (l_count >= 5) return false;
                    // The log may still be being written; a short read leaves fewer than two
                    // lines, which counts as not locked.
                    string[] lines = File.ReadAllLines(l_logFileFinalPath);
                    // Index 5 of a mode string such as "drwxrwxr-x" is the group write flag, so
                    // locked means the group cannot write to the first entry listed.
                    l_BisLocked = lines.Length > 1 && lines[1][5] != 'w';
                    // Deleted so the second batch below starts from a new file with the same name.
                    if (File.Exists(l_batchFile)) File.Delete(l_batchFile);
                }

                // Force read restriction refresh
                StreamWriter sw1 = new StreamWriter(l_batchFile);
                // Second run: clears ACLs, restores write if locked, then lists again into the
                // same log.
                sw1.WriteLine("c:");
                sw1.WriteLine($"cd \"{x_SSHappPath}\"");
                // setfacl -b removes all extended ACL entries, -n skips mask recalculation, -R
                // recurses into the tree.
                string cmd = $"/usr/bin/setfacl -bnR {l_remotePath}";
                // x_admin only adds sudo to the ACL command; the chmod below always runs through
                // sudo.
                if (x_admin) cmd = "sudo " + cmd;
                if (x_ssh2)
                    sw1.WriteLine($"ssh2.exe -l {x_usrName} sshhost.example -t \"{cmd}\"");
                else
                    sw1.WriteLine($"sexec.exe -keypairFile=z:\\" + x_usrName + $".bkp {x_usrName}@sshgate.example -cmd=\"{cmd}\"");

                // Write access is given back to owner and group only when the first check, or the
                // "Encours" rule, found the target locked.
                if (l_BisLocked)
                {
                    if (x_ssh2)
                        sw1.WriteLine($"ssh2.exe -l {x_usrName} sshhost.example -t \"sudo chmod -R ug+w {l_remotePath}\"");
                    else
                        sw1.WriteLine($"sexec.exe -keypairFile=z:\\" + x_usrName + $".bkp {x_usrName}@sshgate.example -cmd=\"sudo chmod -R ug+w {l_remotePath}\"");
                }

                // Short sleep, then a fresh listing into the shared log, which the check below
                // reads.
                if (x_ssh2)
                {
                    sw1.WriteLine($"ssh2.exe -l {x_usrName} sshhost.example -t \"sleep 0.02\"");
                    sw1.WriteLine($"ssh2.exe -l {x_usrName} sshhost.example -t \"ls -l {l_remotePath} > {l_remoteLog}\"");
                }
                else
                {
                    sw1.WriteLine($"sexec.exe -keypairFile=z:\\" + x_usrName + $".bkp {x_usrName}@sshgate.example -cmd=\"sleep 0.02\"");
                    sw1.WriteLine($"sexec.exe -keypairFile=z:\\" + x_usrName + $".bkp {x_usrName}@sshgate.example -cmd=\"ls -l {l_remotePath} > {l_remoteLog}\"");
                }
                sw1.Close();
                // Runs the second batch with a visible window and waits for it.
                Shell(l_batchFile, false, true);
                // Same polling limit as before: five waits of x_delayReadFile, and reaching five
                // returns false.
                int l_count1 = 0;
                do
                {
                    Thread.Sleep(x_delayReadFile);
                    Thread.Yield();
                    l_count1++;
                } while ((!File.Exists(l_logFileFinalPath)) && l_count1 < 5);
                // Returns false on timeout without deleting the batch file or the log.
                if (l_count1 >= 5) return false;
                // Reads the listing written by the second batch run.
                string[] lines1 = File.ReadAllLines(l_logFileFinalPath);
                // Index 10 is the character right after the ten-character mode string; GNU ls
                // marks a file that still has ACL entries with '+' there, so only '.' passes.
                l_bLogGood = lines1.Length > 1 && lines1[1][10] == '.';
            }
            return l_bLogGood;
        }

        /// <summary>
        /// Quote a single argument for the remote shell, as written inside a batch file line
        /// </summary>
        private static string QuoteRemoteArg(string x_arg)
        {
            // Wraps the value in single quotes for the remote shell: each ' becomes '\'' (close,
            // escaped quote, reopen), and each % is doubled because batch files expand %. For
            // example a'b%c becomes 'a'\''b%%c'.
            return "'" + x_arg.Replace("'", "'\\''").Replace("%", "%%") + "'";
        }

        /// <summary>
        /// Remove file in the allegro and a60 directory of the specified path
        /// </summary>
        /// <param name="x_strPath">Path to the folder</param>
        public static bool CleanUpDirectory(string x_strPath)
        {
            // Accumulates failures from every step with |=, so one failure anywhere makes the
            // result false.
            bool l_RemoveError = false;

            string l_strFolderPath = x_strPath;
            string l_strPathAllegro = x_strPath;
            if (Directory.Exists(l_strFolderPath))
            {
                // Clean up allegro folder
                l_strPathAllegro = l_strFolderPath + "\\allegro";
                // A missing "allegro" subfolder counts as a failure, because RemoveFile returns
                // true when the folder does not exist.
                l_RemoveError |= RemoveFile(l_strPathAllegro, CleanConditionAllegro());

                // Clean up a60 folder
                l_strPathAllegro = l_strFolderPath + "\\a60";
                // Same rule for the "a60" subfolder: it must exist for the result to be true.
                l_RemoveError |= RemoveFile(l_strPathAllegro, CleanConditionA60());

                // Clean up "C60" folder
                string[] l_C60folder = Directory.GetDirectories(l_strFolderPath, "C60*");
                // Every direct subfolder whose name starts with C60 is cleaned with the a60
                // patterns; a folder with none of them adds no error.
                for (int i = 0; i < l_C60folder.Length; i++)
                {
                    l_RemoveError |= RemoveFile(l_C60folder[i], CleanConditionA60());
                }

                // Logged whenever the root folder exists, even if some deletions failed.
                ManageLog.SetLog("Clean up directory", "Path:" + l_strFolderPath);

            }
            else
            {
                // A missing root folder is a failure, and nothing is logged.
                l_RemoveError = true;
            }

            // Inverts the error flag: true means every subfolder existed and every matched file
            // was deleted.
            return !l_RemoveError;
        }
        /// <summary>
        /// Remove all fileso matching condition in the folder
        /// </summary>
        /// <param name="x_strFolderPath">Path to the folder</param>
        /// <param name="x_strCondition">Conditions of the file to delete</param>
        /// <returns><see langword="true"/> if the file encountered a problem, <see langword="false"/> otherwise</returns>
        public static bool RemoveFile(string x_strFolderPath, string[] x_strCondition)
        {
            // True means a problem, the opposite polarity from the single-file RemoveFile
            // overload.
            bool l_bError = false;
            // A missing folder is reported as an error, not as "nothing to delete".
            if (Directory.Exists(x_strFolderPath))
            {
                // Each pattern is passed to Directory.GetFiles as it stands and only searches the
                // folder itself, not its subfolders.
                for (int i = 0; i < x_strCondition.Length; i++)
                {
                    // The listing is taken after the previous patterns' deletions, so a file
                    // matched by two patterns is deleted once and not listed again.
                    string[] l_strListFileAllegro = Directory.GetFiles(x_strFolderPath, x_strCondition[i]);
                    for (int j = 0; j < l_strListFileAllegro.Length; j++)
                    {
                        try
                        {
                            // A failed delete, for example of a file in use, is recorded and the
                            // loop goes on with the remaining files.
                            File.Delete(l_strListFileAllegro[j]);
                        }
                        catch
                        {
                            // The exception itself is dropped; only the flag records that
                            // something failed.
                            l_bError = true;
                        }
                    }
                }
            }
            else
            {
                // The folder did not exist, which callers such as CleanUpDirectory count as a
                // failure.
                l_bError = true;
            }
            return l_bError;
        }
        /// <summary>
        /// Remove the file specified
        /// </summary>
        /// <param name="x_strFilePath">Path to the file</param>
        /// <returns><see langword="false"/> if there is any problem in the deletion (ie: in use). <see langword="true"/> otherwise</returns>
        public static bool RemoveFile(string x_strFilePath)
        {
            // True only when the file existed and the delete returned without an exception.
            bool OK = false;
            // A missing file returns false, the same as a failed delete.
            if (File.Exists(x_strFilePath))
            {
                try
                {
                    // Any exception, such as access denied or file in use, is swallowed by the
                    // empty catch and leaves OK false.
                    File.Delete(x_strFilePath);
                    OK = true;
                }
                catch { }
            }
            return OK;
        }
        /// <summary>
        /// List all the condition a file must meet to be considered as temporary allegro file
        /// </summary>
        /// <returns>Condition in a string</returns>
        public static string[] CleanConditionAllegro()
        {
            // Returns a new array on each call, so a caller can change its copy without affecting
            // others; the patterns go to Directory.GetFiles as they stand.
            return new string[] { "*.???,*", "*.art", "*.drl", "*.rou" };
        }
        /// <summary>
        /// List all the condition a file must meet to be considered as temporary a60 file
        /// </summary>
        /// <returns>Condition in a string</returns>
        public static string[] CleanConditionA60()
        {
            // New array on each call; used for the a60 subfolder and for every C60 subfolder.
            return new string[] { "*.dbk", "*.xlk" };
        }
        /// <summary>
        /// Move all files of the directory to another
        /// </summary>
        /// <param name="x_strPath">Path of the directory containing file to move</param>
        /// <param name="path_dest"> Path of the directory to move files</param>
        /// <param name="x_erroMsg"> Message of the error</param>
        /// <returns> <see langword="true"/> if the directory has been moved, <see langword="false"/> otherwise.</returns>
        public static bool MoveDirectory(string x_strPath, string x_strPathDest,ref string x_erroMsg)
        {
            // The three flags choose between a same-root move, a copy-and-delete, and giving up
            // after the user answers No or Cancel.
            bool l_bError = false;
            bool l_bChangeRoot = true;
            bool l_bCopyFile = true;
            bool l_bCreatedtmp = false;
            // The message stays empty unless an exception is caught; refusals and precondition
            // failures return false with an empty message.
            x_erroMsg = "";
            // An empty destination folder is removed first because Directory.Move needs the
            // destination not to exist; l_bCreatedtmp lets it be recreated on failure.
            if (Directory.Exists(x_strPathDest))
            {
                // Only a destination with no files and no subfolders is removed; a non-empty one
                // makes the check below fail.
                if (Directory.GetFiles(x_strPathDest).Length == 0 && Directory.GetDirectories(x_strPathDest).Length == 0)
                {
                    Directory.Delete(x_strPathDest);
                    l_bCreatedtmp = true;
                }
            }
            // Continues only when the source exists and the destination is absent, either from the
            // start or after the removal above.
            if (Directory.Exists(x_strPath) && !Directory.Exists(x_strPathDest))
            {
                // Paths on different roots, for example C:\ and D:\, cannot use Directory.Move, so
                // the user is asked about copying instead.
                if (Directory.GetDirectoryRoot(x_strPath) != Directory.GetDirectoryRoot(x_strPathDest))
                {
                    // Yes copies and deletes; No and Cancel both end in l_bError with no message.
                    DialogResult l_drAnswer = MessageBox.Show("Roots are different, moving file might throw an error, do you want to copy and delete files instead of moving ?", "Move directory", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    l_bChangeRoot = false;
                    // l_bChangeRoot is now false, so only the copy branch or the refusal branch
                    // can run.
                    l_bCopyFile = (l_drAnswer == DialogResult.Yes);
                }
                try
                {
                    // Same root: one Directory.Move moves the whole tree, and the move is logged.
                    if (l_bChangeRoot)
                    {
                        // Throws if the source is in use or the destination appeared in the
                        // meantime; the catch below records the message.
                        Directory.Move(x_strPath, x_strPathDest);
                        ManageLog.SetLog("Moving files", "Initial path : " + x_strPath, "Destination path : " + x_strPathDest);
                    }
                    else if (l_bCopyFile)
                    {
                        // The destination is normally absent at this point, so it is created
                        // before the subfolders.
                        if (!Directory.Exists(x_strPathDest))
                        {
                            Directory.CreateDirectory(x_strPathDest);
                        }
                        //Now Create all of the directories
                        foreach (string dirPath in Directory.GetDirectories(x_strPath, "*", SearchOption.AllDirectories))
                        {
                            // Rebuilds the folder tree by swapping the source prefix for the
                            // destination in each path, so empty folders are kept too.
                            Directory.CreateDirectory(dirPath.Replace(x_strPath, x_strPathDest));
                        }

                        //Copy all the files & Replaces any files with the same name
                        foreach (string newPath in Directory.GetFiles(x_strPath, "*.*", SearchOption.AllDirectories))
                        {
                            // Overwrites a file with the same name, then deletes the source file
                            // right away, so each file exists in only one place once its step is
                            // done.
                            File.Copy(newPath, newPath.Replace(x_strPath, x_strPathDest), true);
                            // If a later copy throws, files already handled stay in the
                            // destination and are gone from the source; the catch does not undo
                            // them.
                            File.Delete(newPath);
                        }

                        ManageLog.SetLog("Copying files", "Initial path : " + x_strPath, "Destination path : " + x_strPathDest);
                        // Only the now empty source tree is left, so the recursive delete removes
                        // its folders.
                        Directory.Delete(x_strPath, true);
                        ManageLog.SetLog("Deleting files", "Path : " + x_strPath);
                    }
                    else
                    {
                        // The user declined the copy, so this is an error with an empty message.
                        l_bError = true;
                    }
                }
                catch(Exception ex)
                {
                    l_bError = true;
                    x_erroMsg = ex.Message;
                }
            }
            else
            {
                // Source missing, or destination present and not empty.
                l_bError = true;
            }

            // On any failure, an empty destination that was removed at the start is recreated if
            // it is still absent, so the caller sees the folder as before.
            if (l_bError)
            {
                if (l_bCreatedtmp && !Directory.Exists(x_strPathDest))
                {
                    Directory.CreateDirectory(x_strPathDest);
                }
            }
            // True only when the move or the copy ran to the end without an exception.
            return !l_bError;
        }
        #endregion
        #region Utilities for guess/sort

        /// <summary>
        /// String result are undefined
        /// </summary>
        /// <param name="x_strCurrentValue"> String to guess next value</param>
        /// <returns></returns>
        public static string GuessNextValue(string x_strCurrentValue)
        {
            // guess process
            string l_strGuess = x_strCurrentValue;
            // Ends as the position just after the rightmost non-digit, or 0 when the text is all
            // digits or empty.
            int l_nNumberIndex = 0;
            // Scans from the end; only the first non-digit met, the rightmost one, sets the index,
            // because later hits see a non-zero value.
            for (int i = l_strGuess.Length - 1; i >= 0; i--)
            {
                // Only ASCII '0' to '9' count as digits here.
                if ((l_strGuess[i] > '9' || l_strGuess[i] < '0') && l_nNumberIndex == 0)
                {
                    // Storing i + 1 keeps the value above zero, so 0 still means "no non-digit
                    // found".
                    l_nNumberIndex = i + 1;
                }
            }
            // Only digits case
            if (l_nNumberIndex == 0)
            {
                // All-digit text gets a leading '1' so leading zeros survive the int round trip.
                // For example "0099" becomes "10099", then 10100, then "0100".
                l_strGuess = '1' + l_strGuess;
                // The post-increment is evaluated after the length argument, so the whole string
                // is parsed. More than nine digits overflow int.Parse, which throws.
                int l_nCurrentInt = int.Parse(l_strGuess.Substring(l_nNumberIndex, l_strGuess.Length - l_nNumberIndex++));
                // Dropping the leading character keeps the original width; a full carry wraps
                // round, for example "999" gives "2000" and then "000".
                l_strGuess = (++l_nCurrentInt).ToString().Substring(1, l_strGuess.Length - 1);
            }
            // Prefix followed by digits case
            else if (l_nNumberIndex != l_strGuess.Length)
            {
                // The same leading-'1' trick for the digit suffix: "AB09" parses "109".
                int l_nCurrentInt = int.Parse('1' + l_strGuess.Substring(l_nNumberIndex, (l_strGuess.Length - 1) - l_nNumberIndex + 1));
                // Counts the digits including the added '1': "109" gives 3.
                int l_nNbDigit = (('1' + l_strGuess.Substring(l_nNumberIndex, (l_strGuess.Length - 1) - l_nNumberIndex + 1)).Length);
                // The threshold is the largest value with that many digits after the '1', for
                // example 199 for three; reaching it means the suffix is all nines.
                if (l_nCurrentInt >= 2 * Math.Pow(10, l_nNbDigit - 1) - 1)
                {
                    // An all-nines suffix grows by one digit: for "AB99" this gives 100 + 1000 =
                    // 1100, which becomes "100", so the result is "AB100".
                    l_nCurrentInt = Convert.ToInt32(1 * Math.Pow(10, l_nNbDigit - 1)) + Convert.ToInt32(1 * Math.Pow(10, l_nNbDigit));
                }
                else
                {
                    // Normal case: "109" becomes 110, giving "AB10".
                    l_nCurrentInt++;
                }
                // Puts the prefix back in front of the new digits without the helper '1'; text
                // that ends in a non-digit, such as "A1B", skips both branches and comes back
                // unchanged.
                l_strGuess = l_strGuess.Substring(0, l_nNumberIndex) + l_nCurrentInt.ToString().Substring(1);
            }
            // Always returns a value; when no case applied this is the input itself.
            return l_strGuess;
        }
        /// <summary>
        /// To get alphabetic part of a string
        /// </summary>
        /// <param name="x_strString">String to get alphabetic part</param>
        /// <returns></returns>
        public static string[,] GetLetterNumberPart(string x_strString)
        {
            // Non-digit characters, kept in their original order.
            string l_strPart = "";
            string l_strNumber = "";
            // Both parts keep the original order; digits are joined even when letters sit between
            // them, so "A1B2" gives "AB" and "12".
            for (int i = 0; i < x_strString.Length; i++)
            {
                if ((x_strString[i] > '9' || x_strString[i] < '0'))
                {
                    l_strPart += x_strString[i];
                }
                else
                {
                    l_strNumber += x_strString[i];
                }
            }
            // A 2x1 array: [0,0] holds the non-digit part and [1,0] the digit part, either of
            // which may be empty.
            return new string[,] { { l_strPart }, { l_strNumber } };
        }
        /// <summary>
        /// Suggests the next board name by taking the highest existing one, keeping the text before
        /// the first '_', raising its number with GuessNextValue and adding the fixed suffix.
        /// </summary>
        static public string GuessNextPCB(ManageDataBase x_ConnectedDataBase)
        {
            // Collect data
            DataTable _DataTable;
            // Takes the highest existing PCB name matching "JALVEVIK*", sorted as text in
            // descending order; without any, the first board is number 001.
            string Request = MySQLRequestCreator.SelectInTable("PCBAssembly", new string[] { "PCB" }, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", "JALVEVIK*")).TrimEnd(';')
                  + " ORDER BY `PCBAssembly`.`PCB` DESC;";
            // Read-only query; the first row is the highest name under the descending text sort.
            _DataTable = x_ConnectedDataBase.SendRequest(Request, ManageDataBase.Access.Read);
            // With no matching rows the default name from the existing comment is used, so the
            // first suggestion ends in 001.
            string l_strCurrentPCB = _DataTable.Rows.Count > 0 ? _DataTable.Rows[0][0].ToString() : "JALVEVIK000";
            // Only the part before the first '_' is raised; for example "XX012_03_02B" keeps
            // "XX012".
            string[] l_strTmpString = l_strCurrentPCB.Split('_');
            // Any revision parts of the old name are replaced by the fixed "_01_01A" suffix, so
            // "XX012_03_02B" becomes "XX013_01_01A".
            string newPCB = GuessNextValue(l_strTmpString[0]) + "_01_01A";
            return newPCB;
        }
        /// <summary>
        /// Groups the strings by their non-digit part, orders the groups as text, then orders each
        /// group by the number built from its digits. For example B2, A10, A9, B gives A9, A10, B,
        /// B2.
        /// </summary>
        static public string[] SortData(string[] x_strData)
        {
            // Filled with each entry's non-digit part before duplicates are removed.
            string[] l_strUniqueValue = new string[x_strData.Length];
            List<int> l_nNumberPart = new List<int>();
            List<string> l_strTmpString = new List<string>();
            List<string> l_strFinalString = new List<string>();
            string[] l_strTmpStringArray;
            int[] l_nNumberPartArray;
            string l_strNumber = "";

            // Extract the unique value
            for (int i = 0; i < x_strData.Length; i++)
            {
                // GetLetterNumberPart joins all non-digits, so "A1B2" falls into the group "AB".
                l_strUniqueValue[i] = Utils.GetLetterNumberPart(x_strData[i])[0, 0];
            }
            // The HashSet removes repeated group names; its order does not matter because the
            // array is sorted next.
            l_strUniqueValue = new HashSet<string>(l_strUniqueValue).ToArray();
            // Groups are output in Array.Sort string order, which uses culture-aware comparison.
            Array.Sort(l_strUniqueValue);

            // Each group scans the whole input again, so every input string ends up in exactly one
            // group and duplicates are all kept.
            for (int i = 0; i < l_strUniqueValue.Length; i++)
            {
                l_nNumberPart.Clear();
                l_strTmpString.Clear();
                for (int j = 0; j < x_strData.Length; j++)
                {
                    // Recomputes the split for each comparison instead of reusing the earlier one;
                    // the result is the same.
                    if (Utils.GetLetterNumberPart(x_strData[j])[0, 0] == l_strUniqueValue[i])
                    {
                        l_strNumber = Utils.GetLetterNumberPart(x_strData[j])[1, 0];
                        // A string with no digits sorts as 0, so "B" comes before "B2".
                        if (l_strNumber != "")
                        {
                            // All digits joined into one number: "A1B2" sorts as 12. More than ten
                            // digits overflow Convert.ToInt32 and throw.
                            l_nNumberPart.Add(Convert.ToInt32(l_strNumber));
                        }
                        else
                        {
                            l_nNumberPart.Add(0);
                        }
                        l_strTmpString.Add(x_strData[j]);
                    }
                }
                // order list
                l_strTmpStringArray = l_strTmpString.ToArray();
                l_nNumberPartArray = l_nNumberPart.ToArray();
                // Sorts the strings by their numbers as keys; Array.Sort is not stable, so strings
                // with equal numbers can come out in any order.
                Array.Sort(l_nNumberPartArray, l_strTmpStringArray);
                l_strFinalString.AddRange(l_strTmpStringArray);
            }
            // Same number of entries as the input, grouped and ordered as described above.
            return l_strFinalString.ToArray();
        }
        #endregion
        #region QoL functions
        /// <summary>
        /// Resets the shared stopwatch to zero and starts it; a second TimerStart before TimerEnd
        /// discards the first measurement.
        /// </summary>
        public static void TimerStart()
        {
            m_SW.Restart();
        }
        /// <summary>
        /// Stops the shared stopwatch and returns the elapsed milliseconds, optionally showing them
        /// in a message box.
        /// </summary>
        public static long TimerEnd(bool l_bMessageBox)
        {
            // Stopping before reading keeps the value fixed; without a TimerStart the value from
            // the last measurement, or 0, is returned.
            m_SW.Stop();
            long l_nElapsedTime = m_SW.ElapsedMilliseconds;

            if (l_bMessageBox)
            {
                MessageBox.Show(l_nElapsedTime.ToString());
            }
            return l_nElapsedTime;
        }
        /// <summary>
        /// True when every character is an ASCII digit; the empty string gives true, and signs or
        /// decimal points give false.
        /// </summary>
        public static bool CheckForNumber(string x_strString)
        {
            bool l_bOnlyNumbers = true;
            // Scans the whole string even after a mismatch; the result is the same.
            for (int i = 0; i < x_strString.Length; i++)
            {
                if (((x_strString[i] > '9') || (x_strString[i] < '0')))
                {
                    l_bOnlyNumbers = false;
                }
            }
            return l_bOnlyNumbers;
        }
        /// <summary>
        /// True only for ASCII A to Z and a to z; accented letters, digits and spaces give false,
        /// and the empty string gives true.
        /// </summary>
        public static bool CheckForLetter(string x_strString)
        {
            bool l_bOnlyLetters = true;
            for (int i = 0; i < x_strString.Length; i++)
            {
                // A character fails when it is outside both the lower-case and the upper-case
                // range.
                if (((x_strString[i] > 'z' || x_strString[i] < 'a') && (x_strString[i] > 'Z' || x_strString[i] < 'A')))
                {
                    l_bOnlyLetters = false;
                }
            }
            return l_bOnlyLetters;
        }
        /// <summary>
        /// Copy to the x_strString to the clipboard and replace it by empty string if null
        /// </summary>
        /// <param name="x_strString">String to copy to the clipboard</param>
        public static void SafeClipboard(string x_strString)
        {
            // Clipboard.SetText refuses null or empty text, so those cases clear the clipboard
            // instead. Both calls need an STA thread, as all clipboard access does.
            if (x_strString == "" || x_strString == null)
            {
                Clipboard.Clear();
            }
            else
            {
                Clipboard.SetText(x_strString);
            }
        }
        /// <summary>
        /// True only when every character is ASCII A to Z; the empty string gives true.
        /// </summary>
        public static bool CheckForCapitalLetter(string x_strString)
        {
            bool l_bAllCap = true;
            for (int i = 0; i < x_strString.Length; i++)
            {
                if (((x_strString[i] > 'Z' || x_strString[i] < 'A')))
                {
                    l_bAllCap = false;
                }
            }
            return l_bAllCap;
        }
        /// <summary>
        /// True only when every character is ASCII a to z; the empty string gives true.
        /// </summary>
        public static bool CheckForSmallLetter(string x_strString)
        {
            bool l_blAllSmall = true;
            for (int i = 0; i < x_strString.Length; i++)
            {
                if (((x_strString[i] > 'z' || x_strString[i] < 'a')))
                {
                    l_blAllSmall = false;
                }
            }
            return l_blAllSmall;
        }
        /// <summary>
        /// Sends six independent update requests, one for each table and date column pair, with
        /// ForceWrite access and in a fixed order; what each one changes is set by UpdateTable's
        /// arguments.
        /// </summary>
        public static void UpdateDateType(ManageDataBase x_ConnectedDataBase)
        {
            // Each call passes the table, the column, the zero datetime text and NULL to
            // UpdateTable; a failure in one does not stop the others here.
            x_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly", "Date Import", "0000-00-00 00:00:00", "NULL"), ManageDataBase.Access.ForceWrite);
            x_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly", "Date Creation", "0000-00-00 00:00:00", "NULL"), ManageDataBase.Access.ForceWrite);
            x_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("BL", "Emission Date", "0000-00-00 00:00:00", "NULL"), ManageDataBase.Access.ForceWrite);
            x_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("LogStock", "DateLog", "0000-00-00 00:00:00", "NULL"), ManageDataBase.Access.ForceWrite);
            x_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("Log", "DateLog", "0000-00-00 00:00:00", "NULL"), ManageDataBase.Access.ForceWrite);
            x_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable("MFGorder", "Date", "0000-00-00 00:00:00", "NULL"), ManageDataBase.Access.ForceWrite);
        }
        /// <summary>
        /// Check if the field exist in the table. A message box is shown if its not the case.
        /// </summary>
        /// <param name="x_strTable">Table to check</param>
        /// <returns><see langword="true"/> if the table exist <see langword="false"/> otherwise</returns>
        public static bool CheckTable(string x_strTable)
        {
            // The lookup uses Global.DataTableField, which has to be filled before this call; the
            // message tells the user to check letter case.
            bool bExist = Global.DataTableField.ContainsKey(x_strTable);
            if (!bExist)
            {
                MessageBox.Show("Table '" + x_strTable + "' doesn't exist in the database" + "\n" + "Check for capital letter", "Table missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return bExist;
        }
        /// <summary>
        /// Check if the field exist in the table. A message box is shown if its not the case.
        /// </summary>
        /// <param name="x_strTable">Table to check</param>
        /// <param name="x_strField">Field to check</param>
        /// <returns><see langword="true"/> if the table exist and contain the field <see langword="false"/> otherwise</returns>
        public static bool CheckField(string x_strTable, string x_strField)
        {
            // Shows at most one message: for a missing table, or else for a missing field.
            bool bTableExist = Global.DataTableField.ContainsKey(x_strTable);
            if (!bTableExist)
            {
                MessageBox.Show("Table '" + x_strTable + "' doesn't exist in the database" + "\n" + "Check for capital letter", "Table missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // The field is looked up only once the table is known to exist, so the indexer
                // cannot miss.
                bTableExist = Global.DataTableField[x_strTable].Contains(x_strField);
                if (!bTableExist)
                {
                    MessageBox.Show("Field '" + x_strField + "' not found in the table '" + x_strTable + "'" + "\n" + "Check for capital letter", "Field missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            return bTableExist;
        }
        /// <summary>
        /// Raises the nesting count and shows the wait cursor for the current form and for the
        /// whole application.
        /// </summary>
        public static void WaitCursor()
        {
            m_nbWaitCursors++;
            Cursor.Current = Cursors.WaitCursor;
            Application.UseWaitCursor = true;
        }
        /// <summary>
        /// Lowers the count; for example Wait, Wait, Default leaves the wait cursor on, and one
        /// more Default turns it off.
        /// </summary>
        public static void DefaultCursor()
        {
            m_nbWaitCursors--;
            // Extra calls beyond the matching WaitCursor ones are clamped at zero, so the counter
            // never goes negative.
            if (m_nbWaitCursors <= 0)
            {
                // Resets a negative count to zero before restoring the normal cursor.
                m_nbWaitCursors = 0;
                Application.UseWaitCursor = false;
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Get a field in the specified table
        /// </summary>
        /// <param name="x_strTable">Table to get the field</param>
        /// <param name="x_ConnectedDataBase">Manage database</param>
        /// <returns></returns>
        public static string GetField(string x_strTable, ManageDataBase x_ConnectedDataBase)
        {
            int resp=-1;
            // One row per column of the table; the "Field" column holds each column name.
            DataTable TableDesc = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetColumn(x_strTable), ManageDataBase.Access.Read);
            string[] strAllField = new string[TableDesc.Rows.Count];
            for (int i = 0; i < strAllField.Length; i++)
            {
                // The names stay in the order the database returned them, which is also the order
                // shown in the list.
                strAllField[i] = TableDesc.Rows[i]["Field"].ToString();
            }
            
            // ListMessage.Show returns the picked index, or a negative value when nothing was
            // chosen.
            resp = ListMessage.Show("Fields", "All field found in the table "+ x_strTable,strAllField, MessageBoxIcon.Question);

            // Null when nothing was picked; otherwise the chosen column name.
            return (resp < 0)? null : strAllField[resp];
        }

        /// <summary>
        /// Converts a database value to int, returning 0 for DBNull and for any value that fails to
        /// convert.
        /// </summary>
        public static int GetInt(object x_value)
        {
            int parsedValue = 0;
            // DBNull is checked first because Convert.ToInt32 throws for it.
            if (x_value is DBNull) return parsedValue;
            // Boxed numbers are rounded half to even, for example 2.5 gives 2 and 3.5 gives 4;
            // strings like "12.7" throw and end as 0.
            try { parsedValue = Convert.ToInt32(x_value); }
            catch { }
            return parsedValue;
        }
        /// <summary>
        /// Returns 0 for null, empty, non-numeric or out-of-range text, so a real "0" cannot be
        /// told apart from a failure.
        /// </summary>
        public static int StringToInt(string x_str)
        {
            int parsedValue = 0;
            // Convert.ToInt32 would return 0 for null anyway; the early return covers the empty
            // string too.
            if (string.IsNullOrEmpty(x_str)) return parsedValue;
            // Leading and trailing spaces are accepted, so " 42 " gives 42; "9999999999" overflows
            // and ends as 0.
            try { parsedValue = Convert.ToInt32(x_str); }
            catch { }
            return parsedValue;
        }

        /// <summary>
        /// Reads the delivery note's data from the database once, then fills the placeholders in
        /// every title cell and in the four header and footer texts of a clone of the template.
        /// </summary>
        public static ExportExcel ChangeCharAllParamExportDeliveryNote(ExportExcel x_Params, string x_strDN, ManageDataBase x_ConnectedDataBase)
        {
            // Get All parameters
            RequestSimplifier l_RequestSimplifier = new RequestSimplifier(x_ConnectedDataBase);
            // The order matters: the order number comes first because the name and type below are
            // looked up from it.
            string l_strMFGOrder = l_RequestSimplifier.GetMFGOrderOfDN(x_strDN);
            string l_strCurrentPCB = l_RequestSimplifier.GetMFGDataFromDN(x_strDN, "PCBA");
            string l_DNremark = l_RequestSimplifier.GetDNData(x_strDN, "Remark");
            string l_strBoardsQty = l_RequestSimplifier.GetMFGDataFromDN(x_strDN, "Boards Qty");
            string l_strMFGName = l_RequestSimplifier.MfgName(l_strMFGOrder);
            string l_strMFGType = l_RequestSimplifier.MfgType(l_strMFGOrder);
            // The board description is looked up from the board read a few lines above.
            string l_strPCBDesc = l_RequestSimplifier.DataPCBA(l_strCurrentPCB, "Description");

            // Change the parameters
            ExportExcel l_ParamClone = (ExportExcel)x_Params.Clone();
            // Walks every cell of the two-dimensional title grid; each cell must be a non-null
            // string or the replacement throws.
            for (int i = 0; i < l_ParamClone.TitleText.GetLength(0); i++)
            {
                for (int j = 0; j < l_ParamClone.TitleText.GetLength(1); j++)
                {
                    l_ParamClone.TitleText[i, j] = ChangeCharParamExportDeliveryNote(l_ParamClone.TitleText[i, j]
                                                                                        , x_strDN
                                                                                        , l_strBoardsQty
                                                                                        , l_strMFGName
                                                                                        , l_strMFGType
                                                                                        , l_strMFGOrder
                                                                                        , l_strCurrentPCB
                                                                                        , l_strPCBDesc
                                                                                        , l_DNremark);
                }
            }
            // The four PDF header and footer texts get the same replacements as the title cells.
            l_ParamClone.LeftFooterPDF = ChangeCharParamExportDeliveryNote(l_ParamClone.LeftFooterPDF
                                                                                , x_strDN
                                                                                , l_strBoardsQty
                                                                                , l_strMFGName
                                                                                , l_strMFGType
                                                                                , l_strMFGOrder
                                                                                , l_strCurrentPCB
                                                                                , l_strPCBDesc
                                                                                , l_DNremark);
            l_ParamClone.RightFooterPDF = ChangeCharParamExportDeliveryNote(l_ParamClone.RightFooterPDF
                                                                                , x_strDN
                                                                                , l_strBoardsQty
                                                                                , l_strMFGName
                                                                                , l_strMFGType
                                                                                , l_strMFGOrder
                                                                                , l_strCurrentPCB
                                                                                , l_strPCBDesc
                                                                                , l_DNremark);
            l_ParamClone.LeftHeaderPDF = ChangeCharParamExportDeliveryNote(l_ParamClone.LeftHeaderPDF
                                                                                , x_strDN
                                                                                , l_strBoardsQty
                                                                                , l_strMFGName
                                                                                , l_strMFGType
                                                                                , l_strMFGOrder
                                                                                , l_strCurrentPCB
                                                                                , l_strPCBDesc
                                                                                , l_DNremark);
            l_ParamClone.RightHeaderPDF = ChangeCharParamExportDeliveryNote(l_ParamClone.RightHeaderPDF
                                                                                , x_strDN
                                                                                , l_strBoardsQty
                                                                                , l_strMFGName
                                                                                , l_strMFGType
                                                                                , l_strMFGOrder
                                                                                , l_strCurrentPCB
                                                                                , l_strPCBDesc
                                                                                , l_DNremark);
            return l_ParamClone;
        }
        /// <summary>
        /// Replaces the placeholders one after another in a fixed order, so text inserted by an
        /// earlier step can still be matched by a later placeholder.
        /// </summary>
        private static string ChangeCharParamExportDeliveryNote(string x_strData, string x_strDN, string x_strBoardsQty, string x_strMFGName, string x_strMFGType, string x_strMFGOrder, string x_strPCB, string x_strPCBDesc, string x_DNremark)
        {
            string TmpStr = x_strData;
            // The quantity goes in first, so a "$..." name inside the quantity value would be
            // replaced by the steps that follow.
            TmpStr = TmpStr.Replace("$PCBQuantity", x_strBoardsQty);
            TmpStr = TmpStr.Replace("$MFGName", x_strMFGName);
            TmpStr = TmpStr.Replace("$AssemblyType", x_strMFGType);
            // The degree sign is part of the placeholder text, so the template must contain it
            // exactly.
            TmpStr = TmpStr.Replace("$DNN°", x_strDN);
            TmpStr = TmpStr.Replace("$Date", Global.CurrentDate);
            TmpStr = TmpStr.Replace("$MFGOrder", x_strMFGOrder);
            TmpStr = TmpStr.Replace("$CurrentPCB", x_strPCB);
            TmpStr = TmpStr.Replace("$PCBDesc", x_strPCBDesc);
            // The remark is replaced last, so placeholders inside the remark value are left as
            // they are.
            TmpStr = TmpStr.Replace("$Remark", x_DNremark);
            return TmpStr;
        }
        /// <summary>
        /// Replaces every dictionary key with its value in each title cell and in the four header
        /// and footer texts of a clone.
        /// </summary>
        public static ExportExcel ChangeExcelParam(ExportExcel x_ParamsToChange, Dictionary<string, string> x_DataToChange)
        {
            // Like the delivery-note version, this works on a clone, so the caller's template
            // stays reusable.
            ExportExcel tmp = (ExportExcel)x_ParamsToChange.Clone();
            // The keys are copied to an array once and then used in the same order for every text.
            string[] keys = x_DataToChange.Keys.ToArray();
            for (int i = 0; i < tmp.TitleText.GetLength(0); i++)
            {
                for (int j = 0; j < tmp.TitleText.GetLength(1); j++)
                {
                    foreach (var key in keys)
                    {
                        // Keys apply in order to the running result, so a value that contains a
                        // later key is replaced again.
                        tmp.TitleText[i, j] = tmp.TitleText[i, j].ToString().Replace(key, x_DataToChange[key]);
                    }
                }
            }
            // The same key order is applied to the four header and footer strings, each of which
            // must be non-null.
            foreach (var key in keys)
            {
                tmp.LeftFooterPDF = tmp.LeftFooterPDF.Replace(key, x_DataToChange[key]);
                tmp.RightFooterPDF = tmp.RightFooterPDF.Replace(key, x_DataToChange[key]);
                tmp.LeftHeaderPDF = tmp.LeftHeaderPDF.Replace(key, x_DataToChange[key]);
                tmp.RightHeaderPDF = tmp.RightHeaderPDF.Replace(key, x_DataToChange[key]);
            }
            return tmp;
        }
        /// <summary>
        /// With x_clone false the caller's object itself is edited and returned, so its template
        /// text is replaced for good.
        /// </summary>
        public static SqlListParameters ChangeSqlListParameters(SqlListParameters x_ParamsToChange, Dictionary<string, string> x_DataToChange, bool x_clone = false)
        {
            // Clone is used only when asked for; the SqlList data are edited in place either way.
            SqlListParameters tmp = x_clone ? (SqlListParameters)x_ParamsToChange.Clone() : x_ParamsToChange;
            string[] keys = x_DataToChange.Keys.ToArray();
            // With a null array, ?.Length gives null and the comparison is false, so the loop is
            // skipped instead of throwing.
            for (int i = 0; i < tmp.SqlList.Conditions?.Length; i++)
            {
                foreach (var key in keys)
                {
                    tmp.SqlList.Conditions[i].Table = tmp.SqlList.Conditions[i].Table.Replace(key, x_DataToChange[key]);
                    tmp.SqlList.Conditions[i].Restriction = tmp.SqlList.Conditions[i].Restriction.Replace(key, x_DataToChange[key]);
                }
            }
            // The union's conditions get the same treatment; a missing union or condition list is
            // skipped.
            for (int i = 0; i < tmp.SqlList.UnionList?.Conditions?.Length; i++)
            {
                foreach (var key in keys)
                {
                    tmp.SqlList.UnionList.Conditions[i].Table = tmp.SqlList.UnionList.Conditions[i].Table.Replace(key, x_DataToChange[key]);
                    tmp.SqlList.UnionList.Conditions[i].Restriction = tmp.SqlList.UnionList.Conditions[i].Restriction.Replace(key, x_DataToChange[key]);
                }
            }
            // For associations, both table names and both join fields get the replacements.
            for (int i = 0; i < tmp.SqlList.Associations?.Length; i++)
            {
                foreach (var key in keys)
                {
                    tmp.SqlList.Associations[i].TableName1 = tmp.SqlList.Associations[i].TableName1.Replace(key, x_DataToChange[key]);
                    tmp.SqlList.Associations[i].TableName2 = tmp.SqlList.Associations[i].TableName2.Replace(key, x_DataToChange[key]);
                    tmp.SqlList.Associations[i].Field1 = tmp.SqlList.Associations[i].Field1.Replace(key, x_DataToChange[key]);
                    tmp.SqlList.Associations[i].Field2 = tmp.SqlList.Associations[i].Field2.Replace(key, x_DataToChange[key]);
                }
            }
            for (int i = 0; i < tmp.SqlList.UnionList?.Associations?.Length; i++)
            {
                foreach (var key in keys)
                {
                    tmp.SqlList.UnionList.Associations[i].TableName1 = tmp.SqlList.UnionList.Associations[i].TableName1.Replace(key, x_DataToChange[key]);
                    tmp.SqlList.UnionList.Associations[i].TableName2 = tmp.SqlList.UnionList.Associations[i].TableName2.Replace(key, x_DataToChange[key]);
                    tmp.SqlList.UnionList.Associations[i].Field1 = tmp.SqlList.UnionList.Associations[i].Field1.Replace(key, x_DataToChange[key]);
                    tmp.SqlList.UnionList.Associations[i].Field2 = tmp.SqlList.UnionList.Associations[i].Field2.Replace(key, x_DataToChange[key]);
                }
            }
            return tmp;
        }

        /// <summary>
        /// Create parameters for a filter
        /// </summary>
        /// <param name="x_ConnectedDataBase"></param>
        /// <param name="x_strTable"></param>
        /// <param name="x_iNbTextBox"></param>
        /// <param name="x_overwrittenTableNameAndFieldCondition">Array of condition in string, specify a different table and condition to get data from for each field. <see langword="null"/> to use database informations</param>
        /// <returns>Return the paramater for each field of the table</returns>
        public static ParamsTextBox[] CreateParamFilter(ManageDataBase x_ConnectedDataBase, string x_strTable, int x_iNbTextBox, string[] x_overwrittenTableNameAndFieldCondition = null)
        {
            // Builds one input description per column for the first x_iNbTextBox columns, turns
            // foreign-key columns into lookup lists, and moves the primary key to the first
            // position.
            RequestSimplifier requestSimplifier = new RequestSimplifier(x_ConnectedDataBase);
            // Built in the database's column order; tmpFill receives the reordered result.
            ParamsTextBox[] tmp = new ParamsTextBox[x_iNbTextBox];
            ParamsTextBox[] tmpFill = new ParamsTextBox[x_iNbTextBox];
            // Column list of the table; x_iNbTextBox must not exceed its row count, or Rows[i]
            // throws.
            DataTable TableDesc = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetColumn(x_strTable), ManageDataBase.Access.Read);
            // One row per key column; only rows whose Column_name matches a field turn that field
            // into a lookup list.
            DataTable TableDescFK = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetInfoForeignKey(x_strTable), ManageDataBase.Access.Read);
            string TablePkey = requestSimplifier.GetNamePrimaryKey(x_strTable);
            // Stays 0 when no field matches the primary key, which makes the reordering below
            // leave the order unchanged.
            int iNumberKey = 0;

            // Each entry starts as a plain insert field on the table itself.
            for (int i = 0; i < x_iNbTextBox; i++)
            {
                tmp[i] = new ParamsTextBox();
                tmp[i].TableName = x_strTable;
                // The first column of the description row is the column name.
                tmp[i].Field = TableDesc.Rows[i][0].ToString();
                // Columns of type tinyint(1) become check boxes; all others start as text boxes.
                tmp[i].Type = (x_ConnectedDataBase.TypeField(tmp[i].TableName, tmp[i].Field) == "tinyint(1)") ? ParamsTextBox.InputType.Checkbox : ParamsTextBox.InputType.TextBox;
                tmp[i].Description = "";
                tmp[i].Enabled = new bool[] { true };
                tmp[i].SpaceLbTb = 0;
                tmp[i].TFonction = ParamsTextBox.Fonction.Insert;
                // Date and time fields are flagged so they can be shown as dates.
                tmp[i].IsDateTime = TableDesc.Rows[i]["Type"].ToString() == "datetime";

                #region Transform into a SmartList 
                // Checks every key row against this field, so a field that is covered by several
                // key rows is rewritten once for each.
                for (int j = 0; j < TableDescFK.Rows.Count; j++)
                {
                    if (TableDescFK.Rows[j]["Column_name"].ToString() == tmp[i].Field)
                    {
                        // Looks up which table and column the key points to; that result must have
                        // at least one row.
                        DataTable tmpDataTable = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetReferenceTable(TableDescFK.Rows[j]["Key_name"].ToString()), ManageDataBase.Access.Read);
                        // The original table and column are kept in the destination fields before
                        // TableName and Field are repointed to the referenced table.
                        tmp[i].FieldDest = tmp[i].Field;
                        tmp[i].Description = tmp[i].Field;
                        tmp[i].TableNameDest = tmp[i].TableName;

                        // Change of parameters to create the smart list
                        tmp[i].TableName = tmpDataTable.Rows[0]["REFERENCED_TABLE_NAME"].ToString();
                        // From here on Field names the referenced column, which the override and
                        // the single-column rule below may still change.
                        tmp[i].Field = tmpDataTable.Rows[0]["REFERENCED_COLUMN_NAME"].ToString();

                        // Overwritten the condition of the smart list if specified
                        if (x_overwrittenTableNameAndFieldCondition != null && x_overwrittenTableNameAndFieldCondition.Length == TableDescFK.Rows.Count)
                        {
                            // Overrides are only used when their count equals the number of key
                            // rows, and each entry is matched by key row index j, in the form
                            // "Table=Field".
                            string[] tableAndCondition = x_overwrittenTableNameAndFieldCondition[j].Split('=');
                            // An entry must split into exactly two non-empty parts; for example
                            // "Vendors=Name" sets the condition table to Vendors and the field to
                            // Name, and anything else is ignored.
                            if (tableAndCondition.Length == 2 && !string.IsNullOrEmpty(tableAndCondition[0]) && !string.IsNullOrEmpty(tableAndCondition[1]))
                            {
                                tmp[i].OverwrittenTableNameCondition = tableAndCondition[0];
                                tmp[i].OverwrittenFieldCondition = tableAndCondition[1];
                                // The override also makes its field the one shown in the list.
                                tmp[i].Field = tableAndCondition[1];
                            }
                        }
                        // if there is only one field different from primary key : change the "Field" in the smartlist part of the input
                        if (x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetColumnWithoutPrimaryKey(tmp[i].TableName), ManageDataBase.Access.Read).Rows.Count == 1)
                        {
                            // When the referenced table has exactly one column besides its primary
                            // key, that column is shown, and this wins over an override.
                            tmp[i].Field = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetColumnWithoutPrimaryKey(tmp[i].TableName), ManageDataBase.Access.Read).Rows[0][0].ToString();
                        }
                        // Set after the override and the single-column rule, so every field
                        // matched by a key row ends as a lookup list.
                        tmp[i].Type = ParamsTextBox.InputType.SmartList;
                    }
                }
                #endregion
            }
            // To show the primary key on the top of the list
            // iNumberKey = the number of the primary field
            for (int i = 0; i < tmp.Length; i++)
            {
                // Foreign-key fields now carry the referenced table's name, so only fields still
                // on the main table can match; the comparison ignores case, and the last match
                // wins.
                if ((tmp[i].TableName == x_strTable) && (tmp[i].Field.ToUpper() == TablePkey.ToUpper()))
                {
                    // Remembers the primary key's position for the swap below.
                    iNumberKey = i;
                }
            }
            // Switch the primary key to field number 0 break main bin running if the change is not executed here !
            for (int i = 0; i < tmp.Length; i++)
            {
                // Swaps entry 0 with the key's entry and leaves the rest as they are: keys at
                // index 2 of A, B, K, D give K, B, A, D.
                if (i == 0) { tmpFill[i] = tmp[iNumberKey]; }
                else if (i == iNumberKey) { tmpFill[i] = tmp[0]; }
                else { tmpFill[i] = tmp[i]; }
            }
            // Holds the same objects as tmp, only in the new order.
            return tmpFill;
        }
        /// <summary>
        /// Create parameters for a sqllist 
        /// </summary>
        /// <param name="x_ConnectedDataBase"></param>
        /// <param name="x_strTable"></param>
        /// <returns>Return paramaters for the table and its FK</returns>
        public static ParamsSqlList CreateParamSqlList(ManageDataBase x_ConnectedDataBase, string x_strTable)
        {
            // Builds list settings for the table: its non-key columns, plus one joined
            // pseudo-table per foreign key that shows a readable column of the referenced table.
            List<Table> LstTable = new List<Table>();
            List<Association> LstAssociation = new List<Association>();
            Table cTable;
            // Display index shared by all columns, counting on across the main table and each
            // joined table.
            int index = 0;

            // All columns of the table, in database order.
            DataTable TablaDesc = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetColumn(x_strTable), ManageDataBase.Access.Read);
            // One row per foreign key of the table.
            DataTable TablaDescFK = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetInfoForeignKey(x_strTable), ManageDataBase.Access.Read);
            string[] strColumnFK = new string[TablaDescFK.Rows.Count];
            List<string> strTmp = new List<string>();
            // Starts from every column name; foreign-key columns are removed next so they appear
            // only through their joins.
            for (int i = 0; i < TablaDesc.Rows.Count; i++) { strTmp.Add(TablaDesc.Rows[i]["Field"].ToString()); }
            for (int i = 0; i < strColumnFK.Length; i++)
            {
                strColumnFK[i] = TablaDescFK.Rows[i]["Column_name"].ToString();
                // List.Remove drops the first match only, which is enough because column names are
                // unique within a table.
                strTmp.Remove(strColumnFK[i]);
            }

            // The main table gets the remaining columns in database order, each 100 wide.
            cTable = new Table();
            cTable.TableName = x_strTable;
            cTable.Columns = new Column[strTmp.Count];
            for (int i = 0; i < strTmp.Count; i++)
            {
                // Indices 0, 1, 2, ... follow the column order; the joined tables continue from
                // the last one.
                cTable.Columns[i] = new Column() { Field = strTmp[i], Index = index, Width = 100 };
                index++;
            }
            // The main table is always first in the list.
            LstTable.Add(cTable);

            // Each foreign key gets its own pseudo-table name DTRefFK_t0, DTRefFK_t1, ..., so two
            // keys that point to the same table stay separate.
            for (int i = 0; i < TablaDescFK.Rows.Count; i++)
            {
                // The referenced table and column come from the first row of this lookup.
                DataTable TableRefFK = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetReferenceTable(TablaDescFK.Rows[i]["Key_name"].ToString()), ManageDataBase.Access.Read);
                // Joins the main table's key column to the referenced column under the
                // pseudo-table name; Alias holds the referenced table's real name.
                LstAssociation.Add(new Association()
                {
                    TableName1 = x_strTable,
                    Field1 = TablaDescFK.Rows[i]["Column_name"].ToString(),
                    TableName2 = "DTRefFK_t" + i.ToString(),
                    Field2 = TableRefFK.Rows[0]["REFERENCED_COLUMN_NAME"].ToString(),
                    Alias = TableRefFK.Rows[0]["REFERENCED_TABLE_NAME"].ToString()
                });

                // The pseudo-table shows one column of the referenced table.
                cTable = new Table();
                cTable.TableName = "DTRefFK_t" + i.ToString();
                // The first non-primary-key column of the referenced table is the one shown; the
                // referenced table must have at least one such column.
                DataTable tmpDataTable = x_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetColumnWithoutPrimaryKey(TableRefFK.Rows[0]["REFERENCED_TABLE_NAME"].ToString()), ManageDataBase.Access.Read);
                // Aliased with the foreign-key column's name, so the list header keeps the main
                // table's column name.
                cTable.Columns = new Column[1] { new Column() { Width = 100, Index = index, Field = tmpDataTable.Rows[0][0].ToString(), Alias = strColumnFK[i] } };
                index++;
                LstTable.Add(cTable);
            }
            // Tables and Associations are in matching order: entry i+1 of Tables belongs to
            // association i.
            return new ParamsSqlList() { Tables = LstTable.ToArray(), Associations = LstAssociation.ToArray() };
        }
        /// <summary>
        /// Create parameters for a SqlList using a datatable for the header
        /// </summary>
        /// <param name="x_DataTable"></param>
        /// <returns> Parameters for a SqlList</returns>
        public static ParamsSqlList CreateParamSqlList(DataTable x_DataTable)
        {
            // A single pseudo-table whose columns come from the DataTable's own column names, with
            // no database lookup.
            Table[] LstTable = new Table[] { new Table() { TableName = "$Custom DataTable", Columns = new Column[x_DataTable.Columns.Count] } };
            for (int i = 0; i < x_DataTable.Columns.Count; i++)
            {
                // The '$' prefix on each field mirrors the "$Custom DataTable" name; the columns
                // keep the DataTable's order, each 100 wide.
                LstTable[0].Columns[i] = new Column() { Field = "$" + x_DataTable.Columns[i].ColumnName, Index = i, Width = 100 };
            }
            // No associations are set, since a single DataTable needs no joins.
            return new ParamsSqlList() { Tables = LstTable };
        }
        /// <summary>
        /// Drops and recreates the Users table with its permission flags, then adds one
        /// administrator account and one Guest account. Every user that existed before is lost.
        /// </summary>
        public static void ResetUsers(ManageDataBase x_ConnectedDataBase)
        {
            // The DROP must run before the CREATE below, which would fail if the table were still
            // there.
            x_ConnectedDataBase.SendRequest("DROP TABLE Users", ManageDataBase.Access.ForceWrite);
            // Select and ExportFile default to TRUE and every other flag to FALSE; Username is the
            // primary key.
            x_ConnectedDataBase.SendRequest("CREATE TABLE Users (`Username` VARCHAR(30) NOT NULL,`Password` VARCHAR(128) DEFAULT NULL,"
                                                               + "`Select` BOOLEAN NULL DEFAULT TRUE,"
                                                               + "`Update` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`Insert` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`Delete` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`Alter` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`Drop` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`ExportFile` BOOLEAN NULL DEFAULT TRUE,"
                                                               + "`AdminPanel` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`UserTools` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`TableTools` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`CryptTools` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`ExportTable` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "`ImportTable` BOOLEAN NULL DEFAULT FALSE,"
                                                               + "PRIMARY KEY (Username)"
                                                               + ") ENGINE=INNODB;"
                                                               , ManageDataBase.Access.ForceWrite);
            // The administrator row sets each permission flag explicitly; ExportFile is not set
            // and keeps its TRUE default.
            x_ConnectedDataBase.SendRequest(MySQLRequestCreator.InsertInTable("Users",
                "Username=AdminTEMP"
              , "Password=ADMIN_PASSWORD_HASH_PLACEHOLDER"
              , "Select=1"
              , "Update=1"
              , "Insert=1"
              , "Delete=1"
              , "Alter=1"
              , "AdminPanel=1"
              , "UserTools=1"
              , "TableTools=1"
              , "CryptTools=1, ExportTable=1, ImportTable=1, Drop=1"
                ),
              ManageDataBase.Access.ForceWrite);
            // Guest gets only the column defaults: Select and ExportFile allowed, all other flags
            // off, and Password NULL.
            x_ConnectedDataBase.SendRequest(MySQLRequestCreator.InsertInTable("Users",
                 "Username=Guest"), ManageDataBase.Access.ForceWrite);
        }
        /// <summary>
        /// Check if user can do a request on a table depending of the request type
        /// </summary>
        /// <param name="x_requestType"></param>
        /// <param name="x_mainTable"></param>
        /// <returns><see langword="True"/> if the user has the right, <see langword="false"/> otherwise or if there is any mistakes</returns>
        public static bool CheckUserAccessRequest(ManageDataBase.RequestType x_requestType, string x_mainTable)
        {
            // Denied unless a branch below grants it.
            bool l_bRequestGranted = false;
            // Global.StockTable lists the stock tables, which have their own insert, update and
            // delete flags.
            bool l_bIsStockQuery = Global.StockTable.Contains(x_mainTable); // check if the query is a stock query
            // Exact, case-sensitive match on the table name.
            bool l_bIsBOMQuery = (x_mainTable == "BOM");

            // The general flag is checked first; for insert, update and delete the BOM flag, then
            // the stock flag, is only used when the general flag is false.
            switch (x_requestType)
            {
                case ManageDataBase.RequestType.Select:
                    l_bRequestGranted = Global.UserAccess.Select;
                    break;
                // A table that is both "BOM" and listed as stock is checked against the BOM flag
                // only.
                case ManageDataBase.RequestType.Insert:
                    l_bRequestGranted = Global.UserAccess.Insert;
                    // The special flags can only grant more access; they never take away the
                    // general permission.
                    if (!l_bRequestGranted)
                    {
                        if (l_bIsBOMQuery) l_bRequestGranted = Global.UserAccess.InsertBOM;
                        else if (l_bIsStockQuery) l_bRequestGranted = Global.UserAccess.InsertStock;
                    }
                    break;
                case ManageDataBase.RequestType.Update:
                    l_bRequestGranted = Global.UserAccess.Update;
                    if (!l_bRequestGranted)
                    {
                        if (l_bIsBOMQuery) l_bRequestGranted = Global.UserAccess.UpdateBOM;
                        else if (l_bIsStockQuery) l_bRequestGranted = Global.UserAccess.UpdateStock;
                    }
                    break;
                case ManageDataBase.RequestType.Delete:
                    l_bRequestGranted = Global.UserAccess.Delete;
                    if (!l_bRequestGranted)
                    {
                        if (l_bIsBOMQuery) l_bRequestGranted = Global.UserAccess.DeleteBOM;
                        else if (l_bIsStockQuery) l_bRequestGranted = Global.UserAccess.DeleteStock;
                    }
                    break;
                case ManageDataBase.RequestType.Alter:
                    l_bRequestGranted = Global.UserAccess.Alter;
                    break;
                case ManageDataBase.RequestType.Drop:
                    l_bRequestGranted = Global.UserAccess.Drop;
                    break;
                // Requests of undefined type are always allowed.
                case ManageDataBase.RequestType.Undefined:
                    l_bRequestGranted = true;
                    break;
                // Any other enum value shows a message box and is denied.
                default:
                    MessageBox.Show("Error switch Utils.cs l1209");
                    break;
            }
            return l_bRequestGranted;
        }
        /// <summary>
        /// Check if a MySQL command is valid or not, display a message box if corresponding bool is set
        /// </summary>
        /// <param name="strString">Request</param>
        /// <returns><see langword="true"/> if there is at least one error, <see langword="false"/> otherwise</returns>
        public static bool CheckForGhostChar(string x_strString)
        {
            // True means a problem was found, even though the name reads like a yes/no check.
            bool iGhostChar_result = false;

            // check if it's not the path place holder to ignore special chars check
            if (!File.Exists(x_strString))
            { 
                // Uses the same list as RemoveGhostChar and as the message's details pane, so
                // editing GhostChar changes all three.
                string[] charGHost = GhostChar();
                // Starts from MySQLRequestCreator's own check and then adds the substring checks
                // below.
                iGhostChar_result = MySQLRequestCreator.CheckCharOperation(x_strString);

                // Ordinal, case-sensitive substring test, so "VOID" is caught but "void" is not.
                for (int i = 0; i < charGHost.Length; i++)
                {
                    iGhostChar_result |= x_strString.Contains(charGHost[i]);
                }
                // An error shows the forbidden list without waiting for the user, and the method
                // returns at once.
                if (iGhostChar_result)
                {
                    if (!File.Exists(x_strString))
                        MessageDetails.ShowAsync("Wrong char", "Some input character are not allowed.\nClic on details to see all the forbidden characters.", charGHost, MessageBoxIcon.Error, false);
                    else
                        iGhostChar_result = false;
                }
            }
            
            return iGhostChar_result;
        }
        /// <summary>
        /// Similar to the GhostChar functions but remove them instead of display and error
        /// </summary>
        /// <param name="strString">Request</param>
        /// <returns>Remove the char of the input if the error (and only this error) is thrown up</returns>
        public static string RemoveGhostChar(string x_strString)
        {
            // Removes every forbidden substring without showing a message and without the
            // file-path exemption or the CheckCharOperation step that CheckForGhostChar uses.
            string result = x_strString;

            // New array from GhostChar, so removals follow its order.
            string[] charGHost = GhostChar();
            // A single pass in list order: "VO&ID" loses '&' first and then matches "VOID", but in
            // "(S(IF)UM)" removing "(IF)" leaves "(SUM)", which is not checked again.
            for (int i = 0; i < charGHost.Length; i++)
            {
                // Case-sensitive removal, so "(sum)" is left in the text.
                result = result.Replace(charGHost[i], "");
            }
            return result;
        }
        /// <summary>
        /// Liste all the char that will throw something in MySQL if user try to insert it
        /// </summary>
        /// <returns>Wrong char</returns>
        public static string[] GhostChar()
        {
            // Returns a new array of 16 forbidden substrings on each call; the bracketed words
            // must match exactly, including case and brackets.
            return new string[] { "&", "|", "*", "!", "VOID", "<", ">", "(minus)", "(add)", "(multiply)", "(divide)", "(SUM)", "(COUNT)", "(DEFAULT)", "(CONCAT)", "(IF)" };
        }
        #endregion
    }
}
