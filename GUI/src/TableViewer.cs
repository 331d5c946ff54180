/*
 * Displays table rows in a list under a filter panel, in one of three setups chosen by the
 * constructor. The list can show a given DataTable without a database, a database query described
 * by list and filter parameters, or a whole database table named by the caller. Each constructor
 * fills the list and filter, ties filter validation to RefreshData and resizing to
 * ResizeComponents, and shows the form itself. RefreshData reloads the list with the filter
 * condition, restores the selection and lays the form out again. When a single-column primary key
 * is known, PrimaryKeySelected and DeleteRow read and delete the selected row.
 */
using Tools;

namespace GUI
{
	public class TableViewer : Tools.FormTemplate
	{
		private Tools.ManageDataBase m_ConnectedDataBase;

		private readonly System.Collections.Generic.List<GUI.Params.STParamsButton> m_navigationTools;

		private readonly CreateButtonArea m_BtnTools;

		private string m_strCurrentTable;

		/// <summary>
		/// Name of the primary key column. Only the table-name constructor sets it, and only when
		/// the table has exactly one key column; otherwise it is null.
		/// </summary>
		private string m_strFieldID
		{
			get;
			set;
		}

		private ManageFilter m_Filter;

		private SmartSqlList m_SmartSqlList;

		private System.Windows.Forms.Label m_lbTitleTable;

		private System.Windows.Forms.Label m_lbTitle;

		private System.Windows.Forms.Label m_lbInfo;

		private System.Windows.Forms.Button m_btClipboard;

		/// <summary>
		/// True keeps the filter and list fitted to the form size. Only the parameter-driven
		/// constructor sets it false, so that both take their own sizes.
		/// </summary>
		private bool m_filterAutoAjustSize = true;

		private System.Windows.Forms.Panel m_PanelBtnTools;

		private System.ComponentModel.IContainer components = null;

		public ManageFilter Filter
		{
			get
			{
				return m_Filter;
			}
		}

		public string Info
		{
			set
			{
				m_lbInfo.Text = value;
			}
		}

		/// <summary>
		/// Null when no single key column is known; otherwise the selected row's value in that
		/// column, read from the list.
		/// </summary>
		public string PrimaryKeySelected
		{
			get
			{
				if (m_strFieldID == null)
				{
					return null;
				}
				return m_SmartSqlList.GetData(m_strFieldID);
			}
		}

		/// <summary>
		/// No database is set, so ResizeComponents hides the filter and the list shows the given
		/// DataTable directly. m_strCurrentTable is assigned before CreateParamSqlList, so the
		/// total label reads "Total in Custom DataTable :".
		/// </summary>
		public TableViewer(System.Data.DataTable x_DataTable, Tools.ActionSQlList x_ActionSqlList)
		{
			InitializeComponent();
			m_strCurrentTable = "Custom DataTable";
			m_lbTitleTable.Text = m_strCurrentTable;
			m_btClipboard.Visible = false;
			m_SmartSqlList.m_ParamsSmartList = CreateParamSqlList();
			m_SmartSqlList.Params = Utils.CreateParamSqlList(x_DataTable);
			m_SmartSqlList.Desc = "rows";
			m_lbInfo.Text = "";
			m_SmartSqlList.CurrentDataTable = x_DataTable;
			m_SmartSqlList.ActionOnList = x_ActionSqlList;
			base.ResizeEnd += delegate
			{
				ResizeComponents();
			};

			ResizeComponents();
			Show();
		}

		/// <summary>
		/// Describes the optional Clipboard button: the column whose value it copies and its
		/// caption. The default index of -1 keeps the button hidden.
		/// </summary>
		public class ClipboardData
		{
			public int Index
			{
				get;
			}

			public string Text
			{
				get;
			}

			public ClipboardData(int x_index = -1, string x_text = "Clipboard")
			{
				Index = x_index;
				Text = x_text;
			}
		}

