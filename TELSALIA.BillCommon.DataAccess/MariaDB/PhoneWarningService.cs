/*
 * Stores phone warning settings in d_PhoneWarning: IsStart, Intervals, Times, JFPopup, HWTPopup,
 * FJDegrade, WarningType and ReservedFile. Add and Update send all eight columns through
 * DbHelperMySQL.Execute, with values from DbHelperMySQL.Parameters(model). Delete, read, paging
 * and counting pass the Table constant and a caller condition.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_PhoneWarning
    /// </summary>
    public class PhoneWarningService : IPhoneWarningService
    {
        private const string Table = "d_PhoneWarning";

        #region  成员方法
        public int Add(PhoneWarning model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_PhoneWarning(IsStart,Intervals,Times,JFPopup,HWTPopup,FJDegrade,WarningType,ReservedFile) VALUES(@IsStart,@Intervals,@Times,@JFPopup,@HWTPopup,@FJDegrade,@WarningType,@ReservedFile)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(PhoneWarning model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_PhoneWarning SET IsStart=@IsStart,Intervals=@Intervals,Times=@Times,JFPopup=@JFPopup,HWTPopup=@HWTPopup,FJDegrade=@FJDegrade,WarningType=@WarningType,ReservedFile=@ReservedFile WHERE id=@id",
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
        /// Page size comes before page index in this call, with "id" as the key column argument.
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
