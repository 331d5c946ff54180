/*
 * Runs the main form as the application's message loop; any exception escaping that loop is caught
 * and shown with its message and stack trace before the program exits.
 */
using System;
using System.Windows.Forms;

namespace ZenreRo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Application.Run(new MainForm());
            }
            catch (Exception x_ex)
            {
                MessageBox.Show($"Major Exception: {x_ex.Message}.\n{x_ex.StackTrace}", "Exception Error");
            }
        }
    }
}