		/// <summary>
		/// With no table in the list parameters, the constructor returns right after building the
		/// controls, so nothing is wired and the form is not shown. Optional arguments add a custom
		/// title, a navigation button panel, a colour step run once on the list, preset filter
		/// values keyed by text box index, and the Clipboard button.
		/// </summary>
		public TableViewer(Tools.ManageDataBase x_ConnectedDatabase, Tools.FilterParameters x_filterParams, Tools.SqlListParameters x_sqlListParams, Tools.ActionSQlList x_ActionSqlList = null, System.Collections.Generic.Dictionary<int, string> x_fieldInitialization = null, string x_title = null, ClipboardData x_clipboardData = null, System.Action<SqlList> x_colorAction = null, NavigationButtons.SqlNavigationListParam x_sqlListNavParam = null, System.Func<SqlList, System.Collections.Generic.Dictionary<int, string>> x_getFieldsDictionary = null)
		{
			InitializeComponent();
			m_ConnectedDataBase = x_ConnectedDatabase;
			if (x_sqlListParams.SqlList.Tables.Length == 0)
			{
				return;
			}
			m_strCurrentTable = x_sqlListParams.SqlList.Tables[0].TableName;
			m_lbTitleTable.Text = ((x_title == null) ? m_strCurrentTable : x_title);
			m_lbInfo.Visible = x_ActionSqlList != null;
			m_filterAutoAjustSize = false;
			// Navigation buttons need all three: the parameters, their list, and the callback that
			// turns the list into filter values.
			if (x_sqlListNavParam != null && x_sqlListNavParam.NavigationList != null && x_getFieldsDictionary != null)
			{
				m_navigationTools = NavigationButtons.Init(delegate(string x_strPN)
				{
					// On a navigation click, the dictionary is rebuilt from the navigation list
					// and each value is written into the filter text box at its key index. The
					// condition is then rebuilt. A null dictionary leaves the filter as it is.
					System.Collections.Generic.Dictionary<int, string> fieldsDictionary = x_getFieldsDictionary(x_sqlListNavParam.NavigationList);
					if (fieldsDictionary != null)
					{
						foreach (System.Collections.Generic.KeyValuePair<int, string> keyValuePair in fieldsDictionary)
						{
							m_Filter.SetDataTextBox(keyValuePair.Value, keyValuePair.Key);
						}
						m_Filter.BuildConditionAndRefresh(false);
					}
				}, x_sqlListNavParam);
				// One button per column, 80 pixels wide; the panel takes the size the button area
				// reports.
				m_BtnTools = new CreateButtonArea(m_PanelBtnTools)
				{
					NbBtnPerCol = 1,
					PaddingHorizontal = 2,
					PaddingVertical = 2,
					WidthButton = 80
				};
				m_BtnTools.CreateButton(m_navigationTools.Count);
				m_BtnTools.ChangeParameter(m_navigationTools);
				m_PanelBtnTools.Size = m_BtnTools.GetSize();
			}
			// Empty, the tool panel would cover the end of the title and the clipboard button
			m_PanelBtnTools.Visible = m_BtnTools != null;
			m_SmartSqlList.ConnectedDataBase = m_ConnectedDataBase;
			m_SmartSqlList.m_ParamsSmartList = x_sqlListParams.SmartSqlList;
			m_SmartSqlList.Params = x_sqlListParams.SqlList;
			// A null action is replaced by a new ActionSQlList.
			m_SmartSqlList.ActionOnList = ((x_ActionSqlList == null) ? new Tools.ActionSQlList() : x_ActionSqlList);
			m_SmartSqlList.RowSelection = true;
			base.SizeChanged += delegate
			{
				ResizeComponents();
			};

			if (x_colorAction != null)
			{
				x_colorAction(this.m_SmartSqlList);
			}
			m_Filter.ClearAllFilter();
			m_Filter.ConnectedDatabase = m_ConnectedDataBase;
			m_Filter.Params = x_filterParams.Filter;
			m_Filter.TextBoxAssociation.AddRange(x_filterParams.TextBox);
			m_Filter.Initialize(0, true);
			m_Filter.ActValidationTextBox = delegate
			{
				RefreshData();
			};
			m_Filter.AutoAdjustSize();
			// Preset values are written after Initialize, and the condition is built before the
			// RefreshData below, so the first load already uses them.
			if (x_fieldInitialization != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<int, string> keyValuePair2 in x_fieldInitialization)
				{
					m_Filter.SetDataTextBox(keyValuePair2.Value, keyValuePair2.Key);
				}
				m_Filter.BuildConditionAndRefresh(false);
			}
			RefreshData();
			// The button appears only for an index inside the list's column count, checked after
			// the data is loaded. A click copies that column's value from the selected row.
			if (x_clipboardData != null && x_clipboardData.Index >= 0 && x_clipboardData.Index < m_SmartSqlList.TotalColumns)
			{
				m_btClipboard.Visible = true;
				m_btClipboard.Image = GUI.Properties.Resources.Clipboard.ToBitmap();
				m_btClipboard.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
				m_btClipboard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				m_btClipboard.Text = x_clipboardData.Text;
				m_btClipboard.Click += delegate
				{
					Utils.SafeClipboard(m_SmartSqlList.GetData(x_clipboardData.Index));
				};
			}
			else
			{
				m_btClipboard.Visible = false;
			}
			// Widens the form to the wider of list and filter plus 30 and adds 10 in height. The
			// Clipboard button is then pinned 20 pixels from the right edge.
			base.Size = new System.Drawing.Size(System.Math.Max(m_SmartSqlList.Width, m_Filter.Width) + 30, base.Size.Height + 10);
			m_btClipboard.Location = new System.Drawing.Point(base.Size.Width - m_btClipboard.Size.Width - 20, m_btClipboard.Location.Y);
			Show();
		}

