/*
 * Static formatting helpers for the business layer. They hex-encode text, convert between
 * "hh:mm:ss" and seconds in both directions, and map numeric traffic-type codes to names through a
 * lookup array. They keep no state beyond that read-only array.
 */
using System;
using System.Text;

namespace TELSALIA.BillCommon.BusinessLogic.Common
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public static class CommMethod
    {
        /// <summary>
        /// 话务类型代码(数据库保存的数值)对应的名称，下标即代码
        /// </summary>
        private static readonly string[] TelephoneTrafficTypeNames =
        {
            "", "市话", "国内长途", "港澳台长途", "国际长途", "IP长途", "本地网内手机", "本地网内互联网及特服电话", "本地400", "其他", "内线"
        };

        /// <summary>
        /// 把字符串按指定字符集编码，再把每个字节写成两位十六进制。
        /// 第三个参数为 true 时用大写字母，false 时用小写字母。
        /// 例:ToHex("4","utf-8",true) 得 "34"。
        /// </summary>
        public static string ToHex(string s, string charset, bool isUpper)
        {
            // A null string encodes as no bytes and gives an empty result. An unknown charset name
            // makes GetEncoding throw.
            byte[] bytes = Encoding.GetEncoding(charset).GetBytes(s ?? "");
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                // Each byte becomes exactly two digits, so the output is twice the byte count; a
                // character that encodes to two bytes gives four digits.
                sb.Append(b.ToString(isUpper ? "X2" : "x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 通话时长 "hh:mm:ss" 转为秒数;空值、不足三段或非数字时为0,第三段之后忽略
        /// </summary>
        public static int CallTimeToSeconds(string callDuration)
        {
            string[] temp = (callDuration ?? "").Split(':');
            if (temp.Length >= 3 && int.TryParse(temp[0], out int hour) && int.TryParse(temp[1], out int minute) && int.TryParse(temp[2], out int second))
            {
                // Example: "01:02:05" gives 3600 + 120 + 5 = 3725. The parts are not
                // range-checked, so "0:90:0" gives 5400.
                return hour * 3600 + minute * 60 + second;
            }
            return 0;
        }

        /// <summary>
        /// 秒数转为 "hh:mm:ss",小时不按天截断
        /// </summary>
        public static string ConvertTime(int Seconds)
        {
            TimeSpan ts = new TimeSpan(0, 0, Seconds);
            // Whole days are folded back into the hour count instead of being dropped. Example:
            // 90061 seconds is 1 day 1:01:01 and is shown as "25:01:01".
            int hour = ts.Days * 24 + ts.Hours;
            return hour.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }

        /// <summary>
        /// 话务类型代码转为名称(市话、国内长途、港澳台长途、国际长途、IP长途……);未知代码返回"未知"
        /// </summary>
        public static string GetTelephoneTrafficType_String(string code)
        {
            int index;
            // Code 0 is excluded along with negative, out-of-range and non-numeric codes, and all
            // of them give "未知". For example, "10" gives "内线".
            if (int.TryParse(code, out index) && index > 0 && index < TelephoneTrafficTypeNames.Length)
            {
                return TelephoneTrafficTypeNames[index];
            }
            return "未知";
        }
    }
}
