/*
 * Inserts daily per-area call statistics into d_Areadayrecord and reports them rolled up per area.
 * The insert column list is built once from the model type and shared by every Add.
 */
using System.Data;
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

        public DataTable GetDataTable(string strWhere)
        {
            // SUM over integers yields DECIMAL, so counts and durations are cast to SIGNED. MIN
            // keeps one ID per area, and ROWNUM follows the same Area, AreaName order as the final
            // sort.
            return DbHelperMySQL.Query("SELECT CAST(ROW_NUMBER() OVER (ORDER BY Area,AreaName) AS CHAR) AS ROWNUM,MIN(AreaDayRecordID) AS AreaDayRecordID,Area,AreaName,"
                + "SUM(CallCharge) AS CallCharge,CAST(SUM(CallCount) AS SIGNED) AS CallCount,CAST(SUM(CallDuration) AS SIGNED) AS CallDuration,'' AS CallDurationFormat"
                + " FROM d_Areadayrecord" + DbHelperMySQL.Where(strWhere) + " GROUP BY Area,AreaName ORDER BY Area,AreaName");
        }
        #endregion  成员方法
    }
}
