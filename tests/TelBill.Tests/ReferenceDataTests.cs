/*
 * Exercises three reference-data managers: landline area codes, mobile head codes and number
 * filter rules. The area and mobile managers keep static dictionaries alongside their tables. Each
 * test therefore clears the cache and rows first, then checks after each Add, Update and Delete
 * that lookups by call number follow the change. Each test also walks the browsing calls (minimum
 * and maximum ID, next and previous ID, page select and count), whose answers rest on the
 * insertion order of the rows it added.
 */
using System.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// Shares the Database collection with the other database classes, so xUnit runs them one after
    /// another rather than in parallel.
    /// </summary>
    [Collection("Database")]
    public class ReferenceDataTests
    {
        [Fact]
        public void Landline_numbers_find_their_area_by_the_longest_cached_area_code()
        {
            string s;
            var manager = new TelephoneareaManager();
            Assert.Equal(0, manager.Delete("", out s)); // rows other tests left
            // The cache is static and outlives deleted rows, so it is emptied by hand.
            TelephoneareaManager.telphoneDic.Clear();
            Assert.Equal(0, manager.Add(new Telephonearea { AreaCode = "010", Area = "北京", AreaName = "北京市" }, out s));
            // 075 and 0755 overlap on purpose, so the lookup has to choose between them.
            Assert.Equal(0, manager.Add(new Telephonearea { AreaCode = "075", Area = "广东", AreaName = "广东" }, out s));
            Assert.Equal(0, manager.Add(new Telephonearea { AreaCode = "0755", Area = "广东", AreaName = "深圳市" }, out s));

            // 075588889999 starts with both 075 and 0755, and the four-digit code wins, giving 深圳市
            // rather than 广东.
            Assert.Equal("深圳市", manager.GetModelByCallNum("075588889999").AreaName);
            Assert.Equal("北京市", manager.GetModelByCallNum("01062345678").AreaName);
            // A mobile number matches no landline code and yields null.
            Assert.Null(manager.GetModelByCallNum("13800138000"));
            Assert.Equal("0755", manager.GetModelByAreaCode("0755").AreaCode);
            // An unknown code returns a model whose AreaCode is null, not a null model.
            Assert.Null(manager.GetModelByAreaCode("0999").AreaCode);
            Assert.True(manager.Exists("0755"));

            // a second row with a cached area code is refused and the cache stays whole
            Assert.NotEqual(0, manager.Add(new Telephonearea { AreaCode = "010", AreaName = "重复" }, out s));
            // The refusal also puts a non-empty message in s.
            Assert.NotEqual("", s);
            Assert.Equal(3, TelephoneareaManager.telphoneDic.Count);

            Telephonearea sz = manager.GetModelList("AreaCode='0755'").Single();
            sz.AreaCode = "07550";
            // After this change, 075588889999 begins with 0755 but not 07550, so the lookup falls
            // back to 075.
            Assert.Equal(0, manager.Update(sz, out s));
            Assert.Equal("广东", manager.GetModelByCallNum("075588889999").AreaName);
            // Only the code moved; the row still carries its own AreaName.
            Assert.Equal("深圳市", manager.GetModel(sz.TelephoneAreaID).AreaName);

            int first = manager.GetModelList("AreaCode='010'").Single().TelephoneAreaID;
            // IDs rise with insertion, so the 010 row is the minimum and the edited row the
            // maximum.
            Assert.Equal(first.ToString(), manager.GetMinId("", ""));
            Assert.Equal(sz.TelephoneAreaID.ToString(), manager.GetMaxId("", ""));
            // Next from the first ID is the 075 row, and previous from there returns to the first.
            // Previous from the first ID is an empty string.
            string second = manager.GetNextDataMobilAreaID(first.ToString(), "", "", Enums.UpDownType.Next);
            Assert.Equal("075", manager.GetModel(int.Parse(second)).AreaCode);
            Assert.Equal(first.ToString(), manager.GetPrevDataMobilAreaID(second, "", "", Enums.UpDownType.Prev));
            Assert.Equal("", manager.GetPrevDataMobilAreaID(first.ToString(), "", "", Enums.UpDownType.Prev));
            // The second page of one row per page holds the second inserted row.
            Assert.Equal("075", manager.PageSelect(2, 1, "").Rows[0]["AreaCode"]);
            Assert.Equal(3, manager.SelectCount(""));

            // Removes 075 and 07550, so the 0755 number no longer resolves, while 010 remains.
            Assert.Equal(0, manager.Delete("AreaCode LIKE '07%'", out s));
            Assert.Null(manager.GetModelByCallNum("075588889999"));
            Assert.Equal(0, manager.Delete("", out s));
            // An empty where removes every row and also leaves the static cache empty.
            Assert.Empty(TelephoneareaManager.telphoneDic);
        }

        [Fact]
        public void Mobile_numbers_find_their_area_by_the_seven_digit_head_code()
        {
            string s;
            var manager = new MobilareaManager();
            // mobileDic is static, so clearing it keeps entries loaded by other tests out of the
            // lookups below.
            MobilareaManager.mobileDic.Clear();
            Assert.Equal(0, manager.Add(new Mobilarea { HeadCode = "1380013", Area = "北京", AreaName = "北京市", ISP = "移动" }, out s));
            Assert.Equal(0, manager.Add(new Mobilarea { HeadCode = "1390755", Area = "广东", AreaName = "深圳市", ISP = "移动" }, out s));

            // not loaded yet: looked up in the database by the number's head code
            MobilareaManager.mobileDic.Clear();
            Assert.Equal("北京市", manager.GetModelByCallNum("13800138000").AreaName);

            // Fills the cache from the table. Keys are the first four digits of each head code, so
            // 1380013 is stored under 1380.
            manager.GetMobileDic();
            Assert.Equal(new[] { "1380", "1390" }, MobilareaManager.mobileDic.Keys.OrderBy(k => k));
            Assert.Equal("深圳", manager.GetModelByCallNum("13907551234").AreaName);
            // 137 has no cached key, and "138" is shorter than a head code; both yield null.
            Assert.Null(manager.GetModelByCallNum("13700001111"));
            Assert.Null(manager.GetModelByCallNum("138"));

            // This row is added after the cache was loaded, yet the call-number lookup still finds
            // it.
            Assert.Equal(0, manager.Add(new Mobilarea { HeadCode = "1500001", Area = "上海", AreaName = "上海" }, out s));
            Assert.Equal("上海", manager.GetModelByCallNum("15000012222").Area);
            Mobilarea sh = manager.GetModel("1500001");
            sh.AreaName = "上海市";
            // An update that keeps the head code changes what the call-number lookup returns.
            Assert.Equal(0, manager.Update(sh, out s));
            Assert.Equal("上海市", manager.GetModelByCallNum("15000012222").AreaName);
            // a changed head code leaves the cache under its old one
            sh.HeadCode = "1500002";
            Assert.Equal(0, manager.Update(sh, out s));
            Assert.Null(manager.GetModelByCallNum("15000012222"));
            Assert.Equal("上海市", manager.GetModelByCallNum("15000022222").AreaName);
            // Puts the original head code back so the checks below see the row as 1500001 again.
            sh.HeadCode = "1500001";
            Assert.Equal(0, manager.Update(sh, out s));
            Assert.True(manager.Exists("1500001"));
            // Three rows remain: the two 13 heads and this one.
            Assert.Equal(3, manager.GetDataTableEnumerable("").Cast<object>().Count());

            // IDs follow insertion, so the 1380013 row is the minimum and this row the maximum.
            string first = manager.GetMinId("", "");
            Assert.Equal(sh.MobilAreaID.ToString(), manager.GetMaxId("", ""));
            string next = manager.GetNextDataMobilAreaID(first, "", "", Enums.UpDownType.Next);
            Assert.Equal("1390755", manager.GetModel(int.Parse(next)).HeadCode);
            Assert.Equal(first, manager.GetPrevDataMobilAreaID(next, "", "", Enums.UpDownType.Prev));
            // The filter Area<>'广东' skips the 1390755 row, so the next ID after the first is this
            // row's.
            Assert.Equal(sh.MobilAreaID.ToString(), manager.GetNextDataMobilAreaID(first, "Area<>'广东'", "", Enums.UpDownType.Next));
            // The second page of two rows per page holds only the third row.
            Assert.Equal("1500001", manager.PageSelect(2, 2, "").Rows[0]["HeadCode"]);
            // ISP was set only on the two 13 rows.
            Assert.Equal(2, manager.SelectCount("ISP='移动'"));

            // Deleting the 13 heads makes their numbers unresolvable. The final Clear leaves no
            // cached entries for later tests.
            Assert.Equal(0, manager.Delete("HeadCode LIKE '13%'", out s));
            Assert.Null(manager.GetModelByCallNum("13800138000"));
            Assert.Equal(0, manager.Delete("", out s));
            MobilareaManager.mobileDic.Clear();
        }

        [Fact]
        public void Number_filter_rules_are_kept_and_browsed()
        {
            string s;
            var manager = new NumberfilterManager();
            // Both rules use the same PBX ID, which the count below filters on. The first rule
            // starts with an empty ChangeNum and gets "0" through Update below.
            Assert.Equal(0, manager.Add(new Numberfilter { HeadNum = "17951", NumLength = 16, DelLength = 5, CallDirection = "1", ChangeNum = "", TrunkNum = "01", UsingPbxID = 1 }, out s));
            Assert.Equal(0, manager.Add(new Numberfilter { HeadNum = "9", NumLength = 12, DelLength = 1, CallDirection = "1", ChangeNum = "0", TrunkNum = "02", UsingPbxID = 1 }, out s));
            // s stays empty when Add succeeds.
            Assert.Equal("", s);
            Numberfilter ip = manager.GetModelList("HeadNum='17951'").Single();
            Assert.Equal(5, ip.DelLength);
            ip.ChangeNum = "0";
            Assert.Equal(0, manager.Update(ip, out s));
            Assert.Equal("0", manager.GetModel(ip.NumberFilterID).ChangeNum);
            Assert.True(manager.Exists(ip.NumberFilterID));

            // Insertion gives the 17951 rule the lowest ID and the 9 rule the highest, so next
            // from one lands on the other.
            string max = manager.GetMaxId("", "");
            Assert.Equal(ip.NumberFilterID.ToString(), manager.GetMinId("", ""));
            Assert.Equal(max, manager.GetNextDataNumberFilterID(ip.NumberFilterID.ToString(), "", "", Enums.UpDownType.Next));
            // Ordered by HeadNum, "17951" still sorts before "9", so previous from the maximum is
            // the 17951 rule.
            Assert.Equal(ip.NumberFilterID.ToString(), manager.GetPrevDataNumberFilterID(max, "", "HeadNum", Enums.UpDownType.Prev));
            Assert.Equal("9", manager.PageSelect(2, 1, "").Rows[0]["HeadNum"]);
            Assert.Equal(2, manager.SelectCount("UsingPbxID=1"));

            // A where naming an unknown column fails with a non-zero return and the error text in
            // s.
            Assert.NotEqual(0, manager.Delete("NoSuchColumn=1", out s));
            Assert.NotEqual("", s);
            Assert.Equal(0, manager.Delete("", out s));
            Assert.Empty(manager.GetModelList(""));
        }
    }
}
