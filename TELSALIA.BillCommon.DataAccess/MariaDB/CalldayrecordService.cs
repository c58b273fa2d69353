using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_Calldayrecord(话务日统计)
    /// </summary>
    public class CalldayrecordService : ICalldayrecordService
    {
        private static readonly string[] Columns = DbHelperMySQL.Columns(typeof(Calldayrecord), "CallDayRecordID");

        #region  成员方法
        public int Add(Calldayrecord model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.InsertSql("d_Calldayrecord", Columns), DbHelperMySQL.Parameters(model));
        }
        #endregion  成员方法
    }
}
