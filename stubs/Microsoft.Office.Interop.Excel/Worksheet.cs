// Stand-in for Microsoft Excel's COM object model (Microsoft.Office.Interop.Excel): a worksheet held
// by ClosedXML. The page setup is only kept as values, for the PDF export that is a stand-in too.
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Stands in for an Excel worksheet
    /// </summary>
    public class Worksheet
    {
        private readonly IXLWorksheet m_Sheet;
        private readonly PageSetup m_PageSetup = new PageSetup();

        internal Worksheet(IXLWorksheet x_Sheet)
        {
            m_Sheet = x_Sheet;
        }

        /// <summary>
        /// The whole sheet: index it with cell addresses, Range["A1"] or Range["A1", "D4"]
        /// </summary>
        public Range Range
        {
            get { return new Range(m_Sheet, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber, Range.CountBy.Cells); }
        }

        /// <summary>
        /// The columns of the sheet: Columns[i, Type.Missing] is column i (1-based)
        /// </summary>
        public Range Columns
        {
            get { return new Range(m_Sheet, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber, Range.CountBy.Columns); }
        }

        /// <summary>
        /// From the first to the last used cell (contents or formats); A1 alone on an empty sheet,
        /// like Excel
        /// </summary>
        public Range UsedRange
        {
            get
            {
                IXLRange l_used = m_Sheet.RangeUsed(XLCellsUsedOptions.All);
                if (l_used == null)
                    return new Range(m_Sheet, 1, 1, 1, 1, Range.CountBy.Cells);
                return new Range(m_Sheet, l_used.RangeAddress.FirstAddress.RowNumber, l_used.RangeAddress.FirstAddress.ColumnNumber,
                    l_used.RangeAddress.LastAddress.RowNumber, l_used.RangeAddress.LastAddress.ColumnNumber, Range.CountBy.Cells);
            }
        }

        public PageSetup PageSetup
        {
            get { return m_PageSetup; }
        }
    }

    /// <summary>
    /// Stands in for the page setup of a sheet: values only, nothing is printed
    /// </summary>
    public class PageSetup
    {
        public XlPageOrientation Orientation { get; set; }
        public XlPaperSize PaperSize { get; set; }
        public double FooterMargin { get; set; }
        public double HeaderMargin { get; set; }
        public double BottomMargin { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
        public double TopMargin { get; set; }
        public object Zoom { get; set; }
        public object FitToPagesWide { get; set; }
        public object FitToPagesTall { get; set; }
        public bool PrintGridlines { get; set; }
        public string RightHeader { get; set; }
        public string LeftHeader { get; set; }
        public string LeftFooter { get; set; }
        public string RightFooter { get; set; }
    }
}
