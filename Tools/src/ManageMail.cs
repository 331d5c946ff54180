/*
 * Builds a mailto URI from the recipients, subject and body, and passes it to Utils.ShellOpen. Cc
 * entries that also appear in the To list are dropped, and subject and body are URI-escaped while
 * addresses are not. Any exception is reported in a message box rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;

namespace Tools
{
    public static class ManageMail
    {
        public static void Init(MailingParams x_mailingParams)
        {
        }

        public static void SendMail(string x_fromMailAddr, string x_toMailAddr, string x_ccMailAddr, string x_subject, string x_body)
        {
            try
            {
                string toString = "mailto:" + x_toMailAddr;
                if (!string.IsNullOrEmpty(x_ccMailAddr))
                {
                    string[] toList = x_toMailAddr.Split(';');
                    // Entries are compared as exact strings after splitting on ';'; for example,
                    // To "a;b" and Cc "b;c" leave Cc as "c".
                    x_ccMailAddr = string.Join(";", x_ccMailAddr.Split(';').Where(x_strCc => !toList.Contains(x_strCc)));

                    // An empty entry of the Cc list leaves a doubled ';'; this collapses one doubled
                    // ';' per pair but not longer runs.
                    x_ccMailAddr = x_ccMailAddr.Replace(";;", ";");

                    // An empty first Cc entry joins back as a leading ';', such as ";c", which is
                    // stripped here.
                    if (x_ccMailAddr.StartsWith(";"))
                        x_ccMailAddr = x_ccMailAddr.Remove(0, 1);

                    // When Cc is present it takes the '?' separator, so Subject and Body follow
                    // with '&'.
                    toString += "?Cc=" + x_ccMailAddr;
                    toString += "&Subject=" + System.Uri.EscapeDataString(x_subject);
                    toString += "&Body=" + System.Uri.EscapeDataString(x_body);
                }
                else
                {
                    toString += "?Subject=" + System.Uri.EscapeDataString(x_subject);
                    toString += "&Body=" + System.Uri.EscapeDataString(x_body);
                }

                System.Diagnostics.ProcessStartInfo x_psi = new System.Diagnostics.ProcessStartInfo(toString);

                x_psi.UseShellExecute = true;

                Utils.ShellOpen(x_psi.FileName);
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // The inner message is appended with no separator.
                if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                    msg += ex.InnerException.Message;

                MessageBox.Show("Mail Subject = [" + x_subject + "]\nException:\n" + msg, "Error when sending mail to '" + x_toMailAddr + "'");
            }
        }
    }
}
