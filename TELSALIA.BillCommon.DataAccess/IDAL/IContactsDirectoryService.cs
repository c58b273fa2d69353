/*
 * Declares contact directory storage: add, an add that hands back the new directory ID, update,
 * condition-based delete and a condition-filtered DataTable query.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 联系人目录
    /// </summary>
    public interface IContactsDirectoryService
    {
        #region  成员方法
        int Add(ContactsDirectory model, out string strReturn);
        /// <summary>
        /// 增加一条数据，返回新目录ID(失败返回-1)
        /// </summary>
        int Add_GetID(ContactsDirectory model, out string strReturn);
        int Update(ContactsDirectory model, out string strReturn);
        DataTable GetDataTable(string condition);
        /// <summary>
        /// Rows to delete are chosen by a condition string, not by a directory ID.
        /// </summary>
        int Delete(string condition, out string strReturn);
        #endregion  成员方法
    }
}
