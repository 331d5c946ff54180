/*
 * Builds the button descriptions for the two Case panels: a full viewing panel and a smaller
 * update panel. Each STParamsButton holds an action that reads the selected case from
 * m_Main.FormAdd at click time, so it always acts on the case shown at that moment, not on the
 * case shown when the list was built. The actions go through m_Main.RequestSimplifier to turn a
 * case name into paths or field values. They then use Utils to open files, copy text or start a
 * program, or they open log and workflow windows filtered on that case. The main form passed in is
 * the only state held; every click reads it again.
 */
using System;
using System.Collections.Generic;

using GUI.Params;
using GUI;
using Tools;
using ZenreRo.Properties;
using static GUI.NavigationButtons;

namespace ZenreRo
{
  public class MainActionCaseView
  {
    /// <summary>
    /// Set once by the constructor; each button action reads its current members
    /// (RequestSimplifier, FormAdd, Params, DVPELEC) when clicked.
    /// </summary>
    private readonly MainForm m_Main;

    public MainActionCaseView(MainForm x_Main)
    {
      m_Main = x_Main;
    }
    /// <summary>
    /// Asks RequestSimplifier for every datasheet path tied to the case and opens each one that is
    /// not an empty string; for {"a.pdf", "", "b.pdf"} two files are opened and the blank slot is
    /// skipped.
    /// </summary>
    public void OpenDataSheet(string x_strCase)
    {
      string[] strDataSheets = m_Main.RequestSimplifier.DataSheetCase(x_strCase);
      foreach (string strItem in strDataSheets)
      {
        if (strItem != "") Utils.OpenFile(strItem);
      }
    }

    /// <summary>
    /// Resolves the case's image path through RequestSimplifier and hands it straight to
    /// Utils.OpenFile.
    /// </summary>
    public void OpenImage(string x_strCase)
    {
      Utils.OpenFile(m_Main.RequestSimplifier.GetCaseImagePathFromCase(x_strCase));
    }

