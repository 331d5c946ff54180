/*
 * Drives the PCBA tab of the main window: adding, modifying, viewing, copying and deleting PCB
 * assembly records, creating their project folders on disk, filling document paths from files it
 * finds there, and building the tab's button areas and list handlers. Add, modify, view and copy
 * all go through AddPCBA, which builds an AddInDataBase form and stores it in m_Main.FormAdd. Each
 * later step then reads or writes that shared form, including SetRevision, the Guess*PDF helpers
 * and the validation callbacks. After the form is sent to the database, the closing handler
 * creates folders for new inserts and refreshes every open list through ActionOnRefreshPCBA.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using GUI;
using GUI.Params;
using Tools;
using Tools.CustomMessage;
using Tools.PCBRevision;
using static GUI.NavigationButtons;
using ZenreRo.Properties;
using static Tools.ManageDataBase;

namespace ZenreRo
{
    /// <summary>
    /// Holds no state of its own beyond the main window reference; every database call, form and
    /// list it touches is reached through m_Main, so the class only works once the main window has
    /// set up DVPELEC, RequestSimplifier, MTabPCBA and Params.
    /// </summary>
    public class MainActionTabPCBA
    {
        /// <summary>
        /// Shared owner of the database connection, the current edit form (FormAdd), the PCBA list
        /// tab and the helper action objects that this class calls into.
        /// </summary>
        private readonly MainForm m_Main;

        /// <summary>
        /// Keeps the main window reference for every later action; nothing is loaded until a button
        /// or list event calls in.
        /// </summary>
        public MainActionTabPCBA(MainForm x_Main)
        {
            m_Main = x_Main;
        }

        #region Actions
        /// <summary>
        /// Opens the add/edit form for a PCBA and is the common base for Modify, View and Copy,
        /// which call it and then adjust m_Main.FormAdd. x_sourcePCBToCopy is only used when the
        /// form closes, to copy the schematic project from that PCBA; x_addComponents lets callers
        /// append fields after the base ones are set up.
        /// </summary>
        private void AddPCBA(SqlNavigationListParam x_sqlListNavParam, String x_sourcePCBToCopy = null, Action<AddInDataBase> x_addComponents = null)
        {
            // When GetParams returns false no form is created, and m_Main.FormAdd keeps whatever
            // it held before.
            if (m_Main.GetParams())
            {
                // The next free PCB name is guessed from the database and parsed once, so the
                // default PCB, Revision and Path fields all derive from the same name.
                String l_strLastPCB = Utils.GuessNextPCB(m_Main.DVPELEC);
                PCBStruct l_PCBStruct = new PCBStruct(l_strLastPCB);

                // Runs when the form builds its controls: base fields and default values first,
                // then the caller's extra setup last, so caller code can overwrite any default set
                // here.
                Action<AddInDataBase> l_actionsAddEdit = delegate(AddInDataBase x_a)
                {
                    x_a.AddCalendar("Date Creation");
                    x_a.AddPath("Path", true, m_Main.Params.Applications.DefaultProjectPath, true, false);
                    // The button reads the PCB field when it is clicked, not when it is built, so
                    // the revision dialog starts from whatever the user has typed so far.
                    x_a.AddButton("PCBAssembly", "PCB", "Set revisions ...", delegate { SetRevision(x_a.GetValue("PCBAssembly", "PCB")); });

                    x_a.SetValue("PCBAssembly", "PCB", l_strLastPCB);
                    x_a.SetValue("PCBAssembly", "Revision", l_PCBStruct.PCBARev);
                    x_a.SetValue("PCBAssembly", "Date Creation", Global.CurrentSQLDate);
                    x_a.SetValue("PCBAssembly", "Designer", Global.UserAccess.Username);
                    x_a.SetValue("PCBAssembly", "Path", FormatPath(l_PCBStruct));
                    // Lets the user create a project without leaving the form; AddProject returns
                    // the typed name even when that project already existed, so an existing name
                    // is still selected here.
                    x_a.AddButton("Projects", "Project", "Add project...", delegate
                    {
                        String l_strNewProjectName = AddProject();
                        // A null or empty name means the input box was cancelled or left blank,
                        // and the form is left unchanged.
                        if ((l_strNewProjectName != null) && (l_strNewProjectName != ""))
                        {
                            x_a.RefreshList("Projects", "Project");
                            x_a.SetValue("Projects", "Project", l_strNewProjectName);
                            // Marks the form dirty because selecting the project by code does not
                            // count as a user edit.
                            x_a.DataChanged = true;
                        }
                    });
                    // For Modify and View this is a chained delegate: ModifyPCBA's fields are
                    // added here, and they in turn call ViewPCBA's button area.
                    if (x_addComponents != null) x_addComponents(x_a);
                };
                // The form is stored on the main window, and every helper in this class that reads
                // or writes a field goes through m_Main.FormAdd, so they all act on the most
                // recently opened form.
                m_Main.FormAdd = new AddInDataBase(m_Main.DVPELEC, m_Main.Params.InsertFilterPCBA, x_sqlListNavParam, l_actionsAddEdit);
                // Validation run before the form is sent; CopyPCBA swaps it for CopyPCBACondition,
                // which wraps the same check.
                m_Main.FormAdd.OnAdditionalCondition = CheckPCBAValue;
                // Subscribed on the form instance just created, so each new form carries its own
                // handler.
                m_Main.FormAdd.OnAfterClosing += delegate
                {
                    if (m_Main.FormAdd.HasBeenSentToDB)
                    {
                        // Folders and schematic files are only created for a new record; an update
                        // (Modify) only triggers the refresh below.
                        if (m_Main.FormAdd.CurrentDBAccessMode == AddInDataBase.DBAccessMode.Insert)
                        {
                            CreatePCB(m_Main.FormAdd.GetValue("PCBAssembly", "PCB"), x_sourcePCBToCopy);
                        }
                        // Refresh with the unprotected-archive warning enabled, so the user is
                        // reminded after any change that reached the database.
                        ActionOnRefreshPCBA(true);
                    }
                };
            }
        }

        // Delete a PCBA
        private bool DeletePCBA(String x_strPCB)
        {
            // Deletion happens only after the record exists, is neither archived nor protected,
            // and the user says Yes; the return value tells the caller whether rows were removed.
            bool bDelete = false;
            // Reads both flags in one query before the existence check; if the record is missing,
            // the empty table is never used because the outer check fails first.
            DataTable dtPCB = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] {"Archived", "Protected"}, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_strPCB)), Access.Select);
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                if (dtPCB.Rows.Count > 0)
                {
                    // Flags are compared as upper-case text against "TRUE", so a stored "True" or
                    // "true" counts as set, while values such as "1" do not. Archived is tested
                    // before Protected, so a row with both set shows only the archived message.
                    if (dtPCB.Rows[0]["Archived"].ToString().ToUpper() == true.ToString().ToUpper())
                    {
                        MessageBox.Show("The PCBA " + x_strPCB + " is archived: can not delete PCBA", "Delete PCBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (dtPCB.Rows[0]["Protected"].ToString().ToUpper() == true.ToString().ToUpper())
                    {
                        MessageBox.Show("The PCBA " + x_strPCB + " is protected: can not delete PCBA", "Delete PCBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        if (MessageBox.Show("Do you want to delete the PCB " + x_strPCB + ".\nIt will also delete its attached BOM.", "Delete PCB", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            bDelete = true;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("PCBA not found\nPlease select a PCBA", "Delete PCB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // bDelete can only be true from the Yes answer above, so the not-found branch
                // falls through without touching the database.
                if (bDelete)
                {
                    // The BOM is removed before the assembly row; the false argument is passed to
                    // DeleteBom here, while the Delete BOM button passes true.
                    m_Main.m_ActPCBADetails.DeleteBom(x_strPCB, false);
                    // The condition is built by joining "PCB=" and the name directly, so the name
                    // must be the exact stored key.
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTableRowFromFieldValue("PCBAssembly", "PCB=" + x_strPCB), Access.Delete);
                    ActionOnRefreshPCBA(true);
                }
            }
            else
            {
                MessageBox.Show("PCBA '" + x_strPCB + "' not found\nPlease select a PCBA in the list", "Delete PCBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bDelete;
        }

        // Modify a PCB
        private void ModifyPCBA(String x_strPCB, SqlNavigationListParam x_sqlListNavParam, Action<AddInDataBase> x_addComponents = null)
        {
            // Modify builds on AddPCBA: it adds document and flag fields through its own delegate,
            // then switches the created form to the existing record.
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                // Appended after AddPCBA's base fields, so the base defaults (next PCB name,
                // today's date, current user) are set first and then replaced when the form
                // changes to the existing record.
                Action<AddInDataBase> l_actPCBA = delegate(AddInDataBase x_a)
                {
                    x_a.AddTextBoxWithParam("Archived", false, null, false);
                    x_a.AddTextBoxWithParam("Protected", false, null, false);
                    x_a.AddTextBoxWithParam("Schematic PDF", true, null, false);
                    x_a.AddTextBoxWithParam("Layout PDF", true, null, false);
                    // The text after the dollar sign is passed as part of the field spec, while
                    // the field itself is still addressed as "PCB tech file" in the AddPath and
                    // AddButton calls below.
                    x_a.AddTextBoxWithParam("PCB tech file$Tech. file :                    ", true, null, false);
                    // Called after the extra text boxes are declared so they are included before
                    // the path browsers and buttons are attached to them.
                    x_a.InitInsertFields();
                    String x_PCBPath = m_Main.RequestSimplifier.PathPCBA(x_strPCB);
                    // When the record has no stored path, the browse dialogs open at the default
                    // project folder from the parameters.
                    if (String.IsNullOrEmpty(x_PCBPath)) x_PCBPath = m_Main.Params.Applications.DefaultProjectPath;
                    x_a.AddPath("Schematic PDF", false, x_PCBPath, false, false);
                    x_a.AddPath("Layout PDF", false, x_PCBPath, false, false);
                    x_a.AddPath("PCB tech file", false, x_PCBPath, false, false);
                    x_a.AddPath("Path", true, x_PCBPath, true, false);
                    // Each Guess button re-reads the PCB field at click time and fills its path
                    // field from files found under the record's stored Path.
                    x_a.AddButton("PCBAssembly", "Schematic PDF", "Get PDF ...", delegate { GuessSchematicPDF(x_a.GetValue("PCBAssembly", "PCB")); });
                    x_a.AddButton("PCBAssembly", "Layout PDF", "Get PDF ...", delegate { GuessLayoutPDF(x_a.GetValue("PCBAssembly", "PCB")); });
                    x_a.AddButton("PCBAssembly", "PCB tech file", "Get PDF ...", delegate { GuessTechFilePDF(x_a.GetValue("PCBAssembly", "PCB")); });
                    if (x_addComponents != null) x_addComponents(x_a);
                };
                // Passes a null source PCB, so closing this form never copies schematic files;
                // CreatePCB also only runs in Insert mode.
                AddPCBA(x_sqlListNavParam, null, l_actPCBA);
                // Must come after AddPCBA, since AddPCBA is what assigns m_Main.FormAdd.
                m_Main.FormAdd.ChangeMode(x_strPCB);
                m_Main.FormAdd.LockModify = true;
            }
            else
            {
                MessageBox.Show("PCBA '" + x_strPCB + "' not found\nPlease select a PCBA in the list", "Modify PCBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // View a PCB
        public void ViewPCBA(String x_strPCB, SqlList x_SqlSelectionList)
        {
            // View reuses the modify form with an extra button row and then sets view mode; the
            // navigation list is built from the caller's list keyed on the "PCB" column.
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                // Runs last in the chain (AddPCBA, then ModifyPCBA, then this), so
                // InitInsertFields is called again after the button area is added.
                Action<AddInDataBase> l_addCompo = delegate(AddInDataBase x_a)
                {
                    x_a.AddExtraButtonArea(1, 150, InitButtonAreaPCBAView(x_strPCB), true, 4);
                    x_a.InitInsertFields();
                };
                ModifyPCBA(x_strPCB, new SqlNavigationListParam(x_SqlSelectionList, "PCB"), l_addCompo);
                // Applied after ModifyPCBA returns, so it overrides the edit setup that ModifyPCBA
                // left on the shared form.
                m_Main.FormAdd.SetViewMode(x_strPCB);
            }
            else
            {
                MessageBox.Show("PCBA '" + x_strPCB + "' not found\nPlease select a PCBA in the list", "Delete PCBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Copy a PCB
        private void CopyPCBA(String x_strPCB)
        {
            // Copy opens an insert form, fills it from the source record, then resets the key
            // fields so the copy gets a new name, path and date.
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                // The source name is kept by AddPCBA's closing handler, so after a successful
                // insert CreatePCB offers to copy the source's schematic project instead of the
                // template.
                AddPCBA(null, x_strPCB);
                // Turned off before FillWithPK so that loading the source record's values does not
                // also switch the form to that record.
                m_Main.FormAdd.AutoFillOnChangeMode = false;
				m_Main.FormAdd.FillWithPK(x_strPCB);
                // Guessed again after FillWithPK, because the fill overwrote the PCB field with
                // the source name.
                String l_strLastPCB = Utils.GuessNextPCB(m_Main.DVPELEC);
                m_Main.FormAdd.SetValue("PCBAssembly", "PCB", l_strLastPCB);
                PCBStruct l_PCBStruct = new PCBStruct(l_strLastPCB);
                m_Main.FormAdd.SetValue("PCBAssembly", "Path", FormatPath(l_PCBStruct));
                m_Main.FormAdd.SetValue("PCBAssembly", "Date Creation", Global.CurrentSQLDate);
                // Replaces the validation set by AddPCBA, adding an overwrite prompt when the
                // chosen name already exists.
                m_Main.FormAdd.OnAdditionalCondition = CopyPCBACondition;
            }
            else
            {
                MessageBox.Show("PCBA '" + x_strPCB + "' not found\nPlease select a PCBA in the list", "Delete PCBA", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Validation for the copy form: returns true only when CheckPCBAValue passes and either no
        /// record with that PCB exists or the user confirms replacing it with OK.
        /// </summary>
        private bool CopyPCBACondition()
        {
            bool bAddOK = false;
            if (CheckPCBAValue())
            {
                String l_strPCB = m_Main.FormAdd.GetValue("PCBAssembly", "PCB");
                // Check if not already exist
                if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", l_strPCB))
                {
                    // The prompt offers OK and Cancel only; anything other than OK leaves bAddOK
                    // false and the send is refused.
                    switch (MessageBox.Show("WARNING: The PCBA " + l_strPCB + " already exist, are you sure you want to replace it with this new data ?", "Copy PCB", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.OK:
                            bAddOK = true;
                            break;
                        case DialogResult.Yes:
                            break;
                    }
                }
                else
                {
                    bAddOK = true;
                }
            }
            return bAddOK;
        }

        // Create a PCBA in network drive
        private void CreatePCB(String x_newPCB, String x_sourcePCBToCopy)
        {
            // Creates the on-disk folders and schematic project for a newly inserted PCBA. Names
            // that PCBStruct cannot parse return here with no message; parsed names that are not
            // in canonical form get the warning at the end.
            PCBStruct newPCBStruct = new PCBStruct(x_newPCB);
            if (!newPCBStruct.IsValid) return;

            // Set the PCB folders path
            String l_strPCBPath = x_newPCB == newPCBStruct.PCBAFullName ? @"V:\EnCours\JALVEVIK" + newPCBStruct.PCBNumber + "_" + newPCBStruct.PCBMajRev + @"\A60\" : "";

            bool bError = false;
            if (l_strPCBPath != "")
            {
                // Trimming the trailing backslash first makes GetParent drop the A60 part. For
                // example, root\N_M\A60\ becomes root\N_M, the board folder shared by every
                // revision of that major revision.
                String l_strFinalPath = Directory.GetParent(l_strPCBPath.TrimEnd('\\')).FullName;
                // A first revision creates the board folder itself; a later revision needs that
                // folder to exist already and creates a C60_<PCBARev> subfolder inside it.
                if (!newPCBStruct.IsFirstRev)
                {
                    if (!Directory.Exists(l_strFinalPath))
                    {
                        MessageBox.Show("The folder '" + l_strFinalPath + "' doesn't exists : can not create folder C60 neither copy Capture project.\nPlease do it manually", "Add PCB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        bError = true;
                    }
                    else
                    {
                        l_strFinalPath = l_strFinalPath.TrimEnd('\\') + @"\C60_" + newPCBStruct.PCBARev;
                    }
                }
                if (!bError)
                {
                    // An existing target folder stops everything, so a new record never writes
                    // into an older revision's folder.
                    if (Directory.Exists(l_strFinalPath))
                    {
                        MessageBox.Show("Folder : '" + l_strFinalPath + "' already exists, sub-folders can not be created", "Add PCB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        if (MessageBox.Show("Do you want to create the folder '" + l_strFinalPath + "' with its sub-folder", "Add PCB", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Directory.CreateDirectory(l_strFinalPath);
                            // Only a first revision gets the A60 and allegro subfolders; later
                            // revisions keep their schematic files directly in the C60_ folder.
                            if (newPCBStruct.IsFirstRev)
                            {
                                Directory.CreateDirectory(l_strFinalPath + @"\A60");
                                Directory.CreateDirectory(l_strFinalPath + @"\allegro");
                            }
                            // The prompt text depends on whether the record was copied: a plain
                            // add offers the template project, a copy offers the source PCBA's
                            // project.
                            String l_strInfoTxt = x_sourcePCBToCopy == null ? "Do you want to create the Capture source project ?" : "Do you want to copy the Capture source project from " + x_sourcePCBToCopy + " (you will have to update the Title Block Manually)?";
                            if (MessageBox.Show(l_strInfoTxt, "Add PCBA", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                if (newPCBStruct.IsFirstRev)
                                {
                                    // Only FileNotFoundException is caught; other IO errors, such
                                    // as a destination file that already exists, leave this method
                                    // and skip the remaining copies.
                                    try
                                    {
                                        if (x_sourcePCBToCopy == null)
                                        {
                                            // The template .dsn and .opj are copied under the new
                                            // PCBA name with an _A60 suffix; only the .opj is then
                                            // rewritten, replacing the template's placeholder
                                            // names with the new full names.
                                            File.Copy(@"L:\PCB_lib\pcbenv\capture\new_jalvevik_pcb_01a_A60.DSN", l_strFinalPath + @"\A60\" + newPCBStruct.PCBAFullName + "_A60.dsn");
                                            File.Copy(@"L:\PCB_lib\pcbenv\capture\new_jalvevik_pcb_01a_A60.opj", l_strFinalPath + @"\A60\" + newPCBStruct.PCBAFullName + "_A60.opj");
                                            Dictionary<String, String> l_Repl = new Dictionary<String, String> {{"new_jalvevik_pcb_01A", newPCBStruct.PCBAFullName}, {"new_jalvevik_pcb", newPCBStruct.PCBFullName}};
                                            Utils.FindAndReplace(l_strFinalPath + @"\A60\" + newPCBStruct.PCBAFullName + "_A60.opj", l_Repl);
                                        }
                                        else
                                        {
                                            PCBStruct l_CopyFromPCBStruct = new PCBStruct(x_sourcePCBToCopy);
                                            // The source's folder comes from its stored Path
                                            // column, not from FormatPath, so copies work even if
                                            // the source sits outside the standard layout.
                                            DataTable dt = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] { "Path" }, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_sourcePCBToCopy)), Access.Select);
                                            if (dt.Rows.Count > 0)
                                            {
                                                String l_strSourcePCBPath = dt.Rows[0]["Path"].ToString();
                                                String l_strDestPath = l_strFinalPath + @"\A60\" + newPCBStruct.PCBAFullName + "_A60.dsn";
                                                String l_strSourceFile = l_strSourcePCBPath + l_CopyFromPCBStruct.PCBAFullName + "_A60";
                                                // The source's files are looked up first with the
                                                // _A60 suffix (first revision) and then with _C60.
                                                // Only the .dsn is tested; the .opj is assumed to
                                                // use the same suffix.
                                                if (!File.Exists(l_strSourceFile + ".dsn"))
                                                    l_strSourceFile = l_strSourcePCBPath + l_CopyFromPCBStruct.PCBAFullName + "_C60";


                                                File.Copy(l_strSourceFile + ".dsn", l_strDestPath);
                                                // Clears attributes carried over from the source
                                                // file, such as read-only, so the copy can be
                                                // changed afterwards.
                                                File.SetAttributes(l_strDestPath, FileAttributes.Normal);
                                                l_strDestPath = l_strFinalPath + @"\A60\" + newPCBStruct.PCBAFullName + "_A60.opj";
                                                File.Copy(l_strSourceFile + ".opj", l_strDestPath);
                                                File.SetAttributes(l_strDestPath, FileAttributes.Normal);
                                                // Builds the source's relative folder, either
                                                // PCBFullName\A60 or PCBFullName\C60_<rev>, so
                                                // references to it inside the .opj can be rewritten
                                                // to the new folder.
                                                String l_strSourcePCBPathFolder = l_CopyFromPCBStruct.PCBFullName + (l_CopyFromPCBStruct.IsFirstRev ? @"\A60" : @"\C60_" + l_CopyFromPCBStruct.PCBARev);

                                                // Both possible source suffixes map to the new _A60
                                                // name, since a first-revision target always uses
                                                // _A60 whatever the source was.
                                                Dictionary<String, String> l_Repl = new Dictionary<String, String>
                                                    {
                                                        {l_CopyFromPCBStruct.PCBAFullName + "_A60", newPCBStruct.PCBAFullName + "_A60"},
                                                        {l_CopyFromPCBStruct.PCBAFullName + "_C60", newPCBStruct.PCBAFullName + "_A60"},
                                                        {l_strSourcePCBPathFolder, newPCBStruct.PCBFullName + @"\A60"}
                                                    };
                                                // The full-name mapping is only added when the names
                                                // differ; adding an identical key and value would be
                                                // a no-op entry.
                                                if (l_CopyFromPCBStruct.PCBFullName != newPCBStruct.PCBFullName) l_Repl.Add(l_CopyFromPCBStruct.PCBFullName, newPCBStruct.PCBFullName);
                                                // Any "Archives" text in the project file is turned
                                                // into "EnCours", so a copy taken from an archived
                                                // PCBA points at the working area.
                                                l_Repl.Add("Archives", "EnCours");

                                                Utils.FindAndReplace(l_strFinalPath + @"\A60\" + newPCBStruct.PCBAFullName + "_A60.opj", l_Repl);
                                            }
                                            else MessageBox.Show("Source path for '" + x_sourcePCBToCopy + "' does not not exist in database, impossible to copy the Capture files", "Add PCB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }

                                        // The three artwork parameter files and the Symbols folder
                                        // are set up for first revisions only, in both the
                                        // template and the copy case. This step still runs when
                                        // the copy branch reported a missing source path.
                                        File.Copy(@"L:\PCB_lib\templates\artwork\params\art_param.txt", l_strFinalPath + @"\allegro\art_param.txt");
                                        File.Copy(@"L:\PCB_lib\templates\artwork\params\ncroutebits.txt", l_strFinalPath + @"\allegro\ncroutebits.txt");
                                        File.Copy(@"L:\PCB_lib\templates\artwork\params\nc_param.txt", l_strFinalPath + @"\allegro\nc_param.txt");
                                        Directory.CreateDirectory(l_strFinalPath + @"\allegro\Symbols");

                                    }
                                    catch (FileNotFoundException exp)
                                    {
                                        MessageBox.Show("File '" + exp.FileName + "' not found.\n" + exp.Message + "'", "File not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    // Same steps as the first-revision branch, but the files go
                                    // straight into the C60_ folder with a _C60 suffix, and no
                                    // allegro files are copied.
                                    try
                                    {
                                        if (x_sourcePCBToCopy == null)
                                        {
                                            File.Copy(@"L:\PCB_lib\pcbenv\capture\new_jalvevik_pcb_01a_A60.DSN", l_strFinalPath + @"\" + newPCBStruct.PCBAFullName + "_C60.dsn");
                                            File.Copy(@"L:\PCB_lib\pcbenv\capture\new_jalvevik_pcb_01a_A60.opj", l_strFinalPath + @"\" + newPCBStruct.PCBAFullName + "_C60.opj");
                                            // The template key includes the _A60 suffix, so the
                                            // template's own name becomes the _C60 name in one
                                            // replacement.
                                            Dictionary<String, String> l_Repl = new Dictionary<String, String> {{"new_jalvevik_pcb_01A_A60", newPCBStruct.PCBAFullName + "_C60"}, {"new_jalvevik_pcb", newPCBStruct.PCBFullName}};
                                            Utils.FindAndReplace(l_strFinalPath + @"\" + newPCBStruct.PCBAFullName + "_C60.opj", l_Repl);
                                        }
                                        else
                                        {
                                            PCBStruct l_CopyFromPCBStruct = new PCBStruct(x_sourcePCBToCopy);
                                            DataTable dt = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] { "Path" }, MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", x_sourcePCBToCopy)), Access.Select);
                                            if (dt.Rows.Count > 0)
                                            {
                                                String l_strSourcePCBPath = dt.Rows[0]["Path"].ToString();
                                                String l_strDestPath = l_strFinalPath + @"\" + newPCBStruct.PCBAFullName + "_C60.dsn";
                                                String l_strSourceFile = l_strSourcePCBPath + l_CopyFromPCBStruct.PCBAFullName + "_A60";
                                                if (!File.Exists(l_strSourceFile + ".dsn"))
                                                    l_strSourceFile = l_strSourcePCBPath + l_CopyFromPCBStruct.PCBAFullName + "_C60";

                                                File.Copy(l_strSourceFile + ".dsn", l_strDestPath);
                                                File.SetAttributes(l_strDestPath, FileAttributes.Normal);
                                                l_strDestPath = l_strFinalPath + @"\" + newPCBStruct.PCBAFullName + "_C60.opj";
                                                File.Copy(l_strSourceFile + ".opj", l_strDestPath);
                                                File.SetAttributes(l_strDestPath, FileAttributes.Normal);
                                                String l_strSourcePCBPathFolder = l_CopyFromPCBStruct.PCBFullName + (l_CopyFromPCBStruct.IsFirstRev ? @"\A60" : @"\C60_" + l_CopyFromPCBStruct.PCBARev);
                                                // Here every mapping targets the _C60 name and the
                                                // folder PCBFullName\C60_<PCBARev> of the new
                                                // revision.
                                                Dictionary<String, String> l_Repl = new Dictionary<String, String>
                                                    {
                                                        {l_CopyFromPCBStruct.PCBAFullName + "_A60", newPCBStruct.PCBAFullName + "_C60"},
                                                        {l_CopyFromPCBStruct.PCBAFullName + "_C60", newPCBStruct.PCBAFullName + "_C60"},
                                                        {l_strSourcePCBPathFolder, newPCBStruct.PCBFullName + @"\C60_" + newPCBStruct.PCBARev}
                                                    };
                                                if (l_CopyFromPCBStruct.PCBFullName != newPCBStruct.PCBFullName) l_Repl.Add(l_CopyFromPCBStruct.PCBFullName, newPCBStruct.PCBFullName);
                                                l_Repl.Add("Archives", "EnCours");

                                                Utils.FindAndReplace(l_strFinalPath + @"\" + newPCBStruct.PCBAFullName + "_C60.opj", l_Repl);
                                            }
                                            else MessageBox.Show("Source path for '" + x_sourcePCBToCopy + "' does not not exist in database, impossible to copy the Capture files", "Add PCB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }
                                    }
                                    catch (FileNotFoundException exp)
                                    {
                                        MessageBox.Show("File '" + exp.FileName + "' not found.\n" + exp.Message + "'", "File not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else MessageBox.Show("Directory and files copy is not created due to non standard PCB name, you'll have to do it manually", "Add PCB", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Refreshes the PCBA list, every open PCBADetails window and every open PCBAStockDetails
        /// window. It runs only for users with Update rights, or with PCBA rights who are the
        /// Designer of the selected row; everyone else gets no refresh.
        /// </summary>
        public void ActionOnRefreshPCBA(bool x_displayWarningPCBAnotprotected)
        {
            if (Global.UserAccess.Update || (Global.UserAccess.PCBA && (Global.UserAccess.Username == m_Main.MTabPCBA.GetSelectedValue("Designer"))))
            {
                // The warning is optional so callers such as the Import BOM button can refresh
                // quietly after routine changes.
                if (x_displayWarningPCBAnotprotected)
                {
                    // warning for PCBA archived but not protected
                    String[] l_strListPCB = m_Main.RequestSimplifier.WarningPCBAnotProtected("The PCBA '$PCB' is archived but not protected", Global.UserAccess.Username);
                    // The message is pluralised from the count. One entry gives "There is 1 PCBA
                    // which is archived ... re-protect it"; three give "There are 3 PCBAs which
                    // are archived ... re-protect them".
                    if (l_strListPCB.Length > 0)
                    {
                        MessageDetails.Show("Notification PCBA",
                                            String.Format("There {0} {1} PCBA{2} which {3} archived\nand left unprotected, don't forget to re-protect {4}", l_strListPCB.Length > 1 ? "are" : "is",
                                                          l_strListPCB.Length, l_strListPCB.Length > 1 ? "s" : "", l_strListPCB.Length > 1 ? "are" : "is", l_strListPCB.Length > 1 ? "them" : "it"), l_strListPCB,
                                            MessageBoxIcon.Exclamation, false, MessageBoxButtons.OK);
                    }
                }
                if (m_Main.MTabPCBA != null) m_Main.MTabPCBA.RefreshList();
                // OfType filters the live open-form collection, so windows of other types are
                // untouched and zero matches simply does nothing.
                foreach (PCBADetails childForm in Application.OpenForms.OfType<PCBADetails>())
                {
                    childForm.RefreshLists();
                }

                // Update PCBA stock view list
                foreach (PCBAStockDetails childForm in Application.OpenForms.OfType<PCBAStockDetails>())
                {
                    // Stock views are updated with false rather than fully re-opened.
                    childForm.UpdateParams(false);
                }
            }
        }

        /// <summary>
        /// Fills the form's Schematic PDF field from the PCBA's stored Path folder. It looks for
        /// files matching *a60*.pdf first and falls back to *c60*.pdf only when none match.
        /// </summary>
        private void GuessSchematicPDF(String x_strPCB)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                // TrimEnd removes the trailing backslash that FormatPath always adds, so the
                // folder test and the message show a plain folder path.
                String l_strDir = m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Path").TrimEnd('\\');
                if (Directory.Exists(l_strDir))
                {
                    String[] PDFFiles = Directory.GetFiles(l_strDir, "*a60*.pdf");
                    String l_strFinalPath = "";
                    Dictionary<int, String> l_listFiles = new Dictionary<int, String>();
                    if (PDFFiles.Length == 0)
                    {
                        PDFFiles = Directory.GetFiles(l_strDir, "*c60*.pdf");
                        if (PDFFiles.Length == 0)
                        {
                            MessageBox.Show("No schematics PDF found in " + l_strDir, "Get schematic", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    if (PDFFiles.Length != 0)
                    {
                        // With several matches the user picks from bare file names, while the
                        // dictionary keeps index-to-full-path, because the array itself is
                        // overwritten with the names.
                        if (PDFFiles.Length > 1)
                        {
                            for (int iFile = 0; iFile < PDFFiles.Length; iFile++)
                            {
                                l_listFiles.Add(iFile, PDFFiles[iFile]);
                                PDFFiles[iFile] = System.IO.Path.GetFileName(PDFFiles[iFile]);
                            }
                            int iRowIndexSelected = ListMessage.Show("Get schematic", "Please choose one schematic PDF", PDFFiles, MessageBoxIcon.Question);
                            // A negative index means the list was dismissed; l_strFinalPath stays
                            // empty and the field is not changed.
                            if (iRowIndexSelected > -1)
                            {
                                l_strFinalPath = l_listFiles[iRowIndexSelected];
                            }
                        }
                        else
                        {
                            // A single match still needs confirmation; anything but OK returns
                            // without touching the form.
                            if (MessageBox.Show("Get the file " + System.IO.Path.GetFileName(PDFFiles[0]) + " ?", "Get schematic", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;
                            l_strFinalPath = PDFFiles[0];
                        }
                        if (l_strFinalPath != "")
                        {
                            m_Main.FormAdd.SetValue("PCBAssembly", "Schematic PDF", l_strFinalPath);
                            m_Main.FormAdd.DataChanged = true;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Path '" + l_strDir + "' not found", "Get schematic", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("PCBA not found in database", "Get schematic", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills Layout PDF from the board's allegro folder. It picks a subfolder whose name starts
        /// with PCBFullName, then takes the first PDF in its PDF subfolder that starts with the
        /// same name.
        /// </summary>
        private void GuessLayoutPDF(String x_strPCB)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                // The stored Path ends in the revision folder, so its parent is the board folder.
                // For example, root\N\C60_R\ becomes root\N, and the search then runs in
                // root\N\allegro.
                String l_strLayoutDir = Directory.GetParent(m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Path").TrimEnd('\\')).FullName.TrimEnd('\\');
                PCBStruct l_PCBStruct = new PCBStruct(x_strPCB);

                l_strLayoutDir += @"\allegro";
                // A missing allegro folder is treated like an empty folder, so both lead to the
                // same "no directory" message.
                String[] l_dirArray = Directory.Exists(l_strLayoutDir) ? Directory.GetDirectories(l_strLayoutDir, l_PCBStruct.PCBFullName + "*") : new String[0];
                if (l_dirArray.Length > 0)
                {
                    String l_strFinalDir;
                    Dictionary<int, String> l_listDir = new Dictionary<int, String>();
                    // Unlike the schematic case, a single folder is used without asking; the list
                    // is shown only when there are several.
                    if (l_dirArray.Length > 1)
                    {
                        for (int iFile = 0; iFile < l_dirArray.Length; iFile++) l_listDir.Add(iFile, l_dirArray[iFile]);
                        int iRowIndexSelected = ListMessage.Show("Get layout PDF", "Please choose a board directory", l_dirArray, MessageBoxIcon.Question);
                        if (iRowIndexSelected > -1) l_strFinalDir = l_listDir[iRowIndexSelected];
                        else return;
                    }
                    else l_strFinalDir = l_dirArray[0];
                    // Only the first matching PDF is offered, even when several match.
                    String[] PDFFiles = Directory.GetFiles(l_strFinalDir + @"\PDF", l_PCBStruct.PCBFullName + "*.pdf");
                    if (PDFFiles.Length == 0)
                    {
                        MessageBox.Show("No layout PDF found in " + l_strFinalDir + @"\PDF", "Get layout PDF", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        if (MessageBox.Show("Get the file " + System.IO.Path.GetFileName(PDFFiles[0]) + " ?", "Get layout PDF", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) return;
                        m_Main.FormAdd.SetValue("PCBAssembly", "Layout PDF", PDFFiles[0]);
                        m_Main.FormAdd.DataChanged = true;
                    }
                }
                else
                {
                    MessageBox.Show("No directory '" + l_strLayoutDir + @"\" + l_PCBStruct.PCBFullName + "*' has been found", "Get layout PDF", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("PCBA not found in database", "Get Tech. File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same folder lookup as GuessLayoutPDF, but it searches the chosen board folder itself for
        /// *a56*.pdf and stores the first match in the tech file field.
        /// </summary>
        private void GuessTechFilePDF(String x_strPCB)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                String l_strTechDir = Directory.GetParent(m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Path").TrimEnd('\\')).FullName.TrimEnd('\\');
                PCBStruct l_PCBStruct = new PCBStruct(x_strPCB);

                l_strTechDir += @"\allegro";
                String[] l_dirArray = Directory.Exists(l_strTechDir) ? Directory.GetDirectories(l_strTechDir, l_PCBStruct.PCBFullName + "*") : new String[0];
                if (l_dirArray.Length > 0)
                {
                    String l_strFinalDir;
                    Dictionary<int, String> l_listDir = new Dictionary<int, String>();
                    if (l_dirArray.Length > 1)
                    {
                        for (int iFile = 0; iFile < l_dirArray.Length; iFile++) l_listDir.Add(iFile, l_dirArray[iFile]);
                        int iRowIndexSelected = ListMessage.Show("Get Tech. File", "Please choose a board directory", l_dirArray, MessageBoxIcon.Question);
                        if (iRowIndexSelected > -1) l_strFinalDir = l_listDir[iRowIndexSelected];
                        else return;
                    }
                    else l_strFinalDir = l_dirArray[0];
                    // Searched directly in the board folder, not in its PDF subfolder as for the
                    // layout.
                    String[] PDFFiles = Directory.GetFiles(l_strFinalDir, "*a56*.pdf");
                    if (PDFFiles.Length == 0)
                    {
                        MessageBox.Show("No tech file found in " + l_strFinalDir, "Get Tech. File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        if (MessageBox.Show("Get the file " + System.IO.Path.GetFileName(PDFFiles[0]) + " ?", "Get Tech. File", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) return;
                        m_Main.FormAdd.SetValue("PCBAssembly", "PCB tech file", PDFFiles[0]);
                        m_Main.FormAdd.DataChanged = true;
                    }
                }
                else MessageBox.Show("No directory '" + l_strTechDir + @"\" + l_PCBStruct.PCBFullName + "*' has been found", "Get Tech. File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show("PCBA not found in database", "Get Tech. File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prompts for a project name, inserts it into Projects when it is new, and returns the
        /// typed name (empty on cancel). The name is returned even when it already existed, and the
        /// caller uses any non-empty return.
        /// </summary>
        private string AddProject()
        {
            object l_objProject = Tools.CustomMessage.InputMessage.Show("Enter the new name for the project", "", "Add Project", false, 0, true, false, true);
            // A null result from the input box becomes an empty string, so callers only need to
            // test for empty.
            String l_strProject = l_objProject != null ? l_objProject.ToString() : "";
            if (l_strProject != "" && l_strProject != null)
            {
                if (m_Main.RequestSimplifier.FieldValueExists("Projects", "Project", l_strProject))
                {
                    MessageBox.Show("This project already exist\nCan't add it", "Error project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.InsertInTable("Projects", new[] { "Project=" + l_strProject }), Access.Delete);
                }
            }
            return l_strProject;
        }

        // Set the PCB revision
        private void SetRevision(String x_strDefaultPCB)
        {
            // The revision dialog starts from the PCB name currently in the form; a null result
            // means the dialog was cancelled and nothing changes.
            PCBStruct l_PCBStruct = PCBRevision.Show(x_strDefaultPCB, m_Main.DVPELEC);
            if (l_PCBStruct != null)
            {
                m_Main.FormAdd.SetValue("PCBAssembly", "PCB", l_PCBStruct.PCBAFullName);
                m_Main.FormAdd.SetValue("PCBAssembly", "Revision", l_PCBStruct.PCBARev);
                // Path is recomputed from the chosen revision so it stays consistent with the new
                // PCB name and Revision.
                m_Main.FormAdd.SetValue("PCBAssembly", "Path", FormatPath(l_PCBStruct));
                m_Main.FormAdd.DataChanged = true;
            }
        }

        /// <summary>
        /// Builds the standard folder for a PCBA under a fixed root. A first revision gives
        /// root\PCBFullName\A60\; a later one with revision R gives root\PCBFullName\C60_R\. A null
        /// struct returns the bare root. The result always ends in a backslash, which
        /// CheckPCBAValue's comparison relies on.
        /// </summary>
        private static String FormatPath(PCBStruct x_pcb)
        {
            String l_strRealPath = @"V:\EnCours\";
            if (x_pcb != null)
            {
                l_strRealPath += x_pcb.IsFirstRev ? x_pcb.PCBFullName + @"\A60\" : x_pcb.PCBFullName + @"\C60_" + x_pcb.PCBARev + @"\";
            }
            return l_strRealPath;
        }

        //Condition Checked on Validation: return true if validated the normal way or update with error, false if canceled and argument to update the value
        private bool CheckPCBAValue()
        {
            // An empty PCB field always blocks the send. A name PCBStruct rejects, or one that is
            // not in canonical form, only warns and may continue. A valid name has its Path
            // checked against FormatPath.
            String l_strPCBName = m_Main.FormAdd.GetValue("PCBAssembly", "PCB");
            if (l_strPCBName == "")
            {
                MessageBox.Show("PCBA must be filled", "Add PCB", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            PCBStruct l_PCBStruct = new PCBStruct(l_strPCBName);
            // A name that parses but differs from PCBAFullName (different spelling of the same
            // parts) is treated as non-standard.
            if (!l_PCBStruct.IsValid || l_strPCBName != l_PCBStruct.PCBAFullName)
            {
                if (MessageBox.Show("The PCBA name does not meet the standard syntax." +
                                    "\nThe standard syntax is : DPNCAAA_BB_CCD." +
                                    "\nFolders and Capture/Allegro files will not be created." +
                                    "\nCheck also that path is correct.\nContinue anyway ?", "Add/Modify PCB",
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    return false;
            }
            else
            {
                String l_strPCBPath = m_Main.FormAdd.GetValue("PCBAssembly", "Path");
                String l_strRealPath = FormatPath(l_PCBStruct);

                // The comparison is exact text, so a path that differs only in letter case or a
                // missing trailing backslash still triggers the prompt.
                if (l_strRealPath != l_strPCBPath)
                {
                    switch (MessageBox.Show("The PCBA path '" + l_strPCBPath + "' differs from the PCBA structure of '" + l_strPCBName +
                                            "', do you want to replace the current path with the PCBA correct one (Yes), continue with the current path (No) or cancel ?",
                                            "Add/Modify PCB",
                                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        // Yes rewrites Path to the standard one, No keeps the typed path, and
                        // Cancel or closing the dialog refuses the send.
                        case DialogResult.Yes:
                            m_Main.FormAdd.SetValue("PCBAssembly", "Path", l_strRealPath);
                            break;
                        case DialogResult.No:
                            break;
                        default:
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Opens the tech file PDF stored for the PCBA. When the allegro folder has more than one
        /// board file, the user can pick a board instead; with zero or one board file the stored
        /// path is opened as is.
        /// </summary>
        private void OpenPCBTechFile(String x_strPCB)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                String sPath = m_Main.RequestSimplifier.DataPCBA(x_strPCB, "PCB tech file");
                // GetParent on a path ending in a backslash returns the folder itself, so two
                // calls climb one real level. For example, root\N\A60\ gives root\N\A60, then
                // root\N, then root\N\allegro.
                String l_strPCBDir = Directory.GetParent(Directory.GetParent(m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Path")).FullName).FullName + @"\allegro";
                if (Directory.Exists(l_strPCBDir))
                {
                    // Only .brd files directly in the allegro folder are counted, not those in its
                    // board subfolders.
                    string[] l_strFiles = Directory.GetFiles(l_strPCBDir, "*.brd");
                    if (l_strFiles.Length > 1)
                    {
                        switch (MessageBox.Show(
                            "More than 1 board file found for the PCBA " + x_strPCB + "\nDo you want to choose one of them (YES), or open the default path (NO)", "Tech. file",
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                        {
                            case DialogResult.Yes:
                                String[] l_strFileNames = new String[l_strFiles.Length];
                                for (int IndexFile = 0; IndexFile < l_strFiles.Length; IndexFile++)
                                {
                                    l_strFileNames[IndexFile] = Path.GetFileNameWithoutExtension(l_strFiles[IndexFile]);
                                }
                                int iRowIndex = ListMessage.Show("Tech file.", "Please select a PCB in the list", l_strFileNames, MessageBoxIcon.Question);
                                if (iRowIndex >= 0)
                                {
                                    // For a chosen board B the file opened is allegro\B\B-A56-PCB
                                    // technical specification.pdf, built by name and not checked
                                    // for existence.
                                    sPath = l_strPCBDir + @"\" + l_strFileNames[iRowIndex] + @"\" + l_strFileNames[iRowIndex] + @"-A56-PCB technical specification.pdf";
                                }
                                else
                                {
                                    sPath = null;
                                }
                                break;
                            case DialogResult.No: // Open PDF
                                break;
                            // Cancel, like an empty pick from the list, sets the path to null so
                            // nothing is opened.
                            default: // cancel
                                sPath = null;
                                break;
                        }
                    }
                }
                if (sPath != null)
                {
                    Utils.OpenFile(sPath);
                }
            }
            else
            {
                MessageBox.Show("PCB not found, please select a PCB in the list", "Open PDF", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same flow as OpenPCBTechFile but for the layout: the stored Layout PDF path by default,
        /// or allegro\B\pdf\B.pdf for a chosen board B.
        /// </summary>
        private void OpenPCBLayout(String x_strPCB)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", x_strPCB))
            {
                String sPath = m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Layout PDF");
                String l_strPCBDir = Directory.GetParent(Directory.GetParent(m_Main.RequestSimplifier.DataPCBA(x_strPCB, "Path")).FullName).FullName + @"\allegro";
                if (Directory.Exists(l_strPCBDir))
                {
                    string[] l_strFiles = Directory.GetFiles(l_strPCBDir, "*.brd");
                    if (l_strFiles.Length > 1)
                    {
                        switch (MessageBox.Show(
                            "More than 1 board file found for the PCBA " + x_strPCB + "\nDo you want to choose one of them (YES), or open the default path (NO)", "Tech. file",
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                        {
                            case DialogResult.Yes:
                                String[] l_strFileNames = new String[l_strFiles.Length];
                                for (int IndexFile = 0; IndexFile < l_strFiles.Length; IndexFile++)
                                {
                                    l_strFileNames[IndexFile] = Path.GetFileNameWithoutExtension(l_strFiles[IndexFile]);
                                }
                                int iRowIndex = ListMessage.Show("Layout", "Please select a PCB in the list", l_strFileNames, MessageBoxIcon.Question);
                                if (iRowIndex >= 0)
                                {
                                    sPath = l_strPCBDir + @"\" + l_strFileNames[iRowIndex] + @"\pdf\"+ l_strFileNames[iRowIndex] +".pdf";
                                }
                                else
                                {
                                    sPath = null;
                                }
                                break;
                            case DialogResult.No: // Open PDF
                                break;
                            default: // cancel
                                sPath = null;
                                break;
                        }
                    }
                }
                if (sPath != null)
                {
                    Utils.OpenFile(sPath);
                }
            }
            else
            {
                MessageBox.Show("PCB not found, please select a PCB in the list", "Open PDF", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Button Area Initialization
        // PCBA DataView tab InitButtonArea
        public List<STParamsButton> InitButtonAreaPCBAView(String x_pcba)
        {
            // Buttons for the view form. Each delegate captures x_pcba, so they act on the viewed
            // record even if the list selection changes meanwhile.
            List<STParamsButton> stButtonArea = new List<STParamsButton>();

            // Indexes 0 to 4 give the display order; the relative width values are passed to the
            // button area unchanged.
            stButtonArea.Add(new STParamsButton() { m_ActButton = delegate { m_Main.m_ActSearchPNinPCBA.PCBADetails(x_pcba); }, m_bEnable = true, m_iIndex = 0, m_strBtnText = "View BOM", m_strToolTipText = "View the BOM of the selected PCBA", m_relWidth = -15, m_icon = Resources.ViewBOM });
            stButtonArea.Add(new STParamsButton() { m_ActButton = delegate { Utils.OpenFile(m_Main.RequestSimplifier.DataPCBA(x_pcba, "Schematic PDF")); }, m_bEnable = true, m_iIndex = 1, m_strBtnText = "Schematic PDF", m_strToolTipText = "Open the Schematic PDF", m_relWidth = -35, m_icon = Resources.Pdf });
            stButtonArea.Add(new STParamsButton() { m_ActButton = delegate { OpenPCBLayout(x_pcba); }, m_bEnable = true, m_iIndex = 2, m_strBtnText = "Layout PDF", m_strToolTipText = "Open the Layout PDF", m_relWidth = -35, m_icon = Resources.Pdf });
            stButtonArea.Add(new STParamsButton() { m_ActButton = delegate { OpenPCBTechFile(x_pcba); }, m_bEnable = true, m_iIndex = 3, m_strBtnText = "Tech. file", m_strToolTipText = "Open the technical file PDF", m_relWidth = -35, m_icon = Resources.Pdf });
            stButtonArea.Add(new STParamsButton() { m_ActButton = delegate { Utils.OpenFile(m_Main.RequestSimplifier.DataPCBA(x_pcba, "Path")); }, m_bEnable = true, m_iIndex = 4, m_strBtnText = "Folder...", m_strToolTipText = "Open the schematics folder", m_relWidth = -50, m_icon = Resources.Folder });

            return stButtonArea;
        }
        // PCBA QueryBuilder list initialization
        public List<STParamsButton> InitListPCBATabButtonArea()
        {
            // Buttons for the main PCBA list tab, indexes 0 to 20. Each delegate reads the list's
            // selected PCB when clicked, so one list built at start-up follows later selections.
            List<STParamsButton> stButtonArea = new List<STParamsButton>();

            // Add passes no navigation list and no extra fields, so the form has only the base
            // PCBA fields.
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { AddPCBA(null); }, m_bEnable = true, m_iIndex = 0, m_strBtnText = "Add PCBA", m_strToolTipText = "Add a new PCBA", m_icon = Resources.Add });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { ModifyPCBA(m_Main.MTabPCBA.GetSelectedValue("PCB"), null); }, m_bEnable = true, m_iIndex = 1, m_strBtnText = "Modify PCBA (C+DClic)", m_strToolTipText = "Modify the selected PCBA", m_icon = Resources.EditDoc });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { DeletePCBA(m_Main.MTabPCBA.GetSelectedValue("PCB")); }, m_bEnable = true, m_iIndex = 2, m_strBtnText = "Delete PCBA", m_strToolTipText = "Delete the selected PCBA", m_icon = Resources.Remove });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { ViewPCBA(m_Main.MTabPCBA.GetSelectedValue("PCB"), m_Main.MTabPCBA.GetList()); }, m_bEnable = true, m_iIndex = 3, m_strBtnText = "View PCBA", m_strToolTipText = "View the selected PCBA properties", m_relWidth = -15, m_icon = Resources.ViewDoc });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { CopyPCBA(m_Main.MTabPCBA.GetSelectedValue("PCB")); }, m_bEnable = true, m_iIndex = 4, m_strBtnText = "Copy PCBA", m_strToolTipText = "Copy the selected PCBA to a new one", m_relWidth = -15, m_icon = Resources.Copy });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { m_Main.m_ActSearchPNinPCBA.PCBADetails(m_Main.MTabPCBA.GetSelectedValue("PCB")); }, m_bEnable = true, m_iIndex = 5, m_strBtnText = "View BOM  (DClic)", m_strToolTipText = "View the BOM of the selected PCBA", m_relWidth = -15, m_icon = Resources.ViewBOM });
            // The list is refreshed when ImportBom returns true, without the
            // unprotected-archive warning.
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { if (m_Main.m_ActPCBADetails.ImportBom(m_Main.MTabPCBA.GetSelectedValue("PCB"))) ActionOnRefreshPCBA(false); }, m_bEnable = true, m_iIndex = 6, m_strBtnText = "Import BOM PN", m_strToolTipText = "Import a new PN BOM issued from ORCAD CIS into the selected PCBA", m_relWidth = -5, m_icon = Resources.Import });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { m_Main.m_ActPCBADetails.ExportBom(m_Main.MTabPCBA.GetSelectedValue("PCB")); }, m_bEnable = true, m_iIndex = 7, m_strBtnText = "Export BOM PN/MPN", m_strToolTipText = "Export the full MPN BOM (production use) of the selected PCBA", m_relWidth = -5, m_icon = Resources.Export });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { m_Main.m_ActPCBADetails.DeleteBom(m_Main.MTabPCBA.GetSelectedValue("PCB"), true); }, m_bEnable = true, m_iIndex = 8, m_strBtnText = "Delete BOM", m_strToolTipText = "Delete the BOM attached to the selected PCBA", m_relWidth = -5, m_icon = Resources.DeleteBOM });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { m_Main.m_ActPCBAStockDetails.MfrOrderPCBA(m_Main.MTabPCBA.GetSelectedValue("PCB")); }, m_bEnable = true, m_iIndex = 9, m_strBtnText = "Manufacturing order", m_strToolTipText = "Open the manufacturing order window", m_relWidth = -15, m_icon = Resources.Manufacturing });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { m_Main.m_ActPCBADetails.PCBAStockView(m_Main.MTabPCBA.GetSelectedValue("PCB")); }, m_bEnable = true, m_iIndex = 10, m_strBtnText = "Stock view", m_strToolTipText = "Open the current stock view for the selected PCBA", m_relWidth = -15, m_icon = Resources.Stock });
            // A disabled, hidden button with an empty action keeps index 11 filled in the
            // sequence.
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { }, m_bEnable = false, m_iIndex = 11, m_strBtnText = "Hidden button", m_relWidth = -15, m_bHide = true });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate
            {
                // The list is only refreshed when ToggleProtect reports a change, and the
                // unprotected-archive warning is not shown here.
                if (m_Main.m_ActPCBADetails.ToggleProtect(m_Main.MTabPCBA.GetSelectedValue("PCB"), true))
                {
                    m_Main.MTabPCBA.RefreshList();
                }
            }, m_bEnable = true, m_iIndex = 12, m_strBtnText = "Protect Folder", m_strToolTipText = "Unprotect/Reprotect the selected archived PCBA folder", m_icon = Resources.padlock, m_relWidth = -25 });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate
            {
                if (m_Main.m_ActPCBADetails.ToggleArchive(m_Main.MTabPCBA.GetSelectedValue("PCB")))
                {
                    m_Main.MTabPCBA.RefreshList();
                }
            }, m_bEnable = true, m_iIndex = 13, m_strBtnText = "Archive PCBA", m_strToolTipText = "Archive/Unarchive the PCBA", m_icon = Resources.safe, m_relWidth = -25 });
            // Only forwards the selected PCB; the rights logic is in the details action object.
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { m_Main.m_ActPCBADetails.SetGrelecRights(m_Main.MTabPCBA.GetSelectedValue("PCB")); }, m_bEnable = true, m_iIndex = 14, m_strBtnText = "Set Rights", m_strToolTipText = "Set GRELEC rights to the PCBA", m_relWidth = -25 });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate {Utils.OpenFile(m_Main.RequestSimplifier.DataPCBA(m_Main.MTabPCBA.GetSelectedValue("PCB"), "Schematic PDF"));}, m_bEnable = true, m_iIndex = 15, m_strBtnText = "Schematic PDF", m_strToolTipText = "Open the Schematic PDF", m_relWidth = -35, m_icon = Resources.Pdf });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate {OpenPCBLayout(m_Main.MTabPCBA.GetSelectedValue("PCB"));}, m_bEnable = true, m_iIndex = 16, m_strBtnText = "Layout PDF", m_strToolTipText = "Open the Layout PDF", m_relWidth = -35, m_icon = Resources.Pdf });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate {OpenPCBTechFile(m_Main.MTabPCBA.GetSelectedValue("PCB"));}, m_bEnable = true, m_iIndex = 17, m_strBtnText = "Tech. file", m_strToolTipText = "Open the technical file PDF", m_relWidth = -35, m_icon = Resources.Pdf });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { m_Main.m_ActPCBADetails.OpenCapture(m_Main.MTabPCBA.GetSelectedValue("PCB")); }, m_bEnable = true, m_iIndex = 18, m_strBtnText = "Capture...", m_strToolTipText = "Open Schematics with Capture", m_relWidth = -50, m_icon = Resources.Capture });
            // Opens the board file with the editor whose path is the install folder joined with
            // the application name from the parameters.
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { Utils.OpenFileWithApp(m_Main.RequestSimplifier.AllegroBoardPathPCBA(m_Main.MTabPCBA.GetSelectedValue("PCB")), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.Allegro); }, m_bEnable = true, m_iIndex = 19, m_strBtnText = "Allegro...", m_strToolTipText = "Open PCB with Allegro editor", m_relWidth = -50, m_icon = Resources.Allegro });
            stButtonArea.Add(new STParamsButton { m_ActButton = delegate { Utils.OpenFile(m_Main.RequestSimplifier.DataPCBA(m_Main.MTabPCBA.GetSelectedValue("PCB"), "Path")); }, m_bEnable = true, m_iIndex = 20, m_strBtnText = "Folder...", m_strToolTipText = "Open the schematics folder", m_relWidth = -50, m_icon = Resources.Folder });

            return stButtonArea;
        }
        #endregion

        #region List Initialization
        // Initialize the PCB list
        public ActionSQlList InitActionListTabPCBA()
        {
            // List handlers for the PCBA tab. Control-double-click (also shown on the Modify
            // button's label) opens the modify form, a plain double-click opens the BOM details,
            // and both data binding and selection change update the button states from the current
            // row.
            return new ActionSQlList
                {
                    m_ActDClickControlSqlList = delegate { ModifyPCBA(m_Main.MTabPCBA.GetSelectedValue("PCB"), null); },
                    m_ActDClickSqlList = delegate { m_Main.m_ActSearchPNinPCBA.PCBADetails(m_Main.MTabPCBA.GetSelectedValue("PCB")); },
                    m_ActDataBinded = delegate
                    {
                        m_Main.ChangeButtonStatePCBA();
                    },
                    m_ActSelectedIndexChanged = delegate
                    {
                        m_Main.ChangeButtonStatePCBA();
                    }
                };
        }
        #endregion
    }
}
