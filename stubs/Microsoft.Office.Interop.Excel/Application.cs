// Stand-in for Microsoft Excel's COM object model (Microsoft.Office.Interop.Excel): Microsoft Office
// is not installed here. Only the members the program calls exist; workbooks are real .xlsx files
// read and written through ClosedXML, no Excel window is ever shown.
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Stands in for the Excel application object
    /// </summary>
    public class Application
    {
        private readonly Workbooks m_Workbooks = new Workbooks();

        /// <summary>
        /// Kept only as a value: there are no dialogs to show
        /// </summary>
        public bool DisplayAlerts { get; set; }

        /// <summary>
        /// Kept only as a value: there is no window to show
        /// </summary>
        public bool Visible { get; set; }

        public Workbooks Workbooks
        {
            get { return m_Workbooks; }
        }

        /// <summary>
        /// Nothing to end: there is no Excel process
        /// </summary>
        public void Quit()
        {
        }
    }

    /// <summary>
    /// Stands in for the collection of open workbooks
    /// </summary>
    public class Workbooks
    {
        /// <summary>
        /// Open a workbook file; an empty (0 byte) file opens as a new workbook with one sheet, like Excel
        /// does. Only the file name is used, the other arguments are those of Excel and are ignored.
        /// </summary>
        public Workbook Open(string x_Filename, object x_UpdateLinks, object x_ReadOnly, object x_Format, object x_Password,
            object x_WriteResPassword, object x_IgnoreReadOnlyRecommended, object x_Origin, object x_Delimiter, object x_Editable,
            object x_Notify, object x_Converter, object x_AddToMru, object x_Local, object x_CorruptLoad)
        {
            XLWorkbook l_book;
            // Read into memory so that the file is free to be saved over.
            MemoryStream l_stream = new MemoryStream(File.ReadAllBytes(x_Filename));
            if (l_stream.Length == 0)
            {
                l_book = new XLWorkbook();
                l_book.AddWorksheet("Sheet1");
            }
            else
            {
                l_book = new XLWorkbook(l_stream);
            }
            return new Workbook(l_book);
        }
    }
}
