/*
 * Builds and wires the admin tab of the main form: three button grids, text box behaviour and a
 * live preview of the crypted password. Each grid is filled from a list of button parameters, and
 * each entry holds a text, an index and an action. Most actions read their input from the form's
 * text boxes when clicked and ask for confirmation in message boxes. They then send requests built
 * by MySQLRequestCreator through the form's DVPELEC connection. Adding or deleting fields and
 * tables, and importing, then call Global.InitGlobalObject so the cached table and field lists
 * follow the database. Table views go through the form's shared FormTableViewer field, and their
 * double-click actions read that same field back.
 */
using System;
using GUI;
using GUI.Params;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;
using Tools;
using Tools.CustomMessage;
using Tools.ExtensionMethod;

namespace ZenreRo
{
    /// <summary>
    /// Keeps no database state of its own. It holds the main form, whose controls and connection
    /// every handler uses, and the top button grid, which is updated after construction.
    /// </summary>
    public class MainActionAdminPanel
    {
        /// <summary>
        /// Main form passed to the constructor; every control, the connection and the shared viewer
        /// field are reached through it.
        /// </summary>
        private readonly MainForm m_Main;
        /// <summary>
        /// Kept as a field, unlike the two group box grids, because InitEvent and ToggleDebugMode
        /// recolour and retitle one of its buttons after it is built.
        /// </summary>
        private CreateButtonArea m_BtnPanelAdminTop;
        /// <summary>
        /// Index of the debug button in the top grid. It is the m_iIndex of that entry in
        /// InitListAdminPanel and also the index given to ChangeColor and ChangeText, so the two
        /// stay matched only through this field.
        /// </summary>
        private readonly int m_iIndexButtonToggleDebug = 7;

        /// <summary>
        /// CreateButtons has to run before InitEvent, since InitEvent colours a button of
        /// m_BtnPanelAdminTop, which stays null until CreateButtons assigns it.
        /// </summary>
        public MainActionAdminPanel(MainForm x_Main)
        {
            // INIT
            m_Main = x_Main;
            // Button init
            CreateButtons();
            InitEvent();
        }

        #region Init
        private void InitEvent()
        {
            // Event TextBox on régoupe dans la GroupeBox et on selectionne si mouse enter ou mouse down && différnece si déja selectionner selectAll déja selectionner reselectAll
            // si on press Enter go to identifyer
            foreach (GroupBox GB in m_Main.m_TabPageAdmin.Controls.OfType<GroupBox>())
            {
                foreach (TextBox TB in GB.Controls.OfType<TextBox>())
                {
                    // The box's text at this moment becomes its default text, which the click
                    // handler later compares against.
                    InitEventTB(TB, TB.Text);
                }
            }

            // Clicking the result box selects its whole content, so the crypted value can be
            // copied in one step.
            m_Main.m_TBPasswordCryptedGBCrypt.Click += delegate
            {
                m_Main.m_TBPasswordCryptedGBCrypt.SelectAll();
            };

            // Both the password and the username handlers recompute the result from the two
            // current texts, since CryptPassword takes both; editing either one keeps the preview
            // in step.
            m_Main.m_TBPasswordGBCrypt.TextChanged += delegate
            {
                m_Main.m_TBPasswordCryptedGBCrypt.Text = LogIn.CryptPassword(m_Main.m_TBPasswordGBCrypt.Text, m_Main.m_TBUsernameGBCrypt.Text);
            };
            m_Main.m_TBUsernameGBCrypt.TextChanged += delegate
            {
                m_Main.m_TBPasswordCryptedGBCrypt.Text = LogIn.CryptPassword(m_Main.m_TBPasswordGBCrypt.Text, m_Main.m_TBUsernameGBCrypt.Text);
            };
            
            // Initial colour of the debug button: green when Global.DebugMode is on, red when off.
            // ToggleDebugMode repaints it the same way.
            m_BtnPanelAdminTop.ChangeColor(m_iIndexButtonToggleDebug, Global.DebugMode ? Color.Green : Color.Red);
            // The handler covers later changes only. The next line applies the starting check
            // state once, since no change event is raised for it. The '\0' character shows the
            // password in plain text.
            m_Main.m_CBHidePwd.CheckStateChanged += delegate { m_Main.m_TBPasswordGBCrypt.PasswordChar = m_Main.m_CBHidePwd.Checked ? '*' : '\0'; };
            m_Main.m_TBPasswordGBCrypt.PasswordChar = m_Main.m_CBHidePwd.Checked ? '*' : '\0';
        }
        /// <summary>
        /// METHODE ==> fonction permettant d'initialiser chaque TextBox
        /// </summary>
        private void InitEventTB(TextBox x_TextBoxToInit, string x_strDefaultText)
        {
            // INIT Text to definer text
            x_TextBoxToInit.Text = x_strDefaultText;
            // SET event            
            x_TextBoxToInit.Enter += delegate
            {
                // Entering the box, by keyboard or mouse, selects all its text so that typing
                // replaces it.
                x_TextBoxToInit.SelectAll();
            };
            x_TextBoxToInit.Click += delegate //reselect
            {
                // A click reselects everything only while the text is still the default and not
                // already fully selected. Once the user has typed something else, clicks place the
                // caret normally.
                if (x_TextBoxToInit.Text == x_strDefaultText && x_TextBoxToInit.SelectionLength != x_TextBoxToInit.Text.Length)
                    x_TextBoxToInit.SelectAll();
            };
            x_TextBoxToInit.KeyDown += (sender, x_Keys) =>
            {
                // Return moves focus to the next tab-stop control of the admin tab page after this
                // box. The search looks into nested containers and wraps to the first control
                // after the last one, as Tab does.
                if (x_Keys.KeyData == Keys.Return)
                    m_Main.m_TabPageAdmin.SelectNextControl(x_TextBoxToInit, true, true, true, true);
            };
        }

