/*
 * Contract for admin account storage. It covers an existence check by ID, add, update by ID or by
 * login name, delete by condition, lookup by user name, and single-value and table queries. Writes
 * return an int and report a message through strReturn.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 管理员账号
    /// </summary>
    public interface IAdministratorSetService
    {
        #region  成员方法
        bool Exists(int AdministratorID);
        int Add(AdministratorSet model, out string strReturn);
        int Update(AdministratorSet model, out string strReturn);
        /// <summary>
        /// 按登录名更新(不改ID)，修改密码用
        /// </summary>
        int Update_New(AdministratorSet model, out string strReturn);
        int Delete(string condition, out string strReturn);
        AdministratorSet GetModel(string userName);
        object GetObject(string filedName, string condition);
        object GetObject(string filedName, string condition, string orderField);
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
