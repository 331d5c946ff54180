using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tools;

namespace ZenreRo
{
    /// <summary>
    /// Event Managment of the main form
    /// It will manage event between the from with parameter like showing or not the tabpage
    /// </summary>
    public class MainEventForm
    {
        private readonly MainForm m_Main;

        #region Constructor

        /// <summary>
        /// Manage the event of the main form
        /// </summary>
        /// <param name="x_Main">The main form</param>
        public MainEventForm(MainForm x_Main)
        {
            m_Main = x_Main;

            // Every reset of user access also runs EnableGroupBox, so the admin tab and group
            // boxes follow the new rights.
            Global.ActionOnUserAccessReset = new Action(() => { EnableGroupBox(); });

        }

        #endregion

        /// <summary>
        /// Init the event
        /// </summary>
        public void InitEvent(Object x_Form)
        {
            Form l_CurrentForm = (Form)x_Form;
            // Titles get a number starting at 1; the first number whose title is unused is taken,
            // so a second copy of "Stock1" becomes "Stock2".
            int l_iIndexForm = 1;

            //Initialisation of the number of sheets opens for the current form 

            // Used to verify if the form is still opened
            l_CurrentForm.FormClosed += new FormClosedEventHandler((sender, e) =>
            {
                // On close the title is removed from ListForms; the removal of "" also clears
                // entries whose title was empty.
                Global.ClosedForm(l_CurrentForm.Name);
                m_Main.GetParams();//get user access on close it
                m_Main.ListForms.Remove(l_CurrentForm.Text);

                m_Main.ListForms.Remove("");
            });

            while (Application.OpenForms.Cast<Form>().Where(x_FormsFound => x_FormsFound.Text == l_CurrentForm.Text + l_iIndexForm.ToString()).Count() > 0)//if the form is already opened -> change the title
                ++l_iIndexForm;

            l_CurrentForm.Text += l_iIndexForm.ToString();

            // The final numbered title is the key, so the removal in FormClosed must use the same
            // Text.
            m_Main.ListForms.Add(l_CurrentForm.Text, x_Form);// add the forms in a list
            // Counted once registered, so a form closed as one too many leaves the list again.
            Global.NewFormOpened(l_CurrentForm);

            // Access is checked after registration; if GetParams fails the form closes at once and
            // its FormClosed handler removes it again.
            if (!m_Main.GetParams()) l_CurrentForm.Close();
        }

        /// <summary>
        /// Change the enable and the show attribut for GroupBox
        /// </summary>
        public void EnableGroupBox()
        {
            // The admin tab is taken out when access is denied and put back only if missing, so it
            // is never added twice.
            if (!Global.UserAccess.AdminPanel) m_Main.m_tabControl.TabPages.Remove(m_Main.m_TabPageAdmin);
            else if (!m_Main.m_tabControl.TabPages.Contains(m_Main.m_TabPageAdmin)) m_Main.m_tabControl.TabPages.Add(m_Main.m_TabPageAdmin);

            m_Main.m_GroupBoxUser.Enabled = Global.UserAccess.UserTools;
            m_Main.m_GroupBoxToolsPwd.Enabled = Global.UserAccess.CryptTools;
            m_Main.m_GroupBoxManageTable.Enabled = Global.UserAccess.TableTools;

            // Hides the disabled group boxes and shows the enabled ones, so a user sees only the
            // tools their access allows.
            foreach (GroupBox l_GroupBox in m_Main.m_TabPageAdmin.Controls.OfType<GroupBox>().Where(X_GroupBox => !X_GroupBox.Enabled)) l_GroupBox.Hide();
            foreach (GroupBox l_GroupBox in m_Main.m_TabPageAdmin.Controls.OfType<GroupBox>().Where(X_GroupBox => X_GroupBox.Enabled)) l_GroupBox.Show();

            m_Main.ChangeUserName(Global.UserAccess.Username);
        }

        /// <summary>
        /// Close all Open form except the Main form:
        /// For changing current user 
        /// </summary>
        private void CloseAllForm()
        {
            // Runs backwards because closing a form takes it out of OpenForms; the bound check
            // covers forms that close others along with themselves.
            for (int Index = Application.OpenForms.Count - 1; Index >= 0; Index--)
            {
                if (Index < Application.OpenForms.Count && Application.OpenForms[Index].GetType() != typeof(MainForm))
                {
                    Application.OpenForms[Index].Close();
                }
            }
        }

        /// <summary>
        /// Event about change user
        /// </summary>
        public void ChangeUser()
        {
            bool l_bLaunchLog = false;
            LogIn.ConnectionStatus l_connect = LogIn.ConnectionStatus.Cancel;

            DialogResult l_Popup = System.Windows.Forms.MessageBox.Show(Global.UserAccess.Username + ",do you want to log off ?", "Log off", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            switch (l_Popup)
            {
                //First user has logout and will return the private login windows
                case System.Windows.Forms.DialogResult.Yes:
                    {
                        l_bLaunchLog = true;
                        CloseAllForm();
                        break;
                    }
                default: break;
            }

            if (l_bLaunchLog)
            {
                // The login dialog repeats while it returns Cancel; after a failed login,
                // answering No to exit turns the result back to Cancel and asks again.
                while (l_connect == LogIn.ConnectionStatus.Cancel)
                {
                    l_connect = LogIn.Show(m_Main.DVPELEC);
                    switch (l_connect)
                    {
                        case LogIn.ConnectionStatus.LogInFail:// Password or Username are bad 
                            {
                                DialogResult l_PopupExit = System.Windows.Forms.MessageBox.Show("Do you want to exit the application ?", "Exit", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                switch (l_PopupExit)
                                {
                                    case System.Windows.Forms.DialogResult.Yes: { break; }
                                    default:
                                        {
                                            l_connect = LogIn.ConnectionStatus.Cancel;
                                            break;
                                        }
                                }
                                break;
                            }
                        default: { break; }
                    }
                }

                switch (l_connect)
                {
                    case LogIn.ConnectionStatus.LogInFail:
                        {
                            // Turns off the close prompt so the main form closes quietly when the
                            // user chooses to quit after a failed login.
                            m_Main.CloseAlert = false;
                            m_Main.Close();
                            break;
                        }
                    // Any other result reloads user access, which calls EnableGroupBox through
                    // ActionOnUserAccessReset.
                    default: { Global.ResetUserAccess(m_Main.DVPELEC); break; }//Load the new Identifier
                }
            }
        }        
    }
}
