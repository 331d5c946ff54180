/*
 * Shows database records in a form with a filter panel above a list. The constructor takes the
 * database, list and filter parameters and wires filter validation and the Refresh button to
 * RefreshData. It also wires the end of a resize to ResizeComponents. RefreshData reloads the list
 * with the filter condition plus SurroundingFilterCondition, keeps the selected row where it can
 * and then lays out the controls again. Show refreshes before displaying, so the list is filled on
 * first view.
 */
using Tools;

namespace GUI
{
	public class RecordViewer : Tools.FormTemplate
	{
		private Tools.ManageDataBase m_ConnectedDataBase;

		private ManageFilter m_Filter;

		private SmartSqlList m_SmartSqlList;

		private System.Windows.Forms.Label m_lbTitleTable;

		private System.Windows.Forms.Label m_lbTitle;

		private System.Windows.Forms.CheckBox m_checkBox1;

		private System.Windows.Forms.CheckBox m_checkBox2;

		private System.Windows.Forms.Button m_btnRefresh;

		private System.Windows.Forms.Button m_btnPrint;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Extra conditions passed to the list's RefreshAll next to the filter condition on each
		/// refresh; null by default.
		/// </summary>
		public string[] SurroundingFilterCondition { get; set; } = null;

		public System.Windows.Forms.CheckBox GetCheckBox1
		{
			get
			{
				return m_checkBox1;
			}
		}

		public System.Windows.Forms.CheckBox GetCheckBox2
		{
			get
			{
				return m_checkBox2;
			}
		}

		public string GetFilter
		{
			get
			{
				return m_Filter.Condition;
			}
		}

		public Tools.ParamsSqlList SqlListParam
		{
			get
			{
				return m_SmartSqlList.Params;
			}
			set
			{
				m_SmartSqlList.Params = value;
			}
		}

		public string SetTitle
		{
			set
			{
				m_lbTitleTable.Text = value;
			}
		}

		/// <summary>
		/// Each assignment adds another Click handler to the Print button, so after two assignments
		/// one click runs both actions.
		/// </summary>
		public System.Action SetPrintAction
		{
			set
			{
				m_btnPrint.Click += delegate
				{
					value();
				};
			}
		}

		/// <summary>
		/// DataTable.Copy duplicates structure and rows, so changes the caller makes to the result
		/// do not reach the displayed list.
		/// </summary>
		public System.Data.DataTable GetSqlDataTableCopy
		{
			get
			{
				return m_SmartSqlList.CurrentDataTable.Copy();
			}
		}

		public void SetFilterValue(string x_strTable, string x_strField, string x_strValue)
		{
			m_Filter.SetValue(x_strTable, x_strField, x_strValue, false);
		}

		/// <summary>
		/// The database is stored here because ResizeComponents later reads m_ConnectedDataBase to
		/// decide whether the filter is shown. Layout is redone only when a resize ends. No data is
		/// loaded in the constructor; Show does that.
		/// </summary>
		public RecordViewer(ManageDataBase x_ConnectedDatabase, SqlListParameters x_sqlListparam, string x_title, ParamsFilter x_filterParam, ParamsTextBox[] x_textBoxParam)
		{
			this.InitializeComponent();
			this.m_ConnectedDataBase = x_ConnectedDatabase;
			this.m_lbTitleTable.Text = x_title;
			this.m_SmartSqlList.ConnectedDataBase = this.m_ConnectedDataBase;
			this.m_SmartSqlList.Params = x_sqlListparam.SqlList;
			this.m_SmartSqlList.m_ParamsSmartList = x_sqlListparam.SmartSqlList;
			this.m_SmartSqlList.Desc = "Record(s)";
			this.m_Filter.ClearAllFilter();
			this.m_Filter.ConnectedDatabase = this.m_ConnectedDataBase;
			this.m_Filter.Params = x_filterParam;
			this.m_Filter.TextBoxAssociation.AddRange(x_textBoxParam);
			this.m_Filter.Initialize(0, true);
			this.m_Filter.ActValidationTextBox = delegate
			{
				this.RefreshData();
			};
			this.m_Filter.AutoAdjustColumn();
			this.m_btnRefresh.Image = GUI.Properties.Resources.Refresh.ToBitmap();
			this.m_btnRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_btnRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_btnRefresh.Click += delegate
			{
				this.RefreshData();
			};
			this.m_btnPrint.Image = GUI.Properties.Resources.Print.ToBitmap();
			this.m_btnPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_btnPrint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			base.ResizeEnd += delegate
			{
				this.ResizeComponents();
			};
		}

		public void Show()
		{
			// Loading before display means the form never appears with an empty list.
			this.RefreshData();
			((System.Windows.Forms.Control)this).Show();
		}