        /// <summary>
        /// Builds three button grids in the same order each time. It sets the layout sizes, builds
        /// the parameter list, creates as many buttons as the list has entries, then applies the
        /// list to those buttons.
        /// </summary>
        private void CreateButtons()
        {
            // ButtonPanel
            CreateButtonArea BtnPanel = new CreateButtonArea(m_Main.m_PanelBtnAdmin);
            m_BtnPanelAdminTop = new CreateButtonArea(m_Main.m_PanelBtnAdmin);
            m_BtnPanelAdminTop.PaddingHorizontal = 15;
            m_BtnPanelAdminTop.PaddingVertical = 5;
            m_BtnPanelAdminTop.WidthButton = 190;
            m_BtnPanelAdminTop.HeightButton = 25;
            // Top admin grid with four buttons per column; it receives the 18 entries of
            // InitListAdminPanel.
            m_BtnPanelAdminTop.NbBtnPerCol = 4;
            List<STParamsButton> BtnAdminActionList = InitListAdminPanel();
            m_BtnPanelAdminTop.CreateButton(BtnAdminActionList.Count);
            // After the parameters are applied, the panel itself is sized from the grid's GetSize,
            // so the panel follows the number of entries.
            m_BtnPanelAdminTop.ChangeParameter(BtnAdminActionList);

            // redimmensionner le panel aux boutons
            m_Main.m_PanelBtnAdmin.Size = m_BtnPanelAdminTop.GetSize();

            // ButtonPanelGroupBoxUser
            BtnPanel = new CreateButtonArea(m_Main.m_GroupBoxUser);
            // User group box grid with three buttons per column and six entries. No HeightButton
            // is set for this grid or for the next one.
            BtnPanel.PaddingHorizontal = 5;
            BtnPanel.PaddingVertical = 8;
            BtnPanel.WidthButton = 120;
            BtnPanel.NbBtnPerCol = 3;
            List<STParamsButton> BtnAdminActionListGBUser = InitListAdminPanelGBUser();
            BtnPanel.CreateButton(BtnAdminActionListGBUser.Count);
            BtnPanel.ChangeParameter(BtnAdminActionListGBUser);

            // ButtonPanelGroupBoxManageTable
            BtnPanel = new CreateButtonArea(m_Main.m_GroupBoxManageTable);
            // Same layout for the table management group box, which receives fifteen entries.
            BtnPanel.PaddingHorizontal = 5;
            BtnPanel.PaddingVertical = 8;
            BtnPanel.WidthButton = 120;
            BtnPanel.NbBtnPerCol = 3;
            List<STParamsButton> BtnAdminActionListGBManageTable = InitListAdminPanelGBManageTable();
            BtnPanel.CreateButton(BtnAdminActionListGBManageTable.Count);
            BtnPanel.ChangeParameter(BtnAdminActionListGBManageTable);
        }
        #endregion

        #region UserManagement

        /// <summary>
        /// Shows the registration dialog again for as long as it reports Failed, so the loop ends
        /// only on Sucess, Abort or another state. On success the new name goes into the user box,
        /// and the permission editor can be opened for it.
        /// </summary>
        private void NewUser()
        {
            Register.RegisterState Ret = Register.RegisterState.Failed;
            while (Ret == Register.RegisterState.Failed)
            {
                Ret = Register.Show(m_Main.DVPELEC);
            }
            switch (Ret)
            {
                case Register.RegisterState.Sucess:
                    m_Main.m_TBUsernameGBUser.Text = Register.LastUserName;
                    // Any answer but Yes ends here without opening the permission editor.
                    if (MessageBox.Show(string.Format("User {0} has been added successfully\nDo you want to edit his permissions ?", Register.LastUserName), "New User", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                    ModifyUserPermission(m_Main.m_TBUsernameGBUser.Text);
                    break;
                case Register.RegisterState.Failed:
                    break;
                case Register.RegisterState.Abort:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Needs OK on the confirmation. The row is removed with a 'Username=' condition built from
        /// the given name, and the user box is then reset to the text 'Username'.
        /// </summary>
        private void DeleteUser(string x_strUserToDelete)
        {
            if (MessageBox.Show("Do you want to delete the user " + x_strUserToDelete + " ?", "Delete user", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) return;
            m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTableRowFromFieldValue("Users", "Username=" + x_strUserToDelete), ManageDataBase.Access.RetrieveAndEdit);
            m_Main.m_TBUsernameGBUser.Text = "Username";
        }

        /// <summary>
        /// Opens the add/edit form on the Users table for an existing user name. For an unknown
        /// name, the existence check shows an error instead and no form is built.
        /// </summary>
        private void ModifyUser(string x_strUserToModify)
        {
            if (m_Main.RequestSimplifier.FieldValueExists("Users", "Username", x_strUserToModify))
            {
                m_Main.FormAdd = new AddInDataBase(m_Main.DVPELEC, "Users");
                m_Main.FormAdd.SetReadOnly(0);
                m_Main.FormAdd.ChangeMode(x_strUserToModify);
            }
            else
            {
                MessageBox.Show("Username '" + x_strUserToModify + "' not found in the database", "Delete user", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Edits the boolean columns of one user row. A permission is any Users column whose Type
        /// reads tinyint(1), compared without case. Its current value counts as set only when the
        /// cell's text equals true.ToString(), that is 'True'.
        /// </summary>
        private void ModifyUserPermission(string x_strUserToModify)
        {
            var CommandResult = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectAllInTable("Users", MySQLRequestCreator.CreateCondition("Users", "Username", x_strUserToModify)));
            // Exactly one matching row is required; zero rows or several rows both lead to the
            // not-found message.
            if (CommandResult.Rows.Count == 1)
            {
                Dictionary<string, bool> Permissions = new Dictionary<string, bool>();
                var Columns = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.GetColumn("Users"));

                for (int i = 0; i < Columns.Rows.Count; i++)
                {
                    // Example: a column with Field 'CanEdit' and Type 'TINYINT(1)' whose cell
                    // reads True adds CanEdit -> true. A column typed int(11) is skipped.
                    if (Columns.Rows[i]["Type"].ToString().ToUpper() == "tinyint(1)".ToUpper())
                        Permissions.Add(Columns.Rows[i]["Field"].ToString(), CommandResult.Rows[0][Columns.Rows[i]["Field"].ToString()].ToString() == true.ToString());
                }

                // The dialog lists every permission with its current state. It returns the checked
                // names, or null when dismissed, in which case nothing is written.
                string[] Checks = CheckListMessage.Show("User permission", "Set the permission for the user " + x_strUserToModify + '\n' + "The permission will be updated when you'll press the button 'OK'",
                    Permissions.Keys.ToArray(), Permissions.Values.ToArray());
                if(Checks != null)
                {
                    // Rebuilds the map with every permission false, then sets each checked name
                    // true. Unchecked permissions are therefore written as 0 rather than left
                    // untouched.
                    Permissions = Permissions.ToDictionary(X_Key => X_Key.Key, X_Value => false);
                    for (int i = 0; i < Checks.Length; i++)
                        Permissions[Checks[i]] = true;
                    // Turns the map into one assignment per permission. With permissions CanEdit
                    // and CanDelete and only CanDelete checked, Checks becomes 'CanEdit=0' and
                    // 'CanDelete=1'.
                    Checks = new string[Permissions.Count];
                    string[] PermissionName = Permissions.Keys.ToArray();
                    for (int i = 0; i < PermissionName.Length; i++)
                        Checks[i] = PermissionName[i] + "=" + (Permissions[PermissionName[i]] ? "1" : "0");

                    // All permission columns of the user's row are written in a single update.
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("Users", Checks, MySQLRequestCreator.CreateCondition("Users", "Username", x_strUserToModify)), ManageDataBase.Access.RetrieveAndEdit);
                    MessageBox.Show(x_strUserToModify + "'s rights has been successfully updated", "User permission", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show("Username '" + x_strUserToModify + "' not found in the database", "Delete user", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Button Methode

        /// <summary>
        /// Function initialising each button list using the ButtonCreator
        /// </summary>
        private List<STParamsButton> InitListAdminPanelGBUser()
        {
            // Six entries, indices 0 to 5. Every action reads the user name box when clicked, not
            // when the list is built.
            List<STParamsButton> BtnParamsList = new List<STParamsButton>();
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { NewUser(); },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "Add user"
            });

            // View users opens the Users table with the picking action from InitActionUserList
            // instead of the delete and refresh actions of the public ShowTable.
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ShowTable("Users", InitActionUserList()); },
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "View users"
            });

            // Slot 2 holds an empty, disabled and hidden entry, so the list keeps one entry for
            // each index from 0 to 5.
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { },
                m_bEnable = false,
                m_iIndex = 2,
                m_strBtnText = "Hidden btn"
                ,
                m_bHide = true
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { DeleteUser(m_Main.m_TBUsernameGBUser.Text); },
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "Delete users"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ModifyUser(m_Main.m_TBUsernameGBUser.Text); },
                m_bEnable = true,
                m_iIndex = 4,
                m_strBtnText = "Modify user"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ModifyUserPermission(m_Main.m_TBUsernameGBUser.Text); },
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "Permission user"
            });
            return BtnParamsList;
        }

