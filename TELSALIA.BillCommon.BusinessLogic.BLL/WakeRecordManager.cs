/*
 * Wake-up call records. GetDataTable passes the condition to the data-access object that
 * FactoryClass creates and returns the table as it is, with no per-row conversion, so callers read
 * WakeDate, WakeResult and the other columns by name.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 叫醒记录
    /// </summary>
    public class WakeRecordManager
    {
        private readonly IWakeRecordService dal = (IWakeRecordService)FactoryClass.CreateDataAccess("WakeRecordService");
        public WakeRecordManager()
        { }

        #region  Method
        /// <summary>
        /// 获得数据列表(WakeDate、WakeResult 等列)
        /// </summary>
        public DataTable GetDataTable(string strWhere)
        {
            return dal.GetDataTable(strWhere);
        }
        #endregion  Method
    }
}
