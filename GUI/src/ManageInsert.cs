using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Tools;

namespace GUI
{
    /// <summary>
    /// Record editor: a ManageFilter whose fields hold the values of one row, read back with
    /// GetValues for MySQLRequestCreator.InsertInTable / UpdateTable.
    /// </summary>
    public class ManageInsert : ManageFilter
    {
        /// <summary>
        /// Builds the fields of TextBoxAssociation like ManageFilter.Initialize, but keeps the
        /// function of each field.
        /// </summary>
        public void Initialize()
        {
            SmartList.Clear();
            InputTextBox.Clear();
            SmartCheckBox.Clear();
            Init(0, true);
        }

        /// <summary>
        /// False, after a warning, when the first field (the key) is editable and empty.
        /// </summary>
        public bool InsertValid
        {
            get
            {
                if (GetDataTextBox(0) == "" && IsEnabled(0))
                {
                    MessageBox.Show("The field '" + TextBoxAssociation[0].Field + "' can't be empty", "Insert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// One "Field=Value" per field, in the order of TextBoxAssociation. A list gives the key
        /// of its text for its FieldDest. An empty field gives NULL when its column allows it,
        /// and is left out when it is disabled (the database keeps or chooses the value, e.g. an
        /// auto-increment key).
        /// </summary>
        public string[] GetValues()
        {
            List<string> l_lstValues = new List<string>();
            Dictionary<string, DataTable> l_dicColumns = new Dictionary<string, DataTable>();
            for (int i = 0; i < Params.NbTextBox; i++)
            {
                ParamsTextBox l_Params = TextBoxAssociation[i];
                string l_strTable = l_Params.TableName;
                string l_strField = l_Params.Field;
                string l_strValue = GetDataTextBox(i);
                if (l_Params.Type == ParamsTextBox.InputType.eInputListBox && !string.IsNullOrEmpty(l_Params.FieldDest))
                {
                    l_strTable = l_Params.TableNameDest;
                    l_strField = l_Params.FieldDest;
                    l_strValue = GetKey(l_Params, l_strValue);
                }
                l_strField = l_strField.Replace("\n", " ");
                if (l_strValue == "")
                {
                    if (!IsEnabled(i)) continue;
                    if (!l_dicColumns.ContainsKey(l_strTable))
                        l_dicColumns.Add(l_strTable, ConnectedDatabase.SendRequest(MySQLRequestCreator.GetColumn(l_strTable)));
                    foreach (DataRow l_Row in l_dicColumns[l_strTable].Rows)
                    {
                        if (l_Row["Field"].ToString() == l_strField && l_Row["Null"].ToString() == "YES") l_strValue = "NULL";
                    }
                }
                l_lstValues.Add(l_strField + "=" + l_strValue);
            }
            return l_lstValues.ToArray();
        }

        /// <summary>
        /// Key (primary key of x_Params.TableName) of the row whose x_Params.Field is
        /// x_strText, "" when there is none.
        /// </summary>
        private string GetKey(ParamsTextBox x_Params, string x_strText)
        {
            if (x_strText == "") return "";
            string l_strPrimaryKey = new RequestSimplifier(ConnectedDatabase).GetNamePrimaryKey(x_Params.TableName);
            string l_strField = x_Params.Field.Replace("\n", " ");
            if (l_strPrimaryKey.ToUpper() == l_strField.ToUpper()) return x_strText;
            DataTable l_dtResult = ConnectedDatabase.SendRequest(MySQLRequestCreator.SelectInTable(x_Params.TableName, new string[] { l_strPrimaryKey },
                                                                  MySQLRequestCreator.CreateCondition(x_Params.TableName, l_strField, x_strText)));
            return l_dtResult.Rows.Count > 0 ? l_dtResult.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Enabled state of the control of field x_iIndex (same mapping as GetIndexType).
        /// </summary>
        private bool IsEnabled(int x_iIndex)
        {
            int l_iIndexType = GetIndexType(x_iIndex, TextBoxAssociation[x_iIndex].Type);
            switch (TextBoxAssociation[x_iIndex].Type)
            {
                case ParamsTextBox.InputType.eInputListBox:
                    return SmartList[l_iIndexType].Enabled;
                case ParamsTextBox.InputType.eInputSearchCheckBox:
                    return SmartCheckBox[l_iIndexType].Enabled;
                default:
                    return InputTextBox[l_iIndexType].Enabled;
            }
        }
    }
}
