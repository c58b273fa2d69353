/*
 * Declares report print settings storage that treats the settings as one row, so GetModel and
 * Update take no key. The writes pass strReturn by ref, so the caller must assign it first.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 报表打印设置
    /// </summary>
    public interface IPrintsettingService
    {
        #region  成员方法
        /// <summary>
        /// Exists compares all eight header and footer fields instead of an ID.
        /// </summary>
        bool Exists(string HeaderContent, string HeaderFontfamily, int HeaderFontsize, int HeaderFontstyle, string FooterContent, string FooterFontfamily, int FooterFontsize, int FooterFontstyle);
        int Add(Printsetting model, ref string strReturn);
        /// <summary>
        /// 更新设置(表中只有一行设置)
        /// </summary>
        int Update(Printsetting model, ref string strReturn);
        int Delete(string condition, ref string strReturn);
        /// <summary>
        /// 取设置(第一行)
        /// </summary>
        Printsetting GetModel();
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
