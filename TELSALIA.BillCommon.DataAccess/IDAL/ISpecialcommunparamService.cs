/*
 * Declares special communication parameter storage: Exists and GetModel work by an int ID,
 * alongside add, update, condition-based delete and a filtered query. The writes take strReturn by
 * ref.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 特殊通讯参数
    /// </summary>
    public interface ISpecialcommunparamService
    {
        #region  成员方法
        bool Exists(int SpecialCommunParamID);
        int Add(Specialcommunparam model, ref string strReturn);
        int Update(Specialcommunparam model, ref string strReturn);
        int Delete(string condition, ref string strReturn);
        Specialcommunparam GetModel(int SpecialCommunParamID);
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
