/*
 * Modal sign-in dialog that checks a user name and an HMAC-SHA512 password hash against the Users
 * table and reports the outcome as a ConnectionStatus. Show builds the form and runs it with
 * ShowDialog. The form pre-fills the user name from the row whose WindowsName matches the current
 * Windows account. Show then returns the status set by the button or Enter handlers. When the form
 * closes, the typed name is stored in the static DefaultUserName, which LastUserName exposes to
 * Global.InitUserAccess.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace Tools
{
    public class LogIn : FormTemplate
    {
        protected ManageDataBase m_ConnectedDatabase;
        private IContainer components = null;
        protected Label m_lbUser;
        protected TextBox m_TBUsername;
        protected Button m_btnSignIn;
        protected Label m_lbPassword;
        protected TextBox m_TBPassword;
        protected Button m_btnCancel;
        protected Label m_lbInfo;

        protected string m_strUserName
        {
            get
            {
                // An empty box maps to the literal "VOID", which then takes part both in the
                // database condition and in the password hash key.
                return (m_TBUsername.Text == "") ? "VOID" : m_TBUsername.Text;
            }
        }
        protected string strPassword
        {
            get
            {
                // The hash key includes m_strUserName, so the same password hashes differently
                // under a different user name.
                return (m_TBPassword.Text == "") ? "VOID" : CryptPassword(m_TBPassword.Text);
            }
        }
        /// <summary>
        /// WrongUserOrPassword: the user name or the password is wrong. The other names are those
        /// of the callers.
        /// </summary>
        public enum ConnectionStatus { Success, Failed, Abort, WrongUserOrPassword, Connected = Success, Cancel = Abort, LogInFail = WrongUserOrPassword };
        /// <summary>
        /// Starts as Abort, so closing the window without Sign in, Cancel or Enter reports Abort.
        /// </summary>
        protected ConnectionStatus m_ConnectionStatus = ConnectionStatus.Abort;
        /// <summary>
        /// Holds the last name typed when a LogIn form closed; until then it is "Guest".
        /// </summary>
        private static string DefaultUserName = "Guest";
        public static string LastUserName { get { return DefaultUserName; } }

        /// <summary>
        /// This constructor needs no database: it wires no handlers and leaves the info label
        /// visible.
        /// </summary>
        protected LogIn()
        {
            InitializeComponent();
            Utils.DefaultCursor();
            // Re-centres the info label horizontally and moves it to the top edge each time its
            // text changes.
            m_lbInfo.TextChanged += delegate
            {
                m_lbInfo.Location = new Point((Size.Width - m_lbInfo.Size.Width) / 2, 0);
            };
        }
        protected LogIn(ManageDataBase x_ConnectedDataBase)
        {
            m_ConnectedDatabase = x_ConnectedDataBase;
            InitializeComponent();
            Utils.DefaultCursor();
            m_lbInfo.TextChanged += delegate
            {
                m_lbInfo.Location = new Point((Size.Width - m_lbInfo.Size.Width) / 2, 0);
            };
            // InitEvent needs the controls created by InitializeComponent, so it must come after
            // it.
            InitEvent();
            m_lbInfo.Hide();
            // When several users share a WindowsName, only the first row is used. With no match,
            // the box shows DefaultUserName, which is the last name entered or "Guest".
            DataTable l_Table = m_ConnectedDatabase.SendRequest(MySQLRequestCreator.SelectInTable("Users", new string[] { "UserName" },
                MySQLRequestCreator.CreateCondition("Users", "WindowsName", Environment.UserName)), ManageDataBase.Access.Read);
            if (l_Table.Rows.Count > 0)
                m_TBUsername.Text = l_Table.Rows[0]["UserName"].ToString();
            else
                m_TBUsername.Text = DefaultUserName;
        }
        /// <summary>
        /// Events for buttons and textboxs
        /// </summary>
        protected void InitEvent()
        {
            Utils.DefaultCursor();
            m_btnCancel.Click += delegate { m_ConnectionStatus = ConnectionStatus.Abort; };
            // The designer gives Sign in a DialogResult of OK and Cancel a DialogResult of Abort,
            // so each click sets the status here and then closes the dialog.
            m_btnSignIn.Click += delegate { m_ConnectionStatus = (CheckUserPassword()) ? ConnectionStatus.Success : ConnectionStatus.WrongUserOrPassword; };
            m_TBUsername.KeyDown += delegate (object sender, KeyEventArgs x_KeysPressed)
            {
                // Enter in the user box with an empty password moves focus to the password box;
                // any other key goes to OnKeysDown, where only Enter submits.
                if (m_TBPassword.Text == "" && m_TBUsername.Text != "" && x_KeysPressed.KeyCode == Keys.Return)
                    m_TBPassword.Focus();
                else
                    OnKeysDown(x_KeysPressed.KeyCode);
            };
            m_TBPassword.KeyDown += delegate (object sender, KeyEventArgs x_KeysPressed) { OnKeysDown(x_KeysPressed.KeyCode); };
            m_TBPassword.Enter += delegate { m_TBPassword.SelectAll(); };
            m_TBUsername.Enter += delegate { m_TBUsername.SelectAll(); };
            // Runs on every close, including Cancel and failed sign-ins, so LastUserName always
            // changes to the typed name.
            FormClosed += delegate { DefaultUserName = m_strUserName; };
        }

        /// <summary>
        /// Check if the user name exists in the data base and if the password is correct
        /// </summary>
        /// <returns>True if the user id recognized</returns>
        public bool CheckUserPassword()
        {
            // The first cell of the result is converted with Utils.StringToInt and must equal
            // exactly 1; a value of 0 or greater than 1 means failure.
            return Utils.StringToInt(m_ConnectedDatabase.SendRequest(MySQLRequestCreator.GetRows("Users", MySQLRequestCreator.CreateCondition(new Condition[] {
                    new Condition() { Table = "Users", Restriction = "Username=" + m_strUserName },
                    new Condition() { Table = "Users", Restriction = "Password=" + strPassword } }, true))
                , ManageDataBase.Access.ForceRead).Rows[0][0].ToString()
                        ) == 1;
        }

        /// <summary>
        /// On keys down, when the user press enter for example
        /// </summary>
        /// <param name="x_KeyPressed">keys recaptured</param>
        public void OnKeysDown(Keys x_KeyPressed)
        {
            if (x_KeyPressed == Keys.Return)
            {
                m_ConnectionStatus = (CheckUserPassword()) ? ConnectionStatus.Success : ConnectionStatus.WrongUserOrPassword;
                // Setting DialogResult closes the modal dialog, so Enter submits and closes in one
                // step.
                DialogResult = DialogResult.OK;
            }
        }

        public string CryptPassword(string x_strPassword)
        {
            return CryptPassword(x_strPassword, m_strUserName);
        }

        public static ConnectionStatus Show(ManageDataBase x_ConnectedDataBase)
        {
            return Show(x_ConnectedDataBase, null);
        }

        public static ConnectionStatus Show(ManageDataBase x_ConnectedDataBase, string x_strErrorMessage)
        {
            LogIn l_LogInPanel = new LogIn(x_ConnectedDataBase);
            // A null message keeps the info label hidden, as the constructor left it.
            if (x_strErrorMessage != null)
            {
                l_LogInPanel.m_lbInfo.Text = x_strErrorMessage;
                l_LogInPanel.m_lbInfo.Show();
                l_LogInPanel.m_lbInfo.Location = new Point((l_LogInPanel.Size.Width - l_LogInPanel.m_lbInfo.Size.Width) / 2, l_LogInPanel.m_lbInfo.Location.Y);
            }
            // ShowDialog blocks until a button or Enter closes the form; the status is then read
            // from the closed instance.
            l_LogInPanel.ShowDialog();
            return l_LogInPanel.m_ConnectionStatus;
        }

        public static string CryptPassword(string x_strPassword, string x_strUserName)
        {
            string l_strOutputPassword;
            // The key is the UTF-8 bytes of the user name wrapped in fixed prefix and suffix
            // strings, so equal passwords of different users give different hashes.
            Byte[] l_bKey = System.Text.Encoding.UTF8.GetBytes("<SALT_PREFIX>" + x_strUserName + "<SALT_SUFFIX>");
            Byte[] l_bPassword = System.Text.Encoding.UTF8.GetBytes(x_strPassword);

            System.Security.Cryptography.HMACSHA512 l_Encoder = new System.Security.Cryptography.HMACSHA512(l_bKey);

            Byte[] l_bOutputPassWord = l_Encoder.ComputeHash(l_bPassword);

            // The 64-byte MAC is written as 128 lowercase hex characters, with the dashes from
            // BitConverter removed.
            l_strOutputPassword = BitConverter.ToString(l_bOutputPassWord).Replace("-", "").ToLower();
            return l_strOutputPassword;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_lbUser = new System.Windows.Forms.Label();
            this.m_TBUsername = new System.Windows.Forms.TextBox();
            this.m_btnSignIn = new System.Windows.Forms.Button();
            this.m_lbPassword = new System.Windows.Forms.Label();
            this.m_TBPassword = new System.Windows.Forms.TextBox();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_lbInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lbUser
            // 
            this.m_lbUser.AutoSize = true;
            this.m_lbUser.Location = new System.Drawing.Point(12, 40);
            this.m_lbUser.Name = "m_lbUser";
            this.m_lbUser.Size = new System.Drawing.Size(61, 13);
            this.m_lbUser.TabIndex = 0;
            this.m_lbUser.Text = "Username :";
            // 
            // m_TBUsername
            // 
            this.m_TBUsername.Location = new System.Drawing.Point(79, 40);
            this.m_TBUsername.Name = "m_TBUsername";
            this.m_TBUsername.Size = new System.Drawing.Size(148, 20);
            this.m_TBUsername.TabIndex = 1;
            this.m_TBUsername.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // m_btnSignIn
            // 
            this.m_btnSignIn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnSignIn.Location = new System.Drawing.Point(263, 35);
            this.m_btnSignIn.Name = "m_btnSignIn";
            this.m_btnSignIn.Size = new System.Drawing.Size(75, 23);
            this.m_btnSignIn.TabIndex = 10;
            this.m_btnSignIn.Text = "Sign in";
            this.m_btnSignIn.UseVisualStyleBackColor = true;
            // 
            // m_lbPassword
            // 
            this.m_lbPassword.AutoSize = true;
            this.m_lbPassword.Location = new System.Drawing.Point(12, 89);
            this.m_lbPassword.Name = "m_lbPassword";
            this.m_lbPassword.Size = new System.Drawing.Size(59, 13);
            this.m_lbPassword.TabIndex = 2;
            this.m_lbPassword.Text = "Password :";
            // 
            // m_TBPassword
            // 
            this.m_TBPassword.Location = new System.Drawing.Point(77, 86);
            this.m_TBPassword.Name = "m_TBPassword";
            this.m_TBPassword.PasswordChar = '•';
            this.m_TBPassword.Size = new System.Drawing.Size(150, 20);
            this.m_TBPassword.TabIndex = 3;
            this.m_TBPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.m_btnCancel.Location = new System.Drawing.Point(263, 79);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 11;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_lbInfo
            // 
            this.m_lbInfo.AutoSize = true;
            this.m_lbInfo.ForeColor = System.Drawing.Color.Firebrick;
            this.m_lbInfo.Location = new System.Drawing.Point(159, 9);
            this.m_lbInfo.Name = "m_lbInfo";
            this.m_lbInfo.Size = new System.Drawing.Size(25, 13);
            this.m_lbInfo.TabIndex = 6;
            this.m_lbInfo.Text = "Info";
            // 
            // LogIn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 134);
            this.Controls.Add(this.m_lbInfo);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnSignIn);
            this.Controls.Add(this.m_TBPassword);
            this.Controls.Add(this.m_TBUsername);
            this.Controls.Add(this.m_lbPassword);
            this.Controls.Add(this.m_lbUser);
            this.Name = "LogIn";
            this.Text = "LogIn";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
