/*
 * Wraps a three-state CheckBox so that a boolean field can be filtered or entered as the text "1",
 * "0" or "". The constructor takes the label, read-only flag, default value and enabled flag from
 * the ParamsTextBox. It then hooks CheckStateChanged and Validated, so that each change first
 * rebuilds Condition and then calls ActStateChanged or ActValidated. InputCheckBox is the single
 * conversion point between CheckState and text. SetCondition reads it and leaves Condition empty
 * for the middle state, so a callback can read Condition straight away.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Tools;

namespace GUI
{
    /// <summary>
    /// Three-state check box of a filter or insert form, for a boolean (tinyint(1)) field:
    /// checked is "1", unchecked "0" and the middle state "" (no filter, no value).
    /// </summary>
    public class SmartCheckBoxThreeState : UserControl
    {
        private CheckBox m_CheckBox;
        private ToolTip m_ToolTip = new ToolTip();
        /// <summary>
        /// Filter text built by SetCondition; it stays "" until the first state change or
        /// validation, and whenever the middle state is shown.
        /// </summary>
        public string Condition = "";

        /// <summary>
        /// Both callbacks start as no-op lambdas, so the event handlers can call them without a
        /// null check; assigning a new action replaces the old one.
        /// </summary>
        public Action ActValidated = () => { };
        public Action ActStateChanged = () => { };

        public ParamsTextBox Params { get; set; }

        /// <summary>
        /// A read-only box keeps its state readable but cannot be clicked.
        /// </summary>
        public bool ReadOnly
        {
            // ReadOnly maps onto AutoCheck: with AutoCheck off a click no longer cycles the state,
            // yet setting CheckState from code still works, so SetDefaultValue and the
            // InputCheckBox setter keep working on a read-only box.
            get { return !m_CheckBox.AutoCheck; }
            set { m_CheckBox.AutoCheck = !value; }
        }

        /// <summary>
        /// "1", "0" or "" (middle state). Also takes "True"/"False", as read from a tinyint(1)
        /// column; any other text gives the middle state.
        /// </summary>
        public string InputCheckBox
        {
            get
            {
                switch (m_CheckBox.CheckState)
                {
                    case CheckState.Checked: return "1";
                    case CheckState.Unchecked: return "0";
                    default: return "";
                }
            }
            set
            {
                // Null becomes "" and the text is upper-cased, so "true", "True" and "1" all check
                // the box, while null, "" or "2" give Indeterminate.
                string l_strValue = (value ?? "").ToUpper();
                if (l_strValue == "1" || l_strValue == "TRUE") m_CheckBox.CheckState = CheckState.Checked;
                else if (l_strValue == "0" || l_strValue == "FALSE") m_CheckBox.CheckState = CheckState.Unchecked;
                else m_CheckBox.CheckState = CheckState.Indeterminate;
            }
        }

        #region Constructeur

        public SmartCheckBoxThreeState(ParamsTextBox x_Params, byte x_enableIndex) : base()
        {
            Params = x_Params;

            // Must run first: it creates m_CheckBox, which every following line uses.
            InitializeComponent();

            if (string.IsNullOrEmpty(Params.Description)) m_CheckBox.Text = Params.Field + " :";
            else m_CheckBox.Text = Params.Description;

            // The read-only flag and default value are applied before the handlers below are
            // attached, so this first state change neither rebuilds Condition nor fires the
            // callbacks; Condition is still "" after construction even with a default of "1".
            ReadOnly = x_Params.ReadOnly;
            SetDefaultValue();
            // x_enableIndex selects which entry of Params.Enabled applies; an index past the end
            // of that array throws.
            Enabled = x_Params.Enabled[(int)x_enableIndex];

            m_CheckBox.CheckStateChanged += (sender, e) =>
            {
                SetCondition();
                ActStateChanged();
            };
            m_CheckBox.Validated += (sender, e) =>
            {
                SetCondition();
                ActValidated();
            };

            if (Global.DebugMode)
            {
                BorderStyle = BorderStyle.FixedSingle;
            }
        }

        private void InitializeComponent()
        {
            m_CheckBox = new CheckBox();
            SuspendLayout();
            // 
            // m_CheckBox
            // 
            m_CheckBox.AutoSize = true;
            m_CheckBox.CheckAlign = ContentAlignment.MiddleRight;
            m_CheckBox.Location = new Point(0, 6);
            m_CheckBox.Name = "m_CheckBox";
            m_CheckBox.TabIndex = 0;
            m_CheckBox.Text = "Field";
            m_CheckBox.ThreeState = true;
            m_CheckBox.UseVisualStyleBackColor = true;
            // 
            // SmartCheckBoxThreeState
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(m_CheckBox);
            Name = "SmartCheckBoxThreeState";
            Size = new Size(175, 32);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Methodes

        public void ResizeAuto()
        {
            // Centres the box vertically with integer division; for example, a control height of
            // 32 and a box height of 17 give a top of 16 - 8 = 8.
            m_CheckBox.Location = new Point(0, Size.Height / 2 - m_CheckBox.Height / 2);
        }

        /// <summary>
        /// Condition on the state, on the overwritten table/field when given; "" in the middle
        /// state.
        /// </summary>
        public void SetCondition()
        {
            if (InputCheckBox != "")
            {
                // The overwritten table and field names take precedence when they are not null,
                // and line breaks in the field name are flattened to spaces before the condition
                // is built.
                Condition = MySQLRequestCreator.CreateCondition(Params.OverwrittenTableNameCondition ?? Params.TableName,
                                                                (Params.OverwrittenFieldCondition ?? Params.Field).Replace("\n", " "),
                                                                InputCheckBox);
            }
            else
            {
                Condition = "";
            }
        }

        public void SetDefaultValue()
        {
            // Goes through the InputCheckBox setter, so a default of "True", "0" or an
            // unrecognised text is converted the same way as any other input.
            InputCheckBox = Params.DefaultValue;
        }

        public void SetToolTip(string x_strText)
        {
            m_ToolTip.SetToolTip(m_CheckBox, x_strText);
        }

        #endregion
    }
}
