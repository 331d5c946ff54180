using System.Drawing;
using System.Windows.Forms;
using Tools;

namespace GUI
{
    /// <summary>
    /// Panel showing the case (package) of a part number: case name, pin number, Jedec name and
    /// footprint.
    /// </summary>
    public class InfoCase : UserControl
    {
        private Label[] m_lbTitles;
        private Label[] m_lbValues;
        /// <summary>
        /// Fields of the Case table shown after the case name.
        /// </summary>
        private readonly string[] m_strCaseFields = new string[] { "Pin Number", "Jedec Name", "Allegro_PCB_Footprint" };

        /// <summary>
        /// Case of the part number given to Init, "" when it has none.
        /// </summary>
        public string Case { get; private set; } = "";

        public InfoCase() : base()
        {
            string[] l_strTitles = new string[] { "Case :", "Pin Number :", "Jedec Name :", "Footprint :" };
            m_lbTitles = new Label[l_strTitles.Length];
            m_lbValues = new Label[l_strTitles.Length];
            SuspendLayout();
            for (int i = 0; i < l_strTitles.Length; i++)
            {
                m_lbTitles[i] = new Label() { AutoSize = true, Text = l_strTitles[i], Name = "m_lbTitle" + i };
                m_lbTitles[i].Font = new Font(m_lbTitles[i].Font, FontStyle.Bold);
                m_lbValues[i] = new Label() { AutoSize = true, Text = "", Name = "m_lbValue" + i };
                Controls.Add(m_lbTitles[i]);
                Controls.Add(m_lbValues[i]);
            }
            Name = "InfoCase";
            Size = new Size(246, 90);
            ResumeLayout(false);
            AutoResize();
        }

        /// <summary>
        /// Reads the case of x_strPartNumber and its details.
        /// </summary>
        public void Init(ManageDataBase x_DataBase, string x_strPartNumber)
        {
            RequestSimplifier l_RequestSimplifier = new RequestSimplifier(x_DataBase);
            Case = l_RequestSimplifier.DataPartNumber(x_strPartNumber, "Case");
            m_lbValues[0].Text = Case;
            for (int i = 0; i < m_strCaseFields.Length; i++)
            {
                m_lbValues[i + 1].Text = Case == "" ? "" : l_RequestSimplifier.DataCase(Case, m_strCaseFields[i]);
            }
            AutoResize();
        }

        /// <summary>
        /// One line per title, the values aligned after the widest title; the panel keeps its
        /// width when that is wider than the text.
        /// </summary>
        public void AutoResize()
        {
            int l_iWidthTitle = 0, l_iWidthValue = 0, l_iY = 3;
            foreach (Label l_lb in m_lbTitles) if (l_lb.Width > l_iWidthTitle) l_iWidthTitle = l_lb.Width;
            for (int i = 0; i < m_lbTitles.Length; i++)
            {
                m_lbTitles[i].Location = new Point(0, l_iY);
                m_lbValues[i].Location = new Point(l_iWidthTitle + 5, l_iY);
                if (m_lbValues[i].Width > l_iWidthValue) l_iWidthValue = m_lbValues[i].Width;
                l_iY += m_lbTitles[i].Height + 5;
            }
            Size = new Size(System.Math.Max(Width, l_iWidthTitle + 5 + l_iWidthValue), l_iY);
        }
    }
}
