/*
 * Keeps the LoginName setting of d_SoftMainSet as a single-row record through DbHelperMySQL.
 * Exists counts rows, GetModel reads one row, and Update sets LoginName on every row because it
 * has no WHERE clause. The write methods take strReturn by ref but forward it as out, so the
 * caller's value is replaced.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_SoftMainSet
    /// </summary>
    public class SoftsetService : ISoftsetService
    {
        private const string Table = "d_SoftMainSet";

        #region  成员方法
        public bool Exists()
        {
            // True when SelectCount reports at least one row, whatever that row contains.
            return DbHelperMySQL.SelectCount(Table, "") > 0;
        }

        public int Add(Softset model, ref string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_SoftMainSet(LoginName) VALUES(@LoginName)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(Softset model, ref string strReturn)
        {
            // Nothing narrows this update, so every row's LoginName is set to the model's value.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_SoftMainSet SET LoginName=@LoginName",
                DbHelperMySQL.Parameters(model));
        }

        public int Delete(string condition, ref string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public Softset GetModel()
        {
            return DbHelperMySQL.GetModel<Softset>("SELECT * FROM d_SoftMainSet LIMIT 1");
        }

        /// <summary>
        /// Unlike the other GetObject methods, this one passes no order field to the helper.
        /// </summary>
        public object GetObject(string filedName, string condition)
        {
            return DbHelperMySQL.GetObject(Table, filedName, condition);
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }
        #endregion  成员方法
    }
}
