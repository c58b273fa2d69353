/*
 * Seeds one fixed set of departments, employees and calls, then checks the DataTables and lists
 * that the call-statistics managers build from date and department where-strings. The constructor
 * runs for each test, but a lock and a static flag let Record run only the first time, so every
 * test reads the same rows. Each call goes through CallrecordManager.Add and then Add_Count with
 * the department list, and the day, area and in/out managers read what those writes produced.
 * Expected values are hand totals of the seeded calls. Column lists are built from the shared
 * identity arrays and the Metric naming pattern.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// The report data behind StatisticsController, over calls recorded through CallrecordManager.Add and
    /// Add_Count, with the where-strings the controller builds.
    /// </summary>
    [Collection("Database")]
    public class ReportDataTests
    {
        /// <summary>
        /// The lock and the recorded flag are static so that one seeding is shared by every
        /// instance. The lock stops two instances built at the same time from both seeding.
        /// </summary>
        private static readonly object Lock = new object();
        private const int dA = 9101, dB = 9102;
        private static bool recorded;
        /// <summary>
        /// This one-day window holds only 报表一部's five calls. 王报表's call falls on the next day, so
        /// only TwoDays includes it.
        /// </summary>
        private const string Day = " 1=1  and RecordDate>='2024-02-29 00:00:00' and RecordDate<='2024-02-29 23:59:59'";
        private const string TwoDays = " 1=1  and RecordDate>='2024-02-29 00:00:00' and RecordDate<='2024-03-01 23:59:59'";
        private readonly CalldayrecordManager manager = new CalldayrecordManager();

        public ReportDataTests()
        {
            // Runs for each test; only the first pass through records data.
            lock (Lock)
            {
                if (!recorded)
                {
                    Record();
                    recorded = true;
                }
            }
        }

        private static string Depts
        {
            // Limits the reports to the two departments with employees, keeping rows from other
            // tests out.
            get { return " and DepartmentID in (" + dA + "," + dB + ")"; }
        }

        /// <summary>
        /// 报表一部: 张报表 6101 (two 市话 and one 国内长途 out), 李报表 6102 (one 市话 answered, one missed);
        /// 报表二部: 王报表 6103 (国际长途 with a carry password the next day, 市话 two months ago), 赵报表 6104 (no calls);
        /// 报表三部: nobody. (Fixed IDs: other tests count on the low department IDs being free.)
        /// </summary>
        private static void Record()
        {
            string strReturn;
            DatabaseFixture.Execute("INSERT INTO d_Department(DepartmentID,DepartmentName) VALUES(9101,'报表一部'),(9102,'报表二部'),(9103,'报表三部')");
            DatabaseFixture.Execute("INSERT INTO d_Employee(EmployeeID,EmployeeName,ExtensionNum,DepartmentID) VALUES"
                + string.Format("(9101,'张报表','6101',{0}),(9102,'李报表','6102',{0}),(9103,'王报表','6103',{1}),(9104,'赵报表','6104',{1})", dA, dB));
            // The department list read back here goes to Add and Add_Count with each call.
            var departments = new DepartmentManager().GetModelList("");
            var callrecordManager = new CallrecordManager();
            foreach (CallRecord call in new[]
            {
                Call(9101, dA, "去电", "普通", "市话", "00:01:00", 0.20M, new DateTime(2024, 2, 29, 9, 10, 0), "拉萨"),
                Call(9101, dA, "去电", "普通", "市话", "00:00:30", 0.10M, new DateTime(2024, 2, 29, 9, 40, 0), "拉萨"),
                Call(9101, dA, "去电", "普通", "国内长途", "00:02:00", 1.50M, new DateTime(2024, 2, 29, 14, 5, 0), "喀什"),
                Call(9102, dA, "来电", "普通", "市话", "00:00:45", 0M, new DateTime(2024, 2, 29, 10, 0, 0), "拉萨"),
                Call(9102, dA, "来电", "未接", "市话", "00:00:00", 0M, new DateTime(2024, 2, 29, 11, 0, 0), "拉萨"),
                Call(9103, dB, "去电", "普通", "国际长途", "00:05:00", 12.00M, new DateTime(2024, 3, 1, 8, 0, 0), "", "8888"),
                Call(9103, dB, "去电", "普通", "市话", "00:01:00", 0.30M, DateTime.Now.AddMonths(-2), "")
            })
            {
                Assert.Equal(0, callrecordManager.Add(call, departments, out strReturn));
                // Add_Count's return value is not asserted; only its strReturn must stay empty.
                callrecordManager.Add_Count(call, departments, out strReturn);
                Assert.Equal("", strReturn);
            }
        }

        private static CallRecord Call(int employeeID, int departmentID, string direction, string type, string trafficType, string duration,
            decimal charge, DateTime date, string areaName, string password = "")
        {
            // The extension comes from the ID: 9101 gives "6" + "101" = "6101". The name index
            // 9101 − 9101 = 0 picks 张, so only IDs 9101 to 9103 can be passed here, and 9104 makes
            // no calls.
            string ext = "6" + (employeeID - 9000);
            return new CallRecord
            {
                EmployeeID = employeeID, ExtensionNum = ext, EmployeeName = new[] { "张", "李", "王" }[employeeID - 9101] + "报表", DepartmentID = departmentID,
                CallDirection = direction, CallType = type, TelephoneTrafficType = trafficType, CallDuration = duration, Charge = charge, CallDate = date,
                StartTime = date.ToString("yyyy-MM-dd HH:mm:ss"), EndTime = "", CallNumber = "02866668888", Area = areaName + "市", AreaName = areaName,
                TrunkNum = "1", Password = password, SubfieldID = "1"
            };
        }

        private static string[] Names(DataTable dt)
        {
            // Column names in table order, so layout assertions also check the order.
            return dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
        }

        private static object[] Values(DataRow row, params string[] columns)
        {
            return columns.Select(c => row[c]).ToArray();
        }

        private static DataRow RowOf(DataTable dt, string column, string value)
        {
            // Single fails if the value is missing or appears in more than one row.
            return dt.Rows.Cast<DataRow>().Single(r => r[column].ToString() == value);
        }

        private static readonly string[] EmployeeIdentity = { "ROWNUM", "EmployeeID", "EmployeeName", "ExtensionNum", "DepartmentName", "SubfieldID", "SubfieldName", "RecordDate" };
        private static readonly string[] DepartmentIdentity = { "ROWNUM", "DepartmentID", "DepartmentName", "SubfieldID", "SubfieldName", "RecordDate" };
        /// <summary>
        /// The ten call families, in the order the reports lay out their per-type columns.
        /// </summary>
        private static readonly string[] Families = { "Local", "Internal", "HMT", "International", "IP", "LocalVoice", "LocalInternet", "400800", "Other", "Inside" };

        private static string[] Metric(string metric)
        {
            // Builds a family-and-metric column name: Local with Count gives LocalCount, but
            // 400800 goes after the metric, giving Count400800.
            return Families.Select(f => f == "400800" ? metric + f : f + metric).ToArray();
        }

        [Fact]
        public void Employee_call_counts_follow_the_controller_filters()
        {
            // The third argument repeats the department filter on its own, in the form the
            // controller passes it.
            DataTable dt = manager.GetEmployeeCallCountDataTable(Day + Depts, null, " DepartmentID in (" + dA + "," + dB + ")");
            Assert.Equal(EmployeeIdentity.Concat(new[] { "TotalCount" }).Concat(Metric("Count")), Names(dt));
            // ROWNUM comes back as a string column, not a number.
            Assert.Equal(typeof(string), dt.Columns["ROWNUM"].DataType);
            // Only 6101 and 6102 made calls on that day.
            Assert.Equal(new[] { "6101", "6102" }, dt.Rows.Cast<DataRow>().Select(r => r["ExtensionNum"].ToString()));
            // 6101 has 2 local calls (09:10 and 09:40), 1 domestic call (14:05) and no inside
            // calls. The family counts are longs.
            Assert.Equal(new object[] { "1", "报表一部", 0, 2L, 1L, 0L }, Values(dt.Rows[0], "ROWNUM", "DepartmentName", "TotalCount", "LocalCount", "InternalCount", "InsideCount"));
            // 6102's answered and missed local calls both count.
            Assert.Equal(2L, dt.Rows[1]["LocalCount"]);

            // call direction code, key, another department, and isShow listing the employees without calls
            Assert.Equal("6101", manager.GetEmployeeCallCountDataTable(Day + Depts + " and CallDirection='1'", null, "").Rows.Cast<DataRow>().Single()["ExtensionNum"]);
            // The key filter matches either extension or name, and a name key finds 6102.
            Assert.Equal("6102", manager.GetEmployeeCallCountDataTable(Day + " and (ExtensionNum='李报表' or EmployeeName='李报表')", null, "").Rows.Cast<DataRow>().Single()["ExtensionNum"]);
            // 报表二部 has no call on the day. isShow "false" gives no rows, while "true" lists its
            // employees with zero counts.
            Assert.Empty(manager.GetEmployeeCallCountDataTable(Day + " and DepartmentID in (" + dB + ")", "false", " DepartmentID in (" + dB + ")").Rows);
            dt = manager.GetEmployeeCallCountDataTable(Day + " and DepartmentID in (" + dB + ")", "true", " DepartmentID in (" + dB + ")");
            Assert.Equal(new[] { "6103", "6104" }, dt.Rows.Cast<DataRow>().Select(r => r["ExtensionNum"].ToString()));
            Assert.Equal(new object[] { "报表二部", 0L, 0L }, Values(dt.Rows[1], "DepartmentName", "LocalCount", "InternationalCount"));
        }

        [Fact]
        public void Employee_durations_charges_and_hours()
        {
            DataTable dt = manager.GetEmployeeCallLongDataTable(Day + Depts, null, "");
            Assert.Equal(EmployeeIdentity.Concat(new[] { "TotalDuration", "TotalDurationF" }).Concat(Metric("Duration").SelectMany(c => new[] { c, c + "F" })), Names(dt));
            Assert.Equal(typeof(string), dt.Columns["Duration400800F"].DataType);
            // 6101: local 60+30 = 90 s, domestic 120 s.
            Assert.Equal(new object[] { 0, 90L, 120L }, Values(RowOf(dt, "ExtensionNum", "6101"), "TotalDuration", "LocalDuration", "InternalDuration"));
            // 6102: 45 s answered; the missed call adds 0 s.
            Assert.Equal(45L, RowOf(dt, "ExtensionNum", "6102")["LocalDuration"]);

            dt = manager.GetEmployeeCallChargeDataTable_New(Day + Depts, null, "");
            Assert.Equal(EmployeeIdentity.Concat(Metric("Charge")).Concat(new[] { "TotalCharge" }), Names(dt));
            // Local 0.20+0.10 = 0.30, domestic 1.50.
            Assert.Equal(new object[] { 0.30M, 1.50M, 0M, 0M }, Values(RowOf(dt, "ExtensionNum", "6101"), "LocalCharge", "InternalCharge", "OtherCharge", "TotalCharge"));

            dt = manager.GetEmployeeCallTimeDataTable(Day + Depts, null, "");
            // 31 columns: seven identity columns without RecordDate, plus 24 hour columns starting
            // at One.
            Assert.Equal(31, dt.Columns.Count);
            Assert.Equal(EmployeeIdentity.Take(7).Concat(new[] { "One" }), Names(dt).Take(8));
            // One is the first of the 24 hour columns, so hour h lands in column h+1. Calls at
            // 09:10 and 09:40 fall in Ten, 14:05 falls in Fifteen, and Nine stays empty.
            Assert.Equal(new object[] { 0L, 2L, 0L, 1L }, Values(RowOf(dt, "ExtensionNum", "6101"), "Nine", "Ten", "Eleven", "Fifteen"));
            // 6102's 10:00 and 11:00 calls land in Eleven and Twelve.
            Assert.Equal(new object[] { 1L, 1L }, Values(RowOf(dt, "ExtensionNum", "6102"), "Eleven", "Twelve"));
        }

        [Fact]
        public void Department_rows_add_up_their_employees()
        {
            // Over both days 报表一部 has 6101's two and 6102's two local calls, making 4, plus one
            // domestic call.
            DataTable dt = manager.GetDepartmentCallCountDataTable(TwoDays + " and DepartmentName='报表一部'", null, " DepartmentName='报表一部'");
            Assert.Equal(DepartmentIdentity.Concat(new[] { "TotalCount" }).Concat(Metric("Count")), Names(dt));
            Assert.Equal(new object[] { dA, "报表一部", 0, 4L, 1L }, Values(dt.Rows.Cast<DataRow>().Single(), "DepartmentID", "DepartmentName", "TotalCount", "LocalCount", "InternalCount"));
            // 报表三部 has no calls, so without isShow it gets no row.
            Assert.Equal(new[] { "报表一部", "报表二部" }, manager.GetDepartmentCallCountDataTable(TwoDays + Depts, null, "").Rows.Cast<DataRow>().Select(r => r["DepartmentName"].ToString()));
            // isShow "1" yields a zero row for the department without calls.
            Assert.Equal(0L, manager.GetDepartmentCallCountDataTable(TwoDays + " and DepartmentName='报表三部'", "1", " DepartmentName='报表三部'").Rows.Cast<DataRow>().Single()["LocalCount"]);

            dt = manager.GetDepartmentCallLongDataTable(Day + " and DepartmentName='报表一部'", null, "");
            // 28 columns: six identity columns, TotalDuration and its F column, then ten families
            // each with a value and an F column.
            Assert.Equal(28, dt.Columns.Count);
            // Local 60+30+45 = 135 s; the formatted F column is empty here.
            Assert.Equal(new object[] { 135L, "", 120L }, Values(dt.Rows[0], "LocalDuration", "LocalDurationF", "InternalDuration"));
            dt = manager.GetDepartmentCallChargeDataTable_New(Day + " and DepartmentName='报表一部'", null, "");
            Assert.Equal(DepartmentIdentity.Concat(new[] { "TotalCharge" }).Concat(Metric("Charge")), Names(dt));
            Assert.Equal(new object[] { 0M, 0.30M, 1.50M }, Values(dt.Rows[0], "TotalCharge", "LocalCharge", "InternalCharge"));
            dt = manager.GetDepartmentCallTimeDataTable(Day + " and DepartmentName='报表一部'", null, "");
            // 30 columns: six identity columns plus 24 hour columns.
            Assert.Equal(30, dt.Columns.Count);
            // Ten holds 6101's two morning calls, Eleven and Twelve hold 6102's calls, and Fifteen
            // holds the 14:05 call.
            Assert.Equal(new object[] { 2L, 1L, 1L, 1L }, Values(dt.Rows[0], "Ten", "Eleven", "Twelve", "Fifteen"));
        }

        [Fact]
        public void Rankings_order_by_charge()
        {
            DataTable dt = manager.GetCallChargeRanking(TwoDays + Depts, "EmployeeName,ExtensionNum,DepartmentID", "", null, " DepartmentID in (" + dA + "," + dB + ")");
            // Ranked by charge: 6103 at 12.00, 6101 at 1.80, 6102 at 0.
            Assert.Equal(new[] { "6103", "6101", "6102" }, dt.Rows.Cast<DataRow>().Select(r => r["ExtensionNum"].ToString()));
            // 张报表: 0.20+0.10+1.50 = 1.80 over 3 calls, and 60+30+120 = 210 s. ROWNUM is the rank
            // as a string.
            Assert.Equal(new object[] { "2", "张报表", dA, "报表一部", 1.80M, 3L, 210L }, Values(dt.Rows[1], "ROWNUM", "EmployeeName", "DepartmentID", "DepartmentName", "TotalCharge", "TotalCount", "TotalDuration"));
            // isShow "true" adds 赵报表, who made no calls, for four rows.
            Assert.Equal(4, manager.GetCallChargeRanking(TwoDays + Depts, "EmployeeName,ExtensionNum,DepartmentID", "", "true", " DepartmentID in (" + dA + "," + dB + ")").Rows.Count);

            // Grouped by department. 王报表's call from two months ago is outside the window, so 报表二部
            // has only the 12.00 call.
            dt = manager.GetCallChargeRanking(TwoDays + Depts, "DepartmentID", "", null, "");
            Assert.Equal(new object[] { "报表二部", "", 12.00M, 1L }, Values(dt.Rows[0], "DepartmentName", "EmployeeName", "TotalCharge", "TotalCount"));
            // 报表一部: 1.80 over 5 calls, and 210+45 = 255 s.
            Assert.Equal(new object[] { "报表一部", 1.80M, 5L, 255L }, Values(dt.Rows[1], "DepartmentName", "TotalCharge", "TotalCount", "TotalDuration"));

            // This upper bound is exclusive but still takes in the 08:00 call of the second day.
            // Only 王报表 dialled with a password.
            dt = manager.GetCarryPasswordCallChargeRanking(" 1=1  and RecordDate>='2024-02-29 00:00:00' and RecordDate<'2024-03-01 23:59:59'" + Depts, "EmployeeName,ExtensionNum", "");
            Assert.Equal(new[] { "ROWNUM", "EmployeeName", "ExtensionNum", "DepartmentName", "CarryPassword", "TotalCharge", "TotalCount", "TotalDuration", "SubfieldID", "SubfieldName" }, Names(dt));
            Assert.Equal(new object[] { "王报表", "8888", 12.00M, 1L, 300L }, Values(dt.Rows.Cast<DataRow>().Single(), "EmployeeName", "CarryPassword", "TotalCharge", "TotalCount", "TotalDuration"));
        }

        [Fact]
        public void Monthly_bills_have_room_for_rent_and_totals()
        {
            // The month window ends at 00:00 on the first day of the next month.
            string month = " 1=1  and RecordDate>='2024-02-01 00:00:00' and RecordDate<='2024-03-01 00:00:00'";
            DataTable dt = manager.GetEmployeeCallChargeDataTable_Monthly(month + Depts, null, "");
            Assert.Equal(EmployeeIdentity.Concat(Metric("Charge")).Concat(new[] { "MonthlyRent", "TotalCharge" }), Names(dt));
            // The first row is 9101, with 0.30 local, 1.50 domestic and a MonthlyRent column of 0.
            Assert.Equal(new object[] { 9101, 0.30M, 1.50M, 0M, 0M }, Values(dt.Rows[0], "EmployeeID", "LocalCharge", "InternalCharge", "MonthlyRent", "TotalCharge"));

            dt = manager.GetDepartmentCallChargeDataTable_Monthly(month + " and DepartmentID in (" + dA + ")", null, " DepartmentID in (" + dA + ")");
            Assert.Equal(DepartmentIdentity.Concat(new[] { "TotalCharge" }).Concat(Metric("Charge")).Concat(new[] { "MonthlyRent" }), Names(dt));
            // A single row for 报表一部, with the same charges as the day reports.
            Assert.Equal(new object[] { dA, 0M, 0.30M, 1.50M }, Values(dt.Rows.Cast<DataRow>().Single(), "DepartmentID", "TotalCharge", "LocalCharge", "InternalCharge"));
        }

        [Fact]
        public void Idle_extensions_are_those_without_calls_in_the_period()
        {
            // Limits the list to the four seeded employees; the fragment is passed as it stands.
            string mine = " and EmployeeID in (9101,9102,9103,9104) ";
            DataTable dt = manager.IdleExtensionNum("3", mine);
            Assert.Equal(new[] { "RowNum", "EmployeeName", "ExtensionNum", "DepartmentName" }, Names(dt));
            // Only 王报表's call, dated two months before now, lies in period "3", so he alone is not
            // idle.
            Assert.Equal(new[] { "6101", "6102", "6104" }, dt.Rows.Cast<DataRow>().Select(r => r["ExtensionNum"].ToString()));
            // Period "1" does not reach that call, so all four are idle.
            Assert.Equal(4, manager.IdleExtensionNum("1", mine).Rows.Count);
            // Without a period only 赵报表, who has never called, is listed.
            Assert.Equal("赵报表", manager.IdleExtensionNum(null, mine).Rows.Cast<DataRow>().Single()["EmployeeName"]);
        }

        [Fact]
        public void Area_rows_group_by_area()
        {
            AreadayrecordManager areaManager = new AreadayrecordManager();
            DataTable dt = areaManager.GetDataTable("RecordDate>='2024-02-29 00:00:00' and RecordDate<='2024-02-29 23:59:59' AND CallDirection='去电'");
            Assert.Equal(new[] { "ROWNUM", "AreaDayRecordID", "Area", "AreaName", "CallCharge", "CallCount", "CallDuration", "CallDurationFormat" }, Names(dt));
            // Outgoing calls on the day: 拉萨 has 6101's two local calls, 0.20+0.10 = 0.30 and 60+30
            // = 90 s, shown as 00:01:30.
            Assert.Equal(new object[] { "拉萨市", 0.30M, 2L, 90L, "00:01:30" }, Values(RowOf(dt, "AreaName", "拉萨"), "Area", "CallCharge", "CallCount", "CallDuration", "CallDurationFormat"));
            // 喀什 has the single domestic call.
            Assert.Equal(new object[] { 1.50M, 1L }, Values(RowOf(dt, "AreaName", "喀什"), "CallCharge", "CallCount"));
            // With no filter 拉萨 also counts 6102's two incoming calls, making 4.
            Assert.Equal(4L, RowOf(areaManager.GetDataTable(""), "AreaName", "拉萨")["CallCount"]);
        }

        [Fact]
        public void In_and_out_calls_per_employee()
        {
            CallnumdayrecordManager inOut = new CallnumdayrecordManager();
            // Unlike the other report calls, this where string carries its own leading where
            // keyword.
            DataTable dt = inOut.GetDataTableComeAndGoBLL(" where " + Day + " and (DepartmentName='报表一部' or EmployeeName='报表一部' )");
            Assert.Equal(new[] { "ROWNUM", "EmployeeID", "EmployeeName", "DepartmentName", "CallOutCount", "CallOutDuration", "CallOutCharge", "CallInMissedCount", "CallInPickedUpCount", "CallInPickedUpDuration" }, Names(dt));
            // 张报表: 3 outgoing calls, 210 s, 1.80, and no incoming calls.
            Assert.Equal(new object[] { 3L, 210L, 1.80M, 0L }, Values(RowOf(dt, "EmployeeName", "张报表"), "CallOutCount", "CallOutDuration", "CallOutCharge", "CallInPickedUpCount"));
            // 李报表: one missed call and one answered call of 45 s.
            Assert.Equal(new object[] { 0L, 1L, 1L, 45L }, Values(RowOf(dt, "EmployeeName", "李报表"), "CallOutCount", "CallInMissedCount", "CallInPickedUpCount", "CallInPickedUpDuration"));

            // the bill classify report reads the same where from both tables
            string where = Day + " and DepartmentName='报表一部'";
            List<Calldayrecord> days = manager.GetModelList(where);
            // Five day rows, matching the department's five calls that day: four local and one
            // domestic.
            Assert.Equal(new[] { 5, 4, 1 }, new[] { days.Count, days.Sum(d => d.LocalCount), days.Sum(d => d.InternalCount) });
            Assert.Equal(1.80M, days.Sum(d => d.TotalCharge));
            List<CallInOutRecord> records = inOut.DataTableToInOutList(where);
            // Only 9102 picked up, for 45 s.
            Assert.Equal(45, records.Where(r => r.EmployeeID == 9102).Sum(r => r.CallInPickedUpDuration));
            // The where keeps every record inside 报表一部.
            Assert.All(records, r => Assert.Equal(dA, r.DepartmentID));
        }
    }
}
