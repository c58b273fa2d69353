/*
 * Serializable settings for printed report pages. The header and the footer each have their text,
 * a font family, a font size and a font style held as an integer.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 报表打印页眉页脚设置:d_PrintSetting
    /// </summary>
    [Serializable]
    public class Printsetting
    {
        public Printsetting()
        { }
        #region Model
        public string HeaderContent { get; set; }
        public string HeaderFontfamily { get; set; }
        public int HeaderFontsize { get; set; }
        public int HeaderFontstyle { get; set; }
        public string FooterContent { get; set; }
        public string FooterFontfamily { get; set; }
        public int FooterFontsize { get; set; }
        public int FooterFontstyle { get; set; }
        #endregion Model
    }
}
