using System.Windows.Forms;
using GUI;
using Tools;

namespace ZenreRo
{
    /// <summary>
    /// BOM-versus-stock view of one PCB(A). Declarations only: the view is written by a later task.
    /// </summary>
    public class PCBAStockDetails : FormTemplate
    {
        private readonly ManageDataBase m_ConnectedDataBase;
        private readonly MainActionPCBAStockDetails m_ActPCBAStockDetails;

        /// <summary>
        /// The stock list of the PCBA (public, the actions pass it to the PN windows)
        /// </summary>
        public SmartSqlList m_SqlListPCBAStock;

        /// <summary>
        /// The PCBA shown
        /// </summary>
        public string PCBASelected { get; private set; }

        /// <summary>
        /// The PN of the selected row
        /// </summary>
        public string PartNumberSelected
        {
            get { return m_SqlListPCBAStock.GetData("Part Number"); }
        }

        /// <summary>
        /// State of the "On order" filter
        /// </summary>
        public CheckState OnOrderCheckedState { get; private set; } = CheckState.Indeterminate;

        /// <summary>
        /// State of the "Reserved" filter
        /// </summary>
        public CheckState ReservedCheckedState { get; private set; } = CheckState.Indeterminate;

        /// <summary>
        /// Create the PCBA stock details window
        /// </summary>
        public PCBAStockDetails(ManageDataBase x_DataBase, string x_strPCB, SqlListParameters x_ParamsSqlList, ActionSQlList x_ActionSqlList,
            SqlListParameters x_ParamsSqlListAll, SqlListParameters x_ParamsSqlListDetails, SqlListParameters x_ParamsSqlListSum,
            SqlListParameters x_ParamsSqlListInPrep, SqlListParameters x_ParamsSqlListPotRet, MainActionPCBAStockDetails x_ActPCBAStockDetails,
            ExportExcel x_ExportDetails, ExportExcel x_ExportSum, ExportExcel x_ExportInPrep, ExportExcel x_ExportPotRet, ExportExcel x_ExportAll)
        {
            m_ConnectedDataBase = x_DataBase;
            PCBASelected = x_strPCB;
            m_ActPCBAStockDetails = x_ActPCBAStockDetails;
            m_SqlListPCBAStock = new SmartSqlList();
        }

        /// <summary>
        /// Refresh the list
        /// </summary>
        public void UpdateParams(bool x_bStockChanged)
        {
        }

        /// <summary>
        /// Put the selected PN in the filter
        /// </summary>
        public void FastSearchPN()
        {
        }

        /// <summary>
        /// Export the current view for a BOM preparation
        /// </summary>
        public void ExportCurrentTable()
        {
        }
    }
}
