using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Tools.CustomMessage
{
    /// <summary>
    /// Builds the plain form shared by the dialogs of this namespace: an icon, a text, one control
    /// and a row of buttons. Each button carries its DialogResult, so a click closes the dialog.
    /// </summary>
    internal static class DialogBuilder
    {
        /// <summary>
        /// Client width of every dialog
        /// </summary>
        internal const int m_iWidth = 440;

        /// <summary>
        /// Space around and between the controls
        /// </summary>
        internal const int m_iMargin = 12;

        /// <summary>
        /// Size of one button of the bottom row
        /// </summary>
        private static readonly Size m_sizeButton = new Size(80, 25);

        /// <summary>
        /// Create the dialog form
        /// </summary>
        /// <param name="x_strName">Form name (used to find the open dialog)</param>
        /// <param name="x_strTitle">Title bar text</param>
        /// <param name="x_strText">Text shown at the top</param>
        /// <param name="x_icon">Icon shown on the left of the text</param>
        /// <param name="x_content">Control placed under the text (may be null)</param>
        /// <param name="x_iContentHeight">Height of that control</param>
        /// <param name="x_results">One button per result, the first one is the default button</param>
        /// <returns>The form, not shown</returns>
        internal static Form Create(string x_strName, string x_strTitle, string x_strText, MessageBoxIcon x_icon,
            Control x_content, int x_iContentHeight, params DialogResult[] x_results)
        {
            Form l_form = new Form();
            l_form.Name = x_strName;
            l_form.Text = x_strTitle ?? "";
            l_form.FormBorderStyle = FormBorderStyle.FixedDialog;
            l_form.StartPosition = FormStartPosition.CenterScreen;
            l_form.MinimizeBox = false;
            l_form.MaximizeBox = false;
            l_form.ShowInTaskbar = false;

            // Positions are computed first and the size set before adding the controls, so the
            // anchors keep their distance to the borders
            Icon l_icon = GetIcon(x_icon);
            int l_iLeft = m_iMargin + (l_icon != null ? 32 + m_iMargin : 0);
            Size l_sizeText = TextRenderer.MeasureText(x_strText ?? "", l_form.Font, new Size(m_iWidth - l_iLeft - m_iMargin, 0), TextFormatFlags.WordBreak);
            int l_iTop = m_iMargin + Math.Max(l_icon != null ? 32 : 0, l_sizeText.Height) + m_iMargin;
            int l_iButtonTop = l_iTop + (x_content != null ? x_iContentHeight + m_iMargin : 0);
            l_form.ClientSize = new Size(m_iWidth, l_iButtonTop + m_sizeButton.Height + m_iMargin);

            if (l_icon != null)
            {
                PictureBox l_pbIcon = new PictureBox();
                l_pbIcon.Name = "m_pbIcon";
                l_pbIcon.Image = l_icon.ToBitmap();
                l_pbIcon.Location = new Point(m_iMargin, m_iMargin);
                l_pbIcon.Size = new Size(32, 32);
                l_form.Controls.Add(l_pbIcon);
            }

            Label l_lbText = new Label();
            l_lbText.Name = "m_lbText";
            l_lbText.Text = x_strText ?? "";
            l_lbText.Location = new Point(l_iLeft, m_iMargin);
            l_lbText.Size = new Size(m_iWidth - l_iLeft - m_iMargin, l_sizeText.Height);
            l_form.Controls.Add(l_lbText);

            if (x_content != null)
            {
                x_content.Location = new Point(m_iMargin, l_iTop);
                x_content.Size = new Size(m_iWidth - 2 * m_iMargin, x_iContentHeight);
                x_content.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                l_form.Controls.Add(x_content);
            }

            // Buttons are right aligned, in the given order
            int l_iRight = m_iWidth - m_iMargin;
            for (int i = x_results.Length - 1; i >= 0; i--)
            {
                Button l_btn = new Button();
                l_btn.Name = "m_btn" + x_results[i];
                l_btn.Text = x_results[i].ToString();
                l_btn.DialogResult = x_results[i];
                l_btn.Size = m_sizeButton;
                l_btn.Location = new Point(l_iRight - m_sizeButton.Width, l_iButtonTop);
                l_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                l_form.Controls.Add(l_btn);
                l_iRight -= m_sizeButton.Width + 6;

                if (i == 0)
                    l_form.AcceptButton = l_btn;
                // Escape gives Cancel when there is such a button, else the single button
                if (x_results[i] == DialogResult.Cancel || x_results.Length == 1)
                    l_form.CancelButton = l_btn;
            }
            return l_form;
        }

        /// <summary>
        /// Add a button on the left of the button row
        /// </summary>
        /// <param name="x_form">Form created by Create</param>
        /// <param name="x_strName">Button name</param>
        /// <param name="x_strText">Button text</param>
        /// <param name="x_iWidth">Button width</param>
        /// <returns>The button</returns>
        internal static Button AddLeftButton(Form x_form, string x_strName, string x_strText, int x_iWidth)
        {
            Button l_btn = new Button();
            l_btn.Name = x_strName;
            l_btn.Text = x_strText;
            l_btn.Size = new Size(x_iWidth, m_sizeButton.Height);
            l_btn.Location = new Point(m_iMargin, x_form.ClientSize.Height - m_iMargin - m_sizeButton.Height);
            l_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            x_form.Controls.Add(l_btn);
            return l_btn;
        }

        /// <summary>
        /// Buttons of a MessageBoxButtons value, in MessageBox order
        /// </summary>
        /// <param name="x_buttons">Buttons</param>
        /// <returns>Result of each button</returns>
        internal static DialogResult[] GetResults(MessageBoxButtons x_buttons)
        {
            switch (x_buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                default:
                    return new[] { DialogResult.OK };
            }
        }

        /// <summary>
        /// System icon of a MessageBoxIcon value
        /// </summary>
        /// <param name="x_icon">MessageBox icon</param>
        /// <returns>The icon, null for None</returns>
        internal static Icon GetIcon(MessageBoxIcon x_icon)
        {
            switch (x_icon)
            {
                case MessageBoxIcon.Error:
                    return SystemIcons.Error;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                case MessageBoxIcon.Warning:
                    return SystemIcons.Warning;
                case MessageBoxIcon.Information:
                    return SystemIcons.Information;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Message box with a list of details that can be expanded
    /// </summary>
    public static class MessageDetails
    {
        /// <summary>
        /// Height of the details list
        /// </summary>
        private const int m_iDetailsHeight = 150;

        /// <summary>
        /// Show the message and wait for the user
        /// </summary>
        /// <param name="x_strTitle">Title</param>
        /// <param name="x_strText">Message</param>
        /// <param name="x_strDetails">Details, one per line</param>
        /// <param name="x_icon">Icon</param>
        /// <param name="x_bDetailsExpanded">Details shown at opening</param>
        /// <param name="x_buttons">Buttons</param>
        /// <returns>The button pressed, None when too many messages are already opened</returns>
        public static DialogResult Show(string x_strTitle, string x_strText, string[] x_strDetails, MessageBoxIcon x_icon = MessageBoxIcon.Information,
            bool x_bDetailsExpanded = false, MessageBoxButtons x_buttons = MessageBoxButtons.OK)
        {
            DialogResult l_result = DialogResult.None;
            if (Global.MessageDetailsOpened < Global.MaxMessageDetails)
            {
                Global.AddMessageDetails(true);
                using (Form l_form = CreateForm(x_strTitle, x_strText, x_strDetails, x_icon, x_bDetailsExpanded, x_buttons))
                {
                    l_result = l_form.ShowDialog();
                }
                Global.AddMessageDetails(false);
            }
            return l_result;
        }

        /// <summary>
        /// Show the message without waiting for the user
        /// </summary>
        /// <param name="x_strTitle">Title</param>
        /// <param name="x_strText">Message</param>
        /// <param name="x_strDetails">Details, one per line</param>
        /// <param name="x_icon">Icon</param>
        /// <param name="x_bDetailsExpanded">Details shown at opening</param>
        public static void ShowAsync(string x_strTitle, string x_strText, string[] x_strDetails, MessageBoxIcon x_icon, bool x_bDetailsExpanded)
        {
            if (Global.MessageDetailsOpened < Global.MaxMessageDetails)
            {
                Form l_form = CreateForm(x_strTitle, x_strText, x_strDetails, x_icon, x_bDetailsExpanded, MessageBoxButtons.OK);
                Global.AddMessageDetails(true);
                l_form.FormClosed += delegate { Global.AddMessageDetails(false); };
                l_form.Show();
            }
        }

        /// <summary>
        /// Create the message form: the details list is hidden or shown by the button 'Details'
        /// </summary>
        private static Form CreateForm(string x_strTitle, string x_strText, string[] x_strDetails, MessageBoxIcon x_icon,
            bool x_bDetailsExpanded, MessageBoxButtons x_buttons)
        {
            bool l_bHasDetails = x_strDetails != null && x_strDetails.Length > 0;
            ListBox l_lbDetails = null;
            if (l_bHasDetails)
            {
                l_lbDetails = new ListBox();
                l_lbDetails.Name = "m_lbDetails";
                l_lbDetails.HorizontalScrollbar = true;
                l_lbDetails.IntegralHeight = false;
                l_lbDetails.Items.AddRange(x_strDetails.Select(x_str => (object)(x_str ?? "")).ToArray());
            }

            Form l_form = DialogBuilder.Create("MessageDetails", x_strTitle, x_strText, x_icon, l_lbDetails, m_iDetailsHeight, DialogBuilder.GetResults(x_buttons));

            if (l_bHasDetails)
            {
                // The form is built expanded; collapsing hides the list and shrinks the form
                bool l_bExpanded = true;
                Button l_btnDetails = DialogBuilder.AddLeftButton(l_form, "m_btnDetails", "Details <<", 90);
                Action<bool> l_actExpand = delegate (bool x_bExpand)
                {
                    if (l_bExpanded == x_bExpand)
                        return;
                    l_bExpanded = x_bExpand;
                    l_lbDetails.Visible = x_bExpand;
                    l_btnDetails.Text = x_bExpand ? "Details <<" : "Details >>";
                    int l_iDelta = m_iDetailsHeight + DialogBuilder.m_iMargin;
                    l_form.ClientSize = new Size(l_form.ClientSize.Width, l_form.ClientSize.Height + (x_bExpand ? l_iDelta : -l_iDelta));
                };
                l_actExpand(x_bDetailsExpanded);
                l_btnDetails.Click += delegate { l_actExpand(!l_bExpanded); };
            }
            return l_form;
        }
    }

    /// <summary>
    /// Dialog asking the user for a text
    /// </summary>
    public static class InputMessage
    {
        /// <summary>
        /// Ask a text to the user
        /// </summary>
        /// <param name="x_strText">Question</param>
        /// <param name="x_strDefaultValue">Text proposed</param>
        /// <param name="x_strTitle">Title</param>
        /// <param name="x_bNumeric">Only digits are accepted</param>
        /// <param name="x_iMinLength">Minimum number of characters before OK can be pressed</param>
        /// <param name="x_bCancelButton">Show the button Cancel (closing the window always cancels)</param>
        /// <param name="x_bMultiline">Text on several lines</param>
        /// <param name="x_bTrim">Spaces at both ends are removed from the result</param>
        /// <returns>The text entered (string), null if cancelled</returns>
        public static object Show(string x_strText, string x_strDefaultValue, string x_strTitle, bool x_bNumeric = false, int x_iMinLength = 0,
            bool x_bCancelButton = true, bool x_bMultiline = false, bool x_bTrim = false)
        {
            object l_objResult = null;

            TextBox l_tbInput = new TextBox();
            l_tbInput.Name = "m_tbInput";
            l_tbInput.Text = x_strDefaultValue ?? "";
            l_tbInput.Multiline = x_bMultiline;
            if (x_bMultiline)
            {
                l_tbInput.AcceptsReturn = true;
                l_tbInput.ScrollBars = ScrollBars.Vertical;
            }

            DialogResult[] l_results = x_bCancelButton ? new[] { DialogResult.OK, DialogResult.Cancel } : new[] { DialogResult.OK };
            using (Form l_form = DialogBuilder.Create("InputMessage", x_strTitle, x_strText, MessageBoxIcon.None, l_tbInput, x_bMultiline ? 100 : 20, l_results))
            {
                // Without the button Cancel, Escape does nothing and only closing the window cancels
                if (!x_bCancelButton)
                    l_form.CancelButton = null;

                Button l_btnOK = (Button)l_form.Controls["m_btnOK"];
                Action l_actCheck = delegate
                {
                    l_btnOK.Enabled = l_tbInput.Text.Length >= x_iMinLength && (!x_bNumeric || l_tbInput.Text.All(char.IsDigit));
                };
                if (x_bNumeric)
                {
                    l_tbInput.KeyPress += delegate (object x_sender, KeyPressEventArgs x_e)
                    {
                        x_e.Handled = !char.IsControl(x_e.KeyChar) && !char.IsDigit(x_e.KeyChar);
                    };
                }
                l_tbInput.TextChanged += delegate { l_actCheck(); };
                l_form.Shown += delegate { l_tbInput.Focus(); l_tbInput.SelectAll(); };
                l_actCheck();

                if (l_form.ShowDialog() == DialogResult.OK)
                    l_objResult = x_bTrim ? l_tbInput.Text.Trim() : l_tbInput.Text;
            }
            return l_objResult;
        }
    }

    /// <summary>
    /// Dialog asking the user to choose one element of a list
    /// </summary>
    public static class ListMessage
    {
        /// <summary>
        /// Ask the user to choose one element
        /// </summary>
        /// <param name="x_strTitle">Title</param>
        /// <param name="x_strText">Message</param>
        /// <param name="x_strList">Elements</param>
        /// <param name="x_icon">Icon</param>
        /// <returns>Index of the element chosen, -1 if cancelled</returns>
        public static int Show(string x_strTitle, string x_strText, string[] x_strList, MessageBoxIcon x_icon)
        {
            int l_iResult = -1;

            ListBox l_lbList = new ListBox();
            l_lbList.Name = "m_lbList";
            l_lbList.HorizontalScrollbar = true;
            l_lbList.IntegralHeight = false;
            l_lbList.Items.AddRange((x_strList ?? new string[0]).Select(x_str => (object)(x_str ?? "")).ToArray());
            if (l_lbList.Items.Count > 0)
                l_lbList.SelectedIndex = 0;

            using (Form l_form = DialogBuilder.Create("ListMessage", x_strTitle, x_strText, x_icon, l_lbList, 200, DialogResult.OK, DialogResult.Cancel))
            {
                // A double click chooses the element
                l_lbList.DoubleClick += delegate
                {
                    if (l_lbList.SelectedIndex >= 0)
                        l_form.DialogResult = DialogResult.OK;
                };

                if (l_form.ShowDialog() == DialogResult.OK)
                    l_iResult = l_lbList.SelectedIndex;
            }
            return l_iResult;
        }
    }

    /// <summary>
    /// Dialog asking the user to check elements of a list
    /// </summary>
    public static class CheckListMessage
    {
        /// <summary>
        /// Ask the user to check elements, all checked or all unchecked at opening
        /// </summary>
        /// <param name="x_strTitle">Title</param>
        /// <param name="x_strText">Message</param>
        /// <param name="x_strList">Elements</param>
        /// <param name="x_bChecked">State of every element at opening</param>
        /// <returns>The elements checked, null if cancelled</returns>
        public static string[] Show(string x_strTitle, string x_strText, string[] x_strList, bool x_bChecked)
        {
            x_strList = x_strList ?? new string[0];
            return Show(x_strTitle, x_strText, x_strList, Enumerable.Repeat(x_bChecked, x_strList.Length).ToArray());
        }

        /// <summary>
        /// Ask the user to check elements
        /// </summary>
        /// <param name="x_strTitle">Title</param>
        /// <param name="x_strText">Message</param>
        /// <param name="x_strList">Elements</param>
        /// <param name="x_bChecked">State of each element at opening</param>
        /// <returns>The elements checked, null if cancelled</returns>
        public static string[] Show(string x_strTitle, string x_strText, string[] x_strList, bool[] x_bChecked)
        {
            string[] l_strResult = null;
            x_strList = x_strList ?? new string[0];

            CheckedListBox l_clbList = new CheckedListBox();
            l_clbList.Name = "m_clbList";
            l_clbList.CheckOnClick = true;
            l_clbList.IntegralHeight = false;
            for (int i = 0; i < x_strList.Length; i++)
            {
                l_clbList.Items.Add(x_strList[i] ?? "", x_bChecked != null && i < x_bChecked.Length && x_bChecked[i]);
            }

            using (Form l_form = DialogBuilder.Create("CheckListMessage", x_strTitle, x_strText, MessageBoxIcon.None, l_clbList, 200, DialogResult.OK, DialogResult.Cancel))
            {
                if (l_form.ShowDialog() == DialogResult.OK)
                {
                    List<string> l_lstChecked = new List<string>();
                    for (int i = 0; i < l_clbList.Items.Count; i++)
                    {
                        if (l_clbList.GetItemChecked(i))
                            l_lstChecked.Add(l_clbList.Items[i].ToString());
                    }
                    l_strResult = l_lstChecked.ToArray();
                }
            }
            return l_strResult;
        }
    }
}
