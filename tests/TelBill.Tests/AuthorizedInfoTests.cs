/*
 * Checks that AuthorizedInfo grants nothing in either mode set through the static EncryptionType.
 * Mode 0 is the dongle mode, which fails at the Sentinel login; mode 1 reads the static
 * AuthorizationCode. Because these settings are static and shared, the Licence collection keeps
 * the tests from running in parallel, and the code-mode test restores 0 and an empty code in
 * finally.
 */
using SafeNetAuthorized;
using TELSALIA.BillCommon.Models.CustomModel;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// The licence check stays in force: only refusals are tested (no key is attached here and
    /// no granting authorization code is made).
    /// </summary>
    [Collection("Licence")]
    public class AuthorizedInfoTests
    {
        [Fact]
        public void Dongle_mode_refuses_without_a_key()
        {
            AuthorizedInfo.EncryptionType = 0;
            var info = new AuthorizedInfo();
            Assert.False(info.IsAuthority(Enums.AUTHORITYTYPE.BILLPRINT));
            Assert.False(info.IsAuthority(Enums.AUTHORITYTYPE.ADMINCODE));
            Assert.False(info.CheckSoftDog());
            string error;
            Assert.Equal("", info.GetSafeNetCode(out error));
            Assert.Equal("Error while logging in to Sentinel key", error);
            string result;
            // A failed V2C update is reported through result, with the refusal prefix at its
            // start.
            info.CommandV2CFile("<v2c/>", out result);
            Assert.StartsWith("授权失败，原因是:", result);
        }

        [Fact]
        public void Code_mode_refuses_an_empty_or_short_code()
        {
            AuthorizedInfo.EncryptionType = 1;
            try
            {
                var info = new AuthorizedInfo();
                AuthorizedInfo.AuthorizationCode = "";
                Assert.False(info.IsAuthority(Enums.AUTHORITYTYPE.BILLPRINT));
                AuthorizedInfo.AuthorizationCode = "a,b,c";
                Assert.False(info.IsAuthority(Enums.AUTHORITYTYPE.BILLPRINT));
                // Even eight comma-separated fields, one of them holding ‖, give no right.
                AuthorizedInfo.AuthorizationCode = "0,1,2,3,a‖b,5,6,7";
                Assert.False(info.IsAuthority(Enums.AUTHORITYTYPE.BILLPRINT));
            }
            finally
            {
                AuthorizedInfo.EncryptionType = 0;
                AuthorizedInfo.AuthorizationCode = "";
            }
        }
    }
}
