// Stand-in for Microsoft Excel's COM object model (Microsoft.Office.Interop.Excel): the Xl* values the
// program uses, with Excel's numbers.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlOpenXMLWorkbook = 51
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }

    public enum XlFixedFormatQuality
    {
        xlQualityStandard = 0
    }

    public enum XlPageOrientation
    {
        xlLandscape = 2
    }

    public enum XlPaperSize
    {
        xlPaperA4 = 9
    }

    public enum XlHAlign
    {
        xlHAlignCenter = -4108
    }

    public enum XlLineStyle
    {
        xlContinuous = 1
    }
}
