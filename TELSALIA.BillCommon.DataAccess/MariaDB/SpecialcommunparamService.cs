/*
 * Stores communication settings in d_SpecialCommunParam, each row naming CommunName, CommunDll,
 * CommunParam, Brand and Mode, keyed by SpecialCommunParamID. Exists and GetModel look rows up by
 * that key, while Add, Update and Delete write through DbHelperMySQL. The write methods take
 * strReturn by ref but forward it as out, so the caller's incoming value is replaced.
 */
using System.Data;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_SpecialCommunParam
    /// </summary>
    public class SpecialcommunparamService : ISpecialcommunparamService
    {
        private const string Table = "d_SpecialCommunParam";

        #region  成员方法
        public bool Exists(int SpecialCommunParamID)
        {
            return DbHelperMySQL.Exists(Table, "SpecialCommunParamID", SpecialCommunParamID);
        }

        public int Add(Specialcommunparam model, ref string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_SpecialCommunParam(CommunName,CommunDll,CommunParam,Brand,Mode) VALUES(@CommunName,@CommunDll,@CommunParam,@Brand,@Mode)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(Specialcommunparam model, ref string strReturn)
        {
            // The row is found by @SpecialCommunParamID, so the model must hold an existing key;
            // all five data columns are replaced together.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_SpecialCommunParam SET CommunName=@CommunName,CommunDll=@CommunDll,CommunParam=@CommunParam,Brand=@Brand,Mode=@Mode WHERE SpecialCommunParamID=@SpecialCommunParamID",
                DbHelperMySQL.Parameters(model));
        }

        public int Delete(string condition, ref string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public Specialcommunparam GetModel(int SpecialCommunParamID)
        {
            // The key is bound as @id, and the whole row is mapped to a Specialcommunparam by
            // DbHelperMySQL.GetModel.
            return DbHelperMySQL.GetModel<Specialcommunparam>("SELECT * FROM d_SpecialCommunParam WHERE SpecialCommunParamID=@id", new MySqlParameter("@id", SpecialCommunParamID));
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }
        #endregion  成员方法
    }
}
