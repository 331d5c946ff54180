using Tools;

namespace BOM_Manager
{
    /// <summary>
    /// Parameters of the BOM import
    /// </summary>
    public class ImportBomParameters
    {
        /// <summary>
        /// Rows skipped by value
        /// </summary>
        public SkipParameters[] SkipValue { get; set; }

        /// <summary>
        /// Rows skipped by reference designator
        /// </summary>
        public SkipParameters[] SkipRefDes { get; set; }

        /// <summary>
        /// "Column=Value" every row must have
        /// </summary>
        public string[] CheckValues { get; set; }

        /// <summary>
        /// Columns of the BOM compared with the part numbers
        /// </summary>
        public CheckInfoPN[] CheckInfoPN { get; set; }
    }

    /// <summary>
    /// Keyword of the rows to skip
    /// </summary>
    public class SkipParameters
    {
        public string Keyword { get; set; }

        /// <summary>
        /// The row is imported but not exported
        /// </summary>
        public bool NoExport { get; set; }
    }

    /// <summary>
    /// Column of the BOM compared with a field of the part number
    /// </summary>
    public class CheckInfoPN
    {
        public string BOMFieldName { get; set; }
        public string PNFieldName { get; set; }

        /// <summary>
        /// A BOM value contained in the PN value is only an information, not an error
        /// </summary>
        public bool CheckContain { get; set; }
        public ErrorType TErrorBOM { get; set; }
    }
}
