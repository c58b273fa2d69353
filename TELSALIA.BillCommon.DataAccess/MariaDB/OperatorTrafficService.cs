/*
 * Records AnswerCount, CallOutCount and ReservedFile rows in d_OperatorTraffic, supporting insert,
 * delete by condition and filtered read through DbHelperMySQL. There is no update method here.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_OperatorTraffic
    /// </summary>
    public class OperatorTrafficService : IOperatorTrafficService
    {
        private const string Table = "d_OperatorTraffic";

        #region  成员方法
        public int Add(OperatorTraffic model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_OperatorTraffic(AnswerCount,CallOutCount,ReservedFile) VALUES(@AnswerCount,@CallOutCount,@ReservedFile)",
                DbHelperMySQL.Parameters(model));
        }

        /// <summary>
        /// The condition string goes to DbHelperMySQL.Delete together with the table name and alone
        /// decides which rows are removed.
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public DataTable GetDataTable(string condition)
        {
            return DbHelperMySQL.GetDataTable(Table, condition);
        }
        #endregion  成员方法
    }
}