        private ActionSQlList InitActionUserList()
        {
            ActionSQlList ReturnAction = new ActionSQlList();
            // Double-clicking a row copies its primary key into the user name box, ready for the
            // delete, modify and permission buttons, then closes the viewer. With no viewer or no
            // selected key, the box is set to an empty string.
            ReturnAction.m_ActDClickSqlList = () =>
            {
                m_Main.m_TBUsernameGBUser.Text = m_Main.FormTableViewer?.PrimaryKeySelected ?? "";
                m_Main.FormTableViewer?.Close();
            };
            return ReturnAction;
        }

        /// <summary>
        /// Tables opened this way get a viewer whose double-click deletes the clicked row and whose
        /// shift variant refreshes the data; the log buttons use it.
        /// </summary>
        public void ShowTable(string x_strTable)
        {
            ShowTable(x_strTable, new ActionSQlList()
            {
                m_ActDClickSqlList = () => { m_Main.FormTableViewer.DeleteRow(); },
                m_ActDClickShiftSqlList = () => { m_Main.FormTableViewer.RefreshData(); }
            });
        }

        /// <summary>
        /// Opens nothing when Utils.CheckTable rejects the name. The new viewer is stored in
        /// m_Main.FormTableViewer, and the action lambdas read that field when they run, so they
        /// act on whatever viewer it holds at that time.
        /// </summary>
        private void ShowTable(string x_strTable, ActionSQlList x_ActionOnList)
        {
            if (Utils.CheckTable(x_strTable))
            {
                m_Main.FormTableViewer = new TableViewer(m_Main.DVPELEC, x_strTable, x_ActionOnList);
            }
        }

        /// <summary>
        /// Shows the column description of a table. Double-clicking a row deletes the field named
        /// in its Field column. After a confirmed delete, the viewer is closed and this method
        /// calls itself to show the updated columns.
        /// </summary>
        private void ShowColumnInfo(string x_strTable)
        {
            if (Utils.CheckTable(x_strTable))
            {
                m_Main.FormTableViewer = new TableViewer(m_Main.DVPELEC.SendRequest(MySQLRequestCreator.GetColumn(x_strTable)), new ActionSQlList()
                {
                    m_ActDClickSqlList = () =>
                    {
                        if (DeleteField(x_strTable, m_Main.FormTableViewer.GetData("Field")))
                        {
                            m_Main.FormTableViewer?.Close();
                            ShowColumnInfo(x_strTable);
                        }
                    }
                });
                m_Main.FormTableViewer.Info = "Double click to delete a field";
            }                
        }
            /// <summary>
            /// Lists the table's keys from GetInfoRelation, identified by their Key_name column.
            /// Double-click shows the details of that key. The shift variant deletes it and, once
            /// it is deleted, reopens this list by calling itself.
            /// </summary>
            private void ShowColumnRelation(string x_strTable)
        {
            if (Utils.CheckTable(x_strTable))
            {
                m_Main.FormTableViewer = new TableViewer(m_Main.DVPELEC.SendRequest(MySQLRequestCreator.GetInfoRelation(x_strTable)), new ActionSQlList()
                {
                    m_ActDClickSqlList = () => { ShowRelationInfos(m_Main.FormTableViewer.GetData("Key_name")); },
                    m_ActDClickShiftSqlList = () =>
                    {
                        if (DeleteRelation(x_strTable, m_Main.FormTableViewer.GetData("Key_name")))
                        {
                            m_Main.FormTableViewer?.Close();
                            ShowColumnRelation(x_strTable);
                        }
                    }
                });
                m_Main.FormTableViewer.Info = "Double click to show constraint details (do not works with primary key)\nShift click to delete a constraint";
            }
        }

