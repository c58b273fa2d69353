/*
 * Checks that the web program signs in only with an account's stored password, and changes a
 * password only when the old one is right, on both the Chinese and English pages. Accounts are
 * added directly through AdministratorSetManager and then used over HTTP through a cookie-keeping
 * WebSession. The same manager reads the stored password back after a rejected change.
 */
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>Sign-in and change-password pages, over HTTP against the running program.</summary>
    [Collection("Database")]
    public class SignInAndPasswordWebTests
    {
        /// <summary>
        /// Tests append a user name to this marker to check who is signed in.
        /// </summary>
        private const string SignedIn = "已登录 Signed in: ";
        private readonly AdministratorSetManager manager = new AdministratorSetManager();

        private void AddAccount(string userName, string password)
        {
            string strReturn;
            var model = new AdministratorSet { UserName = userName, AdministratorName = userName, ContactInformation = "", PassWord = password, QueryRight = "all", Remark = "" };
            // The test stops here unless Add returns 0.
            Assert.Equal(0, manager.Add(model, out strReturn));
        }

        [Fact]
        public void Only_the_right_password_signs_in()
        {
            AddAccount("web_signin", "right");
            using (var web = new WebSession())
            {
                string page = web.SignIn("web_signin", "wrong");
                Assert.Contains("用户名或密码错误", page);
                // The sign-in page must not show the marker, so the failed attempt left no
                // session.
                Assert.DoesNotContain(SignedIn, web.Get("Login"));
                Assert.DoesNotContain(SignedIn, web.SignIn("nobody", "right"));

                Assert.Contains(SignedIn + "web_signin", web.SignIn("web_signin", "right"));
                Assert.Contains(SignedIn + "web_signin", web.Get(""));
            }
        }

        [Theory]
        [InlineData("Index", "UpdatePwd", "0:保存成功", "2:旧密码不正确")]
        [InlineData("IndexEN", "UpdatePwdEN", "0:Saved successfully", "2:Old password is incorrect")]
        public void The_password_changes_only_with_the_right_old_one(string page, string action, string saved, string wrongOld)
        {
            // Deriving the name from the action gives each theory case its own account.
            string user = "web_" + action;
            AddAccount(user, "old");
            using (var web = new WebSession())
            {
                web.SignIn(user, "old");
                Assert.Contains("action=\"/UpdatePassWord/" + action + "\"", web.Get("UpdatePassWord/" + page));

                Assert.Equal(wrongOld, web.Post("UpdatePassWord/" + action, "OldPwd", "bad", "NewPwd", "new"));
                // Reading the database confirms the rejected change left the password untouched.
                Assert.Equal("old", manager.GetModel(user).PassWord);

                Assert.Equal(saved, web.Post("UpdatePassWord/" + action, "OldPwd", "old", "NewPwd", "new"));
            }
            // New cookies, so these sign-ins start from no session.
            using (var web = new WebSession())
            {
                Assert.DoesNotContain(SignedIn, web.SignIn(user, "old"));
                Assert.Contains(SignedIn + user, web.SignIn(user, "new"));
            }
        }
    }
}
