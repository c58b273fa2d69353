/*
 * Adds, updates, deletes, reads, pages and counts d_HotWordsSet rows through DbHelperMySQL, with
 * each method a single stateless call. Add and Update take their values from
 * DbHelperMySQL.Parameters(model), so the @HWMatchingName, @HWReplaceName and @id names in the SQL
 * must match what that helper builds from a HotWordsSet.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_HotWordsSet
    /// </summary>
    public class HotWordsSetService : IHotWordsSetService
    {
        private const string Table = "d_HotWordsSet";

        #region  成员方法
        public int Add(HotWordsSet model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_HotWordsSet(HWMatchingName,HWReplaceName) VALUES(@HWMatchingName,@HWReplaceName)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(HotWordsSet model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_HotWordsSet SET HWMatchingName=@HWMatchingName,HWReplaceName=@HWReplaceName WHERE id=@id",
                DbHelperMySQL.Parameters(model));
        }

        public int Delete(string condition, out string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }

        /// <summary>
        /// Passes PageSize ahead of PageIndex, the reverse of this method's own parameter order,
        /// with "id" as the key column argument; keep that order when editing.
        /// </summary>
        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            return DbHelperMySQL.PageSelect(Table, "id", PageSize, PageIndex, Where);
        }

        public int SelectCount(string Where)
        {
            return DbHelperMySQL.SelectCount(Table, Where);
        }
        #endregion  成员方法
    }
}
