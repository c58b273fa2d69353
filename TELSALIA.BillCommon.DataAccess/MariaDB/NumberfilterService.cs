/*
 * Keeps number filter rules in d_NumberFilter and edits and reads them through DbHelperMySQL. Each
 * rule holds HeadNum, NumLength, DelLength, CallDirection, ChangeNum, TrunkNum and UsingPbxID. The
 * write methods take strReturn by ref but hand it on as out, so whenever the helper returns, the
 * caller's incoming value has been replaced. Paging and counting use the Table constant, while
 * GetPrevOrNextPrimaryKey works on whichever table the caller names.
 */
using System.Data;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_NumberFilter
    /// </summary>
    public class NumberfilterService : INumberfilterService
    {
        private const string Table = "d_NumberFilter";

        #region  成员方法
        public bool Exists(int NumberFilterID)
        {
            return DbHelperMySQL.Exists(Table, "NumberFilterID", NumberFilterID);
        }

        public int Add(Numberfilter model, ref string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_NumberFilter(HeadNum,NumLength,DelLength,CallDirection,ChangeNum,TrunkNum,UsingPbxID) VALUES(@HeadNum,@NumLength,@DelLength,@CallDirection,@ChangeNum,@TrunkNum,@UsingPbxID)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(Numberfilter model, ref string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_NumberFilter SET HeadNum=@HeadNum,NumLength=@NumLength,DelLength=@DelLength,CallDirection=@CallDirection,ChangeNum=@ChangeNum,TrunkNum=@TrunkNum,UsingPbxID=@UsingPbxID WHERE NumberFilterID=@NumberFilterID",
                DbHelperMySQL.Parameters(model));
        }

        public int Delete(string condition, ref string strReturn)
        {
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public Numberfilter GetModel(int NumberFilterID)
        {
            return DbHelperMySQL.GetModel<Numberfilter>("SELECT * FROM d_NumberFilter WHERE NumberFilterID=@id", new MySqlParameter("@id", NumberFilterID));
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }

        public string GetPrevOrNextPrimaryKey(string table, string pkField, string currentId, string strWhere, string orderField, Enums.UpDownType type)
        {
            return DbHelperMySQL.GetPrevOrNextPrimaryKey(table, pkField, currentId, strWhere, orderField, type);
        }

        public object GetObject(string filedName, string condition, string orderField)
        {
            return DbHelperMySQL.GetObject(Table, filedName, condition, orderField);
        }

        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // The page size goes before the page index in this call, the reverse of this method's
            // signature, with NumberFilterID as the key column argument.
            return DbHelperMySQL.PageSelect(Table, "NumberFilterID", PageSize, PageIndex, Where);
        }

        public int SelectCount(string Where)
        {
            return DbHelperMySQL.SelectCount(Table, Where);
        }
        #endregion  成员方法
    }
}
