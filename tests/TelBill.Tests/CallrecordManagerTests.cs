/*
 * Exercises CallrecordManager against the test database. It covers storing calls and rolling them
 * into employee day rows (d_Calldayrecord), per-call in/out rows (d_CallInOutRecord) and area day
 * rows (d_Areadayrecord). It also covers querying and editing call rows, finding tariff schemes,
 * and reading and updating recording tapes. Call builds each record and Row reads a single result
 * row back through DbHelperMySQL. Each test uses its own extensions so its rows can be told apart,
 * and the Database collection keeps these tests from running in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.DataAccess.MariaDB;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    [Collection("Database")]
    public class CallrecordManagerTests
    {
        private readonly CallrecordManager manager = new CallrecordManager();
        /// <summary>
        /// Department 7 is 销售部 here. When Add is given this list, it writes that name over the
        /// call's own DepartmentName, which Call sets to 旧名.
        /// </summary>
        private static readonly List<Department> Departments = new List<Department> { new Department { DepartmentID = 7, DepartmentName = "销售部" } };

        /// <summary>
        /// Every call belongs to employee 70 in department 7 and is named 王 plus the extension,
        /// which lets later queries find a test's rows by EmployeeName. CallDuration is an hh:mm:ss
        /// string that the statistics read back as seconds, e.g. 00:01:35 as 95.
        /// </summary>
        private static CallRecord Call(string ext, string direction, string type, string trafficType, string duration, decimal charge, DateTime date, string areaName = "北京")
        {
            return new CallRecord
            {
                ExtensionNum = ext, EmployeeID = 70, EmployeeName = "王" + ext, DepartmentID = 7, DepartmentName = "旧名", CallDirection = direction,
                CallType = type, TelephoneTrafficType = trafficType, CallDuration = duration, Charge = charge, CallDate = date,
                StartTime = date.ToString("yyyy-MM-dd HH:mm:ss"), EndTime = "", CallNumber = "01088886666", Area = "北京市", AreaName = areaName,
                TrunkNum = "1", Password = "", SubfieldID = "1"
            };
        }

        /// <summary>
        /// Single fails the test unless the query returns exactly one row, so a missing or doubled
        /// statistics row is caught.
        /// </summary>
        private static DataRow Row(string sql)
        {
            return DbHelperMySQL.Query(sql).Rows.Cast<DataRow>().Single();
        }

        [Fact]
        public void A_call_is_recorded_and_rolled_into_the_daily_statistics()
        {
            string strReturn;
            CallRecord call = Call("8101", "去电", "普通", "市话", "00:01:35", 0.30M, new DateTime(2026, 12, 1, 9, 15, 0));
            Assert.Equal(0, manager.Add(call, Departments, out strReturn));
            Assert.Equal("", strReturn);
            // Reading the stored call back shows the department list's name in place of 旧名.
            call = manager.GetModelList("ExtensionNum='8101'").Single();
            Assert.Equal("销售部", call.DepartmentName);

            // Add_Count is given the stored call, so the in/out and area rows it writes can be
            // found by that call's CallRecordID.
            manager.Add_Count(call, Departments, out strReturn);
            Assert.Equal("", strReturn);
            DataRow day = Row("SELECT * FROM d_Calldayrecord WHERE ExtensionNum='8101'");
            // A 市话 outgoing call counts into both the Local and Total columns. The hour columns
            // are shifted by one: the 09:15 call lands in Ten while Nine stays 0. CallDirection is
            // stored as the code "1", and RecordDate keeps the full call time.
            Assert.Equal(new object[] { 1, 95, 0.30M, 1, 95, 0.30M, 1, "1", new DateTime(2026, 12, 1, 9, 15, 0) },
                new[] { day["LocalCount"], day["LocalDuration"], day["LocalCharge"], day["TotalCount"], day["TotalDuration"], day["TotalCharge"], day["Ten"], day["CallDirection"], day["RecordDate"] });
            Assert.Equal(0, day["Nine"]);
            DataRow inOut = Row("SELECT * FROM d_CallInOutRecord WHERE CallRecordID='" + call.CallRecordID + "'");
            // An outgoing call fills the CallOut columns and leaves both incoming counts at 0.
            Assert.Equal(new object[] { 1, 95, 0.30M, 0, 0 }, new[] { inOut["CallOutCount"], inOut["CallOutDuration"], inOut["CallOutCharge"], inOut["CallInMissedCount"], inOut["CallInPickedUpCount"] });
            // The area row is found through UploadState, which holds the call's CallRecordID. It
            // keeps the duration string as given and the direction as text rather than as a code.
            DataRow area = Row("SELECT * FROM d_Areadayrecord WHERE UploadState=" + call.CallRecordID);
            Assert.Equal(new object[] { 1, 95, 0.30M, "00:01:35", "去电", "北京" }, new[] { area["CallCount"], area["CallDuration"], area["CallCharge"], area["CallDurationFormat"], area["CallDirection"], area["AreaName"] });

            // 未接来电计入来电未接
            CallRecord missed = Call("8102", "来电", "未接", "市话", "00:00:00", 0M, new DateTime(2026, 12, 1, 23, 5, 0));
            // The missed call is never passed to Add, yet Add_Count still rolls it up. An incoming
            // 未接 call counts as missed, not as picked up, and its 23:05 start falls in TwentyFour.
            manager.Add_Count(missed, Departments, out strReturn);
            DataRow missedRow = Row("SELECT * FROM d_CallInOutRecord WHERE EmployeeName='王8102'");
            Assert.Equal(new object[] { 1, 0, 0 }, new[] { missedRow["CallInMissedCount"], missedRow["CallInPickedUpCount"], missedRow["CallOutCount"] });
            Assert.Equal(1, Row("SELECT * FROM d_Calldayrecord WHERE ExtensionNum='8102'")["TwentyFour"]);
        }

        [Fact]
        public void Skipped_and_untyped_calls_leave_out_their_statistics()
        {
            string strReturn;
            // UploadState -1:只写员工日统计
            CallRecord skipped = Call("8151", "去电", "普通", "本地400/800", "00:00:20", 0.10M, new DateTime(2026, 12, 1, 0, 30, 0));
            skipped.UploadState = -1;
            // The 00:30 call lands in One, and 本地400/800 traffic fills the 400800 columns of the
            // day row.
            manager.Add_Count(skipped, Departments, out strReturn);
            DataRow day = Row("SELECT * FROM d_Calldayrecord WHERE ExtensionNum='8151'");
            Assert.Equal(new object[] { 1, 20, 0.10M, 1 }, new[] { day["Count400800"], day["Duration400800"], day["Charge400800"], day["One"] });
            Assert.Equal(0, DbHelperMySQL.SelectCount("d_CallInOutRecord", "EmployeeName='王8151'"));
            Assert.Equal(0, DbHelperMySQL.SelectCount("d_Areadayrecord", "AreaName='天津'"));

            // 未知话务类型:没有员工日统计，来去电和区域照常
            CallRecord unknown = Call("8152", "来电", "普通", "未知", "00:01:00", 0M, new DateTime(2026, 12, 1, 1, 0, 0), "天津");
            manager.Add_Count(unknown, Departments, out strReturn);
            Assert.Equal(0, DbHelperMySQL.SelectCount("d_Calldayrecord", "ExtensionNum='8152'"));
            DataRow inOut = Row("SELECT * FROM d_CallInOutRecord WHERE EmployeeName='王8152'");
            // An incoming 普通 call counts as picked up, and 00:01:00 gives 60 seconds.
            Assert.Equal(new object[] { 1, 60 }, new[] { inOut["CallInPickedUpCount"], inOut["CallInPickedUpDuration"] });
            Assert.Equal("来电", Row("SELECT * FROM d_Areadayrecord WHERE AreaName='天津'")["CallDirection"]);
        }

        [Fact]
        public void Calls_are_rolled_up_per_employee_and_day()
        {
            string strReturn;
            var calls = new List<CallRecord>
            {
                Call("8201", "去电", "普通", "本地", "00:01:00", 0.20M, new DateTime(2026, 12, 2, 8, 0, 0)),
                Call("8201", "去电", "普通", "国内长途", "00:02:00", 1.50M, new DateTime(2026, 12, 2, 8, 30, 0)),
                Call("8201", "来电", "普通", "本地", "00:00:30", 0M, new DateTime(2026, 12, 2, 14, 0, 0)),
                Call("8201", "内线", "普通", "内线", "00:00:10", 0M, new DateTime(2026, 12, 2, 15, 0, 0)),
                Call("8201", "去电", "普通", "本地", "00:01:00", 0.20M, new DateTime(2026, 12, 3, 8, 0, 0))
            };
            // Only calls whose date is in the list are rolled up. Single on the day row shows that
            // the call on the following day adds no row of its own.
            manager.Add_Count_Repeat(calls, new List<string> { "2026-12-02" }, out strReturn);
            Assert.Equal("", strReturn);
            DataRow day = Row("SELECT * FROM d_Calldayrecord WHERE ExtensionNum='8201'");
            // For the listed day, both 本地 calls count as Local whatever their direction (60 + 30 =
            // 90 s), and the 内线 call counts as Inside. All four go into Total (60 + 120 + 30 + 10
            // = 220 s, 0.20 + 1.50 = 1.70), and the 8:00 and 8:30 calls both land in Nine.
            // RecordDate here holds the day alone.
            Assert.Equal(new object[] { 2, 90, 1, 4, 220, 1.70M, 2, new DateTime(2026, 12, 2) },
                new[] { day["LocalCount"], day["LocalDuration"], day["InsideCount"], day["TotalCount"], day["TotalDuration"], day["TotalCharge"], day["Nine"], day["RecordDate"] });
            Assert.Equal(3, DbHelperMySQL.SelectCount("d_CallInOutRecord", "EmployeeName='王8201'"));
            // Both outgoing calls to 北京 that day merge into one area row: 60 + 120 = 180 s and
            // 0.20 + 1.50 = 1.70.
            DataRow outgoing = Row("SELECT * FROM d_Areadayrecord WHERE AreaName='北京' AND CallDirection='去电' AND RecordDate='2026-12-02'");
            Assert.Equal(new object[] { 2, 180, 1.70M }, new[] { outgoing["CallCount"], outgoing["CallDuration"], outgoing["CallCharge"] });
        }

        [Fact]
        public void Call_records_are_queried_and_maintained()
        {
            string strReturn;
            // Passing null departments keeps each call's own DepartmentName, 旧名, as the later
            // GetModel check shows.
            manager.Add(Call("8301", "去电", "普通", "国内长途", "00:02:05", 1.20M, new DateTime(2026, 12, 4, 10, 0, 0)), null, out strReturn);
            manager.Add(Call("8301", "来电", "未接", "本地", "00:00:00", 0M, new DateTime(2026, 12, 4, 11, 0, 0)), null, out strReturn);
            manager.Add(Call("8302", "内线", "转接", "内线", "00:00:40", 0M, new DateTime(2026, 12, 4, 12, 0, 0)), null, out strReturn);
            const string day = "CallDate>='2026/12/4 0:00:00' and CallDate<='2026/12/4 23:59:59'";

            List<CallRecord> list = manager.GetModelList(day + " and ExtensionNum='8301' order by CallDate");
            // Values are stored as codes and read back as text, and not always as written: the 本地
            // call comes back as 市话.
            Assert.Equal(new[] { "去电/普通/国内长途", "来电/未接/市话" }, list.Select(c => c.CallDirection + "/" + c.CallType + "/" + c.TelephoneTrafficType));
            // GetModelList_Two fills Duration in seconds. Ordered by charge, the missed call gives
            // 0 and 00:02:05 gives 125.
            Assert.Equal(new[] { 0, 125 }, manager.GetModelList_Two(day + " and ExtensionNum<>'8302' order by Charge").Select(c => c.Duration));
            // With group by, GetModelList_New puts each extension's row count in CallRecordID.
            Assert.Equal(new[] { "8301:2", "8302:1" }, manager.GetModelList_New(day + " group by ExtensionNum order by ExtensionNum").Select(c => c.ExtensionNum + ":" + c.CallRecordID));
            DataTable sum = manager.GetDataTable("SUM(Charge) as Charge ,count(CallRecordID) as IDCount", day);
            // The count comes back as a long, hence 3L. The sum is 1.20 because only one call has
            // a charge.
            Assert.Equal(new object[] { 1.20M, 3L }, sum.Rows[0].ItemArray);
            Assert.Equal(3, manager.GetDataTable(day).Rows.Count);
            Assert.Equal("8302", manager.GetDataTable("d_CallRecord", "ExtensionNum", day, "CallDate desc").Rows[0][0]);
            Assert.Equal("00:02:05", manager.GetMaxCallTime("CallDuration", day));
            // The largest charge comes back as a string with three decimals.
            Assert.Equal("1.200", manager.GetMaxCharge("Charge", day));
            Assert.Equal(3, manager.SelectCount(day));
            // With two rows per page, page 2 holds just the third call.
            Assert.Equal(new[] { "8302" }, manager.PageSelect(2, 2, day).Rows.Cast<DataRow>().Select(r => r["ExtensionNum"]));

            // GetModel by extension gives that extension's latest call, the 11:00 来电.
            CallRecord latest = manager.GetModel("8301");
            Assert.Equal("来电", latest.CallDirection);
            Assert.Equal("内线", manager.GetModel("8302", "01088886666").CallDirection);
            // The second argument must also match CallNumber, and 999 matches no call.
            Assert.Null(manager.GetModel("8302", "999"));
            CallRecord first = manager.GetModel(list[0].CallRecordID);
            Assert.Equal(new object[] { "去电", "普通", "国内长途", 1.20M, "旧名" }, new object[] { first.CallDirection, first.CallType, first.TelephoneTrafficType, first.Charge, first.DepartmentName });
            Assert.Equal(first.CallRecordID, manager.GetObject("CallRecordID", day, "CallDate"));
            // CallType is filtered by its code: 1 finds only the 转接 call of 8302.
            Assert.Equal("8302", manager.GetObject("ExtensionNum", day + " and CallType=1"));
            Assert.True(manager.Exists(first.CallRecordID));

            first.ExamineUser = "审核员";
            first.TelephoneTrafficType = "IP长途";
            Assert.Equal(0, manager.Update(first, out strReturn));
            Assert.Equal("IP长途", manager.GetModel(first.CallRecordID).TelephoneTrafficType);
            // Updating employee 70 rewrites the name, department ID and department name on every
            // call of that employee, so all three calls match.
            Assert.Equal(0, manager.Update(new Employee { EmployeeID = 70, EmployeeName = "王五", DepartmentID = 8 }, "财务部", out strReturn));
            Assert.Equal(3, manager.SelectCount(day + " and EmployeeName='王五' and DepartmentName='财务部' and DepartmentID=8"));
            Assert.Equal(2, manager.UpdateContent("ExamineContent='已核'", day + " and ExtensionNum='8301'"));
            Assert.Equal(2, manager.SelectCount("ExamineContent='已核'"));

            Assert.Equal(0, manager.Delete(day + " and ExtensionNum='8302'", out strReturn));
            Assert.Equal(2, manager.SelectCount(day));
            Assert.Equal(0, manager.TruncateTableData("TRUNCATE TABLE d_CallRecord", out strReturn));
            Assert.Equal(0, manager.SelectCount(""));
            // A filter naming an unknown column gives a nonzero result and puts the error text in
            // strReturn.
            Assert.NotEqual(0, manager.Delete("NoSuchColumn=1", out strReturn));
            Assert.NotEqual("", strReturn);
        }

        [Fact]
        public void The_tariff_schemes_of_a_call_are_found_by_area_and_call_attributes()
        {
            // Areas 501 (0571, 杭州) and 502 (0574, 宁波). Compared with 601, scheme 602 differs in
            // head code and area, 603 in operator, 604 in its empty head code, and 605 in traffic
            // type.
            DatabaseFixture.Execute(@"INSERT INTO d_TelephoneArea(TelephoneAreaID,AreaCode,Area,AreaName) VALUES(501,'0571','浙江','杭州'),(502,'0574','浙江','宁波');
                INSERT INTO d_Chargescheme(ChargeSchemeID,OperatorID,CallDirection,HeadCode,TargetNum,TelephoneTrafficType,Remark) VALUES
                  (601,1,'1','0571','',2,'长途'),(602,1,'1','0574','',2,'长途'),(603,2,'1','0571','',2,'长途'),(604,1,'1','','',2,'长途'),(605,1,'1','0571','',1,'长途');
                INSERT INTO d_Chargecontainarea(ChargeSchemeID,TelephoneAreaID) VALUES(601,501),(603,501),(604,501),(605,501),(602,502);");
            var query = new Chargescheme { Area = "杭州市", OperatorID = 1, CallDirection = "1", HeadCode = "057", TelephoneTrafficType = "2", Remark = "长途" };
            // With HeadCode 057 and operator 1, only 601 passes. 602, 603, 604 and 605 each fail
            // on the attribute in which they differ from it.
            Assert.Equal(new[] { 601 }, manager.GetModelList(query).Select(c => c.ChargeSchemeID));
            query.HeadCode = "";
            query.OperatorID = 0;
            // An empty head code and operator 0 drop those two filters, so 603 and 604 join 601.
            // 605 still fails on traffic type, and 602 on area, which shows that 杭州市 is matched to
            // 杭州.
            Assert.Equal(new[] { 601, 603, 604 }, manager.GetModelList(query).Select(c => c.ChargeSchemeID).OrderBy(i => i));
            // An empty area gives no schemes at all.
            Assert.Empty(manager.GetModelList(new Chargescheme { Area = "" }));
            // 区号表中没有的地区不按地区筛选
            Assert.Equal(new[] { 602, 605 }, manager.GetModelList(new Chargescheme { Area = "拉萨", OperatorID = 1, HeadCode = "0574", TelephoneTrafficType = "2" })
                .Concat(manager.GetModelList(new Chargescheme { Area = "拉萨", TargetNum = "", TelephoneTrafficType = "1" })).Select(c => c.ChargeSchemeID));
        }

        [Fact]
        public void Recording_tapes_are_listed_and_updated()
        {
            // Tape 702 has a NULL port_id, which reads back as 0 below.
            DatabaseFixture.Execute(@"INSERT INTO d_OrkTape(id,direction,duration,expiryTimestamp,filename,localEntryPoint,localParty,portName,remoteParty,timestamp,port_id,service_id)
                VALUES(701,1,95,NULL,'2026/12/01/a.wav','','8101','p1','13800000000','2026-12-01 09:15:00',3,4),(702,0,10,NULL,'b.wav','','8102','p2','010','2026-12-01 10:00:00',NULL,4)");
            List<OrkTape> tapes = manager.GetListOrkTape("localParty like '81%' order by id");
            Assert.Equal(new[] { 701, 702 }, tapes.Select(t => t.ID));
            Assert.Equal(new object[] { 1, 95L, new DateTime(2026, 12, 1, 9, 15, 0), 3, 0 }, new object[] { tapes[0].Direction, tapes[0].Duration, tapes[0].Timestamp, tapes[0].Port_id, tapes[1].Port_id });

            string strReturn;
            tapes[1].RemoteParty = "13900000000";
            tapes[1].Duration = 12;
            // Update_OrkTape returns 0 on success. Rereading the tape shows the new party and
            // duration, while the file name stays the same.
            Assert.Equal(0, manager.Update_OrkTape(tapes[1], out strReturn));
            OrkTape updated = manager.GetListOrkTape("id=702").Single();
            Assert.Equal("13900000000|12|b.wav", updated.RemoteParty + "|" + updated.Duration + "|" + updated.Filename);
        }
    }
}
