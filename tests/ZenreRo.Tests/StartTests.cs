/*
 * Checks the state the shared program fixture is left in after start-up. No start dialog is still
 * open, admin is signed in and the main window has five search tabs. A Part Number row written
 * straight to the database then shows in the PN tab's list.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// The program's start: login, main window and its search tabs
    /// </summary>
    [Collection("Program")]
    public class StartTests
    {
        private readonly ProgramFixture m_Program;

        public StartTests(ProgramFixture x_program)
        {
            m_Program = x_program;
        }

        [Fact]
        public void StartSignsInAndListsTheSearchTabs()
        {
            // The row is deleted before the insert so that a leftover from an earlier run cannot
            // collide on the key. The finally block deletes it again whatever the asserts do.
            const string l_strPN = "T_START_PN1";
            TestDataBase.ForceWrite(m_Program.DataBase, "DELETE FROM `PartNumber` WHERE `Part Number`='" + l_strPN + "';");
            TestDataBase.ForceWrite(m_Program.DataBase, "INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `WorkflowStatus`) VALUES ('" + l_strPN + "', 'start test', 1);");
            try
            {
                Assert.Empty(m_Program.StartDialogs);
                Assert.Equal("admin", Tools.Global.UserAccess.Username);
                string[] l_tabs = m_Program.Main.Controls.Find("m_tabControl", true).Cast<System.Windows.Forms.TabControl>().Single()
                    .TabPages.Cast<System.Windows.Forms.TabPage>().Select(x_page => x_page.Text).ToArray();
                Assert.Equal(5, l_tabs.Length);
                // RefreshList reads the table again, so the row written directly to the database
                // can appear. CurrentDataTable is then searched by its first column.
                m_Program.Main.MTabPN.RefreshList();
                Assert.Contains(l_strPN, m_Program.Main.MTabPN.GetList().CurrentDataTable.AsEnumerable().Select(x_row => x_row[0].ToString()));
            }
            finally
            {
                TestDataBase.ForceWrite(m_Program.DataBase, "DELETE FROM `PartNumber` WHERE `Part Number`='" + l_strPN + "';");
            }
        }
    }
}
