using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_Areadayrecord(区域日统计)
    /// </summary>
    public class AreadayrecordService : IAreadayrecordService
    {
        private static readonly string[] Columns = DbHelperMySQL.Columns(typeof(Areadayrecord), "AreaDayRecordID");

        #region  成员方法
        public int Add(Areadayrecord model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.InsertSql("d_Areadayrecord", Columns), DbHelperMySQL.Parameters(model));
        }
        #endregion  成员方法
    }
}
