/*
 * Reads and writes rows of d_TelephoneArea through the shared DbHelperMySQL helper and keeps no
 * state beyond the table name. Callers can test for a row by its numeric ID or by its area code,
 * add or update rows from a Telephonearea model, and delete or read by a condition string. The
 * class also offers paging, counting and previous/next key lookup. Add, Update and Delete report
 * through an out string that the helper fills.
 */
using System.Data;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_TelephoneArea
    /// </summary>
    public class TelephoneareaService : ITelephoneareaService
    {
        private const string Table = "d_TelephoneArea";

        #region  成员方法
        public bool Exists(int TelephoneAreaID)
        {
            return DbHelperMySQL.Exists(Table, "TelephoneAreaID", TelephoneAreaID);
        }

        /// <summary>
        /// This overload is chosen when the argument is a string, and it matches the AreaCode
        /// column instead of TelephoneAreaID.
        /// </summary>
        public bool Exists(string areaCode)
        {
            return DbHelperMySQL.Exists(Table, "AreaCode", areaCode);
        }

        public int Add(Telephonearea model, out string strReturn)
        {
            // TelephoneAreaID is not in the column list, so an ID set on the model is not written.
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_TelephoneArea(AreaCode,Area,AreaName) VALUES(@AreaCode,@Area,@AreaName)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(Telephonearea model, out string strReturn)
        {
            // The model must carry the TelephoneAreaID of the row to change, because the WHERE
            // clause binds @TelephoneAreaID.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_TelephoneArea SET AreaCode=@AreaCode,Area=@Area,AreaName=@AreaName WHERE TelephoneAreaID=@TelephoneAreaID",
                DbHelperMySQL.Parameters(model));
        }

        public int Delete(string condition, out string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public object GetObject(string filedName, string condition, string orderField)
        {
            return DbHelperMySQL.GetObject(Table, filedName, condition, orderField);
        }

        public Telephonearea GetModel(int TelephoneAreaID)
        {
            return DbHelperMySQL.GetModel<Telephonearea>("SELECT * FROM d_TelephoneArea WHERE TelephoneAreaID=@id", new MySqlParameter("@id", TelephoneAreaID));
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }

        /// <summary>
        /// Unlike the other methods, this one takes its table and key column from the caller and
        /// not from the Table constant. type picks Prev (0) or Next (1).
        /// </summary>
        public string GetPrevOrNextPrimaryKey(string table, string pkField, string currentId, string strWhere, string orderField, Enums.UpDownType type)
        {
            return DbHelperMySQL.GetPrevOrNextPrimaryKey(table, pkField, currentId, strWhere, orderField, type);
        }

        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // The helper gets the table, the key column TelephoneAreaID, and then PageSize before
            // PageIndex. That is the reverse of this method's own parameter order, so keep it when
            // editing.
            return DbHelperMySQL.PageSelect(Table, "TelephoneAreaID", PageSize, PageIndex, Where);
        }

        public int SelectCount(string Where)
        {
            return DbHelperMySQL.SelectCount(Table, Where);
        }
        #endregion  成员方法
    }
}
