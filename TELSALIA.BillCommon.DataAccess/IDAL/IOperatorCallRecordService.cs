/*
 * Declares agent call record storage: add, update, a condition query, and paging with a matching
 * count; the contract declares no delete.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 坐席通话记录
    /// </summary>
    public interface IOperatorCallRecordService
    {
        #region  成员方法
        int Add(OperatorCallRecord model, out string strReturn);
        int Update(OperatorCallRecord model, out string strReturn);
        DataTable GetDataTable(string condition);
        DataTable PageSelect(int PageIndex, int PageSize, string Where);
        int SelectCount(string Where);
        #endregion  成员方法
    }
}
