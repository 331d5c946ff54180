// Stand-in for Microsoft Excel's COM object model (Microsoft.Office.Interop.Excel): a workbook held by
// ClosedXML. ExportAsFixedFormat (Excel's PDF renderer) is NOT rendered: it writes a one-page
// placeholder PDF that only says so.
using System.IO;
using System.Text;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Stands in for an Excel workbook
    /// </summary>
    public class Workbook
    {
        private readonly XLWorkbook m_Book;
        private readonly Sheets m_Sheets;

        internal Workbook(XLWorkbook x_Book)
        {
            m_Book = x_Book;
            m_Sheets = new Sheets(x_Book);
        }

        public Sheets Sheets
        {
            get { return m_Sheets; }
        }

        /// <summary>
        /// Save the workbook as .xlsx content under the given name, whatever its extension (like
        /// Excel with xlOpenXMLWorkbook). The other arguments are those of Excel and are ignored.
        /// </summary>
        public void SaveAs(object x_Filename, object x_FileFormat, object x_Password, object x_WriteResPassword,
            object x_ReadOnlyRecommended, object x_CreateBackup, XlSaveAsAccessMode x_AccessMode, object x_ConflictResolution,
            object x_AddToMru, object x_TextCodepage, object x_TextVisualLayout, object x_Local)
        {
            using (FileStream l_file = new FileStream((string)x_Filename, FileMode.Create, FileAccess.Write))
            {
                m_Book.SaveAs(l_file);
            }
        }

        /// <summary>
        /// Close the workbook without saving it
        /// </summary>
        public void Close(object x_SaveChanges, object x_Filename, object x_RouteWorkbook)
        {
            m_Book.Dispose();
        }

        /// <summary>
        /// Stand-in for Excel's PDF export: writes a one-page placeholder PDF naming the stand-in, no
        /// cell is rendered.
        /// </summary>
        public void ExportAsFixedFormat(XlFixedFormatType x_Type, object x_Filename, object x_Quality, object x_IncludeDocProperties,
            object x_IgnorePrintAreas, object x_From, object x_To, object x_OpenAfterPublish, object x_FixedFormatExtClassPtr)
        {
            string[] l_strObjects = new string[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                null,
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            string l_strText = "BT /F1 14 Tf 40 540 Td (Placeholder: Excel's PDF renderer is not available here) Tj ET";
            l_strObjects[3] = "<< /Length " + l_strText.Length + " >>\nstream\n" + l_strText + "\nendstream";

            StringBuilder l_pdf = new StringBuilder("%PDF-1.4\n");
            int[] l_iOffsets = new int[l_strObjects.Length];
            for (int l_iObj = 0; l_iObj < l_strObjects.Length; l_iObj++)
            {
                l_iOffsets[l_iObj] = l_pdf.Length;
                l_pdf.Append((l_iObj + 1) + " 0 obj\n" + l_strObjects[l_iObj] + "\nendobj\n");
            }
            int l_iXref = l_pdf.Length;
            l_pdf.Append("xref\n0 " + (l_strObjects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (int l_iOffset in l_iOffsets)
            {
                l_pdf.Append(l_iOffset.ToString("D10") + " 00000 n \n");
            }
            l_pdf.Append("trailer\n<< /Size " + (l_strObjects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + l_iXref + "\n%%EOF\n");
            File.WriteAllText((string)x_Filename, l_pdf.ToString(), Encoding.ASCII);
        }
    }

    /// <summary>
    /// Stands in for the sheets of a workbook
    /// </summary>
    public class Sheets
    {
        private readonly XLWorkbook m_Book;

        internal Sheets(XLWorkbook x_Book)
        {
            m_Book = x_Book;
        }

        /// <summary>
        /// Sheet by position (1-based) or by name
        /// </summary>
        public Worksheet this[object x_Index]
        {
            get
            {
                if (x_Index is string)
                    return new Worksheet(m_Book.Worksheet((string)x_Index));
                return new Worksheet(m_Book.Worksheet((int)x_Index));
            }
        }
    }
}
