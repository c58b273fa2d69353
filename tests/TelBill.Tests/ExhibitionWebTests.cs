/*
 * Drives the exhibition dashboards through a signed-in web session after writing the month's data
 * directly into the database or through the business-layer managers. It then compares each load
 * endpoint's '&'-separated reply with figures worked out by hand from that data. The constructor
 * clears the current month's call records and every wake-up, hang-up SMS and attendant traffic
 * row, so each test's expected numbers come from its own rows only. Record adds one call, Week
 * lays out the seven-day array a chart expects, and Load checks that both language pages point at
 * the load endpoint before fetching it. Each test also writes a row dated on the last day of the
 * previous month, which must not appear in any month figure.
 */
using System;
using System.IO;
using System.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// The demonstration dashboards (ExhibitionController) over HTTP, on data recorded for the current
    /// month. Each test starts from a month with no calls, wake-ups, attendant traffic or messages.
    /// </summary>
    [Collection("Database")]
    public class ExhibitionWebTests
    {
        /// <summary>
        /// Fixed once per run, so every helper and expectation uses the same day even if the test
        /// crosses midnight.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;
        /// <summary>
        /// The first of this month minus one day, which is the last day of the previous month. For
        /// example, day 15 steps back 14 days to day 1, then one more day.
        /// </summary>
        private static readonly DateTime LastMonth = Today.AddDays(1 - Today.Day).AddDays(-1);
        /// <summary>
        /// The all-zero type breakdown that Week puts on every weekday other than today.
        /// </summary>
        private const string Zero = "{\"SH\":0,\"GN\":0,\"GJ\":0,\"IP\":0,\"QT\":0}";

        public ExhibitionWebTests()
        {
            string monthStart = Today.AddDays(1 - Today.Day).ToString("yyyy-MM-dd");
            // xUnit builds a new instance for each test, so this runs before each one. Call
            // records dated before the month start are kept, which is why the previous-month rows
            // the tests add stay in the table without being counted.
            DatabaseFixture.Execute("DELETE FROM d_CallRecord WHERE CallDate>='" + monthStart + "'; DELETE FROM d_WakeRecord; DELETE FROM d_HangUpSmsSendRecord; DELETE FROM d_OperatorTraffic;");
        }

        /// <summary>
        /// Adds one call through CallrecordManager.Add with no department list. The employee name
        /// is built from the extension and StartTime is taken from date.
        /// </summary>
        private static void Record(string ext, string direction, string trafficType, string duration, decimal charge, DateTime date, string callNumber = "01088886666")
        {
            string strReturn;
            var call = new CallRecord
            {
                ExtensionNum = ext, EmployeeName = "展" + ext, CallDirection = direction, CallType = "普通", TelephoneTrafficType = trafficType,
                CallDuration = duration, Charge = charge, CallDate = date, StartTime = date.ToString("yyyy-MM-dd HH:mm:ss"), EndTime = "",
                CallNumber = callNumber, Area = "", AreaName = "", TrunkNum = "1", Password = ""
            };
            // A non-zero return means the call was not stored, so the test stops here.
            Assert.Equal(0, new CallrecordManager().Add(call, null, out strReturn));
        }

        /// <summary>The seven days Monday..Sunday of this week: today's entry given, the others given by zero.</summary>
        private static string Week(string today, string zero)
        {
            // Gives today's position in a Monday-first week. DayOfWeek numbers Sunday as 0, so
            // Sunday becomes 7. On a Wednesday the value is 3, and only the third element carries
            // today's entry.
            int weekNum = Today.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)Today.DayOfWeek;
            return "[" + string.Join(",", Enumerable.Range(1, 7).Select(i => i == weekNum ? today : zero)) + "]";
        }

        private static string[] Load(WebSession web, string page, string enPage, string load)
        {
            foreach (string p in new[] { page, enPage })
            {
                // Each page's script must request the load URL in quotes, which keeps the Chinese
                // and English variants wired to the same endpoint.
                Assert.Contains("'/Exhibition/" + load + "'", web.Get("Exhibition/" + p));
            }
            // The reply is one string whose parts are joined by '&', and the parts are returned in
            // the dashboard's order.
            return web.Get("Exhibition/" + load).Split('&');
        }

        [Fact]
        public void The_billing_dashboard_shows_the_month_charges_by_type()
        {
            // Seven calls today, one of each traffic kind, plus two local ones from 8501.
            Record("8501", "去电", "市话", "00:01:00", 1.20M, Today.AddHours(9));
            Record("8501", "去电", "市话", "00:02:00", 0.80M, Today.AddHours(10));
            Record("8502", "去电", "国内长途", "00:03:00", 3.50M, Today.AddHours(11));
            Record("8502", "去电", "港澳台长途", "00:02:00", 5.00M, Today.AddHours(12));
            Record("8503", "去电", "国际长途", "00:04:00", 12.00M, Today.AddHours(13));
            Record("8503", "去电", "IP长途", "00:05:00", 2.50M, Today.AddHours(14));
            Record("8504", "去电", "其他", "00:01:00", 0.40M, Today.AddHours(15));
            // Dated last month, so the local figure stays 2.000 and not 11.990.
            Record("8501", "去电", "市话", "00:01:00", 9.99M, LastMonth.AddHours(12));
            using (var web = new WebSession())
            {
                web.SignIn("admin", "admin");
                string[] s = Load(web, "Charging", "ChargingEN", "JFLoad");
                // 其他(QT)为合计减去市话、国内、国际、IP,含港澳台
                string types = "{\"SH\":2.000,\"GN\":3.500,\"GJ\":12.000,\"IP\":2.500,\"QT\":5.400}";
                // Total 1.20+0.80+3.50+5.00+12.00+2.50+0.40 = 25.400 over 7 calls. Local is 2.000
                // over 2. The four long-distance kinds give 3.50+5.00+12.00+2.50 = 23.000 over 4.
                // Other is 0.400 over 1. Every call is today, so the week entry for today and the
                // month array carry the same breakdown.
                Assert.Equal(new[] { Week(types, Zero), "[" + types + "]", "25.400,7", "2.000,2", "23.000,4", "0.400,1" }, s);
            }
        }

        [Fact]
        public void The_recording_dashboard_counts_calls_of_recording_extensions()
        {
            // 没有录音分机时各项为 0(不是 in () 的语法错误)
            DatabaseFixture.Execute("UPDATE d_Employee SET IsRecording='false',TeamNumber='false'");
            using (var web = new WebSession())
            {
                // With no recording extension every count is 0, and the top-extension part is
                // empty before its count.
                Assert.StartsWith("0,0&0,0&0,0&,0&", web.Get("Exhibition/LYLoad"));
            }
            // 8601 is included by IsRecording and 8602 by TeamNumber. 8603 has neither, so its own
            // outgoing call is left out, while its internal call to 8602 is counted through the
            // dialled number.
            DatabaseFixture.Execute("INSERT INTO d_Employee(EmployeeName,ExtensionNum,IsRecording,TeamNumber) VALUES('录一','8601','true','false'),('录二','8602','false','true'),('不录','8603','false','false')");
            Record("8601", "去电", "市话", "00:02:30", 0.30M, Today.AddHours(9));
            Record("8601", "去电", "市话", "00:01:40", 0.20M, Today.AddHours(10));
            Record("8601", "来电", "国内长途", "00:01:30", 0M, Today.AddHours(11));
            Record("8602", "去电", "国际长途", "00:01:30", 8.00M, Today.AddHours(12));
            Record("8603", "内线", "内线", "00:00:50", 0M, Today.AddHours(13), "8602");
            Record("8603", "去电", "市话", "00:05:00", 0.50M, Today.AddHours(14));
            Record("8601", "去电", "市话", "00:05:00", 0.50M, LastMonth.AddHours(9));
            using (var web = new WebSession())
            {
                web.SignIn("admin", "admin");
                string[] s = Load(web, "SoundRecording", "SoundRecordingEN", "LYLoad");
                // 480 秒 = 8 分;长途按类各自取整(90 秒国内 + 90 秒国际 = 1 + 1 分)
                Assert.Equal(new[] { "8,5", "4,2", "2,2", "8601,3" }, s.Take(4));
                // Today's counts by type: two local, one domestic, one international, and the
                // internal call under QT.
                Assert.Equal(Week("{\"SH\":2,\"GN\":1,\"GJ\":1,\"IP\":0,\"QT\":1}", Zero), s[4]);
                // The month split by direction: one incoming, three outgoing, one internal.
                Assert.Equal("[{ \"LD\":1,\"QD\":3,\"NX\":1}]", s[5]);
            }
        }

        [Fact]
        public void The_attendant_dashboard_shows_room_charges_wake_ups_and_attendant_traffic()
        {
            string strReturn;
            // Only 8701 has the room extension type, so its calls make up the room figures and
            // 8702's call makes up the rest.
            DatabaseFixture.Execute("INSERT INTO d_Employee(EmployeeName,ExtensionNum,ExtensionType) VALUES('客房','8701','客房'),('前台','8702','办公')");
            Record("8701", "去电", "市话", "00:01:00", 2.00M, Today.AddHours(9));
            Record("8701", "去电", "国内长途", "00:02:00", 6.00M, Today.AddHours(10));
            Record("8702", "去电", "市话", "00:01:00", 1.00M, Today.AddHours(11));
            string today = Today.ToString("yyyy-MM-dd "), lastMonth = LastMonth.ToString("yyyy-MM-dd ");
            // Three wake-ups this month, two of them successful. The last-month row must not
            // count.
            DatabaseFixture.Execute("INSERT INTO d_WakeRecord(ExtensionNum,WakeDate,WakeResult) VALUES('8701','" + today + "06:00','成功'),('8701','"
                + today + "06:10','成功'),('8701','" + today + "06:20','失败'),('8701','" + lastMonth + "06:00','失败')");
            var traffic = new OperatorTrafficManager();
            // ReservedFile carries the traffic time. The last-month row's 100 answers and 100
            // calls out must not reach the totals.
            Assert.Equal(0, traffic.Add(new OperatorTraffic { AnswerCount = 12, CallOutCount = 5, ReservedFile = today + "08:00:00" }, out strReturn));
            Assert.Equal(0, traffic.Add(new OperatorTraffic { AnswerCount = 8, CallOutCount = 3, ReservedFile = today + "18:00:00" }, out strReturn));
            Assert.Equal(0, traffic.Add(new OperatorTraffic { AnswerCount = 100, CallOutCount = 100, ReservedFile = lastMonth + "18:00:00" }, out strReturn));
            using (var web = new WebSession())
            {
                web.SignIn("admin", "admin");
                // Room calls give 2.00+6.00 = 8.000 over 2 calls, and the other extension gives
                // 1.000 over 1. The 3 wake-ups with 2 successes show as 66%. Answered is 12+8 = 20
                // and called out is 5+3 = 8.
                Assert.Equal(new[] { "8.000,2", "1.000,1", "3,66%", "20,8" }, Load(web, "Middleware", "MiddlewareEN", "AttendantLoad"));
                // The chart covers both extensions: local 2.00+1.00 = 3.000 and domestic 6.000.
                string types = "{\"SH\":3.000,\"GN\":6.000,\"GJ\":0,\"IP\":0,\"QT\":0.000}";
                Assert.Equal(new[] { Week(types, Zero), "[" + types + "]" }, Load(web, "Middleware", "MiddlewareEN", "ZJJStatisticalChartLoad"));
            }
        }

        [Fact]
        public void The_hang_up_sms_dashboard_shows_sent_messages_and_the_platform_balance()
        {
            string today = Today.ToString("yyyy-MM-dd "), lastMonth = LastMonth.ToString("yyyy-MM-dd ");
            // MsgCount is summed per direction. The row with SendResult 1 and the last-month row
            // are left out, giving incoming 2+1 = 3, outgoing 3 and missed 1.
            DatabaseFixture.Execute("INSERT INTO d_HangUpSmsSendRecord(ExtensionNum,CallDirection,MsgCount,SendDate,SendResult) VALUES"
                + "('8801','来电',2,'" + today + "09:00',0),('8801','来电',1,'" + today + "10:00',0),('8802','去电',3,'" + today + "11:00',0),"
                + "('8802','未接',1,'" + today + "12:00',0),('8802','去电',5,'" + today + "13:00',1),('8801','来电',4,'" + lastMonth + "09:00',0)");
            var config = new AppConfigManager();
            // The accounts file holds lines of user,password,balance. The configured account
            // selects its line, and the rest of that line is the balance the dashboard should
            // show.
            string account = config.GetModel("MsgUserName") + "," + config.GetModel("MsgPassword") + ",";
            string balance = File.ReadAllLines(Path.Combine(DatabaseFixture.RepositoryRoot, "stubs", "SmsPlatform", "accounts.txt"))
                .Single(l => l.StartsWith(account)).Substring(account.Length);
            using (var web = new WebSession())
            {
                web.SignIn("admin", "admin");
                string[] s = Load(web, "HangUpSMS", "HangUpSMSEN", "HangUpSmsLoad");
                string month = "{\"LD\":3,\"QD\":3,\"LDW\":1}";
                // Parts in order: the three counts, the balance, the month array, then the week
                // array, whose other days use a zero object with the same three keys.
                Assert.Equal(new[] { "3", "3", "1", balance, "[" + month + "]", Week(month, "{\"LD\":0,\"QD\":0,\"LDW\":0}") }, s);

                // 平台不认的账户:没有余额
                DatabaseFixture.Execute("UPDATE d_AppConfig SET ConfigValue='wrong' WHERE ConfigKey='MsgPassword'");
                try
                {
                    // The balance is the fourth part and is empty when the platform refuses the
                    // account.
                    Assert.Equal("", web.Get("Exhibition/HangUpSmsLoad").Split('&')[3]);
                }
                finally
                {
                    // Restores the configured password, which is the second field of account, so
                    // later tests still get a balance even if the assertion above fails.
                    DatabaseFixture.Execute("UPDATE d_AppConfig SET ConfigValue='" + account.Split(',')[1] + "' WHERE ConfigKey='MsgPassword'");
                }
            }
        }
    }
}
