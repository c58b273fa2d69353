/*
 * Tests EmployeeManager against the shared test database: adding employees, existence checks,
 * navigation by ID or column, paging, field-specific updates, and an import that creates
 * departments from '@' paths. Calls return 0 (or true) for success and report errors through
 * strReturn, and the filters are raw SQL conditions. The first test deletes its rows, but the
 * others leave theirs, so each test works in its own extension range (900x, 910x, 920x).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    [Collection("Database")]
    public class EmployeeManagerTests
    {
        private readonly EmployeeManager manager = new EmployeeManager();

        /// <summary>
        /// Single throws when no employee or more than one employee has the extension, so
        /// duplicates show up as failures.
        /// </summary>
        private Employee Find(string ext)
        {
            return manager.GetModelList("ExtensionNum='" + ext + "'").Single();
        }

        [Fact]
        public void Employees_are_added_found_navigated_and_deleted()
        {
            string strReturn;
            Assert.Equal(0, manager.Add(new Employee { EmployeeNumber = "E9001", EmployeeName = "赵一", ExtensionNum = "9001", DepartmentID = 3, CarryPassword = "p9001", MonthlyRent = 20M }, out strReturn));
            Assert.Equal("", strReturn);
            Assert.Equal(0, manager.Add(new List<Employee> { new Employee { EmployeeNumber = "E9002", EmployeeName = "钱二", ExtensionNum = "9002", DepartmentID = 3 } }, out strReturn));
            Assert.Equal(0, manager.Adds(new List<Employee> { new Employee { EmployeeNumber = "E9003", EmployeeName = "孙三", ExtensionNum = "9003", DepartmentID = 4 } }, out strReturn));
            // Returns the new EmployeeID; a positive value means the row was added.
            int id4 = manager.Add_GetEmployeeID(new Employee { EmployeeNumber = "E9004", EmployeeName = "李四", ExtensionNum = "9004", DepartmentID = 4 }, out strReturn);
            Assert.True(id4 > 0);

            // 只加新分机，其余取表的默认值
            Assert.Equal(0, manager.Adds(new List<string> { "9001", "9005" }, 4, out strReturn, "PBX-A", "客房", "true", "查询全部录音", true));
            // 9001 already exists, so only 9005 is created; it takes its extension as its name and
            // table defaults for the fields not passed.
            Employee added = Find("9005");
            Assert.Equal(new object[] { "9005", 4, "PBX-A", "客房", "true", 0, 10, "3", "false" },
                new object[] { added.EmployeeName, added.DepartmentID, added.ReservedFile, added.ExtensionType, added.IsRecording, added.QueryType, added.RecordingType, added.QueueWeight, added.TeamNumber });
            Employee first = Find("9001");
            // The existing 9001 keeps its type 办公, its rent of 20 and its queue weight; Adds does
            // not overwrite it.
            Assert.Equal(new object[] { "办公", 20M, "3" }, new object[] { first.ExtensionType, first.MonthlyRent, first.QueueWeight });
            Assert.Equal(1, manager.GetModelList("ExtensionType!='客房' and ExtensionNum='9001'").Count);

            Assert.True(manager.Exists(id4));
            Assert.True(manager.ExistByNumber("E9002"));
            Assert.True(manager.ExistByPassWord("p9001"));
            Assert.False(manager.ExistByPassWord("nope"));
            Assert.True(manager.ExistByExtensionNum("9003"));
            // True because 9004 exists: one match in the list is enough, and the space after the
            // comma does not prevent it.
            Assert.True(manager.ExistByExtensionList("8888, 9004"));
            Assert.False(manager.ExistByExtensionList("8888,8889"));
            Assert.Equal("李四", manager.GetModel(id4).EmployeeName);
            Assert.Null(manager.GetModel(-1));

            new DepartmentManager().Add_GetID(new Department { DepartmentName = "工程部" }, out strReturn);
            int depId = new DepartmentManager().GetModelList("DepartmentName='工程部'").Single().DepartmentID;
            Assert.Equal(0, manager.UpdateDepartmentID(depId, "ExtensionNum in ('9003','9004')", out strReturn));
            // GetDataTable_NEW accepts a filter on DepartmentName, so after the move only 9003 and
            // 9004 are listed under 工程部.
            Assert.Equal(new[] { "9003", "9004" }, manager.GetDataTable_NEW("DepartmentName='工程部'").Rows.Cast<DataRow>().Select(r => r["ExtensionNum"]));

            string where = "ExtensionNum like '900%'";
            int id1 = first.EmployeeID, id2 = Find("9002").EmployeeID;
            // IDs were assigned in insertion order, so among the 900x employees the ID after
            // 9001's is 9002's.
            Assert.Equal(id2.ToString(), manager.GetNextDataDepartmentID(id1.ToString(), where, "EmployeeID", Enums.UpDownType.Next));
            // With an empty order column, the previous ID is still 9001's before 9002's.
            Assert.Equal(id1.ToString(), manager.GetPrevDataDepartmentID(id2.ToString(), where, "", Enums.UpDownType.Prev));
            // 9001 comes first under the filter, so there is no previous row and the result is an
            // empty string.
            Assert.Equal("", manager.GetPrevDataDepartmentID(id1.ToString(), where, "EmployeeID", Enums.UpDownType.Prev));
            // Ordered by ExtensionNum, the row before 9004 is 9003.
            Assert.Equal(Find("9003").EmployeeID.ToString(), manager.GetPrevDataDepartmentID(id4.ToString(), where, "ExtensionNum", Enums.UpDownType.Prev));
            Assert.Equal(manager.GetModelList("").Max(e => e.EmployeeID).ToString(), manager.GetMaxId("", "EmployeeID"));
            Assert.Equal(manager.GetModelList("").Min(e => e.EmployeeID).ToString(), manager.GetMinId("", ""));

            // Five rows: 9001 to 9004, plus 9005 created by Adds.
            Assert.Equal(5, manager.SelectCount(where));
            // Page 2 of size 2 holds the third and fourth rows, 9003 and 9004.
            Assert.Equal(new[] { "9003", "9004" }, manager.PageSelect(2, 2, where).Rows.Cast<DataRow>().Select(r => r["ExtensionNum"]));
            DataTable page = manager.PageSelect(3, 2, "EmployeeName,ExtensionNum", where);
            // Page 3 of size 2 holds only the fifth row, 9005, whose name is its extension; only
            // the two requested columns come back.
            Assert.Equal(new object[] { "9005", "9005" }, page.Rows[0].ItemArray);
            Assert.Equal(2, page.Columns.Count);

            Assert.Equal(0, manager.Delete(where, out strReturn));
            Assert.Equal(0, manager.SelectCount(where));
        }

        [Fact]
        public void Employee_details_and_extensions_are_updated()
        {
            string strReturn;
            manager.Adds(new List<string> { "9101", "9102", "9103" }, 5, out strReturn);
            Employee e = Find("9101");
            e.EmployeeName = "周一";
            e.TeamNumber = "true";
            Assert.Equal(0, manager.Update(e, out strReturn));
            // Plain Update does not take TeamNumber from the model, so it stays "false" although
            // e.TeamNumber is "true".
            Assert.Equal("周一|false", Find("9101").EmployeeName + "|" + Find("9101").TeamNumber);
            // TeamNumber is written only when passed as this extra argument.
            Assert.Equal(0, manager.Update(e, out strReturn, "true"));
            Assert.Equal("true", Find("9101").TeamNumber);
            e.Email = "zhou@example.com";
            Assert.Equal(0, manager.UpdateOne(e, out strReturn));
            e.MonthChargeLimit = 300M;
            Assert.Equal(0, manager.Update_NEWS(e, out strReturn));
            Assert.Equal("zhou@example.com|300", Find("9101").Email + "|" + Find("9101").MonthChargeLimit.ToString("0"));
            e.RoomState = "入住";
            e.CheckInDate = new DateTime(2026, 12, 1, 14, 0, 0);
            Assert.Equal(0, manager.Update_Wineshop(e, out strReturn));
            // The date must round-trip exactly; the fixture sets the zh-CN culture because dates
            // are written into SQL as text.
            Assert.Equal(new DateTime(2026, 12, 1, 14, 0, 0), Find("9101").CheckInDate);
            Assert.Equal(0, manager.UpdatePinYin("ZY", "5", e.EmployeeID, out strReturn));
            Assert.Equal("5", Find("9101").QueueWeight);
            Assert.Equal(1, manager.GetDataTable("PinYin='ZY'").Rows.Count);

            // 批量修改设置，不改姓名分机
            Assert.Equal(0, manager.Updates(new Employee { MonthChargeLimit = 50M, ExtensionGrade = "3", EmployeeName = "x" }, "ExtensionNum in ('9102','9103')", out strReturn));
            // Only the limit and the grade reach the matched rows; names keep their extension
            // values, and the template's "x" is not used. The filter string carries its own order
            // by.
            Assert.Equal(new[] { "9102|50|3", "9103|50|3" }, manager.GetModelList("ExtensionGrade='3' order by ExtensionNum").Select(m => m.EmployeeName + "|" + m.MonthChargeLimit.ToString("0") + "|" + m.ExtensionGrade));

            Employee two = Find("9102"), three = Find("9103");
            two.EmployeeNumber = "S9102";
            two.ExtensionAisle = "T1";
            three.ExtensionAisle = "T2";
            // After Update_Sync and Update_Aisle, the new number and both aisles are stored.
            Assert.Equal(0, manager.Update_Sync(new List<Employee> { two }, out strReturn));
            Assert.Equal(0, manager.Update_Aisle(new List<Employee> { two, three }, out strReturn));
            Assert.Equal("S9102|T1|T2", Find("9102").EmployeeNumber + "|" + Find("9102").ExtensionAisle + "|" + Find("9103").ExtensionAisle);

            // The PBX name goes into ReservedFile, as the check on 9104 below shows.
            Assert.Equal(0, manager.UpdatePBXNAME("PBX-B", "ExtensionNum like '91%'", out strReturn));
            // 9103 is renamed to 9104 and, in the same update, gets CDR handling 1, grade "2" and
            // queue weight "4".
            Assert.Equal(0, manager.UpdateExtensionNum("9104", 1, "2", "ExtensionNum='9103'", out strReturn, "查询全部录音", false, "4"));
            Employee four = Find("9104");
            Assert.Equal(new object[] { 1, "2", 0, 11, "4", "PBX-B" }, new object[] { four.ISHandleCDR, four.ExtensionGrade, four.QueryType, four.RecordingType, four.QueueWeight, four.ReservedFile });
            // Without a new number, only the CDR flag and the grade change; the next call renames
            // 9104 to 9105 and keeps them.
            Assert.Equal(0, manager.UpdateExtensionNum(0, "1", "ExtensionNum='9104'", out strReturn));
            Assert.Equal(0, manager.UpdateExtensionNum("9105", "ExtensionNum='9104'", out strReturn));
            Assert.Equal("0|1", Find("9105").ISHandleCDR + "|" + Find("9105").ExtensionGrade);

            // 分机等级:手工取给定值，否则按房态取入住/退房的等级
            Assert.Equal(0, manager.UpdateExtensionNum_NEW("9", "9101", "7", "8", false, 1, out strReturn));
            Assert.Equal(0, manager.UpdateExtensionNum_NEW("9", "9102", "7", "8", false, 1, out strReturn));
            Assert.Equal("7|8", Find("9101").ExtensionGrade + "|" + Find("9102").ExtensionGrade);
            // With the manual flag true, the first argument, "9", is used whatever the room state.
            Assert.Equal(0, manager.UpdateExtensionNum_NEW("9", "9102", "7", "8", true, 1, out strReturn));
            Assert.Equal("9", Find("9102").ExtensionGrade);

            // Returns the affected row count: 9101, 9102 and 9105.
            Assert.Equal(3, manager.DepartmentUpdate("DepartmentID=6", "ExtensionNum like '91%'"));
            Assert.Equal(3, manager.SelectCount("DepartmentID=6"));
            // A bad column makes the SQL fail; the call returns non-zero and puts the error in
            // strReturn.
            Assert.NotEqual(0, manager.UpdateDepartmentID(1, "NoSuchColumn=1", out strReturn));
            Assert.NotEqual("", strReturn);
        }

        [Fact]
        public void Employees_are_imported_with_missing_departments_created_from_paths()
        {
            string strReturn;
            var departments = new DepartmentManager();
            int head = departments.Add_GetID(new Department { DepartmentName = "总公司" }, out strReturn);
            var table = new DataTable();
            table.Columns.Add("部门名称");
            table.Columns.Add("分机号码");
            table.Columns.Add("员工姓名");
            table.Columns.Add("月租");
            table.Rows.Add("总公司@市场部@华东组", "9201", "吴一", "15");
            table.Rows.Add("总公司", "9202", "郑二", "");
            table.Rows.Add("总公司@市场部", "", "王三", "");
            // Row 4 repeats extension 9202 from row 2 and has a non-numeric rent.
            table.Rows.Add("总公司", "9202", "冯四", "abc");

            string error;
            Dictionary<DataRow, Dictionary<string, string>> rowResult;
            // False because at least one row failed; the valid rows are still saved.
            Assert.False(manager.InsertModel(table, out error, out rowResult));

            Department market = departments.GetModelList("DepartmentName='市场部'").Single();
            Department group = departments.GetModelList("DepartmentName='华东组'").Single();
            // In 总公司@市场部@华东组, 总公司 resolves to the existing head, and each missing level is created
            // under its parent.
            Assert.Equal(head, market.ParentDepartmentID);
            Assert.Equal(market.DepartmentID, group.ParentDepartmentID);
            Assert.Equal(group.DepartmentID + "|吴一|15", Find("9201").DepartmentID + "|" + Find("9201").EmployeeName + "|" + Find("9201").MonthlyRent.ToString("0"));
            Assert.Equal(head, Find("9202").DepartmentID);
            // Only the failing rows appear as keys, in table order.
            Assert.Equal(new[] { table.Rows[2], table.Rows[3] }, rowResult.Keys);
            Assert.Equal("分机号码不能为空", rowResult[table.Rows[2]]["分机号码"]);
            Assert.Equal(new[] { "月租", "分机号码" }, rowResult[table.Rows[3]].Keys);
            // The message numbers rows from 1, joins one row's errors with commas and ends each
            // row with a semicolon.
            Assert.Contains("第3行:分机号码不能为空;第4行:月租不是数字,分机号码已存在;", error);

            // 再次导入不重复建部门
            table.Rows.RemoveAt(3);
            table.Rows.RemoveAt(2);
            // New extensions avoid a clash with 9201 and 9202 from the first import.
            table.Rows[0][1] = "9203";
            table.Rows[1][1] = "9204";
            Assert.True(manager.InsertModel(table, out error, out rowResult));
            Assert.Single(departments.GetModelList("DepartmentName='华东组'"));
        }
    }
}
