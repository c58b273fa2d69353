/*
 * Keeps employee ids in d_PhoneWarningEmployee, each row holding a single EmployeeID. Add, update,
 * delete by condition and filtered read are each handed to DbHelperMySQL in one call.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_PhoneWarningEmployee
    /// </summary>
    public class PhoneWarningEmployeeService : IPhoneWarningEmployeeService
    {
        private const string Table = "d_PhoneWarningEmployee";

        #region  成员方法
        public int Add(PhoneWarningEmployee model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_PhoneWarningEmployee(EmployeeID) VALUES(@EmployeeID)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(PhoneWarningEmployee model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_PhoneWarningEmployee SET EmployeeID=@EmployeeID WHERE ID=@ID",
                DbHelperMySQL.Parameters(model));
        }

        /// <summary>
        /// Removes every row that matches the caller's condition text.
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }
        #endregion  成员方法
    }
}
