/*
 * Holds two strings set together; callers use them as range corners.
 */
namespace Tools
{
	class ExcelCell
	{
		public string Column { get; set; }
		public string Row { get; set; }
		public void ChangeCell(string x_strCol, string x_strRow)
		{
			Column = x_strCol;
			Row = x_strRow;
		}
	}
}
