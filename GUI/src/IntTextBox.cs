using System;
using System.Windows.Forms;

namespace GUI
{
    /// <summary>
    /// Text box for a whole number: only digits and a leading minus can be typed.
    /// </summary>
    public class IntTextBox : TextBox
    {
        /// <summary>
        /// Called when the typed number is negative.
        /// </summary>
        public Action m_ActNegativeValue = () => { };

        /// <summary>
        /// The number typed, 0 when the box holds none.
        /// </summary>
        public int iValue
        {
            get
            {
                int l_iValue;
                return int.TryParse(Text, out l_iValue) ? l_iValue : 0;
            }
            set { Text = value.ToString(); }
        }

        public IntTextBox() : base()
        {
            KeyPress += (sender, x_KeyPressed) =>
            {
                // Control keys (back space, copy, paste...) stay allowed.
                if (!char.IsDigit(x_KeyPressed.KeyChar) && !char.IsControl(x_KeyPressed.KeyChar) && x_KeyPressed.KeyChar != '-')
                    x_KeyPressed.Handled = true;
            };
            TextChanged += (sender, e) =>
            {
                if (iValue < 0) m_ActNegativeValue();
            };
        }
    }
}