		/// <summary>
		/// m_strCurrentTable is set before CreateParamSqlList and CreateParamFilter, both of which
		/// read it.
		/// </summary>
		public TableViewer(Tools.ManageDataBase x_ConnectedDatabase, string x_strTable, Tools.ActionSQlList x_ActionSqlList)
		{
			InitializeComponent();
			m_ConnectedDataBase = x_ConnectedDatabase;
			m_strCurrentTable = x_strTable;
			m_lbTitleTable.Text = m_strCurrentTable;
			m_btClipboard.Visible = false;
			System.Data.DataTable dataTable = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.GetInfoPrimaryKey(m_strCurrentTable), Tools.ManageDataBase.Access.Read);
			// Only a single key row gives a usable key. A composite or missing key leaves the
			// field null, which makes PrimaryKeySelected return null and DeleteRow do nothing.
			if (dataTable.Rows.Count == 1)
			{
				m_strFieldID = dataTable.Rows[0]["Column_name"].ToString();
			}
			else
			{
				m_strFieldID = null;
			}
			m_SmartSqlList.ConnectedDataBase = m_ConnectedDataBase;
			m_SmartSqlList.m_ParamsSmartList = CreateParamSqlList();
			m_SmartSqlList.Params = Utils.CreateParamSqlList(m_ConnectedDataBase, m_strCurrentTable);
			m_SmartSqlList.ActionOnList = x_ActionSqlList;
			m_SmartSqlList.RowSelection = true;
			base.SizeChanged += delegate
			{
				ResizeComponents();
			};

			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
			// When the list parameters carry associations, every column with an alias is listed as
			// "table=field" and handed to the filter text box builder.
			if (m_SmartSqlList.Params.Associations != null && m_SmartSqlList.Params.Associations.Length != 0)
			{
				Table[] tables = m_SmartSqlList.Params.Tables;
				foreach (Tools.Table table in tables)
				{
					Column[] columns = table.Columns;
					foreach (Column column in columns)
					{
						if (column.Alias != null)
						{
							list.Add(table.TableName + "=" + column.Field);
						}
					}
				}
			}
			m_Filter.ClearAllFilter();
			m_Filter.ConnectedDatabase = m_ConnectedDataBase;
			m_Filter.Params = CreateParamFilter();
			m_Filter.TextBoxAssociation.AddRange(Utils.CreateParamFilter(m_ConnectedDataBase, m_strCurrentTable, m_Filter.Params.NbTextBox, list.ToArray()));
			m_Filter.Initialize(0, true);
			m_Filter.ActValidationTextBox = delegate
			{
				RefreshData();
			};

