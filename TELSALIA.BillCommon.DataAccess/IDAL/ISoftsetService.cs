/*
 * Declares the main software settings store as a single row: Exists and GetModel take no
 * arguments. The writes use a ref strReturn, which the caller must assign before calling.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 软件主设置
    /// </summary>
    public interface ISoftsetService
    {
        #region  成员方法
        bool Exists();
        int Add(Softset model, ref string strReturn);
        /// <summary>
        /// 更新设置(表中只有一行设置)
        /// </summary>
        int Update(Softset model, ref string strReturn);
        int Delete(string condition, ref string strReturn);
        /// <summary>
        /// 取设置(第一行)
        /// </summary>
        Softset GetModel();
        /// <summary>
        /// Reads one named field under a condition and takes no ordering argument.
        /// </summary>
        object GetObject(string filedName, string condition);
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