		private void ResizeComponents()
		{
			// Centres the title and table name together: with a form width of 1350 and label
			// widths 303 and 141, X is (1350-303-141)/2 = 453.
			this.m_lbTitle.Location = new System.Drawing.Point((base.Size.Width - this.m_lbTitle.Size.Width - this.m_lbTitleTable.Size.Width) / 2, 0);
			this.m_btnRefresh.Location = new System.Drawing.Point(5, 2);
			this.m_btnPrint.Location = new System.Drawing.Point(this.m_btnRefresh.Location.X + this.m_btnRefresh.Width + 3, this.m_btnRefresh.Location.Y);
			// Places the table name right after the title and centres it vertically on it, e.g. Y
			// = 0 + (32-25)/2 = 3.
			this.m_lbTitleTable.Location = new System.Drawing.Point(this.m_lbTitle.Location.X + this.m_lbTitle.Size.Width, this.m_lbTitle.Location.Y + (this.m_lbTitle.Size.Height - this.m_lbTitleTable.Size.Height) / 2);
			// The check boxes sit 10 pixels below the table name, the second one 10 pixels right
			// of the first.
			this.m_checkBox1.Location = new System.Drawing.Point(5, this.m_lbTitleTable.Location.Y + this.m_lbTitleTable.Size.Height + 10);
			this.m_checkBox2.Location = new System.Drawing.Point(10 + this.m_checkBox1.Location.X + this.m_checkBox1.Width, this.m_checkBox1.Location.Y);
			// Without a database the filter is hidden with zero size, so the list starts at Y = 50
			// + 0 = 50.
			if (this.m_ConnectedDataBase == null)
			{
				this.m_Filter.Location = new System.Drawing.Point(0, 50);
				this.m_Filter.Size = new System.Drawing.Size(0, 0);
				this.m_Filter.Hide();
			}
			else
			{
				this.m_Filter.Location = new System.Drawing.Point(0, this.m_checkBox1.Location.Y + this.m_checkBox1.Size.Height + 10);
				this.m_Filter.AutoAdjustSize(new System.Drawing.Size(base.Size.Width - 20, base.Size.Height));
			}
			this.m_SmartSqlList.Location = new System.Drawing.Point(0, this.m_Filter.Location.Y + this.m_Filter.Size.Height);
			// The list may take the form width minus 20 and leaves 50 pixels below it inside the
			// form height.
			this.m_SmartSqlList.MaxSize(new System.Drawing.Size(base.Size.Width - 20, base.Size.Height - this.m_SmartSqlList.Location.Y - 50));
		}

		public void RefreshData()
		{
			// The row count and the first-column values of the selected row and the row above it
			// are read before the reload, so the selection can be restored afterwards.
			int totalRow = this.m_SmartSqlList.TotalRow;
			string data = this.m_SmartSqlList.GetData(0, this.m_SmartSqlList.CurrentRowSelect);
			string data2 = this.m_SmartSqlList.GetData(0, this.m_SmartSqlList.CurrentRowSelect - 1);
			this.m_SmartSqlList.RefreshAll(this.m_Filter.Condition, this.SurroundingFilterCondition);
			// One row fewer, as after a deletion, seeks the value of the row that was above. For
			// example, 10 rows with row 4 selected become 9, and the value read from row 3 is
			// sought. Any other count seeks the value of the row that was selected.
			if (totalRow - 1 == this.m_SmartSqlList.TotalRow)
			{
				this.m_SmartSqlList.GoToRowWithValue(this.m_SmartSqlList.GetColumnName(0), data2);
			}
			else
			{
				this.m_SmartSqlList.GoToRowWithValue(this.m_SmartSqlList.GetColumnName(0), data);
			}
			this.ResizeComponents();
		}

		private void Print()
		{
		}

		private Tools.ParamsSmartSqlList CreateParamSqlList()
		{
			return new Tools.ParamsSmartSqlList
			{
				HeaderHeight = 30,
				SpaceBetweenLabel = ((this.m_ConnectedDataBase == null) ? 0 : 180),
				TextToDisplay = "Total :"
			};
		}

