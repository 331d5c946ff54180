/*
 * Shows a modal sign-up dialog built on the log-in form. Leaving the user name field checks the
 * name against the Users table, and leaving the confirmation field compares the two passwords. The
 * sign-up button inserts the new row only when both checks pass. The static Show method builds a
 * fresh dialog each time and maps its outcome to a RegisterState, while static fields carry the
 * last user name and info message into the next dialog.
 */
using System.Linq;
using System.Windows.Forms;
using Tools;

namespace ZenreRo
{
    public class Register : LogIn
    {
        #region Enom
        public enum RegisterState
        {
            Sucess,
            Failed,
            Abort
        }
        #endregion

        #region Parameter
        // User & Password
        private static string DefaultUserName = "New User";
        /// <summary>
        /// Holds the info label text from the last closed dialog; the constructor shows it again
        /// when the next dialog opens.
        /// </summary>
        private static string m_strInitErrorMessage = "";
        private bool m_bUserCreated = false;
        private string strPassword => m_TBPassword.Text;
        public static string LastUserName => DefaultUserName;
        #endregion

        #region Constructor & Destructor
        private Register(ManageDataBase x_ConnectedDataBase)
        {
            m_ConnectedDatabase = x_ConnectedDataBase;
            InitializeComponent();

            m_lbInfo.Text = m_strInitErrorMessage;

            m_btnSignIn.Text = "Sign up";
            m_TBUsername.Text = LastUserName;

            // Mise ‡ jour des champs
            m_TBUsername.Validated += (sender, e) => CheckUser();
            m_TBPasswordConfirm.Validated += (sender, e) => CheckPassword();
            // Connexion
            m_btnSignIn.Click += (sender, e) => CreateUser();

            // Saving on close rather than on success means a cancelled dialog also passes its name
            // and message to the next one.
            FormClosed += (sender, e) =>
            {
                m_strInitErrorMessage = m_lbInfo.Text;
                DefaultUserName = m_TBUsername.Text;
            };

            InitEventTextBoxEnter();
        }
        private void InitEventTextBoxEnter()
        {
            foreach (TextBox x_TextBox in Controls.OfType<TextBox>())
            {
                x_TextBox.Enter += (sender, e) => x_TextBox.SelectAll();
                // Return acts like Tab: focus moves to the next tab stop, descending into
                // containers and wrapping around after the last control.
                x_TextBox.KeyDown += (sender, x_Keys) =>
                {
                    if (x_Keys.KeyData == Keys.Return)
                    {
                        SelectNextControl(x_TextBox, true, true, true, true);
                    }
                };
            }
        }
        #endregion

        #region Check Fields Functions
        private bool CheckUser()
        {
            var x_Response = m_ConnectedDatabase.SendRequest(MySQLRequestCreator.GetRows("Users", MySQLRequestCreator.CreateCondition(new[] { new Condition
            {
                Table = "Users",
                Restriction = "Username=" + m_strUserName
            } }, true)), ManageDataBase.Access.UserRights);

            // The first cell of the reply is read as a number; exactly 1 means a matching row
            // exists, so true here means the name is already taken.
            bool bResult = Utils.StringToInt(x_Response.Rows[0][0].ToString()) == 1;

            if (!bResult)
            { 
                m_lbInfo.Text = "";
            }
            else
            { 
                m_lbInfo.Text = "This username already exists";
            }

            return bResult;
        }
        private bool CheckPassword()
        {
            bool bResult = m_TBPassword.Text == m_TBPasswordConfirm.Text;

            if (bResult)
            {
                m_lbInfo.Text = "";
            }
            else
            {
                m_lbInfo.Text = "The passwords are not the same";
            }

            return bResult;
        }
        #endregion

        #region Register Functions
        private void CreateUser()
        {
            // Short-circuit order matters: the password check runs only when the name is free, so
            // the info label shows the first failing check. An empty password or the text VOID is
            // stored as NULL instead of being passed through CryptPassword with the user name.
            if (!CheckUser() && CheckPassword())
            {
                m_ConnectedDatabase.SendRequest(MySQLRequestCreator.InsertInTable("Users", new[] {
                    $"Username={m_strUserName}",
                    $"Password={(strPassword == "VOID" || strPassword == "" ? "NULL" : CryptPassword(strPassword, m_strUserName))}"}),
                    ManageDataBase.Access.Write);
                m_bUserCreated = true;
            }

            DefaultUserName = m_TBUsername.Text;
        }
        #endregion

        #region Show & Hide Window
        public static RegisterState Show(ManageDataBase x_ConnectedDataBase)
        {
            Register x_LogInInterface = new Register(x_ConnectedDataBase);

            RegisterState RegisterState = RegisterState.Abort;
            // Any result other than OK, such as closing the window, yields Abort even if a user
            // was already inserted.
            if (x_LogInInterface.ShowDialog() == DialogResult.OK)
            {
                RegisterState = x_LogInInterface.m_bUserCreated ? RegisterState.Sucess : RegisterState.Failed;
            }

            return RegisterState;
        }
        #endregion

        #region Designer
        private TextBox m_TBPasswordConfirm;
        private Label m_lbPasswordConfirm;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_TBPasswordConfirm = new TextBox();
            m_lbPasswordConfirm = new Label();
            SuspendLayout();
            // 
            // m_TBPasswordConfirm
            // 
            m_TBPasswordConfirm.Location = new System.Drawing.Point(79, 123);
            m_TBPasswordConfirm.Name = "m_TBPasswordConfirm";
            m_TBPasswordConfirm.PasswordChar = '•';
            m_TBPasswordConfirm.Size = new System.Drawing.Size(148, 20);
            m_TBPasswordConfirm.TabIndex = 5;
            m_TBPasswordConfirm.TextAlign = HorizontalAlignment.Center;
            // 
            // m_lbPasswordConfirm
            // 
            m_lbPasswordConfirm.AutoSize = true;
            m_lbPasswordConfirm.Location = new System.Drawing.Point(25, 126);
            m_lbPasswordConfirm.Name = "m_lbPasswordConfirm";
            m_lbPasswordConfirm.Size = new System.Drawing.Size(48, 13);
            m_lbPasswordConfirm.TabIndex = 4;
            m_lbPasswordConfirm.Text = "Confirm :";
            // 
            // Register
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(413, 178);
            Controls.Add(m_lbPasswordConfirm);
            Controls.Add(m_TBPasswordConfirm);
            Name = "Register";
            Text = "Register";
            Controls.SetChildIndex(m_TBPasswordConfirm, 0);
            Controls.SetChildIndex(m_lbPasswordConfirm, 0);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
