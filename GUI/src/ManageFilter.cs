/*
 * Builds a panel of filter inputs from a list of ParamsTextBox descriptions, lays them out in
 * columns, and combines their separate conditions into one Condition string. Init walks
 * TextBoxAssociation in order and creates one SmartTextBox, SmartList or SmartCheckBoxThreeState
 * per entry, appending it to the list for its type. An entry's position among entries of its own
 * type is therefore its index in that list, and most public accessors recover that index by
 * counting types from the first entry. Each child's ActValidated calls BuildConditionAndRefresh,
 * which joins the enabled children's conditions with AND and invokes ActValidationTextBox only
 * when the result changes. Layout is computed from Params (column widths and spacing) by
 * AutoAdjustTextBox and AutoAdjustSize, and both rely on Init having run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tools;

namespace GUI
{
    public partial class ManageFilter : UserControl
    {
        /// <summary>
        /// Passed to every SmartTextBox and SmartList created in Init, so it must be set before
        /// Initialize is called.
        /// </summary>
        public ManageDataBase ConnectedDatabase { get; set; }
        /// <summary>
        /// Supplies NbTextBox, NbColumn, the column widths and the spacing; AutoAdjustSize(Size)
        /// rewrites WidthColumn in place, so anything else holding this object sees the new widths.
        /// </summary>
        public ParamsFilter Params { get; set; }
        public List<SmartTextBox> InputTextBox { get; private set; }
        /// <summary>
        /// Entry order defines both the tab order and the per-type list indices; it must hold at
        /// least Params.NbTextBox entries before Init, which indexes it from 0 to NbTextBox - 1.
        /// </summary>
        public List<Tools.ParamsTextBox> TextBoxAssociation { get; private set; } = new List<ParamsTextBox>();
        public List<SmartList> SmartList { get; private set; }
        public List<SmartCheckBoxThreeState> SmartCheckBox { get; private set; }
        /// <summary>
        /// Snapshot of each entry's type, taken in Init; AutoAdjustTextBox switches on it, so
        /// laying out before Init has run fails on the null array.
        /// </summary>
        protected ParamsTextBox.InputType[] m_TType;
        /// <summary>
        /// Combined condition of all enabled inputs, rebuilt by BuildCondition; "1" is the value it
        /// takes when no input contributes anything.
        /// </summary>
        public string Condition { get; set; } = "1";
        /// <summary>
        /// Last condition for which ActValidationTextBox was called; because it starts equal to
        /// Condition, a first build with no active filters does not trigger the callback.
        /// </summary>
        protected string m_strConditionOld = "1";
        /// <summary>
        /// Sum of the column widths, recomputed by Init.
        /// </summary>
        public int WidthMax { get; set; } = 0;
        /// <summary>
        /// Called when the combined condition changes or a refresh is forced; the no-op default
        /// lets it be invoked before a host assigns one.
        /// </summary>
        public Action ActValidationTextBox { get; set; } = () => { };
        /// <summary>
        /// Called on every text, selection or check-state change of a child, without rebuilding
        /// Condition.
        /// </summary>
        public Action ActOnDataChanged { get; set; } = () => { };
        /// <summary>
        /// Extra pixels that AutoAdjustSize adds to the computed height.
        /// </summary>
        public int AddedHeight { get; set; } = 0;

        

        public ManageFilter()
        {
            // Created here so Initialize can iterate and clear them even before any child exists.
            InputTextBox = new List<SmartTextBox>();
            SmartList = new List<SmartList>();
            SmartCheckBox = new List<SmartCheckBoxThreeState>();

            InitializeComponent();
            if(Global.DebugMode)
                this.BorderStyle = BorderStyle.FixedSingle;
        }
        /// <summary>
        /// Rebuilds all children from scratch. The old children are removed from the control before
        /// the lists that hold them are cleared, because clearing first would leave them on screen
        /// with no reference to remove them by.
        /// </summary>
        public void Initialize(byte x_enableIndex,bool x_resize = true)
        {
            foreach (SmartList o in SmartList) Controls.Remove(o);
            foreach (SmartTextBox o in InputTextBox) Controls.Remove(o);
            foreach (SmartCheckBoxThreeState o in SmartCheckBox) Controls.Remove(o);
            SmartList.Clear();
            InputTextBox.Clear();
            SmartCheckBox.Clear();
            // Every description is marked eReset before new children are built from the same
            // descriptions.
            foreach(ParamsTextBox textbox in TextBoxAssociation)
            {
                textbox.TFonction = ParamsTextBox.Fonction.eReset;
            }
            Init(x_enableIndex, x_resize);
        }
        /// <summary>
        /// Creates one child per entry in TextBoxAssociation order; x_enableIndex selects which
        /// slot of each entry's Enabled array decides whether its child starts enabled. Each type
        /// has its own counter, so for types TextBox, List, TextBox the children land at
        /// InputTextBox[0], SmartList[0] and InputTextBox[1].
        /// </summary>
        protected void Init(byte x_enableIndex,bool x_resize = true)
        {
            WidthMax = 0;
            m_TType = new ParamsTextBox.InputType[Params.NbTextBox];
            int o_iNbIt = 0, o_iNbItLB = 0, o_iNbItCB = 0;
            for(int i = 0; i < Params.NbTextBox; i++)
            {
                m_TType[i] = TextBoxAssociation[i].Type;
                switch (m_TType[i])
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        InitSearchBox(o_iNbIt, TextBoxAssociation[i], x_enableIndex);
                        // TabIndex is the global entry index, so tab order and the Enter-key jump
                        // follow TextBoxAssociation order rather than the per-type lists.
                        InputTextBox[o_iNbIt].TabIndex =i;
                        ++o_iNbIt;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        InitSearchList(o_iNbItLB, TextBoxAssociation[i], x_enableIndex);
                        SmartList[o_iNbItLB].TabIndex = i;
                        ++o_iNbItLB;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        InitCheckBox(o_iNbItCB, TextBoxAssociation[i], x_enableIndex);
                        SmartCheckBox[o_iNbItCB].TabIndex= i;
                        ++o_iNbItCB;
                        break;
                    // An unknown type only shows a message: it creates no child and none of the
                    // counters advance.
                    default:
                        MessageBox.Show("Error Switch\nManagerFilter.cs\nl79");
                        break;
                }
            }
            for (int i = 0; i < Params.NbColumn; ++i)
            {
                WidthMax += Params.WidthColumn[i];
            }
            // Positions are computed only when x_resize is true; otherwise every child stays at
            // (0,0) until AutoAdjustTextBox or AutoAdjustSize runs.
            if(x_resize) AutoAdjustTextBox();
        }

        /// <summary>
        /// Adds a three-state check box at the end of SmartCheckBox. x_iIndex must equal the list's
        /// count before the call, which Init guarantees by passing its running counter; the same
        /// holds for InitSearchList and InitSearchBox.
        /// </summary>
        private void InitCheckBox(int x_iIndex, ParamsTextBox x_Param, byte x_enableIndex)
        {
            SmartCheckBox.Add(new SmartCheckBoxThreeState(x_Param, x_enableIndex));
            Controls.Add(SmartCheckBox[x_iIndex]);
            SmartCheckBox[x_iIndex].Location = new Point(0, 0);
            SmartCheckBox[x_iIndex].ResizeAuto();
            // Validating the check box rebuilds the combined condition, while a mere state change
            // only notifies the host through ActOnDataChanged.
            SmartCheckBox[x_iIndex].ActValidated = () =>
            {
                BuildConditionAndRefresh();
            };
            SmartCheckBox[x_iIndex].ActStateChanged =
                () =>
                {
                    ActOnDataChanged();
                };
            SmartCheckBox[x_iIndex].Enabled = x_Param.Enabled[(int)x_enableIndex];
            SmartCheckBox[x_iIndex].Show();
        }

        /// <summary>
        /// Same pattern as InitCheckBox, for list inputs backed by ConnectedDatabase.
        /// </summary>
        private void InitSearchList(int x_iIndex, ParamsTextBox x_Param, byte x_enableIndex)
        {
            SmartList.Add(new SmartList(x_Param, ConnectedDatabase));
            Controls.Add(SmartList[x_iIndex]);
            SmartList[x_iIndex].Location = new Point(0, 0);
            SmartList[x_iIndex].ResizeAuto();
            // Enter moves focus to the next tab stop, descending into nested containers and
            // wrapping to the first stop after the last.
            SmartList[x_iIndex].ActKeyEnter = () =>
            {
                SelectNextControl(ActiveControl, true, true, true, true);
            };
            SmartList[x_iIndex].ActValidated = () =>
            {
                    BuildConditionAndRefresh();
            };
            SmartList[x_iIndex].ActSelectedIndexChanged =() =>
                {
                    ActOnDataChanged();
                };
        
            SmartList[x_iIndex].Enabled = x_Param.Enabled[(int)x_enableIndex];
            SmartList[x_iIndex].AutoGetColorEnabled= x_Param.AutoGetColorEnabled;
            // The list loads its data here only when it starts enabled.
            if(SmartList[x_iIndex].Enabled)SmartList[x_iIndex].FillData();
            SmartList[x_iIndex].Show();
        }

        /// <summary>
        /// Same pattern for text inputs; unlike lists, no data is loaded at creation.
        /// </summary>
        private void InitSearchBox(int x_iIndex, ParamsTextBox x_Param, byte x_enableIndex)
        {
            InputTextBox.Add(new SmartTextBox(x_Param, ConnectedDatabase));
            Controls.Add(InputTextBox[x_iIndex]);
            InputTextBox[x_iIndex].Location = new Point(0, 0);
            InputTextBox[x_iIndex].ResizeAuto();
            InputTextBox[x_iIndex].ActKeyEnter = () =>
            {
                SelectNextControl(ActiveControl, true, true, true, true);
            };
            InputTextBox[x_iIndex].ActValidated = () =>
            {
                BuildConditionAndRefresh();
            };
            InputTextBox[x_iIndex].ActTextChanged = () =>
              {
                  ActOnDataChanged();
              };
            InputTextBox[x_iIndex].Enabled = x_Param.Enabled[(int)x_enableIndex];
            InputTextBox[x_iIndex].AutoGetColorEnabled = x_Param.AutoGetColorEnabled;
            InputTextBox[x_iIndex].Show();
        }

        /// <summary>
        /// Removes every child and empties all four lists, including TextBoxAssociation, so the
        /// associations must be supplied again before Initialize is used. Unlike Initialize, this
        /// does not mark the descriptions eReset.
        /// </summary>
        public List<string> ClearAllFilter()
        {
            List<string> l_TableName = new List<string>();
            foreach (SmartTextBox o in InputTextBox)
            {
                Controls.Remove(o);
            }
            foreach (SmartList o in SmartList)
            {
                Controls.Remove(o);
            }
            foreach(SmartCheckBoxThreeState o in SmartCheckBox)
            {
                Controls.Remove(o);
            }
            SmartList.Clear();
            InputTextBox.Clear();
            SmartCheckBox.Clear();
            TextBoxAssociation.Clear();
            return l_TableName;
        }
        /// <summary>
        /// Reapplies the slot x_enableIndex of each child's own Params.Enabled, then forces the
        /// host callback even if the condition text is unchanged, because BuildCondition skips
        /// disabled children.
        /// </summary>
        public void EnableAllFilter(byte x_enableIndex)
        {
            foreach (SmartTextBox o in InputTextBox) o.Enabled= o.Params.Enabled[(int)x_enableIndex];
            foreach (SmartList o in SmartList) o.Enabled = o.Params.Enabled[(int)x_enableIndex];
            foreach (SmartCheckBoxThreeState o in SmartCheckBox) o.Enabled = o.Params.Enabled[(int)x_enableIndex];
            BuildConditionAndRefresh(true);
        }
        /// <summary>
        /// Empties every input and recomputes each child's own condition, but does not rebuild the
        /// combined Condition or call the host; a caller needs BuildConditionAndRefresh afterwards
        /// for the cleared filters to take effect.
        /// </summary>
        public void ClearAllTextBox()
        {
            foreach (SmartTextBox o in InputTextBox)
            {
                o.InputTextBox = "";
                o.SetCondition();
            }
            foreach (SmartList o in SmartList)
            {
                o.InputList = "";
                o.SetCondition();
            }
            foreach (SmartCheckBoxThreeState o in SmartCheckBox)
            {
                o.InputCheckBox = "";
                o.SetCondition();
            }
        }

        /// <summary>
        /// Fills Params with fixed defaults: fifteen inputs in three columns, with the first two
        /// columns 200 pixels wide and the third 500.
        /// </summary>
        private void InitParam()
        {
            Params.NbTextBox = 15;
            Params.NbColumn = 3;
            Params.VerticalSpace = 5;
            Params.HorizontalSpace = 10;
            Params.HorizontalPaddingLeft = 2;
            Params.WidthColumn = new int[Params.NbColumn];
            for (int i = 0; i < Params.WidthColumn.Length; ++i) Params.WidthColumn[i] = 200;
            if(Params.WidthColumn.Length > 2)
                Params.WidthColumn[2] = 500;
        }
        //x_associatedField default == false
        public int GetTextBox(string x_strTable, string x_strField, bool x_associatedField = false)
        {
            // Returns the global index of the only entry whose table and field match, compared
            // case-insensitively through ToUpper. With x_associatedField set, the destination pair
            // FieldDest and TableNameDest is compared instead, and entries with a null destination
            // are skipped. No match and duplicate matches both give -1: two entries for the same
            // table and field count two hits, so the lookup fails.
            int o_iNbIt = 0, o_iIndex= -1;
            for (int i = 0; i < Params.NbTextBox; ++i)
            {
                
                if (x_associatedField)
                {
                    if (TextBoxAssociation[i].FieldDest != null
                        && TextBoxAssociation[i].TableNameDest != null
                        && TextBoxAssociation[i].FieldDest.ToUpper() == x_strField.ToUpper()
                        && TextBoxAssociation[i].TableNameDest.ToUpper() == x_strTable.ToUpper())
                    {
                        ++o_iNbIt;
                        o_iIndex = i;
                    }
                }
                else
                {
                    if (TextBoxAssociation[i].Field.ToUpper() == x_strField.ToUpper() &&
                         TextBoxAssociation[i].TableName.ToUpper() == x_strTable.ToUpper())
                    {
                        ++o_iNbIt;
                        o_iIndex = i;
                    }
                }
            }
            if (o_iNbIt == 1) return o_iIndex;
            else return -1;
        }
        
        /// <summary>
        /// Writes x_strValue into the single input that matches the table and field, warns when
        /// none or several match, and then rebuilds the combined condition in either case, which
        /// may call ActValidationTextBox.
        /// </summary>
        public void SetValue(string x_strTable, string x_strField, string x_strValue, bool x_associatedField = false)
        {
            int l_iIndex= GetTextBox(x_strTable, x_strField, x_associatedField);
            if (l_iIndex > -1)
            {
                SetDataTextBox(x_strValue, l_iIndex);
            }
            else
                MessageBox.Show("Couldn't find TextBox index", "ManageFilter.cs", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            BuildConditionAndRefresh();
        }
        /// <summary>
        /// Converts a global entry index into its index within its type's list by counting entries
        /// of the same type from 0 through that index. For types TextBox, List, TextBox, CheckBox,
        /// TextBox and index 4, three text boxes are counted, giving 2. The result stays -1 only
        /// when the entry's type is unknown.
        /// </summary>
        public int GetIndexType(int x_iIndexTextBoxAssociation,ParamsTextBox.InputType x_TType)
        {
            int o_iIndexTable = -1;
            int iNbTextBox = -1;
            int iNbSearchList = -1;
            int iNbSearchCheckBox = -1;

            for (int i = 0; i <= x_iIndexTextBoxAssociation; ++i)
            {
                switch (TextBoxAssociation[i].Type)
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        ++iNbTextBox;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        ++iNbSearchList;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        ++iNbSearchCheckBox;
                        break;
                    default:
                        MessageBox.Show("Error managefilter.cs l275");
                        break;
                }
            }
            switch (TextBoxAssociation[x_iIndexTextBoxAssociation].Type)
            {
                case ParamsTextBox.InputType.eInputTextBox:
                    o_iIndexTable = iNbTextBox;
                    break;
                case ParamsTextBox.InputType.eInputListBox:
                    o_iIndexTable = iNbSearchList;
                    break;
                case ParamsTextBox.InputType.eInputSearchCheckBox:
                    o_iIndexTable = iNbSearchCheckBox;
                    break;
                default:
                    MessageBox.Show("Error managefilter.cs l292");
                    break;
            }
            return o_iIndexTable;
        }
        /// <summary>
        /// Reaches the child through the same type counting as GetIndexType, sets its input and
        /// updates that child's own condition; rebuilding the combined Condition is left to the
        /// caller, as SetValue does.
        /// </summary>
        public void SetDataTextBox(string x_strValue,int x_iIndexTextBox)
        {
            
            int iNbTextBox = -1;
            int iNbSearchList = -1;
            int iNbSearchCheckBox = -1;
            for (int i = 0; i <= x_iIndexTextBox; ++i)
            {
                switch (TextBoxAssociation[i].Type)
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        ++iNbTextBox;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        ++iNbSearchList;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        ++iNbSearchCheckBox;
                        break;
                    default:
                        MessageBox.Show("Error managefilter.cs l241");
                        break;
                }
            }
            switch (TextBoxAssociation[x_iIndexTextBox].Type)
            {
                case ParamsTextBox.InputType.eInputTextBox:
                    InputTextBox[iNbTextBox].InputTextBox=x_strValue;
                    InputTextBox[iNbTextBox].SetCondition();
                    break;
                case ParamsTextBox.InputType.eInputListBox:
                    SmartList[iNbSearchList].InputList = x_strValue;
                    SmartList[iNbSearchList].SetCondition();
                    break;
                case ParamsTextBox.InputType.eInputSearchCheckBox:
                    SmartCheckBox[iNbSearchCheckBox].InputCheckBox = x_strValue;
                    SmartCheckBox[iNbSearchCheckBox].SetCondition();
                    break;
            }
        }
        /// <summary>
        /// Reads the current input of the child at a global index through the same mapping,
        /// returning an empty string for an unknown type.
        /// </summary>
        public string GetDataTextBox(int x_iIndexTextBox)
        {
            int iNbTextBox = -1;
            int iNbSearchList= -1;
            int iNbSearchCheckBox = -1;
            string l_strValue = "";
            for (int i = 0; i <= x_iIndexTextBox; ++i)
            {
                switch (TextBoxAssociation[i].Type)
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        ++iNbTextBox;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        ++iNbSearchList;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        ++iNbSearchCheckBox;
                        break;
                    default:
                        MessageBox.Show("Error managefilter.cs l241");
                        break;
                }
            }
            switch (TextBoxAssociation[x_iIndexTextBox].Type)
            {
                case ParamsTextBox.InputType.eInputTextBox:
                    l_strValue = InputTextBox[iNbTextBox].InputTextBox;
                    break;
                case ParamsTextBox.InputType.eInputListBox:
                    l_strValue = SmartList[iNbSearchList].InputList;
                    break;
                case ParamsTextBox.InputType.eInputSearchCheckBox:
                    l_strValue = SmartCheckBox[iNbSearchCheckBox].InputCheckBox;
                    break;
            }
            return l_strValue;
        }
        public void EnableTB(int x_iIndexTextBox)
        {
            EnableTB(x_iIndexTextBox,true);
        }
        public void DisableTB(int x_iIndexTextBox)
        {
            EnableTB(x_iIndexTextBox, false);
        }
        /// <summary>
        /// Sets Enabled on the child at a global index; the combined Condition is not rebuilt here,
        /// even though BuildCondition skips disabled children.
        /// </summary>
        public void EnableTB(int x_iIndexTextBox, bool l_bEnable)
        {
            int iNbTextBox = -1;
            int iNbSearchList = -1;
            int iNbSearchCheckBox = -1;
            for (int i = 0; i <= x_iIndexTextBox; ++i)
            {
                switch (TextBoxAssociation[i].Type)
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        ++iNbTextBox;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        ++iNbSearchList;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        ++iNbSearchCheckBox;
                        break;
                    default:
                        MessageBox.Show("Error managefilter.cs l241");
                        break;
                }
            }
            switch (TextBoxAssociation[x_iIndexTextBox].Type)
            {
                case ParamsTextBox.InputType.eInputTextBox:
                    InputTextBox[iNbTextBox].Enabled=l_bEnable;
                    break;
                case ParamsTextBox.InputType.eInputListBox:
                    SmartList[iNbSearchList].Enabled = l_bEnable; 
                    break;
                case ParamsTextBox.InputType.eInputSearchCheckBox:
                    SmartCheckBox[iNbSearchCheckBox].Enabled = l_bEnable;
                    break;
            }
        }
        /// <summary>
        /// Only list inputs are refreshed; for text boxes and check boxes the counting loop runs
        /// but nothing else happens.
        /// </summary>
        public void RefreshList(int x_iIndexTextBox)
        {
            int iNbTextBox = -1;
            int iNbSearchList = -1;
            int iNbSearchCheckBox = -1;
            for (int i = 0; i <= x_iIndexTextBox; ++i)
            {
                switch (TextBoxAssociation[i].Type)
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        ++iNbTextBox;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        ++iNbSearchList;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        ++iNbSearchCheckBox;
                        break;
                    default:
                        MessageBox.Show("Error managefilter.cs l241");
                        break;
                }
            }
            switch (TextBoxAssociation[x_iIndexTextBox].Type)
            {
                case ParamsTextBox.InputType.eInputTextBox:
                 
                    break;
                case ParamsTextBox.InputType.eInputListBox:
                    SmartList[iNbSearchList].RefreshList();
                    break;
                case ParamsTextBox.InputType.eInputSearchCheckBox: 
                    break;
            }
        }
       

        /// <summary>
        /// Appends each enabled child's non-empty condition followed by " AND ", text boxes first,
        /// then lists, then check boxes. With conditions A=1 and B=2 the string is "A=1 AND B=2 AND
        /// ", and cutting the last five characters leaves "A=1 AND B=2".
        /// </summary>
        public void BuildCondition()
        {
            string strCondition = "";
            foreach (SmartTextBox o in InputTextBox)
            {
                if (o.Condition != "" && o.Enabled) strCondition += o.Condition + " AND ";
            }
            foreach (SmartList o in SmartList)
            {
                if (o.Condition != "" && o.Enabled) strCondition += o.Condition + " AND ";
            }
            foreach (SmartCheckBoxThreeState o in SmartCheckBox)
            {
                if (o.Condition != "" && o.Enabled) strCondition += o.Condition + " AND ";
            }
            // Every appended condition brings at least five characters, so a length under four
            // means nothing was added and the neutral "1" is used.
            if (strCondition.Length < 4) strCondition = "1";
            else strCondition = strCondition.Substring(0, strCondition.Length - 5);
            Condition = strCondition;
        }
        /// <param name="x_forceRefresh">
        /// Force <see cref="ActValidationTextBox"/> to be Invoked
        /// </param>
        /// default <paramref name="x_forceRefresh"/>= false
        public void BuildConditionAndRefresh(bool x_forceRefresh = false)
        {
            BuildCondition();
            // The host is notified only when the combined text differs from the last notified one
            // or a refresh is forced, and the stored value is updated only in that branch.
            if (Condition != m_strConditionOld | x_forceRefresh)
            {
                ActValidationTextBox();
                m_strConditionOld = Condition;
            }
        }   

        /// <summary>
        /// Lays the children out, then sizes the control. Width is the sum of the column widths;
        /// height is one row pitch (the first text box height plus VerticalSpace) times the row
        /// count. With 20-pixel boxes, a spacing of 5 and 5 rows that gives 125, plus 6 and
        /// AddedHeight. With fewer than two text boxes the current height is kept as the base.
        /// </summary>
        public void AutoAdjustSize()
        {
            AutoAdjustTextBox();

            Size o_Size = new Size();
            int iNbRowMax = GetNbRowMax();
            for (int i = 0; i < Params.NbColumn; ++i)
            {
                o_Size.Width += Params.WidthColumn[i];
            }
            if (InputTextBox.Count > 1)
                o_Size.Height = (InputTextBox[0].Size.Height + Params.VerticalSpace) * iNbRowMax;
            else
                o_Size.Height = Size.Height;
            o_Size.Height +=6 + AddedHeight;
            Size = o_Size;
        }
        /// <summary>
        /// Spreads the difference between x_Size.Width and the current total evenly over the
        /// columns using integer division, and gives the last column whatever remains so the total
        /// matches exactly. For widths 200, 200, 500 and a target of 1000, each step is 100 / 3 =
        /// 33, giving 233, 233 and 1000 - 466 = 534. Params.NbColumn must be at least one.
        /// </summary>
        public void AutoAdjustSize(Size x_Size)
        {
            int l_iRetreiveWidth = 0;
            int l_iAdjustWidth = 0;
            for (int i = 0; i < Params.NbColumn; ++i)
            {
                l_iRetreiveWidth += Params.WidthColumn[i];
            }
            l_iAdjustWidth = (x_Size.Width - l_iRetreiveWidth) / (Params.NbColumn);
            l_iRetreiveWidth = 0;
            for (int i = 0; i < Params.NbColumn - 1; ++i)
            {
                // WidthColumn is changed in place, so repeated calls start from the widths left by
                // the previous call.
                Params.WidthColumn[i] += l_iAdjustWidth;
                l_iRetreiveWidth += Params.WidthColumn[i];
            }
            Params.WidthColumn[Params.NbColumn - 1]= x_Size.Width - l_iRetreiveWidth;
            AutoAdjustSize();
        }
        /// <summary>
        /// Counts the rows a column needs. Entries with PlaceOnRightOfControl[0] set share another
        /// control's cell and are not counted; the rest are divided by NbColumn and rounded up by
        /// comparing integer and float division. For 15 entries with two placed on the right, 13 /
        /// 3 gives 4 against 4.33, so 5 rows; 12 such entries give exactly 4.
        /// </summary>
        private int GetNbRowMax()
        {
            int l_iNbT = 0;
            for (int i = 0; i < Params.NbTextBox; ++i)
            {
                if (TextBoxAssociation[i].PlaceOnRightOfControl[0] != -1) ++l_iNbT;
            }
            int l_iNbControl = Params.NbTextBox- l_iNbT;
            int l_iNbRowMax = 0;
            if (l_iNbControl / Params.NbColumn == l_iNbControl / (float)Params.NbColumn)
                l_iNbRowMax = l_iNbControl / Params.NbColumn;
            else
                l_iNbRowMax = l_iNbControl / Params.NbColumn + 1;
            return l_iNbRowMax;
        }
        /// <summary>
        /// Fills the columns from top to bottom. It moves to the next column after every
        /// l_iNbRowMax entries that have a cell of their own; l_iNbCase / NbColumn is simply the
        /// row count again. It relies on m_TType having been filled by Init.
        /// </summary>
        public void AutoAdjustTextBox()
        {

            // The left and top margins are the running position of the next cell; each type has
            // its own counter into its list, advanced only after its control is placed.
            int l_TopMargin = 0;
            int l_LeftMargin = 0;
            int iColumnIndex = 0;
            int l_iNbRowMax = GetNbRowMax();
            int l_iNbCase = Params.NbColumn * l_iNbRowMax;

            int iTextBoxIndex = 0;
            int iNbIt = 0;
            int iSearchCheckBox = 0;
            int iCellIndex = 0;
            for (int i = 0; i < Params.NbTextBox; i++)
            {
                // A new column starts when the count of own-cell entries is a nonzero multiple of
                // the row count and the current entry has a cell of its own, so right-placed
                // entries never start a column.
                if (((iCellIndex % (l_iNbCase / Params.NbColumn)) == 0) && (iCellIndex != 0)&& TextBoxAssociation[i].PlaceOnRightOfControl[0] == -1)
                {
                    ++iColumnIndex;
                    l_TopMargin = 0;
                    l_LeftMargin += Params.WidthColumn[iColumnIndex - 1];
                }
                else if (i != 0 && TextBoxAssociation[i].PlaceOnRightOfControl[0] == -1)
                {
                    // Moving down a row adds the height of the control at i, whose counter has not
                    // advanced yet, plus VerticalSpace.
                    switch (m_TType[i])
                    {
                        case ParamsTextBox.InputType.eInputTextBox:
                            l_TopMargin += InputTextBox[iTextBoxIndex].Height + Params.VerticalSpace;
                            break;
                        case ParamsTextBox.InputType.eInputListBox:
                            l_TopMargin += SmartList[iNbIt].Height + Params.VerticalSpace;
                            break;
                        case ParamsTextBox.InputType.eInputSearchCheckBox:
                            l_TopMargin += SmartCheckBox[iSearchCheckBox].Height + Params.VerticalSpace;
                            break;
                        default:
                            MessageBox.Show("Error Switch\nManagerFilter.cs\nl227");
                            break;
                    }
                }
                if (TextBoxAssociation[i].PlaceOnRightOfControl[0] == -1) ++iCellIndex;
                Size l_CheckBoxSize = new Size(0, 0);
                Point l_CheckBoxPoint = new Point(l_LeftMargin, l_TopMargin);
                // A right-placed entry takes the location and size of the control named by
                // PlaceOnRightOfControl[0]; for text boxes and lists, GetLocation gives the start
                // of that control's input part rather than its label.
                if (TextBoxAssociation[i].PlaceOnRightOfControl[0] != -1)
                {
                    l_CheckBoxPoint = GetLocation(TextBoxAssociation[i].PlaceOnRightOfControl[0]);
                    l_CheckBoxSize = GetSize(TextBoxAssociation[i].PlaceOnRightOfControl[0]);
                }
                switch (m_TType[i])
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        // Inputs are as wide as their column minus HorizontalSpace: a 200-pixel
                        // column gives 190, and a 500-pixel last column gives 480 once the second
                        // subtraction is applied.
                        InputTextBox[iTextBoxIndex].Size = new Size(Params.WidthColumn[iColumnIndex] - Params.HorizontalSpace, InputTextBox[iTextBoxIndex].Size.Height);
                        // Controls in the last column lose one more HorizontalSpace, which
                        // leaves a margin at the right edge.
                        InputTextBox[iTextBoxIndex].Size -= (iColumnIndex == Params.NbColumn - 1) ?
                          new Size(Params.HorizontalSpace, 0) : new Size(0, 0);
                        InputTextBox[iTextBoxIndex].ResizeAuto();
                        InputTextBox[iTextBoxIndex].Location = l_CheckBoxPoint;
                        ++iTextBoxIndex;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        SmartList[iNbIt].Size = new Size(Params.WidthColumn[iColumnIndex] - Params.HorizontalSpace, SmartList[iNbIt].Size.Height);
                        SmartList[iNbIt].Size -= (iColumnIndex == Params.NbColumn - 1) ?
                            new Size(Params.HorizontalSpace, 0) : new Size(0, 0);
                        SmartList[iNbIt].ResizeAuto();
                        SmartList[iNbIt].Location = l_CheckBoxPoint;
                        ++iNbIt;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        // A right-placed check box splits the cell with the check box it refers
                        // to: that one is narrowed to PlaceOnRightOfControl[1] pixels, and this
                        // one takes the rest, shifted right by the same amount. For a 180 x 20
                        // cell at (10, 50) and a split of 100, the first becomes 100 wide and this
                        // one 80 wide at (110, 50). Neither passes through ResizeAuto.
                        if (TextBoxAssociation[i].PlaceOnRightOfControl[0] != -1)
                        {
                            int l_iIndexControl = GetIndexType(TextBoxAssociation[i].PlaceOnRightOfControl[0],ParamsTextBox.InputType.eInputSearchCheckBox);
                            if (l_iIndexControl >= 0)
                                SmartCheckBox[l_iIndexControl].Size = new Size(TextBoxAssociation[i].PlaceOnRightOfControl[1], l_CheckBoxSize.Height);
                            SmartCheckBox[iSearchCheckBox].Size = new Size(l_CheckBoxSize.Width - TextBoxAssociation[i].PlaceOnRightOfControl[1], l_CheckBoxSize.Height);
                            SmartCheckBox[iSearchCheckBox].Location = new Point(l_CheckBoxPoint.X+ TextBoxAssociation[i].PlaceOnRightOfControl[1], l_CheckBoxPoint.Y);
                            
                        }
                        else
                        {
                        SmartCheckBox[iSearchCheckBox].Size = new Size(Params.WidthColumn[iColumnIndex] - Params.HorizontalSpace, SmartCheckBox[iSearchCheckBox].Size.Height);
                        SmartCheckBox[iSearchCheckBox].Size -= (iColumnIndex == Params.NbColumn - 1) ?
                            new Size(Params.HorizontalSpace, 0) : new Size(0, 0);
                        
                            SmartCheckBox[iSearchCheckBox].ResizeAuto();
                                SmartCheckBox[iSearchCheckBox].Location = l_CheckBoxPoint;
                        }
                        ++iSearchCheckBox;
                        
                        break;
                    default:
                        MessageBox.Show("Error Switch\nManagerFilter.cs\nl242");
                        break;
                }
            }

        }

        /// <param name="x_iColumn">
        /// 0 Indexed
        /// </param>
        public void AutoAdjustColumn(int x_iColumn)
        {
            // Aligns the input parts of column x_iColumn by padding every label to the width of
            // the widest one. The column is taken as a run of row-count consecutive entries
            // starting at x_iColumn times the row count.
            int l_iNbCase = GetNbRowMax();
            int l_iNbCaseloop = x_iColumn * l_iNbCase;
            int l_iNbTextBoxIndex = -1;
            int l_iNbListIndex = -1;
            int iMaxLBWidth = 0;
            // The first loop walks from entry 0 so that the per-type counters end at the column's
            // last text box and last list, and it measures label widths only for entries inside
            // the column. Check boxes are ignored throughout.
            for(int i = 0; i < l_iNbCaseloop+l_iNbCase;++i)
            {
                if (i < Params.NbTextBox)
                {
                    switch (TextBoxAssociation[i].Type)
                    {
                        case ParamsTextBox.InputType.eInputTextBox:
                            ++l_iNbTextBoxIndex;
                            if (InputTextBox[l_iNbTextBoxIndex].iWidthLB > iMaxLBWidth&&i>=l_iNbCaseloop) iMaxLBWidth = InputTextBox[l_iNbTextBoxIndex].iWidthLB;
                            break;
                        case ParamsTextBox.InputType.eInputListBox:
                            ++l_iNbListIndex;
                            if (SmartList[l_iNbListIndex].iWidthLB > iMaxLBWidth && i >= l_iNbCaseloop) iMaxLBWidth = SmartList[l_iNbListIndex].iWidthLB;
                            break;
                        case ParamsTextBox.InputType.eInputSearchCheckBox:
                            break;
                        default:
                            MessageBox.Show("Error switch l296 ManaFilter.cs");
                            break;
                    }
                }
            }
            // This loop moves forward through the column while the counters count down from its
            // last control; each value depends only on that control's own label width, so every
            // text box and list in the column is still set exactly once. Labels of 60, 80 and 70
            // pixels get SpaceLbTb values of 20, 0 and 10.
            for (int i = l_iNbCaseloop; i < l_iNbCaseloop + l_iNbCase; ++i)
            {
                if (i < Params.NbTextBox)
                {
                    switch (TextBoxAssociation[i].Type)
                    {
                        case ParamsTextBox.InputType.eInputTextBox:
                            InputTextBox[l_iNbTextBoxIndex].Params.SpaceLbTb = iMaxLBWidth - InputTextBox[l_iNbTextBoxIndex].iWidthLB;
                            --l_iNbTextBoxIndex;
                            break;
                        case ParamsTextBox.InputType.eInputListBox:
                            SmartList[l_iNbListIndex].Params.SpaceLbTb = iMaxLBWidth - SmartList[l_iNbListIndex].iWidthLB;
                            --l_iNbListIndex;
                            break;
                        case ParamsTextBox.InputType.eInputSearchCheckBox:
                            break;
                        default:
                            MessageBox.Show("Error switch l312 ManaFilter.cs");
                            break;
                    }
                }
            }
            // Lays everything out again after the spacing change.
            AutoAdjustSize();
        }
        /// <summary>
        /// Aligns each column in turn, and each call ends with a full AutoAdjustSize.
        /// </summary>
        public void AutoAdjustColumn()
        {
            for(int i = 0; i < Params.NbColumn; ++i)
            {
                AutoAdjustColumn(i);
            }
        }

        /// <summary>
        /// Return X and Y index of place <paramref name="x_iIndex"/> , index are without consideration of the right control
        ///  -> if <see cref="TextBoxAssociation"/>[<paramref name="x_iIndex"/>] == X
        ///     and <see cref="TextBoxAssociation"/>[<paramref name="x_iIndex"/>+1] == Y
        ///     GetLocation will return .LocationX of Y control
        /// </summary>
        /// <param name="x_iIndex"></param>
        /// <returns></returns>
        public Point GetLocation(int x_iIndex)
        {
            // Y is centred on the input: the location's Y plus half the difference between the
            // control height and iHeightTB for text boxes or iHeightCB for lists, so a 30-pixel
            // control with a 20-pixel box gives Y + 5. Check boxes return their plain location.
            int l_iIndexTextBox = -1, l_iIndexList = -1, l_iIndexCheckBox = -1;
            Point l_Point = new Point();

            for (int i = 0; i <= x_iIndex; ++i)
            {
                switch (TextBoxAssociation[i].Type)
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        ++l_iIndexTextBox;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        ++l_iIndexList;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        ++l_iIndexCheckBox;
                        break;
                }
            }
            switch (TextBoxAssociation[x_iIndex].Type)
            {
                case ParamsTextBox.InputType.eInputTextBox:
                    l_Point = new Point(InputTextBox[l_iIndexTextBox].iWidthLB + InputTextBox[l_iIndexTextBox].Params.SpaceLbTb + InputTextBox[l_iIndexTextBox].Location.X,
                        InputTextBox[l_iIndexTextBox].Location.Y + (InputTextBox[l_iIndexTextBox].Size.Height - InputTextBox[l_iIndexTextBox].iHeightTB) / 2 );
                    break;
                case ParamsTextBox.InputType.eInputListBox:
                    l_Point = new Point(SmartList[l_iIndexList].iWidthLB + SmartList[l_iIndexList].Params.SpaceLbTb + SmartList[l_iIndexList].Location.X,
                        SmartList[l_iIndexList].Location.Y + (SmartList[l_iIndexList].Size.Height - SmartList[l_iIndexList].iHeightCB)/2);
                    break;
                case ParamsTextBox.InputType.eInputSearchCheckBox:
                    l_Point = SmartCheckBox[l_iIndexCheckBox].Location;
                    break;
                default:
                    MessageBox.Show("Error switch ManageFilter.cs l539");
                    break;

            }
            return l_Point;
        }
        /// <summary>
        /// Returns the whole size of the child at a global index, found by the same type counting;
        /// an unknown type gives an empty size.
        /// </summary>
        public Size GetSize(int x_iIndex)
        {
            int l_iIndexTextBox = -1, l_iIndexList = -1, l_iIndexCheckBox = -1;
            Size l_Size = new Size();
            for (int i = 0; i <= x_iIndex; ++i)
            {
                switch (TextBoxAssociation[i].Type)
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        ++l_iIndexTextBox;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        ++l_iIndexList;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        ++l_iIndexCheckBox;
                        break;
                }
            }
            switch (TextBoxAssociation[x_iIndex].Type)
            {
                case ParamsTextBox.InputType.eInputTextBox:
                    l_Size = InputTextBox[l_iIndexTextBox].Size;
                    break;
                case ParamsTextBox.InputType.eInputListBox:
                    l_Size = SmartList[l_iIndexList].Size;
                    break;
                case ParamsTextBox.InputType.eInputSearchCheckBox:
                    l_Size = SmartCheckBox[l_iIndexCheckBox].Size;
                    break;
                default:
                    MessageBox.Show("Error switch ManageFilter.cs l539");
                    break;

            }
            return l_Size;
        }
        /// <summary>
        /// Returns the label width of a text box or list; for check boxes the full control width is
        /// returned instead.
        /// </summary>
        public int GetlbSize(int x_iIndex)
        {
            int l_iIndexTextBox = -1, l_iIndexList = -1, l_iIndexCheckBox = -1;
            int l_Size = 0;
            for (int i = 0; i <= x_iIndex; ++i)
            {
                switch (TextBoxAssociation[i].Type)
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        ++l_iIndexTextBox;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        ++l_iIndexList;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        ++l_iIndexCheckBox;
                        break;
                }
            }
            switch (TextBoxAssociation[x_iIndex].Type)
            {
                case ParamsTextBox.InputType.eInputTextBox:
                    l_Size = InputTextBox[l_iIndexTextBox].iWidthLB;
                    break;
                case ParamsTextBox.InputType.eInputListBox:
                    l_Size = SmartList[l_iIndexList].iWidthLB;
                    break;
                case ParamsTextBox.InputType.eInputSearchCheckBox:
                    l_Size = SmartCheckBox[l_iIndexCheckBox].Size.Width;
                    break;
                default:
                    MessageBox.Show("Error switch ManageFilter.cs l585");
                    break;
            }
            return l_Size;
        }
        /// <summary>
        /// Marks the child at a global index read-only; no method in this control sets it back.
        /// </summary>
        public void SetReadOnly(int x_iIndex)
        {
            int l_iIndexTextBox = -1, l_iIndexList = -1, l_iIndexCheckBox = -1;
            for (int i = 0; i <= x_iIndex; ++i)
            {
                switch (TextBoxAssociation[i].Type)
                {
                    case ParamsTextBox.InputType.eInputTextBox:
                        ++l_iIndexTextBox;
                        break;
                    case ParamsTextBox.InputType.eInputListBox:
                        ++l_iIndexList;
                        break;
                    case ParamsTextBox.InputType.eInputSearchCheckBox:
                        ++l_iIndexCheckBox;
                        break;
                }
            }
            switch (TextBoxAssociation[x_iIndex].Type)
            {
                case ParamsTextBox.InputType.eInputTextBox:
                    InputTextBox[l_iIndexTextBox].ReadOnly=true;
                    break;
                case ParamsTextBox.InputType.eInputListBox:
                    SmartList[l_iIndexList].ReadOnly = true;
                    break;
                case ParamsTextBox.InputType.eInputSearchCheckBox:
                    SmartCheckBox[l_iIndexCheckBox].ReadOnly= true;
                    break;
            }
        }
    }
}
