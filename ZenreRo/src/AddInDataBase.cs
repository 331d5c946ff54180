/*
 * Builds a Windows Forms dialog that adds, updates or shows one row of a database table through a
 * ManageInsert grid of input fields. Construction reads the table's primary key name and fills
 * m_Params with the layout and per-field parameters, taken either from the table's columns or from
 * the caller. It then hands m_Params to m_Insert, wires the submit and closing events, positions
 * everything with ResizeComponent and shows the form. When the first field is validated,
 * ChangeMode asks the database whether that key exists and switches between Insert and Update,
 * optionally loading the stored row or resetting the other fields. SendToDataBase lets
 * OnBeforeUpdate and OnAdditionalCondition veto, writes through MySQLRequestCreator requests and
 * closes the form, while OnClose offers to save unsent edits. Controls added by the Add* methods
 * are placed by ResizeComponent, which also replays the repositioning actions those methods
 * register, so it must run after them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Tools;
using GUI;

namespace ZenreRo {
	/// <summary>
	/// Edits one record of m_strTable; CurrentDBAccessMode starts as Insert, the enum's first
	/// value, and only ChangeMode and SetViewMode move it.
	/// </summary>
	public class AddInDataBase : FormTemplate {
		/// <summary>
		/// In View mode the submit button only closes the form, and ChangeMode and OnClose ignore
		/// the form.
		/// </summary>
		public enum DBAccessMode { Insert, Update, View };

		/// <summary>
		/// Set to true just before the write request in SendToDataBase, or on the UpdateAll path
		/// for Insert and Update. Once true, OnClose no longer asks to save.
		/// </summary>
		public bool HasBeenSentToDB { get; private set; }
		public DBAccessMode CurrentDBAccessMode { get; private set; }
		/// <summary>
		/// Receives UpdateAll. A handler returning false stops SendToDataBase before anything is
		/// written. With no handler attached, the null-conditional result falls through "?? false"
		/// and the send goes on.
		/// </summary>
		public event Func<bool, bool> OnBeforeUpdate;
		/// <summary>
		/// Raised from the second FormClosing handler, after OnClose's handler, with the wait
		/// cursor shown while it runs.
		/// </summary>
		public event Action OnAfterClosing;

		/// <summary>
		/// Repositioning callbacks registered by AddPath, AddCalendar, AddButton and
		/// AddButtonTitle. ResizeComponent runs them in order at its end, once the grid has its
		/// final location.
		/// </summary>
		private readonly List<Action> m_ActionGraphicRefresh = new List<Action>();
		private readonly ManageDataBase m_ConnectedDataBase;
		private readonly FilterParameters m_Params = new FilterParameters();
		/// <summary>
		/// Compared case-insensitively with the first field's column to decide whether ChangeMode's
		/// key lookup and SendToDataBase's rename handling apply.
		/// </summary>
		private readonly string m_strPrimaryKeyField;
		/// <summary>
		/// In the second constructor this is the first field's TableNameDest when set, otherwise
		/// its TableName.
		/// </summary>
		private readonly string m_strTable = "Not initialized";
		/// <summary>
		/// Stays null until AddConnectedPicture; ResizeComponent and FillWithPK touch the picture
		/// only when it exists.
		/// </summary>
		private PictureBox m_picture;
		/// <summary>
		/// ChangeMode runs its key lookup only when the first field differs from this value, so
		/// validating the same key twice queries the database once.
		/// </summary>
		private string m_str1stTextBoxInputOld = "Not initialized";
		/// <summary>
		/// Controls stacked below the grid by ResizeComponent, each centred on the grid and 5 px
		/// under the previous one.
		/// </summary>
		private readonly List<Control> m_extraAfterInsertControlList;
		/// <summary>
		/// Controls laid out in one row to the right of the Add button; ResizeComponent centres the
		/// Add button together with this row.
		/// </summary>
		private readonly List<Control> m_extraRightToButtonlList;
		/// <summary>
		/// Created at most once by AddExtraButtonArea and placed below the Add button row.
		/// </summary>
		private Panel m_PanelBtnArea;
		/// <summary>
		/// Created at most once by AddExtraNavToolsButtonArea. It sits in the Add button row when
		/// there is no picture, otherwise under the picture.
		/// </summary>
		private Panel m_NavPanelBtnArea;
		private Label m_lbTitle;
		private ManageInsert m_Insert;
		private Button m_BtnAddButton;
		private Label m_lbTitleFirstTB;
		/// <summary>
		/// Index into m_Insert.InputTextBox of the field holding the image path. It is -1 until
		/// ConnectImageToTB, and ResizeComponent indexes with it when a picture exists, so both
		/// must be set before that call.
		/// </summary>
		private int m_pictureTbIndex = -1;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Checked only on SendToDataBase's normal path (UpdateAll false). The default always
		/// allows the send.
		/// </summary>
		public System.Func<bool> OnAdditionalCondition { get; set; } = () => { return true; };
		/// <summary>
		/// When true, SendToDataBase writes nothing itself: it only marks the record as sent for
		/// Insert or Update and closes. A click on the Add button resets it to false first.
		/// </summary>
		public bool UpdateAll { get; set; } = false;
		/// <summary>
		/// Set by the grid's ActOnDataChanged callback. ChangeMode(string) and SetValue clear it,
		/// so values filled in by code do not trigger the save prompt in OnClose.
		/// </summary>
		public bool DataChanged { get; set; } = false;
		/// <summary>
		/// When false, ChangeMode only switches the mode, title and button text, and leaves every
		/// field's content as it is.
		/// </summary>
		public bool AutoFillOnChangeMode { get; set; } = true;
		/// <summary>
		/// Filled only after an insert whose first field is disabled, from the id returned by
		/// SendInsertRequest.
		/// </summary>
		public string LastAutoInsertedId { get; private set; } = null;
		/// <summary>
		/// When true, ChangeMode does nothing and the key label stops following the first field, so
		/// it keeps the key the record was loaded with. SendToDataBase then treats a different
		/// first-field value as a key rename.
		/// </summary>
		public bool LockModify { get; set; } = false;
		public ManageInsert InsertFields { get { return m_Insert; } }
		/// <summary>
		/// Calls the delegate on every read, so the condition is evaluated at the moment
		/// SendToDataBase asks.
		/// </summary>
		private bool AdditionalCondition { get { return OnAdditionalCondition.Invoke(); } }

		#region "INITIALIZATION"
		/// <summary>
		/// Builds the field list from the table's columns. m_strTable must be set before
		/// CreateParamFilter, because that method queries the table's columns.
		/// </summary>
		public AddInDataBase(ManageDataBase x_DataBase, string x_strTable) {
			InitializeComponent();
			m_extraAfterInsertControlList = new List<Control>();
			m_extraRightToButtonlList = new List<Control>();
			// Layout stays suspended until the ResumeLayout(false) and PerformLayout pair at the
			// end, so the positioning below happens in one pass.
			SuspendLayout();

			Text = "GALBELORPartClient";
			m_strTable = x_strTable;
			m_ConnectedDataBase = x_DataBase;
			RequestSimplifier l_requestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
			m_strPrimaryKeyField = l_requestSimplifier.GetNamePrimaryKey(m_strTable);

			// CreateParamFilter sets NbTextBox, which CreateParamTextBox then uses. Both must run
			// before InitInsertFields copies m_Params into the grid.
			CreateParamFilter();
			CreateParamTextBox(m_Params.Filter.NbTextBox);
			// This constructor sets AddedHeight before InitInsertFields builds the grid.
			m_Insert.AddedHeight = 10;
			InitInsertFields();
			InitFormCloseEvent();

			// With no title given, " table:" is appended to the initial "ADD NEW", giving "ADD NEW
			// table:". The key label next to it shows the first field's text.
			CenterTitle(m_strTable, m_Insert.InputTextBox[0].InputTextBox);
			ResizeComponent();

			ResumeLayout(false);
			PerformLayout();

			// The form shows itself as soon as it is built (not as a modal dialog), so callers do
			// not call Show.
			Show();
		}

		/// <summary>
		/// Uses the caller's FilterParameters object as m_Params, so AddTextBoxWithParam later
		/// changes that same object. x_Params.TextBox must have at least one entry, since the table
		/// name comes from its first field.
		/// </summary>
		internal AddInDataBase(ManageDataBase x_DataBase, FilterParameters x_Params, GUI.NavigationButtons.SqlNavigationListParam x_sqlListNavParam, Action<AddInDataBase> x_addComponents = null ) {
			m_ConnectedDataBase = x_DataBase;
			m_Params = x_Params;
			InitializeComponent();
			SuspendLayout();
			m_extraAfterInsertControlList = new List<Control>();
			m_extraRightToButtonlList = new List<Control>();

			Text = "GALBELORPartClient";
			if (!string.IsNullOrEmpty(x_Params.TextBox[0].TableNameDest))
				m_strTable = x_Params.TextBox[0].TableNameDest;
			else
				m_strTable = x_Params.TextBox[0].TableName;
			RequestSimplifier l_requestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
			m_strPrimaryKeyField = l_requestSimplifier.GetNamePrimaryKey(m_strTable);

			// The grid must exist before x_addComponents runs, because the callback addresses
			// fields by table and field name.
			InitInsertFields();

			///It is better to add additional components before adding navigation buttons. 
			///As the height change later, it is harder to place the new component
			x_addComponents?.Invoke( this );
			// Navigation buttons are added only when a navigation list is supplied. Each click
			// ignores the value passed to the callback, asks NavigationButtons.GetData for the
			// key, loads that row and retitles the form VIEW.
			if( x_sqlListNavParam != null && x_sqlListNavParam.NavigationList != null )
				AddExtraNavToolsButtonArea( NavigationButtons.Init( x_strPN => {
					string l_strPNQueried = NavigationButtons.GetData( x_sqlListNavParam );
					FillWithPK( l_strPNQueried );
					CenterTitle( m_strTable, m_Insert.InputTextBox[0].InputTextBox, "VIEW" );
				}, x_sqlListNavParam ) );

			// Checks the key already present in the first field, so a form opened on an existing
			// key starts in Update mode and, with AutoFillOnChangeMode, shows the stored row.
			ChangeMode();

			InitFormCloseEvent();
			CenterTitle(m_strTable, m_Insert.InputTextBox[0].InputTextBox);
			ResizeComponent();

			ResumeLayout(false);
			PerformLayout();

			Show();
		}

		/// <summary>
		/// An empty title appends " table:" to the current title text, and a non-empty one replaces
		/// it. The title is then centred: a 1000 px wide form and a 200 px label put it at X = 400.
		/// The key label starts at the title's right edge, vertically centred on it and shifted 3
		/// px down.
		/// </summary>
		private void CenterTitle(string x_table, string x_item, string x_title = "") {
			if (x_title == "")
				m_lbTitle.Text += " " + x_table + ":";
			else
				m_lbTitle.Text = x_title + " " + x_table + ":";
			m_lbTitleFirstTB.Text = x_item;
			m_lbTitle.Location = new Point((Size.Width / 2) - (m_lbTitle.Size.Width / 2), 0);
			m_lbTitleFirstTB.Location = new Point(m_lbTitle.Location.X + m_lbTitle.Size.Width, m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitleFirstTB.Size.Height) / 2 + 3);
		}

		/// <summary>
		/// The Add button clears UpdateAll before sending, so a click always takes the normal write
		/// path. The two FormClosing handlers run in the order they are registered: OnClose's
		/// handler, then OnAfterClosing.
		/// </summary>
		private void InitFormCloseEvent() {
			m_BtnAddButton.Click += (object sender, EventArgs e) => { UpdateAll = false; SendToDataBase(); };
			FormClosing += (object sender, FormClosingEventArgs x_FormClosingEvent) => { OnClose(x_FormClosingEvent); };
			FormClosing += (object sender, FormClosingEventArgs e) => {
				this.Cursor = Cursors.WaitCursor;
				OnAfterClosing?.Invoke();
				this.Cursor = Cursors.Default;
			};
		}

		/// <summary>
		/// Stacks everything from the top: title, grid, below-grid extras, the Add button row, the
		/// button panel, then the final form height. The grid goes 15 px under the title, so a 31
		/// px title puts it at Y = 46.
		/// </summary>
		public void ResizeComponent() {
			m_Insert.Location = new Point((Size.Width - m_Insert.Width) / 2, m_lbTitle.Size.Height + 15);
			m_Insert.BorderStyle = BorderStyle.None;

			int l_iPosYCurrently = m_Insert.Height + m_Insert.Location.Y;
			foreach (Control l_control in m_extraAfterInsertControlList) {
				// Each extra is centred on the grid's middle and placed 5 px below the previous
				// bottom.
				l_control.Location = new Point(m_Insert.Location.X + m_Insert.Width / 2 - l_control.Width / 2, l_iPosYCurrently + 5);
				l_iPosYCurrently += l_control.Height + 5;
			}

			// Total width of the right-of-button row, with 2 px after each control. Two 75 px
			// buttons give 154, so a 100 px Add button is placed at X = width/2 − 127 to centre
			// the whole row.
			int l_iWithExtraControl = 0;
			foreach (Control l_control in m_extraRightToButtonlList) {
				l_iWithExtraControl += (l_control.Width + 2);
			}
			m_BtnAddButton.Location = new Point(Size.Width / 2 - (m_BtnAddButton.Size.Width + l_iWithExtraControl) / 2, l_iPosYCurrently + 10);

			// Both variables are reused here: one becomes the X cursor just right of the Add
			// button, the other the row height, starting at the button height + 2.
			l_iWithExtraControl = m_BtnAddButton.Location.X + m_BtnAddButton.Width + 2;
			l_iPosYCurrently = m_BtnAddButton.Height + 2;
			foreach (Control l_control in m_extraRightToButtonlList) {
				// The navigation panel sits 11 px higher than the other controls in the row.
				if (l_control == m_NavPanelBtnArea)
					l_control.Location = new Point(l_iWithExtraControl, m_BtnAddButton.Location.Y - 11 );
				else 
					l_control.Location = new Point(l_iWithExtraControl, m_BtnAddButton.Location.Y );

				l_iWithExtraControl += (l_control.Width + 2);
				if (l_control.Height > l_iPosYCurrently)
					l_iPosYCurrently = l_control.Height;
			}
			// Row height plus the row's top gives the Y where the next block starts.
			l_iPosYCurrently += m_BtnAddButton.Location.Y;

			// The button panel is centred horizontally directly under the Add button row.
			if (m_PanelBtnArea != null) {
				m_PanelBtnArea.Location = new Point((Size.Width - m_PanelBtnArea.Size.Width) / 2, l_iPosYCurrently);
				l_iPosYCurrently += m_PanelBtnArea.Height + 2;
			}

			if (m_picture != null) {
				// The picture is a square filling the space right of the grid, less 20 px. A 1000
				// px form with a 400 px grid at X = 300 gives a 280 px square, vertically centred
				// on the grid and raised 40 px.
				int l_iWidthLength = Size.Width - m_Insert.Size.Width - m_Insert.Location.X - 20;
				m_picture.Size = new Size(l_iWidthLength, l_iWidthLength);
				m_picture.Location = new Point(m_Insert.Size.Width + m_Insert.Location.X - 10, m_Insert.Location.Y + (m_Insert.Size.Height - m_picture.Size.Height) / 2 - 40);
				if (m_NavPanelBtnArea != null)
					m_NavPanelBtnArea.Location = new Point(m_picture.Location.X + m_picture.Size.Width - m_NavPanelBtnArea.Size.Width, m_picture.Location.Y + m_picture.Size.Height + 10);
				///For some reason BackgroundImageLayout.Stretch does not work as expected. Use of Action as a path
				// Loaded at once, with the error image for a path that names no image (Mono's
				// ImageLocation throws on a partial path and on a second load while one runs).
				m_Insert.InputTextBox[m_pictureTbIndex].ActTextChanged += () => {
					try { m_picture.Load(m_Insert.InputTextBox[m_pictureTbIndex].InputTextBox); } catch (Exception) { m_picture.Image = m_picture.ErrorImage; }
				};
			}

			// Form height is the bottom of the last block plus 50 px.
			Size = new Size(Size.Width, l_iPosYCurrently + 50);

			// Trigger additional resize event
			for (int l_iPos = 0; l_iPos < m_ActionGraphicRefresh.Count; ++l_iPos) { m_ActionGraphicRefresh[l_iPos]();}
		}

		/// <summary>
		/// Asks only when the record was not sent, something changed and the form is not in View
		/// mode. Yes tries to send, and if that did not mark the record as sent (invalid input or a
		/// veto), the closing is cancelled. Cancel always keeps the form open.
		/// </summary>
		private void OnClose(FormClosingEventArgs x_FormClosingEvent) {
			if (!HasBeenSentToDB && DataChanged && CurrentDBAccessMode != DBAccessMode.View) {
				DialogResult l_Result = MessageBox.Show("Save current " + m_strTable + " ?", "Form closing", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				switch (l_Result) {
					case DialogResult.Yes: SendToDataBase(); if (!HasBeenSentToDB) x_FormClosingEvent.Cancel = true; break;
					case DialogResult.No: break;
					case DialogResult.Cancel: x_FormClosingEvent.Cancel = true; break;
					default: MessageBox.Show("Error AddInDataBase.cs l38"); break;
				}
			}
		}

		/// <summary>
		/// Clears the grid, then gives it the connection, layout and field parameters before
		/// Initialize builds it, so the callbacks are attached after the fields exist. Validating a
		/// field runs ChangeMode, and any edit sets DataChanged. The key label follows the first
		/// field unless LockModify is set.
		/// </summary>
		public void InitInsertFields() {
			m_Insert.ClearAllFilter();
			m_Insert.ConnectedDatabase = m_ConnectedDataBase;
			m_Insert.Params = m_Params.Filter;
			m_Insert.TextBoxAssociation.AddRange(m_Params.TextBox);
			m_Insert.Initialize();
			m_Insert.ActValidationTextBox = () => { ChangeMode(); };
			m_Insert.ActOnDataChanged = () => { DataChanged = true; };
			m_Insert.AutoAdjustColumn();
			AutoScroll = true;
			m_Insert.InputTextBox[0].ActTextChanged += () => {
				if (!LockModify)
					m_lbTitleFirstTB.Text = m_Insert.InputTextBox[0].InputTextBox;
			};
		}

		/// <summary>
		/// Two columns, each half the form width less 10 px, so a 1000 px form gives two 490 px
		/// columns. The field count is the number of rows returned for the table's column list, one
		/// field per column.
		/// </summary>
		private void CreateParamFilter() {
			ParamsFilter l_ParamsF = new ParamsFilter();
			l_ParamsF.HorizontalPaddingLeft = 10;
			l_ParamsF.NbColumn = 2;
			l_ParamsF.VerticalSpace = -2;
			l_ParamsF.HorizontalSpace = 10;
			l_ParamsF.WidthColumn = new int[2] { Size.Width / 2 - 10, Size.Width / 2 - 10 };
			l_ParamsF.NbTextBox = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetColumn(m_strTable)).Rows.Count;
			m_Params.Filter = l_ParamsF;
		}

		/// <summary>
		/// Builds one parameter entry per field for m_strTable; x_iNbTextBox is the count from
		/// CreateParamFilter.
		/// </summary>
		private void CreateParamTextBox(int x_iNbTextBox) {
			m_Params.TextBox = Utils.CreateParamFilter(m_ConnectedDataBase, m_strTable, x_iNbTextBox);
		}
		#endregion

		/// <summary>
		/// Nothing happens unless the grid reports valid input. The order is: OnBeforeUpdate veto,
		/// then OnAdditionalCondition, then duplicate-key and rename handling, then the insert or
		/// update, then Close.
		/// </summary>
		public void SendToDataBase() {
			if (CurrentDBAccessMode == DBAccessMode.View) {
				Close();
			} else if( m_Insert.InsertValid) {
				//Call event OnBeforeUpdate and cancel in case of requets
				if ( !OnBeforeUpdate?.Invoke( UpdateAll ) ?? false ) return;

				// The first TextBox is assumed to be the primary key
				if (!UpdateAll) {
					/// Renaming the filename if this is a part, a logfile or a workflow
					bool l_bSendToDB = AdditionalCondition;
					// The row is matched on the key label's text rather than the first field's
					// text. With LockModify, a record loaded as "A1" and edited to "A2" is updated
					// where the key is "A1", while the written values carry "A2".
					string l_strPrimaryKeyCondition = MySQLRequestCreator.CreateCondition(m_Insert.InputTextBox[0].Params.TableName, m_Insert.InputTextBox[0].Params.Field, m_lbTitleFirstTB.Text);
					if (m_Insert.InputTextBox[0].Params.Field.ToUpper() == m_strPrimaryKeyField.ToUpper()) {
						// Only a case-insensitive change of the key counts as a rename, so
						// changing just the letter case skips the duplicate check and the log
						// renames.
						if (l_bSendToDB && LockModify && m_lbTitleFirstTB.Text.ToUpper() != m_Insert.InputTextBox[0].InputTextBox.ToUpper()) {
							RequestSimplifier l_requestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
							// The new key must not already exist in the table. If it does, the
							// send is cancelled with a message and the form stays open.
							if (l_requestSimplifier.FieldValueExists(m_strTable, m_strPrimaryKeyField, m_Insert.InputTextBox[0].InputTextBox)) {
								l_bSendToDB = false;
								MessageBox.Show("Duplicate primary key entry\nThis primary key is already existing", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							} else {
								// Exact string comparisons against the key column's name select
								// which workflow and log entries are moved from the old key to the
								// new one.
								if (m_strPrimaryKeyField == "Part Number") {
									ManageWorkflow.RenameLogEntries(ManageWorkflow.Type.Part, m_lbTitleFirstTB.Text, m_Insert.InputTextBox[0].InputTextBox);
									ManageLog.RenameLogEntries(ManageLog.Type.Part, m_lbTitleFirstTB.Text, m_Insert.InputTextBox[0].InputTextBox);
									ManageLog.SetLog("PN Rename [" + m_Insert.InputTextBox[0].InputTextBox + "]", new string[] { "Old=" + m_lbTitleFirstTB.Text});
								} else if ( m_strPrimaryKeyField == "Case" )
								{
									ManageWorkflow.RenameLogEntries(ManageWorkflow.Type.CaseDB, m_lbTitleFirstTB.Text, m_Insert.InputTextBox[0].InputTextBox);
									ManageLog.RenameLogEntries(ManageLog.Type.CaseDB, m_lbTitleFirstTB.Text, m_Insert.InputTextBox[0].InputTextBox);
									ManageLog.SetLog("Case Rename [" + m_Insert.InputTextBox[0].InputTextBox + "]", new string[] { "Old=" + m_lbTitleFirstTB.Text });
								}
							}
						}
					}

					// OnAdditionalCondition is checked first, before any rename, so a false result
					// keeps the form open with nothing written.
					if (l_bSendToDB) {
						// Values come from the grid in field order and feed both the insert and
						// the update.
						string[] l_strInsertAll = m_Insert.GetValues();
						switch (CurrentDBAccessMode) {
							case DBAccessMode.Insert:
								HasBeenSentToDB = true;
								long l_iIDLastRecord = m_ConnectedDataBase.SendInsertRequest(MySQLRequestCreator.InsertInTable(m_strTable, l_strInsertAll), ManageDataBase.Access.Write);
								// A disabled first field is treated as database-generated: if the
								// insert returns 57, both the key label and the first field show
								// "57".
								if (!m_Insert.InputTextBox[0].Enabled) {
									LastAutoInsertedId = l_iIDLastRecord.ToString();
									m_lbTitleFirstTB.Text = LastAutoInsertedId;
									m_Insert.InputTextBox[0].InputTextBox = m_lbTitleFirstTB.Text;
								}
								MessageBox.Show(m_strTable + " " + m_Insert.InputTextBox[0].InputTextBox + " has been added successfully", "New", MessageBoxButtons.OK, MessageBoxIcon.Information);
								break;

							case DBAccessMode.Update:
								HasBeenSentToDB = true;
								// Update mode writes every grid value to the row selected by the
								// key-label condition built above.
								m_ConnectedDataBase.SendRequest(MySQLRequestCreator.UpdateTable(m_strTable, l_strInsertAll, l_strPrimaryKeyCondition), ManageDataBase.Access.Write);
								MessageBox.Show(m_strTable + " " + m_lbTitleFirstTB.Text + " has been updated", "Modify", MessageBoxButtons.OK, MessageBoxIcon.Information);
								break;
						}
						// By now HasBeenSentToDB is true, so closing does not prompt again.
						Close();
					}
				} else {
					// On the UpdateAll path nothing is written here; the record only counts as
					// sent when the mode is Insert or Update.
					HasBeenSentToDB = (CurrentDBAccessMode == DBAccessMode.Insert || CurrentDBAccessMode == DBAccessMode.Update);
					Close();
				}
			}
		}

		/// <summary>
		/// Selects the first field's column in m_strTable where it equals the current first-field
		/// text, and returns true when at least one row comes back.
		/// </summary>
		private bool IsPrimaryKeyAlreadyExisting() {
			string l_strTable = m_strTable;
			string[] l_strField = new string[1] { m_Insert.InputTextBox[0].Params.Field.ToString() };
			string l_strCondition = MySQLRequestCreator.CreateCondition(m_Insert.InputTextBox[0].Params.TableName, m_Insert.InputTextBox[0].Params.Field, m_Insert.InputTextBox[0].InputTextBox);
			return (m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectInTable(l_strTable, l_strField, l_strCondition), ManageDataBase.Access.Read).Rows.Count > 0) ? true : false;
		}

		/// <summary>
		/// Acts only when LockModify is off, the first field changed since the last check, the form
		/// is not in View mode and the first field is the primary key. An existing key switches the
		/// title and button to update and can load the stored row. An unknown key switches back to
		/// insert.
		/// </summary>
		private void ChangeMode() {
			if (!LockModify && m_str1stTextBoxInputOld != m_Insert.InputTextBox[0].InputTextBox && CurrentDBAccessMode != DBAccessMode.View && m_Insert.InputTextBox[0].Params.Field.ToUpper() == m_strPrimaryKeyField.ToUpper()) {
				m_str1stTextBoxInputOld = m_Insert.InputTextBox[0].InputTextBox;
				if (IsPrimaryKeyAlreadyExisting()) {
					m_lbTitle.Text = m_lbTitle.Text.Replace("ADD NEW", "UPDATE");
					m_BtnAddButton.Text = "Update";
					if (AutoFillOnChangeMode) FillWithPK(m_Insert.InputTextBox[0].InputTextBox);
					CurrentDBAccessMode = DBAccessMode.Update;
                } else {
					// Fields are reset to defaults only when leaving Update mode, so typing a new
					// key while already inserting keeps the other values entered.
					if (CurrentDBAccessMode == DBAccessMode.Update) {
						m_lbTitle.Text = m_lbTitle.Text.Replace("UPDATE", "ADD NEW");
						m_BtnAddButton.Text = "Add";
						if (AutoFillOnChangeMode) FillWithDefault();
					}
					CurrentDBAccessMode = DBAccessMode.Insert;
				}
			}
		}

		/// <summary>
		/// Sets the key from code, runs the mode check, then clears DataChanged so loading a record
		/// this way does not count as a user edit.
		/// </summary>
		public void ChangeMode(string x_strValue) {
			m_Insert.InputTextBox[0].InputTextBox = x_strValue;
			ChangeMode();
			DataChanged = false;
		}

		/// <summary>
		/// Loads the row, then makes every input Enabled but ReadOnly. The title becomes "VIEW
		/// table:" and the Add button becomes "Close", which SendToDataBase only closes in this
		/// mode. Buttons named m_AdditionalButton are disabled both on the form (AddButton) and
		/// inside the grid (AddPath, AddCalendar).
		/// </summary>
		public void SetViewMode(string x_part) {
			FillWithPK(x_part);
			for (int l_iPosTB = 0; l_iPosTB < m_Insert.InputTextBox.Count; ++l_iPosTB) {
				m_Insert.InputTextBox[l_iPosTB].Enabled = true;
				m_Insert.InputTextBox[l_iPosTB].ReadOnly = true;
			}
			for (int l_iPosSL = 0; l_iPosSL < m_Insert.SmartList.Count; ++l_iPosSL) {
				m_Insert.SmartList[l_iPosSL].Enabled = true;
				m_Insert.SmartList[l_iPosSL].ReadOnly = true;
			}
			for (int l_iPosSCB = 0; l_iPosSCB < m_Insert.SmartCheckBox.Count; ++l_iPosSCB) {
				m_Insert.SmartCheckBox[l_iPosSCB].Enabled = true;
				m_Insert.SmartCheckBox[l_iPosSCB].ReadOnly = true;
			}
			CenterTitle(m_strTable, x_part, "VIEW");
			m_BtnAddButton.Text = "Close";
			CurrentDBAccessMode = DBAccessMode.View;
			foreach (Button l_button in Controls.OfType<Button>()) {
				if (l_button.Name == "m_AdditionalButton") {
					l_button.Enabled = false;
				}
			}
			foreach (Button l_button in m_Insert.Controls.OfType<Button>()) {
				if (l_button.Name == "m_AdditionalButton") {
					l_button.Enabled = false;
				}
			}
			m_BtnAddButton.Enabled = true;
		}

		/// <summary>
		/// Fetches all columns of the row whose first field equals x_strPrimaryField. When no row
		/// matches, nothing changes. Column names are looked up with line breaks replaced by
		/// spaces.
		/// </summary>
		public void FillWithPK(string x_strPrimaryField) {
			string l_strPKCondition = MySQLRequestCreator.CreateCondition(m_Insert.InputTextBox[0].Params.TableName, m_Insert.InputTextBox[0].Params.Field, x_strPrimaryField);
			DataTable l_DataTableResult = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectAllInTable(m_strTable, l_strPKCondition));
			if (l_DataTableResult.Rows.Count > 0) {
				RequestSimplifier l_requestSimplifier = new RequestSimplifier(m_ConnectedDataBase);
				for (int iPosTB = 0; iPosTB < m_Insert.InputTextBox.Count; iPosTB++) {
					string l_strTB = "";
					SmartTextBox l_TextBox = m_Insert.InputTextBox[iPosTB];
					// Dates are shown in the sortable "s" pattern yyyy-MM-ddTHH:mm:ss. A DBNull
					// value gives an empty field, and a value that cannot be read leaves it empty
					// too.
					if (l_TextBox.Params.IsDateTime) {
                        try {
                            object l_RawData = l_DataTableResult.Rows[0][l_TextBox.Params.Field.Replace('\n', ' ')];
                            if( l_RawData is DBNull ) l_strTB = "";
                            else l_strTB = ((DateTime)l_RawData).ToString( "s" );
                        } catch { }
					} else {
						// Other columns are shown as their string form, and the box is coloured
						// from the database when AutoGetColorEnabled is set.
						l_strTB = l_DataTableResult.Rows[0][l_TextBox.Params.Field.Replace('\n', ' ')].ToString();
                        if ( l_TextBox.AutoGetColorEnabled) l_TextBox.Color = l_requestSimplifier.GetColor(l_TextBox.Params.TableName, l_TextBox.Params.Field, l_strTB);
                    }
					l_TextBox.InputTextBox = l_strTB;
					l_TextBox.UnselectAll();
				}

				// The picture follows the linked path field when it has text; otherwise it shows
				// the error image.
				if (m_picture != null) {
					if (m_pictureTbIndex >= 0 && !string.IsNullOrEmpty(m_Insert.InputTextBox[m_pictureTbIndex].InputTextBox)) {
						// Already set when the image box text changed just above: not loaded twice
						// (Mono's picture box refuses a second load while the first one runs).
						if (m_picture.ImageLocation != m_Insert.InputTextBox[m_pictureTbIndex].InputTextBox)
							m_picture.ImageLocation = m_Insert.InputTextBox[m_pictureTbIndex].InputTextBox;
					} else {
						m_picture.Image = m_picture.ErrorImage;
					}
				}

				for (int l_iPosSL = 0; l_iPosSL < m_Insert.SmartList.Count; ++l_iPosSL) {
					SmartList l_SmartList = m_Insert.SmartList[l_iPosSL];
					// A list stores its value in the FieldDest column, and CorrespondingData turns
					// that stored value into the entry shown.
					l_SmartList.InputList = l_SmartList.CorrespondingData(l_DataTableResult.Rows[0][l_SmartList.Params.FieldDest.Replace('\n', ' ')].ToString());
					l_SmartList.UnselectAll();
                    if ( l_SmartList.AutoGetColorEnabled ) l_SmartList.Color = l_requestSimplifier.GetColor( l_SmartList.Params.TableName, l_SmartList.Params.Field, l_SmartList.InputList );
                }

				for (int l_iPosSCB = 0; l_iPosSCB < m_Insert.SmartCheckBox.Count; ++l_iPosSCB) {
					m_Insert.SmartCheckBox[l_iPosSCB].InputCheckBox = l_DataTableResult.Rows[0][m_Insert.SmartCheckBox[l_iPosSCB].Params.Field.Replace('\n', ' ')].ToString();
				}

				// Selects or focuses the first control of the same kind as the first field, so the
				// key is ready to be retyped.
				switch (m_Insert.TextBoxAssociation[0].Type) {
					case ParamsTextBox.InputType.TextBox: m_Insert.InputTextBox[0].SelectAll(); break;
					case ParamsTextBox.InputType.SmartList: m_Insert.SmartList[0].SelectAll(); break;
					case ParamsTextBox.InputType.CheckBox: m_Insert.SmartCheckBox[0].Focus(); break;
					default: MessageBox.Show("Error switch AddInDataBase.cs l477"); break;
				}
			}
		}

		/// <summary>
		/// Starts at index 1 so the key just typed in the first field is kept. Lists and check
		/// boxes are all reset from index 0.
		/// </summary>
		private void FillWithDefault() {
			for (int iPosTB = 1; iPosTB < m_Insert.InputTextBox.Count; iPosTB++) {
				m_Insert.InputTextBox[iPosTB].CustomValue();
				m_Insert.InputTextBox[iPosTB].SetDefaultValue();
			}
			for (int l_iPosSL = 0; l_iPosSL < m_Insert.SmartList.Count; ++l_iPosSL) {
				m_Insert.SmartList[l_iPosSL].SetDefaultValue();
			}
			for (int l_iPosSCB = 0; l_iPosSCB < m_Insert.SmartCheckBox.Count; ++l_iPosSCB) {
				m_Insert.SmartCheckBox[l_iPosSCB].SetDefaultValue();
			}
		}

		/// <summary>
		/// Sets a field from code and clears DataChanged, so the change alone does not cause a save
		/// prompt.
		/// </summary>
		public void SetValue(string x_strTable, string x_strField, string x_strValue, bool x_associatedField = false) {
			m_Insert.SetValue(x_strTable, x_strField, x_strValue, x_associatedField);
			DataChanged = false;
		}

		/// <summary>
		/// GetTextBox returns -1 for an unknown table and field pair, which is reported with a
		/// message instead of changing anything.
		/// </summary>
		public void EnableTB(string x_strTable, string x_strField, bool l_bState) {
			int l_iIndexTextBox = m_Insert.GetTextBox(x_strTable, x_strField);
			if (l_iIndexTextBox > -1) {
				m_Insert.EnableTB(l_iIndexTextBox, l_bState);
			} else { MessageBox.Show("Couldn't find TextBox index", "AddInDataBase.cs", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
		}

		/// <summary>
		/// Returns "" after showing a message when the field is not found.
		/// </summary>
		public string GetValue(string x_strTable, string x_strField) {
			string l_strValue = "";
			int l_iIndexTextBox = m_Insert.GetTextBox(x_strTable, x_strField);
			if (l_iIndexTextBox > -1) {
				l_strValue = m_Insert.GetDataTextBox(l_iIndexTextBox);
			} else { MessageBox.Show("Couldn't find TextBox index", "AddInDataBase.cs", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
			return l_strValue;
		}

		/// <summary>
		/// Double-clicking the field opens its path, and a "..." button just left of the field
		/// opens a folder or file dialog. The button lives inside the grid, so its position uses
		/// grid coordinates, and it is re-placed on every ResizeComponent.
		/// </summary>
		public void AddPath(string x_strField, bool x_bFolder, string x_defaultPath, bool x_addedASlash = false, bool x_captureSymbol = false) {
			int l_iIndexField = m_Insert.GetTextBox(m_strTable, x_strField);
			int l_iIndexTB = m_Insert.GetIndexType(l_iIndexField, ParamsTextBox.InputType.TextBox);
			m_Insert.InputTextBox[l_iIndexTB].ActDClickOnTB = () => Utils.OpenFile(m_Insert.InputTextBox[l_iIndexTB].InputTextBox);
			Button l_Button = new Button();
			l_Button.Name = "m_AdditionalButton";
			l_Button.Size = new System.Drawing.Size(25, 20);
			l_Button.Text = "...";
			l_Button.UseVisualStyleBackColor = true;
			l_Button.Click += (object sender, EventArgs e) => {
				if (x_bFolder)
					ButtonsPathFolderClicked(m_Insert.InputTextBox[l_iIndexTB], x_addedASlash, x_defaultPath);
				else
					ButtonsPathFileClicked(m_Insert.InputTextBox[l_iIndexTB], x_defaultPath, x_captureSymbol);
			};
			m_Insert.Controls.Add(l_Button);
			Point l_Loc = m_Insert.GetLocation(l_iIndexField);
			l_Button.Location = new Point(l_Loc.X - l_Button.Size.Width, l_Loc.Y);
			l_Button.TabIndex = l_iIndexField;
			l_Button.BringToFront();
			m_ActionGraphicRefresh.Add( () => {
				l_Loc = m_Insert.GetLocation(l_iIndexField);
				l_Button.Location = new Point(l_Loc.X - l_Button.Size.Width, l_Loc.Y);
			});
		}

		/// <summary>
		/// The dialog starts at the field's folder when it exists, otherwise at x_defaultPath. A
		/// trailing backslash is added on request.
		/// </summary>
		private void ButtonsPathFolderClicked(SmartTextBox x_textBox, bool x_addedASlash, string x_defaultPath) {
			FolderBrowserDialog l_FBD = new FolderBrowserDialog();
			string l_strDirectorySelected = x_textBox.InputTextBox;
			if (string.IsNullOrEmpty(l_strDirectorySelected) || !System.IO.Directory.Exists(l_strDirectorySelected))
				l_strDirectorySelected = x_defaultPath;
			l_FBD.SelectedPath = l_strDirectorySelected;
			DialogResult l_Result = l_FBD.ShowDialog();
			if (l_Result == DialogResult.OK || l_Result == DialogResult.Yes) {
				string l_strNewPath = l_FBD.SelectedPath;
				if (x_addedASlash)
					l_strNewPath += "\\";
				x_textBox.InputTextBox = l_strNewPath;
			}
		}

		/// <summary>
		/// In symbol mode, the path loses its last backslash and gets ".olb": "lib\RES\" becomes
		/// "lib\RES.olb". If that file exists, the dialog opens in "lib" with "RES.olb" selected.
		/// Choosing a file stores its folder plus its name without extension and a backslash,
		/// giving back "lib\RES\".
		/// </summary>
		private void ButtonsPathFileClicked(SmartTextBox x_textBox, string x_defaultPath, bool x_captureSymbol = false) {
			OpenFileDialog l_OFD = new OpenFileDialog();
			string l_strFileSelected = x_textBox.InputTextBox;
			string l_strSubDir = x_defaultPath;
			string l_strFile = "";
			if (!string.IsNullOrEmpty(l_strFileSelected)) {
				if (x_captureSymbol) {
					int l_iPos = l_strFileSelected.LastIndexOf("\\");
					if (l_iPos != -1)
						l_strFile = l_strFileSelected.Remove(l_iPos, l_strFileSelected.Length - l_iPos) + ".olb";
				} else
					l_strFile = l_strFileSelected;
				if (System.IO.File.Exists(l_strFile)) {
					l_strSubDir = System.IO.Path.GetDirectoryName(l_strFile);
					l_strFile = System.IO.Path.GetFileName(l_strFile);
				}
			}
			l_OFD.InitialDirectory = l_strSubDir;
			l_OFD.FileName = l_strFile;
			DialogResult l_Result = l_OFD.ShowDialog();
			if (l_Result == DialogResult.OK || l_Result == DialogResult.Yes) {
				if( x_captureSymbol )
					l_strSubDir = System.IO.Path.GetDirectoryName(l_OFD.FileName) + "\\" + System.IO.Path.GetFileNameWithoutExtension(l_OFD.FileName) + "\\";
				else
					l_strSubDir = l_OFD.FileName;
				x_textBox.InputTextBox = l_strSubDir;
			}
		}

		/// <summary>
		/// A calendar-icon button inside the grid toggles a calendar placed on the form itself, so
		/// the calendar's position adds the grid's location. The field is made read-only, leaving
		/// the calendar as the way to set it.
		/// </summary>
		public void AddCalendar(string x_strField) {
			int l_iIndexField = m_Insert.GetTextBox(m_strTable, x_strField);
			Point l_Loc = m_Insert.GetLocation(l_iIndexField);
			MonthCalendar l_MyCalendar = new MonthCalendar();
			Button l_Button = new Button();
			l_Button.Name = "m_AdditionalButton";
			l_Button.Size = new System.Drawing.Size(25, 25);
			l_Button.Text = "";
			l_Button.ForeColor = System.Drawing.Color.Transparent;
			l_Button.BackgroundImageLayout = ImageLayout.Stretch;
			l_Button.BackgroundImage = Properties.Resources.calendar_icons;
			l_Button.UseVisualStyleBackColor = true;
			l_Button.Click += (object sender, EventArgs e) => {
				l_MyCalendar.Visible = !l_MyCalendar.Visible;
			};
			m_Insert.Controls.Add(l_Button);
			// The 25 px button is centred on a 20 px field row: Y − (25 − 20) / 2 = Y − 2.
			l_Button.Location = new Point(l_Loc.X - l_Button.Size.Width, l_Loc.Y - ((l_Button.Size.Height - 20) / 2));
			l_Button.TabIndex = l_iIndexField;
			l_Button.BringToFront();

			l_MyCalendar.Name = "m_Calendar" + x_strField;
			l_MyCalendar.Size = new Size(25, 20);
			l_MyCalendar.MaxSelectionCount = 1;
			l_MyCalendar.DateSelected += (object sender, DateRangeEventArgs x_DateEvent) => {
				// The calendar's TabIndex holds the field index, so the chosen day is written to
				// that field in the "s" pattern.
				m_Insert.SetDataTextBox(x_DateEvent.Start.ToString("s"), ((MonthCalendar)sender).TabIndex);
				((MonthCalendar)sender).Visible = false;
			};
			Controls.Add(l_MyCalendar);
			l_MyCalendar.Location = new Point(l_Loc.X + m_Insert.Location.X - l_MyCalendar.Size.Width, l_Loc.Y + m_Insert.Location.Y + l_Button.Size.Height);
			l_MyCalendar.TabIndex = l_iIndexField;
			l_MyCalendar.Visible = false;
			l_MyCalendar.BringToFront();

			m_ActionGraphicRefresh.Add( () => {
				l_Loc = m_Insert.GetLocation(l_iIndexField);
				l_Button.Location = new Point(l_Loc.X - l_Button.Size.Width, l_Loc.Y - ((l_Button.Size.Height - 20) / 2));
				l_MyCalendar.Location = new Point(l_Loc.X + m_Insert.Location.X - l_MyCalendar.Size.Width, l_Loc.Y + m_Insert.Location.Y + l_Button.Size.Height);
			});
			m_Insert.SetReadOnly(l_iIndexField);
		}

		/// <summary>
		/// The button goes on the form, just right of the grid at the field's row, with grid
		/// coordinates shifted by the grid's location. Its name makes SetViewMode disable it.
		/// </summary>
		public void AddButton( string x_strTable, string x_strField, string x_strBtnText, Action x_ActOnClick ) {
			int l_iIndexField = m_Insert.GetTextBox( x_strTable, x_strField );
			Point l_Location = m_Insert.GetLocation(l_iIndexField);

			Button l_Button = new Button();
			l_Button.Name = "m_AdditionalButton";
			l_Button.Size = new System.Drawing.Size(25, 20);
			l_Button.AutoSize = true;
			l_Button.Text = x_strBtnText;
			l_Button.UseVisualStyleBackColor = true;
			l_Button.TabIndex = l_iIndexField;
			l_Button.Click += (object sender, EventArgs e) => {
				x_ActOnClick();
			};

			l_Button.BringToFront();
			Controls.Add(l_Button);
			l_Button.Show();
			l_Button.Location = new Point(m_Insert.Location.X + m_Insert.Size.Width, l_Location.Y + m_Insert.Location.Y);

			m_ActionGraphicRefresh.Add( () => {
				l_Location = m_Insert.GetLocation(l_iIndexField);
				l_Button.Location = new Point(m_Insert.Location.X + m_Insert.Size.Width, l_Location.Y + m_Insert.Location.Y);
			});
		}
		
		/// <summary>
		/// Starts with the error image and runs the given action on double-click. It must be called
		/// before ResizeComponent, and before AddExtraNavToolsButtonArea if the navigation panel is
		/// to sit under the picture.
		/// </summary>
		public void AddConnectedPicture(Action x_dclicPictureAction) {
			m_picture = new PictureBox();
			m_picture.Cursor = Cursors.Hand;
			((ISupportInitialize)(m_picture)).EndInit();
			m_picture.BorderStyle = BorderStyle.FixedSingle;
			m_picture.ErrorImage = Properties.Resources.ErrorImage;
			m_picture.Margin = new Padding(0);
			m_picture.Name = "m_Picture";
			m_picture.TabStop = false;
			m_picture.Image = m_picture.ErrorImage;
			m_picture.SizeMode = PictureBoxSizeMode.Zoom;
			m_picture.DoubleClick += (object sender, EventArgs e) => { x_dclicPictureAction(); };
			this.Controls.Add(m_picture);
			m_picture.BringToFront();
		}

		/// <summary>
		/// x_iIndexTextBox indexes m_Insert.InputTextBox directly.
		/// </summary>
		public void OpenImage(int x_iIndexTextBox) {
			Utils.OpenFile(m_Insert.InputTextBox[x_iIndexTextBox].InputTextBox);
		}

		/// <summary>
		/// Links the picture to a field by its index in m_Insert.InputTextBox; ResizeComponent
		/// attaches the loading handler to that field.
		/// </summary>
		public void ConnectImageToTB(int x_textBoxIndex) {
			m_pictureTbIndex = x_textBoxIndex;
		}

		/// <summary>
		/// A 150 px button, 30 px in from the form's right edge and level with the top of the grid;
		/// it is re-placed on each resize.
		/// </summary>
		public void AddButtonTitle(string x_strText, Action x_ActionClick) {
			Button l_BtnTitle = new Button();
			l_BtnTitle.Text = x_strText;
			l_BtnTitle.Size = new Size(150, l_BtnTitle.Size.Height);
			l_BtnTitle.Location = new Point(Size.Width - l_BtnTitle.Size.Width - 30, m_Insert.Location.Y);

			m_ActionGraphicRefresh.Add( () => {
				l_BtnTitle.Location = new Point(this.Size.Width - l_BtnTitle.Size.Width - 30, m_Insert.Location.Y);
			});

			l_BtnTitle.Click += (object sender, EventArgs e) => { x_ActionClick(); };
			Controls.Add(l_BtnTitle);
		}

		/// <summary>
		/// Create new filter and return its row (to be fill after)
		/// </summary>
		public int AddTextBoxWithParam(string x_strField, bool x_bEnable = true, Association x_association = null, bool x_autoGetColorEnable = false) {
			List<ParamsTextBox> l_ListParamTB = new List<ParamsTextBox>();
			l_ListParamTB.AddRange(m_Params.TextBox);
			ParamsTextBox l_paramTB = new ParamsTextBox();
			l_paramTB.Enabled = new bool[] { x_bEnable };
			l_paramTB.SpaceLbTb = 0;
			l_paramTB.TFonction = ParamsTextBox.Fonction.SetData;
            l_paramTB.AutoGetColorEnabled = x_autoGetColorEnable;
			if (x_association == null) {
				l_paramTB.TableName = m_strTable;
				l_paramTB.Field = x_strField.Split('$')[0];
				switch (m_ConnectedDataBase.TypeField(l_paramTB.TableName, l_paramTB.Field)) {
					case "tinyint(1)":
						l_paramTB.Type = ParamsTextBox.InputType.CheckBox;
						break;
					default:
						l_paramTB.Type = ParamsTextBox.InputType.TextBox;
						break;
				}
				l_paramTB.Description = (x_strField.Contains('$')) ? x_strField.Split('$')[1] : "";
			} else {
				l_paramTB.TableNameDest = x_association.TableName1;
				l_paramTB.FieldDest = x_association.Field1;
				l_paramTB.TableName = x_association.TableName2;
				l_paramTB.Field = x_association.Field2;
				l_paramTB.Type = ParamsTextBox.InputType.SmartList;
			}
			l_ListParamTB.Add(l_paramTB);
			m_Params.TextBox = l_ListParamTB.ToArray();
			return ++m_Params.Filter.NbTextBox - 1;
		}

		/// <summary>
		/// Only the first call creates the panel; later calls return at once. The panel takes the
		/// size of its generated buttons.
		/// </summary>
		public void AddExtraButtonArea(int x_iBtnPerCol, int x_iWidthButton, List<GUI.Params.STParamsButton> x_ParamsButtons, bool x_autoalign = false, int x_paddingHorizontal = -1) {
			if (m_PanelBtnArea != null) return;
			m_PanelBtnArea = new Panel();
			CreateButtonArea l_CreateBtns = new CreateButtonArea(m_PanelBtnArea);
			l_CreateBtns.NbBtnPerCol = x_iBtnPerCol;
			l_CreateBtns.WidthButton = x_iWidthButton;
			l_CreateBtns.AutoAlign = x_autoalign;
			if( x_paddingHorizontal >= 0 )
				l_CreateBtns.PaddingHorizontal = x_paddingHorizontal;
			l_CreateBtns.CreateButton(x_ParamsButtons.Count);
			l_CreateBtns.ChangeParameter(x_ParamsButtons);
			m_PanelBtnArea.Size = l_CreateBtns.GetSize();
			Controls.Add(m_PanelBtnArea);
		}

		/// <summary>
		/// An empty or null list, or an existing panel, leaves everything unchanged. Buttons are 80
		/// px wide, two per column.
		/// </summary>
		public void AddExtraNavToolsButtonArea( List<GUI.Params.STParamsButton> x_ParamsButtons ) {
			if ( x_ParamsButtons == null || x_ParamsButtons.Count == 0) return;
			if ( m_NavPanelBtnArea != null ) return;
			m_NavPanelBtnArea = new Panel();
			CreateButtonArea l_CreateBtns = new CreateButtonArea(m_NavPanelBtnArea);
			l_CreateBtns.NbBtnPerCol = 2;
			l_CreateBtns.WidthButton = 80;
			l_CreateBtns.CreateButton(x_ParamsButtons.Count);
			l_CreateBtns.ChangeParameter(x_ParamsButtons);
			m_NavPanelBtnArea.Size = l_CreateBtns.GetSize();
			if ( m_picture == null )
				m_extraRightToButtonlList.Add( m_NavPanelBtnArea );
			Controls.Add( m_NavPanelBtnArea );
		}

		/// <summary>
		/// RightToLeft puts the box after its text. The check box is stacked below the grid, and
		/// the callback gets the new Checked value.
		/// </summary>
		public CheckBox AddExtraCheckBox(string x_strText, Action<bool> x_CheckStateChanged = null) {
			CheckBox l_CheckBox = new CheckBox();
			l_CheckBox.Name = "m_CheckBox";
			l_CheckBox.RightToLeft = RightToLeft.Yes;
			l_CheckBox.Text = x_strText;
            if( x_CheckStateChanged != null)
			    l_CheckBox.CheckStateChanged += (object sender, EventArgs e) => { x_CheckStateChanged(l_CheckBox.Checked); };
			Controls.Add(l_CheckBox);
			m_extraAfterInsertControlList.Add(l_CheckBox);
			return l_CheckBox;
		}

		/// <summary>
		/// Entry 0 of x_text and x_tooltip is for the Add button itself, and the rest create new
		/// buttons, each with the action at one index lower. Text ["Save","Copy","Print"] with
		/// three tooltips and two actions adds "Copy" and "Print". Any length mismatch, or fewer
		/// than two texts, returns without changes.
		/// </summary>
		public void AddExtraButtonsRightToAddButton(string[] x_text, string[] x_tooltip, Action[] x_action) {
			if (!(x_tooltip.Length == x_text.Length && x_text.Length >= 2) || (x_action.Length != (x_tooltip.Length - 1))) return;
			Button[] l_buttons = new Button[x_text.Length - 1];
			for ( int l_iPos = 0; l_iPos < x_text.Length - 1; ++l_iPos ) {
				l_buttons[l_iPos] = new Button();
				l_buttons[l_iPos].Name = string.Format("m_btnExtra_{0}", l_iPos);
				l_buttons[l_iPos].Text = x_text[l_iPos + 1];
				l_buttons[l_iPos].AutoSizeMode = AutoSizeMode.GrowAndShrink;
				l_buttons[l_iPos].AutoSize = true;
				Action l_action = x_action[l_iPos];
				l_buttons[l_iPos].Click += (object sender, EventArgs e) => {
					l_action?.Invoke();
				};
				if (!string.IsNullOrEmpty(x_tooltip[l_iPos + 1])) {
					ToolTip l_tooltip = new ToolTip();
					l_tooltip.SetToolTip(l_buttons[l_iPos], x_tooltip[l_iPos + 1]);
				}
				Controls.Add(l_buttons[l_iPos]);
				m_extraRightToButtonlList.Add(l_buttons[l_iPos]);
			}
			if (!string.IsNullOrEmpty( x_text[0] ) )
				m_BtnAddButton.Text = x_text[0];
			if (!string.IsNullOrEmpty(x_tooltip[0])) {
				ToolTip l_tooltip = new ToolTip();
				l_tooltip.SetToolTip(m_BtnAddButton, x_tooltip[0]);
			}
		}

		/// <summary>
		/// Takes the UpdateAll path of SendToDataBase, which marks the record as sent and closes
		/// without writing.
		/// </summary>
		public void UpdateAllAndSendToDB() {
			UpdateAll = true;
			SendToDataBase();
		}

		/// <summary>
		/// A label at (1, 12) with the text box just right of it, vertically centred on the label,
		/// inside a panel sized to fit. The panel is stacked below the grid and the text box is
		/// returned for reading.
		/// </summary>
		public TextBox AddExtraTextBox(string x_label, string x_defaultValue, int x_width = 100)
		{
			Panel l_GPBox = new Panel();
			TextBox l_tb = new TextBox();
			l_tb.Size = new Size(x_width, 20);
			l_tb.Text = x_defaultValue;
			l_GPBox.Controls.Add( l_tb );

			Label l_lb = new Label();
			l_lb.Size = new Size(35, 13);
			l_lb.AutoSize = true;
			l_GPBox.Controls.Add(l_lb);
			l_lb.Text = x_label;
			l_lb.Location = new Point( 1, 12 );
			l_tb.Location = new Point(l_lb.Location.X + l_lb.Size.Width, l_lb.Location.Y + (l_lb.Height / 2) - (l_tb.Size.Height / 2));
			l_GPBox.Size = new Size(l_tb.Location.X + l_tb.Width + 1, l_tb.Height + 10 );
			Controls.Add(l_GPBox);
			m_extraAfterInsertControlList.Add(l_GPBox);
			return l_tb;
		}

		/// <summary>
		/// Reloads the choices of the grid control bound to that table and field.
		/// </summary>
		public void RefreshList(string x_strTable, string x_strField) {
			m_Insert.RefreshList(m_Insert.GetTextBox(x_strTable, x_strField));
		}

		public void SetReadOnly(int x_iIndexTexBox) {
			m_Insert.SetReadOnly(x_iIndexTexBox);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the title, key label, grid and Add button at starting positions that CenterTitle
		/// and ResizeComponent later overwrite. The starting texts "ADD NEW" and "Add" are what
		/// ChangeMode's text replacements look for.
		/// </summary>
		private void InitializeComponent() {
			m_lbTitle = new Label();
			m_BtnAddButton = new Button();
			m_Insert = new ManageInsert();
			m_lbTitleFirstTB = new Label();
			SuspendLayout();
			// 
			// m_lbTitle
			// 
			m_lbTitle.AutoSize = true;
			m_lbTitle.Font = new Font("Microsoft Sans Serif", 20F, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
			m_lbTitle.ForeColor = Color.FromArgb(255, 128, 0);
			m_lbTitle.Location = new Point(381, 9);
			m_lbTitle.Name = "m_lbTitle";
			m_lbTitle.Size = new Size(157, 31);
			m_lbTitle.TabIndex = 0;
			m_lbTitle.Text = "ADD NEW";
			// 
			// m_BtnAddButton
			// 
			m_BtnAddButton.Location = new Point(389, 310);
			m_BtnAddButton.Name = "m_BtnAddButton";
			m_BtnAddButton.Size = new Size(100, 23);
			m_BtnAddButton.TabIndex = 3;
			m_BtnAddButton.Text = "Add";
			m_BtnAddButton.UseVisualStyleBackColor = true;
			// 
			// m_Insert
			// 
			m_Insert.BorderStyle = BorderStyle.FixedSingle;
			m_Insert.Location = new Point(183, 100);
			m_Insert.Name = "m_Insert";
			m_Insert.Size = new Size(427, 164);
			m_Insert.TabIndex = 2;
			// 
			// m_lbTitleFirstTB
			// 
			m_lbTitleFirstTB.AutoSize = true;
			m_lbTitleFirstTB.Font = new Font("Microsoft Sans Serif", 15.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
			m_lbTitleFirstTB.ForeColor = Color.FromArgb(255, 192, 128);
			m_lbTitleFirstTB.Location = new Point(544, 15);
			m_lbTitleFirstTB.Name = "m_lbTitleFirstTB";
			m_lbTitleFirstTB.Size = new Size(146, 25);
			m_lbTitleFirstTB.TabIndex = 5;
			m_lbTitleFirstTB.Text = "Not initialized";
			// 
			// AddInDataBase
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoScroll = true;
			ClientSize = new Size(1005, 638);
			Controls.Add(m_lbTitleFirstTB);
			Controls.Add(m_BtnAddButton);
			Controls.Add(m_Insert);
			Controls.Add(m_lbTitle);
			Name = "AddInDataBase";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "AddInDataBase";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
