/*
 * Maps phone number head codes in d_MobilArea to Area, AreaName and ISP, and offers lookups,
 * existence checks, edits, paging and counting through DbHelperMySQL. Rows are keyed by
 * MobilAreaID, while HeadCode is the lookup key for numbers. GetModel(string) trims its input to
 * seven characters in SQL, and GetHeadCodeFourNum lists the distinct four-character prefixes. Each
 * method is one independent call, and the only state they share is the Table constant.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_MobilArea
    /// </summary>
    public class MobilareaService : IMobilareaService
    {
        private const string Table = "d_MobilArea";

        #region  成员方法
        /// <summary>
        /// Takes the first column of each result row as a string; for HeadCode values 1234567 and
        /// 1234568, DISTINCT leaves a single entry, 1234.
        /// </summary>
        public List<string> GetHeadCodeFourNum()
        {
            return DbHelperMySQL.Query("SELECT DISTINCT LEFT(HeadCode,4) FROM d_MobilArea").Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }

        public bool Exists(int MobilAreaID)
        {
            return DbHelperMySQL.Exists(Table, "MobilAreaID", MobilAreaID);
        }

        /// <summary>
        /// Checks the HeadCode column rather than the key, so a head code can be tested before Add.
        /// </summary>
        public bool Exists(string headCode)
        {
            return DbHelperMySQL.Exists(Table, "HeadCode", headCode);
        }

        public int Add(Mobilarea model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_MobilArea(HeadCode,Area,AreaName,ISP) VALUES(@HeadCode,@Area,@AreaName,@ISP)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(Mobilarea model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_MobilArea SET HeadCode=@HeadCode,Area=@Area,AreaName=@AreaName,ISP=@ISP WHERE MobilAreaID=@MobilAreaID",
                DbHelperMySQL.Parameters(model));
        }

        public int Delete(string condition, out string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public Mobilarea GetModel(int MobilAreaID)
        {
            return DbHelperMySQL.GetModel<Mobilarea>("SELECT * FROM d_MobilArea WHERE MobilAreaID=@id", new MySqlParameter("@id", MobilAreaID));
        }

        /// <summary>
        /// 按号段取;传入完整号码时取其前7位
        /// </summary>
        public Mobilarea GetModel(string headCode)
        {
            // LEFT(@headCode,7) runs in SQL, so both 12345678901 and 1234567 look up HeadCode
            // 1234567; an input shorter than seven characters is compared whole.
            return DbHelperMySQL.GetModel<Mobilarea>("SELECT * FROM d_MobilArea WHERE HeadCode=LEFT(@headCode,7)", new MySqlParameter("@headCode", headCode));
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }

        public object GetObject(string filedName, string condition, string orderField)
        {
            return DbHelperMySQL.GetObject(Table, filedName, condition, orderField);
        }

        /// <summary>
        /// Works on the table passed in, not d_MobilArea, so callers must name the table
        /// themselves.
        /// </summary>
        public string GetPrevOrNextPrimaryKey(string table, string pkField, string currentId, string strWhere, string orderField, Enums.UpDownType type)
        {
            return DbHelperMySQL.GetPrevOrNextPrimaryKey(table, pkField, currentId, strWhere, orderField, type);
        }

        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            return DbHelperMySQL.PageSelect(Table, "MobilAreaID", PageSize, PageIndex, Where);
        }

        public int SelectCount(string Where)
        {
            return DbHelperMySQL.SelectCount(Table, Where);
        }
        #endregion  成员方法
    }
}
