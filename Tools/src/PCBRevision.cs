using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tools.CustomMessage;

namespace Tools.PCBRevision
{
    /// <summary>
    /// Parts of a PCBA name of standard syntax DPNCAAA_BB_CCD: board prefix (letters) and board
    /// number AAA, PCB revision BB, PCBA revision CC and its letter D (e.g. DPNC123_01_02B).
    /// A name also parses with one-digit revisions, lower case letters or a trailing "_..." part;
    /// it then differs from PCBAFullName, its rebuilt standard form.
    /// </summary>
    public class PCBStruct
    {
        /// <summary>
        /// Prefix, board number, PCB revision, PCBA revision number, PCBA revision letter, rest
        /// </summary>
        private static readonly Regex m_regexName = new Regex(@"^([A-Za-z]+)(\d+)_(\d{1,2})_(\d{1,2})([A-Za-z])(_.*)?$");

        /// <summary>
        /// Parse a PCBA name
        /// </summary>
        /// <param name="x_strPCBAName">PCBA name</param>
        public PCBStruct(string x_strPCBAName)
        {
            Match l_match = m_regexName.Match(x_strPCBAName ?? "");
            IsValid = l_match.Success;
            if (IsValid)
            {
                BoardName = l_match.Groups[1].Value.ToUpper() + l_match.Groups[2].Value;
                PCBNumber = l_match.Groups[2].Value;
                PCBMajRev = l_match.Groups[3].Value.PadLeft(2, '0');
                PCBARev = l_match.Groups[4].Value.PadLeft(2, '0') + l_match.Groups[5].Value.ToUpper();
            }
        }

        /// <summary>
        /// The name follows the syntax (see PCBAFullName for the standard form)
        /// </summary>
        public bool IsValid { get; }

        /// <summary>
        /// Board number AAA
        /// </summary>
        public string PCBNumber { get; } = "";

        /// <summary>
        /// PCB revision BB
        /// </summary>
        public string PCBMajRev { get; } = "";

        /// <summary>
        /// PCBA revision CCD
        /// </summary>
        public string PCBARev { get; } = "";

        /// <summary>
        /// Board prefix and number DPNCAAA
        /// </summary>
        internal string BoardName { get; } = "";

        /// <summary>
        /// Board folder name DPNCAAA_BB
        /// </summary>
        public string PCBFullName { get { return IsValid ? BoardName + "_" + PCBMajRev : ""; } }

        /// <summary>
        /// Standard PCBA name DPNCAAA_BB_CCD
        /// </summary>
        public string PCBAFullName { get { return IsValid ? PCBFullName + "_" + PCBARev : ""; } }

        /// <summary>
        /// First PCBA of the PCB revision (01A): its files go in the A60 folder, the others in C60_CCD
        /// </summary>
        public bool IsFirstRev { get { return PCBARev == "01A"; } }
    }

