/*
 * Declares incoming-call warning configuration storage: add, update, condition-based delete, a
 * filtered query, and PageSelect paired with SelectCount on the same Where string.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 来电预警配置
    /// </summary>
    public interface IPhoneWarningService
    {
        #region  成员方法
        int Add(PhoneWarning model, out string strReturn);
        int Update(PhoneWarning model, out string strReturn);
        int Delete(string condition, out string strReturn);
        DataTable GetDataTable(string strWhere);
        DataTable PageSelect(int PageIndex, int PageSize, string Where);
        int SelectCount(string Where);
        #endregion  成员方法
    }
}
