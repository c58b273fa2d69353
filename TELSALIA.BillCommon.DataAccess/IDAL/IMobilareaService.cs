/*
 * Declares storage for where mobile number prefixes belong: CRUD, navigation, paging, a
 * single-value fetch and a distinct list of four-digit heads. Exists and GetModel are each
 * overloaded on an int ID and a string prefix, so the argument type decides which key is used.
 */
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.Models.CustomModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 手机号段归属地
    /// </summary>
    public interface IMobilareaService
    {
        #region  成员方法
        /// <summary>
        /// 所有号段的前4位(去重)
        /// </summary>
        List<string> GetHeadCodeFourNum();
        bool Exists(int MobilAreaID);
        /// <summary>
        /// This string overload checks by head code rather than by the numeric ID.
        /// </summary>
        bool Exists(string headCode);
        int Add(Mobilarea model, out string strReturn);
        int Update(Mobilarea model, out string strReturn);
        int Delete(string condition, out string strReturn);
        Mobilarea GetModel(int MobilAreaID);
        /// <summary>
        /// 按号段取;传入完整号码时取其前7位
        /// </summary>
        Mobilarea GetModel(string headCode);
        DataTable GetDataTable(string strWhere);
        object GetObject(string filedName, string condition, string orderField);
        string GetPrevOrNextPrimaryKey(string table, string pkField, string currentId, string strWhere, string orderField, Enums.UpDownType type);
        DataTable PageSelect(int PageIndex, int PageSize, string Where);
        int SelectCount(string Where);
        #endregion  成员方法
    }
}
