using System;
using System.Configuration;
using System.IO;
using PdfSharp.Fonts;

namespace ReportWeb_MVC.Models
{
    /// <summary>
    /// PDF导出的字体：PDFsharp 在 Linux 上没有系统字体，任何字体名（如 "Microsoft YaHei"）都用
    /// appSettings "PdfFontFile" 指定的 TrueType 文件（Debian fonts-arphic-gbsn00lp 的 gbsn00lp.ttf，含中文和拉丁字母）
    /// </summary>
    public class PdfFontResolver : IFontResolver
    {
        private const string FaceName = "gbsn00lp";
        private static readonly object locker = new object();
        private static byte[] fontData;

        /// <summary>
        /// 设置 PDFsharp 的字体解析器(程序启动时调用一次)
        /// </summary>
        public static void Register()
        {
            GlobalFontSettings.FontResolver = new PdfFontResolver();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // 字体文件只有常规字形，粗体、斜体由 PDFsharp 模拟
            return new FontResolverInfo(FaceName, bold, italic);
        }

        public byte[] GetFont(string faceName)
        {
            lock (locker)
            {
                if (fontData == null)
                {
                    fontData = File.ReadAllBytes(ConfigurationManager.AppSettings["PdfFontFile"]);
                }
                return fontData;
            }
        }
    }
}
