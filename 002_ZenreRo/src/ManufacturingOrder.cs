using System.Windows.Forms;
using GUI;
using Tools;

namespace ZenreRo
{
    /// <summary>
    /// Manufacturing orders and delivery notes of one PCB
    /// </summary>
    public class ManufacturingOrder : FormTemplate
    {
        private readonly ManageDataBase m_ConnectedDataBase;
        private readonly MainActionMfrOrder m_ActMfrOrder;

        /// <summary>
        /// Choice of the delivery note view
        /// </summary>
        public ComboBox m_CBQtyFilter;

        public string NextPN { get; private set; }
        public string PreviousPN { get; private set; }
        public int RemainQuantity { get; private set; }
        public string SelectedMFGOrder { get; private set; }
        public string SelectedDN { get; private set; }
        public string BOMorderID { get; private set; }
        public string PCBAforPotReturn { get; private set; }
        public string PCBASelected { get; private set; }
        public int PotentialReturned { get; private set; }

        /// <summary>
        /// Create the manufacturing order window
        /// </summary>
        public ManufacturingOrder(ManageDataBase x_DataBase, string x_strPCB, SqlListParameters x_ParamsSqlListMfr, ActionSQlList x_ActionSqlListDelivery,
            SqlListParameters x_ParamsStockOnly, SqlListParameters x_ParamsSentOnly, SqlListParameters x_ParamsInPrep, SqlListParameters x_ParamsSuppliedByMfr,
            SqlListParameters x_ParamsSynthesis, SqlListParameters x_ParamsStockAll, SqlListParameters x_ParamsReturned, MainActionMfrOrder x_ActMfrOrder,
            ExportExcel x_ExportStockOnly, ExportExcel x_ExportSentOnly, ExportExcel x_ExportInPrep, ExportExcel x_ExportSuppliedByMfr, ExportExcel x_ExportSynthesis,
            ExportExcel x_ExportAll, ExportExcel x_ExportReturned, ExportExcel x_ExportRemaining, ExportExcel x_ExportToReturn, ExportExcel x_ExportDeliveryNote)
        {
            m_ConnectedDataBase = x_DataBase;
            PCBASelected = x_strPCB;
            m_ActMfrOrder = x_ActMfrOrder;
            m_CBQtyFilter = new ComboBox();
        }

        /// <summary>
        /// Refresh the lists
        /// </summary>
        public void RefreshMfgList(bool x_bKeepSelection, bool x_bStockChanged)
        {
        }
    }
}
