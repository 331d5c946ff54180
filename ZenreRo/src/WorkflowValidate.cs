/*
 * Shows a window that lists part numbers, manufacturer part numbers or cases with their workflow
 * status, and lets a user or a librarian move the selected item to another status, reassign it to
 * another librarian or delete it. One filter control per item type builds an SQL condition.
 * RefreshList either hands that condition to the list's own table parameters or, in librarian
 * mode, appends it to a hand-written query that also joins the latest workflow log row. Selecting
 * a row sets CurrentStatus, and EnableButtons then shows only the transitions that fit that status
 * and mode. The validate buttons call ValidatePart, which checks, asks for confirmation, writes
 * the change, sends mail and refreshes related windows. CurrentType chooses the active filter,
 * list parameters, query and bottom buttons, so TypeCheckedChanged must run whenever it changes.
 */
namespace ZenreRo
{
    using GUI;
    using GUI.Params;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Tools;
    using static Tools.ManageMail;
    using static Tools.ManageWorkflow;
    using static Tools.Utils;
    using Type = Tools.ManageWorkflow.Type;
    using CustomMessage = Tools.CustomMessage;

    /// <summary>
    /// The constructor ends by calling Show, so creating an instance also opens the window and the
    /// caller needs no further setup call.
    /// </summary>
    public class WorkflowValidate : FormTemplate
    {
        //======================
        // Initialization
        //======================

        #region Init

        private readonly ManageDataBase m_ConnectedDataBase;
        /// <summary>
        /// Built from m_ConnectedDataBase in the constructor and used for this window's own
        /// lookups: status names, case images, PN/MPN/case links and mail addresses. The
        /// multi-source update in ValidatePart goes through m_Main's RequestSimplifier instead.
        /// </summary>
        private readonly RequestSimplifier m_RequestSimplifier;

        //Buttons
        private readonly CreateButtonArea m_BtnBottom;
        /// <summary>
        /// Created only when the constructor receives a navigation list; otherwise it stays null
        /// and m_PanelBtnTools keeps its design size.
        /// </summary>
        private readonly CreateButtonArea m_BtnTools;
        /// <summary>
        /// Holds the 15 bottom buttons in a fixed order. TypeCheckedChanged enables them by
        /// position (3 to 11 in groups of three per type, 12 for MPN only), so inserting or
        /// reordering entries in InitListButtonBottom changes which buttons get enabled for each
        /// type.
        /// </summary>
        private List<STParamsButton> m_listBtnBottom;

        //Consultation and validation buttons
        private Dictionary<WorkflowStatus, Button> m_dictValidateButton; //Pairs (Workflow Status, validate button)

        //SQL Lists
        private ParamsSqlList[] m_paramSqlList; //Parameters
        /// <summary>
        /// Header height, label spacing and the "Total:" caption for the list are set in
        /// InitSQLList and handed to m_SqlListPart in the constructor.
        /// </summary>
        private ParamsSmartSqlList m_paramSmartSqlList; //Parameters

        //Linked Window
        private readonly MainForm m_Main;

        //Navigation List Tools
        private readonly List<STParamsButton> m_navigationTools;

        //Filter
        private ManageFilter m_filterPN;
        /// <summary>
        /// ResizeComponent places the three filters at the same spot. TypeCheckedChanged makes only
        /// the filter for CurrentType visible, and GetCurrentFilterCondition reads its condition
        /// from that same filter.
        /// </summary>
        private ManageFilter m_filterMPN;
        private ManageFilter m_filterCase;

        //------------

        //Configuration of this window
        private readonly string[] m_user;

        //Actual Type searched
        private Type CurrentType = Type.PN;

        //Initial type
        private readonly Type m_initialType;

        //Actual Workflow Status
        private WorkflowStatus CurrentStatus;

        //Window Size
        private Size m_formSize;

        //Force enter with librarian
        private readonly bool m_forceLibrarian;

        //SQL requests used in librarian mode
        private string[] m_sqlListRequests;
        /// <summary>
        /// The query of m_sqlListRequests that matches CurrentType, chosen in TypeCheckedChanged.
        /// It ends in "WHERE ", so RefreshList can append a condition directly. It is only used
        /// while the librarian checkbox is checked.
        /// </summary>
        private string m_sqlListRequest;

        //Colors of the workflow log viewer
        public static Action<SqlList> TableViewerColorAction = delegate (SqlList x_sql)
        {
            // Passed to the workflow log viewer so that its previous-status and next-status
            // columns use the same WorkflowColors mapping that the constructor applies to the
            // Workflow Status column of the main list.
            x_sql.SetFieldColor("Prev. Status", WorkflowColors);
            x_sql.SetFieldColor("Next Status", WorkflowColors);
        };

        /// <summary>
        /// Sets how far a caller coming from another window restricts this one. None leaves the
        /// link checkbox and the type selection free. Any other value locks the link checkbox and,
        /// unless the type is PN, disables the type selection panel. TypeAndItem also makes the
        /// prefilled item box read-only.
        /// </summary>
        public enum FilteringMode
        {
            None = 0,
            OnlyType = 1,
            TypeAndItem = 2,
        }