    /// <summary>
    /// Returns a new list on each call with sixteen buttons; each m_iIndex matches the button's
    /// position in the list, from 0 to 15.
    /// </summary>
    public List<STParamsButton> InitButtonAreaCaseView()
    {
      List<STParamsButton> Out = new List<STParamsButton>
      {
        new STParamsButton()
        {
          // Every action in this list reads FormAdd.GetValue("Case", "Case") inside the lambda, so
          // the case name is resolved on click. Buttons 4 to 7 copy the DataCase fields "Comment",
          // "Image", "Path" and "Case" to the clipboard. Buttons 8 to 11 open the footprint or its
          // alternates in the Allegro viewer or editor.
          m_ActButton = () => m_Main.m_ActTabCase.ModifyCase(m_Main.FormAdd.GetValue("Case", "Case")),
          m_bEnable = true,
          m_iIndex = 0,
          m_strBtnText = "Modify",
          m_strToolTipText = "Modify the Case",
          m_relWidth = -15,
          m_icon = Resources.EditDoc
        },
        new STParamsButton()
        {
          m_ActButton = () => m_Main.m_ActTabCase.SearchCaseInPN(m_Main.FormAdd.GetValue("Case", "Case"), null, false),
          m_bEnable = true,
          m_iIndex = 1,
          m_strBtnText = "Associated PNs (S+DClic)",
          m_relWidth = -15,
          m_strToolTipText = "Search all PNs with the selected Case",
          m_icon = Resources.Find
        },  
        new STParamsButton()
        {
          m_ActButton = () => OpenDataSheet(m_Main.FormAdd.GetValue("Case", "Case")),
          m_bEnable = true,
          m_iIndex = 2,
          m_strBtnText = "Datasheet",
          m_relWidth = -35,
          m_strToolTipText = "Show the associated Datasheet",
          m_icon = Resources.Pdf
        },
        new STParamsButton()
        {
          m_ActButton = () => OpenImage(m_Main.FormAdd.GetValue("Case", "Case")),
          m_bEnable = true,
          m_iIndex = 3,
          m_strBtnText = "Image",
          m_relWidth = -35,
          m_strToolTipText = "Show the associated Image",
          m_icon = Resources.Pictures
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.SafeClipboard(m_Main.RequestSimplifier.DataCase(m_Main.FormAdd.GetValue("Case", "Case"), "Comment")),
          m_bEnable = true,
          m_iIndex = 4,
          m_strBtnText = "Clipboard Comment",
          m_strToolTipText = "Copy to clipboard the comment",
          m_relWidth = 12,
          m_icon = Resources.Clipboard
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.SafeClipboard(m_Main.RequestSimplifier.DataCase(m_Main.FormAdd.GetValue("Case", "Case"), "Image")),
          m_bEnable = true,
          m_iIndex = 5,
          m_strBtnText = "Clipboard Image",
          m_strToolTipText = "Copy to clipboard the image path",
          m_relWidth = 12,
          m_icon = Resources.Clipboard
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.SafeClipboard(m_Main.RequestSimplifier.DataCase(m_Main.FormAdd.GetValue("Case", "Case"), "Path")),
          m_bEnable = true,
          m_iIndex = 6,
          m_strBtnText = "Clipboard Path",
          m_strToolTipText = "Copy to clipboard the path",
          m_icon = Resources.Clipboard
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.SafeClipboard(m_Main.RequestSimplifier.DataCase(m_Main.FormAdd.GetValue("Case", "Case"), "Case")),
          m_bEnable = true,
          m_iIndex = 7,
          m_strBtnText = "Clipboard Case",
          m_strToolTipText = "Copy to clipboard the Case name",
          m_icon = Resources.Clipboard
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.OpenFileWithApp(m_Main.RequestSimplifier.DataCase(m_Main.FormAdd.GetValue("Case", "Case"), "Path"), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.AllegroViewer),
          m_bEnable = true,
          m_iIndex = 8,
          m_strBtnText = "Allegro view...",
          m_strToolTipText = "View the Allegro Footprint",
          m_icon = Resources.Allegro
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.OpenFileWithApp(m_Main.RequestSimplifier.AltCasePath(m_Main.FormAdd.GetValue("Case", "Case")), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.AllegroViewer),
          m_bEnable = true,
          m_iIndex = 9,
          m_strBtnText = "Allegro ALT view...",
          m_strToolTipText = "View the Allegro alternate Footprints",
          m_icon = Resources.Allegro
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.OpenFileWithApp(m_Main.RequestSimplifier.DataCase(m_Main.FormAdd.GetValue("Case", "Case"), "Path"), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.Allegro),
          m_bEnable = true,
          m_iIndex = 10,
          m_strBtnText = "Allegro Edit...",
          m_strToolTipText = "Edit the Allegro Footprint",
          m_icon = Resources.AllegroEdit
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.OpenFileWithApp(m_Main.RequestSimplifier.AltCasePath(m_Main.FormAdd.GetValue("Case", "Case")), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.Allegro),
          m_bEnable = true,
          m_iIndex = 11,
          m_strBtnText = "Allegro ALT Edit...",
          m_strToolTipText = "Edit the alternate Allegro Footprints",
          m_icon = Resources.AllegroEdit
        },
        new STParamsButton()
        {
          m_ActButton = () =>
          {
            // Gets the condition strings that pick out this case's log entries; the array is
            // indexed by the integer value of each ManageLog.CurrentConditions member.
            string[] filterConditions = ManageLog.GetCurrentConditions(ManageLog.Type.Case, m_Main.FormAdd.GetValue("Case", "Case"));

            Dictionary<int, string> Filter = new Dictionary<int, string>();
            // LogFilterIndex maps a condition to a filter column. A key whose enum value is 1 and
            // whose column is 3 gives Filter[3] = filterConditions[1]. Two entries with the same
            // column would make Dictionary.Add throw.
            foreach (KeyValuePair<ManageLog.CurrentConditions, int> item in ManageLog.LogFilterIndex)
            {
              Filter.Add(item.Value, filterConditions[(int)item.Key]);
            }

            // Opens the log table on the DVPELEC source with the case filter filled in and "Case
            // Log" as its title.
            TableViewer TV = new TableViewer(m_Main.DVPELEC, ManageLog.FilterParams, ManageLog.SqlListParams, null, Filter, "Case Log");
            // Runs after construction because it needs TV.Filter. It makes each column that was
            // preset from the case read-only, so those conditions cannot be edited in the viewer.
            foreach (KeyValuePair<ManageLog.CurrentConditions, int> item in ManageLog.LogFilterIndex)
            {
              TV.Filter.SetReadOnly(item.Value);
            }
          },
          m_bEnable = true,
          m_iIndex = 12,
          m_relWidth = -35,
          m_strBtnText = "Case",
          m_strToolTipText = "Open the selected Case Log File",
          m_icon = Resources.Log
        },
        new STParamsButton()
        {
          m_ActButton = () => {
            // Same steps as the Case Log button, using the workflow condition set and its own
            // index map.
            string[] filterConditions = ManageWorkflow.GetCurrentConditions(ManageWorkflow.Type.Case, m_Main.FormAdd.GetValue("Case", "Case"));

            Dictionary<int, string> Filter = new Dictionary<int, string>();
            // Builds the column-to-condition map in the same way. It gives the same Add failure if
            // two workflow conditions share a column.
            foreach (KeyValuePair<ManageWorkflow.CurrentConditions, int> item in ManageWorkflow.WorkflowLogFilterIndex)
            {
              Filter.Add(item.Value, filterConditions[(int)item.Key]);
            }

            // Differs from the log viewer in its title and in the row colouring action from
            // WorkflowValidate. The argument before it is null.
            TableViewer TV = new TableViewer(m_Main.DVPELEC, ManageWorkflow.FilterParams, ManageWorkflow.SqlListParams, null, Filter, "Case Workflow Log", null, WorkflowValidate.TableViewerColorAction);
            // Locks each preset workflow filter column after the viewer exists, as for the log
            // button.
            foreach (KeyValuePair<ManageWorkflow.CurrentConditions, int> item in ManageWorkflow.WorkflowLogFilterIndex)
            {
              TV.Filter.SetReadOnly(item.Value);
            }
          },
          m_bEnable = true,
          m_iIndex = 13,
          m_relWidth = -35,
          m_strBtnText = "Workflow",
          m_strToolTipText = "Open the Workflow History File for the selected Case",
          m_icon = Resources.Log
        },
        new STParamsButton()
        {
          m_ActButton = () =>
          {
            // Builds a WorkflowValidate form for the case, filtered by type and item. It stores it
            // in m_Main.FormWorkflowValidate, replacing any reference held there before.
            m_Main.FormWorkflowValidate = new WorkflowValidate(m_Main,
                                                               m_Main.DVPELEC,
                                                               ManageWorkflow.Type.Case,
                                                               m_Main.FormAdd.GetValue("Case", "Case"),
                                                               null,
                                                               WorkflowValidate.FilteringMode.TypeAndItem,
                                                               false);
          },
          m_bEnable = true,
          m_iIndex = 14,
          m_relWidth = -35,
          m_strBtnText = "Workflow",
          m_strToolTipText = "Open the workflow form for the Case",
          m_icon = Resources.Workflow
        },
        new STParamsButton()
        {
          // Void button to set to compensate the size of the panel
          m_ActButton = () => { },
          m_bEnable = false,
          m_iIndex = 15,
          m_strBtnText = "Hidden button",
          m_relWidth = -25,
          m_bHide = true
        },
      };
      // The caller receives the full list, including the hidden last button.
      return Out;
    }
    /// <summary>
    /// Returns a new four-button list, indexed 0 to 3, with the same four Allegro actions as
    /// buttons 8 to 11 of the view panel. Only the tooltips of the first two differ.
    /// </summary>
    public List<STParamsButton> InitButtonAreaCaseUpdate()
    {
      List<STParamsButton> Out = new List<STParamsButton>
      {
        new STParamsButton()
        {
          // The program path is CadenceInstallDir plus the viewer or editor name, joined by plain
          // string concatenation with no separator added. The main footprint comes from the
          // DataCase "Path" field and the alternates from AltCasePath.
          m_ActButton = () => Utils.OpenFileWithApp(m_Main.RequestSimplifier.DataCase(m_Main.FormAdd.GetValue("Case", "Case"), "Path"), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.AllegroViewer),
          m_bEnable = true,
          m_iIndex = 0,
          m_strBtnText = "Allegro view...",
          m_strToolTipText = "Open the Allegro Footprint viewer",
          m_icon = Resources.Allegro
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.OpenFileWithApp(m_Main.RequestSimplifier.AltCasePath(m_Main.FormAdd.GetValue("Case", "Case")), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.AllegroViewer),
          m_bEnable = true,
          m_iIndex = 1,
          m_strBtnText = "Allegro ALT view...",
          m_strToolTipText = "View the Allegro alternate Footprints",
          m_icon = Resources.Allegro
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.OpenFileWithApp(m_Main.RequestSimplifier.DataCase(m_Main.FormAdd.GetValue("Case", "Case"), "Path"), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.Allegro),
          m_bEnable = true,
          m_iIndex = 2,
          m_strBtnText = "Allegro Edit...",
          m_strToolTipText = "Open the Allegro Footprint Editor",
          m_icon = Resources.AllegroEdit
        },
        new STParamsButton()
        {
          m_ActButton = () => Utils.OpenFileWithApp(m_Main.RequestSimplifier.AltCasePath(m_Main.FormAdd.GetValue("Case", "Case")), m_Main.Params.Applications.CadenceInstallDir + m_Main.Params.Applications.Allegro),
          m_bEnable = true,
          m_iIndex = 3,
          m_strBtnText = "Allegro ALT Edit...",
          m_strToolTipText = "Edit the alternate Allegro Footprints",
          m_icon = Resources.AllegroEdit
        }
      };

      // The list is rebuilt on each call, so any change made to a returned list does not reach
      // later calls.
      return Out;
    }
  }
}
