using Excel = Microsoft.Office.Interop.Excel;

namespace Tools
{
	public partial class ManageExcel
	{
		/// <summary>
		/// Draws thin continuous borders around every cell between two cells
		/// </summary>
		/// <param name="x_strCell1">First cell of the range (e.g. "A3")</param>
		/// <param name="x_strCell2">Last cell of the range</param>
		private void SetBorder(string x_strCell1, string x_strCell2)
		{
			m_WorkSheet.Range[x_strCell1, x_strCell2].Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
		}
	}
}
