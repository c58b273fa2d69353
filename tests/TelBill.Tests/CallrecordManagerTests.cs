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
        private static readonly List<Department> Departments = new List<Department> { new Department { DepartmentID = 7, DepartmentName = "销售部" } };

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
            call = manager.GetModelList("ExtensionNum='8101'").Single();
            Assert.Equal("销售部", call.DepartmentName);

            manager.Add_Count(call, Departments, out strReturn);
            Assert.Equal("", strReturn);
            DataRow day = Row("SELECT * FROM d_Calldayrecord WHERE ExtensionNum='8101'");
            Assert.Equal(new object[] { 1, 95, 0.30M, 1, 95, 0.30M, 1, "1", new DateTime(2026, 12, 1, 9, 15, 0) },
                new[] { day["LocalCount"], day["LocalDuration"], day["LocalCharge"], day["TotalCount"], day["TotalDuration"], day["TotalCharge"], day["Ten"], day["CallDirection"], day["RecordDate"] });
            Assert.Equal(0, day["Nine"]);
            DataRow inOut = Row("SELECT * FROM d_CallInOutRecord WHERE CallRecordID='" + call.CallRecordID + "'");
            Assert.Equal(new object[] { 1, 95, 0.30M, 0, 0 }, new[] { inOut["CallOutCount"], inOut["CallOutDuration"], inOut["CallOutCharge"], inOut["CallInMissedCount"], inOut["CallInPickedUpCount"] });
            DataRow area = Row("SELECT * FROM d_Areadayrecord WHERE UploadState=" + call.CallRecordID);
            Assert.Equal(new object[] { 1, 95, 0.30M, "00:01:35", "去电", "北京" }, new[] { area["CallCount"], area["CallDuration"], area["CallCharge"], area["CallDurationFormat"], area["CallDirection"], area["AreaName"] });

            // 未接来电计入来电未接
            CallRecord missed = Call("8102", "来电", "未接", "市话", "00:00:00", 0M, new DateTime(2026, 12, 1, 23, 5, 0));
            manager.Add_Count(missed, Departments, out strReturn);
            DataRow missedRow = Row("SELECT * FROM d_CallInOutRecord WHERE EmployeeName='王8102'");
            Assert.Equal(new object[] { 1, 0, 0 }, new[] { missedRow["CallInMissedCount"], missedRow["CallInPickedUpCount"], missedRow["CallOutCount"] });
            Assert.Equal(1, Row("SELECT * FROM d_Calldayrecord WHERE ExtensionNum='8102'")["TwentyFour"]);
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
            manager.Add_Count_Repeat(calls, new List<string> { "2026-12-02" }, out strReturn);
            Assert.Equal("", strReturn);
            DataRow day = Row("SELECT * FROM d_Calldayrecord WHERE ExtensionNum='8201'");
            Assert.Equal(new object[] { 2, 90, 1, 4, 220, 1.70M, 2, new DateTime(2026, 12, 2) },
                new[] { day["LocalCount"], day["LocalDuration"], day["InsideCount"], day["TotalCount"], day["TotalDuration"], day["TotalCharge"], day["Nine"], day["RecordDate"] });
            Assert.Equal(3, DbHelperMySQL.SelectCount("d_CallInOutRecord", "EmployeeName='王8201'"));
            DataRow outgoing = Row("SELECT * FROM d_Areadayrecord WHERE AreaName='北京' AND CallDirection='去电' AND RecordDate='2026-12-02'");
            Assert.Equal(new object[] { 2, 180, 1.70M }, new[] { outgoing["CallCount"], outgoing["CallDuration"], outgoing["CallCharge"] });
        }
    }
}
