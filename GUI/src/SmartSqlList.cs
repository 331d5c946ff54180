/*
 * Wraps the inherited SQL-backed grid with a header strip of three labels showing a total, a
 * search description and the current result count. m_ParamsSmartList must be set before
 * AdjustSize, MaxSize or RefreshHeader run, since they read its HeaderHeight, SpaceBetweenLabel
 * and TextToDisplay without null checks. The RefreshAll variants and ChangeDataSource reload the
 * grid through the base class first and then call RefreshHeader, so the counts match the rows
 * shown.
 */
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
    public partial class SmartSqlList : SqlList
    {
        /// <summary>
        /// Shared layout settings; AdjustSize and MaxSize may rewrite its SpaceBetweenLabel to
        /// zero.
        /// </summary>
        public ParamsSmartSqlList m_ParamsSmartList;
        Label m_lbTotal;
        Label m_lbDesSearch;
        Label m_lbSearchRes;
        #region DataTable

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable CurrentDataTable
        {
            get
            {
                // Works on a copy so reordering and sorting never touch the table bound to the
                // grid.
                DataTable dtCopy = ((DataTable)m_SqlListView.DataSource).Copy();
                // Moves each column to its position in OrderedColumn, so the result follows that
                // order rather than the bound table's.
                for (int iNcol = 0; iNcol < OrderedColumn.Length; iNcol++)
                {
                    dtCopy.Columns[OrderedColumn[iNcol]].SetOrdinal(iNcol);
                }

                // Mirrors the grid's sort, e.g. column "Name" sorted descending gives "Name DESC";
                // ToTable below materializes the rows in that order.
                if(m_SqlListView.SortedColumn != null)   dtCopy.DefaultView.Sort = m_SqlListView.SortedColumn.Name + (m_SqlListView.SortOrder == SortOrder.Descending ? " DESC" : " ASC");

                return dtCopy.DefaultView.ToTable();
            }
            set 
            {
                // A null value is ignored and leaves the current data bound.
                if (value != null)
                {
                    // Clearing the source first makes the grid rebind even when the same table is
                    // assigned again.
                    m_SqlListView.DataSource = null;
                    m_SqlListView.DataSource = value;

                    OrderColumn(false);
                    RefreshHeader();
                }
            }
        }
        public string Total
        {
            set 
            { 
                // Without settings the label stays unchanged; otherwise a TextToDisplay of "Total"
                // and a value of "42" give "Total 42".
                if(m_ParamsSmartList != null)
                {
                    m_lbTotal.Text = m_ParamsSmartList.TextToDisplay + " " + value;
                }
            }
        }
        public string Desc
        {
            get
            {
                return m_lbTotal.Text;
            }
            set
            {
                m_lbTotal.Text = value;
            }
        }
        
        #endregion

        #region Constructeurs

        public SmartSqlList() : base()
        {
            InitializeComponent();

            m_SqlListView.TabIndex = 2;
            m_LockRowSel.Show();
            m_SqlListView.Show();
            Show();
        }

        #endregion

        #region Methodes

        public void AdjustSize()
        {
            AdjustSize(this.Size);
        }

        /// <summary>
        /// Shrinks the requested width to what the visible columns, row headers and x_addWidth
        /// need, and never widens it; e.g. 800 requested with columns 500 and row headers 40 gives
        /// 540. The height is kept as given.
        /// </summary>
        public void AdjustSize(Size x_Size, int x_addWidth = 0)
        {
            Size l_Size = x_Size;
          
            if (l_Size.Width > VisibleColumnsWidth + m_SqlListView.RowHeadersWidth + x_addWidth)
            {
                l_Size.Width = VisibleColumnsWidth + m_SqlListView.RowHeadersWidth + x_addWidth;
            }

            // The grid starts below a header band of HeaderHeight pixels, and its height is the
            // control height minus that band.
            m_SqlListView.Location = new Point(0, m_ParamsSmartList.HeaderHeight);

            Size = l_Size;

            m_SqlListView.Size = l_Size - new Size(0, m_ParamsSmartList.HeaderHeight);

            // A zero or negative spacing is stored back as zero; the description label then shows
            // TextToDisplay, and the total label moves right of the description and result labels.
            if (m_ParamsSmartList.SpaceBetweenLabel <= 0)
            {
                m_ParamsSmartList.SpaceBetweenLabel = 0;

                m_lbDesSearch.Text = m_ParamsSmartList.TextToDisplay;

                m_lbTotal.Location = new Point(m_lbSearchRes.Size.Width + m_lbDesSearch.Size.Width, m_ParamsSmartList.HeaderHeight / 2 - m_lbSearchRes.Height / 2);
            }
            else
            {
                // With positive spacing the total sits at the left edge; every label is centered
                // vertically as HeaderHeight / 2 minus half its height.
                m_lbTotal.Location = new Point(0, m_ParamsSmartList.HeaderHeight / 2 - m_lbTotal.Height / 2);
            }

            m_lbDesSearch.Location = new Point(m_ParamsSmartList.SpaceBetweenLabel, m_ParamsSmartList.HeaderHeight / 2 - m_lbDesSearch.Height / 2);

            m_lbSearchRes.Location = new Point(m_ParamsSmartList.SpaceBetweenLabel + m_lbDesSearch.Size.Width, m_ParamsSmartList.HeaderHeight / 2 - m_lbSearchRes.Height / 2);

            // The lock control goes 10 pixels plus the spacing past whichever of the result or
            // total label ends further right, raised 2 pixels.
            m_LockRowSel.Location = new Point(new int[2] { m_lbSearchRes.Location.X + m_lbSearchRes.Width, m_lbTotal.Location.X + m_lbTotal.Size.Width }.Max() + m_ParamsSmartList.SpaceBetweenLabel + 10, m_lbSearchRes.Location.Y - 2);
        }

        public void MaxSize(Size x_Size)
        {
            Size l_Size = x_Size;
            // A surplus width sets the last column's width to the requested width minus
            // VisibleColumnsWidth instead of shrinking the control; the header layout below
            // matches AdjustSize.
            if (l_Size.Width > VisibleColumnsWidth + m_SqlListView.RowHeadersWidth)
            {
                m_SqlListView.Columns[m_SqlListView.Columns.Count - 1].Width = x_Size.Width - VisibleColumnsWidth;
            }
            m_SqlListView.Location = new Point(0, m_ParamsSmartList.HeaderHeight);

            Size = l_Size;

            m_SqlListView.Size = l_Size - new Size(0, m_ParamsSmartList.HeaderHeight);

            if (m_ParamsSmartList.SpaceBetweenLabel <= 0)
            {
                m_ParamsSmartList.SpaceBetweenLabel = 0;
                m_lbDesSearch.Text = m_ParamsSmartList.TextToDisplay;

                m_lbTotal.Location = new Point(m_lbSearchRes.Size.Width + m_lbDesSearch.Size.Width, m_ParamsSmartList.HeaderHeight / 2 - m_lbSearchRes.Height / 2);
            }
            else
            {
                m_lbTotal.Location = new Point(0, m_ParamsSmartList.HeaderHeight / 2 - m_lbTotal.Height / 2);
            }

            m_lbDesSearch.Location = new Point(m_ParamsSmartList.SpaceBetweenLabel, m_ParamsSmartList.HeaderHeight / 2 - m_lbDesSearch.Height / 2);

            m_lbSearchRes.Location = new Point(m_ParamsSmartList.SpaceBetweenLabel + m_lbDesSearch.Size.Width, m_ParamsSmartList.HeaderHeight / 2 - m_lbSearchRes.Height / 2);

            m_LockRowSel.Location = new Point(new int[2] { m_lbSearchRes.Location.X + m_lbSearchRes.Width, m_lbTotal.Location.X + m_lbTotal.Size.Width }.Max() + m_ParamsSmartList.SpaceBetweenLabel + 10, m_lbSearchRes.Location.Y - 2);
        }

        public void RefreshHeader()
        {
            // The database row count for the first table in Params is fetched only with positive
            // spacing; the result label always shows TotalRow.
            if (m_ParamsSmartList.SpaceBetweenLabel > 0)
            {
                Total = ConnectedDataBase.NumberRows(Params.Tables[0].TableName).ToString();
            }
            
            m_lbSearchRes.Text = TotalRow.ToString();
        }

        public void RefreshAll()
        {
            RefreshData();
            RefreshHeader();
        }
        public void RefreshAll(string x_strCondition)
        {
            RefreshData(x_strCondition);
            RefreshHeader();
        }

        public void RefreshAll(string x_strCondition, string[] x_surroundingCondition)
        {
            RefreshData(x_strCondition, x_surroundingCondition);
            RefreshHeader();
        }

        public void RefreshAllWithRequest(string x_request)
        {
            Refresh(x_request);
            RefreshHeader();
        }

        public void ChangeDataSource(Tuple<DataTable, Dictionary<string,int>> x_DataTableAndWidth)
        {
            m_SqlListView.DataSource = null;
            m_SqlListView.DataSource = x_DataTableAndWidth.Item1;

            // A Dictionary's Keys and Values enumerate in matching order, so index iCol pairs each
            // column name with its width.
            for (int iCol = 0; iCol < x_DataTableAndWidth.Item2.Count; iCol++)
            {
                AdjustWidthColumn(x_DataTableAndWidth.Item2.Keys.ElementAt(iCol), x_DataTableAndWidth.Item2.Values.ElementAt(iCol));
            }

            RefreshHeader();
        }

        #endregion

    }
}
