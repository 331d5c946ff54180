/*
 * Pairs a caption label with a text box for one search field and turns the typed text into an SQL
 * condition stored in Condition. The constructor needs Params before InitializeComponent and wires
 * the text box events before assigning the default value, so that value already passes through the
 * TextChanged handlers. Validation rebuilds Condition and then calls ActValidated. Enter, double
 * click and text changes are forwarded to the public Action fields, which default to no-ops so
 * they can be invoked without null checks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Tools;

namespace GUI
{
    public partial class SmartTextBox : UserControl
    {
        private ManageDataBase m_ConnectedDataBase;
        public string Condition = "";

        Action m_ActionDClickOnTextBox= () => { };
        /// <summary>
        /// Assigning a handler also switches the text box cursor to a hand.
        /// </summary>
        public Action ActDClickOnTB
        {
            set
            { 
                m_ActionDClickOnTextBox = value;
                m_TBCond.Cursor = Cursors.Hand;
            }
        }

        public Action ActKeyEnter = () => { };
        public Action ActValidated = () => { };
        public Action ActTextChanged = () => { };

        public int iHeightTB
        {
            get
            {
                return m_TBCond.Size.Height;
            }
        }

        public  ParamsTextBox Params{get; set; }

        public bool AutoGetColorEnabled{get; set; } = false;

        public bool ReadOnly
        {
            get { return m_TBCond.ReadOnly; }
            set { m_TBCond.ReadOnly = value; }
        }
        public string SearchText
        {
            get{return m_lbField.Text;}
            set{ m_lbField.Text = value;}
        }
        public int iWidthLB
        {
            get
            {
                return m_lbField.Width;
            }
        }
        public string InputTextBox
        {
            get { return m_TBCond.Text; }
            set { m_TBCond.Text = value; }
        }

        public Color Color
        {
            set { m_TBCond.ForeColor = value; }
        }

        #region Constructeur

        public SmartTextBox(ParamsTextBox x_Params, ManageDataBase x_DataBase):base()
        {
            Params = x_Params;
            m_ConnectedDataBase = x_DataBase;

            InitializeComponent();

            // An empty Description falls back to the field name plus " :", e.g. field "Ref" shows
            // "Ref :".
            if (Params.Description == "")  SearchText = Params.Field + " :";
            else SearchText = Params.Description;

            ReadOnly = x_Params.ReadOnly;
            CustomValue();

            InitEvent();

            // A null default becomes an empty string; the assignment fires TextChanged, so a
            // "$Last" default is expanded there.
            InputTextBox = Params.DefaultValue == null ? "" : Params.DefaultValue;

            ResizeAuto();

            if(Global.DebugMode)
            {
                BorderStyle = BorderStyle.FixedSingle;
            }
        }


        #endregion

        #region Methodes

        public void InitEvent()
        {
            m_TBCond.Enter += new EventHandler((sender, e) =>
            {
                m_TBCond.SelectAll();
            });

            m_TBCond.KeyDown += (sender, x_KeyPressed) =>
            {
                if (x_KeyPressed.KeyCode == Keys.Return)
                {
                    ActKeyEnter();
                }
            };
            m_TBCond.Validated += new EventHandler((sender, e) =>
            {
                SetCondition();
                ActValidated();
                
            });
            
            // The two TextChanged handlers run in order of subscription: the callback and "$Last"
            // expansion first, then ghost-character removal. Assigning InputTextBox inside them
            // raises TextChanged again.
            m_TBCond.TextChanged += new EventHandler((sender, e) =>
            {
                ActTextChanged();
                CustomValue();
            });

            m_TBCond.MouseDoubleClick += new MouseEventHandler((sender, e) =>
            {
                m_ActionDClickOnTextBox();
            });
            
            m_TBCond.TextChanged += new EventHandler((sender, e) =>
            {
                CheckAndReplaceGhostChar();
            });
        }

        public void UnselectAll()
        {
            m_TBCond.Select(0,0);
        }

        public void SelectAll()
        {
            m_TBCond.Focus();
            m_TBCond.SelectAll();
        }
        public void CheckAndReplaceGhostChar()
        {
            // Only raw-query fields that are not dates and disallow ghost characters are cleaned.
            if (Params.TFonction == ParamsTextBox.Fonction.RequetePure && !Params.IsDateTime && !Params.GhostCharAllowed)
            {
                if (Utils.CheckForGhostChar(InputTextBox)) InputTextBox = Utils.RemoveGhostChar(InputTextBox);
            }
        }
        public void CustomValue()
        {
            if(InputTextBox == "$Last")
            {
                // Drops the generated request's trailing semicolon so the descending ORDER BY can
                // be appended; the first row then holds the highest stored value.
                DataTable dtValue = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable(Params.TableName, Params.Field).TrimEnd(';') + " ORDER BY `" + Params.TableName + "`.`" + Params.Field + "` DESC");
                // An empty table passes "" to GuessNextValue.
                string strLastValue = dtValue.Rows.Count > 0 ? dtValue.Rows[0][0].ToString() : "";
                InputTextBox = Utils.GuessNextValue(strLastValue);
            }
        }


        public void SetDefaultValue()
        {
            // Only raw-query fields get their default back; other modes are cleared.
            if(Params.TFonction == ParamsTextBox.Fonction.RequetePure)
            {
                InputTextBox = Params.DefaultValue;
            }
            else
            {
                InputTextBox = "";
            }
        }

        public void AdjusteSize(Size x_Size)
        {
            Size = x_Size;
            ResizeAuto();
        }

        /// <summary>
        /// The label sits at x 0 and the text box after it plus SpaceLbTb, filling the rest, both
        /// centered vertically; e.g. width 175, label 29 and spacing 5 give a box at x 34 that is
        /// 141 wide.
        /// </summary>
        public void ResizeAuto()
        {
            m_lbField.Location = new Point(0, Size.Height / 2 - m_lbField.Height / 2);
            m_TBCond.Location = new Point(m_lbField.Width + Params.SpaceLbTb, Size.Height / 2 - m_TBCond.Height / 2);
            m_TBCond.Width = Size.Width - m_lbField.Width - Params.SpaceLbTb;
        }

        public void SetCondition()
        {
            // Empty text yields an empty Condition.
            if (InputTextBox != "")
            {
                switch (Params.TFonction)
                {
                    case ParamsTextBox.Fonction.Table:
                        // Newlines in the field name become spaces before it enters the SQL.
                        Condition = MySQLRequestCreator.CreateCondition(Params.TableName, Params.Field.Replace("\n", " "), InputTextBox);
                        break;
                    case ParamsTextBox.Fonction.RequetePure:
                        CheckAndReplaceGhostChar();
                        // Ghost characters are stripped first, then the value is escaped with
                        // MySqlHelper, e.g. field "Ref" and text "42" give Ref='42'.
                        Condition = Params.Field.Replace("\n", " ") + "='" + MySql.Data.MySqlClient.MySqlHelper.EscapeString(InputTextBox) + "'";
                        break;
                    default:
                        MessageBox.Show("Error switch SmartTextBox.cs l148");
                        break;


                }
            }
            else
            {
                Condition = "";
            }
        }


        #endregion
    
    }
}
