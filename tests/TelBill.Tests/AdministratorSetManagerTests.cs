/*
 * Runs AdministratorSetManager against the test database. The first test takes one account through
 * add, lookup, update, query and delete, where a return of 0 with an empty message means success.
 * The second test expects an account named admin to exist already and checks that adding another
 * one is refused. The Database collection keeps these tests from running in parallel with each
 * other.
 */
using System.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    [Collection("Database")]
    public class AdministratorSetManagerTests
    {
        private readonly AdministratorSetManager manager = new AdministratorSetManager();

        [Fact]
        public void Accounts_are_added_found_updated_and_deleted()
        {
            string strReturn;
            var model = new AdministratorSet { UserName = "zhang", AdministratorName = "张三", ContactInformation = "8001", PassWord = "p1", QueryRight = "all", Remark = "" };
            Assert.Equal(0, manager.Add(model, out strReturn));
            Assert.Equal("", strReturn);

            AdministratorSet found = manager.GetModel("zhang");
            Assert.Equal("张三", found.AdministratorName);
            Assert.True(manager.Exists(found.AdministratorID));
            // A name holding a quote and an OR clause must find nothing, so the lookup has to
            // treat the whole string as one literal user name.
            Assert.Null(manager.GetModel("zhang' OR '1'='1"));

            found.Remark = "updated";
            Assert.Equal(0, manager.Update(found, out strReturn));
            found.PassWord = "p2";
            Assert.Equal(0, manager.Update_New(found, out strReturn));
            Assert.Equal("p2", manager.GetModel("zhang").PassWord);
            Assert.Equal("updated", manager.GetModelList("UserName='zhang'").Single().Remark);
            Assert.Equal("张三", manager.GetObject("AdministratorName", "UserName='zhang'"));
            // An empty filter ordered by AdministratorID returns admin first.
            Assert.Equal("admin", manager.GetObject("UserName", "", "AdministratorID"));
            Assert.Null(manager.GetObject("UserName", "UserName='nobody'"));
            Assert.Equal(1, manager.GetDataTable("UserName='zhang'").Rows.Count);

            Assert.Equal(0, manager.Delete("UserName='zhang'", out strReturn));
            Assert.Null(manager.GetModel("zhang"));
            Assert.Equal(0, manager.GetDataTable("UserName='zhang'").Rows.Count);
        }

        [Fact]
        public void A_duplicate_user_name_is_refused_with_a_message()
        {
            string strReturn;
            Assert.NotEqual(0, manager.Add(new AdministratorSet { UserName = "admin", PassWord = "x" }, out strReturn));
            Assert.NotEqual("", strReturn);
        }
    }
}