		public string GetData(string x_strColumn)
		{
			return this.m_SmartSqlList.GetData(x_strColumn);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The two check boxes start hidden; callers reach them through GetCheckBox1 and
		/// GetCheckBox2.
		/// </summary>
		private void InitializeComponent()
		{
			Tools.ActionSQlList actionOnList = new Tools.ActionSQlList();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(GUI.RecordViewer));
			this.m_lbTitleTable = new System.Windows.Forms.Label();
			this.m_lbTitle = new System.Windows.Forms.Label();
			this.m_SmartSqlList = new GUI.SmartSqlList();
			this.m_Filter = new GUI.ManageFilter();
			this.m_checkBox1 = new System.Windows.Forms.CheckBox();
			this.m_checkBox2 = new System.Windows.Forms.CheckBox();
			this.m_btnRefresh = new System.Windows.Forms.Button();
			this.m_btnPrint = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_lbTitleTable.AutoSize = true;
			this.m_lbTitleTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.25f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
			this.m_lbTitleTable.ForeColor = System.Drawing.Color.FromArgb(255, 192, 128);
			this.m_lbTitleTable.Location = new System.Drawing.Point(679, 16);
			this.m_lbTitleTable.Name = "m_lbTitleTable";
			this.m_lbTitleTable.Size = new System.Drawing.Size(141, 25);
			this.m_lbTitleTable.TabIndex = 4;
			this.m_lbTitleTable.Text = "Not initialized";
			this.m_lbTitle.AutoSize = true;
			this.m_lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.3f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 0);
			this.m_lbTitle.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this.m_lbTitle.Location = new System.Drawing.Point(374, 9);
			this.m_lbTitle.Name = "m_lbTitle";
			this.m_lbTitle.Size = new System.Drawing.Size(303, 32);
			this.m_lbTitle.TabIndex = 3;
			this.m_lbTitle.Text = "RECORDS VIEWER :";
			this.m_SmartSqlList.ActionOnList = actionOnList;
			this.m_SmartSqlList.ConnectedDataBase = null;
			this.m_SmartSqlList.Desc = "Total";
			this.m_SmartSqlList.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.m_SmartSqlList.Location = new System.Drawing.Point(11, 262);
			this.m_SmartSqlList.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
			this.m_SmartSqlList.Name = "m_SmartSqlList";
			this.m_SmartSqlList.Params = null;
			this.m_SmartSqlList.RowSelection = true;
			this.m_SmartSqlList.Size = new System.Drawing.Size(1328, 321);
			this.m_SmartSqlList.TabIndex = 1;
			this.m_Filter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_Filter.Condition = "1";
			this.m_Filter.ConnectedDatabase = null;
			this.m_Filter.Location = new System.Drawing.Point(2, 91);
			this.m_Filter.Name = "m_Filter";
			this.m_Filter.Params = null;
			this.m_Filter.Size = new System.Drawing.Size(1337, 164);
			this.m_Filter.TabIndex = 0;
			this.m_Filter.WidthMax = 0;
			this.m_checkBox1.AutoSize = true;
			this.m_checkBox1.Location = new System.Drawing.Point(13, 50);
			this.m_checkBox1.Name = "m_checkBox1";
			this.m_checkBox1.Size = new System.Drawing.Size(81, 17);
			this.m_checkBox1.TabIndex = 5;
			this.m_checkBox1.Text = "CheckBox1";
			this.m_checkBox1.UseVisualStyleBackColor = true;
			this.m_checkBox1.Visible = false;
			this.m_checkBox2.AutoSize = true;
			this.m_checkBox2.Location = new System.Drawing.Point(100, 50);
			this.m_checkBox2.Name = "m_checkBox2";
			this.m_checkBox2.Size = new System.Drawing.Size(81, 17);
			this.m_checkBox2.TabIndex = 6;
			this.m_checkBox2.Text = "CheckBox2";
			this.m_checkBox2.UseVisualStyleBackColor = true;
			this.m_checkBox2.Visible = false;
			this.m_btnRefresh.Location = new System.Drawing.Point(13, 16);
			this.m_btnRefresh.Name = "m_btnRefresh";
			this.m_btnRefresh.Size = new System.Drawing.Size(97, 23);
			this.m_btnRefresh.TabIndex = 7;
			this.m_btnRefresh.Text = "Refresh";
			this.m_btnRefresh.UseVisualStyleBackColor = true;
			this.m_btnPrint.Location = new System.Drawing.Point(116, 16);
			this.m_btnPrint.Name = "m_btnPrint";
			this.m_btnPrint.Size = new System.Drawing.Size(97, 23);
			this.m_btnPrint.TabIndex = 7;
			this.m_btnPrint.Text = "Print";
			this.m_btnPrint.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(1350, 596);
			base.Controls.Add(this.m_btnPrint);
			base.Controls.Add(this.m_btnRefresh);
			base.Controls.Add(this.m_checkBox2);
			base.Controls.Add(this.m_checkBox1);
			base.Controls.Add(this.m_lbTitleTable);
			base.Controls.Add(this.m_lbTitle);
			base.Controls.Add(this.m_SmartSqlList);
			base.Controls.Add(this.m_Filter);
			base.Name = "RecordViewer";
			this.Text = "RecordViewer";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
