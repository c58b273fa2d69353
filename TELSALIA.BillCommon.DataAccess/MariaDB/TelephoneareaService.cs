using System.Data;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_TelephoneArea(固话区号)
    /// </summary>
    public class TelephoneareaService : ITelephoneareaService
    {
        private const string Table = "d_TelephoneArea";
        private static readonly string[] Columns = DbHelperMySQL.Columns(typeof(Telephonearea), "TelephoneAreaID");

        #region  成员方法
        public bool Exists(int TelephoneAreaID)
        {
            return DbHelperMySQL.Exists(Table, "TelephoneAreaID", TelephoneAreaID);
        }

        public bool Exists(string areaCode)
        {
            return System.Convert.ToInt32(DbHelperMySQL.GetSingle("SELECT COUNT(1) FROM d_TelephoneArea WHERE AreaCode=@AreaCode", new MySqlParameter("@AreaCode", areaCode))) > 0;
        }

        public int Add(Telephonearea model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.InsertSql(Table, Columns), DbHelperMySQL.Parameters(model));
        }

        public int Update(Telephonearea model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.UpdateSql(Table, Columns) + " WHERE TelephoneAreaID=@TelephoneAreaID", DbHelperMySQL.Parameters(model));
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
            return DbHelperMySQL.ToModel<Telephonearea>(DbHelperMySQL.Query("SELECT * FROM d_TelephoneArea WHERE TelephoneAreaID=@id", new MySqlParameter("@id", TelephoneAreaID)));
        }

        /// <summary>
        /// 第0列为 TelephoneAreaID
        /// </summary>
        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.Query("SELECT TelephoneAreaID,AreaCode,Area,AreaName FROM d_TelephoneArea" + DbHelperMySQL.Where(strWhere));
        }

        public string GetPrevOrNextPrimaryKey(string table, string pkField, string currentId, string strWhere, string orderField, Enums.UpDownType type)
        {
            return DbHelperMySQL.GetPrevOrNextPrimaryKey(table, pkField, currentId, strWhere, orderField, type);
        }

        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            return DbHelperMySQL.PageSelect(Table, "TelephoneAreaID", PageSize, PageIndex, Where);
        }

        public int SelectCount(string Where)
        {
            return DbHelperMySQL.SelectCount(Table, Where);
        }
        #endregion  成员方法
    }
}
