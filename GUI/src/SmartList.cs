using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tools;

namespace GUI
{
    /// <summary>
    /// Labelled drop-down list of a filter or insert form, the list twin of SmartTextBox. Its
    /// entries are the values of Params.Field in Params.TableName, or Params.OverwrittenListElements
    /// when given. In an insert form the list shows the referenced text while the record holds
    /// the key (Params.FieldDest).
    /// </summary>
    public class SmartList : UserControl
    {
        private ManageDataBase m_ConnectedDataBase;
        private ComboBox m_CBList;
        private Label m_lbField;
        public string Condition = "";

        public Action ActKeyEnter = () => { };
        public Action ActValidated = () => { };
        public Action ActSelectedIndexChanged = () => { };

        public ParamsTextBox Params { get; set; }

        public bool AutoGetColorEnabled { get; set; } = false;

        /// <summary>
        /// A read-only list keeps its value readable but cannot be changed.
        /// </summary>
        public bool ReadOnly
        {
            get { return !m_CBList.Enabled; }
            set { m_CBList.Enabled = !value; }
        }

        /// <summary>
        /// Text of the list: the chosen entry, or any text typed in.
        /// </summary>
        public string InputList
        {
            get { return m_CBList.Text; }
            set { m_CBList.Text = value; }
        }

        public Color Color
        {
            set { m_CBList.ForeColor = value; }
        }

        public int iWidthLB
        {
            get { return m_lbField.Width; }
        }

        public int iHeightCB
        {
            get { return m_CBList.Height; }
        }

        #region Constructeur

        public SmartList(ParamsTextBox x_Params, ManageDataBase x_DataBase) : base()
        {
            Params = x_Params;
            m_ConnectedDataBase = x_DataBase;

            InitializeComponent();

            if (string.IsNullOrEmpty(Params.Description)) m_lbField.Text = Params.Field + " :";
            else m_lbField.Text = Params.Description;

            ReadOnly = x_Params.ReadOnly;
            InitEvent();
            InputList = Params.DefaultValue == null ? "" : Params.DefaultValue;

            ResizeAuto();

            if (Global.DebugMode)
            {
                BorderStyle = BorderStyle.FixedSingle;
            }
        }

        private void InitializeComponent()
        {
            m_CBList = new ComboBox();
            m_lbField = new Label();
            SuspendLayout();
            // 
            // m_CBList
            // 
            m_CBList.FormattingEnabled = true;
            m_CBList.Location = new Point(52, 3);
            m_CBList.Name = "m_CBList";
            m_CBList.Size = new Size(100, 21);
            m_CBList.TabIndex = 0;
            // 
            // m_lbField
            // 
            m_lbField.AutoSize = true;
            m_lbField.Location = new Point(3, 6);
            m_lbField.Name = "m_lbField";
            m_lbField.Size = new Size(29, 13);
            m_lbField.TabIndex = 1;
            m_lbField.Text = "Field";
            // 
            // SmartList
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(m_lbField);
            Controls.Add(m_CBList);
            Name = "SmartList";
            Size = new Size(175, 32);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Methodes

        private void InitEvent()
        {
            m_CBList.KeyDown += (sender, x_KeyPressed) =>
            {
                if (x_KeyPressed.KeyCode == Keys.Return)
                {
                    ActKeyEnter();
                }
            };
            m_CBList.Validated += (sender, e) =>
            {
                SetCondition();
                ActValidated();
            };
            m_CBList.SelectedIndexChanged += (sender, e) =>
            {
                if (AutoGetColorEnabled) Color = new RequestSimplifier(m_ConnectedDataBase).GetColor(Params.TableName, Params.Field, InputList);
                ActSelectedIndexChanged();
            };
        }

        /// <summary>
        /// Loads the entries: Params.OverwrittenListElements as given, otherwise an empty entry
        /// followed by the distinct values of Params.Field in Params.TableName.
        /// </summary>
        public void FillData()
        {
            m_CBList.Items.Clear();
            if (Params.OverwrittenListElements != null)
            {
                m_CBList.Items.AddRange(Params.OverwrittenListElements);
            }
            else
            {
                string l_strField = Params.Field.Replace("\n", " ");
                DataTable l_dtValues = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable(Params.TableName, l_strField).TrimEnd(';') + " ORDER BY `" + Params.TableName + "`.`" + l_strField + "`");
                m_CBList.Items.Add("");
                m_CBList.Items.AddRange(l_dtValues.Rows.Cast<DataRow>().Select(x_Row => x_Row[0].ToString()).Distinct().ToArray());
            }
        }

        /// <summary>
        /// Reloads the entries and keeps the current text.
        /// </summary>
        public void RefreshList()
        {
            string l_strInput = InputList;
            FillData();
            InputList = l_strInput;
        }

        public void UnselectAll()
        {
            m_CBList.Select(0, 0);
        }

        public void SelectAll()
        {
            m_CBList.Focus();
            m_CBList.SelectAll();
        }

        public void SetDefaultValue()
        {
            InputList = Params.DefaultValue == null ? "" : Params.DefaultValue;
        }

        public void ResizeAuto()
        {
            m_lbField.Location = new Point(0, Size.Height / 2 - m_lbField.Height / 2);
            m_CBList.Location = new Point(m_lbField.Width + Params.SpaceLbTb, Size.Height / 2 - m_CBList.Height / 2);
            m_CBList.Width = Size.Width - m_lbField.Width - Params.SpaceLbTb;
        }

        /// <summary>
        /// Condition on the chosen text, on the overwritten table/field when given; "" when the
        /// list is empty.
        /// </summary>
        public void SetCondition()
        {
            if (InputList != "")
            {
                Condition = MySQLRequestCreator.CreateCondition(Params.OverwrittenTableNameCondition ?? Params.TableName,
                                                                (Params.OverwrittenFieldCondition ?? Params.Field).Replace("\n", " "),
                                                                InputList);
            }
            else
            {
                Condition = "";
            }
        }

        /// <summary>
        /// Text shown for the key x_strKey of Params.TableName (the value stored in
        /// Params.FieldDest), "" when that key does not exist.
        /// </summary>
        public string CorrespondingData(string x_strKey)
        {
            if (string.IsNullOrEmpty(x_strKey)) return "";
            string l_strPrimaryKey = new RequestSimplifier(m_ConnectedDataBase).GetNamePrimaryKey(Params.TableName);
            string l_strField = Params.Field.Replace("\n", " ");
            if (l_strPrimaryKey.ToUpper() == l_strField.ToUpper()) return x_strKey;
            DataTable l_dtResult = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable(Params.TableName, new string[] { l_strField },
                                                                   MySQLRequestCreator.CreateCondition(Params.TableName, l_strPrimaryKey, x_strKey)));
            return l_dtResult.Rows.Count > 0 ? l_dtResult.Rows[0][0].ToString() : "";
        }

        #endregion
    }
}