        /// <summary>
        /// Opens a viewer without actions on the foreign key details, or shows an error when the
        /// query returns no rows. The new viewer replaces the one held in m_Main.FormTableViewer.
        /// </summary>
        private void ShowRelationInfos(string x_strRelationName)
        {
            var DataTableResult = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.GetDetailsFK(x_strRelationName));
            if(DataTableResult.Rows.Count > 0)
            {
                m_Main.FormTableViewer = new TableViewer(DataTableResult, new ActionSQlList());
            }
            else
            {
                MessageBox.Show("Relation '" + x_strRelationName + "' not found", "Relation info", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks in order for a type, an optional length, a field name, a default value and whether
        /// NULL is allowed, then confirms and sends one request. With x_bCreateDataTable true, the
        /// table is created with this as its first field; otherwise the field is added to an
        /// existing table. It returns true only when the request was sent.
        /// </summary>
        private bool CreateNewField(string x_strTable, bool x_bCreateDataTable)
        {
            bool bCancel = false;
            // In add-field mode the table must pass Utils.CheckTable first. In create mode there
            // is no such check, since AddTable has already refused names it knows.
            if (x_bCreateDataTable == false)
                if (Utils.CheckTable(x_strTable) == false)
                    bCancel = true;

            if (!bCancel)
            {
                // A copy: the length is appended to the chosen entry below, which must not change
                // the global list offered the next time.
                string[] MySQLType = (string[])Global.MySQLDataType.Clone();

                string strFieldName = "FieldName";
                string strDefaultValue = "NULL";
                bool bIsNullAllowed = false;

                //Search for a type
                bCancel = false;
                // ListMessage returns the chosen index, or -1 when cancelled; -1 cancels the whole
                // creation.
                int iMySQLTypeSelected = ListMessage.Show("MySqlType", "Please select a type for the new field\nMore info in MySQL.com", MySQLType, MessageBoxIcon.Question);
                if (iMySQLTypeSelected != -1)
                {
                    // Types listed in MySQLDataTypeLength get a length prompt showing that entry's
                    // hint. The answer, turned into a number by StringToInt, is appended in
                    // parentheses, so VARCHAR with an answer of 50 becomes VARCHAR(50). A
                    // cancelled prompt gives null, which is replaced by an empty string before the
                    // conversion.
                    if (Global.MySQLDataTypeLength.ContainsKey(MySQLType[iMySQLTypeSelected]))
                        MySQLType[iMySQLTypeSelected] += string.Format("({0})", (InputMessage.Show("Please define a length\n" + Global.MySQLDataTypeLength[MySQLType[iMySQLTypeSelected]], "1", "Create a new field", true, 0, true, false) ?? "").ToString().StringToInt());
                    // A cancelled or emptied name prompt yields an empty string, which cancels the
                    // creation.
                    strFieldName = (InputMessage.Show("Please enter the field name you want", strFieldName, "Create a new field", false, 0, true, false) ?? "").ToString();

                    if (strFieldName != "")
                    {
                        if (x_bCreateDataTable == false)
                        {
                            // Duplicate names are checked against the cached Global.DataTableField
                            // list, and only in add-field mode, since a table being created has no
                            // entry there yet.
                            if (Global.DataTableField[x_strTable].Contains(strFieldName))
                            {
                                bCancel = true;
                                MessageBox.Show("The field '" + strFieldName + "' already exist in the table", "new Field", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                        if (bCancel == false)
                        {
                            // The default value starts as the text NULL. If the prompt returns an
                            // empty string, the NULL question is skipped and NULL stays forbidden;
                            // the empty default then goes to the confirmation unchanged.
                            strDefaultValue = (InputMessage.Show("Please enter the default value you want\nSet 'NULL' if you want it as NULL", strDefaultValue, "Create a new field", false, 0, true, false) ?? "").ToString();
                            if (strDefaultValue != "")
                            {
                                // Yes allows NULL and No forbids it; Cancel, or closing the box,
                                // cancels the creation.
                                switch (MessageBox.Show("Allow NULL value ?", "New field", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                                {
                                    case DialogResult.Yes:
                                        bIsNullAllowed = true;
                                        break;
                                    case DialogResult.No:
                                        bIsNullAllowed = false;
                                        break;
                                    default:
                                        bCancel = true;
                                        break;
                                }
                            }

                            if (bCancel == false)
                            {
                                // The last confirmation repeats every choice; any answer but Yes
                                // cancels.
                                if (MessageBox.Show("Do you want to add a new field : '" + strFieldName + "' to the table '" + x_strTable + "' as type '" + MySQLType[iMySQLTypeSelected] + "' with default value = '" + strDefaultValue + "' and NULL values " + (bIsNullAllowed ? "allowed" : "forbidden"),
                                    "new Field", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
                                    bCancel = true;
                            }
                        }
                    }
                    else
                        bCancel = true;
                }
                else
                    bCancel = true;

                if (!bCancel)
                {
                    if (x_bCreateDataTable)
                    {
                        // A default typed as NULL is passed to the request builder as VOID; any
                        // other text is passed unchanged.
                        m_Main.DVPELEC.SendRequest(MySQLRequestCreator.NewTable(x_strTable, strFieldName, MySQLType[iMySQLTypeSelected], bIsNullAllowed, strDefaultValue == "NULL" ? "VOID" : strDefaultValue), ManageDataBase.Access.RetrieveAndEdit);
                        m_Main.m_TBTableGBTable.Text = x_strTable;
                        MessageBox.Show("Table '" + x_strTable + "' successfully added", "Add table", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        m_Main.DVPELEC.SendRequest(MySQLRequestCreator.NewField(x_strTable, strFieldName, MySQLType[iMySQLTypeSelected], bIsNullAllowed, strDefaultValue == "NULL" ? "VOID" : strDefaultValue), ManageDataBase.Access.RetrieveAndEdit);
                        MessageBox.Show("Field '" + strFieldName + "' successfully added to the table '" + x_strTable + "'", "Add field", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    // Reloads the global caches so that DataTableField and the table checks see
                    // the new table or field before the next action.
                    Global.InitGlobalObject(m_Main.DVPELEC);
                }
            }

            return !bCancel;
        }

        /// <summary>
        /// Returns true only when the field passed Utils.CheckField, the user answered Yes and the
        /// delete was sent; bCancel holds that success flag. ShowColumnInfo uses true to reopen the
        /// column list.
        /// </summary>
        private bool DeleteField(string x_strTable, string x_strField)
        {
            bool bCancel = false;
            if (Utils.CheckField(x_strTable, x_strField))
            {
                if (MessageBox.Show("Do you want to remove the field '" + x_strField + "' from the table '" + x_strTable + "' ?", "Remove field", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return false;
                m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteField(x_strTable, x_strField), ManageDataBase.Access.RetrieveAndEdit);
                bCancel = true;
                // The caches are reloaded before the message, so the removed field is already gone
                // from Global.DataTableField.
                Global.InitGlobalObject(m_Main.DVPELEC);
                MessageBox.Show("Field " + x_strField + " has been deleted from " + x_strTable, "Remove field", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return bCancel;
        }

        /// <summary>
        /// Lets the user pick one table name from the first column of the table listing. A
        /// cancelled pick returns x_strDefaultTable. The Get table button passes the current box
        /// text, so that text stays unchanged, while CreateRelation passes null to detect the
        /// cancel.
        /// </summary>
        private string GetTable(string x_strDefaultTable)
        {
            var ResultTable = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.GetTable());
            string[] StrTable = new string[ResultTable.Rows.Count];
            int iIndexTable = -1;
            for (int i = 0; i < StrTable.Length; i++)
            {
                StrTable[i] = ResultTable.Rows[i][0].ToString();
            }

            iIndexTable = ListMessage.Show("Tables", "All tables found in the database", StrTable, MessageBoxIcon.Question);
            return (iIndexTable == -1 ? x_strDefaultTable : StrTable[iIndexTable]);

        }

        /// <summary>
        /// Builds a foreign key between a field of x_strTable and a field of a second chosen table.
        /// Each pick can be cancelled, giving null, which ends the method silently; only the final
        /// Yes sends the AddForeignKey request. No cache reload follows.
        /// </summary>
        private void CreateRelation(string x_strTable)
        {
            Association Relation = new Association();
            Relation.TableName1 = x_strTable;
            if (Utils.CheckTable(Relation.TableName1))
            {
                Relation.Field1 = Utils.GetField(Relation.TableName1, m_Main.DVPELEC);
                if (Relation.Field1 != null)
                {
                    Relation.TableName2 = GetTable(null);
                    if (Relation.TableName2 != null)
                    {
                        Relation.Field2 = Utils.GetField(Relation.TableName2, m_Main.DVPELEC);
                        if (Relation.Field2 != null)
                        {

                            if (MessageBox.Show("Do you want to create the relation between"
                                + "\n'" + Relation.Field1 + "' from '" + Relation.TableName1 + "'"
                                + "\n'" + Relation.Field2 + "' from '" + Relation.TableName2 + "'"
                                ,"New relation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                            m_Main.DVPELEC.SendRequest(MySQLRequestCreator.AddForeignKey(Relation), ManageDataBase.Access.RetrieveAndEdit);
                            MessageBox.Show("New relation has been created", "New relation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only after the delete request was sent, and false on No, so
        /// ShowColumnRelation reopens its list only after an actual delete.
        /// </summary>
        private bool DeleteRelation(string x_strTable, string x_strRelation)
        {
            bool bCancel = false;
            if (MessageBox.Show("Do you want to delete the relation '" + x_strRelation + "' from the table " + x_strTable + "?", "Delete relation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return bCancel;
            m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteForeignKey(x_strTable, x_strRelation), ManageDataBase.Access.RetrieveAndEdit);
            bCancel = true;
            return bCancel;
        }

        /// <summary>
        /// An empty or cancelled name does nothing, and a name already in the cached table list is
        /// refused. Otherwise the table goes through CreateNewField in create mode, so it is
        /// created together with its first field in one request.
        /// </summary>
        private void AddTable()
        {
            string strNewTable = (InputMessage.Show("Please enter the name of the new table", "TableName", "Add Table", false, 0, true, false) ?? "").ToString();

            if (strNewTable != "")
            {
                if (Global.DataTableField.ContainsKey(strNewTable))
                {
                    MessageBox.Show("This table already exists\nCan't create it", "New table", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    CreateNewField(strNewTable, true);
                }
            }
        }

        /// <summary>
        /// One three-way question decides the outcome. Yes drops the table, reloads the caches and
        /// resets the table box to 'Table'. No only empties the rows, with no cache reload. Cancel
        /// does nothing.
        /// </summary>
        private void RemoveTable(string x_strTable)
        {
            if (Utils.CheckTable(x_strTable))
            {
                switch (MessageBox.Show("Do you want to delete the table '" + x_strTable + "' (yes)\nOr clear all the table '" + x_strTable + "' (no)\n" +
                    "You can also cancel?", "Delete table", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        m_Main.DVPELEC.SendRequest(MySQLRequestCreator.DeleteTable(x_strTable), ManageDataBase.Access.RetrieveAndEdit);
                        Global.InitGlobalObject(m_Main.DVPELEC);
                        m_Main.m_TBTableGBTable.Text = "Table";
                        MessageBox.Show("Table '" + x_strTable + "' deleted", "Delete Table", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    case DialogResult.No:
                        m_Main.DVPELEC.SendRequest(MySQLRequestCreator.ClearTable(x_strTable), ManageDataBase.Access.RetrieveAndEdit);
                        MessageBox.Show("Table '" + x_strTable + "' cleaned", "Clean Table", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Asks through Utils.GetField for one field of a table that passes Utils.CheckTable. After
        /// a Yes, sends the auto increment change for that field; no cache reload follows.
        /// </summary>
        private void SetAutoIncrement(string x_strTable)
        {
            if (Utils.CheckTable(x_strTable))
            {
                string strField = Utils.GetField(x_strTable, m_Main.DVPELEC);
                // An empty field name, or none (the choice cancelled), ends the method without
                // asking anything.
                if (!string.IsNullOrEmpty(strField))
                {
                    if (MessageBox.Show("Do you want to set the field '" + strField + "' in the table " + x_strTable + " as AUTO INCREMENT ?", "AI Field", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SetAutoIncrement(x_strTable, strField), ManageDataBase.Access.RetrieveAndEdit);
                }
            }
        }

        /// <summary>
        /// The argument decides the scope. Null means the whole database, as the Export database
        /// button passes; a non-empty list means those tables. An empty list, which SelectTable
        /// returns on cancel, ends before the folder dialog. bCancel works as a go-ahead flag and
        /// must be true after both the scope check and the folder check.
        /// </summary>
        private void ExportTable(List<string> x_strTableToExport)
        {
            FolderBrowserDialog FBD = new FolderBrowserDialog();
            DialogResult DR = DialogResult.None;
            string strPath = "";
            bool bCancel = false;

            if (x_strTableToExport == null)
            {
                bCancel = true;
            }
            else if (x_strTableToExport.Count > 0)
            {
                bCancel = true;
            }

            if (bCancel)
            {
                bCancel = false;
                DR = FBD.ShowDialog();
                // The export runs only when the dialog returns OK or Yes and the chosen folder
                // exists. The list, null included, is then passed unchanged to ExportFile.
                if (DR == DialogResult.OK || DR == DialogResult.Yes)
                {
                    strPath = FBD.SelectedPath;
                    if (System.IO.Directory.Exists(strPath))
                    {
                        bCancel = true;
                    }
                }
            }

            if(bCancel)
            m_Main.DVPELEC.ExportFile(strPath, x_strTableToExport);
        }

        /// <summary>
        /// Picks a file in a dialog filtered on .sql files, then asks for confirmation, adding a
        /// warning when the extension is not .sql in any letter case. The file must still exist
        /// after the confirmation. The caches are reloaded only when ImportFile reports success,
        /// and this method shows no message on its failure.
        /// </summary>
        private void ImportTable()
        {
            OpenFileDialog OFD = new OpenFileDialog();
            string strPath = "";
            OFD.Filter = "Fichier SQL|*.sql";

            if (OFD.ShowDialog() == DialogResult.OK)
            {
                strPath = OFD.FileName;
                if (MessageBox.Show("Do you want to import the file\n'" + strPath + "' to the database ?" + (System.IO.Path.GetExtension(strPath).ToUpper() == ".SQL" ? "" : "\nBe careful this is not a SQL file an error might occur"), "Import file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                if (System.IO.File.Exists(strPath))
                {
                    if (m_Main.DVPELEC.ImportFile(strPath))
                    {
                        Global.InitGlobalObject(m_Main.DVPELEC);
                    }
                }
                else
                {
                    MessageBox.Show("File not found", "Error 404", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Offers every table name for multiple choice and returns the checked names. A dismissed
        /// dialog returns an empty list instead of null, which ExportTable reads as nothing to
        /// export.
        /// </summary>
        private List<string> SelectTable()
        {
            var DataTableResult = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.GetTable());

            string[] TableList = new string[DataTableResult.Rows.Count];
            for(int i = 0; i < TableList.Length; i++)
            {
                TableList[i] = DataTableResult.Rows[i][0].ToString();
            }

            string[] TableSelected = CheckListMessage.Show("Tables", "All tables found in the database\nPlease select the table to export", TableList, true);

            if (TableSelected == null)
                return new List<string>();
            return TableSelected.ToList();
        }

        /// <summary>
        /// Function initialising each button list using the ButtonCreator
        /// </summary>
        private List<STParamsButton> InitListAdminPanelGBManageTable()
        {
            // Fifteen entries, indices 0 to 14. Every action reads m_TBTableGBTable when clicked,
            // so the table typed or picked last is the one acted on; the Get table entry writes
            // its pick back into that box.
            List<STParamsButton> BtnParamsList = new List<STParamsButton>();
            // View Data Table
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ShowTable(m_Main.m_TBTableGBTable.Text); },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "Table View"
            });

            // Add in table
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    // Add in table opens the insert form only for a table accepted by
                    // Utils.CheckTable.
                    if (Utils.CheckTable(m_Main.m_TBTableGBTable.Text))
                    {
                        m_Main.FormAdd = new AddInDataBase(m_Main.DVPELEC, m_Main.m_TBTableGBTable.Text);
                    }
                },
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "Add in table"
            });

            // Hidden button
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { },
                m_bEnable = false,
                m_iIndex = 2,
                m_strBtnText = "Hidden btn",
                m_bHide = true,
            });

            // New field
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { CreateNewField(m_Main.m_TBTableGBTable.Text, false); },
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "New field"
            });

            // PhpMyAdmin
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { Utils.OpenFile("http://dbserver.example/phpMyAdmin/index.php");
                    {
                        MessageDetails.Show("LogIn", "Username : <USERNAME>\nPassword : <PASSWORD>\nPort : dbserver.example", new string[] { "<USERNAME>", "<PASSWORD>", "http://dbserver.example/phpMyAdmin/index.php" }, MessageBoxIcon.Information, false, MessageBoxButtons.OK);
                    }
                },
                m_bEnable = true,
                m_iIndex = 4,
                m_strBtnText = "PhpMyAdmin"
            });

            // GetTable
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { m_Main.m_TBTableGBTable.Text = GetTable(m_Main.m_TBTableGBTable.Text); },
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "Get table"
            });

            // Column info
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ShowColumnInfo(m_Main.m_TBTableGBTable.Text); },
                m_bEnable = true,
                m_iIndex = 6,
                m_strBtnText = "Get columns info"
            });

            // Column relation
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ShowColumnRelation(m_Main.m_TBTableGBTable.Text); },
                m_bEnable = true,
                m_iIndex = 7,
                m_strBtnText = "Get columns relations"
            });

            // Add relation
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { CreateRelation(m_Main.m_TBTableGBTable.Text); },
                m_bEnable = true,
                m_iIndex = 8,
                m_strBtnText = "Create relation"
            });

            //new Table
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { AddTable(); },
                m_bEnable = true,
                m_iIndex = 9,
                m_strBtnText = "Add table"
            });
            //remove Table
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { RemoveTable(m_Main.m_TBTableGBTable.Text); },
                m_bEnable = true,
                m_iIndex = 10,
                m_strBtnText = "Delete table"
            });
            //Set AI field
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { SetAutoIncrement(m_Main.m_TBTableGBTable.Text); },
                m_bEnable = true,
                m_iIndex = 11,
                m_strBtnText = "Set Auto Increment"
            });
            //Export table
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ExportTable(null); },
                m_bEnable = true,
                m_iIndex = 12,
                m_strBtnText = "Export database"
            });
            // Export tables asks for the tables first; cancelling that list exports nothing.
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ExportTable(SelectTable()); },
                m_bEnable = true,
                m_iIndex = 13,
                m_strBtnText = "Export tables"
            });
            //Import table
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ImportTable(); },
                m_bEnable = true,
                m_iIndex = 14,
                m_strBtnText = "Import table"
            });

