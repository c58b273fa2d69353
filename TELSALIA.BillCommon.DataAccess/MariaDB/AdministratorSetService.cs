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
        private const string Table = "d_AdministratorSet";

        #region  成员方法
        public bool Exists(int AdministratorID)
        {
            return DbHelperMySQL.Exists(Table, "AdministratorID", AdministratorID);
        }

        public int Add(AdministratorSet model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_AdministratorSet(UserName,AdministratorName,ContactInformation,PassWord,QueryRight,Remark) VALUES(@UserName,@AdministratorName,@ContactInformation,@PassWord,@QueryRight,@Remark)",
                Parameters(model));
        }

        public int Update(AdministratorSet model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_AdministratorSet SET UserName=@UserName,AdministratorName=@AdministratorName,ContactInformation=@ContactInformation,PassWord=@PassWord,QueryRight=@QueryRight,Remark=@Remark WHERE AdministratorID=@AdministratorID",
                Parameters(model));
        }

        public int Update_New(AdministratorSet model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_AdministratorSet SET AdministratorName=@AdministratorName,ContactInformation=@ContactInformation,PassWord=@PassWord,QueryRight=@QueryRight,Remark=@Remark WHERE UserName=@UserName",
                Parameters(model));
        }

        public int Delete(string condition, out string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public AdministratorSet GetModel(string userName)
        {
            DataTable dt = DbHelperMySQL.Query("SELECT * FROM d_AdministratorSet WHERE UserName=@UserName LIMIT 1", new MySqlParameter("@UserName", userName));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            return new AdministratorSet
            {
                AdministratorID = (int)row["AdministratorID"],
                UserName = row["UserName"].ToString(),
                AdministratorName = row["AdministratorName"].ToString(),
                ContactInformation = row["ContactInformation"].ToString(),
                PassWord = row["PassWord"].ToString(),
                QueryRight = row["QueryRight"].ToString(),
                Remark = row["Remark"].ToString()
            };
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

        private static MySqlParameter[] Parameters(AdministratorSet model)
        {
            return new[]
            {
                new MySqlParameter("@AdministratorID", model.AdministratorID),
                new MySqlParameter("@UserName", model.UserName),
                new MySqlParameter("@AdministratorName", model.AdministratorName),
                new MySqlParameter("@ContactInformation", model.ContactInformation),
                new MySqlParameter("@PassWord", model.PassWord),
                new MySqlParameter("@QueryRight", model.QueryRight),
                new MySqlParameter("@Remark", model.Remark)
            };
        }
    }
}
