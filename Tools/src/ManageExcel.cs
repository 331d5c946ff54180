/*
 * Drives one hidden Excel instance, its workbook and that workbook's first worksheet: Open creates
 * all three and Close quits and releases them, so Open must run before any other member.
 * GetAllData reads the sheet's used range into a DataTable of strings. WriteDataTable fills the
 * sheet from the top down: title block, header row, then each table appended below the used range,
 * before styling, bordering, saving, logging and optionally printing to PDF. Column letters are
 * built as one character counted from 'A', so addresses reach only column Z.
 */
using System;
using System.Data;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tools
{
	public partial class ManageExcel
	{
		private Excel.Application m_Application;
		private Excel.Workbook m_WorkBook;
		private Excel.Worksheet m_WorkSheet;
		public Excel.Worksheet WorkSheet
		{
			get { return m_WorkSheet; }
		}

		/// <summary>
		/// Both counts query the used range on every access, so they grow as WriteDataTable writes
		/// and each read reflects the rows written so far.
		/// </summary>
		private int m_iTotRow
		{
			get { return m_WorkSheet.UsedRange.Rows.Count; }
		}
		private int m_iTotCol
		{
			get { return m_WorkSheet.UsedRange.Columns.Count; }
		}

		/// <summary>
		/// Contructor
		/// </summary>
		public ManageExcel()
		{
			m_Application = null;
			m_WorkBook = null;
			m_WorkSheet = null;
		}

		/// <summary>
		/// Open an specific excel file
		/// </summary>
		/// <param name="x_strPath">Excel file path</param>
		public void Open(string x_strPath)
		{
			// DisplayAlerts off keeps Excel from raising prompts in the hidden instance; the third
			// Open argument false opens the file for writing.
			m_Application = new Excel.Application();
			m_Application.DisplayAlerts = false;
			m_Application.Visible = false;
			m_WorkBook = m_Application.Workbooks.Open(x_strPath, Type.Missing, false, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
			// Sheets is 1-based, so this takes the first worksheet.
			m_WorkSheet = m_WorkBook.Sheets[1];
		}

		/// <summary>
		/// Close an excel file
		/// </summary>
		public void Close()
		{
			m_Application.Visible = false;
			// Order matters: close the workbook and quit Excel first, then release the COM
			// references from sheet up to application.
			m_WorkBook?.Close(Type.Missing, Type.Missing, Type.Missing);
			m_Application.Quit();

			if (Marshal.IsComObject(m_WorkSheet)) Marshal.ReleaseComObject(m_WorkSheet);
			if (Marshal.IsComObject(m_WorkBook)) Marshal.ReleaseComObject(m_WorkBook);
			if (Marshal.IsComObject(m_Application)) Marshal.ReleaseComObject(m_Application);
		}

		/// <summary>
		/// Return a datatable based on an excel file
		/// </summary>
		/// <returns>Data from file</returns>
		public DataTable GetAllData(int x_startRow = 0)
		{
			DataTable dtOutput = new DataTable();

			Utils.WaitCursor();
			int iTotCol = m_iTotCol;
			// Example: x_startRow 2 on a 10-row, 3-column used range reads "A3":"C10", so iTotRow
			// is 8: one name row plus 7 data rows.
			int iTotRow = m_iTotRow - x_startRow;

			dynamic objBuffer = new object[iTotRow, iTotCol];
			string strEndCell = string.Format("{0}{1}", (char)('A' + iTotCol - 1), m_iTotRow);
			// Value2 of a multi-cell range is a 1-based 2-D object array, which replaces the array
			// allocated above.
			objBuffer = m_WorkSheet.Range[string.Format("A{0}", x_startRow + 1), strEndCell].Value2;

			for (int iCol = 1; iCol <= iTotCol; iCol++)
			{
				// The first row read becomes the column names; an empty header cell gets a
				// default name.
				dtOutput.Columns.Add(Convert.ToString((object)objBuffer[1, iCol]));
			}

			// Buffer row 2 onward becomes DataTable row 0 onward; a null cell is stored as an
			// empty string, any other value as its ToString text.
			for (int iRow = 2; iRow <= iTotRow; iRow++)
			{
				dtOutput.Rows.Add();
				for (int iCol = 1; iCol <= iTotCol; iCol++)
				{
					if (objBuffer[iRow, iCol] != null)
						dtOutput.Rows[iRow - 2][iCol - 1] = objBuffer[iRow, iCol].ToString();
					else
						dtOutput.Rows[iRow - 2][iCol - 1] = "";
				}
			}

			Utils.DefaultCursor();

			return dtOutput;
		}

		/// <summary>
		/// CheckFunc gets the first-row values of the CheckColumn columns, in that order; when it
		/// returns true, the ColorColumn columns of that row get the warning style. Both hold
		/// zero-based column indices.
		/// </summary>
		public class SetRedCell
		{
			public Func<string[], bool> CheckFunc;
			public uint[] ColorColumn { get; set; }
			public uint[] CheckColumn { get; set; }
			public SetRedCell() { }
		}

		public void WriteDataTable(DataTable[] x_DataToWrite, string x_strPath, float[] x_fColumnWidth,
			string[,] x_strTitle, ExcelHeaderStyle[] x_StyleTitle, string[] x_strHeader, ExcelStyle x_StyleHeader, ExcelStyle x_StyleHeaderTable, 
			bool x_bDuplicateToPDF, string x_strRightHeaderPDF, string x_strLeftHeaderPDF, string x_strRightFooterPDF, string x_strLeftFooterPDF,
			SetRedCell x_redCell = null)
		{
			Utils.WaitCursor();
			// Without export rights nothing is written and the access details are shown instead.
			if (Global.UserAccess.ExportFile)
			{
				ExcelCell CO_cell = new ExcelCell();

				ChangeColumnWidth(x_fColumnWidth);

				// The title range runs from A1 to the title's last column letter; example: 3 title
				// rows and 4 columns with 5 used rows gives "A1":"D8".
				CO_cell.ChangeCell("A1", ((char)(65 + (x_strTitle.GetLength(1) - 1))).ToString() + (x_strTitle.GetLength(0) + m_iTotRow).ToString());
				m_WorkSheet.Range[CO_cell.Column, CO_cell.Row].Value2 = x_strTitle;

				if (x_StyleTitle != null)
				{
					for (int iStyle = 0; iStyle < x_StyleTitle.Length; iStyle++)
					{
						// Each entry styles one title column, its zero-based ColumnIndex turned
						// into a letter, from row 1 down to the title's last row.
						ChangeStyle(((char)(65 + x_StyleTitle[iStyle].ColumnIndex)).ToString() + "1",
									   ((char)(65 + x_StyleTitle[iStyle].ColumnIndex)).ToString() + x_strTitle.GetLength(0),
									   x_StyleTitle[iStyle].Style);
					}
				}

				ExcelStyle ES_WarningStyle = new ExcelStyle();
				ES_WarningStyle.Bold = true;
				ES_WarningStyle.TextColor = System.Drawing.Color.White;
				ES_WarningStyle.UnderlineTextColor = System.Drawing.Color.Red;
				// A title row whose first cell contains "Warning" gets bold white text on a red
				// fill.
				for (int iCptRow = 0; iCptRow < x_strTitle.GetLength(0); iCptRow++)
				{
					if (x_strTitle[iCptRow, 0].Contains("Warning"))
					{
						ChangeStyle("A" + (iCptRow+1),
								   ((char)(65 + (x_strTitle.GetLength(1) + 1))).ToString() + (iCptRow+1),
								   ES_WarningStyle);
					}
				}

				// The header goes on the row m_iTotRow reports now, the last row of the used
				// range, not on a new row below it.
				CO_cell.ChangeCell("A"+ m_iTotRow, ((char)(65 + (x_strHeader.Length - 1))).ToString() + m_iTotRow);
				m_WorkSheet.Range[CO_cell.Column, CO_cell.Row].Value2 = x_strHeader;
				if (x_StyleHeader != null)
				{
					ChangeStyle(CO_cell.Column, CO_cell.Row, x_StyleHeader);
				}

				string[] strCheckFuncBuffer = null;
				bool bStoreRedCell = true;
				// Red-cell marking needs every SetRedCell member set and every index inside the
				// first table's column count; otherwise it is turned off for all tables.
				if (!(x_redCell != null && x_redCell.CheckColumn != null && x_redCell.CheckFunc != null && x_redCell.ColorColumn != null))
					bStoreRedCell = false;
				else
				{
					strCheckFuncBuffer = new string[x_redCell.CheckColumn.Length];
					for (int iCompix = 0; iCompix < x_redCell.CheckColumn.Length; iCompix++)
					{
						if (x_redCell.CheckColumn[iCompix] >= x_DataToWrite[0].Columns.Count)
						{
							bStoreRedCell = false;
							break;
						}
					}
					for (int iCompix = 0; iCompix < x_redCell.ColorColumn.Length; iCompix++)
					{
						if (x_redCell.ColorColumn[iCompix] >= x_DataToWrite[0].Columns.Count)
						{
							bStoreRedCell = false;
							break;
						}
					}
				}

				for (int iTable = 0; iTable < x_DataToWrite.Length; iTable++)
				{
					string[,] strBufferData = new string[x_DataToWrite[iTable].Rows.Count, x_DataToWrite[iTable].Columns.Count];
					// More than 26 columns would need two-letter addresses, which the
					// single-character arithmetic cannot build.
					if (x_DataToWrite[iTable].Columns.Count > 26)
					{
						throw new Exception("Columns out of range");
					}
					for (int iLin = 0; iLin < x_DataToWrite[iTable].Rows.Count; iLin++)
					{
						for (int iCol = 0; iCol < x_DataToWrite[iTable].Columns.Count; iCol++)
						{
							strBufferData[iLin, iCol] = x_DataToWrite[iTable].Rows[iLin][iCol].ToString();
						}
					}
					
					// Saved before the write because m_iTotRow grows once the table is on the
					// sheet; it keeps the table's first row for the red-cell colouring.
					int iMTR = m_iTotRow + 1;
					// CO_cell spans the table's first row across the full used width;
					// x_StyleHeaderTable is applied there.
					CO_cell.ChangeCell("A" + (m_iTotRow + 1), ((char)(65 + m_iTotCol - 1)).ToString() + (m_iTotRow + 1));
					m_WorkSheet.Range[
							"A" + (m_iTotRow + 1),
							((char)(65 + x_DataToWrite[iTable].Columns.Count - 1)).ToString() + (m_iTotRow + x_DataToWrite[iTable].Rows.Count)
					].Value2 = strBufferData;

					if (x_StyleHeaderTable != null)
					{
						ChangeStyle(CO_cell.Column, CO_cell.Row, x_StyleHeaderTable);
					}

					if (bStoreRedCell && strBufferData.GetLength(0) > 0)
					{
						for (int iCompix = 0; iCompix < strCheckFuncBuffer.Length; iCompix++)
						{
							// Only the first data row of each table is passed to CheckFunc, so the
							// decision colours one row per table; an empty table is skipped.
							strCheckFuncBuffer[iCompix] = strBufferData[0, x_redCell.CheckColumn[iCompix]];
						}

						if (x_redCell.CheckFunc(strCheckFuncBuffer))
						{
							for (int iCompix = 0; iCompix < x_redCell.ColorColumn.Length; iCompix++)
							{
								string strCell = string.Format("{0}{1}", (char)('A' + x_redCell.ColorColumn[iCompix]), iMTR);
								ChangeStyle(strCell, strCell, ES_WarningStyle);
							}
						}
					}
				}
				// The border covers everything below the title block down to the last used row.
				CO_cell.ChangeCell("A" + (x_strTitle.GetLength(0) + 1), ((char)(65 + m_iTotCol - 1)).ToString() + m_iTotRow);
				SetBorder(CO_cell.Column, CO_cell.Row);

				// Saved as an Open XML workbook (.xlsx) at x_strPath, with the log entry written
				// only after the save.
				m_WorkBook.SaveAs(x_strPath, Excel.XlFileFormat.xlOpenXMLWorkbook, Type.Missing, Type.Missing, false, false, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

				ManageLog.SetLog("Export excel file", new string[] { "Path:" + x_strPath, "Ask for PDF:" + x_bDuplicateToPDF.ToString() });

				if (x_bDuplicateToPDF)
				{
					// Landscape A4, one page wide and as many pages tall as needed.
					m_WorkSheet.PageSetup.Orientation = Excel.XlPageOrientation.xlLandscape;
					m_WorkSheet.PageSetup.PaperSize = Excel.XlPaperSize.xlPaperA4;
					m_WorkSheet.Range[CO_cell.Column, CO_cell.Row].WrapText = true;
					m_WorkSheet.Range[CO_cell.Column, CO_cell.Row].Style.VerticalAlignment = Excel.XlHAlign.xlHAlignCenter;
					m_WorkSheet.PageSetup.FooterMargin = 10;
					m_WorkSheet.PageSetup.HeaderMargin = 10;
					m_WorkSheet.PageSetup.BottomMargin = 40;
					m_WorkSheet.PageSetup.LeftMargin = 20;
					m_WorkSheet.PageSetup.RightMargin = 20;
					m_WorkSheet.PageSetup.TopMargin = 40;

					m_WorkSheet.PageSetup.Zoom = false;
					m_WorkSheet.PageSetup.FitToPagesWide = 1;
					m_WorkSheet.PageSetup.FitToPagesTall = false;
					m_WorkSheet.PageSetup.PrintGridlines = false;

					m_WorkSheet.PageSetup.RightHeader = x_strRightHeaderPDF;
					m_WorkSheet.PageSetup.LeftHeader = x_strLeftHeaderPDF;
					m_WorkSheet.PageSetup.LeftFooter = x_strLeftFooterPDF;
					m_WorkSheet.PageSetup.RightFooter = x_strRightFooterPDF;
					try
					{
						// The PDF goes next to the workbook with the extension swapped; a failure
						// only shows a message and does not stop the method.
						m_WorkBook.ExportAsFixedFormat(Excel.XlFixedFormatType.xlTypePDF
							, System.IO.Path.ChangeExtension(x_strPath, ".pdf")
							, Excel.XlFixedFormatQuality.xlQualityStandard
							, true, true, Type.Missing, Type.Missing, true, Type.Missing);
					}
					catch
					{
						MessageBox.Show("Error while creating PDF\nCheck access permissions or if the file doesn't exist\nCreate PDF manually", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			else
			{
				// The access object's text is split into lines at each colon for the detail list.
				Tools.CustomMessage.MessageDetails.Show("Access denied",
					"Sorry but you don't have the access for exporting a file", Global.UserAccess.ToString().Replace(":", ":,").Split(','), MessageBoxIcon.Error, false, MessageBoxButtons.OK);
			}
			Utils.DefaultCursor();
		}

		private void ChangeColumnWidth(float[] x_fColumnWidth)
		{
			// Entry i sets column i+1, since worksheet columns are 1-based.
			for (int iSize = 0; iSize < x_fColumnWidth.Length; iSize++)
			{
				m_WorkSheet.Columns[iSize + 1, Type.Missing].ColumnWidth = x_fColumnWidth[iSize];
			}
		}

		private void ChangeStyle(string x_strCell1, string x_strCell2, ExcelStyle x_Style)
		{
			// A null style leaves the range unchanged; a Transparent UnderlineTextColor keeps the
			// current fill and changes only the font.
			if (x_Style != null)
			{
				m_WorkSheet.Range[x_strCell1, x_strCell2].Font.Bold = x_Style.Bold;
				m_WorkSheet.Range[x_strCell1, x_strCell2].Font.Italic = x_Style.Italic;
				// ColorTranslator.ToOle converts the .NET colour to the OLE colour value Excel's
				// Color properties take.
				m_WorkSheet.Range[x_strCell1, x_strCell2].Font.Color = System.Drawing.ColorTranslator.ToOle(x_Style.TextColor);
				if (x_Style.UnderlineTextColor != System.Drawing.Color.Transparent)
				{
					m_WorkSheet.Range[x_strCell1, x_strCell2].Interior.Color = System.Drawing.ColorTranslator.ToOle(x_Style.UnderlineTextColor);
				}
			}
		}
	}
}
