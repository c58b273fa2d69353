/*
 * Declares storage for incoming-call warning recipients: add, update, condition-based delete and a
 * filtered DataTable query, with each write returning an int plus an out string.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 来电预警接收人
    /// </summary>
    public interface IPhoneWarningEmployeeService
    {
        #region  成员方法
        int Add(PhoneWarningEmployee model, out string strReturn);
        int Update(PhoneWarningEmployee model, out string strReturn);
        int Delete(string condition, out string strReturn);
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
