/*
 * Declares agent traffic storage: add, condition-based delete and a condition query; existing rows
 * cannot be updated through it.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 坐席话务量
    /// </summary>
    public interface IOperatorTrafficService
    {
        #region  成员方法
        int Add(OperatorTraffic model, out string strReturn);
        int Delete(string condition, out string strReturn);
        DataTable GetDataTable(string condition);
        #endregion  成员方法
    }
}
