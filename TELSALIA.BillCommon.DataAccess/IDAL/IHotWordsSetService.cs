/*
 * Declares hot word settings storage: add, update, condition-based delete, a filtered query, and
 * PageSelect paired with SelectCount for the matching total.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 热词设置
    /// </summary>
    public interface IHotWordsSetService
    {
        #region  成员方法
        int Add(HotWordsSet model, out string strReturn);
        int Update(HotWordsSet model, out string strReturn);
        int Delete(string condition, out string strReturn);
        DataTable GetDataTable(string strWhere);
        DataTable PageSelect(int PageIndex, int PageSize, string Where);
        int SelectCount(string Where);
        #endregion  成员方法
    }
}
