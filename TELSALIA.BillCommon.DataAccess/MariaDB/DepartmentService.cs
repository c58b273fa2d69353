/*
 * Lists departments from d_Department and inserts new ones, returning the new ID.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_Department(部门)
    /// </summary>
    public class DepartmentService : IDepartmentService
    {
        private const string Table = "d_Department";

        #region  成员方法
        public DataTable GetDataTable(string strWhere)
        {
            // The condition takes no WHERE keyword; a blank condition returns every department.
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }

        public int Add_GetID(Department model, out string strReturn)
        {
            // Inserts every Department property except the DepartmentID key. Returns the new ID,
            // or -1 with the message.
            return DbHelperMySQL.Insert_GetID(out strReturn, DbHelperMySQL.InsertSql(Table, DbHelperMySQL.Columns(typeof(Department), "DepartmentID")), DbHelperMySQL.Parameters(model));
        }
        #endregion  成员方法
    }
}
