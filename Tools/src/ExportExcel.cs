using System;
using System.Drawing;

namespace Tools
{
    /// <summary>
    /// Parameters of an Excel export (BOM, delivery note, stock)
    /// </summary>
    public class ExportExcel : ICloneable
    {
        public float[] WidthColumn { get; set; }

        /// <summary>
        /// Title block written above the table, with $ keys replaced before the export
        /// </summary>
        public string[,] TitleText { get; set; }
        public ExcelHeaderStyle[] StyleTitle { get; set; }
        public ExcelStyle StyleHeader { get; set; }
        public ExcelStyle StyleHeaderTable { get; set; }

        // Header and footer codes of the PDF page setup
        public string RightHeaderPDF { get; set; }
        public string LeftHeaderPDF { get; set; }
        public string RightFooterPDF { get; set; }
        public string LeftFooterPDF { get; set; }

        /// <summary>
        /// Query of the exported table
        /// </summary>
        public ParamsSqlList BOMTable { get; set; }

        /// <summary>
        /// Query run for each PN of the exported table
        /// </summary>
        public ParamsSqlList TableToExport { get; set; }
        public CondensedList BOMTableCondensed { get; set; }

        /// <summary>
        /// Copy whose title block can be changed without changing this one
        /// </summary>
        public object Clone()
        {
            ExportExcel l_clone = (ExportExcel)MemberwiseClone();
            l_clone.TitleText = (string[,])TitleText?.Clone();
            return l_clone;
        }
    }

    /// <summary>
    /// Style of Excel cells
    /// </summary>
    public class ExcelStyle
    {
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public Color TextColor { get; set; }

        /// <summary>
        /// Fill colour, Transparent leaves the fill unchanged
        /// </summary>
        public Color UnderlineTextColor { get; set; } = Color.Transparent;
    }

    /// <summary>
    /// Style of one column of the title block
    /// </summary>
    public class ExcelHeaderStyle
    {
        public int ColumnIndex { get; set; }
        public ExcelStyle Style { get; set; }
    }

    /// <summary>
    /// Result of a check, from the lowest to the highest level.
    /// Ok and Nok are other names of NoError and Error. ToString() (written in the logs) of a
    /// value with two names returns the one Enum's binary search lands on, so NoError and Error
    /// are placed where it lands: check it again when a name is added.
    /// </summary>
    public enum ErrorType
    {
        NoError = 0,
        Ok = NoError,
        Warning = 1,
        Nok = Error,
        Error = 2,
        Critical = 3
    }
}
