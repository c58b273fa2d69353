/*
 * Declares number filter rule storage: existence check and model lookup by ID, add, update,
 * condition-based delete, navigation, a single-value fetch and paging.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.Models.CustomModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 号码过滤规则
    /// </summary>
    public interface INumberfilterService
    {
        #region  成员方法
        bool Exists(int NumberFilterID);
        /// <summary>
        /// Add, Update and Delete take strReturn by ref, so the caller must assign the string
        /// before calling, unlike the out-based services.
        /// </summary>
        int Add(Numberfilter model, ref string strReturn);
        int Update(Numberfilter model, ref string strReturn);
        int Delete(string condition, ref string strReturn);
        Numberfilter GetModel(int NumberFilterID);
        DataTable GetDataTable(string strWhere);
        string GetPrevOrNextPrimaryKey(string table, string pkField, string currentId, string strWhere, string orderField, Enums.UpDownType type);
        object GetObject(string filedName, string condition, string orderField);
        DataTable PageSelect(int PageIndex, int PageSize, string Where);
        int SelectCount(string Where);
        #endregion  成员方法
    }
}
