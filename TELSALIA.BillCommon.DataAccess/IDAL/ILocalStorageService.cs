/*
 * Declares local storage settings access with ADD, a where-filtered Select returning a DataTable,
 * and Update; the contract declares no delete.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 本地存储设置
    /// </summary>
    public interface ILocalStorageService
    {
        #region  成员方法
        int ADD(LocalStorage localStorage, out string strReturn);
        DataTable Select(string where);
        int Update(LocalStorage localStorage, out string strReturn);
        #endregion  成员方法
    }
}
