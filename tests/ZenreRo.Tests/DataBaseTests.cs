/*
 * Exercises ManageDataBase and MySQLRequestCreator directly on the test database: login, rights
 * checks, the Log table, the condition language, joins with aliases, insert ids and export/import.
 * Each test seeds rows with TestDataBase.ForceWrite under ZT_ or zt_ names and deletes them in a
 * finally block, so a failed assertion still cleans up. Global.UserAccess is shared, so every test
 * that depends on the user logs in first with TestDataBase.LogInAs. The Database collection keeps
 * these tests from running alongside the others.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Database gateway (ManageDataBase) and SQL builder (MySQLRequestCreator) against epdb.
    /// Global.UserAccess is shared: every test logs in itself, and the class runs alone.
    /// </summary>
    [Collection("Database")]
    public class DataBaseTests
    {
        /// <summary>
        /// A new connection for each test, since xUnit creates one instance per test.
        /// </summary>
        private readonly ManageDataBase m_db = TestDataBase.Create();

        /// <summary>
        /// The seeded admin (password admin) is recognised, a wrong password is not
        /// </summary>
        [Theory]
        [InlineData("admin", true)]
        [InlineData("wrong", false)]
        public void LogInChecksPassword(string x_strPassword, bool x_bExpected)
        {
            // Logging in as admin first sets the shared access before TestLogIn checks the given
            // password.
            TestDataBase.LogInAs(m_db, "admin");
            using (TestLogIn l_logIn = new TestLogIn(m_db, "admin", x_strPassword))
                Assert.Equal(x_bExpected, l_logIn.CheckUserPassword());
        }

        /// <summary>
        /// A user with only the Select right cannot update: "Access denied" and nothing changes
        /// </summary>
        [Fact]
        public void WriteRefusedWithoutRight()
        {
            // A user row with no rights given; ForceWrite inserts it whatever the current user may
            // do.
            TestDataBase.ForceWrite(m_db, MySQLRequestCreator.InsertInTable("Users", "Username=zt_reader", "MailAddress=before"));
            try
            {
                TestDataBase.LogInAs(m_db, "zt_reader");
                // Logging in loads this user's rights into the shared Global.UserAccess, and they
                // lack Update.
                Assert.False(Global.UserAccess.Update);
                int l_iRows;
                // DialogCloser records the titles of the dialogs opened while it lives.
                using (DialogCloser l_closer = new DialogCloser())
                {
                    l_iRows = m_db.SendUpdateRequest(MySQLRequestCreator.UpdateTable("Users", new[] { "MailAddress=after" },
                        MySQLRequestCreator.CreateCondition("Users", "Username", "zt_reader")), ManageDataBase.Access.Write);
                    // Exactly one dialog must appear, titled "Access denied".
                    Assert.Equal(new[] { "Access denied" }, l_closer.Titles);
                }
                // The refused update reports 0 rows, and reading back with ForceRead shows the
                // mail address still 'before'.
                Assert.Equal(0, l_iRows);
                Assert.Equal("before", m_db.SendRequest(MySQLRequestCreator.SelectInTable("Users", "MailAddress",
                    MySQLRequestCreator.CreateCondition("Users", "Username", "zt_reader")), ManageDataBase.Access.ForceRead).Rows[0][0]);
            }
            finally
            {
                TestDataBase.ForceWrite(m_db, MySQLRequestCreator.DeleteTableRowFromFieldValue("Users", "Username=zt_reader"));
            }
        }

        /// <summary>
        /// An UPDATE sent with Write on a watched table leaves its Log row (new and old value)
        /// </summary>
        [Fact]
        public void UpdateIsLogged()
        {
            TestDataBase.ForceWrite(m_db, MySQLRequestCreator.InsertInTable("PCBAssembly", "PCB=ZT_LOG", "Description=old"));
            try
            {
                TestDataBase.LogInAs(m_db, "admin");
                // Sent with Access.Write while admin is logged in, which is the path that writes a
                // Log row.
                m_db.SendRequest(MySQLRequestCreator.UpdateTable("PCBAssembly", new[] { "Description=new" },
                    MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", "ZT_LOG")), ManageDataBase.Access.Write);

                // The log row is found by its Action containing [ZT_LOG]; the leading * makes it a
                // wildcard match.
                DataTable l_log = m_db.SendRequest(MySQLRequestCreator.SelectAllInTable("Log",
                    MySQLRequestCreator.CreateCondition("Log", "Action", "*[ZT_LOG]")), ManageDataBase.Access.ForceRead);
                Assert.Equal(1, l_log.Rows.Count);
                Assert.Equal("admin", l_log.Rows[0]["User"]);
                // Comment1 holds "field: new value" and OldComment1 the value before the update.
                Assert.Equal("Description: new", l_log.Rows[0]["Comment1"]);
                Assert.Equal("old", l_log.Rows[0]["OldComment1"]);
            }
            finally
            {
                TestDataBase.ForceWrite(m_db, MySQLRequestCreator.DeleteTableRowFromFieldValue("Log", "Action=*[ZT_LOG]"));
                TestDataBase.ForceWrite(m_db, MySQLRequestCreator.DeleteTableRowFromFieldValue("PCBAssembly", "PCB=ZT_LOG"));
            }
        }

        /// <summary>
        /// Condition language on three rows whose Description is "alpha", NULL and "beta"
        /// </summary>
        [Theory]
        [InlineData("alpha", "A")]                 // equality
        [InlineData("alpha|beta", "A,C")]          // OR list
        [InlineData("!alpha", "B,C")]              // not equal (NULL included)
        [InlineData("VOID", "B")]                  // empty or NULL
        [InlineData("!VOID", "A,C")]
        [InlineData("al*", "A")]                   // wildcard
        [InlineData("*a&(!(be*))", "A")]           // AND, group, NOT group
        [InlineData("<b", "A")]                    // comparison
        [InlineData("Description=>b", "C")]        // restriction form: => is >
        public void ConditionLanguage(string x_strValue, string x_strExpected)
        {
            // The second entry is the text NULL, which is stored as a SQL NULL, as the VOID case
            // returning B shows.
            string[] l_strDescriptions = { "alpha", "NULL", "beta" };
            for (int i = 0; i < 3; i++)
                TestDataBase.ForceWrite(m_db, MySQLRequestCreator.InsertInTable("PCBAssembly", "PCB=ZT_COND_" + (char)('A' + i), "Description=" + l_strDescriptions[i]));
            try
            {
                // A value containing = is a full "Field=value" restriction and goes through the
                // array overload, as in "Description=>b". Any other value is the condition on the
                // Description field.
                string l_strCondition = x_strValue.Contains("=")
                    ? MySQLRequestCreator.CreateCondition("PCBAssembly", new[] { x_strValue })
                    : MySQLRequestCreator.CreateCondition("PCBAssembly", "Description", x_strValue);
                // The condition is ANDed with the ZT_COND_* filter so other PCBAssembly rows do
                // not count. TrimEnd removes the builder's trailing ; so that ORDER BY can be
                // appended.
                DataTable l_result = m_db.SendRequest(MySQLRequestCreator.SelectInTable("PCBAssembly", "PCB",
                    l_strCondition + " AND " + MySQLRequestCreator.CreateCondition("PCBAssembly", "PCB", "ZT_COND_*")).TrimEnd(';') + " ORDER BY `PCB`;",
                    ManageDataBase.Access.ForceRead);
                // Substring(8) keeps the letter after the 8 characters of "ZT_COND_", so ZT_COND_C
                // becomes C. For "*a&(!(be*))": alpha ends in a and does not start with be, giving
                // A; beta ends in a but starts with be; NULL matches neither, so the result is
                // "A".
                Assert.Equal(x_strExpected, string.Join(",", l_result.Rows.Cast<DataRow>().Select(x_row => x_row[0].ToString().Substring(8))));
            }
            finally
            {
                TestDataBase.ForceWrite(m_db, MySQLRequestCreator.DeleteTableRowFromFieldValue("PCBAssembly", "PCB=ZT_COND_*"));
            }
        }

        /// <summary>
        /// Workflow log list: the same table joined twice under two aliases, columns in order
        /// </summary>
        [Fact]
        public void SelectInMultitableWithAlias()
        {
            // The ForceWrite insert returns the AUTO_INCREMENT N°, used to select and delete
            // exactly this row. PreviousStatus 1 and NextStatus 2 come back as New and Verified.
            long l_id = m_db.SendInsertRequest(MySQLRequestCreator.InsertInTable("LogWorkflow", "N°=NULL", "Type=PN", "Reference=ZT_REF", "PreviousStatus=1", "NextStatus=2"),
                ManageDataBase.Access.ForceWrite);
            try
            {
                // Each Association's Alias names the real table (WorkflowStatus) behind DTRefFK_t0
                // and DTRefFK_t1, so one row joins the status table twice. A Column's second
                // number is its display position and its last string the header.
                DataTable l_result = m_db.SendRequest(MySQLRequestCreator.SelectInMultitable(new ParamsSqlList()
                {
                    Tables = new[]
                    {
                        new Table() { TableName = "LogWorkflow", Columns = new[] { new Column("Reference", 0, 100) } },
                        new Table() { TableName = "DTRefFK_t0", Columns = new[] { new Column("Workflow Status", 1, 70, "Prev. Status") } },
                        new Table() { TableName = "DTRefFK_t1", Columns = new[] { new Column("Workflow Status", 2, 70, "Next Status") } }
                    },
                    Associations = new[]
                    {
                        new Association() { TableName1 = "LogWorkflow", Field1 = "PreviousStatus", TableName2 = "DTRefFK_t0", Field2 = "ID", Alias = "WorkflowStatus" },
                        new Association() { TableName1 = "LogWorkflow", Field1 = "NextStatus", TableName2 = "DTRefFK_t1", Field2 = "ID", Alias = "WorkflowStatus" }
                    },
                    Conditions = new[] { new Condition() { Table = "LogWorkflow", Restriction = "N°=" + l_id } }
                }), ManageDataBase.Access.ForceRead);

                // The result columns carry the headers, in the order given by the display
                // positions 0, 1 and 2.
                Assert.Equal(new[] { "Reference", "Prev. Status", "Next Status" }, l_result.Columns.Cast<DataColumn>().Select(x_column => x_column.ColumnName));
                Assert.Equal(new object[] { "ZT_REF", "New", "Verified" }, l_result.Rows[0].ItemArray);
            }
            finally
            {
                TestDataBase.ForceWrite(m_db, MySQLRequestCreator.DeleteTableRowFromFieldValue("LogWorkflow", "N°=" + l_id));
            }
        }

        /// <summary>
        /// SendInsertRequest gives the AUTO_INCREMENT id of the new row
        /// </summary>
        [Fact]
        public void InsertReturnsNewId()
        {
            TestDataBase.LogInAs(m_db, "admin");
            // N°=NULL lets AUTO_INCREMENT choose the id, which SendInsertRequest returns.
            long l_id = m_db.SendInsertRequest(MySQLRequestCreator.InsertInTable("LogStock", "N°=NULL", "Action=ZT_INSERT"), ManageDataBase.Access.Write);
            try
            {
                Assert.True(l_id > 0);
                Assert.Equal("ZT_INSERT", m_db.SendRequest(MySQLRequestCreator.SelectInTable("LogStock", "Action",
                    MySQLRequestCreator.CreateCondition("LogStock", "N°", l_id.ToString())), ManageDataBase.Access.ForceRead).Rows[0][0]);
            }
            finally
            {
                // Deleted by Action rather than by id, which also removes rows left by an earlier
                // failed run.
                TestDataBase.ForceWrite(m_db, MySQLRequestCreator.DeleteTableRowFromFieldValue("LogStock", "Action=ZT_INSERT"));
            }
        }

        /// <summary>
        /// A table exported to a .sql file comes back, rows included, when the file is imported
        /// </summary>
        [Fact]
        public void ExportThenImportRestoresTable()
        {
            TestDataBase.LogInAs(m_db, "admin");
            string l_strFolder = Path.Combine(Path.GetTempPath(), "zt_export_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_strFolder);
            // A single-column VARCHAR(45) table named zt_export.
            TestDataBase.ForceWrite(m_db, MySQLRequestCreator.NewTable("zt_export", "Name", "VARCHAR(45)", true, "VOID"));
            try
            {
                // The value holds a quote, a backslash and a non-ASCII character, so the round
                // trip must carry all three unchanged. The C# literal holds a single backslash.
                TestDataBase.ForceWrite(m_db, MySQLRequestCreator.InsertInTable("zt_export", "Name=it's \\ °"));
                m_db.ExportFile(l_strFolder, new List<string>() { "zt_export" });
                // Removed with DeleteTable, so the row read afterwards can only come from the
                // import.
                TestDataBase.ForceWrite(m_db, MySQLRequestCreator.DeleteTable("zt_export"));

                // ImportFile returns true on success. The export must have written exactly one
                // .sql file into the folder.
                Assert.True(m_db.ImportFile(Directory.GetFiles(l_strFolder, "*.sql").Single()));
                Assert.Equal("it's \\ °", m_db.SendRequest(MySQLRequestCreator.SelectAllInTable("zt_export"), ManageDataBase.Access.ForceRead).Rows[0][0]);
            }
            finally
            {
                // DROP TABLE IF EXISTS works whether or not the import recreated the table.
                TestDataBase.ForceWrite(m_db, "DROP TABLE IF EXISTS `zt_export`;");
                Directory.Delete(l_strFolder, true);
            }
        }
    }
}
