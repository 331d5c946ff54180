/*
 * Puts the GUI controls (SmartSqlList, ManageFilter, ManageInsert, TableViewer) on a plain Form,
 * connects them to the test database and checks what they show and write. Rows use the GUITEST
 * prefix, and Cleanup deletes them both on construction and on disposal. Each test adds its
 * control to the shown form, sets the connection and Params describing tables, joins and
 * conditions, then loads the data with RefreshAll or Initialize. DialogAnswer answers modal
 * dialogs from a timer, so a test that raises one does not block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GUI;
using Tools;
using Xunit;

// WinForms (Mono) is not made for controls used from several threads at once: the tests of this
// assembly run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenreRo.Tests
{
    /// <summary>
    /// The GUI controls on the test database: lists, filters, insert form and table viewer. Each
    /// test writes its own GUITEST rows and removes them.
    /// </summary>
    public class GuiTests : IDisposable
    {
        /// <summary>
        /// A new connection for each test, since xUnit creates one instance per test.
        /// </summary>
        private readonly ManageDataBase m_Db = TestDataBase.Create();
        /// <summary>
        /// The host form; disposing it in Dispose also disposes the controls added to it.
        /// </summary>
        private readonly Form m_Form = new Form();

        public GuiTests()
        {
            // Runs before the test too, so rows left by an aborted run do not change the counts.
            Cleanup();
        }

        public void Dispose()
        {
            m_Form.Dispose();
            Cleanup();
        }

        private void Cleanup()
        {
            // Stock rows go first, then the part numbers they name, then the part types.
            TestDataBase.ForceWrite(m_Db, "DELETE FROM `Stock` WHERE `Part Number` LIKE 'GUITEST%';");
            TestDataBase.ForceWrite(m_Db, "DELETE FROM `PartNumber` WHERE `Part Number` LIKE 'GUITEST%';");
            TestDataBase.ForceWrite(m_Db, "DELETE FROM `PartType` WHERE `Part Type` LIKE 'GUITEST%';");
        }

        /// <summary>
        /// Three part numbers, two in status New (1) and one Verified (2)
        /// </summary>
        private void InsertPartNumbers()
        {
            // Statuses 1 and 2 are shown as New and Verified once joined with WorkflowStatus.
            TestDataBase.ForceWrite(m_Db, "INSERT INTO `PartNumber` (`Part Number`, `Short Description`, `WorkflowStatus`) VALUES "
                + "('GUITEST-A01', 'alpha', 1), ('GUITEST-A02', 'beta', 2), ('GUITEST-B03', 'gamma', 1);");
        }

        /// <summary>
        /// Part numbers with their status name (joined) and description, in that display order
        /// </summary>
        private SmartSqlList ShowPartNumberList()
        {
            SmartSqlList l_List = new SmartSqlList();
            m_Form.Controls.Add(l_List);
            m_Form.Show();
            // The connection is set after the list is on the shown form and before its parameters.
            l_List.ConnectedDataBase = m_Db;
            l_List.m_ParamsSmartList = new ParamsSmartSqlList() { HeaderHeight = 20, SpaceBetweenLabel = 100, TextToDisplay = "Total:" };
            // Display positions 0, 2 and 1 give the order Part Number, Status, Description; the
            // optional last argument is the header. The Association joins
            // PartNumber.WorkflowStatus to WorkflowStatus.ID, and the Restriction keeps only
            // GUITEST rows.
            l_List.Params = new ParamsSqlList()
            {
                Tables = new Table[]
                {
                    new Table() { TableName = "PartNumber", Columns = new Column[] { new Column("Part Number", 0, 120), new Column("Short Description", 2, 200, "Description") } },
                    new Table() { TableName = "WorkflowStatus", Columns = new Column[] { new Column("Workflow Status", 1, 90, "Status") } }
                },
                Associations = new Association[] { new Association() { TableName1 = "PartNumber", Field1 = "WorkflowStatus", TableName2 = "WorkflowStatus", Field2 = "ID" } },
                Conditions = new Condition[] { new Condition() { Table = "PartNumber", Restriction = "Part Number=GUITEST*" } }
            };
            // Runs the query built from Params and fills the list.
            l_List.RefreshAll();
            return l_List;
        }

        [Fact]
        public void SmartSqlListShowsJoinedList()
        {
            InsertPartNumbers();
            SmartSqlList l_List = ShowPartNumberList();

            Assert.Equal(3, l_List.TotalRow);
            // GetColumnName gives the header at each display position.
            Assert.Equal(new[] { "Part Number", "Status", "Description" }, Enumerable.Range(0, 3).Select(l_List.GetColumnName));
            l_List.GoToRowWithValue("Part Number", "GUITEST-A02");
            // GetData reads the selected row by header name or by column index.
            Assert.Equal("Verified", l_List.GetData("Status"));
            Assert.Equal("beta", l_List.GetData(2));
        }

        [Fact]
        public void SqlListNavigation()
        {
            InsertPartNumbers();
            SmartSqlList l_List = ShowPartNumberList();
            // Reads each row's first column by index. The expectations below reuse these values,
            // so they do not depend on the order the list returns.
            string[] l_strRows = Enumerable.Range(0, 3).Select(x_iRow => l_List.GetData(0, x_iRow)).ToArray();

            // The first and last getters move the selection, and Next and Previous step from it.
            // After first, next gives row 1; after last, next stays on row 2; previous then gives
            // row 1.
            Assert.Equal(l_strRows[0], l_List.GetFirstData("Part Number"));
            Assert.Equal(l_strRows[1], l_List.GetNextData(0));
            Assert.Equal(l_strRows[2], l_List.GetLastData("Part Number"));
            Assert.Equal(l_strRows[2], l_List.GetNextData("Part Number"));
            Assert.Equal(l_strRows[1], l_List.GetPreviousData(0));
            l_List.GoToRowWithValue("Part Number", l_strRows[2]);
            Assert.Equal(2, l_List.CurrentRowSelect);
            // A row index of -1 gives an empty string rather than an error.
            Assert.Equal("", l_List.GetData(0, -1));
        }

        [Fact]
        public void ManageFilterNarrowsList()
        {
            // Four stock rows: three for GUITEST-A parts, three at PT and two reserved. The three
            // filters below narrow them 4 to 3 to 2 to 1, leaving A01 at PT, reserved.
            TestDataBase.ForceWrite(m_Db, "INSERT INTO `Stock` (`Part Number`, `Stock`, `Cabinet/Shelf`, `Reserved`) VALUES "
                + "('GUITEST-A01', 5, 'PT', 1), ('GUITEST-A01', 5, 'S1', 0), ('GUITEST-A02', 5, 'PT', 0), ('GUITEST-B03', 5, 'PT', 1);");
            SmartSqlList l_List = new SmartSqlList();
            ManageFilter l_Filter = new ManageFilter();
            m_Form.Controls.Add(l_List);
            m_Form.Controls.Add(l_Filter);
            m_Form.Show();
            l_List.ConnectedDataBase = m_Db;
            l_List.m_ParamsSmartList = new ParamsSmartSqlList() { HeaderHeight = 20, SpaceBetweenLabel = 0, TextToDisplay = "Found:" };
            l_List.Params = new ParamsSqlList()
            {
                Tables = new Table[] { new Table() { TableName = "Stock", Columns = new Column[] { new Column("ID", 0, 50), new Column("Part Number", 1, 120), new Column("Cabinet/Shelf", 2, 80), new Column("Reserved", 3, 60) } } },
                Conditions = new Condition[] { new Condition() { Table = "Stock", Restriction = "Part Number=GUITEST*" } }
            };
            l_Filter.ConnectedDatabase = m_Db;
            // Three filter boxes laid out in three 200-pixel columns, one per filtered field.
            l_Filter.Params = new ParamsFilter() { NbTextBox = 3, NbColumn = 3, VerticalSpace = 0, HorizontalSpace = 5, HorizontalPaddingLeft = 0, WidthColumn = new[] { 200, 200, 200 } };
            l_Filter.TextBoxAssociation.AddRange(new[]
            {
                new ParamsTextBox() { TableName = "Stock", Field = "Part Number", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new[] { true } },
                new ParamsTextBox() { TableName = "Stock", Field = "Cabinet/Shelf", Description = "", Type = ParamsTextBox.InputType.List, Enabled = new[] { true } },
                new ParamsTextBox() { TableName = "Stock", Field = "Reserved", Description = "", Type = ParamsTextBox.InputType.CheckBox, Enabled = new[] { true } }
            });
            l_Filter.Initialize(0);
            // The callback the filter runs on validation. It reloads the list with the filter's
            // current condition, which is how BuildConditionAndRefresh reaches the list.
            l_Filter.ActValidationTextBox = () => l_List.RefreshAll(l_Filter.Condition);
            // The first load uses the still-empty filter, so all four rows show.
            l_List.RefreshAll(l_Filter.Condition);
            Assert.Equal(4, l_List.TotalRow);

            // SetDataTextBox only fills the box; the list changes after BuildConditionAndRefresh.
            l_Filter.SetDataTextBox("GUITEST-A*", 0);
            l_Filter.BuildConditionAndRefresh();
            Assert.Equal(3, l_List.TotalRow);

            l_Filter.SetDataTextBox("PT", 1);
            l_Filter.BuildConditionAndRefresh();
            Assert.Equal(2, l_List.TotalRow);

            // "1" sets the Reserved check box, keeping only reserved rows.
            l_Filter.SetDataTextBox("1", 2);
            l_Filter.BuildConditionAndRefresh();
            Assert.Equal(1, l_List.TotalRow);
            Assert.Equal("GUITEST-A01", l_List.GetData("Part Number"));
        }

        [Fact]
        public void ManageInsertValuesFeedInsert()
        {
            ManageInsert l_Insert = new ManageInsert();
            m_Form.Controls.Add(l_Insert);
            m_Form.Show();
            l_Insert.ConnectedDatabase = m_Db;
            l_Insert.Params = new ParamsFilter() { NbTextBox = 3, NbColumn = 1, VerticalSpace = 0, HorizontalSpace = 5, HorizontalPaddingLeft = 0, WidthColumn = new[] { 300 } };
            // The third box is a SmartList over WorkflowStatus whose choice is written to
            // PartNumber.WorkflowStatus through TableNameDest and FieldDest. GetValues turns the
            // name Verified into its ID 2, as asserted below.
            l_Insert.TextBoxAssociation.AddRange(new[]
            {
                new ParamsTextBox() { TableName = "PartNumber", Field = "Part Number", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new[] { true } },
                new ParamsTextBox() { TableName = "PartNumber", Field = "Short Description", Description = "", Type = ParamsTextBox.InputType.TextBox, Enabled = new[] { true } },
                new ParamsTextBox() { TableName = "WorkflowStatus", Field = "Workflow Status", TableNameDest = "PartNumber", FieldDest = "WorkflowStatus", Description = "", Type = ParamsTextBox.InputType.SmartList, Enabled = new[] { true } }
            });
            l_Insert.Initialize();
            l_Insert.SetDataTextBox("GUITEST-C04", 0);
            l_Insert.SetDataTextBox("inserted", 1);
            l_Insert.SetDataTextBox("Verified", 2);

            // InsertValid must be true once all three boxes hold values the control accepts.
            Assert.True(l_Insert.InsertValid);
            string[] l_strValues = l_Insert.GetValues();
            Assert.Equal(new[] { "Part Number=GUITEST-C04", "Short Description=inserted", "WorkflowStatus=2" }, l_strValues);
            // The values from GetValues go straight into InsertInTable, so the row is written as
            // the control built it.
            m_Db.SendInsertRequest(MySQLRequestCreator.InsertInTable("PartNumber", l_strValues), ManageDataBase.Access.Write);
            DataTable l_dtRow = m_Db.SendRequest("SELECT `Short Description`, `WorkflowStatus` FROM `PartNumber` WHERE `Part Number`='GUITEST-C04';");
            Assert.Equal(1, l_dtRow.Rows.Count);
            Assert.Equal("inserted", l_dtRow.Rows[0][0].ToString());
            Assert.Equal("2", l_dtRow.Rows[0][1].ToString());
        }

        [Fact]
        public void TableViewerDeletesRowOnDoubleClick()
        {
            TestDataBase.ForceWrite(m_Db, "INSERT INTO `PartType` (`Part Type`) VALUES ('GUITEST-T1'), ('GUITEST-T2');");
            // Declared before construction so the double-click delegate can refer to it. The
            // delegate only runs later, when the viewer is already assigned.
            TableViewer l_Viewer = null;
            l_Viewer = new TableViewer(m_Db, "PartType", new ActionSQlList() { m_ActDClickSqlList = () => l_Viewer.DeleteRow() });
            try
            {
                // Filtering on GUITEST-T1 makes it the only row, so it becomes the selected
                // primary key.
                l_Viewer.Filter.SetDataTextBox("GUITEST-T1", 0);
                l_Viewer.Filter.BuildConditionAndRefresh();
                Assert.Equal("GUITEST-T1", l_Viewer.PrimaryKeySelected);

                DataGridView l_Grid = FindControls(l_Viewer).OfType<DataGridView>().Single();
                // Answers Yes to the confirmation, which must be the only dialog and titled
                // "Delete row".
                using (DialogAnswer l_Answer = new DialogAnswer(DialogResult.Yes))
                {
                    // OnCellDoubleClick is protected, so reflection raises the double-click on
                    // cell (0,0) as a user would. That runs m_ActDClickSqlList and so DeleteRow.
                    typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(l_Grid, new object[] { new DataGridViewCellEventArgs(0, 0) });
                    Assert.Equal(new[] { "Delete row" }, l_Answer.Titles);
                }

                DataTable l_dtRows = m_Db.SendRequest("SELECT `Part Type` FROM `PartType` WHERE `Part Type` LIKE 'GUITEST%';");
                // Only GUITEST-T2 remains after the deletion.
                Assert.Equal(new[] { "GUITEST-T2" }, l_dtRows.Rows.Cast<DataRow>().Select(x_Row => x_Row[0].ToString()));
            }
            finally
            {
                // The viewer is not on m_Form, so it is disposed here, even when an assertion
                // fails.
                l_Viewer.Dispose();
            }
        }

        /// <summary>
        /// Walks the whole control tree depth-first, yielding each parent before its children.
        /// </summary>
        private static IEnumerable<Control> FindControls(Control x_Parent)
        {
            foreach (Control l_Control in x_Parent.Controls)
            {
                yield return l_Control;
                foreach (Control l_Child in FindControls(l_Control)) yield return l_Child;
            }
        }

        /// <summary>
        /// Answers every modal dialog opened while it lives and keeps their titles
        /// </summary>
        private class DialogAnswer : IDisposable
        {
            /// <summary>
            /// A WinForms timer ticks on the UI thread, so it keeps firing inside a modal dialog's
            /// message loop and can close the dialog from there. It ticks every 100 ms.
            /// </summary>
            private readonly Timer m_Timer = new Timer() { Interval = 100 };

            public List<string> Titles { get; } = new List<string>();

            public DialogAnswer(DialogResult x_Result)
            {
                m_Timer.Tick += delegate
                {
                    // ToList copies the open forms first, because setting DialogResult closes a
                    // modal form and may change Application.OpenForms during the loop.
                    foreach (Form l_form in Application.OpenForms.Cast<Form>().Where(x_form => x_form.Modal).ToList())
                    {
                        Titles.Add(l_form.Text);
                        l_form.DialogResult = x_Result;
                    }
                };
                m_Timer.Start();
            }

            public void Dispose()
            {
                // Disposing stops the timer, so dialogs opened after the using block are no longer
                // answered.
                m_Timer.Dispose();
            }
        }
    }
}