        /// <summary>
        /// Each m_iIndex equals the entry's position in the list. Most actions read the selected
        /// row of m_SqlListPart by column name ("Part Number", "ID" or "Case"), so they only work
        /// on the type whose columns are loaded. That is why TypeCheckedChanged disables the
        /// buttons of the other types.
        /// </summary>
        private void InitListButtonBottom()
        {
            m_listBtnBottom = new List<STParamsButton>();
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate
                {
                    // The selected index is saved before the reload and restored afterwards. If
                    // rows were added or removed by the refresh, the selection lands on whatever
                    // row now sits at that index.
                    int l_row = m_SqlListPart.CurrentRowSelect;
                    RefreshList(GetCurrentFilterCondition());
                    m_SqlListPart.GoToRow(l_row, true);
                },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "Refresh",
                m_strToolTipText = "Refresh the current list",
                m_relWidth = -20,
                m_icon = Properties.Resources.Refresh
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate
                {
                    // Skips opening the viewer when the list is empty, because the field values
                    // below are read from the selected row.
                    if (m_SqlListPart.TotalRow > 0)
                    {
                        // Turns the selected item into filter values keyed by filter index,
                        // through GetLogFieldsDictionary with CurrentType.
                        Dictionary<int, string> l_fields = GetLogFieldsDictionary(m_SqlListPart);
                        // The viewer gets m_SqlListPart as its navigation list and the
                        // GetLogFieldsDictionary overload as a callback, so it can rebuild the
                        // prefilled fields when it moves to another row of this list.
                        TableViewer l_viewer = new TableViewer(m_ConnectedDataBase, ManageLog.FilterParams, ManageLog.SqlListParams, null, l_fields, $"{CurrentType} Log", null, null,
                            new NavigationButtons.SqlNavigationListParam(m_SqlListPart, 0), GetLogFieldsDictionary);
                        // Every filter field that was prefilled for this item is made read-only,
                        // so the log viewer stays limited to the item it was opened for.
                        foreach (KeyValuePair<ManageLog.CurrentConditions, int> l_cond in ManageLog.LogFilterIndex)
                            l_viewer.Filter.SetReadOnly(l_cond.Value);
                    }
                },
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "Part",
                m_relWidth = -20,
                m_strToolTipText = "Open the selected Part (PN, MPN or Case) Log File",
                m_icon = Properties.Resources.Log
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate
                {
                    if (m_SqlListPart.TotalRow > 0)
                    {
                        // Same pattern as the Part log button, but it uses the workflow log
                        // parameters and WorkflowLogFilterIndex, and passes TableViewerColorAction
                        // so the status columns are colored.
                        Dictionary<int, string> l_fields = GetWorkflowLogFieldsDictionary(m_SqlListPart);
                        TableViewer l_viewer = new TableViewer(m_ConnectedDataBase, ManageWorkflow.FilterParams, ManageWorkflow.SqlListParams, null, l_fields, $"{CurrentType} Workflow Log", null, TableViewerColorAction,
                            new NavigationButtons.SqlNavigationListParam(m_SqlListPart, 0), GetWorkflowLogFieldsDictionary);
                        foreach (KeyValuePair<ManageWorkflow.CurrentConditions, int> l_cond in WorkflowLogFilterIndex)
                            l_viewer.Filter.SetReadOnly(l_cond.Value);
                    }
                },
                m_bEnable = true,
                m_iIndex = 2,
                m_strBtnText = "Workflow",
                m_relWidth = -20,
                m_strToolTipText = "Open the Workflow History File for the selected Part (PN, MPN or Case)",
                m_icon = Properties.Resources.Log
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { m_Main.m_ActTabPN.ModifyPN(m_SqlListPart.GetData("Part Number")); },
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "Modify PN (C+DClic)",
                m_strToolTipText = "Modify the selected PN",
                m_icon = Properties.Resources.EditDoc
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { m_Main.m_ActTabPN.ViewPartNumber(m_SqlListPart.GetData("Part Number"), m_SqlListPart); },
                m_bEnable = true,
                m_iIndex = 4,
                m_strBtnText = "View PN (S+DClic)",
                m_strToolTipText = "View the selected PN properties",
                m_icon = Properties.Resources.ViewDoc
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { m_Main.m_ActTabPN.PNDetails(m_SqlListPart.GetData("Part Number"), m_SqlListPart, true); },
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "View PN/MPNs (DClic)",
                m_strToolTipText = "View the MPN attached to the selected PN",
                m_icon = Properties.Resources.ViewMPN
            });
            // When the link checkbox is checked, the PN currently shown in m_lblPN is passed along
            // with the MPN ID; otherwise an empty string is passed.
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { m_Main.m_ActTabMPN.ModifyMPN(m_SqlListPart.GetData("ID"), m_chkLink.Checked ? m_lblPN.Text : ""); },
                m_bEnable = true,
                m_iIndex = 6,
                m_strBtnText = "Modify MPN (C+DClic)",
                m_strToolTipText = "Modify the selected MPN",
                m_icon = Properties.Resources.EditDoc
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { m_Main.m_ActTabMPN.ViewMPN(m_SqlListPart.GetData("ID"), m_SqlListPart, m_chkLink.Checked ? m_lblPN.Text : ""); },
                m_bEnable = true,
                m_iIndex = 7,
                m_strBtnText = "View MPN (S+DClic)",
                m_strToolTipText = "View the selected MPN",
                m_icon = Properties.Resources.ViewDoc
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { m_Main.m_ActTabMPN.MPNDetails(m_SqlListPart.GetData("ID"), m_SqlListPart, true); },
                m_bEnable = true,
                m_iIndex = 8,
                m_strBtnText = "Associated PNs (DClic)",
                m_strToolTipText = "Search all PNs with an attachment of the selected MPN",
                m_icon = Properties.Resources.Find
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { m_Main.m_ActTabCase.ModifyCase(m_SqlListPart.GetData("Case")); },
                m_bEnable = true,
                m_iIndex = 9,
                m_strBtnText = "Modify CASE (C+DClic)",
                m_strToolTipText = "Modify the selected Case",
                m_icon = Properties.Resources.EditDoc
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate
                {
                    // Unlike the Shift+double-click path, which passes m_SqlListPart, this button
                    // passes the case tab's own list from the main window for navigation.
                    m_Main.m_ActTabCase.ViewCase(m_SqlListPart.GetData("Case"), m_Main.MTabCase.GetList());
                },
                m_bEnable = true,
                m_iIndex = 10,
                m_strBtnText = "View Case (S+DClic)",
                m_strToolTipText = "View the selected Case",
                m_icon = Properties.Resources.ViewDoc
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { m_Main.m_ActTabCase.SearchCaseInPN(m_SqlListPart.GetData("Case"), m_SqlListPart, true); },
                m_bEnable = true,
                m_iIndex = 11,
                m_strBtnText = "Associated PNs (DClic)",
                m_strToolTipText = "Search all PNs with the selected Case",
                m_icon = Properties.Resources.Find
            });
            // Opens whatever DataSheetMPN returns for the selected MPN ID. TypeCheckedChanged
            // enables this button only while MPNs are listed.
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { OpenFile(m_RequestSimplifier.DataSheetMPN(m_SqlListPart.GetData("ID"))); },
                m_bEnable = true,
                m_iIndex = 12,
                m_strBtnText = "Datasheet MPN",
                m_strToolTipText = "Show the DataSheet(s) of the selected MPN",
                m_icon = Properties.Resources.Pdf
            });
            // Column 1 is used for MPN because column 0 holds the numeric ID and column 1 the Mfr
            // Item No. For PN and Case, column 0 is the part number or case name itself.
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate { SafeClipboard(m_SqlListPart.GetData(CurrentType == Type.MPN ? 1 : 0)); },
                m_bEnable = true,
                m_iIndex = 13,
                m_strBtnText = "Clipboard Item",
                m_strToolTipText = "Copy the selected item (PN, MPN or Case) to the clipboard",
                m_icon = Properties.Resources.Clipboard
            });
            m_listBtnBottom.Add(new STParamsButton()
            {
                m_ActButton = delegate
                {
                    // Passes the current user's librarian flag, so the notification window opens
                    // in the same access mode as the user, whatever the state of this window's
                    // librarian checkbox.
                    WorkflowNotify l_notify = new WorkflowNotify(m_ConnectedDataBase, m_RequestSimplifier, Global.UserAccess.Librarian);
                    l_notify.Show();
                    // RefreshLabels is called after Show, so the labels are filled once the window
                    // exists.
                    l_notify.RefreshLabels();
                },
                m_bEnable = true,
                m_iIndex = 14,
                m_strBtnText = "Workflow Notifications",
                m_strToolTipText = "Display the global status/notifications of all the workflow elements",
                m_icon = Properties.Resources.Workflow
            });
        }

        /// <summary>
        /// Provides the three double-click variants for each type. Ctrl+double-click modifies,
        /// Shift+double-click views, and a plain double-click opens details or associations,
        /// matching the shortcuts shown in the bottom button texts. The selection handler keeps
        /// CurrentStatus, the buttons and the picture in step with the selected row.
        /// </summary>
        public ActionSQlList InitActionList()
        {
            return new ActionSQlList()
            {
                m_ActDClickControlSqlList = delegate
                {
                    switch (CurrentType)
                    {
                        case Type.Case:
                            m_Main.m_ActTabCase.ModifyCase(m_SqlListPart.GetData("Case"));
                            break;
                        case Type.MPN:
                            // The MPN is opened with a null PN here, whereas the bottom Modify MPN
                            // button passes the linked PN label when the link checkbox is checked.
                            m_Main.m_ActTabMPN.ModifyMPN(m_SqlListPart.GetData("ID"), null);
                            break;
                        default:
                            m_Main.m_ActTabPN.ModifyPN(m_SqlListPart.GetData("Part Number"));
                            break;
                    }
                },
                m_ActDClickShiftSqlList = delegate
                {
                    switch (CurrentType)
                    {
                        case Type.Case:
                            m_Main.m_ActTabCase.ViewCase(m_SqlListPart.GetData("Case"), m_SqlListPart);
                            break;
                        case Type.MPN:
                            m_Main.m_ActTabMPN.ViewMPN(m_SqlListPart.GetData("ID"), m_SqlListPart, null);
                            break;
                        default:
                            m_Main.m_ActTabPN.ViewPartNumber(m_SqlListPart.GetData("Part Number"), m_SqlListPart);
                            break;
                    }
                },
                m_ActDClickSqlList = delegate
                {
                    switch (CurrentType)
                    {
                        case Type.Case:
                            m_Main.m_ActTabCase.SearchCaseInPN(m_SqlListPart.GetData("Case"), m_SqlListPart, true);
                            break;
                        case Type.MPN:
                            m_Main.m_ActTabMPN.MPNDetails(m_SqlListPart.GetData("ID"), m_SqlListPart, true);
                            break;
                        default:
                            m_Main.m_ActTabPN.PNDetails(m_SqlListPart.GetData("Part Number"), m_SqlListPart, true);
                            break;
                    }
                },
                m_ActSelectedIndexChanged = delegate
                {
                    // CurrentStatus is set only here. ValidatePart, Reassign and LibrarianChecked
                    // all read it later, so they act on the status of the row selected most
                    // recently.
                    CurrentStatus = m_RequestSimplifier.WorkflowStatus(m_SqlListPart.GetData("Workflow Status"));
                    // Re-evaluates which validation buttons to show for the new row, using the
                    // current librarian mode.
                    EnableButtons(CurrentStatus, m_chkLibrarian.Checked);
                    // The picture always comes from the selected row's Case column. For MPN rows
                    // TypeCheckedChanged has already shown the error image, and an empty path from
                    // the lookup falls back to the error image on the next line.
                    m_picture.ImageLocation = m_RequestSimplifier.GetCaseImagePathFromCase(m_SqlListPart.GetData("Case"));
                    m_picture.SizeMode = PictureBoxSizeMode.Zoom;
                    if (m_picture.ImageLocation == "") m_picture.Image = m_picture.ErrorImage;
                    // The label is updated only while PNs are listed, so it keeps the last
                    // selected PN when the user switches to MPN or Case. SetMPNsFromPN and
                    // SetCaseFromPN filter from that label.
                    if (CurrentType == Type.PN) m_lblPN.Text = m_SqlListPart.GetData("Part Number");
                }
            };
        }

        /// <summary>
        /// Builds three parallel entries in PN, MPN, Case order: table and column parameters used
        /// by RefreshAll in normal mode, and raw queries used in librarian mode. TypeCheckedChanged
        /// indexes both arrays with (int)x_type, so the cast of the type enum must follow this same
        /// order.
        /// </summary>
        private void InitSQLList()
        {
            m_sqlListRequests = new string[3];
            m_paramSqlList = new ParamsSqlList[3];

            //Part Number
            m_paramSqlList[0] = new ParamsSqlList();
            m_paramSqlList[0].Tables = new Table[]
            {
                new Table
                {
                    // The second Column argument runs 0 to 7 across the three tables without
                    // repeats, so the PartType and WorkflowStatus columns take slots 2 and 6
                    // between the PartNumber columns.
                    TableName = "PartNumber",
                    Columns = new Column[]
                    {
                        new Column("Part Number", 0, 100, null),
                        new Column("Short Description", 1, 240, null),
                        new Column("Case", 3, 140, null),
                        new Column("Value", 4, 80, null),
                        new Column("PCB_Footprint", 5, 140, null),
                        new Column("WorkflowUser", 7, 100, null)
                    }
                },
                new Table
                {
                    TableName = "PartType",
                    Columns = new Column[] { new Column("Part Type", 2, 120, null) }
                },
                new Table
                {
                    TableName = "WorkflowStatus",
                    Columns = new Column[] { new Column("Workflow Status", 6, 100, null) }
                }
            };
            // PartType is joined on its text value, while WorkflowStatus is joined on its numeric
            // ID. This mirrors the two LEFT JOINs of the librarian query below.
            m_paramSqlList[0].Associations = new Association[]
            {
                new Association { TableName1 = "PartNumber", Field1 = "Part Type", TableName2 = "PartType", Field2 = "Part Type" },
                new Association { TableName1 = "PartNumber", Field1 = "WorkflowStatus", TableName2 = "WorkflowStatus", Field2 = "ID" }
            };
            // Besides the columns defined in the parameters, the librarian query also selects the
            // log Recipient and the log number as "LOG N°". Reassign reads that column, so
            // Reassign only finds it when the list was loaded in librarian mode.
            m_sqlListRequests[0] = "SELECT `PartNumber`.`Part Number`, `PartNumber`.`Short Description`, `PartNumber`.`Case`, `PartNumber`.`Value`, `PartNumber`.`PCB_Footprint`,`PartNumber`.`WorkflowUser`, ";
            m_sqlListRequests[0] += "`PartType`.`Part Type`, `WorkflowStatus`.`Workflow Status`, LW.`Recipient`, LW.`N°` AS `LOG N°` FROM `PartNumber` ";
            m_sqlListRequests[0] += "LEFT JOIN `PartType` ON `PartNumber`.`Part Type`=`PartType`.`Part Type` ";
            m_sqlListRequests[0] += "LEFT JOIN `WorkflowStatus` ON `PartNumber`.`WorkflowStatus`=`WorkflowStatus`.`ID` ";
            // The derived table LW keeps, for each reference, only the log row with the highest N°
            // among rows of Type 'PN'. For example, if a PN has rows 5, 9 and 14, MAX gives 14 and
            // that row's Recipient is shown. Because this is an INNER JOIN, PNs with no 'PN' log
            // row are left out of the librarian list.
            m_sqlListRequests[0] += "INNER JOIN (SELECT LW1.`Type`, LW1.`Reference`, LW1.`N°`, LW1.`Recipient` FROM `LogWorkflow` LW1 ";
            m_sqlListRequests[0] += " INNER JOIN (SELECT MAX(`N°`) AS `MAXNUM` FROM `LogWorkflow` WHERE `Type`='PN' GROUP BY `Reference`) ";
            m_sqlListRequests[0] += " AS LW2 ON LW1.`N°` = LW2.`MAXNUM`) LW ON `PartNumber`.`Part Number` =  LW.`Reference` ";
            // The query ends with "WHERE " so that RefreshList can append either the filter
            // condition or "1".
            m_sqlListRequests[0] += "WHERE ";

            //Manufacturer Part Number
            m_paramSqlList[1] = new ParamsSqlList();
            // MPN layout: its own columns plus manufacturer name, purchasing status and workflow
            // status, again numbered 0 to 7 without repeats.
            m_paramSqlList[1].Tables = new Table[]
            {
                new Table
                {
                    TableName = "MfrPartNumber",
                    Columns = new Column[]
                    {
                        new Column("ID", 0, 60, null),
                        new Column("Mfr Item No", 1, 200, null),
                        new Column("Comment", 3, 140, null),
                        new Column("PDF", 5, 140, null),
                        new Column("WorkflowUser", 7, 100, null)
                    }
                },
                new Table
                {
                    TableName = "MfrName",
                    Columns = new Column[] { new Column("Manufacturer Name", 2, 180, null) }
                },
                new Table
                {
                    TableName = "PurchasingQualityStatus",
                    Columns = new Column[] { new Column("Purchasing and quality status", 4, 120, null) }
                },
                new Table
                {
                    TableName = "WorkflowStatus",
                    Columns = new Column[] { new Column("Workflow Status", 6, 100, null) }
                }
            };
            // All three lookups join on numeric IDs. The purchasing status key field name contains
            // "&" while the displayed column says "and".
            m_paramSqlList[1].Associations = new Association[]
            {
                new Association { TableName1 = "MfrPartNumber", Field1 = "Manufacturer Name", TableName2 = "MfrName", Field2 = "ID" },
                new Association { TableName1 = "MfrPartNumber", Field1 = "Purchasing & Quality Status", TableName2 = "PurchasingQualityStatus", Field2 = "ID" },
                new Association { TableName1 = "MfrPartNumber", Field1 = "WorkflowStatus", TableName2 = "WorkflowStatus", Field2 = "ID" }
            };
            // Same structure as the PN query, with the MPN ID as the reference matched against the
            // log and Type 'MPN' in the MAX subquery.
            m_sqlListRequests[1] = "SELECT `MfrPartNumber`.`ID`, `MfrPartNumber`.`Mfr Item No`, `MfrPartNumber`.`Comment`, `MfrPartNumber`.`PDF`, `MfrPartNumber`.`WorkflowUser`, ";
            m_sqlListRequests[1] += "`MfrName`.`Manufacturer Name`, `PurchasingQualityStatus`.`Purchasing and quality status`, ";
            m_sqlListRequests[1] += "`WorkflowStatus`.`Workflow Status`, LW.`Recipient`, LW.`N°` AS `LOG N°` FROM `MfrPartNumber` ";
            m_sqlListRequests[1] += "LEFT JOIN `MfrName` ON `MfrPartNumber`.`Manufacturer Name`=`MfrName`.`ID` ";
            m_sqlListRequests[1] += "LEFT JOIN `PurchasingQualityStatus` ON `MfrPartNumber`.`Purchasing & Quality Status`=`PurchasingQualityStatus`.`ID` ";
            m_sqlListRequests[1] += "LEFT JOIN `WorkflowStatus` ON `MfrPartNumber`.`WorkflowStatus`=`WorkflowStatus`.`ID` ";
            m_sqlListRequests[1] += "INNER JOIN (SELECT LW1.`Type`, LW1.`Reference`, LW1.`N°`, LW1.`Recipient` FROM `LogWorkflow` LW1 ";
            m_sqlListRequests[1] += " INNER JOIN (SELECT MAX(`N°`) AS `MAXNUM` FROM `LogWorkflow` WHERE `Type`='MPN' GROUP BY `Reference`) ";
            m_sqlListRequests[1] += " AS LW2 ON LW1.`N°` = LW2.`MAXNUM`) LW ON `MfrPartNumber`.`ID` =  LW.`Reference` ";
            m_sqlListRequests[1] += "WHERE ";

            //Case
            m_paramSqlList[2] = new ParamsSqlList();
            // The Case layout has only seven columns, 0 to 6, with the workflow status in slot 5.
            m_paramSqlList[2].Tables = new Table[]
            {
                new Table
                {
                    TableName = "Case",
                    Columns = new Column[]
                    {
                        new Column("Case", 0, 180, null),
                        new Column("Pin Number", 1, 50, null),
                        new Column("Comment", 2, 200, null),
                        new Column("Jedec Name", 3, 200, null),
                        new Column("Allegro_PCB_Footprint", 4, 190, null),
                        new Column("WorkflowUser", 6, 100, null)
                    }
                },
                new Table
                {
                    TableName = "WorkflowStatus",
                    Columns = new Column[] { new Column("Workflow Status", 5, 100, null) }
                }
            };
            m_paramSqlList[2].Associations = new Association[]
            {
                new Association { TableName1 = "Case", Field1 = "WorkflowStatus", TableName2 = "WorkflowStatus", Field2 = "ID" }
            };
            // Same structure again, matching the case name against log rows of Type 'Case'.
            m_sqlListRequests[2] = "SELECT `Case`.`Case`, `Case`.`Pin Number`, `Case`.`Comment`, `Case`.`Jedec Name`, `Case`.`Allegro_PCB_Footprint`, `Case`.`WorkflowUser`, ";
            m_sqlListRequests[2] += "`WorkflowStatus`.`Workflow Status`, LW.`Recipient`, LW.`N°` AS `LOG N°` FROM `Case` ";
            m_sqlListRequests[2] += "LEFT JOIN `WorkflowStatus` ON `Case`.`WorkflowStatus`=`WorkflowStatus`.`ID` ";
            m_sqlListRequests[2] += "INNER JOIN (SELECT LW1.`Type`, LW1.`Reference`, LW1.`N°`, LW1.`Recipient` FROM `LogWorkflow` LW1 ";
            m_sqlListRequests[2] += " INNER JOIN (SELECT MAX(`N°`) AS `MAXNUM` FROM `LogWorkflow` WHERE `Type`='Case' GROUP BY `Reference`) ";
            m_sqlListRequests[2] += " AS LW2 ON LW1.`N°` = LW2.`MAXNUM`) LW ON `Case`.`Case` =  LW.`Reference` ";
            m_sqlListRequests[2] += "WHERE ";

            //Smart list
            m_paramSmartSqlList = new ParamsSmartSqlList();
            // These settings only shape the list header and the total label; they do not affect
            // which rows are loaded.
            m_paramSmartSqlList.HeaderHeight = 20;
            m_paramSmartSqlList.SpaceBetweenLabel = 100;
            m_paramSmartSqlList.TextToDisplay = "Total:";
        }

        /// <summary>
        /// Must run before anything touches m_filterPN, m_filterMPN or m_filterCase. The
        /// constructor calls it right after the designer setup. A condition of "1" is always true
        /// in SQL, so a filter that has not been built yet selects every row.
        /// </summary>
        private void CreateSQLListFilters()
        {
            m_filterPN = new ManageFilter();
            m_filterPN.Condition = "1";
            m_filterPN.Name = "m_filterPN";
            // Filters start hidden; TypeCheckedChanged shows the one for the current type.
            m_filterPN.Visible = false;
            m_filterPN.BorderStyle = BorderStyle.None;
            Controls.Add(m_filterPN);

            m_filterMPN = new ManageFilter();
            m_filterMPN.Condition = "1";
            m_filterMPN.Name = "m_filterMPN";
            m_filterMPN.Visible = false;
            m_filterMPN.BorderStyle = BorderStyle.None;
            Controls.Add(m_filterMPN);

            m_filterCase = new ManageFilter();
            m_filterCase.Condition = "1";
            m_filterCase.Name = "m_filterCase";
            m_filterCase.Visible = false;
            m_filterCase.BorderStyle = BorderStyle.None;
            Controls.Add(m_filterCase);
        }

        /// <summary>
        /// Each call creates its own ToolTip. The icon is drawn on the right and the text on the
        /// left, which matters because SetButton later moves buttons between the two columns of the
        /// validation group.
        /// </summary>
        private void InitButton(Button x_button, Icon x_icon, string x_toolTip)
        {
            ToolTip l_toolTip = new ToolTip();
            l_toolTip.SetToolTip(x_button, x_toolTip);
            x_button.Image = x_icon.ToBitmap();
            x_button.ImageAlign = ContentAlignment.MiddleRight;
            x_button.TextAlign = ContentAlignment.MiddleLeft;
        }

        private void InitValidateButtons()
        {
            // Maps each target status to the button that requests it, so one loop can attach
            // ValidatePart to all seven. Delete and Reassign are not status transitions, so they
            // stay outside the dictionary and get their own handlers below. EnableButtons hides
            // them separately.
            m_dictValidateButton = new Dictionary<WorkflowStatus, Button>()
            {
                { WorkflowStatus.Rejected, m_btRejected },
                { WorkflowStatus.Approved, m_btApproved },
                { WorkflowStatus.Verified, m_btVerified },
                { WorkflowStatus.ToBeVerified, m_btToBeVerified },
                { WorkflowStatus.ToBeDeleted, m_btToBeDeleted },
                { WorkflowStatus.Modified, m_btModified },
                { WorkflowStatus.New, m_btNew }
            };
            InitButton(m_btRejected, Properties.Resources.WorkflowRejected, "Reject the requested 'To Be Verified' item in the list");
            InitButton(m_btApproved, Properties.Resources.WorkflowApproved, "Approve the 'Verified' item in the list");
            InitButton(m_btVerified, Properties.Resources.WorkflowVerified, "Set to 'Verified' the requested 'To be Verified' item in the list");
            InitButton(m_btToBeVerified, Properties.Resources.WorkflowToBeVerified, "Request 'To Be Verified' the 'New' or 'Modified' item in the list");
            InitButton(m_btToBeDeleted, Properties.Resources.WorkflowToBeDeleted, "Request 'To Be Deleted' the 'Approved' or 'Verified' item in the list");
            InitButton(m_btModified, Properties.Resources.WorkflowModified, "Set to 'Modified' the selected item in the list");
            InitButton(m_btDelete, Properties.Resources.Delete, "Delete the selected item in the list");
            InitButton(m_btNew, Properties.Resources.New, "Set Back to 'New' the selected item in the list");
            InitButton(m_btReAssign, Properties.Resources.ReAssign, "Reassign the part to another librarian");

            foreach (KeyValuePair<WorkflowStatus, Button> l_bt in m_dictValidateButton)
            {
                // Copies the key into a local variable so that each click handler captures its own
                // target status.
                WorkflowStatus l_status = l_bt.Key;
                l_bt.Value.Click += delegate { ValidatePart(l_status); };
            }

            m_btDelete.Click += delegate
            {
                // Returns at once on an empty list, so nothing is read from a missing row.
                if (m_SqlListPart.TotalRow == 0) return;
                // ConditionFieldDictionary gives the key column for the current type. The same
                // lookup is used in Reassign and ValidatePart.
                ConditionFieldDictionary.TryGetValue(CurrentType, out string l_mainCondField);
                String x_data = m_SqlListPart.GetData(l_mainCondField);
                try
                {
                    switch (CurrentType)
                    {
                        case Type.PN:
                            m_Main.m_ActTabPN.DeletePN(x_data);
                            break;
                        case Type.MPN:
                            // The MPN delete takes two extra flags that the PN and Case deletes do
                            // not.
                            m_Main.m_ActTabMPN.DeleteMPN(x_data, true, true);
                            break;
                        case Type.Case:
                            m_Main.m_ActTabCase.DeleteCase(x_data);
                            break;
                    }
                    // The list is reloaded only when the delete call returned without throwing. A
                    // thrown error skips the refresh and shows its message instead.
                    RefreshList(GetCurrentFilterCondition());
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"{CurrentType} [{x_data}] error during Delete: " + ex.Message, "Delete MPN", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            };

            // Reassign checks the current status itself; EnableButtons only shows this button for
            // a librarian on a 'To Be Verified' item.
            m_btReAssign.Click += delegate { Reassign(); };
        }

        /// <summary>
        /// The six boxes are laid out in two columns. Their order matters: the constructor and
        /// SetFilterAndRefresh write the item reference into InputTextBox[0], and LibrarianChecked
        /// treats the last text box as the workflow user box. The user box defaults to the current
        /// user name and is read-only for non-librarians, but LibrarianChecked overwrites its value
        /// when the window opens.
        /// </summary>
        private void InitSQLListFilterPN(bool x_librarian)
        {
            m_filterPN.Params = new ParamsFilter
            {
                NbTextBox = 6,
                NbColumn = 2,
                VerticalSpace = -4,
                HorizontalSpace = 5,
                HorizontalPaddingLeft = 10,
                WidthColumn = new int[] { 275, 220 }
            };
            // Part Type and Workflow Status use List input, so the forced-librarian setup in the
            // constructor can reach the status list through SmartList. It relies on Workflow
            // Status being the last list entry.
            m_filterPN.TextBoxAssociation.Add(new ParamsTextBox { TableName = "PartNumber", Field = "Part Number", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new bool[] { true } });
            m_filterPN.TextBoxAssociation.Add(new ParamsTextBox { TableName = "PartNumber", Field = "Short Description", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new bool[] { true } });
            m_filterPN.TextBoxAssociation.Add(new ParamsTextBox { TableName = "PartType", Field = "Part Type", Description = "", Type = ParamsTextBox.InputType.List, Enabled = new bool[] { true } });
            m_filterPN.TextBoxAssociation.Add(new ParamsTextBox { TableName = "PartNumber", Field = "Case", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new bool[] { true } });
            m_filterPN.TextBoxAssociation.Add(new ParamsTextBox { TableName = "WorkflowStatus", Field = "Workflow Status", Description = "", Type = ParamsTextBox.InputType.List, Enabled = new bool[] { true } });
            m_filterPN.TextBoxAssociation.Add(new ParamsTextBox
            {
                TableName = "PartNumber",
                Field = "WorkflowUser",
                Description = "Workflow User :",
                DefaultValue = Global.UserAccess.Username,
                Type = ParamsTextBox.InputType.TextBox,
                Enabled = new bool[] { true },
                ReadOnly = !x_librarian
            });
        }

        /// <summary>
        /// Same layout as the PN filter with five boxes. The MPN ID is first, because SetMPNsFromPN
        /// writes the linked IDs there, and the workflow user box is last.
        /// </summary>
        private void InitSQLListFilterMPN(bool x_librarian)
        {
            m_filterMPN.Params = new ParamsFilter
            {
                NbTextBox = 5,
                NbColumn = 2,
                VerticalSpace = -4,
                HorizontalSpace = 5,
                HorizontalPaddingLeft = 10,
                WidthColumn = new int[] { 275, 220 }
            };
            m_filterMPN.TextBoxAssociation.Add(new ParamsTextBox { TableName = "MfrPartNumber", Field = "ID", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new bool[] { true } });
            m_filterMPN.TextBoxAssociation.Add(new ParamsTextBox { TableName = "MfrPartNumber", Field = "Mfr Item No", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new bool[] { true } });
            m_filterMPN.TextBoxAssociation.Add(new ParamsTextBox { TableName = "MfrName", Field = "Manufacturer Name", Description = "", Type = ParamsTextBox.InputType.List, Enabled = new bool[] { true } });
            m_filterMPN.TextBoxAssociation.Add(new ParamsTextBox { TableName = "WorkflowStatus", Field = "Workflow Status", Description = "", Type = ParamsTextBox.InputType.List, Enabled = new bool[] { true } });
            m_filterMPN.TextBoxAssociation.Add(new ParamsTextBox
            {
                TableName = "MfrPartNumber",
                Field = "WorkflowUser",
                Description = "Workflow User :",
                DefaultValue = Global.UserAccess.Username,
                Type = ParamsTextBox.InputType.TextBox,
                Enabled = new bool[] { true },
                ReadOnly = !x_librarian
            });
        }

        /// <summary>
        /// Five boxes. The case name must stay first for SetCaseFromPN, and the workflow user box
        /// must stay last for LibrarianChecked.
        /// </summary>
        private void InitSQLListFilterCase(bool x_librarian)
        {
            m_filterCase.Params = new ParamsFilter
            {
                NbTextBox = 5,
                NbColumn = 2,
                VerticalSpace = -4,
                HorizontalSpace = 5,
                HorizontalPaddingLeft = 10,
                WidthColumn = new int[] { 275, 220 }
            };
            m_filterCase.TextBoxAssociation.Add(new ParamsTextBox { TableName = "Case", Field = "Case", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new bool[] { true } });
            m_filterCase.TextBoxAssociation.Add(new ParamsTextBox { TableName = "Case", Field = "Comment", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new bool[] { true } });
            m_filterCase.TextBoxAssociation.Add(new ParamsTextBox { TableName = "Case", Field = "Jedec Name", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new bool[] { true } });
            m_filterCase.TextBoxAssociation.Add(new ParamsTextBox { TableName = "WorkflowStatus", Field = "Workflow Status", Description = "", Type = ParamsTextBox.InputType.List, Enabled = new bool[] { true } });
            m_filterCase.TextBoxAssociation.Add(new ParamsTextBox
            {
                TableName = "Case",
                Field = "WorkflowUser",
                Description = "Workflow User :",
                DefaultValue = Global.UserAccess.Username,
                Type = ParamsTextBox.InputType.TextBox,
                Enabled = new bool[] { true },
                ReadOnly = !x_librarian
            });
        }

        /// <summary>
        /// Any type other than Case or MPN falls back to the PN filter, in the same way as the
        /// switches in the double-click actions and SetFilterAndRefresh.
        /// </summary>
        private string GetCurrentFilterCondition()
        {
            switch (CurrentType)
            {
                case Type.Case:
                    return m_filterCase.Condition;
                case Type.MPN:
                    return m_filterMPN.Condition;
                default:
                    return m_filterPN.Condition;
            }
        }

        /// <summary>
        /// Looks up the key column for the type and asks ManageWorkflow for the condition values
        /// that belong to the selected item.
        /// </summary>
        private static string[] GetCurrentFilterConditionsWorkflowLog(Type x_type, SqlList x_list)
        {
            ConditionFieldDictionary.TryGetValue(x_type, out string l_field);
            return ManageWorkflow.GetCurrentConditions(x_type, x_list.GetData(l_field));
        }

        /// <summary>
        /// For each pair of condition kind and filter index in WorkflowLogFilterIndex, the
        /// condition value for that kind is stored under the filter index. For example, a pair
        /// (kind k, index 3) stores l_conditions[(int)k] at key 3. The returned array must
        /// therefore cover every kind used in that index. The method is static so other windows can
        /// use it with an explicit type.
        /// </summary>
        public static Dictionary<int, string> GetWorkflowLogFieldsDictionary(Type x_type, SqlList x_list)
        {
            string[] l_conditions = GetCurrentFilterConditionsWorkflowLog(x_type, x_list);
            Dictionary<int, string> l_fields = new Dictionary<int, string>();
            foreach (KeyValuePair<ManageWorkflow.CurrentConditions, int> l_index in WorkflowLogFilterIndex)
                l_fields.Add(l_index.Value, l_conditions[(int)l_index.Key]);
            return l_fields;
        }

        /// <summary>
        /// Binds CurrentType so the method matches the single-list callback shape that the workflow
        /// log viewer calls when it navigates.
        /// </summary>
        public Dictionary<int, string> GetWorkflowLogFieldsDictionary(SqlList x_list)
        {
            return GetWorkflowLogFieldsDictionary(CurrentType, x_list);
        }

        private static string[] GetCurrentFilterConditionsLog(Type x_type, SqlList x_list)
        {
            // Translates the workflow item type into the log's own type enum, with PN as the
            // default for anything that is neither MPN nor Case.
            ManageLog.Type l_logType = ManageLog.Type.PN;
            if (x_type == Type.MPN) l_logType = ManageLog.Type.MPN;
            else if (x_type == Type.Case) l_logType = ManageLog.Type.Case;
            ConditionFieldDictionary.TryGetValue(x_type, out string l_field);
            return ManageLog.GetCurrentConditions(l_logType, x_list.GetData(l_field));
        }

        /// <summary>
        /// Same mapping as the workflow version, but driven by ManageLog.LogFilterIndex and the
        /// log's condition kinds.
        /// </summary>
        public static Dictionary<int, string> GetLogFieldsDictionary(Type x_type, SqlList x_list)
        {
            string[] l_conditions = GetCurrentFilterConditionsLog(x_type, x_list);
            Dictionary<int, string> l_fields = new Dictionary<int, string>();
            foreach (KeyValuePair<ManageLog.CurrentConditions, int> l_index in ManageLog.LogFilterIndex)
                l_fields.Add(l_index.Value, l_conditions[(int)l_index.Key]);
            return l_fields;
        }

        /// <summary>
        /// Instance overload that binds CurrentType, passed to the part log viewer as its
        /// navigation callback.
        /// </summary>
        public Dictionary<int, string> GetLogFieldsDictionary(SqlList x_list)
        {
            return GetLogFieldsDictionary(CurrentType, x_list);
        }

        #endregion Init

        //======================
        // Constructor
        //======================

        #region Constructor

        internal WorkflowValidate(MainForm x_Main, ManageDataBase x_ConnectedDataBase, Type x_type, string x_itemRef, NavigationButtons.SqlNavigationListParam x_sqlListNavParam = null, FilteringMode x_filtering = FilteringMode.None, Boolean x_forceLibrarian = false)
        {
            //Required for Windows Form Designer support
            InitializeComponent();

            //Creation of the filters
            CreateSQLListFilters();

            //Linked Window
            m_Main = x_Main;

            //Database connection
            m_ConnectedDataBase = x_ConnectedDataBase;
            // The constructor runs in a fixed order. Filters exist before they are configured, the
            // bottom button area exists before TypeCheckedChanged enables its entries, and
            // InitSQLList and InitValidateButtons finish before TypeCheckedChanged indexes the
            // arrays and loops over the dictionary. The first real query only happens in
            // LibrarianChecked near the end.
            m_RequestSimplifier = new RequestSimplifier(m_ConnectedDataBase);

            //Force librarian
            m_forceLibrarian = x_forceLibrarian;

            //Initial type
            m_initialType = x_type;

            //Navigation List Init
            if ((x_sqlListNavParam != null) && (x_sqlListNavParam.NavigationList != null))
            {
                // The callback ignores its string argument and reads the current navigation item
                // through NavigationButtons.GetData, then filters this window to that single item.
                m_navigationTools = NavigationButtons.Init(delegate (string x_strPN)
                {
                    String _strPN = NavigationButtons.GetData(x_sqlListNavParam);
                    SetFilterAndRefresh(_strPN);
                }, x_sqlListNavParam);

                m_BtnTools = new CreateButtonArea(m_PanelBtnTools);
                // Two tool buttons per column, 80 wide. The panel is resized to the button area so
                // ResizeComponent can place it next to the picture.
                m_BtnTools.NbBtnPerCol = 2;
                m_BtnTools.PaddingHorizontal = 2;
                m_BtnTools.PaddingVertical = 2;
                m_BtnTools.WidthButton = 80;
                m_BtnTools.CreateButton(m_navigationTools.Count);
                m_BtnTools.ChangeParameter(m_navigationTools);
                m_PanelBtnTools.Size = m_BtnTools.GetSize();
            }

            //Left Bottom Buttons2 init
            InitListButtonBottom();
            m_BtnBottom = new CreateButtonArea(m_PanelBtnBottom);
            m_BtnBottom.NbBtnPerCol = 3; //15/3=5 columns
            m_BtnBottom.PaddingHorizontal = 20;
            m_BtnBottom.PaddingVertical = 3;
            m_BtnBottom.WidthButton = 140;
            // One button is created per list entry, then every button takes its text, icon,
            // tooltip and action from the matching entry.
            m_BtnBottom.CreateButton(m_listBtnBottom.Count);
            m_BtnBottom.ChangeParameter(m_listBtnBottom);
            m_PanelBtnBottom.Size = m_BtnBottom.GetSize();

            //SQL List
            InitSQLList(); //Lists
            // The list needs the connection and smart list settings before any refresh.
            // ActionOnList replaces the empty action set assigned at design time.
            m_SqlListPart.ConnectedDataBase = m_ConnectedDataBase;
            m_SqlListPart.m_ParamsSmartList = m_paramSmartSqlList;
            m_SqlListPart.ActionOnList = InitActionList();
            // Colors the status column of the main list using the same mapping as
            // TableViewerColorAction.
            m_SqlListPart.SetFieldColor("Workflow Status", WorkflowColors);

            //Filter: Part Number
            m_filterPN.ClearAllFilter();
            m_filterPN.ConnectedDatabase = m_ConnectedDataBase;
            // Passes the user's librarian flag, so non-librarians get a read-only user box, even
            // before the librarian checkbox is considered.
            InitSQLListFilterPN(Global.UserAccess.Librarian);
            // Initialize is called after TextBoxAssociation is filled, so every configured box
            // exists when the filter builds its controls.
            m_filterPN.Initialize(0, true);
            // Runs when the filter's input is validated. It reloads with this filter's own
            // condition rather than through GetCurrentFilterCondition, and hides the status
            // buttons when no row is left to act on.
            m_filterPN.ActValidationTextBox = delegate ()
            {
                RefreshList(m_filterPN.Condition);

                //Update of the Workflow validation buttons visibility
                if (m_SqlListPart.TotalRow == 0)
                {
                    foreach (KeyValuePair<WorkflowStatus, Button> l_bt in m_dictValidateButton)
                        l_bt.Value.Visible = false;
                }
            };

            //Filter: Manufacturer Part Number
            m_filterMPN.ClearAllFilter();
            m_filterMPN.ConnectedDatabase = m_ConnectedDataBase;
            InitSQLListFilterMPN(Global.UserAccess.Librarian);
            m_filterMPN.Initialize(0, true);
            m_filterMPN.ActValidationTextBox = delegate ()
            {
                // Same validation behavior as the PN filter, using the MPN filter's condition.
                RefreshList(m_filterMPN.Condition);

                //Update of the Workflow validation buttons visibility
                if (m_SqlListPart.TotalRow == 0)
                {
                    foreach (KeyValuePair<WorkflowStatus, Button> l_bt in m_dictValidateButton)
                        l_bt.Value.Visible = false;
                }
            };

            //Filter: Case
            m_filterCase.ClearAllFilter();
            m_filterCase.ConnectedDatabase = m_ConnectedDataBase;
            InitSQLListFilterCase(Global.UserAccess.Librarian);
            m_filterCase.Initialize(0, true);
            m_filterCase.ActValidationTextBox = delegate ()
            {
                // Same validation behavior again, using the case filter's condition.
                RefreshList(m_filterCase.Condition);

                //Update of the Workflow validation buttons visibility
                if (m_SqlListPart.TotalRow == 0)
                {
                    foreach (KeyValuePair<WorkflowStatus, Button> l_bt in m_dictValidateButton)
                        l_bt.Value.Visible = false;
                }
            };

            //Initialization of the buttons beginning with 'To Be Verified'
            InitValidateButtons();
            //-------------

            //Init Login/User/Item configuration
            m_user = new string[3] { "", "", "" };
            // Fills all three user slots with the current user name only when an item reference
            // was given, librarian mode is not forced, and that item's current workflow user is
            // this user. Otherwise the slots stay empty, and LibrarianChecked then writes an empty
            // value into every user box. For example, a user U who opens the window on an item
            // owned by U gets "U" in all three boxes.
            if ((!String.IsNullOrEmpty(x_itemRef)) && (!m_forceLibrarian))
            {
                if (GetCurrentUser(x_type, x_itemRef) == Global.UserAccess.Username)
                {
                    for (int i = 0; i < m_user.Length; i++)
                        m_user[i] = Global.UserAccess.Username;
                }
            }
            //Link card is locked if we come from another form PN/MPN/Case
            m_chkLink.Enabled = (x_filtering == FilteringMode.None);

            // Prefills the key box of the filter for the given type and sets the matching radio
            // button. The radio handlers are attached only further down, so setting Checked here
            // does not trigger TypeCheckedChanged a second time.
            switch (x_type)
            {
                case Type.PN:
                    {
                        if (!String.IsNullOrEmpty(x_itemRef))
                        {
                            SmartTextBox l_pn = m_filterPN.InputTextBox[0];
                            l_pn.InputTextBox = x_itemRef;
                            l_pn.SetCondition();
                            l_pn.ReadOnly = (x_filtering == FilteringMode.TypeAndItem);
                        }
                        m_rbPN.Checked = true;
                        // The link checkbox is checked only for PN, before its handler is
                        // attached, so no MPN or Case link is computed here.
                        m_chkLink.Checked = true;
                        break;
                    }
                case Type.MPN:
                    {
                        if (!String.IsNullOrEmpty(x_itemRef))
                        {
                            SmartTextBox l_pn = m_filterMPN.InputTextBox[0];
                            l_pn.InputTextBox = x_itemRef;
                            l_pn.SetCondition();
                            l_pn.ReadOnly = (x_filtering == FilteringMode.TypeAndItem);
                        }
                        m_rbMPN.Checked = true;
                        break;
                    }
                case Type.Case:
                    {
                        if (!String.IsNullOrEmpty(x_itemRef))
                        {
                            SmartTextBox l_case = m_filterCase.InputTextBox[0];
                            l_case.InputTextBox = x_itemRef;
                            l_case.SetCondition();
                            l_case.ReadOnly = (x_filtering == FilteringMode.TypeAndItem);
                        }
                        m_rbCase.Checked = true;
                        break;
                    }
            }
            // Sets the parameters, query and visible filter for the type without querying yet
            // (x_refresh false). The list is loaded later by LibrarianChecked.
            TypeCheckedChanged(x_type, false);

            //Part originally for navigation list and refresh form
            if (!((x_filtering == FilteringMode.None) || (x_type == Type.PN)))
                m_panelSelection.Enabled = false;
            else
            {
                // The handlers are attached only when the selection panel stays enabled.
                // CheckedChanged fires for both the radio button that is unchecked and the one
                // that is checked, so the Checked test makes each switch call TypeCheckedChanged
                // once.
                m_rbPN.CheckedChanged += delegate
                { if (m_rbPN.Checked) TypeCheckedChanged(Type.PN); };
                m_rbMPN.CheckedChanged += delegate
                { if (m_rbMPN.Checked) TypeCheckedChanged(Type.MPN); };
                m_rbCase.CheckedChanged += delegate
                { if (m_rbCase.Checked) TypeCheckedChanged(Type.Case); };
            }

            //Forcing the librarian checkbox if necessary
            if (m_forceLibrarian)
            {
                // In forced librarian mode, each type's status list is set to the 'To Be Verified'
                // name, so the first load shows only items waiting for a librarian.
                m_lbWorkflowType.Text += " (Librarian)";
                String _strArray = m_RequestSimplifier.WorkflowStatus(WorkflowStatus.ToBeVerified);
                // Takes the last list entry of each filter, which is the Workflow Status list
                // given the order set in the InitSQLListFilter methods.
                var l_sl1 = m_filterPN.SmartList[m_filterPN.SmartList.Count - 1];
                l_sl1.InputList = _strArray;
                l_sl1.SetCondition();

                var l_sl2 = m_filterMPN.SmartList[m_filterMPN.SmartList.Count - 1];
                l_sl2.InputList = _strArray;
                l_sl2.SetCondition();

                var l_sl3 = m_filterCase.SmartList[m_filterCase.SmartList.Count - 1];
                l_sl3.InputList = _strArray;
                l_sl3.SetCondition();
            }

            //Retrieve checkbox disable if we are not librarian
            m_chkLibrarian.Enabled = (Global.UserAccess.Librarian && !m_forceLibrarian);
            // Checked is set before the handler is attached, so no event fires here.
            // LibrarianChecked is called explicitly just after, to run the first load.
            m_chkLibrarian.Checked = m_forceLibrarian;
            // A mode change reloads the list and can change the title width, so the layout is
            // recomputed after it.
            m_chkLibrarian.CheckedChanged += delegate
            {
                LibrarianChecked();
                ResizeComponent();
            };
            LibrarianChecked();

            //Launch of the window
            m_formSize = new Size(1320, 450); //Minimal size
            // Opens at the minimum size stored in m_formSize.
            Size = new Size(m_formSize.Width, m_formSize.Height);

            SizeChanged += delegate
            {
                // Clamps each dimension separately. For example, dragging the window to 1000 by
                // 600 resets it to 1320 by 600. Setting Size here raises SizeChanged again, but
                // the second pass finds nothing to clamp.
                if ((Size.Width < m_formSize.Width) || (Size.Height < m_formSize.Height))
                    Size = new Size(Math.Max(Size.Width, m_formSize.Width), Math.Max(Size.Height, m_formSize.Height));
                ResizeComponent();
            };
            ResizeComponent();

            // Recomputes the MPN or Case filter from the PN label whenever the link is toggled.
            // For PN nothing needs to be rebuilt, but the MPN radio text still changes.
            m_chkLink.CheckedChanged += delegate
            {
                if (CurrentType == Type.Case)
                {
                    SetCaseFromPN(m_chkLink.Checked);
                    m_filterCase.BuildConditionAndRefresh();
                }
                else if (CurrentType == Type.MPN)
                {
                    SetMPNsFromPN(m_chkLink.Checked);
                    m_filterMPN.BuildConditionAndRefresh();
                }
                // The radio label shows "MPN (no Qty)" whenever the link is off.
                m_rbMPN.Text = (m_chkLink.Checked ? "MPN" : "MPN (no Qty)");
            };

            // Shows the window as the last step, after the list has been loaded and laid out.
            Show();
        }

        /// <summary>
        /// Switching type changes everything that depends on CurrentType: list parameters,
        /// librarian query, enabled bottom buttons and visible filter. With x_refresh true, the MPN
        /// and Case filters are first re-linked to the PN label and then rebuilt and reloaded.
        /// </summary>
        private void TypeCheckedChanged(Type x_type, Boolean x_refresh = true)
        {
            // The cast is used as an index into m_paramSqlList and m_sqlListRequests, which
            // InitSQLList fills in PN, MPN, Case order.
            int l_Index = (int)x_type;
            CurrentType = x_type;

            //Refresh controls and panel based on current type
            m_PanelBtnTools.Enabled = (CurrentType == m_initialType);
            m_SqlListPart.Params = m_paramSqlList[l_Index];
            m_sqlListRequest = m_sqlListRequests[l_Index];
            m_SqlListPart.Desc = "";

            // A button i is enabled when it falls in the block (index+1)*3 to (index+2)*3-1. For
            // MPN (index 1) that gives buttons 6, 7 and 8, while 3-5 and 9-11 are disabled.
            // Buttons 0-2 and 13-14 are never touched here.
            for (int i = 3; i < 12; i++)
                m_BtnBottom.ButtonCreated[i].Enabled = ((i >= (l_Index + 1) * 3) && (i < (l_Index + 2) * 3));
            // The datasheet button only makes sense for a manufacturer part.
            m_BtnBottom.ButtonCreated[12].Enabled = (x_type == Type.MPN);

            switch (x_type)
            {
                case Type.PN:
                    m_filterPN.Visible = true;
                    m_filterMPN.Visible = false;
                    m_filterCase.Visible = false;
                    if (x_refresh)
                        m_filterPN.BuildConditionAndRefresh();
                    break;
                case Type.MPN:
                    m_filterPN.Visible = false;
                    m_filterMPN.Visible = true;
                    m_filterCase.Visible = false;
                    if (x_refresh)
                    {
                        SetMPNsFromPN(m_chkLink.Checked);
                        m_filterMPN.BuildConditionAndRefresh();
                    }
                    // The MPN list shows no case picture, so the error image is displayed until a
                    // row selection loads a new path.
                    m_picture.Image = m_picture.ErrorImage;
                    break;
                case Type.Case:
                    m_filterPN.Visible = false;
                    m_filterMPN.Visible = false;
                    m_filterCase.Visible = true;
                    if (x_refresh)
                    {
                        SetCaseFromPN(m_chkLink.Checked);
                        m_filterCase.BuildConditionAndRefresh();
                    }
                    break;
            }

            // Hides the status buttons when the list is empty after the switch. With x_refresh
            // false the list still holds the previous contents, so this depends on what was loaded
            // before.
            if (m_SqlListPart.TotalRow == 0)
            {
                foreach (KeyValuePair<WorkflowStatus, Button> l_bt in m_dictValidateButton)
                    l_bt.Value.Visible = false;
            }
        }
        #endregion

        //======================
        // User functions
        //======================
        #region User Functions

        private void SetFilterAndRefresh(String x_data)
        {
            // Writes x_data into the key box of the filter for CurrentType and reloads the list
            // with the rebuilt condition. The navigation buttons use it to move the window to
            // another item.
            SmartTextBox x_item;
            ManageFilter x_controlFilter;
            switch (CurrentType)
            {
                default:
                    x_item = m_filterPN.InputTextBox[0];
                    x_controlFilter = m_filterPN;
                    break;
                case Type.MPN:
                    x_item = m_filterMPN.InputTextBox[0];
                    x_controlFilter = m_filterMPN;
                    break;
                case Type.Case:
                    x_item = m_filterCase.InputTextBox[0];
                    x_controlFilter = m_filterCase;
                    break;
            }
            x_item.InputTextBox = x_data;
            x_item.SetCondition();
            x_controlFilter.BuildConditionAndRefresh();
        }

        /// <summary>
        /// With x_filter true, the case of the PN in m_lblPN is looked up and the case box is
        /// locked. With false the box is emptied and unlocked. The caller still has to rebuild and
        /// refresh the filter.
        /// </summary>
        private void SetCaseFromPN(Boolean x_filter)
        {
            //Find the associated Case of the current PN
            SmartTextBox l_case = m_filterCase.InputTextBox[0];
            if (x_filter) l_case.InputTextBox = m_RequestSimplifier.DataPartNumber(m_lblPN.Text, "Case");
            else l_case.InputTextBox = "";
            l_case.SetCondition();
            l_case.ReadOnly = x_filter;
        }

        /// <summary>
        /// With the link on, the MPN IDs of the PN in m_lblPN are joined with "|" and the box is
        /// locked. For example, IDs 12 and 40 give "12|40". With no IDs the value becomes "0"
        /// instead of empty, because an empty box is what the unlinked branch uses to drop the
        /// restriction. The caller rebuilds and refreshes the filter.
        /// </summary>
        private void SetMPNsFromPN(Boolean x_filter)
        {
            //Find the associated MPNs (IDs) of the current PN
            SmartTextBox x_box = m_filterMPN.InputTextBox[0];
            if (x_filter)
            {
                String[] x_data = m_RequestSimplifier.GetMfrPartNumberID(m_lblPN.Text);
                string _value = "";
                if (x_data.Length > 0)
                {
                    for (int i = 0; i < x_data.Length - 1; i++) _value += x_data[i] + "|";
                    _value += x_data[x_data.Length - 1];
                }
                else _value = "0";
                x_box.InputTextBox = _value;
            }
            else x_box.InputTextBox = "";
            x_box.SetCondition();
            x_box.ReadOnly = x_filter;
        }

        private void Reassign()
        {
            // Reassignment applies only to a selected row, and only while the item waits for a
            // librarian. The status check relies on CurrentStatus from the last row selection.
            if (m_SqlListPart.TotalRow == 0) return; //No line selected
            ConditionFieldDictionary.TryGetValue(CurrentType, out string l_mainCondField);
            String x_data = m_SqlListPart.GetData(l_mainCondField); //Item
                                                                    //Check the current state of the part:
            if (!(CurrentStatus == WorkflowStatus.ToBeVerified))
            {
                MessageBox.Show($"Part is not in '{WorkflowStatus.ToBeVerified}' state, impossible to reassign", $"Reassign {CurrentType}", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            //Find the log N° to be modified in database
            string x_log = m_SqlListPart.GetData("LOG N°");
            // The log number comes from the "LOG N°" column, which only the librarian query
            // selects, so an empty value stops the reassignment here.
            if (String.IsNullOrEmpty(x_log))
            {
                MessageBox.Show($"Workflow Log N° not found, impossible to reassign the {CurrentType} to a new librarian", $"Reassign {CurrentType}", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            //Find the current recipient librarian of the request
            String[] l_initialLib = GetLogData(x_log, new String[] { "Recipient" });
            // The recipient of that log row is the librarian currently assigned. A null or empty
            // result also stops the reassignment.
            if ((l_initialLib == null) || (l_initialLib.Length == 0))
            {
                MessageBox.Show($"Workflow Log N° not found, impossible to reassign the {CurrentType} to a new librarian", $"Reassign {CurrentType}", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            //Check validation with user or ask for reassign
            Boolean l_MPNset = false;
            // For a PN, if any of its MPNs or its case share the PN's current status, the related
            // items are reassigned together with it. The "-1" argument is passed to
            // GetCurrentStatus for both lookups.
            if (CurrentType == Type.PN)
            {
                //Check all MPNs status
                var l_MPNs = m_RequestSimplifier.GetMfrPartNumberID(x_data); //PN only
                foreach (String x in l_MPNs)
                {
                    if (GetCurrentStatus(Type.MPN, x, "-1") == CurrentStatus)
                    {
                        l_MPNset = true;
                        break;
                    }
                }

                //Check Case status
                string x_case = m_RequestSimplifier.DataPartNumber(x_data, "Case");
                if (GetCurrentStatus(Type.Case, x_case, "-1") == CurrentStatus) l_MPNset = true;
            }

            String l_message = $"Do you want to reassign the {CurrentType} [{x_data}] ";
            if (l_MPNset) l_message += "and associated MPN(s)/Case ";
            // Cancel ends the method before anything is written.
            if (MessageBox.Show(l_message + $"initially assigned to '{l_initialLib[0]}' to a new librarian ?", $"Reassign {CurrentType}", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) return;

            //Show list of audorized librarian, except the initial one
            var l_addrLib = GetAllLibrariansMailAddrList();
            // With one librarian or fewer there is nobody else to choose, so the method stops
            // before the selection dialog.
            if (l_addrLib.Length <= 1)
            {
                MessageBox.Show("Only one declared librarian (" + l_addrLib[0] + "), impossible to re-assign to another one", $"Reassign {CurrentType}", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The currently assigned librarian is removed from the choices by prefix, because the
            // list holds mail addresses while the log stores only the name before the "@".
            if (!String.IsNullOrEmpty(l_initialLib[0])) l_addrLib = l_addrLib.Where(val => !val.StartsWith(l_initialLib[0])).ToArray();

            //Show selection message to select the new librarian
            var l_index = CustomMessage.ListMessage.Show("Reassign librarian", "Please select librarian in the list", l_addrLib, MessageBoxIcon.Question);
            // A negative index means the selection dialog was closed without a choice.
            if (l_index < 0) return;
            // The part before "@" is used as the librarian name in the log comment, the recipient
            // field and the mail subject.
            String[] l_addr = l_addrLib[l_index].Split('@');

            //Update database
            ChangeStatus(CurrentType, x_data, CurrentStatus, $"Reassigned by [{Global.UserAccess.Username}] to lib. [{l_addr[0]}]",
                x_keepUser: true, x_recipient: l_addr[0], x_force: true);

            //Update set associated MPNs and Case
            String l_add = "";
            // Re-sends the related MPNs and case from 'To Be Verified' to 'To Be Verified' with
            // the new recipient, so only their assignment changes. The returned text lists what
            // changed and is appended to the mail.
            if (l_MPNset) l_add = ChangeStatusAllMPNsAndCase(x_data, WorkflowStatus.ToBeVerified, WorkflowStatus.ToBeVerified, l_addr[0], " (Reassign)", true, false, true);

            //Send Mail requests to all librarians
            String l_mailMessage = "Reassigned by '" + Global.UserAccess.Username + "' (initially assigned to '" + l_initialLib[0] + "') to new librarian '" + l_addr[0] + "'";
            if (l_add != "") l_mailMessage += "\n\nAdditional MPN(s) and Case status change made for this PN at the same time:\n" + l_add;
            // Mails the chosen librarian from the current user, passing the full librarian list as
            // the third argument, with a body that names the previous and new librarian.
            SendMail(Global.UserAccess.MailAddress, l_addrLib[l_index], GetAllLibrariansMailAddr(), $"DVPELEC LIB REQ to [{l_addr[0]}] from [{Global.UserAccess.Username}]",
                     $"{CurrentType} [{x_data}]: {l_mailMessage}");

            //Refresh the list
            RefreshList(GetCurrentFilterCondition());
        }

        /// <summary>
        /// Runs the whole transition for the selected row. It checks that the move is allowed,
        /// confirms with the user, applies the type-specific rules for related MPNs and the case,
        /// asks for a comment when needed, writes the status, then sends mail and refreshes. Any
        /// early return before ChangeStatus leaves the database untouched, except for the case
        /// status that may be set in the Verified step.
        /// </summary>
        private void ValidatePart(WorkflowStatus x_nextStatus)
        {
            if (m_SqlListPart.TotalRow == 0) return; //No line selected
            try
            {
                //Get properties
                ConditionFieldDictionary.TryGetValue(CurrentType, out string l_mainCondField);
                String x_data = m_SqlListPart.GetData(l_mainCondField); //Item
                // CheckStatus decides whether the move is allowed in the current mode and fills
                // l_control. In this method, l_control[0] turns on user/librarian messaging and
                // comments, l_control[1] sends the mail to the librarian rather than to the user,
                // and l_control[2] notifies all users.
                if (!CheckStatus(CurrentType, x_data, x_nextStatus, m_chkLibrarian.Checked, out bool[] l_control))
                {
                    MessageBox.Show($"Impossible to change current workflow status to '{x_nextStatus}'", "Change Workflow Status", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                //Display a message to confirm the modification
                String l_message;
                // MPN rows are identified by ID, so the confirmation also shows the item number
                // and manufacturer to make the row recognizable.
                if (CurrentType == Type.MPN)
                    l_message = $"Change the {CurrentType} ID:[{x_data}]/MPN:[{m_SqlListPart.GetData("Mfr Item No")}] of Mfr [{m_SqlListPart.GetData("Manufacturer Name")}] to workflow status '{x_nextStatus}' ?";
                else
                    l_message = $"Change the {CurrentType} [{x_data}] to workflow status '{x_nextStatus}' ?";
                if (MessageBox.Show(l_message, "Change Workflow Status", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) return;

                //Get the log contextual info
                string l_comment = (CurrentType == Type.MPN) ? $"Set MPN [{m_SqlListPart.GetData("Mfr Item No")}]" : "Set";
                l_comment += $" to [{x_nextStatus}] by ";
                String l_userMailAddr = "";
                // When messaging applies, the item's current workflow user is taken as the person
                // to address.
                if (l_control[0]) l_userMailAddr = GetCurrentUser(CurrentType, x_data);
                // Holds the librarian's name and mail address. It stays empty unless a branch
                // below picks a librarian.
                String[] l_newLib = { "", "" };
                // Leaving 'Rejected' goes back to whoever performed the rejection, taken from the
                // User field of the latest 'Rejected' log entry. If no such user is found, the
                // next librarian in turn is chosen instead.
                if (CurrentStatus == WorkflowStatus.Rejected)
                {
                    l_userMailAddr = GetLastLogFieldFromStatus(CurrentType, x_data, WorkflowStatus.Rejected, "User", "-1");
                    if (String.IsNullOrEmpty(l_userMailAddr)) l_newLib = GetNextLibrarian();
                    else
                    {
                        string l_userAddr = m_RequestSimplifier.GetMailAddress(l_userMailAddr);
                        var l_splitMail = l_userAddr.Split('@');
                        // Keeps the same name/address pair shape as GetNextLibrarian, with the
                        // name taken as the address part before "@".
                        l_newLib = new string[2] { l_splitMail[0], l_userAddr };
                    }
                }

                // The log comment records the direction. A librarian answers the user. A user with
                // messaging hands the item to a librarian, who is chosen here unless the
                // 'Rejected' branch already picked one.
                if (m_chkLibrarian.Checked)
                    l_comment += "librarian to user [" + l_userMailAddr + "]";
                else if (l_control[0])
                {
                    if (CurrentStatus != WorkflowStatus.Rejected) l_newLib = GetNextLibrarian();
                    l_comment += "user to librarian [" + l_newLib[0] + "]";
                }
                else
                    l_comment += "user";

                //In the case PN is being validate, we check mother components to be 'Verified'
                String l_add = "";
                //From PN and MPN stage to approved
                if (CurrentType == Type.PN)
                {
                    // A PN in 'Updated' can move on only if CheckUpdatedPN accepts its attached
                    // MPNs. A non-empty list returned alongside is only a warning, which the user
                    // may accept.
                    if (CurrentStatus == WorkflowStatus.Updated)
                    {
                        if (!CheckUpdatedPN(x_data, out string l_PNlist))
                        {
                            MessageBox.Show($"Some MPN(s) attached have not been 'Approved' or 'Verified', or some attachment(s) have not been 'Approved', impossible to set the PN to '{x_nextStatus}'", 
                                "Change Workflow Status", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        if (!String.IsNullOrEmpty(l_PNlist))
                        {
                            if (MessageBox.Show(l_PNlist + " The wrong MPN(s) will not be taken into account for BOM export.\nDo you want continue and change the PN status ?", 
                                "Change Workflow Status", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) return;
                        }
                    }
                    else if ((CurrentStatus == WorkflowStatus.ToBeVerified) && (x_nextStatus == WorkflowStatus.Verified))
                    {
                        // Before a PN becomes 'Verified', its case must not still be 'To Be
                        // Verified'. The user can set the case to 'Verified' right away, or cancel
                        // the whole change.
                        try
                        {
                            //Check if the Case is also 'To Be Verified'
                            bool l_caseChecked = CheckToBeVerifiedPN(x_data, out string l_MPNlist2);
                            // The list names MPNs in a wrong state. Continuing leaves them in
                            // place, and the message states that they are left out of BOM export.
                            if (!String.IsNullOrEmpty(l_MPNlist2))
                            {
                                if (MessageBox.Show(l_MPNlist2 + " The wrong MPN(s) will not be taken into account for BOM export.\nDo you want continue and change the PN status ?",
                                    "Change Workflow Status", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) return;
                            }

                            if (!l_caseChecked)
                            {
                                string l_case = m_RequestSimplifier.DataPartNumber(x_data, "Case");
                                if (MessageBox.Show($"Case [{l_case}] status for this PN is 'To Be Verified' and must be 'Verified' before this PN can be set to 'Verified'.\nDo you want to set the case status to 'Verified' ?",
                                    "Change Workflow Status", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                                {
                                    // The case is changed on its own, before the PN's own change
                                    // is written. If the PN change fails later, the case keeps its
                                    // new status.
                                    ChangeStatus(Type.Case, l_case, WorkflowStatus.Verified, $"Direct set from PN [{x_data}] set to [{x_nextStatus}]");
                                    l_add = $" - Case [{l_case}] status set to [{x_nextStatus}]";
                                }
                                else return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any error from the checks stops the transition before the PN itself
                            // is changed.
                            MessageBox.Show(ex.Message, "Change Workflow Status", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }

                    //Set the status of the other mother components (MPN, Case) to the same but keeping the librarian who checks it
                    else if (CurrentStatus == WorkflowStatus.New)
                    {
                        // When a 'New' PN moves on, the user is offered to send its 'New' case and
                        // MPNs to 'To Be Verified' as well. MPNs that are forbidden or have no PDF
                        // are skipped (x_discardForbiddenOrEmptyPdf).
                        String l_add2 = "";
                        if (GetCurrentStatus(Type.Case, m_RequestSimplifier.DataPartNumber(x_data, "Case"), "-1") == WorkflowStatus.New) l_add2 = "for the PN 'New' case ";
                        if (CheckSomeMPNstatus(x_data, WorkflowStatus.New))
                        {
                            if (l_add2 == "") l_add2 = "for the PN 'New' MPNs (not forbidden & with PDF)";
                            else l_add2 += "and for the PN 'New' MPNs (not forbidden & with PDF)";
                        }
                        // The question is asked only if the case or at least one MPN is actually
                        // 'New'.
                        if (l_add2 != "")
                        {
                            if (MessageBox.Show("Do you also want to set the status to 'To Be Verified' " + l_add2 + "?", "Change Workflow Status", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                l_add = ChangeStatusAllMPNsAndCase(x_data, WorkflowStatus.New, WorkflowStatus.ToBeVerified, l_newLib[0], "", false, x_discardForbiddenOrEmptyPdf: true);
                        }
                    }
                    else if ((CurrentStatus == WorkflowStatus.Verified) && (x_nextStatus == WorkflowStatus.Approved))
                    {
                        // For 'Verified' to 'Approved', the offer covers the PN's 'Verified' case
                        // and MPNs.
                        String l_add2 = "";
                        if (GetCurrentStatus(Type.Case, m_RequestSimplifier.DataPartNumber(x_data, "Case"), "-1") == WorkflowStatus.Verified) l_add2 = "for the PN 'Verified' case ";
                        if (CheckSomeMPNstatus(x_data, WorkflowStatus.Verified))
                        {
                            if (l_add2 == "") l_add2 = "for the PN 'Verified' MPNs ";
                            else l_add2 += "and for the PN 'Verified' MPNs ";
                        }
                        // Unlike the 'New' branch, this question is shown even when l_add2 is
                        // empty.
                        if (MessageBox.Show("Do you also want to set the status to 'Approved' " + l_add2 + "?", "Change Workflow Status", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            l_add = ChangeStatusAllMPNsAndCase(x_data, WorkflowStatus.Verified, WorkflowStatus.Approved, "", "", false, false);
                    }
                }
                //From Case stage to PN
                else if (CurrentStatus == WorkflowStatus.New)
                {
                    // A 'New' case or MPN can only move on once one of its PNs is already in the
                    // workflow, and its librarian is then taken from that PN's last 'To Be
                    // Verified' request.
                    string[] l_PNlist = null;
                    if (CurrentType == Type.Case) l_PNlist = m_RequestSimplifier.GetPNsFromCase(x_data, 0);
                    else l_PNlist = m_RequestSimplifier.GetPNsFromMPN(x_data, 0);
                    if ((l_PNlist != null) && (l_PNlist.Length >= 1))
                    {
                        //The associated PN must be 'To Be Verified', 'Verified' or 'Approved' to change their Case status to something different
                        int i = 0;
                        // Stops at the first PN whose status is 'To Be Verified', 'Updated',
                        // 'Approved' or 'Verified'. For example, with PNs [A (New), B (Verified)]
                        // the loop stops at i = 1. If no PN qualifies, i ends equal to the length
                        // and the change is refused.
                        for (; i < l_PNlist.Length; i++)
                        {
                            WorkflowStatus x_Pstatus = GetCurrentStatus(Type.PN, l_PNlist[i], "-1");
                            if ((x_Pstatus == WorkflowStatus.ToBeVerified) || (x_Pstatus == WorkflowStatus.Updated) ||
                                (x_Pstatus == WorkflowStatus.Approved) || (x_Pstatus == WorkflowStatus.Verified)) break;
                        }
                        if (i < l_PNlist.Length)
                        {
                            // The recipient is read from the first PN in the list, not from the PN
                            // that stopped the loop. When a name is found, it replaces the
                            // librarian picked earlier.
                            string l_lib = GetLastLogFieldFromStatus(Type.PN, l_PNlist[0], WorkflowStatus.ToBeVerified, "Recipient", "-1");
                            if (!String.IsNullOrEmpty(l_lib)) l_newLib = new string[2] { l_lib, l_lib + "@university.example" };
                        }
                        else
                        {
                            MessageBox.Show($"Please set the associated PN '{l_PNlist[0]}' to '{WorkflowStatus.ToBeVerified}' or {WorkflowStatus.Updated} (Attach MPN) to change current workflow status of {CurrentType} '{x_data}' to '{x_nextStatus}'",
                                "Change Workflow Status", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    }
                    else
                    {
                        // An item with no associated PN cannot leave 'New'.
                        MessageBox.Show($"Please associate a PN to change current workflow status of {CurrentType} '{x_data}' to '{x_nextStatus}'",
                                        "Change Workflow Status", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }

                //Modification comment
                String l_personalComment = "";
                // A free comment of at least 20 characters is required for rejections, for leaving
                // 'Modified', and for requests to delete. A null result means the dialog was
                // cancelled, and the method stops before writing anything.
                if (l_control[0])
                {
                    //Comment for rejection
                    if (x_nextStatus == WorkflowStatus.Rejected)
                    {
                        l_personalComment = (string)CustomMessage.InputMessage.Show($"Please enter a comment to be sent to the user [{l_userMailAddr}] for the\n{CurrentType} [{x_data}] to be set to [{x_nextStatus}] (min. 20 char):",
                            "", "Rejected Item Message",
                            false, 20, false, true, true);
                        if (l_personalComment == null) return;
                    }
                    //Comment for modification
                    else if (CurrentStatus == WorkflowStatus.Modified)
                    {
                        l_personalComment = (string)CustomMessage.InputMessage.Show($"Please enter a comment to be sent to the user [{l_userMailAddr}] for the\n{CurrentType} [{x_data}] to be set to [{x_nextStatus}] (min. 20 char):",
                            "", "Modified Item Message",
                            false, 20, false, true, true);
                        if (l_personalComment == null) return;
                    }
                    //Comment for deletion
                    else if (x_nextStatus == WorkflowStatus.ToBeDeleted)
                    {
                        l_personalComment = (string)CustomMessage.InputMessage.Show($"Please enter a comment to be sent to the user [{l_userMailAddr}] for the\n{CurrentType} [{x_data}] to be set to [{x_nextStatus}] (min. 20 char):",
                            "", "To Be Deleted Item Message",
                            false, 20, false, true, true);
                        if (l_personalComment == null) return;
                    }
                }

                //Change status in database with the previous configuration
                if (!ChangeStatus(CurrentType, x_data, x_nextStatus, l_comment, false,
                                  ((!m_chkLibrarian.Checked) && (l_control[0])) ? l_newLib[0] : "" /*librarian*/,
                                  x_personalComment: l_personalComment))
                {
                    // The recipient librarian is passed only when a plain user hands the item
                    // over; a librarian's answer passes an empty recipient.
                    MessageBox.Show($"Impossible to change workflow status to '{x_nextStatus}'", "Change Workflow Status", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                //Build the mail message if needed (successful modification in database)
                if (l_control[0])
                {
                    // From here l_comment is reused as the mail body. The log comment has already
                    // been written, so this text describes the item for the reader of the mail.
                    switch (CurrentType)
                    {
                        case Type.PN:
                            l_comment = $"Set PN ({m_SqlListPart.GetData("Short Description")}) / " +
                                        $"Case [{m_SqlListPart.GetData("Case")}]";
                            break;
                        case Type.MPN:
                            var l_nbPN = m_RequestSimplifier.GetNbPNsFromMPN(x_data);
                            l_comment = $"Set MPN [{m_SqlListPart.GetData("Mfr Item No")}] / Mfr [{m_SqlListPart.GetData("Manufacturer Name")}]";
                            // For example, an MPN used by 3 PNs adds " of 3 PN(s) (which [P])",
                            // where P is the first PN returned. With no PN it adds " (0 associated
                            // PNs)".
                            l_comment += l_nbPN > 0 ? $" of {l_nbPN} PN(s) (which [{m_RequestSimplifier.GetPNsFromMPN(x_data, 1)[0]}])" : " (0 associated PNs)";
                            break;
                        case Type.Case:
                            var l_nbPNC = m_RequestSimplifier.GetNbPNsFromCase(x_data);
                            l_comment = "Set Case";
                            l_comment += l_nbPNC > 0 ? $" of {l_nbPNC} PN(s) (which [{m_RequestSimplifier.GetPNsFromCase(x_data, 1)[0]}])" : " (0 associated PNs)";
                            break;
                    }
                    // Adds the status move and whether it was done in librarian or user mode, then
                    // appends any related MPN and case changes collected in l_add.
                    l_comment += $"\nfrom [{CurrentStatus}] to [{x_nextStatus}] by {(m_chkLibrarian.Checked ? "librarian" : "user")} [{Global.UserAccess.Username}]";
                    if (l_add != "")
                        l_comment += "\n\nAdditional MPN(s) and Case status change made for this PN at the same time:\n" + l_add;
                }

                //Update of multi-source
                if (CurrentType == Type.MPN)
                    m_Main.RequestSimplifier.UpdateAllPNsMultiSourceStatus(x_data);
                else if (CurrentType == Type.PN)
                    m_Main.RequestSimplifier.UpdateMultiSourceStatusPN(x_data);
                //-------------

                //Send mails if needed
                if (l_control[0])
                {
                    // A rejection always carries the librarian's message; other moves add the
                    // personal comment only when one was entered.
                    if (x_nextStatus == WorkflowStatus.Rejected)
                        l_comment += "\n\nRejection message from librarian [" + Global.UserAccess.Username + "]:\n" + l_personalComment;
                    else if (!String.IsNullOrEmpty(l_personalComment))
                        l_comment += "\n\nPersonal comment from [" + Global.UserAccess.Username + "]:\n" + l_personalComment;

                    // l_control[1] sends the request to the librarian chosen above. Otherwise the
                    // answer goes to the user's address looked up from the stored user name. Both
                    // mails also pass the full librarian list.
                    if (l_control[1])
                        SendMail(Global.UserAccess.MailAddress, l_newLib[1], GetAllLibrariansMailAddr(), $"DVPELEC LIB REQ to [{l_newLib[0]}] from [{Global.UserAccess.Username}]", $"{CurrentType} [{x_data}]: {l_comment}");
                    else
                    {
                        string l_userAddr = m_RequestSimplifier.GetMailAddress(l_userMailAddr);
                        SendMail(Global.UserAccess.MailAddress, l_userAddr, GetAllLibrariansMailAddr(), $"DVPELEC LIB ANS from [{Global.UserAccess.Username}] to [{l_userMailAddr}]", $"{CurrentType} [{x_data}]: {l_comment}");
                    }
                }

                //About the mails directly sent to all users
                if (l_control[2])
                    SendMailToAllUsers(CurrentType, x_data, x_nextStatus);

                //Refresh the list
                RefreshList(GetCurrentFilterCondition());

                //Refresh windows data (PN and MPN list)
                if ((CurrentType == Type.MPN) || (CurrentType == Type.PN))
                {
                    // PN and MPN changes can show up in the main PN list and in any open detail
                    // windows, so all of them are reloaded. Case changes do not trigger these
                    // refreshes.
                    m_Main.MTabPN.RefreshList();
                    foreach (PNDetails u_openPNDetails in Application.OpenForms.OfType<PNDetails>()) u_openPNDetails.InitData();
                    foreach (MPNDetails u_openMPNDetails in Application.OpenForms.OfType<MPNDetails>()) u_openMPNDetails.RefreshList();
                }
            }
            catch (Exception ex)
            {
                String l_msg = ex.Message;
                // The inner message is appended directly after the outer one, so database errors
                // wrapped by lower layers still show their detail.
                if ((ex.InnerException != null) && (!String.IsNullOrEmpty(ex.InnerException.Message))) l_msg += ex.InnerException.Message;
                MessageBox.Show(l_msg, $"Error during Workflow validate {CurrentType} to {x_nextStatus}");
            }
        }
        #endregion

        //======================
        // Control functions
        //======================

        #region Control Functions

        private void SetButton(Button x_button, Boolean x_visible, Int32 x_index, Boolean x_italic = false)
        {
            // Shows or hides the button and places it in one cell of a 2 by 2 grid inside the
            // validation group: index 0 top-left (7,19), 1 bottom-left (7,45), 2 top-right
            // (134,19), 3 bottom-right (134,45). Italic marks the secondary choice in a cell.
            x_button.Visible = x_visible;
            if (x_italic) x_button.Font = new Font(x_button.Font.Name, x_button.Font.Size, FontStyle.Italic);
            else x_button.Font = new Font(x_button.Font.Name, x_button.Font.Size, FontStyle.Regular);
            switch (x_index)
            {
                case 1:
                    x_button.Location = new Point(7, 45); break;
                case 2:
                    x_button.Location = new Point(134, 19); break;
                case 3:
                    x_button.Location = new Point(134, 45); break;
                default:
                    x_button.Location = new Point(7, 19); break;
            }
        }

        /// <summary>
        /// Hides every action, then shows only the moves that fit x_status and the mode.
        /// Non-librarians mostly get 'To Be Verified' or 'Modified', and librarians get the verify,
        /// approve, reject, reassign and delete options. A later call always starts from a hidden
        /// state, so buttons left over from the previous row never stay visible.
        /// </summary>
        private void EnableButtons(WorkflowStatus x_status, Boolean x_librarian)
        {
            //Disable all buttons
            foreach (KeyValuePair<WorkflowStatus, Button> l_bt in m_dictValidateButton)
                l_bt.Value.Visible = false;
            // Delete and Reassign are outside the dictionary, so they are hidden explicitly.
            m_btDelete.Visible = false;
            m_btReAssign.Visible = false;

            //No item
            if (m_SqlListPart.TotalRow == 0) return;

            //Start checking workflow status to enable new one
            switch (x_status)
            {
                case WorkflowStatus.New:
                    // Only a user can submit a 'New' item for verification.
                    SetButton(m_btToBeVerified, !x_librarian, x_index: 0);
                    break;
                case WorkflowStatus.ToBeVerified:
                    if (x_librarian)
                    {
                        //First stage or second stage validation (Approved/Verified)
                        WorkflowStatus l_previous = GetLastApprovedOrVerifiedStatus(CurrentType, m_SqlListPart.GetData(0));
                        if (l_previous == WorkflowStatus.Approved)
                        {
                            SetButton(m_btApproved, x_librarian, x_index: 0);
                            SetButton(m_btVerified, x_librarian, x_index: 2, x_italic: true);
                        }
                        else if (l_previous == WorkflowStatus.Verified)
                        {
                            SetButton(m_btVerified, x_librarian, x_index: 0);
                        }
                        else
                        {
                            SetButton(m_btVerified, x_librarian, x_index: 0);
                            SetButton(m_btNew, x_librarian, x_index: 2, x_italic: true);
                        }
                        // Reassign and Reject fill the right-bottom and left-bottom cells, next to
                        // the validation choice.
                        SetButton(m_btReAssign, x_librarian, x_index: 3);
                        SetButton(m_btRejected, x_librarian, x_index: 1);
                    }
                    else
                        SetButton(m_btModified, !x_librarian, x_index: 0);
                    break;
                case WorkflowStatus.Verified:
                    // The same status offers 'Approved' to librarians and 'Modified' to users.
                    // Both use cell 0, and only one of them is visible for a given mode.
                    SetButton(m_btApproved, x_librarian, x_index: 0);
                    SetButton(m_btModified, !x_librarian, x_index: 0);
                    break;
                case WorkflowStatus.Approved:
                    SetButton(m_btModified, !x_librarian, x_index: 0);
                    break;
                case WorkflowStatus.Modified:
                // Both 'Modified' and 'Rejected' items can be resubmitted by a user.
                case WorkflowStatus.Rejected:
                    SetButton(m_btToBeVerified, !x_librarian, x_index: 0);
                    break;
                case WorkflowStatus.ToBeDeleted:
                    // A deletion request can be declined by restoring the item's last approved or
                    // verified status, or by rejecting it. Delete sits in the bottom-left cell as
                    // the other choice.
                    WorkflowStatus x_preStat = GetLastApprovedOrVerifiedStatus(CurrentType, m_SqlListPart.GetData(0));
                    if (x_preStat == WorkflowStatus.Approved) SetButton(m_btApproved, x_librarian, x_index: 0);
                    else if (x_preStat == WorkflowStatus.Verified) SetButton(m_btVerified, x_librarian, x_index: 0);
                    else SetButton(m_btRejected, x_librarian, x_index: 0);
                    SetButton(m_btDelete, x_librarian, x_index: 1);
                    break;

                // For a PN with newly attached MPNs, the status offered depends on the PN's
                // history. No button is shown for other types or when the history gives another
                // status.
                case WorkflowStatus.Updated: //MPN added to PN possible only for PN
                    if (CurrentType == Type.PN)
                    {
                        //First stage or second stage validation (Approved/Verified)
                        WorkflowStatus l_previous = GetLastApprovedOrVerifiedStatus(CurrentType, m_SqlListPart.GetData("Part Number"));
                        if (l_previous == WorkflowStatus.Approved) SetButton(m_btApproved, x_librarian, x_index: 0);
                        else if ((l_previous == WorkflowStatus.Verified) || (l_previous == WorkflowStatus.None)) SetButton(m_btVerified, x_librarian, x_index: 0);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores and restores the workflow user box of each filter when the mode changes. Turning
        /// librarian mode on saves each box into m_user and empties it, so every user's items are
        /// listed. Turning it off writes the saved values back. For example, a PN box holding "U"
        /// goes to m_user[2] and returns when the mode is turned off. Slot 0 holds Case, 1 MPN and
        /// 2 PN. The last text box of each filter must therefore remain the user box.
        /// </summary>
        private void LibrarianChecked()
        {
            //Local user field
            SmartTextBox l_case = m_filterCase.InputTextBox[m_filterCase.InputTextBox.Count - 1];
            if (m_chkLibrarian.Checked) m_user[0] = l_case.InputTextBox;
            l_case.InputTextBox = (m_chkLibrarian.Checked ? "" : m_user[0]);
            l_case.SetCondition();
            // BuildCondition only rebuilds the conditions. The list is reloaded once below, with
            // the condition of the current type.
            m_filterCase.BuildCondition();
            SmartTextBox l_MPN = m_filterMPN.InputTextBox[m_filterMPN.InputTextBox.Count - 1];
            if (m_chkLibrarian.Checked) m_user[1] = l_MPN.InputTextBox;
            l_MPN.InputTextBox = (m_chkLibrarian.Checked ? "" : m_user[1]);
            l_MPN.SetCondition();
            m_filterMPN.BuildCondition();
            SmartTextBox l_PN = m_filterPN.InputTextBox[m_filterPN.InputTextBox.Count - 1];
            if (m_chkLibrarian.Checked) m_user[2] = l_PN.InputTextBox;
            l_PN.InputTextBox = (m_chkLibrarian.Checked ? "" : m_user[2]);
            l_PN.SetCondition();
            m_filterPN.BuildCondition();

            //Refresh the list
            RefreshList(GetCurrentFilterCondition());

            //Update of the Workflow validation buttons visibility
            if (m_SqlListPart.TotalRow == 0)
            {
                foreach (KeyValuePair<WorkflowStatus, Button> l_bt in m_dictValidateButton)
                    l_bt.Value.Visible = false;
            }
            else EnableButtons(CurrentStatus, m_chkLibrarian.Checked);
        }

        /// <summary>
        /// In librarian mode the condition is appended to the hand-written query that ends in
        /// "WHERE ". For example, condition C gives "...WHERE C", and an empty condition gives
        /// "...WHERE 1", which selects every joined row. Otherwise the list builds its own query
        /// from its Params.
        /// </summary>
        private void RefreshList(String x_condition)
        {
            if (m_chkLibrarian.Checked)
            {
                string l_query = m_sqlListRequest;
                if (string.IsNullOrEmpty(x_condition)) l_query += "1";
                else l_query += x_condition;
                m_SqlListPart.RefreshAllWithRequest(l_query);
            }
            else
                m_SqlListPart.RefreshAll(x_condition);
        }
        #endregion

        //======================
        // Resize form
        //======================

        #region Resize form and control

        private void ResizeComponent()
        {
            //Title
            m_lbWorkflowType.Location = new Point((Size.Width - m_lbWorkflowType.Size.Width) / 2 + (m_forceLibrarian ? 80 : 0), 0);

            //Left panels
            m_picture.Location = new Point(Size.Width - m_picture.Size.Width - 40, m_picture.Location.Y);

            //Upper panels
            m_panelSelection.Location = new Point(10, m_panelSelection.Location.Y);
            // Lays the controls out from the current window size. The picture is anchored 40
            // pixels from the right edge. The selection panel, validation panel and filters sit on
            // one row. The filters stretch up to the picture, the bottom buttons sit 50 pixels
            // above the lower edge, and the list fills the space between.
            m_panelValidation.Location = new Point(m_panelSelection.Location.X + m_panelSelection.Size.Width + 10, m_panelSelection.Location.Y);
            m_PanelBtnTools.Location = new Point(m_picture.Location.X - m_PanelBtnTools.Size.Width - 5, m_PanelBtnTools.Location.Y);

            // All three filters share this location and width. Only one is visible at a time, so
            // switching type needs no new layout.
            m_filterPN.Location = new Point(m_panelValidation.Location.X + m_panelValidation.Size.Width + 10, m_panelSelection.Location.Y);
            m_filterPN.Width = m_picture.Location.X - m_filterPN.Location.X - 5;
            m_filterPN.AutoAdjustSize();

            m_filterMPN.Location = m_filterPN.Location;
            m_filterMPN.Width = m_filterPN.Width;
            m_filterMPN.AutoAdjustSize();

            m_filterCase.Location = m_filterPN.Location;
            m_filterCase.Width = m_filterPN.Width;
            m_filterCase.AutoAdjustSize();

            //Bottom buttons
            m_PanelBtnBottom.Location = new Point(10, Height - m_PanelBtnBottom.Size.Height - 50);

            //Central view
            m_SqlListPart.Location = new Point(10, m_panelSelection.Location.Y + m_panelSelection.Size.Height + 10);
            // The list gets the full width minus 20 pixels and ends 5 pixels above the bottom
            // button panel, so that panel has to be placed first.
            m_SqlListPart.AdjustSize(new Size(Size.Width - 20, m_PanelBtnBottom.Location.Y - m_SqlListPart.Location.Y - 5), 20);
        }

        #endregion

        //======================
        // Windows Form Designer
        //======================

        #region Windows Form Designer generated code

        private IContainer components = null;

        private Label m_lbWorkflowType;
        private PictureBox m_picture;
        private Panel m_PanelBtnBottom;
        /// <summary>
        /// Public, so other code can reach the list of this window directly.
        /// </summary>
        public SmartSqlList m_SqlListPart;
        private GroupBox m_panelSelection;
        private Label m_lbNbCase;
        private Label m_lbNbMPN;
        private Label m_lbNbPN;
        private RadioButton m_rbCase;
        private RadioButton m_rbMPN;
        private RadioButton m_rbPN;
        private GroupBox m_panelValidation;
        private CheckBox m_chkLibrarian;
        private CheckBox m_chkLink;
        /// <summary>
        /// Shows the PN of the last PN row selected. The link feature reads it to filter MPNs and
        /// cases.
        /// </summary>
        private Label m_lblPN;
        private Button m_btModified;
        private Button m_btToBeDeleted;
        private Button m_btDelete;
        private Button m_btRejected;
        private Button m_btApproved;
        private Button m_btVerified;
        private Button m_btToBeVerified;
        private Panel m_PanelBtnTools;
        private Button m_btNew;
        private Button m_btReAssign;

        /// <summary>
        /// Disposes the component container before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places every control at its design position. Many positions set here are
        /// replaced at run time, either by ResizeComponent or, for the validation buttons, by
        /// SetButton. Several buttons therefore share a design location.
        /// </summary>
        private void InitializeComponent()
        {
            ActionSQlList actionSQlList1 = new ActionSQlList();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkflowValidate));
            this.m_lbWorkflowType = new Label();
            this.m_picture = new PictureBox();
            this.m_PanelBtnBottom = new Panel();
            this.m_panelSelection = new GroupBox();
            this.m_lbNbCase = new Label();
            this.m_lbNbMPN = new Label();
            this.m_lbNbPN = new Label();
            this.m_rbCase = new RadioButton();
            this.m_rbMPN = new RadioButton();
            this.m_rbPN = new RadioButton();
            this.m_panelValidation = new GroupBox();
            this.m_btNew = new Button();
            this.m_btModified = new Button();
            this.m_btToBeDeleted = new Button();
            this.m_btDelete = new Button();
            this.m_btRejected = new Button();
            this.m_btApproved = new Button();
            this.m_btVerified = new Button();
            this.m_btToBeVerified = new Button();
            this.m_chkLibrarian = new CheckBox();
            this.m_chkLink = new CheckBox();
            this.m_lblPN = new Label();
            this.m_PanelBtnTools = new Panel();
            this.m_SqlListPart = new SmartSqlList();
            this.m_btReAssign = new Button();
            ((ISupportInitialize)(this.m_picture)).BeginInit();
            this.m_panelSelection.SuspendLayout();
            this.m_panelValidation.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lbWorkflowType
            // 
            this.m_lbWorkflowType.AutoSize = true;
            this.m_lbWorkflowType.Font = new Font("Microsoft Sans Serif", 20.3F, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.m_lbWorkflowType.ForeColor = Color.FromArgb(255, 128, 0);
            this.m_lbWorkflowType.Location = new Point(436, 5);
            this.m_lbWorkflowType.Name = "m_lbWorkflowType";
            this.m_lbWorkflowType.Size = new Size(279, 32);
            this.m_lbWorkflowType.TabIndex = 4;
            this.m_lbWorkflowType.Text = "Workflow validation";
            // 
            // m_picture
            // 
            this.m_picture.BorderStyle = BorderStyle.FixedSingle;
            this.m_picture.Cursor = Cursors.Hand;
            this.m_picture.ErrorImage = Properties.Resources.ErrorImage;
            this.m_picture.Location = new Point(892, 12);
            this.m_picture.Name = "m_picture";
            this.m_picture.Size = new Size(100, 100);
            this.m_picture.SizeMode = PictureBoxSizeMode.Zoom;
            this.m_picture.TabIndex = 10;
            this.m_picture.TabStop = false;
            // 
            // m_PanelBtnBottom
            // 
            this.m_PanelBtnBottom.Location = new Point(18, 462);
            this.m_PanelBtnBottom.Name = "m_PanelBtnBottom";
            this.m_PanelBtnBottom.Size = new Size(974, 54);
            this.m_PanelBtnBottom.TabIndex = 13;
            // 
            // m_panelSelection
            // 
            this.m_panelSelection.Controls.Add(this.m_lbNbCase);
            this.m_panelSelection.Controls.Add(this.m_lbNbMPN);
            this.m_panelSelection.Controls.Add(this.m_lbNbPN);
            this.m_panelSelection.Controls.Add(this.m_rbCase);
            this.m_panelSelection.Controls.Add(this.m_rbMPN);
            this.m_panelSelection.Controls.Add(this.m_rbPN);
            this.m_panelSelection.Location = new Point(12, 36);
            this.m_panelSelection.Name = "m_panelSelection";
            this.m_panelSelection.Size = new Size(176, 76);
            this.m_panelSelection.TabIndex = 17;
            this.m_panelSelection.TabStop = false;
            this.m_panelSelection.Text = "Selection";
            // 
            // m_lbNbCase
            // 
            this.m_lbNbCase.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_lbNbCase.Location = new Point(107, 55);
            this.m_lbNbCase.Name = "m_lbNbCase";
            this.m_lbNbCase.Size = new Size(63, 15);
            this.m_lbNbCase.TabIndex = 6;
            this.m_lbNbCase.Text = "0";
            this.m_lbNbCase.TextAlign = ContentAlignment.MiddleRight;
            // 
            // m_lbNbMPN
            // 
            this.m_lbNbMPN.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_lbNbMPN.Location = new Point(107, 38);
            this.m_lbNbMPN.Name = "m_lbNbMPN";
            this.m_lbNbMPN.Size = new Size(63, 15);
            this.m_lbNbMPN.TabIndex = 6;
            this.m_lbNbMPN.Text = "0";
            this.m_lbNbMPN.TextAlign = ContentAlignment.MiddleRight;
            // 
            // m_lbNbPN
            // 
            this.m_lbNbPN.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_lbNbPN.Location = new Point(107, 21);
            this.m_lbNbPN.Name = "m_lbNbPN";
            this.m_lbNbPN.Size = new Size(63, 15);
            this.m_lbNbPN.TabIndex = 6;
            this.m_lbNbPN.Text = "0";
            this.m_lbNbPN.TextAlign = ContentAlignment.MiddleRight;
            // 
            // m_rbCase
            // 
            this.m_rbCase.AutoSize = true;
            this.m_rbCase.Location = new Point(13, 53);
            this.m_rbCase.Name = "m_rbCase";
            this.m_rbCase.Size = new Size(49, 17);
            this.m_rbCase.TabIndex = 0;
            this.m_rbCase.Text = "Case";
            this.m_rbCase.UseVisualStyleBackColor = true;
            // 
            // m_rbMPN
            // 
            this.m_rbMPN.AutoSize = true;
            this.m_rbMPN.Location = new Point(13, 36);
            this.m_rbMPN.Name = "m_rbMPN";
            this.m_rbMPN.Size = new Size(49, 17);
            this.m_rbMPN.TabIndex = 0;
            this.m_rbMPN.Text = "MPN";
            this.m_rbMPN.UseVisualStyleBackColor = true;
            // 
            // m_rbPN
            // 
            this.m_rbPN.AutoSize = true;
            this.m_rbPN.Checked = true;
            this.m_rbPN.Location = new Point(13, 19);
            this.m_rbPN.Name = "m_rbPN";
            this.m_rbPN.Size = new Size(40, 17);
            this.m_rbPN.TabIndex = 0;
            this.m_rbPN.TabStop = true;
            this.m_rbPN.Text = "PN";
            this.m_rbPN.UseVisualStyleBackColor = true;
            // 
            // m_panelValidation
            // 
            this.m_panelValidation.Controls.Add(this.m_btReAssign);
            this.m_panelValidation.Controls.Add(this.m_btNew);
            this.m_panelValidation.Controls.Add(this.m_btModified);
            this.m_panelValidation.Controls.Add(this.m_btToBeDeleted);
            this.m_panelValidation.Controls.Add(this.m_btDelete);
            this.m_panelValidation.Controls.Add(this.m_btRejected);
            this.m_panelValidation.Controls.Add(this.m_btApproved);
            this.m_panelValidation.Controls.Add(this.m_btVerified);
            this.m_panelValidation.Controls.Add(this.m_btToBeVerified);
            this.m_panelValidation.Location = new Point(194, 36);
            this.m_panelValidation.Name = "m_panelValidation";
            this.m_panelValidation.Size = new Size(262, 76);
            this.m_panelValidation.TabIndex = 18;
            this.m_panelValidation.TabStop = false;
            this.m_panelValidation.Text = "Validation";
            // 
            // m_btNew
            // 
            this.m_btNew.Location = new Point(134, 19);
            this.m_btNew.Name = "m_btNew";
            this.m_btNew.Size = new Size(121, 25);
            this.m_btNew.TabIndex = 5;
            this.m_btNew.Text = "Back to New";
            this.m_btNew.UseVisualStyleBackColor = true;
            // 
            // m_btModified
            // 
            this.m_btModified.Location = new Point(7, 19);
            this.m_btModified.Name = "m_btModified";
            this.m_btModified.Size = new Size(121, 25);
            this.m_btModified.TabIndex = 4;
            this.m_btModified.Text = "Modified";
            this.m_btModified.UseVisualStyleBackColor = true;
            // 
            // m_btToBeDeleted
            // 
            this.m_btToBeDeleted.Location = new Point(7, 45);
            this.m_btToBeDeleted.Name = "m_btToBeDeleted";
            this.m_btToBeDeleted.Size = new Size(121, 25);
            this.m_btToBeDeleted.TabIndex = 3;
            this.m_btToBeDeleted.Text = "To Be Deleted";
            this.m_btToBeDeleted.UseVisualStyleBackColor = true;
            // 
            // m_btDelete
            // 
            this.m_btDelete.Location = new Point(7, 45);
            this.m_btDelete.Name = "m_btDelete";
            this.m_btDelete.Size = new Size(121, 25);
            this.m_btDelete.TabIndex = 3;
            this.m_btDelete.Text = "Delete";
            this.m_btDelete.UseVisualStyleBackColor = true;
            // 
            // m_btRejected
            // 
            this.m_btRejected.Location = new Point(7, 45);
            this.m_btRejected.Name = "m_btRejected";
            this.m_btRejected.Size = new Size(121, 25);
            this.m_btRejected.TabIndex = 2;
            this.m_btRejected.Text = "Rejected";
            this.m_btRejected.UseVisualStyleBackColor = true;
            // 
            // m_btApproved
            // 
            this.m_btApproved.Location = new Point(7, 19);
            this.m_btApproved.Name = "m_btApproved";
            this.m_btApproved.Size = new Size(121, 25);
            this.m_btApproved.TabIndex = 1;
            this.m_btApproved.Text = "Approved";
            this.m_btApproved.UseVisualStyleBackColor = true;
            // 
            // m_btVerified
            // 
            this.m_btVerified.Location = new Point(7, 19);
            this.m_btVerified.Name = "m_btVerified";
            this.m_btVerified.Size = new Size(121, 25);
            this.m_btVerified.TabIndex = 0;
            this.m_btVerified.Text = "Verified";
            this.m_btVerified.UseVisualStyleBackColor = true;
            // 
            // m_btToBeVerified
            // 
            this.m_btToBeVerified.Location = new Point(7, 19);
            this.m_btToBeVerified.Name = "m_btToBeVerified";
            this.m_btToBeVerified.Size = new Size(121, 25);
            this.m_btToBeVerified.TabIndex = 0;
            this.m_btToBeVerified.Text = "To Be Verified";
            this.m_btToBeVerified.UseVisualStyleBackColor = true;
            // 
            // m_chkLibrarian
            // 
            this.m_chkLibrarian.AutoSize = true;
            this.m_chkLibrarian.Location = new Point(25, 12);
            this.m_chkLibrarian.Name = "m_chkLibrarian";
            this.m_chkLibrarian.Size = new Size(96, 17);
            this.m_chkLibrarian.TabIndex = 20;
            this.m_chkLibrarian.Text = "Librarian Mode";
            this.m_chkLibrarian.UseVisualStyleBackColor = true;
            // 
            // m_chkLink
            // 
            this.m_chkLink.AutoSize = true;
            this.m_chkLink.Location = new Point(127, 12);
            this.m_chkLink.Name = "m_chkLink";
            this.m_chkLink.Size = new Size(171, 17);
            this.m_chkLink.TabIndex = 20;
            this.m_chkLink.Text = "Link PN to MPNs && Case, PN=";
            this.m_chkLink.UseVisualStyleBackColor = true;
            // 
            // m_lblPN
            // 
            this.m_lblPN.AutoSize = true;
            this.m_lblPN.Location = new Point(297, 13);
            this.m_lblPN.Name = "m_lblPN";
            this.m_lblPN.Size = new Size(16, 13);
            this.m_lblPN.TabIndex = 21;
            this.m_lblPN.Text = "...";
            // 
            // m_PanelBtnTools
            // 
            this.m_PanelBtnTools.Location = new Point(780, 12);
            this.m_PanelBtnTools.Name = "m_PanelBtnTools";
            this.m_PanelBtnTools.Size = new Size(106, 100);
            this.m_PanelBtnTools.TabIndex = 22;
            // 
            // m_SqlListPart
            // 
            this.m_SqlListPart.ActionOnList = actionSQlList1;
            this.m_SqlListPart.ConnectedDataBase = null;
            this.m_SqlListPart.Desc = "Total";
            this.m_SqlListPart.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_SqlListPart.Location = new Point(18, 119);
            this.m_SqlListPart.Margin = new Padding(2, 4, 2, 4);
            this.m_SqlListPart.Name = "m_SqlListPart";
            this.m_SqlListPart.Params = null;
            this.m_SqlListPart.RowSelection = true;
            this.m_SqlListPart.Size = new Size(974, 336);
            this.m_SqlListPart.TabIndex = 14;
            // 
            // m_btReAssign
            // 
            this.m_btReAssign.Location = new Point(134, 45);
            this.m_btReAssign.Name = "m_btReassign";
            this.m_btReAssign.Size = new Size(121, 25);
            this.m_btReAssign.TabIndex = 5;
            this.m_btReAssign.Text = "Reassign";
            this.m_btReAssign.UseVisualStyleBackColor = true;
            // 
            // WorkflowValidate
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new Size(1255, 528);
            this.Controls.Add(this.m_PanelBtnTools);
            this.Controls.Add(this.m_lblPN);
            this.Controls.Add(this.m_chkLink);
            this.Controls.Add(this.m_chkLibrarian);
            this.Controls.Add(this.m_panelValidation);
            this.Controls.Add(this.m_panelSelection);
            this.Controls.Add(this.m_SqlListPart);
            this.Controls.Add(this.m_PanelBtnBottom);
            this.Controls.Add(this.m_picture);
            this.Controls.Add(this.m_lbWorkflowType);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WorkflowValidate";
            this.Text = "Workflow";
            ((ISupportInitialize)(this.m_picture)).EndInit();
            this.m_panelSelection.ResumeLayout(false);
            this.m_panelSelection.PerformLayout();
            this.m_panelValidation.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
