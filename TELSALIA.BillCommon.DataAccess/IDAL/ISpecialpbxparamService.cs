/*
 * Declares special PBX parameter storage: lookups by an int ID, add, update, condition-based
 * delete, a filtered query and a single-field fetch. The writes take strReturn by ref, so it must
 * be assigned first.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 特殊交换机参数
    /// </summary>
    public interface ISpecialpbxparamService
    {
        #region  成员方法
        bool Exists(int SpecialPbxParamID);
        int Add(Specialpbxparam model, ref string strReturn);
        int Update(Specialpbxparam model, ref string strReturn);
        int Delete(string condition, ref string strReturn);
        Specialpbxparam GetModel(int SpecialPbxParamID);
        DataTable GetDataTable(string strWhere);
        object GetObject(string filedName, string condition);
        #endregion  成员方法
    }
}
