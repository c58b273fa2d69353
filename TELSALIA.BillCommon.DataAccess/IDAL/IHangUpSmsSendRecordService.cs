/*
 * Declares one filtered query over hang-up SMS send records, returned as a DataTable.
 */
using System.Data;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 挂机短信发送记录
    /// </summary>
    public interface IHangUpSmsSendRecordService
    {
        #region  成员方法
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
