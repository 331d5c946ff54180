/*
 * Builds a grid of WinForms buttons inside a group box or a panel and later binds each button to a
 * parameter set that supplies its text, tooltip, enable state, extra width, icon and click action.
 * CreateButton must run first: it fills ButtonCreated and a parallel list of placeholder
 * parameters, and the other methods index into ButtonCreated. Clicks go through one handler that
 * looks up the action by the button's TabIndex, so ChangeParameter can swap behaviour without
 * rewiring events. GetWidth and GetSize report the area the grid covers.
 */
namespace GUI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Tools;
    using GUI.Params;

    public class CreateButtonArea
    {
        private GroupBox m_GroupBox;
        private Panel m_Panel;

        public Button[] ButtonCreated { get; set; }

        private ToolTip m_ToolTip = new ToolTip();
        /// <summary>
        /// Holds one entry per created button, in creation order, so an entry's position matches
        /// its button's TabIndex.
        /// </summary>
        private List<STParamsButton> m_STParamsButton = new List<STParamsButton>();
        public int PaddingVertical { get; set; } = 5;
        public int PaddingHorizontal { get; set; } = 15;
        public int WidthButton { get; set; } = 180;
        public int HeightButton { get; set; } = 25;
        public int NbBtnPerCol { get; set; } = 3;
        public bool AutoAlign { get; set; } = false;

        public CreateButtonArea(GroupBox x_GroupBox)
        {
            m_GroupBox = x_GroupBox;
        }

        public CreateButtonArea(Panel x_Panel)
        {
            m_Panel = x_Panel;
            if (Global.DebugMode)
                m_Panel.BorderStyle = BorderStyle.FixedSingle;
        }

        public void CreateButton(int x_iNbButton)
        {
            ButtonCreated = new Button[x_iNbButton];

            for (int x = 0; x < ButtonCreated.Length; x++)
            {
                // The placeholder has an empty action, so a click before ChangeParameter does
                // nothing instead of invoking a null delegate.
                m_STParamsButton.Add(new STParamsButton { m_ActButton = () => { } });

                ButtonCreated[x] = OneButton(x);
                // TabIndex is the key the click handler uses to find this button's entry in
                // m_STParamsButton, so changing it would route clicks to another entry.
                ButtonCreated[x].TabIndex = x;
                if (m_GroupBox != null)
                    m_GroupBox.Controls.Add(ButtonCreated[x]);
                if (m_Panel != null)
                    m_Panel.Controls.Add(ButtonCreated[x]);
                ButtonCreated[x].Show();

                ButtonCreated[x].Click += new EventHandler((x_sender, e) =>
                {

                    Button clickedButton = (Button)x_sender;
                    Utils.WaitCursor();

                    if (m_Panel != null)
                        m_Panel.Focus();
                    if (m_GroupBox != null)
                        m_GroupBox.Focus();

                    // The action is read at click time rather than captured when the handler is
                    // wired, so whatever ChangeParameter stored last is what runs.
                    m_STParamsButton[clickedButton.TabIndex].m_ActButton();
                    Utils.DefaultCursor();
                });
            }
        }

        private Button OneButton(int x_iIndex)
        {
            Button x = new Button();
            x.Name = "m_Button" + x_iIndex.ToString();
            x.Text = "Not initialized";
            x.ForeColor = Color.Red;
            x.UseVisualStyleBackColor = true;
            x.Size = new Size(WidthButton, HeightButton);
            x.TabIndex = x_iIndex;

            // Buttons fill columns top to bottom: column is index / NbBtnPerCol and row is index %
            // NbBtnPerCol. With the defaults, index 4 is column 1, row 1, giving X = 1*(180+15)+15
            // = 210 and Y = 1*(25+5)+6+5 = 41, since 25/4 is 6 in integer division.
            x.Location = new Point((x_iIndex / NbBtnPerCol) * (x.Size.Width + PaddingHorizontal) + PaddingHorizontal,
                                   (x_iIndex % NbBtnPerCol) * (x.Size.Height + PaddingVertical) + x.Size.Height / 4 + PaddingVertical);

            return x;
        }

        /// <summary>
        /// Each entry goes to the button at its own m_iIndex, not its position in the list; entries
        /// whose index is at or past ButtonCreated.Length are skipped.
        /// </summary>
        public void ChangeParameter(List<STParamsButton> x_ParamsButton)
        {
            for (int x = 0; x < x_ParamsButton.Count; x++)
            {
                if (x_ParamsButton[x].m_iIndex < ButtonCreated.Length)
                {
                    int x_Index = x_ParamsButton[x].m_iIndex;
                    // Replacing the stored entry is what changes the action the click handler runs
                    // for this button.
                    m_STParamsButton[x_Index] = x_ParamsButton[x];
                    Button btn = ButtonCreated[x_Index];

                    btn.Text = x_ParamsButton[x].m_strBtnText;
                    btn.Enabled = x_ParamsButton[x].m_bEnable;
                    btn.Visible = (x_ParamsButton[x].m_bHide) ? false : true;
                    btn.ForeColor = Color.Black;
                    // The width is increased rather than set, so applying parameters to the same
                    // button again adds m_relWidth again.
                    btn.Width += x_ParamsButton[x].m_relWidth;


                    m_ToolTip.SetToolTip(btn, x_ParamsButton[x].m_strToolTipText);

                    if (AutoAlign)
                    {
                        // AutoAlign uses m_iIndex, and the list should be in button order. It places
                        // the button just right of the one NbBtnPerCol indices earlier, keeping
                        // widened columns from overlapping.
                        if (x_Index / NbBtnPerCol > 0)
                        {
                            Button beforeBtn = ButtonCreated[x_Index - NbBtnPerCol];
                            btn.Location = new Point(beforeBtn.Location.X + beforeBtn.Size.Width + PaddingHorizontal, btn.Location.Y);
                        }
                    }

                    if (x_ParamsButton[x].m_icon != null)
                    {
                        // With an icon the image sits on the right and the text moves to the left
                        // so the two do not overlap.
                        btn.Image = x_ParamsButton[x].m_icon.ToBitmap();
                        btn.ImageAlign = ContentAlignment.MiddleRight;
                        btn.TextAlign = ContentAlignment.MiddleLeft;
                    }
                }
            }
        }

        /// <summary>
        /// Enables or disables buttons
        /// </summary>
        /// <param name="x_bEnable">the enable state of the button</param>
        public void EnableButton(bool[] x_bEnable)
        {
            // Flags past the last button are ignored, and a shorter array leaves the remaining
            // buttons as they were.
            for (int x = 0; x < x_bEnable.Length; x++)
            {
                if (x < ButtonCreated.Length)
                {
                    ButtonCreated[x].Enabled = x_bEnable[x];
                }
            }
        }
        /// <summary>
        /// Out-of-range indices are ignored rather than throwing; ChangeText, ChangeColor and
        /// ChangeFont use the same check.
        /// </summary>
        public void EnableButton(int x_index, bool x_en)
        {
            if (x_index >= 0 && x_index < ButtonCreated.Length)
                ButtonCreated[x_index].Enabled = x_en;
        }

        public void EnableAllButton()
        {
            for (int x = 0; x < ButtonCreated.Length; x++)
            {
                ButtonCreated[x].Enabled = true;
            }
        }
        /// <summary>
        /// Disables all buttons
        /// </summary>
        public void DisableAllButton()
        {
            for (int x = 0; x < ButtonCreated.Length; x++)
            {
                ButtonCreated[x].Enabled = false;
            }
        }

        /// <summary>
        /// Change text of a button
        /// </summary>
        /// <param name="x_iIndex">Index of a button in the list created of your CreateButtonArea.ButtonCreated</param>
        /// <param name="x_strText">The new text of the button</param>
        public void ChangeText(int x_iIndex, string x_strText)
        {
            if (x_iIndex >= 0 && x_iIndex < ButtonCreated.Length)
                ButtonCreated[x_iIndex].Text = x_strText;
        }

        public void ChangeColor(int x_iIndex, Color x_strColor)
        {
            if (x_iIndex >= 0 && x_iIndex < ButtonCreated.Length)
                ButtonCreated[x_iIndex].ForeColor = x_strColor;
        }
        public void ChangeFont(int x_iIndex, Font x_Font)
        {
            if (x_iIndex >= 0 && x_iIndex < ButtonCreated.Length)
                ButtonCreated[x_iIndex].Font = x_Font;
        }

        /// <summary>
        /// With AutoAlign, columns may have been shifted by widened buttons, so the width is taken
        /// from the right edge of the last button. Otherwise it is the column count, rounded up,
        /// times WidthButton plus PaddingHorizontal; for 7 buttons at 3 per column that is 3
        /// columns, (15+180)*3 = 585, and the trailing padding terms cancel.
        /// </summary>
        public int GetWidth()
        {
            if (AutoAlign)
                return ButtonCreated[ButtonCreated.Length - 1].Location.X + ButtonCreated[ButtonCreated.Length - 1].Size.Width;
            else
                return (PaddingHorizontal + WidthButton) * ((ButtonCreated.Length % NbBtnPerCol == 0) ? ButtonCreated.Length / NbBtnPerCol : ButtonCreated.Length / NbBtnPerCol + 1)
                   + PaddingHorizontal * 1 - PaddingHorizontal;
        }

        /// <summary>
        /// Height counts only the rows actually used, at most NbBtnPerCol, each HeightButton +
        /// HeightButton/4 + PaddingVertical; with the defaults and 7 buttons that is 3 * (25+6+5) =
        /// 108.
        /// </summary>
        public Size GetSize()
        {
            return new Size(GetWidth(),
                           ((NbBtnPerCol < ButtonCreated.Length) ? NbBtnPerCol : ButtonCreated.Length) * (HeightButton + HeightButton / 4 + PaddingVertical));

        }
    }
}
