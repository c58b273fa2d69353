/*
 * Tests of CommPBXISDowngrade, whose static rule strings (strRegulate in normal mode,
 * strRegulate_CheckInOut when isCheckInOut is true) are read by ISDowngrade to build the command
 * for one extension, brand, model and level. Each case sets the mode flag and the rule string
 * before the call, because ISDowngrade reads whatever static state the previous case left.
 */
using TELSALIA.BillCommon.BusinessLogic.Common;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// The members under test are static, so tests in this collection run one after another and
    /// cannot overwrite each other's rule strings.
    /// </summary>
    [Collection("PBX")]
    public class CommPBXISDowngradeTests
    {
        [Fact]
        public void Normal_mode_gives_the_order_of_the_requested_level()
        {
            string order;
            CommPBXISDowngrade.isCheckInOut = false;
            CommPBXISDowngrade.strRegulate = CommPBXISDowngrade.getDefaultOrderChar("ERICSSON", "iPECS-UCP");
            Assert.True(CommPBXISDowngrade.ISDowngrade("ERICSSON", "iPECS-UCP", "8001", out order, "市话"));
            Assert.Equal("$02 8001 333\r\n", order);

            // With "inter,local,ddd,idd" and level 内线, the first entry is added and every other
            // entry is deleted, so the level picks a position in the comma list.
            CommPBXISDowngrade.strRegulate = "inter,local,ddd,idd";
            CommPBXISDowngrade.ISDowngrade("华为", "whatever", "8001", out order, "内线");
            Assert.Equal("del outgoingrights local,del outgoingrights ddd,del outgoingrights idd,add outgoingrights inter,", order);

            // Level 内线 picks the first entry, "3", which is placed into this brand's command.
            CommPBXISDowngrade.strRegulate = "3,2,1,0,";
            CommPBXISDowngrade.ISDowngrade("恒捷", "E800", "8001", out order, "内线");
            Assert.Equal("~20*8001*29*3#", order);

            CommPBXISDowngrade.strRegulate = CommPBXISDowngrade.getDefaultOrderChar("Avaya", "CM");
            CommPBXISDowngrade.ISDowngrade("Avaya", "CM", "8001", out order, "禁拨");
            Assert.Equal("34", order);

            // An unknown brand makes ISDowngrade return false with an empty order, not null.
            Assert.False(CommPBXISDowngrade.ISDowngrade("Foo", "Bar", "1", out order, "市话"));
            Assert.Equal("", order);
        }

        [Fact]
        public void Check_in_out_mode_reads_the_descending_table()
        {
            string order;
            CommPBXISDowngrade.isCheckInOut = true;
            // The flag is switched back off in finally, so a failed assertion does not leave
            // check-in/out mode on for later tests.
            try
            {
                CommPBXISDowngrade.strRegulate_CheckInOut = CommPBXISDowngrade.getDefaultOrderChar_CheckInOut("华为", "");
                CommPBXISDowngrade.ISDowngrade("华为", "", "8001", out order, "市话");
                // In the descending table idd,ddd,local,inter, level 市话 deletes the entries before
                // local and adds local and everything after it.
                Assert.Equal("del outgoingrights idd,del outgoingrights ddd,add outgoingrights local,add outgoingrights inter,", order);

                CommPBXISDowngrade.strRegulate_CheckInOut = CommPBXISDowngrade.getDefaultOrderChar_CheckInOut("NEC", "SV8300");
                Assert.Equal("0,,,1,5,6", CommPBXISDowngrade.strRegulate_CheckInOut);
                // In "0,,,1,5,6" this level yields "5", the fifth comma-separated entry; the empty
                // entries still count as positions.
                CommPBXISDowngrade.ISDowngrade("NEC", "SV8300", "8001", out order, "限制外线呼入");
                Assert.Equal("5", order);

                CommPBXISDowngrade.strRegulate_CheckInOut = "idd,ddd,local,inter,,";
                // With the extra "true" argument, only the entry for the level, "local", is
                // returned instead of a del/add list.
                CommPBXISDowngrade.ISDowngrade("Toshiba", "X", "8001", out order, "市话", "true");
                Assert.Equal("local", order);
            }
            finally
            {
                CommPBXISDowngrade.isCheckInOut = false;
            }
        }

        [Fact]
        public void Default_connection_and_unknown_brands()
        {
            // Unknown brands get all-empty defaults: four fields for the connection and five for
            // the order characters.
            Assert.Equal(",161,,", CommPBXISDowngrade.getDefaultPBXConnection("Toshiba", "q"));
            Assert.Equal(",,,", CommPBXISDowngrade.getDefaultPBXConnection("X", "Y"));
            Assert.Equal(",,,,", CommPBXISDowngrade.getDefaultOrderChar("X", "Y"));
        }
    }
}
