// Stand-in for Microsoft Excel's COM object model (Microsoft.Office.Interop.Excel): a block of cells of
// a ClosedXML sheet. Value2 reads and writes the cells like Excel (one cell: a value; more: a 1-based
// object[,]); fonts, fill, borders and column widths go to the cells too.
using System;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Stands in for an Excel range: the cells from (Row1, Col1) to (Row2, Col2)
    /// </summary>
    public class Range
    {
        /// <summary>
        /// What Count counts: the cells, or the rows of Range.Rows, or the columns of Range.Columns
        /// </summary>
        internal enum CountBy
        {
            Cells,
            Rows,
            Columns
        }

        private readonly IXLWorksheet m_Sheet;
        private readonly int m_iRow1;
        private readonly int m_iCol1;
        private readonly int m_iRow2;
        private readonly int m_iCol2;
        private readonly CountBy m_eCountBy;

        internal Range(IXLWorksheet x_Sheet, int x_iRow1, int x_iCol1, int x_iRow2, int x_iCol2, CountBy x_eCountBy)
        {
            m_Sheet = x_Sheet;
            // Corners may come in any order, like in Excel.
            m_iRow1 = Math.Min(x_iRow1, x_iRow2);
            m_iRow2 = Math.Max(x_iRow1, x_iRow2);
            m_iCol1 = Math.Min(x_iCol1, x_iCol2);
            m_iCol2 = Math.Max(x_iCol1, x_iCol2);
            m_eCountBy = x_eCountBy;
        }

        /// <summary>
        /// With cell addresses ("A1", "A1:D4", or two corners "A1", "D4"): those cells, counted from the
        /// top left cell of this range. With a number (Columns[i, Type.Missing]): the i-th column (or row,
        /// or cell) of this range.
        /// </summary>
        public Range this[object x_Cell1, object x_Cell2 = null]
        {
            get
            {
                if (x_Cell2 == Type.Missing)
                    x_Cell2 = null;
                if (x_Cell1 is string)
                {
                    IXLRangeAddress l_first = m_Sheet.Range((string)x_Cell1).RangeAddress;
                    IXLRangeAddress l_last = x_Cell2 == null ? l_first : m_Sheet.Range((string)x_Cell2).RangeAddress;
                    return new Range(m_Sheet,
                        m_iRow1 - 1 + Math.Min(l_first.FirstAddress.RowNumber, l_last.FirstAddress.RowNumber),
                        m_iCol1 - 1 + Math.Min(l_first.FirstAddress.ColumnNumber, l_last.FirstAddress.ColumnNumber),
                        m_iRow1 - 1 + Math.Max(l_first.LastAddress.RowNumber, l_last.LastAddress.RowNumber),
                        m_iCol1 - 1 + Math.Max(l_first.LastAddress.ColumnNumber, l_last.LastAddress.ColumnNumber),
                        CountBy.Cells);
                }
                int l_iIndex = Convert.ToInt32(x_Cell1);
                if (m_eCountBy == CountBy.Columns)
                    return new Range(m_Sheet, m_iRow1, m_iCol1 + l_iIndex - 1, m_iRow2, m_iCol1 + l_iIndex - 1, CountBy.Cells);
                if (m_eCountBy == CountBy.Rows)
                    return new Range(m_Sheet, m_iRow1 + l_iIndex - 1, m_iCol1, m_iRow1 + l_iIndex - 1, m_iCol2, CountBy.Cells);
                int l_iCol = x_Cell2 == null ? 1 : Convert.ToInt32(x_Cell2);
                return new Range(m_Sheet, m_iRow1 + l_iIndex - 1, m_iCol1 + l_iCol - 1, m_iRow1 + l_iIndex - 1, m_iCol1 + l_iCol - 1, CountBy.Cells);
            }
        }

        public Range Rows
        {
            get { return new Range(m_Sheet, m_iRow1, m_iCol1, m_iRow2, m_iCol2, CountBy.Rows); }
        }

        public Range Columns
        {
            get { return new Range(m_Sheet, m_iRow1, m_iCol1, m_iRow2, m_iCol2, CountBy.Columns); }
        }

        public int Count
        {
            get
            {
                int l_iRows = m_iRow2 - m_iRow1 + 1;
                int l_iCols = m_iCol2 - m_iCol1 + 1;
                if (m_eCountBy == CountBy.Rows)
                    return l_iRows;
                if (m_eCountBy == CountBy.Columns)
                    return l_iCols;
                return l_iRows * l_iCols;
            }
        }

        /// <summary>
        /// Get: the value of a single cell (string, double, bool or null), or a 1-based object[,] for more
        /// cells. Set: a 2-D array (string[,], object[,]) fills the cells from the top left, a 1-D array is
        /// one row, a single value fills every cell; an array dimension of 1 is repeated, and cells past
        /// the array get #N/A, like Excel.
        /// </summary>
        public dynamic Value2
        {
            get
            {
                int l_iRows = m_iRow2 - m_iRow1 + 1;
                int l_iCols = m_iCol2 - m_iCol1 + 1;
                if (l_iRows == 1 && l_iCols == 1)
                    return GetCellValue(m_Sheet.Cell(m_iRow1, m_iCol1));
                object[,] l_values = (object[,])Array.CreateInstance(typeof(object), new int[] { l_iRows, l_iCols }, new int[] { 1, 1 });
                for (int l_iRow = 1; l_iRow <= l_iRows; l_iRow++)
                {
                    for (int l_iCol = 1; l_iCol <= l_iCols; l_iCol++)
                    {
                        l_values[l_iRow, l_iCol] = GetCellValue(m_Sheet.Cell(m_iRow1 + l_iRow - 1, m_iCol1 + l_iCol - 1));
                    }
                }
                return l_values;
            }
            set
            {
                object l_value = value;
                Array l_array = l_value as Array;
                for (int l_iRow = 0; l_iRow <= m_iRow2 - m_iRow1; l_iRow++)
                {
                    for (int l_iCol = 0; l_iCol <= m_iCol2 - m_iCol1; l_iCol++)
                    {
                        object l_cellValue = l_value;
                        if (l_array != null && l_array.Rank == 1)
                        {
                            int l_iIndex = l_array.Length == 1 ? 0 : l_iCol;
                            l_cellValue = l_iIndex < l_array.Length ? l_array.GetValue(l_array.GetLowerBound(0) + l_iIndex) : XLError.NoValueAvailable;
                        }
                        else if (l_array != null)
                        {
                            int l_iRowIndex = l_array.GetLength(0) == 1 ? 0 : l_iRow;
                            int l_iColIndex = l_array.GetLength(1) == 1 ? 0 : l_iCol;
                            if (l_iRowIndex < l_array.GetLength(0) && l_iColIndex < l_array.GetLength(1))
                                l_cellValue = l_array.GetValue(l_array.GetLowerBound(0) + l_iRowIndex, l_array.GetLowerBound(1) + l_iColIndex);
                            else
                                l_cellValue = XLError.NoValueAvailable;
                        }
                        m_Sheet.Cell(m_iRow1 + l_iRow, m_iCol1 + l_iCol).Value = l_cellValue == null ? Blank.Value : XLCellValue.FromObject(l_cellValue);
                    }
                }
            }
        }

        public Font Font
        {
            get { return new Font(XLRange); }
        }

        public Interior Interior
        {
            get { return new Interior(XLRange); }
        }

        public Borders Borders
        {
            get { return new Borders(XLRange); }
        }

        public Style Style
        {
            get { return new Style(XLRange); }
        }

        public object WrapText
        {
            get { return XLRange.FirstCell().Style.Alignment.WrapText; }
            set { XLRange.Style.Alignment.WrapText = Convert.ToBoolean(value); }
        }

        /// <summary>
        /// Width of the columns of this range, in characters like Excel
        /// </summary>
        public object ColumnWidth
        {
            get { return m_Sheet.Column(m_iCol1).Width; }
            set
            {
                for (int l_iCol = m_iCol1; l_iCol <= m_iCol2; l_iCol++)
                {
                    m_Sheet.Column(l_iCol).Width = Convert.ToDouble(value);
                }
            }
        }

        private IXLRange XLRange
        {
            get { return m_Sheet.Range(m_iRow1, m_iCol1, m_iRow2, m_iCol2); }
        }

        /// <summary>
        /// A cell value as Excel's Value2 gives it: dates and times as numbers, errors as their text
        /// </summary>
        private static object GetCellValue(IXLCell x_Cell)
        {
            XLCellValue l_value = x_Cell.Value;
            switch (l_value.Type)
            {
                case XLDataType.Blank:
                    return null;
                case XLDataType.Boolean:
                    return l_value.GetBoolean();
                case XLDataType.Text:
                    return l_value.GetText();
                case XLDataType.Error:
                    return l_value.ToString();
                default:
                    return l_value.GetUnifiedNumber();
            }
        }

        /// <summary>
        /// An Excel colour number (0x00BBGGRR, as ColorTranslator.ToOle gives) as a ClosedXML colour
        /// </summary>
        internal static XLColor FromOle(object x_Color)
        {
            int l_iColor = Convert.ToInt32(x_Color);
            return XLColor.FromArgb(l_iColor & 0xFF, (l_iColor >> 8) & 0xFF, (l_iColor >> 16) & 0xFF);
        }
    }

    /// <summary>
    /// Stands in for the font of a range
    /// </summary>
    public class Font
    {
        private readonly IXLRange m_Range;

        internal Font(IXLRange x_Range)
        {
            m_Range = x_Range;
        }

        public object Bold
        {
            get { return m_Range.FirstCell().Style.Font.Bold; }
            set { m_Range.Style.Font.Bold = Convert.ToBoolean(value); }
        }

        public object Italic
        {
            get { return m_Range.FirstCell().Style.Font.Italic; }
            set { m_Range.Style.Font.Italic = Convert.ToBoolean(value); }
        }

        public object Color
        {
            get { return m_Range.FirstCell().Style.Font.FontColor.ToString(); }
            set { m_Range.Style.Font.FontColor = Range.FromOle(value); }
        }
    }

    /// <summary>
    /// Stands in for the fill of a range
    /// </summary>
    public class Interior
    {
        private readonly IXLRange m_Range;

        internal Interior(IXLRange x_Range)
        {
            m_Range = x_Range;
        }

        public object Color
        {
            get { return m_Range.FirstCell().Style.Fill.BackgroundColor.ToString(); }
            set { m_Range.Style.Fill.BackgroundColor = Range.FromOle(value); }
        }
    }

    /// <summary>
    /// Stands in for the borders of a range: xlContinuous draws thin lines around and inside it
    /// </summary>
    public class Borders
    {
        private readonly IXLRange m_Range;

        internal Borders(IXLRange x_Range)
        {
            m_Range = x_Range;
        }

        public object LineStyle
        {
            get { return m_Range.FirstCell().Style.Border.TopBorder == XLBorderStyleValues.None ? (object)null : XlLineStyle.xlContinuous; }
            set
            {
                XLBorderStyleValues l_border = Convert.ToInt32(value) == (int)XlLineStyle.xlContinuous ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
                m_Range.Style.Border.OutsideBorder = l_border;
                m_Range.Style.Border.InsideBorder = l_border;
            }
        }
    }

    /// <summary>
    /// Stands in for the style of a range; only its vertical alignment is used
    /// </summary>
    public class Style
    {
        private readonly IXLRange m_Range;

        internal Style(IXLRange x_Range)
        {
            m_Range = x_Range;
        }

        public object VerticalAlignment
        {
            get { return m_Range.FirstCell().Style.Alignment.Vertical; }
            set
            {
                if (Convert.ToInt32(value) == (int)XlHAlign.xlHAlignCenter)
                    m_Range.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
            }
        }
    }
}
