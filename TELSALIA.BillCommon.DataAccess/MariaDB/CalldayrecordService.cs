/*
 * Inserts daily call statistics into d_Calldayrecord and builds the statistics reports over them.
 * Most reports call Report, which sums the filtered daily rows per employee or department and can
 * append zero rows for those without statistics. It then wraps the result in an outer query that
 * numbers the rows and picks the final columns. Metric and Hours supply the summed column lists,
 * so the category reports share one query shape. The carry-password ranking, the idle extensions
 * list and the model list use their own SQL or helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;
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

        #region 报表(StatisticsController)
        /// <summary>
        /// 话务类别，列名为 类别+Count/Duration/Charge(本地400/800 为 Count400800 等)
        /// </summary>
        private static readonly string[] Families = { "Local", "Internal", "HMT", "International", "IP", "LocalVoice", "LocalInternet", "400800", "Other", "Inside" };
        /// <summary>
        /// 时段列(One = 0点 … TwentyFour = 23点)
        /// </summary>
        private static readonly string[] Hours = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve", "Thirteen",
            "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen", "Twenty", "TwentyOne", "TwentyTwo", "TwentyThree", "TwentyFour" };
        /// <summary>
        /// Has no RecordDate, which EmployeeReport appends. SubfieldName is always empty, and
        /// SubfieldID falls back to '' when the grouped MAX is NULL.
        /// </summary>
        private const string EmployeeIdentity = "EmployeeID,EmployeeName,ExtensionNum,DepartmentName,IFNULL(SubfieldID,'') AS SubfieldID,'' AS SubfieldName";
        private const string DepartmentIdentity = "DepartmentID,DepartmentName,IFNULL(SubfieldID,'') AS SubfieldID,'' AS SubfieldName,RecordDate";
        /// <summary>
        /// A decimal zero, so TotalCharge and MonthlyRent share the decimal type of the summed
        /// charges.
        /// </summary>
        private const string ZeroCharge = "CAST(0 AS DECIMAL(18,3))";

        /// <summary>
        /// 各类别的一项指标列名，如 LocalCount,InternalCount,…,Count400800,…
        /// </summary>
        private static string[] Metric(string metric)
        {
            // Example: Metric("Count") yields ten names in Families order, LocalCount through
            // InsideCount, with Count400800 as the eighth.
            return Families.Select(f => f == "400800" ? metric + f : f + metric).ToArray();
        }

        /// <summary>
        /// 按员工(byEmployee)或部门汇总 strWhere 内的日统计行，sums 为求和的列;
        /// showAll 时再加上 departmentWhere 内没有统计行的员工或部门(各项为0)。
        /// 结果为 ROWNUM(文本序号)、identity、select 各列，按 order 排序
        /// </summary>
        private static DataTable Report(string strWhere, bool showAll, string departmentWhere, bool byEmployee, string identity, string[] sums, string select, string order)
        {
            // where is reused in the NOT IN subquery, so the filler rows skip exactly the keys
            // found in the filtered statistics.
            string where = DbHelperMySQL.Where(strWhere);
            // Employees are grouped with their extension and department as well, so an employee
            // whose extension or department differs between days gets one row per combination.
            string keys = byEmployee ? "EmployeeID,EmployeeName,ExtensionNum,DepartmentID,DepartmentName" : "DepartmentID,DepartmentName";
            // Columns whose names contain Charge are summed as decimals; all others are cast to
            // SIGNED because SUM over integers returns DECIMAL. Example: sums {LocalCount,
            // LocalCharge} give CAST(SUM(LocalCount) AS SIGNED) AS LocalCount,SUM(LocalCharge) AS
            // LocalCharge.
            string sql = "SELECT " + keys + ",MAX(SubfieldID) AS SubfieldID,MAX(RecordDate) AS RecordDate,"
                + string.Join(",", sums.Select(c => (c.Contains("Charge") ? "SUM(" + c + ")" : "CAST(SUM(" + c + ") AS SIGNED)") + " AS " + c))
                + " FROM d_Calldayrecord" + where + " GROUP BY " + keys;
            if (showAll)
            {
                string key = byEmployee ? "EmployeeID" : "DepartmentID";
                // Filler rows must line up with the grouped select: keys, '' for SubfieldID, NULL
                // for RecordDate, then one 0 per sum. departmentWhere is evaluated on the derived
                // table l, so it may only name columns of l; a blank value becomes 1=1.
                sql += " UNION ALL SELECT " + keys + ",'',NULL" + string.Concat(sums.Select(c => ",0")) + " FROM "
                    + (byEmployee ? "(SELECT e.EmployeeID,e.EmployeeName,e.ExtensionNum,e.DepartmentID,d.DepartmentName FROM d_Employee e LEFT JOIN d_Department d ON d.DepartmentID=e.DepartmentID)" : "d_Department")
                    + " l WHERE " + (string.IsNullOrWhiteSpace(departmentWhere) ? "1=1" : departmentWhere)
                    + " AND " + key + " NOT IN (SELECT " + key + " FROM d_Calldayrecord" + where + ")";
            }
            // identity, select and order are evaluated against t, so they may only refer to the
            // union's columns. ROW_NUMBER uses the same order as the outer sort, so ROWNUM reads
            // 1, 2, 3 down the result.
            return DbHelperMySQL.Query("SELECT CAST(ROW_NUMBER() OVER (ORDER BY " + order + ") AS CHAR) AS ROWNUM," + identity + "," + select
                + " FROM (" + sql + ") t ORDER BY " + order);
        }

        private static DataTable EmployeeReport(string strWhere, bool showAll, string departmentWhere, string[] sums, string select)
        {
            return Report(strWhere, showAll, departmentWhere, true, EmployeeIdentity + ",RecordDate", sums, select, "DepartmentName,ExtensionNum,EmployeeName");
        }

        private static DataTable DepartmentReport(string strWhere, bool showAll, string departmentWhere, string[] sums, string select)
        {
            return Report(strWhere, showAll, departmentWhere, false, DepartmentIdentity, sums, select, "DepartmentName");
        }

        /// <summary>
        /// 时长列，各列后接同名加 F 的文本列(控制器填 hh:mm:ss)
        /// </summary>
        private static string DurationColumns()
        {
            // Example start: 0 AS TotalDuration,'' AS TotalDurationF,LocalDuration,'' AS
            // LocalDurationF, continuing the same way for all ten categories.
            return "0 AS TotalDuration,'' AS TotalDurationF," + string.Join(",", Metric("Duration").Select(c => c + ",'' AS " + c + "F"));
        }

        public DataTable GetEmployeeCallCountDataTable(string strWhere, bool showAll, string departmentWhere)
        {
            // TotalCount is a constant 0; only the ten category counts are summed.
            return EmployeeReport(strWhere, showAll, departmentWhere, Metric("Count"), "0 AS TotalCount," + string.Join(",", Metric("Count")));
        }

        public DataTable GetEmployeeCallLongDataTable(string strWhere, bool showAll, string departmentWhere)
        {
            return EmployeeReport(strWhere, showAll, departmentWhere, Metric("Duration"), DurationColumns());
        }

        public DataTable GetEmployeeCallChargeDataTable_New(string strWhere, bool showAll, string departmentWhere)
        {
            // TotalCharge comes last here but first in the department variants, so column
            // positions differ between the employee and department charge tables.
            return EmployeeReport(strWhere, showAll, departmentWhere, Metric("Charge"), string.Join(",", Metric("Charge")) + "," + ZeroCharge + " AS TotalCharge");
        }

        public DataTable GetEmployeeCallTimeDataTable(string strWhere, bool showAll, string departmentWhere)
        {
            // Calls Report directly with EmployeeIdentity alone, so unlike the other employee
            // reports this table has no RecordDate column; all 24 hour sums are integers.
            return Report(strWhere, showAll, departmentWhere, true, EmployeeIdentity, Hours, string.Join(",", Hours), "DepartmentName,ExtensionNum,EmployeeName");
        }

        public DataTable GetDepartmentCallCountDataTable(string strWhere, bool showAll, string departmentWhere)
        {
            return DepartmentReport(strWhere, showAll, departmentWhere, Metric("Count"), "0 AS TotalCount," + string.Join(",", Metric("Count")));
        }

        public DataTable GetDepartmentCallLongDataTable(string strWhere, bool showAll, string departmentWhere)
        {
            return DepartmentReport(strWhere, showAll, departmentWhere, Metric("Duration"), DurationColumns());
        }

        public DataTable GetDepartmentCallChargeDataTable_New(string strWhere, bool showAll, string departmentWhere)
        {
            return DepartmentReport(strWhere, showAll, departmentWhere, Metric("Charge"), ZeroCharge + " AS TotalCharge," + string.Join(",", Metric("Charge")));
        }

        public DataTable GetDepartmentCallTimeDataTable(string strWhere, bool showAll, string departmentWhere)
        {
            return DepartmentReport(strWhere, showAll, departmentWhere, Hours, string.Join(",", Hours));
        }

        public DataTable GetEmployeeCallChargeDataTable_Monthly(string strWhere, bool showAll, string departmentWhere)
        {
            return EmployeeReport(strWhere, showAll, departmentWhere, Metric("Charge"),
                string.Join(",", Metric("Charge")) + "," + ZeroCharge + " AS MonthlyRent," + ZeroCharge + " AS TotalCharge");
        }

        public DataTable GetDepartmentCallChargeDataTable_Monthly(string strWhere, bool showAll, string departmentWhere)
        {
            return DepartmentReport(strWhere, showAll, departmentWhere, Metric("Charge"),
                ZeroCharge + " AS TotalCharge," + string.Join(",", Metric("Charge")) + "," + ZeroCharge + " AS MonthlyRent");
        }

        public DataTable GetCallChargeRanking(string strWhere, bool byEmployee, string orderBy, bool showAll, string departmentWhere)
        {
            // In department mode EmployeeName and ExtensionNum are not group keys, so they come
            // out as empty text and the columns match the employee ranking. A blank orderBy sorts
            // by TotalCharge descending, then DepartmentName, and the rank numbers follow
            // whichever order is used.
            return Report(strWhere, showAll, departmentWhere, byEmployee,
                (byEmployee ? "EmployeeName,ExtensionNum" : "'' AS EmployeeName,'' AS ExtensionNum") + ",DepartmentID,DepartmentName,IFNULL(SubfieldID,'') AS SubfieldID,'' AS SubfieldName",
                new[] { "TotalCharge", "TotalCount", "TotalDuration" }, "TotalCharge,TotalCount,TotalDuration",
                string.IsNullOrWhiteSpace(orderBy) ? "TotalCharge DESC,DepartmentName" : orderBy);
        }

        public DataTable GetCarryPasswordCallChargeRanking(string strWhere, string groupByFields, string orderBy)
        {
            string order = string.IsNullOrWhiteSpace(orderBy) ? "TotalCharge DESC" : orderBy;
            // The outer query reads EmployeeName and ExtensionNum out of groupByFields, so that
            // list must supply both and must not repeat CarryPassword or DepartmentName. strWhere
            // is parenthesised so an OR inside it cannot bypass the CarryPassword test, which
            // drops rows whose CarryPassword is NULL or empty.
            return DbHelperMySQL.Query("SELECT CAST(ROW_NUMBER() OVER (ORDER BY " + order + ") AS CHAR) AS ROWNUM,EmployeeName,ExtensionNum,DepartmentName,CarryPassword,"
                + "TotalCharge,TotalCount,TotalDuration,SubfieldID,'' AS SubfieldName FROM (SELECT " + groupByFields + ",CarryPassword,MAX(DepartmentName) AS DepartmentName,"
                + "SUM(TotalCharge) AS TotalCharge,CAST(SUM(TotalCount) AS SIGNED) AS TotalCount,CAST(SUM(TotalDuration) AS SIGNED) AS TotalDuration,IFNULL(MAX(SubfieldID),'') AS SubfieldID"
                + " FROM d_Calldayrecord WHERE " + (string.IsNullOrWhiteSpace(strWhere) ? "" : "(" + strWhere + ") AND ") + "IFNULL(CarryPassword,'')<>''"
                + " GROUP BY " + groupByFields + ",CarryPassword) t ORDER BY " + order);
        }

        public DataTable IdleExtensionNum(DateTime? since, string authorityWhere)
        {
            // Statistics rows are matched by extension number, not by employee ID. With since set,
            // only rows on or after it count; a null since means the extension must have no rows
            // at all. authorityWhere follows the extension test directly, so it must start with
            // AND or be empty.
            return DbHelperMySQL.Query("SELECT CAST(ROW_NUMBER() OVER (ORDER BY DepartmentName,ExtensionNum) AS CHAR) AS RowNum,EmployeeName,ExtensionNum,DepartmentName"
                + " FROM (SELECT e.EmployeeID,e.EmployeeName,e.ExtensionNum,e.DepartmentID,d.DepartmentName FROM d_Employee e LEFT JOIN d_Department d ON d.DepartmentID=e.DepartmentID) l"
                + " WHERE IFNULL(ExtensionNum,'')<>'' " + authorityWhere
                + " AND NOT EXISTS (SELECT 1 FROM d_Calldayrecord c WHERE c.ExtensionNum=l.ExtensionNum" + (since.HasValue ? " AND c.RecordDate>=@since" : "") + ")"
                + " ORDER BY DepartmentName,ExtensionNum", new MySqlParameter("@since", since ?? DateTime.Now));
        }

        public List<Calldayrecord> GetModelList(string strWhere)
        {
            return DbHelperMySQL.ToList<Calldayrecord>(DbHelperMySQL.GetDataTable("d_Calldayrecord", strWhere));
        }
        #endregion
    }
}
