/*
 * Declares one filtered query over wake-up call records, returned as a DataTable.
 */
using System.Data;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 叫醒记录
    /// </summary>
    public interface IWakeRecordService
    {
        #region  成员方法
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
