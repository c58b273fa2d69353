/*
 * Holds print header and footer settings in d_PrintSetting, with content, font family, size and
 * style for each. The code treats the table as one record: GetModel reads a single row, and Update
 * has no WHERE clause. Exists checks for a row equal on all eight columns, which callers can use
 * before Add. The write methods take strReturn by ref but pass it on as out, so the caller's
 * incoming value is replaced.
 */
using System.Data;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_PrintSetting
    /// </summary>
    public class PrintsettingService : IPrintsettingService
    {
        private const string Table = "d_PrintSetting";

        #region  成员方法
        public bool Exists(string HeaderContent, string HeaderFontfamily, int HeaderFontsize, int HeaderFontstyle, string FooterContent, string FooterFontfamily, int FooterFontsize, int FooterFontstyle)
        {
            // Loads a model through GetModel and returns true only when it is non-null. All eight
            // values are bound, so a difference in any one of them, such as font size 10 against
            // 11, gives false.
            return DbHelperMySQL.GetModel<Printsetting>("SELECT * FROM d_PrintSetting WHERE HeaderContent=@HeaderContent AND HeaderFontfamily=@HeaderFontfamily AND HeaderFontsize=@HeaderFontsize AND HeaderFontstyle=@HeaderFontstyle AND FooterContent=@FooterContent AND FooterFontfamily=@FooterFontfamily AND FooterFontsize=@FooterFontsize AND FooterFontstyle=@FooterFontstyle",
                new MySqlParameter("@HeaderContent", HeaderContent), new MySqlParameter("@HeaderFontfamily", HeaderFontfamily), new MySqlParameter("@HeaderFontsize", HeaderFontsize), new MySqlParameter("@HeaderFontstyle", HeaderFontstyle), new MySqlParameter("@FooterContent", FooterContent), new MySqlParameter("@FooterFontfamily", FooterFontfamily), new MySqlParameter("@FooterFontsize", FooterFontsize), new MySqlParameter("@FooterFontstyle", FooterFontstyle)) != null;
        }

        public int Add(Printsetting model, ref string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_PrintSetting(HeaderContent,HeaderFontfamily,HeaderFontsize,HeaderFontstyle,FooterContent,FooterFontfamily,FooterFontsize,FooterFontstyle) VALUES(@HeaderContent,@HeaderFontfamily,@HeaderFontsize,@HeaderFontstyle,@FooterContent,@FooterFontfamily,@FooterFontsize,@FooterFontstyle)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(Printsetting model, ref string strReturn)
        {
            // With no WHERE clause this sets the eight columns on every row, so one row is simply
            // edited, and several rows all end up equal.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_PrintSetting SET HeaderContent=@HeaderContent,HeaderFontfamily=@HeaderFontfamily,HeaderFontsize=@HeaderFontsize,HeaderFontstyle=@HeaderFontstyle,FooterContent=@FooterContent,FooterFontfamily=@FooterFontfamily,FooterFontsize=@FooterFontsize,FooterFontstyle=@FooterFontstyle",
                DbHelperMySQL.Parameters(model));
        }

        public int Delete(string condition, ref string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public Printsetting GetModel()
        {
            // LIMIT 1 without ORDER BY returns whichever row the server yields first, so the
            // result is only settled when the table holds one row.
            return DbHelperMySQL.GetModel<Printsetting>("SELECT * FROM d_PrintSetting LIMIT 1");
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }
        #endregion  成员方法
    }
}
