/*
 * Drives two kinds of storage cabinet, the Pater Noster ("PT") and carousels, over a serial port,
 * and manages their locations in the Stock table through ManageDataBase. Drive checks a drawer and
 * box, opens the port with settings for the cabinet type and writes an ASCII command; the carousel
 * command ends with a checksum from CarouselCRC. The other methods query Stock to export an index
 * file of PT locations (plus one carousel if chosen), find the first free drawer and box, check a
 * proposed new location, and list duplicated PT locations. Input problems are shown in message
 * boxes or returned as message strings.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using Tools.CustomMessage;

namespace Tools
{
	public class PaterNoster
	{
		#region Variables
		/// <summary>
		/// Limits used for checks: PT drawers 1..42 and PT boxes 1..12; 90 caps carousel drawers in
		/// Drive and carousel boxes in CheckNewCAStock.
		/// </summary>
		private const byte _MAX_DRAWERS = 42;
		private const byte _MAX_CAROUSEL = 90;
		private const byte _MAX_BOXES = 12;
		/// <summary>
		/// First digit of the position code in the export: 2 for PT rows, 1 for rows from any other
		/// cabinet.
		/// </summary>
		private const string _IDX_PATERNOSTER = "2";
		private const string _IDX_CAROUSEL = "1";
		/// <summary>
		/// The numeric value is the highest drawer accepted by CheckNewCAStock and scanned by
		/// getFirstEmptyCA.
		/// </summary>
		public enum CarouselSize
		{
			S90=90,
			S66=66,
			S45=45
		}

		#endregion
		/// <summary>
		/// l_cabinet "PT" selects the Pater Noster protocol and any other value the carousel one.
		/// Returns true only when the port opened and every write completed without an exception.
		/// </summary>
		public static bool Drive(string l_cabinet,string x_drawer,string x_box,string x_port)
		{
			var verif = false;
			ushort drawer = _MAX_DRAWERS;
			ushort box = _MAX_BOXES;


			// First do some checking
			if (!ushort.TryParse(x_drawer,out drawer) || (drawer < 1) || (l_cabinet == "PT" && drawer > _MAX_DRAWERS) || (drawer > _MAX_CAROUSEL))
			{
				// A failed parse leaves drawer at 0, so neither limit branch matches and the
				// generic message is shown. Example: PT with "43" gives the Pater Noster message,
				// a carousel with "91" gives the Carousel message, and "abc" gives the generic
				// one.
				if (l_cabinet == "PT" && drawer > _MAX_DRAWERS)
				{
					MessageBox.Show(string.Format("The drawer '{0}' is not compatible with the Pater Noster format (byte range = [1..{1}])",x_drawer,_MAX_DRAWERS),"Drive SM902",MessageBoxButtons.OK,MessageBoxIcon.Stop);
					return verif;
				}
				if (drawer > _MAX_CAROUSEL)
				{
					MessageBox.Show(string.Format("The drawer '{0}' is not compatible with the Carousel format (byte range = [1..{1}])",x_drawer,_MAX_CAROUSEL),"Drive SM902",MessageBoxButtons.OK,MessageBoxIcon.Stop);
					return verif;
				}
				MessageBox.Show("The drawer '"+x_drawer+ "' is not compatible with the Pater Noster/Carousel format (byte type and range >= 1","Drive SM902",MessageBoxButtons.OK,MessageBoxIcon.Stop);
				return verif;
			}

			// Only PT checks the box; for a carousel x_box is ignored.
			if ((!ushort.TryParse(x_box, out box) || (box > _MAX_BOXES || box < 1)) && (l_cabinet =="PT"))
			{
				MessageBox.Show(string.Format("The box '{0}' is not compatible with the Pater Noster format (byte range = [1..{1}])",x_box,_MAX_BOXES),"Drive SM902",MessageBoxButtons.OK,MessageBoxIcon.Stop);
				return verif;
			}

			// Then drive the two cabinet depending on protocol
			SerialPort port;
			// PT uses 2400 baud, 8 data bits, no parity and two stop bits; the carousel uses
			// 115200 baud with one stop bit.
			if(l_cabinet=="PT") port = new SerialPort(x_port,2400,Parity.None,8,StopBits.Two);
			else port = new SerialPort(x_port,115200,Parity.None,8,StopBits.One); ;
			try
			{
				port.Open();
				if (l_cabinet == "PT")
				{
					// PT gets two frames, the box with "2L" and then the drawer with "2A", each
					// ended by 0x03. The raw caller strings are sent, so a leading zero such as
					// "05" goes out as typed. The frames are sent 200 ms apart.
					var cmd = @"2L"+x_box+"\x03";
					port.Write(cmd);

					System.Threading.Thread.Sleep(200);
						
					cmd = @"2A"+x_drawer+"\x03";
					port.Write(cmd);
				}
				else
				{
					// The drawer is written as two uppercase hex digits, then the checksum of "A"
					// plus those digits, then 0x03. Example: drawer 10 gives "A0A", then its
					// checksum. The checksum is below 256, so X2 always yields two digits.
					var cmd = @"A"+drawer.ToString("X2");
					cmd = cmd + CarouselCRC(cmd).ToString("X2") + "\x03";
					port.Write(cmd);
				}
				verif = true;
			}
			catch
			{
				// Any exception from Open or Write lands here and leaves verif false.
				MessageBox.Show("The serial port '" + x_port + "' used to drive the Pater Noster / Carousel reports an error (already used or wrong port ?)","Drive SM902",MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}
			finally
			{
				// Close is called only if Open succeeded.
				if (port.IsOpen)
					port.Close();
			}

			return verif;
		}
		/// <summary>
		/// Bitwise 8-bit checksum with no lookup table: each character is XORed into the running
		/// value, then every set bit of the result XORs in a fixed constant. Only bits 0..7 are
		/// tested and all constants are below 0x100, so the result is 0..255. An empty string gives
		/// 0.
		/// </summary>
		private static int CarouselCRC(string x_str)
		{
			int crc = 0;
			for (int i = 0; i < x_str.Length;i++)
			{
				int n = x_str[i] ^ crc;
				crc = 0;
				// crc was just zeroed, so bit 0 can assign instead of XOR.
				if ((n & 0x1) == 0x1) crc = 0x5E;
				if ((n & 0x2) == 0x2) crc ^= 0xBC;
				if ((n & 0x4) == 0x4) crc ^= 0x61;
				if ((n & 0x8) == 0x8) crc ^= 0xC2;
				if ((n & 0x10) == 0x10) crc ^= 0x9D;
				if ((n & 0x20) == 0x20) crc ^= 0x23;
				if ((n & 0x40) == 0x40) crc ^= 0x46;
				if ((n & 0x80) == 0x80) crc ^= 0x8C;
			}
			return crc;
		}
		
		// Exports a sdx file to Pater Noster provider
		public static string ExportPaterNosterIndex(ManageDataBase x_db, string x_pn, string x_path=null)
		{
			// destination is the value given to CreateCondition for Cabinet/Shelf; it becomes
			// "PT|" plus the carousel ID only if the user enters one.
			string destination = "PT";
			if (x_pn.StartsWith("YEXT"))
			{
				if (MessageBox.Show("This is an external PN, do you want to associate a carousel stock list ?",
						"Export Pater Noster Index", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					var inputBox = CustomMessage.InputMessage.Show("Enter the Carousel Stock ID in Cabinet/Shelf (e.g. CA_418_01) for the stock reference(s) to be added :", "", "Add Carousel Stock", false, 0, true, false, true);
					var carouselStock = (inputBox == null) ? "" : inputBox.ToString();

					if (carouselStock.Length != 0)
						destination = "PT|" + carouselStock;
				}
			}
			// Without a path the file goes to an Export folder under the current directory, which
			// is created if missing.
			if(string.IsNullOrEmpty(x_path)) x_path = Directory.GetCurrentDirectory() + @"\Export";

			if (!Directory.Exists(x_path)) Directory.CreateDirectory(x_path);

			var path = x_path + @"\PaterNoster.sdx";

			if (File.Exists(path))
			{
				// Declining the overwrite returns null, so callers must handle a null path.
				if (MessageBox.Show("'PaterNoster.sdx' already exists, do you want to overwrite it ?",
					"Export Pater Noster Index", MessageBoxButtons.OKCancel) == DialogResult.Cancel) return null;
			}
                        
			// Joins Stock with PartNumber on Part Number to get each location with its part, case
			// and value.
			DataTable datas =
				x_db.SendRequest(
					MySQLRequestCreator.SelectInMultitable(new[]
					{
						new Table {TableName = "Stock",Columns = new[]
							{
								new Column {Field = "Cabinet/Shelf"},
								new Column {Field = "Drawer"},
								new Column {Field = "Box"}
							}
						},
						new Table {TableName = "PartNumber",Columns = new[]
							{
								new Column {Field = "Part Number"}, new Column {Field = "Case"}, new Column {Field = "Value"}
							}
						}
					},new[]
					{
						new Association {TableName1="Stock",TableName2="PartNumber",Field1="Part Number",Field2="Part Number"}
					},MySQLRequestCreator.CreateCondition("Stock","Cabinet/Shelf",destination)),ManageDataBase.Access.Read);

			var sb = new StringBuilder();

			// Header is a version line, a fixed date line and the row count, followed by one line
			// per row.
			sb.Append("@ VERSION 8.2.0\r\n");
			sb.Append("03.01.2018\r\n");
			sb.Append(datas.Rows.Count+"\r\n");
			
			foreach (DataRow stock in datas.Rows)
			{
				var type = stock["Cabinet/Shelf"].ToString() == "PT" ? _IDX_PATERNOSTER : _IDX_CAROUSEL;
				// Drawer and Box are stored as strings and padded to two digits. Example: PT
				// drawer 5 box 3 gives 20503, and carousel drawer 12 box 1 gives 11201. A
				// non-numeric value makes int.Parse throw.
				var pos = type + int.Parse((string) stock["Drawer"]).ToString("00") + int.Parse((string) stock["Box"]).ToString("00");
				var line = string.Format("\"{0}\",\"{1}\",\"{2}\",{3},F,1,1,10,0,0,\"\"\r\n", stock["Part Number"],
							stock["Value"], stock["Case"], pos);
				sb.Append(line);
			}
			// Any existing file is replaced.
			System.IO.File.WriteAllText(path, sb.ToString());

			return path;
		}
		/// <summary>
		/// Search first empty PT location
		/// </summary>
		/// <param name="x_db"></param>
		/// <returns>the first free drawer [1..42] and box, or an empty drawer if not found</returns>
		public static string[] getFirstEmptyPT(ManageDataBase x_db)
		{
			// Runs one query per drawer from 1 to 42 and returns [drawer, box] for the first
			// drawer with room.
			string[] rslt = new string[2];
			int i=1;
			
			for (; i <= _MAX_DRAWERS; i++)
			{
				var datatable = x_db.SendRequest(
					MySQLRequestCreator.SelectInTable("Stock", new[] {"Box"},
						MySQLRequestCreator.CreateCondition("Stock", new[] {"Cabinet/Shelf=PT",string.Format("Drawer={0}",i)})),ManageDataBase.Access.Read);
				rslt[0] = i.ToString();
				var occupied = datatable.Rows.Count;

				// A drawer with no rows returns box 1.
				if (occupied == 0)
				{
					rslt[1] = 1.ToString();
					return rslt;
				}

				// Drawer is full, search the next one
				if (occupied >= _MAX_BOXES) continue;
					
				// Marks each used box; values that do not parse or fall outside 1..12 are ignored.
				var boxes = new bool[_MAX_BOXES];
				foreach (DataRow line in datatable.Rows)
				{
					byte lign = 0;
					if (byte.TryParse((string)line["Box"],out lign))
					{
						if (lign > 0 && lign <= _MAX_BOXES) boxes[lign - 1] = true;
					}
				}
					
				// Fewer than 12 rows means at least one slot is unmarked, so FindIndex cannot
				// return -1. Example: boxes 1, 2 and 4 used gives index 2, so box "3".
				rslt[1] = (Array.FindIndex(boxes,(x_val) => x_val == false)+1).ToString();
				return rslt;
			}
			// When no drawer has room, drawer is "" and box stays null.
			rslt[0] = "";
			return rslt;
		}
		/// <summary>
		/// Returns null when the location is valid and free, otherwise a message. A nonzero count
		/// from GetStockIDNb yields a message listing the stock IDs it returns.
		/// </summary>
		public static string CheckNewPTStock(ManageDataBase x_db,string x_drawer,string x_box,string x_stockID)
		{
			string flaggedStockIDs = null;
			string ptStockIDs;
			int ort=0;
			if (!int.TryParse(x_drawer, out ort) || (ort > _MAX_DRAWERS) || ort < 1)
			{
					flaggedStockIDs = string.Format("PT Stock Location drawer '{0}' is not within range [1..{1}] .\nPlease select a correct drawer location...",x_drawer,_MAX_DRAWERS);
					return flaggedStockIDs;
			}
			ort = 0;
			if (!int.TryParse(x_box, out ort) || (ort > _MAX_BOXES) || ort < 1)
			{
				flaggedStockIDs = string.Format("PT Stock Location box '{0}' is not within range [1..{1}] .\nPlease select a correct box location...",x_box,_MAX_BOXES);
				return flaggedStockIDs;
			}

			var rslt = (ManageStock.GetStockIDNb(x_db, x_stockID, "PT", x_drawer, x_box, out ptStockIDs)==0);
			if (!rslt)
				flaggedStockIDs =
					"Stock Location 'PT/" + x_drawer + "/" + x_box + "' for this PN located in PT also exists in PT for PN [" + ptStockIDs + "].\nPlease select another PT location...";

			return flaggedStockIDs;
		}
		/// <summary>
		/// The drawer limit comes from x_size (66 by default) and the box limit is 90; it returns
		/// null when the location is free.
		/// </summary>
		public static string CheckNewCAStock(ManageDataBase x_db,string x_cabinet, string x_drawer,string x_box,string x_stockID,CarouselSize x_size=CarouselSize.S66)
		{
			string flaggedStockIDs = null;
			string ptStockIDs;
			int ort=0;
			if (!int.TryParse(x_drawer, out ort) || (ort > (int)x_size) || ort < 1)
			{
				flaggedStockIDs = string.Format("CA Stock Location drawer '{0}' is not within range [1..{1}] .\nPlease select a correct drawer location...",x_drawer,(int)x_size);
				return flaggedStockIDs;
			}
			ort = 0;
			if (!int.TryParse(x_box, out ort) || (ort > _MAX_CAROUSEL) || ort < 1)
			{
				flaggedStockIDs = string.Format("CA Stock Location box '{0}' is not within range [1..{1}] .\nPlease select a correct box location...",x_box,_MAX_CAROUSEL);
				return flaggedStockIDs;
			}

			var rslt = (ManageStock.GetStockIDNb(x_db, x_stockID, x_cabinet, x_drawer, x_box, out ptStockIDs)==0);
			if (!rslt)
				flaggedStockIDs =
					"Stock Location '" + x_cabinet + "/" + x_drawer + "/" + x_box + "' for this PN located in CA also exists in CA for PN [" + ptStockIDs + "].\nPlease select another location...";

			return flaggedStockIDs;
		}
		/// <summary>
		/// Search first empty Carousel location
		/// </summary>
		/// <param name="x_db"></param>
		/// <returns>the first empty drawer [1..carousel size] with box 1, or an empty drawer if not found</returns>
		public static string[] getFirstEmptyCA(ManageDataBase x_db,string x_cabinet,CarouselSize x_size=CarouselSize.S66)
		{
			// Only drawers with no rows at all count as free, so the box is always "1"; drawer is
			// "" when none is found.
			string[] rslt = new string[2];
			int i=1;
			rslt[1] = 1.ToString();
			for (; i <= (int)x_size; i++)
			{
				var datatable = x_db.SendRequest(
					MySQLRequestCreator.SelectInTable("Stock", new[] {"Box"},
						MySQLRequestCreator.CreateCondition("Stock", new[] {"Cabinet/Shelf="+x_cabinet,string.Format("Drawer={0}",i)})),ManageDataBase.Access.Read);

				if (datatable.Rows.Count == 0)
				{
					rslt[0] = i.ToString();
					return rslt;
				}
			}
			rslt[0] = "";
			return rslt;
		}
		/// <summary>
		/// Loads every PT row and asks GetStockIDNb, passing the row's own ID, whether the same
		/// drawer and box is used elsewhere. Shows a report either way and returns true only when
		/// no row is flagged.
		/// </summary>
		public static bool CheckPTStockDoublon(ManageDataBase x_db)
		{
			DataTable ptStock = x_db.SendRequest(MySQLRequestCreator.SelectAllInTable("Stock", MySQLRequestCreator.CreateCondition("Stock",new [] {"Cabinet/Shelf=PT"})),ManageDataBase.Access.Read);

			var sb = new StringBuilder();
			int errors = 0;
			foreach (DataRow row in ptStock.Rows)
			{
				string tmpStockIDs;
				var drawer = (string) row["Drawer"];
				var box = (string) row["Box"];
				var id = (int)row["ID"];

				var rslt = ManageStock.GetStockIDNb(x_db, id.ToString(), "PT", drawer, box, out tmpStockIDs) > 0;
				if (rslt)
				{
					errors++;
					sb.AppendLine("PN ["+(string)row["Part Number"]+"] at PT/"+drawer+"/"+box+" same than PN ["+tmpStockIDs+"]");
				}
			}
			if (errors>0)
				MessageBox.Show(sb.ToString(),string.Format("Error checking PT stock ({0} locations)",ptStock.Rows.Count));
			else
				MessageBox.Show(string.Format("No error found in PT stock locations ({0} locations found)",ptStock.Rows.Count),"checking PT stock");
			return errors == 0;
		}
	}
}