            return BtnParamsList;
        }

        /// <summary>
        /// Flips the global debug flag and repaints the top grid button at
        /// m_iIndexButtonToggleDebug. When on it shows green and 'Debug Mode : [True]'; when off,
        /// red and 'Debug Mode : [False]'. The same text format is used for the button's starting
        /// label.
        /// </summary>
        private void ToggleDebugMode()
        {
            Global.DebugMode = !Global.DebugMode;
            m_BtnPanelAdminTop.ChangeColor(m_iIndexButtonToggleDebug, Global.DebugMode ? Color.Green : Color.Red);
            m_BtnPanelAdminTop.ChangeText(m_iIndexButtonToggleDebug, string.Format("Debug Mode : [{0}]", Global.DebugMode));
            MessageBox.Show("Debug mode : " + (Global.DebugMode ? "On" : "Off"), "Admin info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Moves a folder of case files and rewrites matching paths in the Case table. A first Yes
        /// starts the source and destination folder loops, and a final Yes confirms the move.
        /// bCancel becomes true only through that final Yes and from then on means go ahead.
        /// </summary>
        private void DeplaceCase()
        {
            FolderBrowserDialog FBD = new FolderBrowserDialog();
            string strPathToMove = "";
            string strNewLocationPath = "";
            bool bCancel = false;
            bool bCaseUpdated = false;
            string strChemVerif = "";
            string[] ChemSplitCompare;
            int iCaseChange = 0;
            DialogResult DRFolder = DialogResult.None;

            string strErrorDeplacement = null;

            if (MessageBox.Show("Do you want to move the case path ?\nIt will update also all the database and may take a while", "Admin case", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                MessageBox.Show("Please select the folder to move", "Admin case", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Answering No to the folder confirmation opens the picker again. Cancel leaves
                // the loop with DRFolder not Yes, which skips the rest. The picker's own result is
                // not checked; only SelectedPath is read.
                do
                {
                    FBD.ShowDialog();
                    strPathToMove = FBD.SelectedPath;
                    DRFolder = MessageBox.Show("Folder to move is : '" + strPathToMove + "'", "Admin case", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                } while (DRFolder == DialogResult.No);

                if (DRFolder == DialogResult.Yes)
                {
                    MessageBox.Show("Please select the destination folder", "Admin case", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    do
                    {
                        FBD.ShowDialog();
                        strNewLocationPath = FBD.SelectedPath;
                        DRFolder = MessageBox.Show("Destination folder is : '" + strNewLocationPath + "'", "Admin case", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    } while (DRFolder == DialogResult.No);
                }

                if (DRFolder == DialogResult.Yes)
                {
                    if (MessageBox.Show("Do you want to move ALL files\nfrom '" + strPathToMove + "'\nto'" + strNewLocationPath + "'\nand update the case path in the datatable ?\nPlease close all exlorer windows/files that might be deplaced", "Admin case", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                        bCancel = true;
                }
            }

            if (bCancel)
            {
                // Both folders must exist. The move itself is done by Utils.MoveDirectory, which
                // reports failure through its result and the strErrorDeplacement text.
                if (System.IO.Directory.Exists(strPathToMove) && System.IO.Directory.Exists(strNewLocationPath))
                {
                    Utils.WaitCursor();
                    if (Utils.MoveDirectory(strPathToMove, strNewLocationPath, ref strErrorDeplacement))
                    {
                        // Every Case row is read with its key and Path, and each path is rebuilt
                        // part by part after splitting on backslashes.
                        var CaseResult = m_Main.DVPELEC.SendRequest(MySQLRequestCreator.SelectInTable("Case", new string[] { "Case", "Path" }));
                        for (int i = 0; i < CaseResult.Rows.Count; i++)
                        {
                            ChemSplitCompare = CaseResult.Rows[i]["Path"].ToString().Split('\\');
                            strChemVerif = "";
                            bCaseUpdated = false;
                            // When the rebuilt prefix equals the moved folder, compared without
                            // case or trailing backslash, the prefix is replaced by the
                            // destination. For Path X:\Root\Sub\f.txt, moved X:\Root and
                            // destination Y:\New, the prefix becomes Y:\New\ after X:\Root\. Sub\
                            // and f.txt\ are then added, and the trim gives Y:\New\Sub\f.txt.
                            for (int j = 0; j < ChemSplitCompare.Length; j++)
                            {
                                strChemVerif += ChemSplitCompare[j] + "\\";
                                if (strChemVerif.TrimEnd('\\').ToUpper() == strPathToMove.TrimEnd('\\').ToUpper())
                                {
                                    bCaseUpdated = true;
                                    strChemVerif = strNewLocationPath + '\\';
                                }
                            }
                            strChemVerif = strChemVerif.TrimEnd('\\');
                            if (bCaseUpdated)
                            {
                                // The row is updated only when the rewritten path names an
                                // existing file. A path to a folder, or to a file not found after
                                // the move, keeps its old value and is not counted.
                                if (System.IO.File.Exists(strChemVerif))
                                {
                                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("Case",
                                        new string[] { "Path=" + strChemVerif },
                                        MySQLRequestCreator.CreateCondition("Case", "Case", CaseResult.Rows[i]["Case"].ToString())), ManageDataBase.Access.RetrieveAndEdit);

                                    iCaseChange++;
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Error while moving files : " + strErrorDeplacement, "Admin case", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show("Folder not found", "Admin case", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // The summary appears whenever the final Yes was given, also after a move error or a
            // missing folder, when it reports 0 cases.
            if (bCancel)
            {
                MessageBox.Show(string.Format("Done\n{0} case updated", iCaseChange), "Admin case", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // The default cursor is restored on every path, including those that never set the
            // wait cursor.
            Utils.DefaultCursor();
        }

        /// <summary>
        /// Function initialising each button list using the ButtonCreator
        /// </summary>
        private List<STParamsButton> InitListAdminPanel()
        {
            // Eighteen entries, indices 0 to 17, each matching its place in the list. The debug
            // entry takes its index from m_iIndexButtonToggleDebug, which is 7.
            List<STParamsButton> BtnParamsList = new List<STParamsButton>();
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    m_Main.RequestSimplifier.UpdateAllMFRPurchAndQualityStatus();
                    // Update the multi-sourcing status first to have it up-to-date for PN details
                    m_Main.m_ActPNDetails.UpdateMultiSourceStatusAndRefreshLists(null);
                    MessageBox.Show("Done", "Admin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    },
                m_bEnable = true,
                m_iIndex = 0,
                m_strBtnText = "Update All MPN purch. && qual. status"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    // Recomputes the ECAD status of all PNs, then refreshes every PN list already
                    // open on the main form so the lists show the new status.
                    MainActionTabPN.ECADStatusAllUpdate(m_Main.DVPELEC);
                    MainActionTabPN.RefreshAllOpenedPNLists(m_Main);
                    MessageBox.Show("Done", "Admin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    },
                m_bEnable = true,
                m_iIndex = 1,
                m_strBtnText = "Update All PN ECAD status"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    m_Main.m_ActPNDetails.UpdateMultiSourceStatusAndRefreshLists(null);
                    MessageBox.Show("Done", "Admin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    },
                m_bEnable = true,
                m_iIndex = 2,
                m_strBtnText = "Update All PN Multi-source status"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    m_Main.m_ActTabCase.ActionOnRefreshCase(true);
                    MessageBox.Show("Done", "Admin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    },
                m_bEnable = true,
                m_iIndex = 3,
                m_strBtnText = "Update All PN PCB_FootPrint"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    m_Main.m_ActTabPCBA.ActionOnRefreshPCBA(true);
                    MessageBox.Show("Done", "Admin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    },
                m_bEnable = true,
                m_iIndex = 4,
                m_strBtnText = "Show Arch. and unprot. PCBA"
            });

            // Log
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ShowTable("Log"); },
                m_bEnable = true,
                m_iIndex = 5,
                m_strBtnText = "Log"
            });

            // LogStock
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ShowTable("LogStock"); },
                m_bEnable = true,
                m_iIndex = 6,
                m_strBtnText = "Log stock"
            });

            // Debug mode
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ToggleDebugMode(); },

                m_bEnable = true,
                m_iIndex = m_iIndexButtonToggleDebug,
                m_strBtnText = string.Format("Debug Mode : [{0}]", Global.DebugMode)
            });

            // Deplace case
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { DeplaceCase(); },
                m_bEnable = true,
                m_iIndex = 8,
                m_strBtnText = "Move case path"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    // Reloads the form parameters first, then the global caches from the
                    // connection.
                    m_Main.GetParams();
                    Global.InitGlobalObject(m_Main.DVPELEC);
                },

                m_bEnable = true,
                m_iIndex = 9,
                m_strBtnText = "Refresh parameters+Global"
            });

            // Set Latest Version
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    // Writes the running application's version, as text from GetVersionToString,
                    // into LatestVersion of the DBProperties row whose ID is 0. This request is
                    // sent without the RetrieveAndEdit access argument that the other updates here
                    // pass.
                    var strVersion = MainForm.GetVersionToString(MainForm.GetCurrentAppVersion());
                    m_Main.DVPELEC.SendRequest(MySQLRequestCreator.UpdateTable("DBProperties", new string[] { "LatestVersion=" + strVersion }, "`ID` = 0"));
                    MessageBox.Show("Latest Version updated to '" + strVersion + "'", "Update");
                },
                m_bEnable = true,
                m_iIndex = 10,
                m_strBtnText = "Set Latest Version"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                        // Hands the duplicate check to PaterNoster.CheckPTStockDoublon with the
                        // shared connection; no message is shown here.
                        PaterNoster.CheckPTStockDoublon(m_Main.DVPELEC);
                },
                m_bEnable = true,
                m_iIndex = 11,
                m_strBtnText = "Check Pater Noster Doubles"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    ManageWorkflow.WorkflowStatus ePNWorkflowStatusToSet = ManageWorkflow.WorkflowStatus.Approved;
                    // Uses the PCB value currently selected in the PCBA tab; answering No ends the
                    // action before any change.
                    string strSelectedPCBA = m_Main.MTabPCBA.GetSelectedValue("PCB");
                    if (MessageBox.Show($"PCBA = '{strSelectedPCBA}' : Do you want to update all PN = WorkflowStatus.New to WorkflowStatus.{ePNWorkflowStatusToSet} with their associated MPN(s)/PNA(s)?",
                        "Update PCBA PNs Workflow Status", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                    // Moves the PNs of that PCBA from New to Approved, passing Approved for both
                    // of the following status arguments. The returned count is shown in the
                    // message.
                    int iNbPNsUpdated = ManageWorkflow.UpdatePNWorkflowStatusFromPCBA(strSelectedPCBA,
                        ManageWorkflow.WorkflowStatus.New, ePNWorkflowStatusToSet, ePNWorkflowStatusToSet, false);
                    MessageBox.Show($"PCBA = '{strSelectedPCBA}': Updated {iNbPNsUpdated} PNs (and associated MPNs/PNAs) to WorkflowStatus.{ePNWorkflowStatusToSet}", "Update PCBA PNs Workflow Status");
                },
                m_bEnable = true,
                m_iIndex = 12,
                m_strBtnText = "Update PCBA PNs to Approved"
            });

            // Batch form of the previous entry: each line of a chosen text file is taken as one
            // PCB name.
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    // Load a list of PCBAs from a text file
                    ManageWorkflow.WorkflowStatus ePNWorkflowStatusToSet = ManageWorkflow.WorkflowStatus.Approved;

                    OpenFileDialog OFDRead = new OpenFileDialog();
                    OFDRead.InitialDirectory = @"V:\EnCours";
                    OFDRead.Filter = "Update workflow PCBAs|*.txt|All files|*.*";
                    if (OFDRead.ShowDialog() != DialogResult.OK) return;
                    string[] arrFile;
                    // A read error, such as a locked file, ends the action with a message before
                    // any update.
                    try
                    {
                        arrFile = System.IO.File.ReadAllLines(OFDRead.FileName);
                    }
                    catch
                    {
                        MessageBox.Show("Can't read the PCBA list file\nCheck if it's not already open", "Import PCBA list", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    if (MessageBox.Show($"Do you want to update {arrFile.Length} PCBAs in the '{System.IO.Path.GetFileName(OFDRead.FileName)}' file for all PNs = WorkflowStatus.New to WorkflowStatus.{ePNWorkflowStatusToSet} ?",
                             "Update All PCBAs PNs Workflow Status", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                    System.Text.StringBuilder sbFile = new System.Text.StringBuilder();
                    int iTotalNbPNsUpdated = 0;
                    // Each line, blank ones included, is looked up in PCBAssembly.PCB. Found names
                    // are updated and counted; others are reported as Not found. The final line
                    // and message count every file line, found or not.
                    foreach (string strPCBA in arrFile)
                    {
                        if (m_Main.RequestSimplifier.FieldValueExists("PCBAssembly", "PCB", strPCBA))
                        {
                            int iNbPNsUpdated = ManageWorkflow.UpdatePNWorkflowStatusFromPCBA(strPCBA, ManageWorkflow.WorkflowStatus.New, ePNWorkflowStatusToSet, ePNWorkflowStatusToSet, false);
                            sbFile.AppendLine($"PCBA = '{strPCBA}': Updated {iNbPNsUpdated} PNs (and associated MPNs/PNAs) to WorkflowStatus.{ePNWorkflowStatusToSet}");
                            iTotalNbPNsUpdated += iNbPNsUpdated;
                        }
                        else sbFile.AppendLine($"PCBA = '{strPCBA}': Not found");
                    }
                    sbFile.AppendLine($"{arrFile.Length} PCBAs: Updated {iTotalNbPNsUpdated} PNs (and associated MPNs/PNAs) to WorkflowStatus.{ePNWorkflowStatusToSet}");
                    // Write the log file
                    try
                    {
                        // The report goes next to the list, with .rpt added to the full file name,
                        // so list.txt gives list.txt.rpt. A write failure only shows a warning,
                        // and the summary message still follows.
                        System.IO.File.WriteAllText(OFDRead.FileName + ".rpt", sbFile.ToString());
                    }
                    catch
                    {
                        MessageBox.Show("Can't write the PCBA PNs update report file\nCheck if it's not already open", "Update workflow PCBAs", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    MessageBox.Show($"{arrFile.Length} PCBAs: Updated {iTotalNbPNsUpdated} PNs to WorkflowStatus.{ePNWorkflowStatusToSet}", "Update PCBAs PNs Workflow Status");
                },
                m_bEnable = true,
                m_iIndex = 13,
                m_strBtnText = "Update All PCBAs PNs to Approved"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    ManageWorkflow.WorkflowStatus ePNWorkflowStatusToSet = ManageWorkflow.WorkflowStatus.Approved;
                    ManageWorkflow.WorkflowStatus eMPNPNWorkflowStatusToSet = ManageWorkflow.WorkflowStatus.Approved;
                    if (MessageBox.Show($"Do you want to update all MPNs to WorkflowStatus.{ePNWorkflowStatusToSet} for all {eMPNPNWorkflowStatusToSet} PNs ?",
                        "Update PNs MPNs Workflow Status", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                    // The returned array is read as two counts: item 1 is shown as MPNs updated
                    // and item 0 as MPN/PN assembly rows.
                    int[] iNbMPNNs = ManageWorkflow.UpdateMPNWorkflowStatusFromPNs(ePNWorkflowStatusToSet, eMPNPNWorkflowStatusToSet, ManageWorkflow.WorkflowStatus.Approved);
                    MessageBox.Show($"Updated {iNbMPNNs[1]} MPNs & {iNbMPNNs[0]} MPN/PN assembly to WorkflowStatus.{ePNWorkflowStatusToSet}", "Update PNs MPNs Workflow Status");
                },
                m_bEnable = true,
                m_iIndex = 14,
                m_strBtnText = "Update All MPNs of Approved PNs to Approved"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    ManageWorkflow.WorkflowStatus ePNWorkflowStatusToSet = ManageWorkflow.WorkflowStatus.Approved;
                    ManageWorkflow.WorkflowStatus eCasePNWorkflowStatusToSet = ManageWorkflow.WorkflowStatus.Approved;
                    if (MessageBox.Show($"Do you want to update all Cases to WorkflowStatus.{eCasePNWorkflowStatusToSet} for all {ePNWorkflowStatusToSet} PNs ?",
                        "Update PNs Cases Workflow Status", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                    // Returns the number of Cases set to Approved, which the message shows.
                    int iNbCases = ManageWorkflow.UpdateCaseWorkflowStatusFromPN(eCasePNWorkflowStatusToSet, ePNWorkflowStatusToSet, eCasePNWorkflowStatusToSet);
                    MessageBox.Show($"Updated {iNbCases} Cases to WorkflowStatus.{eCasePNWorkflowStatusToSet}", "Update PNs Cases Workflow Status");
                },
                m_bEnable = true,
                m_iIndex = 15,
                m_strBtnText = "Update All Cases of Approved PNs to Approved"
            });

            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => {
                    ManageWorkflow.WorkflowStatus ePNWorkflowStatusToSet = ManageWorkflow.WorkflowStatus.Approved;
                    ManageWorkflow.WorkflowStatus eMPNPNWorkflowStatusToFilter = ManageWorkflow.WorkflowStatus.Approved;
                    if (MessageBox.Show($"Do you want to update all PNs to WorkflowStatus.{ePNWorkflowStatusToSet} for all MPNs with WorkflowStatus.{eMPNPNWorkflowStatusToFilter}?",
                        "Update All PNs of Approved MPNs to Approved", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                    // Sets PNs to Approved where their MPNs are Approved; the last two arguments
                    // pass Approved and New on as given.
                    int iNbPNs = ManageWorkflow.UpdatePNWorkflowStatusFromMPN(ePNWorkflowStatusToSet, eMPNPNWorkflowStatusToFilter, ManageWorkflow.WorkflowStatus.Approved, ManageWorkflow.WorkflowStatus.New);
                    MessageBox.Show($"Updated {iNbPNs} PNs to WorkflowStatus.{ePNWorkflowStatusToSet}", "Update All PNs of Approved MPNs to Approved");
                },
                m_bEnable = true,
                m_iIndex = 16,
                m_strBtnText = "Update All PNs of Approved MPNs to Approved"
            });

            // Log Workflow
            BtnParamsList.Add(new STParamsButton()
            {
                m_ActButton = () => { ShowTable("LogWorkflow"); },
                m_bEnable = true,
                m_iIndex = 17,
                m_strBtnText = "Log Workflow"
            });

            return BtnParamsList;
        }
        #endregion
    }
}