    /// <summary>
    /// Dialog choosing the revision of a PCBA among the PCBAs of the same board
    /// </summary>
    public static class PCBRevision
    {
        /// <summary>
        /// Let the user choose or increment the PCB and PCBA revisions of a PCBA
        /// </summary>
        /// <param name="x_strDefaultPCB">PCBA name proposed</param>
        /// <param name="x_db">Database holding the table PCBAssembly</param>
        /// <returns>The PCBA chosen, null if cancelled</returns>
        public static PCBStruct Show(string x_strDefaultPCB, ManageDataBase x_db)
        {
            PCBStruct l_pcbDefault = new PCBStruct(x_strDefaultPCB);
            if (!l_pcbDefault.IsValid)
            {
                MessageBox.Show("The PCBA name '" + x_strDefaultPCB + "' does not meet the standard syntax : DPNCAAA_BB_CCD.\nThe revision can't be set.",
                    "PCB revision", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // Existing PCBAs of the board. '_' is a wildcard of LIKE, so the names found are parsed
            // and kept only if they are of the same board
            DataTable l_dtPCB = x_db.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", new[] { "PCB" },
                MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", l_pcbDefault.BoardName + "_*")), ManageDataBase.Access.Read);
            List<string> l_lstNames = new List<string>();
            List<PCBStruct> l_lstExisting = new List<PCBStruct>();
            foreach (DataRow l_row in l_dtPCB.Rows.Cast<DataRow>().OrderBy(x_row => x_row[0].ToString(), StringComparer.Ordinal))
            {
                PCBStruct l_pcb = new PCBStruct(l_row[0].ToString());
                if (l_pcb.IsValid && l_pcb.BoardName == l_pcbDefault.BoardName)
                {
                    l_lstNames.Add(l_row[0].ToString());
                    l_lstExisting.Add(l_pcb);
                }
            }

            Panel l_panel = new Panel();
            l_panel.Name = "m_panel";
            Label l_lbExisting = new Label { Name = "m_lbExisting", Text = "Existing PCBAs of the board :", Location = new Point(0, 0), AutoSize = true };
            ListBox l_lbPCB = new ListBox { Name = "m_lbPCB", Location = new Point(0, 18), Size = new Size(416, 90), IntegralHeight = false };
            l_lbPCB.Items.AddRange(l_lstNames.ToArray());
            Label l_lbPCBRev = new Label { Name = "m_lbPCBRev", Text = "PCB rev.", Location = new Point(0, 119), Size = new Size(60, 20) };
            NumericUpDown l_nudPCBRev = new NumericUpDown { Name = "m_nudPCBRev", Location = new Point(62, 116), Size = new Size(50, 20), Minimum = 0, Maximum = 99 };
            Label l_lbPCBARev = new Label { Name = "m_lbPCBARev", Text = "PCBA rev.", Location = new Point(130, 119), Size = new Size(65, 20) };
            NumericUpDown l_nudPCBARev = new NumericUpDown { Name = "m_nudPCBARev", Location = new Point(197, 116), Size = new Size(50, 20), Minimum = 0, Maximum = 99 };
            ComboBox l_cbLetter = new ComboBox { Name = "m_cbLetter", Location = new Point(255, 116), Size = new Size(45, 20), DropDownStyle = ComboBoxStyle.DropDownList };
            for (char l_c = 'A'; l_c <= 'Z'; l_c++)
                l_cbLetter.Items.Add(l_c.ToString());
            Button l_btnNextPCBRev = new Button { Name = "m_btnNextPCBRev", Text = "Next PCB rev.", Location = new Point(0, 146), Size = new Size(130, 25) };
            Button l_btnNextPCBARev = new Button { Name = "m_btnNextPCBARev", Text = "Next PCBA rev.", Location = new Point(140, 146), Size = new Size(130, 25) };
            Label l_lbResult = new Label { Name = "m_lbResult", Location = new Point(0, 180), Size = new Size(416, 20) };
            l_lbResult.Font = new Font(l_lbResult.Font, FontStyle.Bold);
            l_panel.Controls.AddRange(new Control[] { l_lbExisting, l_lbPCB, l_lbPCBRev, l_nudPCBRev, l_lbPCBARev, l_nudPCBARev, l_cbLetter, l_btnNextPCBRev, l_btnNextPCBARev, l_lbResult });

            // The PCBA built from the revisions chosen
            Func<PCBStruct> l_funcChosen = delegate
            {
                return new PCBStruct(string.Format("{0}_{1:00}_{2:00}{3}", l_pcbDefault.BoardName, l_nudPCBRev.Value, l_nudPCBARev.Value, l_cbLetter.SelectedItem));
            };
            Action l_actRefresh = delegate
            {
                string l_strName = l_funcChosen().PCBAFullName;
                l_lbResult.Text = l_strName + (l_lstExisting.Any(x_pcb => x_pcb.PCBAFullName == l_strName) ? "  (already exists)" : "");
            };
            Action<PCBStruct> l_actSet = delegate (PCBStruct x_pcb)
            {
                l_nudPCBRev.Value = int.Parse(x_pcb.PCBMajRev);
                l_nudPCBARev.Value = int.Parse(x_pcb.PCBARev.Substring(0, 2));
                l_cbLetter.SelectedItem = x_pcb.PCBARev.Substring(2);
            };

            l_actSet(l_pcbDefault);
            l_actRefresh();
            l_nudPCBRev.ValueChanged += delegate { l_actRefresh(); };
            l_nudPCBARev.ValueChanged += delegate { l_actRefresh(); };
            l_cbLetter.SelectedIndexChanged += delegate { l_actRefresh(); };
            // Choosing an existing PCBA starts from its revisions
            l_lbPCB.SelectedIndexChanged += delegate
            {
                if (l_lbPCB.SelectedIndex >= 0)
                    l_actSet(l_lstExisting[l_lbPCB.SelectedIndex]);
            };
            // Next PCB revision: one more than the highest one, first PCBA revision 01A
            l_btnNextPCBRev.Click += delegate
            {
                int l_iMax = l_lstExisting.Select(x_pcb => int.Parse(x_pcb.PCBMajRev)).DefaultIfEmpty((int)l_nudPCBRev.Value).Max();
                l_actSet(new PCBStruct(string.Format("{0}_{1:00}_01A", l_pcbDefault.BoardName, Math.Min(99, l_iMax + 1))));
            };
            // Next PCBA revision: one more than the highest one of the PCB revision chosen, letter A
            l_btnNextPCBARev.Click += delegate
            {
                int l_iMax = l_lstExisting.Where(x_pcb => int.Parse(x_pcb.PCBMajRev) == l_nudPCBRev.Value)
                    .Select(x_pcb => int.Parse(x_pcb.PCBARev.Substring(0, 2))).DefaultIfEmpty(0).Max();
                l_actSet(new PCBStruct(string.Format("{0}_{1:00}_{2:00}A", l_pcbDefault.BoardName, l_nudPCBRev.Value, Math.Min(99, l_iMax + 1))));
            };

            PCBStruct l_pcbResult = null;
            using (Form l_form = DialogBuilder.Create("PCBRevision", "PCB revision", "Choose the revision of the PCBA of the board " + l_pcbDefault.BoardName,
                MessageBoxIcon.Question, l_panel, 200, DialogResult.OK, DialogResult.Cancel))
            {
                if (l_form.ShowDialog() == DialogResult.OK)
                    l_pcbResult = l_funcChosen();
            }
            return l_pcbResult;
        }
    }
}
