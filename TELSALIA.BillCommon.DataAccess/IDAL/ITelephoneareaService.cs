/*
 * Declares telephone area code storage: lookups by ID, CRUD, a single-value fetch, navigation and
 * paging. Exists is overloaded on an int ID and a string area code.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.Models.CustomModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 电话区号
    /// </summary>
    public interface ITelephoneareaService
    {
        #region  成员方法
        bool Exists(int TelephoneAreaID);
        bool Exists(string areaCode);
        int Add(Telephonearea model, out string strReturn);
        int Update(Telephonearea model, out string strReturn);
        int Delete(string condition, out string strReturn);
        object GetObject(string filedName, string condition, string orderField);
        Telephonearea GetModel(int TelephoneAreaID);
        DataTable GetDataTable(string strWhere);
        /// <summary>
        /// Takes the table and key names explicitly, and Enums.UpDownType chooses the direction.
        /// </summary>
        string GetPrevOrNextPrimaryKey(string table, string pkField, string currentId, string strWhere, string orderField, Enums.UpDownType type);
        DataTable PageSelect(int PageIndex, int PageSize, string Where);
        int SelectCount(string Where);
        #endregion  成员方法
    }
}
