using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tools;

namespace GUI
{
    /// <summary>
    /// Grid showing the result of the SELECT built from <see cref="Params"/> on
    /// <see cref="ConnectedDataBase"/>. Columns are ordered by Column.Index, sized by Column.Width
    /// (a negative width hides the column) and titled by Column.Alias. The selected row is read
    /// with GetData, the navigation helpers move the selection, and the mouse actions are sent to
    /// <see cref="ActionOnList"/>.
    /// </summary>
    public class SqlList : UserControl
    {
        protected DataGridView m_SqlListView;
        /// <summary>
        /// Check box of the header: checked, a click selects the whole row; unchecked, single
        /// cells can be selected (to copy one value). Hidden here, SmartSqlList shows it.
        /// </summary>
        protected CheckBox m_LockRowSel;
        /// <summary>
        /// Names of the loaded columns in display order, refreshed by OrderColumn.
        /// </summary>
        protected string[] OrderedColumn = new string[0];

        /// <summary>
        /// Colour and font rules, run again on every row after each load.
        /// </summary>
        private List<Action> m_lstStyleRules = new List<Action>();
        /// <summary>
        /// Rules set with a colour palette: ResetRowsForeColor removes them.
        /// </summary>
        private List<Action> m_lstPaletteRules = new List<Action>();

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ManageDataBase ConnectedDataBase { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ActionSQlList ActionOnList { get; set; } = new ActionSQlList();

        /// <summary>
        /// Description of the SELECT. Setting it sends no request; null is allowed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ParamsSqlList Params { get; set; }

        /// <summary>
        /// True: a click selects the whole row. False: single cells are selected, for lists that
        /// show one record.
        /// </summary>
        public bool RowSelection
        {
            get { return m_LockRowSel.Checked; }
            set { m_LockRowSel.Checked = value; }
        }

        public int TotalRow
        {
            get { return m_SqlListView.Rows.Count; }
        }

        public int TotalColumns
        {
            get { return m_SqlListView.Columns.Count; }
        }

        /// <summary>
        /// Width of the visible columns, added up here: Mono's GetColumnsWidth returns 0.
        /// </summary>
        protected int VisibleColumnsWidth
        {
            get { return m_SqlListView.Columns.Cast<DataGridViewColumn>().Where(x_Col => x_Col.Visible).Sum(x_Col => x_Col.Width); }
        }

        /// <summary>
        /// Index of the selected row, -1 when there is none.
        /// </summary>
        public int CurrentRowSelect
        {
            get { return m_SqlListView.CurrentRow == null ? -1 : m_SqlListView.CurrentRow.Index; }
        }

        /// <summary>
        /// The loaded table. Setting it shows that table instead of a request result, with the
        /// columns ordered and sized from Params.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable CurrentDataTable
        {
            get { return m_SqlListView.DataSource as DataTable; }
            set
            {
                m_SqlListView.DataSource = null;
                m_SqlListView.DataSource = value;
                OrderColumn(true);
                ApplyStyleRules();
                GoTo1stRow();
            }
        }

        #endregion

        #region Constructeur

        public SqlList() : base()
        {
            InitializeComponent();

            m_LockRowSel.CheckedChanged += (sender, e) =>
            {
                m_SqlListView.SelectionMode = m_LockRowSel.Checked ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
            };
            m_SqlListView.CellDoubleClick += (sender, x_Event) =>
            {
                // Header double clicks are left to the grid (sorting).
                if (x_Event.RowIndex < 0 || ActionOnList == null) return;
                if ((ModifierKeys & Keys.Shift) == Keys.Shift) ActionOnList.m_ActDClickShiftSqlList();
                else if ((ModifierKeys & Keys.Control) == Keys.Control) ActionOnList.m_ActDClickControlSqlList();
                else ActionOnList.m_ActDClickSqlList();
            };
            m_SqlListView.SelectionChanged += (sender, e) =>
            {
                if (ActionOnList != null) ActionOnList.m_ActSelectedIndexChanged();
            };
            // Sorting by a header rebuilds the rows, so the styles are set again here.
            m_SqlListView.DataBindingComplete += (sender, e) =>
            {
                ApplyStyleRules();
                if (ActionOnList != null) ActionOnList.m_ActDataBinded();
            };
            SizeChanged += (sender, e) =>
            {
                m_SqlListView.Size = new Size(Width, Math.Max(0, Height - m_SqlListView.Location.Y));
            };
            RowSelection = true;
        }

        private void InitializeComponent()
        {
            m_SqlListView = new DataGridView();
            m_LockRowSel = new CheckBox();
            ((ISupportInitialize)m_SqlListView).BeginInit();
            SuspendLayout();
            // 
            // m_SqlListView
            // 
            m_SqlListView.AllowUserToAddRows = false;
            m_SqlListView.AllowUserToDeleteRows = false;
            m_SqlListView.AllowUserToResizeRows = false;
            m_SqlListView.ReadOnly = true;
            m_SqlListView.MultiSelect = false;
            m_SqlListView.AutoGenerateColumns = true;
            m_SqlListView.BackgroundColor = SystemColors.Window;
            m_SqlListView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            m_SqlListView.RowHeadersWidth = 20;
            m_SqlListView.RowTemplate.Height = 18;
            m_SqlListView.Location = new Point(0, 0);
            m_SqlListView.Name = "m_SqlListView";
            m_SqlListView.Size = new Size(600, 300);
            m_SqlListView.TabIndex = 0;
            // 
            // m_LockRowSel
            // 
            m_LockRowSel.AutoSize = true;
            m_LockRowSel.Location = new Point(0, 0);
            m_LockRowSel.Name = "m_LockRowSel";
            m_LockRowSel.TabIndex = 1;
            m_LockRowSel.Text = "Row selection";
            m_LockRowSel.UseVisualStyleBackColor = true;
            m_LockRowSel.Visible = false;
            // 
            // SqlList
            // 
            Controls.Add(m_SqlListView);
            Controls.Add(m_LockRowSel);
            Name = "SqlList";
            Size = new Size(600, 300);
            ((ISupportInitialize)m_SqlListView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Load

        /// <summary>
        /// Loads every row allowed by the conditions of Params.
        /// </summary>
        public void RefreshData()
        {
            RefreshData("1");
        }

        /// <summary>
        /// Loads the rows allowed by the conditions of Params and by x_strCondition ("1" = all).
        /// </summary>
        public void RefreshData(string x_strCondition)
        {
            RefreshData(x_strCondition, null);
        }

        /// <summary>
        /// Same as RefreshData(string), each of x_surroundingCondition being one more condition
        /// joined with AND; null adds none.
        /// </summary>
        public void RefreshData(string x_strCondition, string[] x_surroundingCondition)
        {
            string l_strCondition = "(" + x_strCondition + ")";
            if (x_surroundingCondition != null)
            {
                foreach (string l_strSurrounding in x_surroundingCondition)
                {
                    if (!string.IsNullOrEmpty(l_strSurrounding)) l_strCondition += " AND (" + l_strSurrounding + ")";
                }
            }
            // The request holds one WHERE (two with a union list): the condition goes first in it.
            string l_strRequest = MySQLRequestCreator.SelectInMultitable(Params).Replace("WHERE", "WHERE " + l_strCondition + " AND ");
            Refresh(l_strRequest);
        }

        /// <summary>
        /// Shows the result of x_strRequest, a complete SELECT.
        /// </summary>
        public void Refresh(string x_strRequest)
        {
            CurrentDataTable = ConnectedDataBase.SendRequest(x_strRequest, ManageDataBase.Access.Read);
        }

        /// <summary>
        /// Gives each column of Params its place (Index), and with x_bWidth its width, then
        /// refreshes OrderedColumn. Columns that Params does not index stay at the end. The
        /// columns are moved in the loaded table itself, which is then bound again: not every
        /// WinForms (Mono) applies the DisplayIndex of a grid column.
        /// </summary>
        protected void OrderColumn(bool x_bWidth)
        {
            DataTable l_DataTable = m_SqlListView.DataSource as DataTable;
            if (l_DataTable != null && Params != null && Params.Tables != null)
            {
                Column[] l_Columns = ManageDataTable.OrdereringTable(ManageDataTable.InitDictionnary(Params.Tables)).Select(x_Table => x_Table.Columns[0]).ToArray();
                int l_iOrdinal = 0;
                bool l_bMoved = false;
                foreach (Column l_Column in l_Columns)
                {
                    string l_strName = (l_Column.Alias ?? l_Column.Field).TrimStart('$');
                    if (l_DataTable.Columns.Contains(l_strName))
                    {
                        if (l_DataTable.Columns[l_strName].Ordinal != l_iOrdinal)
                        {
                            l_DataTable.Columns[l_strName].SetOrdinal(l_iOrdinal);
                            l_bMoved = true;
                        }
                        l_iOrdinal++;
                    }
                }
                if (l_bMoved)
                {
                    m_SqlListView.DataSource = null;
                    m_SqlListView.DataSource = l_DataTable;
                }
                if (x_bWidth)
                {
                    foreach (Column l_Column in l_Columns) AdjustWidthColumn((l_Column.Alias ?? l_Column.Field).TrimStart('$'), l_Column.Width);
                }
            }
            OrderedColumn = m_SqlListView.Columns.Cast<DataGridViewColumn>().OrderBy(x_Col => x_Col.DisplayIndex).Select(x_Col => x_Col.Name).ToArray();
        }

        /// <summary>
        /// A negative width hides the column, 0 keeps the current width.
        /// </summary>
        protected void AdjustWidthColumn(string x_strColumn, int x_iWidth)
        {
            if (!m_SqlListView.Columns.Contains(x_strColumn)) return;
            if (x_iWidth < 0) m_SqlListView.Columns[x_strColumn].Visible = false;
            else if (x_iWidth > 0) m_SqlListView.Columns[x_strColumn].Width = x_iWidth;
        }

        #endregion

        #region Data

        /// <summary>
        /// Value of x_strColumn in the selected row, "" when there is no such row or column.
        /// </summary>
        public string GetData(string x_strColumn)
        {
            return GetCellData(x_strColumn, CurrentRowSelect);
        }

        /// <summary>
        /// Value of the column at display position x_iColumn in the selected row.
        /// </summary>
        public string GetData(int x_iColumn)
        {
            return GetCellData(GetColumnName(x_iColumn), CurrentRowSelect);
        }

        public string GetData(int x_iColumn, int x_iRow)
        {
            return GetCellData(GetColumnName(x_iColumn), x_iRow);
        }

        /// <summary>
        /// Name of the column at display position x_iColumn, "" past the last one.
        /// </summary>
        public string GetColumnName(int x_iColumn)
        {
            return (x_iColumn >= 0 && x_iColumn < OrderedColumn.Length) ? OrderedColumn[x_iColumn] : "";
        }

        /// <summary>
        /// Value of the first column in the first row that x_DataTablePrevious does not have
        /// (the row just added), "" when there is none.
        /// </summary>
        public string DifferentValue(DataTable x_DataTablePrevious)
        {
            string l_strColumn = GetColumnName(0);
            HashSet<string> l_setPrevious = new HashSet<string>();
            if (x_DataTablePrevious != null && x_DataTablePrevious.Columns.Contains(l_strColumn))
            {
                foreach (DataRow l_Row in x_DataTablePrevious.Rows) l_setPrevious.Add(l_Row[l_strColumn].ToString());
            }
            for (int l_iRow = 0; l_iRow < TotalRow; l_iRow++)
            {
                string l_strValue = GetCellData(l_strColumn, l_iRow);
                if (!l_setPrevious.Contains(l_strValue)) return l_strValue;
            }
            return "";
        }

        private string GetCellData(string x_strColumn, int x_iRow)
        {
            if (x_iRow < 0 || x_iRow >= TotalRow || string.IsNullOrEmpty(x_strColumn) || !m_SqlListView.Columns.Contains(x_strColumn)) return "";
            object l_Value = m_SqlListView.Rows[x_iRow].Cells[x_strColumn].Value;
            return l_Value == null ? "" : l_Value.ToString();
        }

        #endregion

        #region Navigation

        public void GoTo1stRow()
        {
            GoToRow(0, true);
        }

        public void GoToLastRow()
        {
            GoToRow(TotalRow - 1, true);
        }

        /// <summary>
        /// Selects row x_iRow. Out of the list, x_bNearest selects the first or last row instead;
        /// otherwise nothing changes.
        /// </summary>
        public void GoToRow(int x_iRow, bool x_bNearest)
        {
            if (TotalRow == 0) return;
            if (x_iRow < 0 || x_iRow >= TotalRow)
            {
                if (!x_bNearest) return;
                x_iRow = x_iRow < 0 ? 0 : TotalRow - 1;
            }
            DataGridViewColumn l_FirstColumn = m_SqlListView.Columns.Cast<DataGridViewColumn>().Where(x_Col => x_Col.Visible).OrderBy(x_Col => x_Col.DisplayIndex).FirstOrDefault();
            if (l_FirstColumn == null) return;
            m_SqlListView.CurrentCell = m_SqlListView.Rows[x_iRow].Cells[l_FirstColumn.Index];
            if (RowSelection) m_SqlListView.Rows[x_iRow].Selected = true;
        }

        /// <summary>
        /// Selects the first row whose x_strColumn equals x_strValue; nothing changes if none does.
        /// </summary>
        public void GoToRowWithValue(string x_strColumn, string x_strValue)
        {
            for (int l_iRow = 0; l_iRow < TotalRow; l_iRow++)
            {
                if (GetCellData(x_strColumn, l_iRow) == x_strValue)
                {
                    GoToRow(l_iRow, false);
                    return;
                }
            }
        }

        public string GetFirstData(int x_iColumn)
        {
            GoTo1stRow();
            return GetData(x_iColumn);
        }

        public string GetFirstData(string x_strColumn)
        {
            GoTo1stRow();
            return GetData(x_strColumn);
        }

        public string GetLastData(int x_iColumn)
        {
            GoToLastRow();
            return GetData(x_iColumn);
        }

        public string GetLastData(string x_strColumn)
        {
            GoToLastRow();
            return GetData(x_strColumn);
        }

        /// <summary>
        /// Moves to the next row (staying on the last one) and returns its value.
        /// </summary>
        public string GetNextData(int x_iColumn)
        {
            GoToRow(CurrentRowSelect + 1, true);
            return GetData(x_iColumn);
        }

        public string GetNextData(string x_strColumn)
        {
            GoToRow(CurrentRowSelect + 1, true);
            return GetData(x_strColumn);
        }

        /// <summary>
        /// Moves to the previous row (staying on the first one) and returns its value.
        /// </summary>
        public string GetPreviousData(int x_iColumn)
        {
            GoToRow(CurrentRowSelect - 1, true);
            return GetData(x_iColumn);
        }

        public string GetPreviousData(string x_strColumn)
        {
            GoToRow(CurrentRowSelect - 1, true);
            return GetData(x_strColumn);
        }

        #endregion

        #region Look

        /// <summary>
        /// Sizes the list within x_MaxSize: as wide as its visible columns plus x_addWidth, or
        /// the whole x_MaxSize width with x_bFullWidth.
        /// </summary>
        public void AdjustSize(Size x_MaxSize, int x_addWidth, bool x_bFullWidth)
        {
            Size l_Size = x_MaxSize;
            int l_iWidthColumns = VisibleColumnsWidth + m_SqlListView.RowHeadersWidth + x_addWidth;
            if (!x_bFullWidth && l_Size.Width > l_iWidthColumns) l_Size.Width = l_iWidthColumns;
            Size = l_Size;
            m_SqlListView.Size = new Size(l_Size.Width, Math.Max(0, l_Size.Height - m_SqlListView.Location.Y));
        }

        /// <summary>
        /// Fits every column width to its content.
        /// </summary>
        public void AutoAdjust()
        {
            m_SqlListView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        /// <summary>
        /// Writes the cells of x_strColumn in the colour that x_Colors gives for their value.
        /// </summary>
        public void SetFieldColor(string x_strColumn, Dictionary<string, Color> x_Colors)
        {
            AddStyleRule(m_lstStyleRules, x_strColumn, (x_Cell, x_strValue) =>
            {
                Color l_Color;
                if (x_Colors != null && x_Colors.TryGetValue(x_strValue, out l_Color)) x_Cell.Style.ForeColor = l_Color;
            });
        }

        /// <summary>
        /// Writes the cells of x_strColumn in x_Colors[x_GetIndex(value)].
        /// </summary>
        public void SetFieldColor(string x_strColumn, Color[] x_Colors, Func<string, byte> x_GetIndex)
        {
            AddStyleRule(m_lstPaletteRules, x_strColumn, (x_Cell, x_strValue) =>
            {
                byte l_iIndex = x_GetIndex(x_strValue);
                if (x_Colors != null && l_iIndex < x_Colors.Length) x_Cell.Style.ForeColor = x_Colors[l_iIndex];
            });
        }

        /// <summary>
        /// Colours the cells of x_strColumn from their value: x_iMode 0 colours the text, any
        /// other value the background.
        /// </summary>
        public void SetColumnColor(string x_strColumn, Dictionary<string, Color> x_Colors, int x_iMode)
        {
            AddStyleRule(m_lstStyleRules, x_strColumn, (x_Cell, x_strValue) =>
            {
                Color l_Color;
                if (x_Colors == null || !x_Colors.TryGetValue(x_strValue, out l_Color)) return;
                if (x_iMode == 0) x_Cell.Style.ForeColor = l_Color;
                else x_Cell.Style.BackColor = l_Color;
            });
        }

        /// <summary>
        /// Writes in bold the cells of x_strColumn whose value meets x_IsBold.
        /// </summary>
        public void SetFieldBold(string x_strColumn, Func<string, bool> x_IsBold)
        {
            AddStyleRule(m_lstStyleRules, x_strColumn, (x_Cell, x_strValue) =>
            {
                if (x_IsBold(x_strValue)) x_Cell.Style.Font = new Font(m_SqlListView.Font, FontStyle.Bold);
            });
        }

        /// <summary>
        /// Puts every text back in the default colour and drops the palette colours set with
        /// SetFieldColor(string, Color[], Func); the other rules are applied again.
        /// </summary>
        public void ResetRowsForeColor()
        {
            m_lstPaletteRules.Clear();
            foreach (DataGridViewRow l_Row in m_SqlListView.Rows)
            {
                foreach (DataGridViewCell l_Cell in l_Row.Cells) l_Cell.Style.ForeColor = Color.Empty;
            }
            ApplyStyleRules();
        }

        private void AddStyleRule(List<Action> x_lstRules, string x_strColumn, Action<DataGridViewCell, string> x_Style)
        {
            Action l_Rule = () =>
            {
                if (!m_SqlListView.Columns.Contains(x_strColumn)) return;
                foreach (DataGridViewRow l_Row in m_SqlListView.Rows)
                {
                    DataGridViewCell l_Cell = l_Row.Cells[x_strColumn];
                    x_Style(l_Cell, l_Cell.Value == null ? "" : l_Cell.Value.ToString());
                }
            };
            x_lstRules.Add(l_Rule);
            l_Rule();
        }

        private void ApplyStyleRules()
        {
            foreach (Action l_Rule in m_lstStyleRules.Concat(m_lstPaletteRules).ToList()) l_Rule();
        }

        #endregion
    }
}
