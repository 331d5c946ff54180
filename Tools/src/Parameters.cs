using System;
using Newtonsoft.Json;

namespace Tools
{
    /// <summary>
    /// A table of a query and the columns read from it
    /// </summary>
    public class Table
    {
        /// <summary>
        /// Name of the table in the database
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Columns read from the table, null when the table only takes part in the joins
        /// </summary>
        public Column[] Columns { get; set; }
    }

    /// <summary>
    /// A column of a query or of a list
    /// </summary>
    public class Column
    {
        /// <summary>
        /// Name of the field ('$' prefix: column of a DataTable, not of the database)
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// Position of the column in the list, a negative index leaves the column out
        /// </summary>
        public int Index { get; set; } = -1;

        /// <summary>
        /// Width of the column, 0 for the default width, negative to drop the column
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Header text, the field name is used when null
        /// </summary>
        public string Alias { get; set; }

        public Column()
        {
        }

        public Column(string x_strField, int x_iIndex, int x_iWidth, string x_strAlias = null)
        {
            Field = x_strField;
            Index = x_iIndex;
            Width = x_iWidth;
            Alias = x_strAlias;
        }
    }

    /// <summary>
    /// Join of two tables: TableName1.Field1 = TableName2.Field2
    /// </summary>
    public class Association
    {
        public string TableName1 { get; set; }
        public string Field1 { get; set; }
        public string TableName2 { get; set; }
        public string Field2 { get; set; }

        /// <summary>
        /// Real table behind a side whose name is an alias
        /// </summary>
        public string Alias { get; set; }
    }

    /// <summary>
    /// Condition "Field=Value" on a table
    /// </summary>
    public class Condition
    {
        public string Table { get; set; }
        public string Restriction { get; set; }
    }

    /// <summary>
    /// Field of a table (GROUP BY)
    /// </summary>
    public class TableField
    {
        public string TableName { get; set; }
        public string Field { get; set; }
    }

    /// <summary>
    /// Description of the SELECT behind a list
    /// </summary>
    public class ParamsSqlList
    {
        public Table[] Tables { get; set; }
        public Association[] Associations { get; set; }
        public Condition[] Conditions { get; set; }
        public TableField[] GroupBys { get; set; }

        /// <summary>
        /// Query added with UNION
        /// </summary>
        public ParamsSqlList UnionList { get; set; }
    }

    /// <summary>
    /// Parameters of the "Total" label of a SmartSqlList
    /// </summary>
    public class ParamsSmartSqlList
    {
        public int HeaderHeight { get; set; }

        /// <summary>
        /// Space between the list and the label, 0 or less: no label
        /// </summary>
        public int SpaceBetweenLabel { get; set; }
        public string TextToDisplay { get; set; }
    }

    /// <summary>
    /// Parameters of a list: its query and its label
    /// </summary>
    public class SqlListParameters : ICloneable
    {
        public ParamsSqlList SqlList { get; set; }
        public ParamsSmartSqlList SmartSqlList { get; set; }

        /// <summary>
        /// Deep copy, so the conditions and associations of the copy can be changed
        /// </summary>
        public object Clone()
        {
            return JsonConvert.DeserializeObject<SqlListParameters>(JsonConvert.SerializeObject(this));
        }
    }

    /// <summary>
    /// Parameters of a filter or of an insert form: its fields and their layout
    /// </summary>
    public class FilterParameters
    {
        public ParamsTextBox[] TextBox { get; set; }
        public ParamsFilter Filter { get; set; }
    }

    /// <summary>
    /// Layout of a filter
    /// </summary>
    public class ParamsFilter
    {
        public int NbTextBox { get; set; }
        public int NbColumn { get; set; }
        public int VerticalSpace { get; set; }
        public int HorizontalSpace { get; set; }
        public int HorizontalPaddingLeft { get; set; }
        public int[] WidthColumn { get; set; }
    }

    /// <summary>
    /// One field of a filter or of an insert form
    /// </summary>
    public class ParamsTextBox
    {
        /// <summary>
        /// Control of the field. The same three values carry the names of the different callers.
        /// </summary>
        public enum InputType
        {
            eInputTextBox = 0,
            eInputListBox = 1,
            eInputSearchCheckBox = 2,
            TextBox = eInputTextBox,
            Text = eInputTextBox,
            SmartTextBox = eInputTextBox,
            SmartList = eInputListBox,
            List = eInputListBox,
            CheckBox = eInputSearchCheckBox,
            Checkbox = eInputSearchCheckBox
        }

        /// <summary>
        /// How the condition of the field is built: Table gives `Table`.`Field`='Value',
        /// RequetePure gives Field=Value as written. The other names build it like Table.
        /// </summary>
        public enum Fonction
        {
            Table = 0,
            RequetePure = 1,
            eReset = Table,
            Insert = Table,
            SetData = Table
        }

        public string TableName { get; set; }
        public string Field { get; set; }
        public InputType Type { get; set; }

        /// <summary>
        /// Label, "" for the field name
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Field enabled, by enable index of the filter
        /// </summary>
        public bool[] Enabled { get; set; }
        public string DefaultValue { get; set; }
        public bool ReadOnly { get; set; }
        public Fonction TFonction { get; set; }
        public bool IsDateTime { get; set; }
        public bool GhostCharAllowed { get; set; }

        /// <summary>
        /// Space between the label and the box
        /// </summary>
        public int SpaceLbTb { get; set; }

        /// <summary>
        /// Table and field that own the foreign key when the field is a list
        /// </summary>
        public string TableNameDest { get; set; }
        public string FieldDest { get; set; }

        /// <summary>
        /// { index of the control to place this one on the right of (-1: none), width taken }
        /// </summary>
        public int[] PlaceOnRightOfControl { get; set; } = new int[] { -1, 0 };
        public bool AutoGetColorEnabled { get; set; }

        /// <summary>
        /// Table and field used in the condition instead of TableName and Field
        /// </summary>
        public string OverwrittenTableNameCondition { get; set; }
        public string OverwrittenFieldCondition { get; set; }

        /// <summary>
        /// Items of the list, instead of the values read in the database
        /// </summary>
        public string[] OverwrittenListElements { get; set; }
    }

    /// <summary>
    /// Columns of a list condensed into one row per group
    /// </summary>
    public class CondensedList
    {
        public Column ColumnToCondense { get; set; }
        public Column[] ColumnConsistence { get; set; }
        public Column CoutingColumn { get; set; }
    }

    /// <summary>
    /// Actions of a list, each does nothing until it is set
    /// </summary>
    public class ActionSQlList
    {
        /// <summary>
        /// Double click
        /// </summary>
        public Action m_ActDClickSqlList = delegate { };

        /// <summary>
        /// Shift + double click
        /// </summary>
        public Action m_ActDClickShiftSqlList = delegate { };

        /// <summary>
        /// Control + double click
        /// </summary>
        public Action m_ActDClickControlSqlList = delegate { };

        /// <summary>
        /// Selected row changed
        /// </summary>
        public Action m_ActSelectedIndexChanged = delegate { };

        /// <summary>
        /// Data binding complete
        /// </summary>
        public Action m_ActDataBinded = delegate { };
    }
}
