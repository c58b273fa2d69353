/*
 * Calls the settings and attendant managers of the business layer directly, with no web session.
 * Each test adds rows, reads them back by where clause, by ID or by page, updates one and checks
 * the change. Several tests end by deleting with an empty where clause, and the reads that follow
 * show the table is then empty. The last test checks MainManager.TestConnection against a loopback
 * port that the test opens and then closes.
 */
using System;
using System.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// The class shares the Database collection with the report tests, so xUnit does not run the
    /// two in parallel against the same tables.
    /// </summary>
    [Collection("Database")]
    public class SettingsTests
    {
        [Fact]
        public void The_print_header_and_footer_row_is_kept()
        {
            string s;
            var manager = new PrintsettingManager();
            var model = new Printsetting { HeaderContent = "话费清单", HeaderFontfamily = "宋体", HeaderFontsize = 16, HeaderFontstyle = 1, FooterContent = "第{0}页", FooterFontfamily = "宋体", FooterFontsize = 9, FooterFontstyle = 0 };
            Assert.Equal(0, manager.Add(model, out s));
            // Exists compares all eight fields, so a footer size that differs by one makes it
            // false.
            Assert.True(manager.Exists("话费清单", "宋体", 16, 1, "第{0}页", "宋体", 9, 0));
            Assert.False(manager.Exists("话费清单", "宋体", 16, 1, "第{0}页", "宋体", 10, 0));
            model.HeaderFontsize = 18;
            // Update is given the model as it was added, without reading an ID back, and GetModel
            // then shows the new header size.
            Assert.Equal(0, manager.Update(model, out s));
            Assert.Equal(18, manager.GetModel().HeaderFontsize);
            // Single also checks that exactly one print setting is stored.
            Assert.Equal("第{0}页", manager.GetModelList("").Single().FooterContent);
            Assert.Equal(0, manager.Delete("", out s));
            // After the delete with an empty where clause, GetModel returns null.
            Assert.Null(manager.GetModel());
        }

        [Fact]
        public void The_main_settings_and_the_pbx_parameters_are_kept()
        {
            string s;
            var soft = new SoftsetManager();
            // The settings table has to be empty when this test starts.
            Assert.False(soft.Exists());
            Assert.Equal(0, soft.Add(new Softset { LoginName = "admin" }, out s));
            // The updated model carries no key, yet the stored row takes the new login.
            Assert.Equal(0, soft.Update(new Softset { LoginName = "operator" }, out s));
            Assert.Equal("operator", soft.GetModel().LoginName);
            // GetObject reads one column, and with an empty where clause it reads it from the only
            // row.
            Assert.Equal("operator", soft.GetObject("LoginName", ""));
            Assert.Equal("operator", soft.GetModelList("").Single().LoginName);
            Assert.Equal(0, soft.Delete("", out s));
            Assert.False(soft.Exists());

            var commun = new SpecialcommunparamManager();
            Assert.Equal(0, commun.Add(new Specialcommunparam { CommunName = "串口", CommunDll = "Serial.dll", CommunParam = "COM1,9600", Brand = "NEC", Mode = "SV8100" }, out s));
            // The ID is assigned on insert, so the row is read back by brand to learn it.
            Specialcommunparam c = commun.GetModelList("Brand='NEC'").Single();
            c.CommunParam = "COM2,9600";
            Assert.Equal(0, commun.Update(c, out s));
            Assert.Equal("COM2,9600", commun.GetModel(c.SpecialCommunParamID).CommunParam);
            Assert.True(commun.Exists(c.SpecialCommunParamID));
            Assert.Equal(0, commun.Delete("SpecialCommunParamID=" + c.SpecialCommunParamID, out s));
            Assert.False(commun.Exists(c.SpecialCommunParamID));

            var pbx = new SpecialpbxparamManager();
            Assert.Equal(0, pbx.Add(new Specialpbxparam { Brand = "Avaya", Mode = "S8300", PbxParam = "a=1" }, out s));
            Specialpbxparam p = pbx.GetModelList("Mode='S8300'").Single();
            p.PbxParam = "a=2";
            Assert.Equal(0, pbx.Update(p, out s));
            Assert.Equal("a=2", pbx.GetModel(p.SpecialPbxParamID).PbxParam);
            Assert.Equal("a=2", pbx.GetObject("PbxParam", "Brand='Avaya'"));
            // No row has the next ID, so GetModel returns null rather than failing.
            Assert.Null(pbx.GetModel(p.SpecialPbxParamID + 1));
            Assert.Equal(0, pbx.Delete("", out s));
            Assert.Empty(pbx.GetModelList(""));
        }

        [Fact]
        public void Hot_words_and_local_storage_are_kept()
        {
            string s;
            var hot = new HotWordsSetManager();
            Assert.Equal(0, hot.Add(new HotWordsSet { HWMatchingName = "话单", HWReplaceName = "话费清单" }, out s));
            Assert.Equal(0, hot.Add(new HotWordsSet { HWMatchingName = "分机", HWReplaceName = "内线" }, out s));
            HotWordsSet word = hot.GetModelList("HWMatchingName='话单'").Single();
            word.HWReplaceName = "通话清单";
            Assert.Equal(0, hot.Update(word, out s));
            Assert.Equal("通话清单", hot.getDataTable("id=" + word.id).Rows[0]["HWReplaceName"]);
            // Called with 2 and 1, PageSelect returns the row that was added second.
            Assert.Equal("分机", hot.PageSelect(2, 1, "").Rows[0]["HWMatchingName"]);
            Assert.Equal(2, hot.SelectCount(""));
            Assert.Equal(0, hot.Delete("", out s));

            var storage = new LocalStorageManmager();
            Assert.Equal(0, storage.ADD(new LocalStorage { StoragePath = "/var/recordings" }, out s));
            // The storage ID is assigned on insert and is read back here.
            int id = (int)storage.Select("").Rows[0]["ID"];
            // The update finds its row by the ID just read.
            Assert.Equal(0, storage.Update(new LocalStorage { ID = id, StoragePath = "/data/recordings" }, out s));
            Assert.Equal("/data/recordings", storage.Select("ID=" + id).Rows[0]["StoragePath"]);
        }

        [Fact]
        public void Incoming_call_warnings_are_configured_and_paged()
        {
            string s;
            var manager = new PhoneWarningManager();
            Assert.Equal(0, manager.Add(new PhoneWarning { IsStart = 1, Intervals = 30, Times = 3, JFPopup = 1, HWTPopup = 0, FJDegrade = 1, WarningType = 1 }, out s));
            Assert.Equal(0, manager.Add(new PhoneWarning { IsStart = 0, Intervals = 60, Times = 1, WarningType = 2, ReservedFile = "夜间" }, out s));
            PhoneWarning first = manager.GetModelList("WarningType=1").Single();
            Assert.Equal(30, first.Intervals);
            // ReservedFile was not set on this warning, and it reads back as an empty string.
            Assert.Equal("", first.ReservedFile);
            first.Times = 5;
            Assert.Equal(0, manager.Update(first, out s));
            Assert.Equal(5, manager.GetModelList("id=" + first.id).Single().Times);
            // PageSelect with 2 and 1 returns the second warning, the one holding the reserved
            // text.
            Assert.Equal("夜间", manager.PageSelect(2, 1, "").Rows[0]["ReservedFile"]);
            // Only the first warning was added with IsStart 1.
            Assert.Equal(1, manager.SelectCount("IsStart=1"));
            Assert.Equal(2, manager.getDataTable("").Rows.Count);
            Assert.Equal(0, manager.Delete("", out s));

            // the recipients get their extension numbers from the employees
            var employees = new EmployeeManager();
            Assert.Equal(0, employees.Add(new Employee { EmployeeNumber = "W001", EmployeeName = "值班员", ExtensionNum = "8600" }, out s));
            int employeeID = employees.GetModelList("EmployeeNumber='W001'").Single().EmployeeID;
            var recipients = new PhoneWarningEmployeeManager();
            Assert.Equal(0, recipients.Add(new PhoneWarningEmployee { EmployeeID = employeeID }, out s));
            // No employee has ID -1, yet Add still returns 0.
            Assert.Equal(0, recipients.Add(new PhoneWarningEmployee { EmployeeID = -1 }, out s));
            PhoneWarningEmployee recipient = recipients.GetModelList("EmployeeID=" + employeeID).Single();
            // The recipient was added with only an employee ID, and its extension is read back as
            // that employee's 8600.
            Assert.Equal("8600", recipient.ExtensionNum);
            // With no matching employee, the extension reads back as null.
            Assert.Null(recipients.GetModelList("EmployeeID=-1").Single().ExtensionNum);
            recipient.EmployeeID = -2;
            Assert.Equal(0, recipients.Update(recipient, out s));
            Assert.Equal(1, recipients.getDataTable("EmployeeID=-2").Rows.Count);
            Assert.Equal(0, recipients.Delete("", out s));
            // The employee is removed only after the recipients that refer to it.
            Assert.Equal(0, employees.Delete("EmployeeID=" + employeeID, out s));
        }

        [Fact]
        public void Attendant_calls_and_traffic_are_recorded()
        {
            string s;
            var calls = new OperatorCallRecordManager();
            var call = new OperatorCallRecord { CallNumber = "13800138000", Operating = "admin", Area = "北京", AreaName = "北京", CallMethod = "手动", CallID = "c1", ExtensionNum = "8000", JobNum = "001", TrueName = "话务员", CallType = "外呼", CallDate = new DateTime(2026, 12, 1, 9, 30, 0), StartTime = "09:30:00", EndTime = "09:31:05", CallDuration = "65" };
            Assert.Equal(0, calls.Add(call, out s));
            OperatorCallRecord stored = calls.GetOperatorCallRecords("JobNum='001'").Single();
            // CallDate keeps its time of day when read back.
            Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 0), stored.CallDate);
            Assert.Equal("65", stored.CallDuration);
            stored.CallDuration = "70";
            Assert.Equal(0, calls.Update(stored, out s));
            Assert.Equal("70", calls.GetDataTable("ID=" + stored.ID).Rows[0]["CallDuration"]);
            // The count filter compares CallDate with a date written as text, and it matches the
            // one call.
            Assert.Equal(1, calls.SelectCount("CallDate>='2026/12/1 0:00:00'"));
            Assert.Equal(1, calls.PageSelect(1, 10, "").Rows.Count);

            var traffic = new OperatorTrafficManager();
            Assert.Equal(0, traffic.Add(new OperatorTraffic { AnswerCount = 12, CallOutCount = 4, ReservedFile = "2020-12-01" }, out s));
            // This row lies in a later month, and the month filter below must leave it out.
            Assert.Equal(0, traffic.Add(new OperatorTraffic { AnswerCount = 3, CallOutCount = 1, ReservedFile = "2021-01-01" }, out s));
            // the web filters the month with DateTime.ToString() bounds (zh-CN: 2020/12/1 0:00:00); a past month, as the dashboards count the current one
            var zh = new System.Globalization.CultureInfo("zh-CN");
            var rows = traffic.GetDataTable("ReservedFile>='" + new DateTime(2020, 12, 1).ToString(zh) + "' and ReservedFile<='" + new DateTime(2020, 12, 31).ToString(zh) + "'");
            // Only the row with 12 answers falls within the month bounds.
            Assert.Equal(12, (int)rows.Rows.Cast<System.Data.DataRow>().Single()["AnswerCount"]);
            Assert.Equal(0, traffic.Delete("", out s));
            Assert.Equal(0, traffic.GetDataTable("").Rows.Count);
        }

        [Fact]
        public void The_connection_check_tells_a_listening_port_from_a_closed_one()
        {
            // Port 0 lets the operating system choose a free port, which is read back once the
            // listener has started.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            // While the listener is running, the check succeeds within the 2000 limit.
            Assert.True(MainManager.TestConnection("127.0.0.1", port, 2000));
            listener.Stop();
            // After Stop nothing accepts on that port, so the same check returns false.
            Assert.False(MainManager.TestConnection("127.0.0.1", port, 2000));
        }
    }
}
