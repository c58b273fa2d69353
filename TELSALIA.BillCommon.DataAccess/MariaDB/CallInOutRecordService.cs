/*
 * Stores per-employee incoming and outgoing call statistics in d_CallInOutRecord. They are read
 * back as a model list or summed per employee for a come-and-go report.
 */
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_CallInOutRecord(来去电统计)
    /// </summary>
    public class CallInOutRecordService : ICallInOutRecordService
    {
        /// <summary>
        /// The insert column list is computed once for the type and shared by every Add.
        /// </summary>
        private static readonly string[] Columns = DbHelperMySQL.Columns(typeof(CallInOutRecord), "CallInOutRecordID");

        #region  成员方法
        public int Add(CallInOutRecord model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.InsertSql("d_CallInOutRecord", Columns), DbHelperMySQL.Parameters(model));
        }

        public DataTable GetDataTableComeAndGo(string whereClause)
        {
            // whereClause follows the table name directly, not through DbHelperMySQL.Where, so it
            // must carry its own WHERE keyword or be empty. Counts and durations are cast to
            // SIGNED, and ROWNUM numbers rows 1, 2, 3 in the final department and employee order.
            return DbHelperMySQL.Query("SELECT CAST(ROW_NUMBER() OVER (ORDER BY DepartmentName,EmployeeName) AS CHAR) AS ROWNUM,EmployeeID,EmployeeName,DepartmentName,"
                + "CAST(SUM(CallOutCount) AS SIGNED) AS CallOutCount,CAST(SUM(CallOutDuration) AS SIGNED) AS CallOutDuration,SUM(CallOutCharge) AS CallOutCharge,"
                + "CAST(SUM(CallInMissedCount) AS SIGNED) AS CallInMissedCount,CAST(SUM(CallInPickedUpCount) AS SIGNED) AS CallInPickedUpCount,"
                + "CAST(SUM(CallInPickedUpDuration) AS SIGNED) AS CallInPickedUpDuration FROM d_CallInOutRecord " + whereClause
                + " GROUP BY EmployeeID,EmployeeName,DepartmentName ORDER BY DepartmentName,EmployeeName");
        }

        public List<CallInOutRecord> GetModelList(string strWhere)
        {
            // Reads raw, ungrouped rows through the table helper and maps them to models with
            // ToList.
            return DbHelperMySQL.ToList<CallInOutRecord>(DbHelperMySQL.GetDataTable("d_CallInOutRecord", strWhere));
        }
        #endregion  成员方法
    }
}
