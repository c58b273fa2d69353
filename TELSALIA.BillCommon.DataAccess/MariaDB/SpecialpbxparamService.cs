/*
 * Reads and writes rows of d_SpecialPbxParam by passing SQL text, the table name or a WHERE
 * condition to the shared DbHelperMySQL helper. The class holds no state of its own, so its
 * methods can be called in any order. Add and Update bind their values from the model, and Exists
 * and GetModel pass only the key.
 */
using System.Data;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_SpecialPbxParam
    /// </summary>
    public class SpecialpbxparamService : ISpecialpbxparamService
    {
        /// <summary>
        /// Only Exists, Delete, GetDataTable and GetObject use this constant. Add, Update and
        /// GetModel spell the table name inside their SQL, so a rename must change both places.
        /// </summary>
        private const string Table = "d_SpecialPbxParam";

        #region  成员方法
        public bool Exists(int SpecialPbxParamID)
        {
            return DbHelperMySQL.Exists(Table, "SpecialPbxParamID", SpecialPbxParamID);
        }

        public int Add(Specialpbxparam model, ref string strReturn)
        {
            // SpecialPbxParamID is not in the column list, so an ID set on the model is not
            // written. The ref strReturn is handed on as an out argument, so any value the caller
            // put in it is replaced.
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_SpecialPbxParam(Brand,Mode,PbxParam) VALUES(@Brand,@Mode,@PbxParam)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(Specialpbxparam model, ref string strReturn)
        {
            // The WHERE clause reads @SpecialPbxParamID, so the model must carry the ID of the row
            // to change.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_SpecialPbxParam SET Brand=@Brand,Mode=@Mode,PbxParam=@PbxParam WHERE SpecialPbxParamID=@SpecialPbxParamID",
                DbHelperMySQL.Parameters(model));
        }

        public int Delete(string condition, ref string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public Specialpbxparam GetModel(int SpecialPbxParamID)
        {
            return DbHelperMySQL.GetModel<Specialpbxparam>("SELECT * FROM d_SpecialPbxParam WHERE SpecialPbxParamID=@id", new MySqlParameter("@id", SpecialPbxParamID));
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }

        public object GetObject(string filedName, string condition)
        {
            return DbHelperMySQL.GetObject(Table, filedName, condition);
        }
        #endregion  成员方法
    }
}
