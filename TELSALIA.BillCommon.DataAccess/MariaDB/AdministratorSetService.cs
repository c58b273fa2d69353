/*
 * Stores administrator accounts in d_AdministratorSet. The writes and the single-row read use
 * hand-written parameterised SQL, while existence, delete, single-value and table queries go
 * through DbHelperMySQL helpers. Statement values come from DbHelperMySQL.Parameters(model), so
 * the parameters it builds must cover every @name in the SQL.
 */
using System.Data;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_AdministratorSet
    /// </summary>
    public class AdministratorSetService : IAdministratorSetService
    {
        /// <summary>
        /// Only the helper calls use this constant; the SQL strings in Add, Update, Update_New and
        /// GetModel spell the table name out again, so a rename must change both.
        /// </summary>
        private const string Table = "d_AdministratorSet";

        #region  成员方法
        public bool Exists(int AdministratorID)
        {
            return DbHelperMySQL.Exists(Table, "AdministratorID", AdministratorID);
        }

        public int Add(AdministratorSet model, out string strReturn)
        {
            // AdministratorID is absent from the column list, so this insert never sets it.
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_AdministratorSet(UserName,AdministratorName,ContactInformation,PassWord,QueryRight,Remark) VALUES(@UserName,@AdministratorName,@ContactInformation,@PassWord,@QueryRight,@Remark)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(AdministratorSet model, out string strReturn)
        {
            // Matches on AdministratorID and overwrites all six fields, UserName included.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_AdministratorSet SET UserName=@UserName,AdministratorName=@AdministratorName,ContactInformation=@ContactInformation,PassWord=@PassWord,QueryRight=@QueryRight,Remark=@Remark WHERE AdministratorID=@AdministratorID",
                DbHelperMySQL.Parameters(model));
        }

        public int Update_New(AdministratorSet model, out string strReturn)
        {
            // Matches on UserName instead and leaves UserName unchanged; if several rows share
            // that name, all of them are updated.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_AdministratorSet SET AdministratorName=@AdministratorName,ContactInformation=@ContactInformation,PassWord=@PassWord,QueryRight=@QueryRight,Remark=@Remark WHERE UserName=@UserName",
                DbHelperMySQL.Parameters(model));
        }

        public int Delete(string condition, out string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public AdministratorSet GetModel(string userName)
        {
            // LIMIT 1 has no ORDER BY, so when user names repeat it is unspecified which matching
            // row comes back.
            return DbHelperMySQL.GetModel<AdministratorSet>("SELECT * FROM d_AdministratorSet WHERE UserName=@UserName LIMIT 1", new MySqlParameter("@UserName", userName));
        }

        public object GetObject(string filedName, string condition)
        {
            return DbHelperMySQL.GetObject(Table, filedName, condition);
        }

        public object GetObject(string filedName, string condition, string orderField)
        {
            return DbHelperMySQL.GetObject(Table, filedName, condition, orderField);
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }
        #endregion  成员方法
    }
}
