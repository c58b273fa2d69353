/*
 * Holds the shared enumerations. AUTHORITYTYPE numbers the licensed feature items from 1 to 22
 * with no gaps. UpDownType picks the direction for a previous/next key lookup.
 * TELEPHONETRAFFICTYPE_CHINESE maps the stored traffic type codes to names. The last two enums
 * give some values two names, so parsing either name returns the same number.
 */
namespace TELSALIA.BillCommon.Models.CustomModel
{
    /// <summary>
    /// 枚举定义
    /// </summary>
    public class Enums
    {
        /// <summary>
        /// 授权功能项。数值即加密锁的特征号(Feature ID)，不能为0(0 即默认特征)。
        /// </summary>
        public enum AUTHORITYTYPE
        {
            SINGELSTATION = 1,      //单点
            STOPANDREOPEN = 2,      //停复机控制
            BILLANALSYS = 3,        //统一分析平台
            BILLPRINT = 4,          //话单输出
            CHECK = 5,              //入住退房
            MINIBAR = 6,            //叫醒
            VOICEMAIL = 7,          //语音信箱
            HANGUPSMS = 8,          //挂机短信
            RECORDING = 9,          //电话录音
            SPEECHRECOGNITION = 10, //语音识别
            ADMIN = 11,             //AD集成
            WECHAT = 12,            //微信集成
            FOREIGNINTERFACE = 13,  //话务台
            CONFERENCERECORDING = 14, //会议室录音
            TICKET = 15,            //话费
            ACCT = 16,
            ADMINCODE = 17,
            WECHATCODE = 18,
            CONFERENCERECORDINGCODE = 19,
            TICKETCODE = 20,
            FOREIGNINTERFACECODE = 21,
            RECORDINGCODE = 22
        }

        /// <summary>
        /// 上一条/下一条
        /// </summary>
        public enum UpDownType
        {
            Prev = 0,
            Next = 1,
            /// <summary>
            /// PREV and NEXT have the same values as Prev and Next. If two members share a value,
            /// Enum.ToString does not promise which name it returns, so compare values, not names.
            /// </summary>
            PREV = Prev,
            NEXT = Next
        }

        /// <summary>
        /// 话务类型。数据库中 TelephoneTrafficType 保存其数值；
        /// 市话、IP长途、内线是网页使用的名称，与本地、IP直拨长途、内部分机同值。
        /// </summary>
        public enum TELEPHONETRAFFICTYPE_CHINESE
        {
            本地 = 1,
            国内长途 = 2,
            港澳台长途 = 3,
            国际长途 = 4,
            IP直拨长途 = 5,
            本地网内手机 = 6,
            本地网内互联网及特服电话 = 7,
            本地400 = 8,
            其他 = 9,
            内部分机 = 10,
            /// <summary>
            /// With these aliases, Enum.Parse of 市话 gives 1, the same as 本地. Casting the stored
            /// value 1 back gives a single name, and which of the two names comes back is not
            /// guaranteed.
            /// </summary>
            市话 = 本地,
            IP长途 = IP直拨长途,
            内线 = 内部分机
        }
    }
}
