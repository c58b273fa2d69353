/*
 * Runs EmployeeManager.Sync against a local LDAP directory and checks two things: users become
 * employees in departments named after their OU, and a second sync updates those employees instead
 * of adding new ones. Directory writes and syncs go through Repeatable, which reruns a step after
 * a known failure during disconnect.
 */
using System;
using System.DirectoryServices;
using System.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// EmployeeManager.Sync against the LDAP directory that tools/ldap.sh starts (tests/ldap/directory.ldif):
    /// zhangsan and lisi under OU=Sales, wangwu under OU=Finance.
    /// </summary>
    [Collection("Database")]
    public class EmployeeSyncTests
    {
        /// <summary>
        /// The port comes from TELBILL_LDAP_PORT, defaulting to 3389, and the entry binds as the
        /// directory admin.
        /// </summary>
        private static DirectoryEntry Entry(string dn)
        {
            string port = Environment.GetEnvironmentVariable("TELBILL_LDAP_PORT") ?? "3389";
            return new DirectoryEntry("LDAP://127.0.0.1:" + port + "/" + dn, "cn=admin,dc=telbill,dc=test", "telbill");
        }

        private static void SetTelephone(string dn, string number)
        {
            Repeatable(() =>
            {
                using (DirectoryEntry user = Entry(dn))
                {
                    // Writes the value and commits it to the server; running this again gives the
                    // same result.
                    user.Properties["telephoneNumber"].Value = number;
                    user.CommitChanges();
                }
                return true;
            });
        }

        private static bool Sync(out string strReturn)
        {
            // The message goes through a local because a lambda cannot use the out parameter
            // directly.
            string message = null;
            bool result = Repeatable(() =>
            {
                using (DirectoryEntry de = Entry("dc=telbill,dc=test"))
                {
                    return new EmployeeManager().Sync(de, out message);
                }
            });
            strReturn = message;
            return result;
        }

        /// <summary>
        /// Mono's LDAP client (Novell.Directory.Ldap) now and then throws NullReferenceException while
        /// disconnecting (Dispose), after the step's work is done; these steps can be repeated, so such a step is run again.
        /// </summary>
        private static T Repeatable<T>(Func<T> step)
        {
            // Attempts 1 to 4 swallow the matching exception and loop. On the fifth attempt the
            // filter is false and the exception propagates, and any other exception propagates at
            // once.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return step();
                }
                catch (NullReferenceException ex) when (attempt < 5 && ex.StackTrace.Contains("Novell.Directory.Ldap.Connection.shutdown"))
                {
                }
            }
        }

        [Fact]
        public void Sync_adds_users_in_departments_named_after_their_OU_and_a_second_sync_updates_them()
        {
            string strReturn;
            const string lisi = "cn=lisi,ou=Sales,dc=telbill,dc=test";
            // Gives lisi a known number first, since this test later changes it to 8012.
            SetTelephone(lisi, "8002");
            // Finance exists already (a fixed ID keeps the low department IDs free); Sales is missing.
            DatabaseFixture.Execute("INSERT INTO d_Department(DepartmentID,DepartmentName) VALUES(9301,'Finance')");

            // strReturn becomes the failure message.
            Assert.True(Sync(out strReturn), strReturn);
            // In LIKE each underscore matches one character, so E1001, E1002 and E2001 match.
            var employees = new EmployeeManager().GetModelList("EmployeeNumber like 'E_00_'").OrderBy(e => e.EmployeeNumber).ToList();
            Department sales = new DepartmentManager().GetModelList("DepartmentName='Sales'").Single();
            Assert.Equal(new[] { "E1001|张三|8001|zhangsan@telbill.test", "E1002|李四|8002|lisi@telbill.test", "E2001|王五|8101|wangwu@telbill.test" },
                employees.Select(e => e.EmployeeNumber + "|" + e.EmployeeName + "|" + e.ExtensionNum + "|" + e.Email));
            // Both Sales users share the newly created department, and wangwu goes to the existing
            // Finance row 9301.
            Assert.Equal(new[] { sales.DepartmentID, sales.DepartmentID, 9301 }, employees.Select(e => e.DepartmentID));

            SetTelephone(lisi, "8012");
            Assert.True(Sync(out strReturn), strReturn);
            Employee updated = new EmployeeManager().GetModelList("EmployeeNumber='E1002'").Single();
            // The unchanged EmployeeID shows that the row was updated in place with the new
            // number.
            Assert.Equal(employees[1].EmployeeID + "|8012|" + sales.DepartmentID, updated.EmployeeID + "|" + updated.ExtensionNum + "|" + updated.DepartmentID);
            Assert.Equal(3, new EmployeeManager().SelectCount("EmployeeNumber like 'E_00_'"));
            // The second sync reuses Sales instead of creating it again.
            Assert.Single(new DepartmentManager().GetModelList("DepartmentName='Sales'"));
        }
    }
}
