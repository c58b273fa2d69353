/*
 * Reads rows of d_HangUpSmsSendRecord for IHangUpSmsSendRecordService by handing the table name
 * and the caller's filter text to DbHelperMySQL.GetDataTable. It offers no writes.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_HangUpSmsSendRecord
    /// </summary>
    public class HangUpSmsSendRecordService : IHangUpSmsSendRecordService
    {
        #region  成员方法
        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable("d_HangUpSmsSendRecord", strWhere);
        }
        #endregion  成员方法
    }
}
