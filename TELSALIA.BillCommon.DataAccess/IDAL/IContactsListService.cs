/*
 * Declares storage for individual contacts: single-model add and update, bulk changes to
 * ReservedFile and top ordering, condition-based delete and lookup, and paged listing. PageSelect
 * and SelectCount take the same Where string, so a caller can pair one page of rows with the total
 * count for its pager.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 联系人
    /// </summary>
    public interface IContactsListService
    {
        #region  成员方法
        int Add(ContactsList model, out string strReturn);
        int Update(ContactsList model, out string strReturn);
        /// <summary>
        /// 把 ReservedFile 为旧值的联系人改为新值
        /// </summary>
        int Update(string OldReservedFile, string NewReservedFile, out string strReturn);
        /// <summary>
        /// 设置一组联系人(ids 为逗号分隔的ID)的 ReservedFile
        /// </summary>
        int Update_ReservedFile(string ReservedFile, string ids, out string strReturn);
        /// <summary>
        /// 设置一组联系人(ids 为逗号分隔的ID)的置顶排序
        /// </summary>
        int Update_OrderByTop(int OrderByTop, string ids, out string strReturn);
        int Delete(string condition, out string strReturn);
        ContactsList GetModel(string strWhere);
        DataTable GetDataTable(string Fields, string condition);
        /// <summary>
        /// Adds an orderby string to the Fields and condition overload.
        /// </summary>
        DataTable GetDataTable(string Fields, string condition, string orderby);
        DataTable PageSelect(int PageIndex, int PageSize, string Where);
        int SelectCount(string Where);
        #endregion  成员方法
    }
}
