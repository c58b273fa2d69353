// Stand-in for the NPinyin library (not served by any package registry here): only the members
// the managers call, written from their callers. Initials come from the GB2312 code order of the
// 3,755 level-1 characters, which are sorted by pinyin.
using System.Text;

namespace NPinyin
{
    public static class Pinyin
    {
        /// <summary>GB2312 codes at which each initial letter starts (level-1 characters B0A1-D7F9).</summary>
        private static readonly int[] StartCodes =
        {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
            0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA
        };

        private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 把文本按目标编码重新编码;目标编码不能表示的字符变为 '?'
        /// </summary>
        public static string ConvertEncoding(string text, Encoding srcEncoding, Encoding dstEncoding)
        {
            return dstEncoding.GetString(Encoding.Convert(srcEncoding, dstEncoding, srcEncoding.GetBytes(text)));
        }

        /// <summary>
        /// 取每个汉字拼音的首字母(大写);非汉字原样保留
        /// </summary>
        public static string GetInitials(string text, Encoding encoding)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                byte[] bytes = encoding.GetBytes(c.ToString());
                char initial = c;
                if (bytes.Length == 2)
                {
                    int code = bytes[0] << 8 | bytes[1];
                    for (int i = 0; i < Letters.Length; i++)
                    {
                        if (code >= StartCodes[i] && code < StartCodes[i + 1])
                        {
                            initial = Letters[i];
                            break;
                        }
                    }
                }
                sb.Append(initial);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 整理姓名首字母:去掉编码转换留下的 '?' 和空白，只留可检索的字母和数字
        /// </summary>
        public static string StrReplace(string initials)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in initials)
            {
                if (char.IsLetterOrDigit(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