			m_Filter.AutoAdjustColumn();
			RefreshData();
			base.Size = new System.Drawing.Size(System.Math.Max(m_SmartSqlList.Width, m_Filter.Width) + 30, base.Size.Height + 10);
			Show();
		}

		private void ResizeComponents()
		{
			// A visible Clipboard button shifts the centred title left by 10. With width 1350 and
			// labels of 251 and 146, X is (1350-251-146-20)/2 = 466.
			int num = (!m_btClipboard.Visible) ? 0 : 20;
			m_lbTitle.Location = new System.Drawing.Point((base.Size.Width - m_lbTitle.Size.Width - m_lbTitleTable.Size.Width - num) / 2, 0);
			m_lbTitleTable.Location = new System.Drawing.Point(m_lbTitle.Location.X + m_lbTitle.Size.Width, m_lbTitle.Location.Y + (m_lbTitle.Size.Height - m_lbTitleTable.Size.Height) / 2);
			// The tool panel is pinned 25 pixels from the right edge, at the title's height.
			m_PanelBtnTools.Location = new System.Drawing.Point(base.Size.Width - m_PanelBtnTools.Size.Width - 25, m_lbTitle.Location.Y);
			m_btClipboard.Location = new System.Drawing.Point(base.Size.Width - m_btClipboard.Size.Width - 20, m_btClipboard.Location.Y);
			// Without a database, as with the DataTable constructor, the filter is hidden with
			// zero size and the list moves up to Y = 50.
			if (m_ConnectedDataBase == null)
			{
				m_Filter.Location = new System.Drawing.Point(5, 50);
				m_Filter.Size = new System.Drawing.Size(0, 0);
				m_Filter.Hide();
			}
			else
			{
				m_Filter.Location = new System.Drawing.Point(5, m_lbTitleTable.Location.Y + m_lbTitleTable.Size.Height + 10);
				if (m_filterAutoAjustSize)
				{
					m_Filter.AutoAdjustSize(new System.Drawing.Size(base.Size.Width - 50, base.Size.Height));
				}
				else
				{
					m_Filter.AutoAdjustSize();
				}
			}
			m_SmartSqlList.Location = new System.Drawing.Point(5, m_Filter.Location.Y + m_Filter.Size.Height);
			// In fitted mode the list is capped to the form width minus 40 and leaves 50 pixels
			// below it. Otherwise AdjustSize gets the form width minus 20, the same height limit
			// and a further argument of 20.
			if (m_filterAutoAjustSize)
			{
				m_SmartSqlList.MaxSize(new System.Drawing.Size(base.Size.Width - 40, base.Size.Height - m_SmartSqlList.Location.Y - 50));
			}
			else
			{
				m_SmartSqlList.AdjustSize(new System.Drawing.Size(base.Size.Width - 20, base.Size.Height - m_SmartSqlList.Location.Y - 50), 20);
			}
		}

		/// <summary>
		/// One filter text box per column, counted from the result of selecting everything in the
		/// current table; four columns of 290 pixels hold them.
		/// </summary>
		private Tools.ParamsFilter CreateParamFilter()
		{
			return new Tools.ParamsFilter
			{
				NbTextBox = m_ConnectedDataBase.SendRequest(MySQLRequestCreator.SelectAllInTable(m_strCurrentTable), Tools.ManageDataBase.Access.Read).Columns.Count,
				NbColumn = 4,
				HorizontalPaddingLeft = 0,
				HorizontalSpace = 5,
				VerticalSpace = 0,
				WidthColumn = new int[4]
				{
					290,
					290,
					290,
					290
				}
			};
		}

		public void RefreshData()
		{
			// First-column values of the selected row and the row above are kept so the selection
			// survives the reload. When the count drops by exactly one, as after DeleteRow, the
			// row above is sought. For example, 10 rows with row 4 selected become 9, and row 3's
			// value is sought.
			int totalRow = m_SmartSqlList.TotalRow;
			string data = m_SmartSqlList.GetData(0, m_SmartSqlList.CurrentRowSelect);
			string data2 = m_SmartSqlList.GetData(0, m_SmartSqlList.CurrentRowSelect - 1);
			m_SmartSqlList.RefreshAll(m_Filter.Condition);
			if (totalRow - 1 == m_SmartSqlList.TotalRow)
			{
				m_SmartSqlList.GoToRowWithValue(m_SmartSqlList.GetColumnName(0), data2);
			}
			else
			{
				m_SmartSqlList.GoToRowWithValue(m_SmartSqlList.GetColumnName(0), data);
			}
			ResizeComponents();
		}

		private Tools.ParamsSmartSqlList CreateParamSqlList()
		{
			return new Tools.ParamsSmartSqlList
			{
				HeaderHeight = 30,
				SpaceBetweenLabel = ((m_ConnectedDataBase == null) ? 0 : 180),
				TextToDisplay = "Total in " + m_strCurrentTable + " :"
			};
		}

		public void DeleteRow()
		{
			string primaryKeySelected = PrimaryKeySelected;
			// Nothing happens without a database or a selected key, so the DataTable constructor
			// and tables without a single key column never delete.
			if (m_ConnectedDataBase == null || string.IsNullOrEmpty(primaryKeySelected))
			{
				return;
			}
			System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("Do you want to delete the row corresponding with the primary key : '" + primaryKeySelected + "' ?", "Delete row", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
			// Any answer other than Yes returns without deleting.
			switch (dialogResult)
			{
			default:
				return;
			case System.Windows.Forms.DialogResult.Yes:
				break;
			}
			// Backslashes and single quotes are doubled so the key sits inside a quoted SQL string
			// literal. For example, a'b becomes 'a''b', and the condition reads field='a''b'.
			string quotedKey = "'" + primaryKeySelected.Replace("\\", "\\\\").Replace("'", "''") + "'";
			m_ConnectedDataBase.SendRequest(MySQLRequestCreator.DeleteTableRowFromFieldValue(m_strCurrentTable, m_strFieldID + "=" + quotedKey), Tools.ManageDataBase.Access.Write);
			// Refreshing after the delete lets RefreshData see one row fewer and select the row
			// that was above.
			RefreshData();
		}

		public string GetData(string x_strColumn)
		{
			return m_SmartSqlList.GetData(x_strColumn);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Positions set here are replaced by ResizeComponents once a constructor sizes the form.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lbTitleTable = new System.Windows.Forms.Label();
			this.m_lbTitle = new System.Windows.Forms.Label();
			this.m_SmartSqlList = new GUI.SmartSqlList();
			this.m_Filter = new GUI.ManageFilter();
			this.m_lbInfo = new System.Windows.Forms.Label();
			this.m_btClipboard = new System.Windows.Forms.Button();
			this.m_PanelBtnTools = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			this.m_lbTitleTable.AutoSize = true;
			this.m_lbTitleTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
			this.m_lbTitleTable.ForeColor = System.Drawing.Color.FromArgb(255, 192, 128);
			this.m_lbTitleTable.Location = new System.Drawing.Point(679, 16);
			this.m_lbTitleTable.Name = "m_lbTitleTable";
			this.m_lbTitleTable.Size = new System.Drawing.Size(146, 25);
			this.m_lbTitleTable.TabIndex = 4;
			this.m_lbTitleTable.Text = "Not initialized";
			this.m_lbTitle.AutoSize = true;
			this.m_lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.3f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);
			this.m_lbTitle.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this.m_lbTitle.Location = new System.Drawing.Point(422, 9);
			this.m_lbTitle.Name = "m_lbTitle";
			this.m_lbTitle.Size = new System.Drawing.Size(251, 32);
			this.m_lbTitle.TabIndex = 3;
			this.m_lbTitle.Text = "TABLE VIEWER :";
			this.m_SmartSqlList.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.m_SmartSqlList.Location = new System.Drawing.Point(11, 262);
			this.m_SmartSqlList.RowSelection = true;
			this.m_SmartSqlList.Desc = "Total";
			this.m_SmartSqlList.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
			this.m_SmartSqlList.Name = "m_SmartSqlList";
			this.m_SmartSqlList.Size = new System.Drawing.Size(1328, 321);
			this.m_SmartSqlList.TabIndex = 1;
			this.m_Filter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Filter.Location = new System.Drawing.Point(2, 91);
			this.m_Filter.Name = "m_Filter";
			this.m_Filter.Size = new System.Drawing.Size(1337, 164);
			this.m_Filter.TabIndex = 0;
			this.m_lbInfo.AutoSize = true;
			this.m_lbInfo.Location = new System.Drawing.Point(0, 0);
			this.m_lbInfo.Name = "m_lbInfo";
			this.m_lbInfo.Size = new System.Drawing.Size(235, 26);
			this.m_lbInfo.TabIndex = 5;
			this.m_lbInfo.Text = "By default, double click on the list delete the row\r\nand shift double click refresh the list";
			this.m_btClipboard.Location = new System.Drawing.Point(906, 3);
			this.m_btClipboard.Name = "m_btClipboard";
			this.m_btClipboard.Size = new System.Drawing.Size(75, 23);
			this.m_btClipboard.TabIndex = 6;
			this.m_btClipboard.Text = "Clipboard";
			this.m_btClipboard.UseVisualStyleBackColor = true;
			this.m_PanelBtnTools.Location = new System.Drawing.Point(998, 3);
			this.m_PanelBtnTools.Name = "m_PanelBtnTools";
			this.m_PanelBtnTools.Size = new System.Drawing.Size(340, 35);
			this.m_PanelBtnTools.TabIndex = 23;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(1350, 596);
			base.Controls.Add(this.m_PanelBtnTools);
			base.Controls.Add(this.m_btClipboard);
			base.Controls.Add(this.m_lbInfo);
			base.Controls.Add(this.m_lbTitleTable);
			base.Controls.Add(this.m_lbTitle);
			base.Controls.Add(this.m_SmartSqlList);
			base.Controls.Add(this.m_Filter);
			base.Name = "TableViewer";
			this.Text = "TableViewer";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
