/*
 * Drives the statistics report pages end to end over HTTP against a shared test database. The
 * nested Calls fixture inserts three departments, five employees and seven calls once for the
 * class, passing each call through Add and then Add_Count so the call records and their counts
 * both exist before any page is loaded. Each test opens a WebSession, loads a page through Load,
 * checks figures traced from those calls, then exports through Export or ExportHolds, which work
 * from the report last loaded in that same session. An export with nothing loaded answers "-1"
 * instead of a path.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// The report pages of StatisticsController over HTTP: each page, its load and its export, on calls
    /// recorded through CallrecordManager.Add and Add_Count (2023-05-10/11, departments 9201-9203).
    /// </summary>
    [Collection("Database")]
    public class ReportPageTests : IClassFixture<ReportPageTests.Calls>
    {
        /// <summary>
        /// xUnit builds Calls once and hands it to every test of the class. The parameter is taken
        /// only so the data is inserted before the first test, and nothing from it is kept.
        /// </summary>
        public ReportPageTests(Calls calls)
        {
        }

        /// <summary>
        /// 页面一部 9201: 甲页面 7201 (市话 and 国内长途 out; rent 20, messages 5), 乙页面 7202 (市话 answered, one missed);
        /// 页面子部 9203 under 9201: 戊页面 7205 (内线); 页面二部 9202: 丙页面 7203 (国际长途 at 23:59:59 with password 6666,
        /// and a call at 2023-06-01 00:00:00; rent 30, messages 2), 丁页面 7204 (no calls; rent 10).
        /// </summary>
        public class Calls
        {
            public Calls()
            {
                string strReturn;
                // Department 9203 has 9201 as its parent, which is why an employee report filtered
                // on 9201 also lists employee 9205 of 9203.
                DatabaseFixture.Execute("INSERT INTO d_Department(DepartmentID,DepartmentName,ParentDepartmentID) VALUES(9201,'页面一部',0),(9202,'页面二部',0),(9203,'页面子部',9201)");
                // The MonthlyRent and MessageCharge values set here are what the monthly bills add
                // on top of the call charges.
                DatabaseFixture.Execute("INSERT INTO d_Employee(EmployeeID,EmployeeName,ExtensionNum,DepartmentID,MonthlyRent,MessageCharge) VALUES"
                    + "(9201,'甲页面','7201',9201,20,5),(9202,'乙页面','7202',9201,0,0),(9203,'丙页面','7203',9202,30,2),(9204,'丁页面','7204',9202,10,0),(9205,'戊页面','7205',9203,0,0)");
                // Read after the insert so that the list handed to Add and Add_Count already holds
                // the three new departments.
                var departments = new DepartmentManager().GetModelList("");
                var callrecordManager = new CallrecordManager();
                foreach (CallRecord call in new[]
                {
                    Call(9201, 9201, "去电", "普通", "市话", "00:01:00", 0.20M, new DateTime(2023, 5, 10, 9, 10, 0), "页面A"),
                    Call(9201, 9201, "去电", "普通", "国内长途", "00:02:00", 1.50M, new DateTime(2023, 5, 10, 14, 5, 0), "页面A"),
                    Call(9202, 9201, "来电", "普通", "市话", "00:00:45", 0M, new DateTime(2023, 5, 10, 10, 0, 0), "页面A"),
                    Call(9202, 9201, "来电", "未接", "市话", "00:00:00", 0M, new DateTime(2023, 5, 10, 11, 0, 0), "页面A"),
                    Call(9205, 9203, "内线", "普通", "内部分机", "00:00:20", 0M, new DateTime(2023, 5, 10, 16, 0, 0), ""),
                    Call(9203, 9202, "去电", "普通", "国际长途", "00:05:00", 12.00M, new DateTime(2023, 5, 11, 23, 59, 59), "页面B", "6666"),
                    Call(9203, 9202, "去电", "普通", "国内长途", "00:01:00", 3.00M, new DateTime(2023, 6, 1, 0, 0, 0), "页面B")
                })
                {
                    // Add must return 0 for every call. Its message is not checked, because
                    // Add_Count writes into the same out variable next.
                    Assert.Equal(0, callrecordManager.Add(call, departments, out strReturn));
                    // Add_Count runs after Add for the same call, and only its message has to be
                    // empty.
                    callrecordManager.Add_Count(call, departments, out strReturn);
                    Assert.Equal("", strReturn);
                }
            }

            /// <summary>
            /// The extension and name follow from the employee ID, so they match the d_Employee
            /// rows: 9203 gives extension "7203" and the third character of the name list. IDs
            /// outside 9201-9205 would index past that list.
            /// </summary>
            private static CallRecord Call(int employeeID, int departmentID, string direction, string type, string trafficType, string duration,
                decimal charge, DateTime date, string areaName, string password = "")
            {
                // StartTime is the call date as text. The number, trunk and subfield are the same
                // for every call, and an empty password means the call carries none.
                return new CallRecord
                {
                    EmployeeID = employeeID, ExtensionNum = (employeeID - 2000).ToString(), EmployeeName = "甲乙丙丁戊"[employeeID - 9201] + "页面",
                    DepartmentID = departmentID, CallDirection = direction, CallType = type, TelephoneTrafficType = trafficType, CallDuration = duration,
                    Charge = charge, CallDate = date, StartTime = date.ToString("yyyy-MM-dd HH:mm:ss"), EndTime = "", CallNumber = "02866668888",
                    Area = areaName, AreaName = areaName, TrunkNum = "1", Password = password, SubfieldID = "1"
                };
            }
        }

        /// <summary>The filters the page form sends when its search button is pressed (2023-05-10 to 11).</summary>
        private static string[] Form(params string[] changes)
        {
            // A flat list of name/value pairs: each even position holds a field name and the next
            // position holds its value. The defaults cover both test days, all departments and all
            // directions.
            string[] form = { "TypeWhere", "1", "Type", "时间段", "StartDta", "2023-05-10", "EndData", "2023-05-11", "Content", "", "DepartmentName", "0", "CallDirection", "全部", "Direction", "全部" };
            for (int i = 0; i < changes.Length; i += 2)
            {
                // Each change is a name followed by a value, so changes must have an even length
                // and every name must already be among the defaults. Only the value slot right
                // after that name is replaced.
                form[Array.IndexOf(form, changes[i]) + 1] = changes[i + 1];
            }
            return form;
        }

        /// <summary>Opens the CN and EN page (their form posts to the load), then loads; returns the rows.</summary>
        private static JArray Load(WebSession web, string page, string load, params string[] form)
        {
            // Every page is checked in both languages. The English page is the page name plus
            // "EN", except for Index, whose English page has its own name.
            foreach (string p in new[] { page, page == "Index" ? "EmployeeCallNumCountFormEN" : page + "EN" })
            {
                // The page must point its data-load attribute at the action posted to below, so a
                // page wired to another action fails here.
                Assert.Contains("data-load=\"/Statistics/" + load + "\"", web.Get("Statistics/" + p));
            }
            // The form is posted to the load action in the same session, and any later export in
            // that session reports on this load.
            JObject answer = JObject.Parse(web.Post("Statistics/" + load, form));
            Assert.Equal(0, (int)answer["code"]);
            var rows = (JArray)answer["data"];
            // count has to agree with the number of rows returned, so an empty result passes with
            // 0 and 0.
            Assert.Equal(rows.Count, (int)answer["count"]);
            return rows;
        }

        private static JToken Row(JArray rows, string column, string value)
        {
            // Single fails when no row carries the value or when more than one does, so a
            // duplicated name or total line is caught as well.
            return rows.Single(r => (string)r[column] == value);
        }

        /// <summary>export_Method then excelDownLoad; returns the zip's files as text (UTF-16 .xls strings and UTF-8 .txt both readable).</summary>
        private static string[] Export(WebSession web, string eMethod, string eType)
        {
            // export_Method answers with the server path of a zip built from the report this
            // session last loaded.
            string path = web.Post("Statistics/export_Method", "eMethod", eMethod, "eType", eType);
            Assert.EndsWith(".zip", path);
            // The path is escaped so that its separators survive the query string.
            byte[] zip = web.GetBytes("Statistics/excelDownLoad?txtPath=" + Uri.EscapeDataString(path) + "&txtName=report");
            // The path is checked on this machine's file system, so the server is expected to
            // remove the zip once it has been downloaded.
            Assert.False(File.Exists(path));
            using (var archive = new ZipArchive(new MemoryStream(zip)))
            {
                return archive.Entries.Select(e =>
                {
                    var bytes = new MemoryStream();
                    using (Stream s = e.Open()) s.CopyTo(bytes);
                    // The entry name comes first, which lets callers check the file extension and
                    // the name prefix with plain string checks.
                    return e.Name + "\n" + Text(bytes.ToArray());
                }).ToArray();
            }
        }

        /// <summary>A file's text as UTF-16 (.xls strings, at either byte alignment) and as UTF-8.</summary>
        private static string Text(byte[] b)
        {
            // The three decodings are joined so that a substring search finds a value stored as
            // UTF-16 starting on an even or an odd byte, or stored as UTF-8. The offset-1 read
            // needs at least one byte.
            return Encoding.Unicode.GetString(b) + Encoding.Unicode.GetString(b, 1, b.Length - 1) + Encoding.UTF8.GetString(b);
        }

        private static string ExportHolds(WebSession web, string eMethod, string text)
        {
            // Single requires the one-sheet export (type "1") to produce exactly one file.
            string file = Export(web, eMethod, "1").Single();
            Assert.Contains(".xls\n", file);
            Assert.Contains(text, file);
            return file;
        }

        /// <summary>
        /// Each row gives the page, its load action, its export method, the column that names the
        /// rows, the row to check, the column to check and the expected value. For employee 9201,
        /// outgoing calls of 0.20 and 1.50 give count 2 and charge 1.7, and their one and two
        /// minutes give 00:03:00. Department 9201 has four calls, so the 45-second answered call
        /// brings its duration to 00:03:45.
        /// </summary>
        [Theory]
        [InlineData("Index", "LoadData", "ECallCount", "EmployeeName", "甲页面", "TotalCount", "2")]
        [InlineData("EmployeeCallLongCountForm", "LoadDataLong", "ECallLong", "EmployeeName", "甲页面", "TotalDurationF", "00:03:00")]
        [InlineData("EmployeeCallChargeCountForm", "LoadDataCharge", "ECallCharge", "EmployeeName", "甲页面", "TotalCharge", "1.7")]
        [InlineData("EmployeeCallTimeCountForm", "LoadDataTimeCount", "ECallTime", "EmployeeName", "甲页面", "Fifteen", "1")]
        [InlineData("BranchCallNumCountForm", "BranchLoadDataNumCount", "DCallCount", "DepartmentName", "页面一部", "TotalCount", "4")]
        [InlineData("BranchCallLongCountForm", "BranchLoadDataLongCount", "DCallLong", "DepartmentName", "页面一部", "TotalDurationF", "00:03:45")]
        [InlineData("BranchCallChargeCountForm", "BranchLoadDataChargeCount", "DCallCharge", "DepartmentName", "页面一部", "TotalCharge", "1.7")]
        [InlineData("BranchCallTimeCountForm", "BranchLoadDataTimeCount", "DCallTime", "DepartmentName", "页面一部", "Eleven", "1")]
        public void Employee_and_department_reports_load_and_export(string page, string load, string eMethod, string keyColumn, string key, string column, string value)
        {
            using (var web = new WebSession())
            {
                // employee reports: department 9201 with its sub-department; department reports: the department named in Content
                bool employee = keyColumn == "EmployeeName";
                JArray rows = Load(web, page, load, Form("DepartmentName", employee ? "9201" : "0", "Content", employee ? "" : key));
                // Colons are stripped before parsing so that times compare as numbers: "00:03:45"
                // becomes 345 on both sides. A charge of "1.7" also matches a cell holding
                // "1.700".
                Assert.Equal(decimal.Parse(value.Replace(":", "")), decimal.Parse(((string)Row(rows, keyColumn, key)[column]).Replace(":", "")));
                // The rows must come in this order, with the total row last. The employee list
                // includes 9205 from sub-department 9203 but none of the 9202 employees.
                Assert.Equal(employee ? new[] { "甲页面", "乙页面", "戊页面", "合计" } : new[] { "页面一部", "合计" }, rows.Select(r => (string)r[keyColumn]));
                // The returned text starts with the zip entry's name, so this checks that the file
                // is named as an employee report or as a department report.
                Assert.StartsWith(employee ? "员工" : "部门", ExportHolds(web, eMethod, key));
            }
        }

        [Fact]
        public void Incoming_and_outgoing_calls_per_employee()
        {
            using (var web = new WebSession())
            {
                JArray rows = Load(web, "ComeAndGoCountForm", "ComeAndGoLoadDataCount", Form("Content", "页面一部"));
                // Employee 9201 made two outgoing calls: 0.20 + 1.50 in charges, and 1 + 2 minutes
                // in duration.
                Assert.Equal(new[] { "2", "1.7", "00:03:00" }, new[] { "CallOutCount", "CallOutCharge", "CallOutDurationF" }.Select(c => (string)Row(rows, "EmployeeName", "甲页面")[c]));
                // Employee 9202 had one missed call and one answered call of 45 seconds.
                Assert.Equal(new[] { "1", "1", "00:00:45" }, new[] { "CallInMissedCount", "CallInPickedUpCount", "CallInPickedUpDurationF" }.Select(c => (string)Row(rows, "EmployeeName", "乙页面")[c]));
                ExportHolds(web, "CComeAndGo", "乙页面");
            }
        }

        [Theory]
        [InlineData("EmployeeCallChargeRankingForm", "EmployeeCallChargeRanking", "ECallChargeRanking", "EmployeeName", "丙页面", "甲页面")]
        [InlineData("BranchCallChargeRankingForm", "BranchCallChargeRanking", "DCallRanking", "DepartmentName", "页面二部", "页面一部")]
        public void Charge_rankings_put_the_dearest_first(string page, string load, string eMethod, string keyColumn, string first, string second)
        {
            using (var web = new WebSession())
            {
                // With the default filters, both days and all departments count, and the call in
                // the following month falls outside the range.
                JArray rows = Load(web, page, load, Form());
                Assert.Equal(new[] { first, second }, rows.Take(2).Select(r => (string)r[keyColumn]));
                // The top row is 9203's international call, charged 12 and lasting five minutes,
                // which shows up as 300 in TotalDuration. In the department ranking, 9202 holds
                // that same single call.
                Assert.Equal(new[] { 12M, 300M }, new[] { "TotalCharge", "TotalDuration" }.Select(c => (decimal)rows[0][c]));
                ExportHolds(web, eMethod, first);
            }
        }

        [Fact]
        public void Area_report_by_direction_and_no_rows()
        {
            using (var web = new WebSession())
            {
                JArray rows = Load(web, "AreaCallCountForm", "AreaCallCount", Form("Content", "页面A"));
                // Area A has four calls, with durations of 60 + 120 + 45 + 0 = 225 seconds.
                Assert.Equal(new[] { "4", "225" }, new[] { "CallCount", "CallDuration" }.Select(c => (string)Row(rows, "AreaName", "页面A")[c]));
                ExportHolds(web, "ACallCount", "页面A");
                // Direction "1" keeps only the two outgoing calls, whose charges of 0.20 + 1.50
                // give 1.7.
                rows = Load(web, "AreaCallCountForm", "AreaCallCount", Form("Content", "页面A", "Direction", "1"));
                Assert.Equal(new[] { 2M, 1.7M }, new[] { "CallCount", "CallCharge" }.Select(c => (decimal)Row(rows, "AreaName", "页面A")[c]));
                // An unknown area still answers with code 0, no rows and count 0.
                Assert.Empty(Load(web, "AreaCallCountForm", "AreaCallCount", Form("Content", "无此地区")));
            }
        }

        [Fact]
        public void Carry_password_report()
        {
            using (var web = new WebSession())
            {
                // Department 9202 holds the only call with a password, so the first row belongs to
                // employee 9203.
                JToken row = Load(web, "EmployeeCarryPasswordCallChargeRanking", "EmployeeCarryPassword", Form("DepartmentName", "9202")).First;
                // ".000" is removed so that a charge returned as "12.000" compares equal to "12".
                Assert.Equal(new[] { "丙页面", "6666", "12" }, new[] { "EmployeeName", "CarryPassword", "TotalCharge" }.Select(c => ((string)row[c]).Replace(".000", "")));
                ExportHolds(web, "ECarryPassword", "6666");
            }
        }

        [Fact]
        public void Employee_monthly_bill_adds_rent_and_messages()
        {
            using (var web = new WebSession())
            {
                // Only a start in the month is posted, and no end date, which is what the monthly
                // form sends.
                JArray rows = Load(web, "EmployeeCallChargeCountMonthlyForm", "LoadDataMonthlyCharge", "TypeWhere", "1", "StartDta", "2023-05-01", "Content", "", "DepartmentName", "9201");
                // Rent 20 + messages 5 + calls 1.7 = 26.7.
                Assert.Equal(new[] { 20M, 5M, 26.7M }, new[] { "MonthlyRent", "MessageCharge", "TotalCharge" }.Select(c => decimal.Parse((string)Row(rows, "EmployeeName", "甲页面")[c])));
                ExportHolds(web, "ECallChargeMonthly", "甲页面");
            }
        }

        [Fact]
        public void Department_monthly_bill_adds_rent_and_messages_of_its_month_only()
        {
            using (var web = new WebSession())
            {
                // 丙页面's call at 2023-06-01 00:00:00 belongs to June
                JArray rows = Load(web, "BranchCallChargeCountMonthlyForm", "BranchLoadDataChargeCountMonthly", "TypeWhere", "1", "StartDta", "2023-05-01", "DepartmentID", "9202");
                // Department 9202 has one international call of 12, rents of 30 + 10 and messages
                // of 2 + 0, which gives 12 + 40 + 2 = 54. Counting the 3.00 call at the start of
                // the next month would give 57.
                Assert.Equal(new[] { 12M, 40M, 2M, 54M }, new[] { "InternationalCharge", "MonthlyRent", "MessageCharge", "TotalCharge" }.Select(c => decimal.Parse((string)Row(rows, "DepartmentName", "页面二部")[c])));
                // Only 9202 is selected, so the total row equals its line.
                Assert.Equal(54M, decimal.Parse((string)Row(rows, "DepartmentName", "合计")["TotalCharge"]));
                ExportHolds(web, "DCallChargeMonthly", "页面二部");
            }
        }

        [Fact]
        public void Idle_extensions_are_those_without_calls()
        {
            using (var web = new WebSession())
            {
                JArray rows = Load(web, "IdleExtensionNumStatistics", "LoadIdleExtensionNum", "Type", "0");
                Assert.Equal("页面二部", (string)Row(rows, "ExtensionNum", "7204")["DepartmentName"]);
                // Extension 7201 has calls, so it must not appear among the idle extensions.
                Assert.DoesNotContain(rows, r => (string)r["ExtensionNum"] == "7201");
                ExportHolds(web, "EIdleExtensionNum", "丁页面");
            }
        }

        [Fact]
        public void Bill_classify_totals_and_their_Excel_PDF_and_Word()
        {
            using (var web = new WebSession())
            {
                JArray rows = Load(web, "BranchBillClassifyTotalsForm", "BranchBillClassifyTotals", Form("Content", "页面一部"));
                // Department 9201's 市话 calls are one outgoing and two incoming. Their durations of
                // 60 + 45 + 0 seconds give 00:01:45, and only the outgoing call is charged, at
                // 0.200.
                Assert.Equal(new[] { "3", "00:01:45", "0.200" }, new[] { "TotalCount", "TotalDuration", "TotalCharge" }.Select(c => (string)rows.First(r => (string)r["BillItems"] == "市话")[c]));
                // The grand total over all items is 0.20 + 1.50.
                Assert.Equal("1.700", (string)Row(rows, "DepartmentName", "全部总计")["Subtotal"]);

                // ExportToExcel is posted without a form. It works from the report just loaded in
                // this session and answers with a .xls path.
                Assert.EndsWith(".xls", web.Post("Statistics/ExportToExcel"));
                // The downloaded sheet must include the subtotal line for extension 7201.
                Assert.Contains("7201总计", Text(web.GetBytes("Statistics/DownloadFileBBC?fileW=.xls")));
                byte[] pdf = web.GetBytes("Statistics/ExportToPDF");
                // A PDF file opens with these four ASCII bytes.
                Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
                Assert.Contains("SungtiL#20GB", Encoding.ASCII.GetString(pdf)); // the Chinese font (fonts-arphic-gbsn00lp) is embedded
                // The Word export is read as text, and it must contain an HTML table cell holding
                // the department name.
                Assert.Contains("<td>页面一部</td>", Text(web.GetBytes("Statistics/ExportToWord")));
            }
        }

        [Fact]
        public void English_exports_repeat_and_split_by_department()
        {
            // The language is a database setting seen by every session, so the finally block puts
            // it back for the other tests in the collection.
            DatabaseFixture.Execute("UPDATE d_AppConfig SET ConfigValue='EN' WHERE ConfigKey='LanguageSet'");
            try
            {
                using (var web = new WebSession())
                {
                    Load(web, "EmployeeCarryPasswordCallChargeRanking", "EmployeeCarryPassword", Form("DepartmentName", "9202"));
                    // The English column header must appear, and so must the data from the loaded
                    // report.
                    Assert.Contains("6666", ExportHolds(web, "ECarryPassword", "Traffic Duration"));
                    // A second export of the same loaded report must still succeed.
                    ExportHolds(web, "ECarryPassword", "Traffic Duration");
                    Load(web, "IdleExtensionNumStatistics", "LoadIdleExtensionNum", "Type", "0");
                    // Type "2" is not required to give a single file; it is enough that some file
                    // holds employee 9204's name.
                    Assert.Contains(Export(web, "EIdleExtensionNum", "2"), f => f.Contains("丁页面"));
                }
            }
            finally
            {
                DatabaseFixture.Execute("UPDATE d_AppConfig SET ConfigValue='CN' WHERE ConfigKey='LanguageSet'");
            }
        }

        [Fact]
        public void Two_users_exporting_the_same_report_at_once_each_get_their_own()
        {
            using (var first = new WebSession())
            using (var second = new WebSession())
            {
                Load(first, "Index", "LoadData", Form("DepartmentName", "9201"));
                Load(second, "Index", "LoadData", Form("DepartmentName", "9202"));
                for (int round = 0; round < 5; round++)
                {
                    // Both exports run at the same time in separate tasks, for five rounds, so any
                    // export state shared between sessions would show up as mixed reports.
                    Task<string>[] files = new[] { first, second }.Select(web => Task.Run(() => Export(web, "ECallCount", "1").Single())).ToArray();
                    Assert.Contains("甲页面", files[0].Result);
                    // Employee 9203 belongs to 9202, so finding that name in the first session's
                    // file would mean the other session's data had crept in.
                    Assert.DoesNotContain("丙页面", files[0].Result);
                    Assert.Contains("丙页面", files[1].Result);
                }
            }
        }

        [Fact]
        public void Export_of_a_loaded_report_in_each_paper_type()
        {
            using (var web = new WebSession())
            {
                // This session has loaded nothing yet, so export_Method answers "-1" rather than a
                // path.
                Assert.Equal("-1", web.Post("Statistics/export_Method", "eMethod", "ECallCount", "eType", "1"));
                Load(web, "Index", "LoadData", Form("DepartmentName", "9201"));
                // one sheet; one sheet per department; one file per department; tab-separated text
                foreach (string eType in new[] { "1", "2", "3", "4" })
                {
                    string[] files = Export(web, "ECallCount", eType);
                    // Type "3" gives one file per department, so 9201 and its sub-department 9203
                    // make two files. The other types give one file.
                    Assert.Equal(eType == "3" ? 2 : 1, files.Length);
                    // Type "4" produces the tab-separated .txt. The other types produce .xls.
                    Assert.All(files, f => Assert.Contains(eType == "4" ? ".txt\n" : ".xls\n", f));
                    Assert.Contains("甲页面", string.Join("", files));
                    Assert.Contains("戊页面", string.Join("", files));
                }
            }
        }
    }
}
