/*
 * Stores and edits d_LocalStorage rows, each holding a StoragePath and a ReservedFile value,
 * through three single calls to DbHelperMySQL. The Table constant is used only by Select.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_LocalStorage
    /// </summary>
    public class LocalStorageService : ILocalStorageService
    {
        private const string Table = "d_LocalStorage";

        #region  成员方法
        public int ADD(LocalStorage localStorage, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_LocalStorage(StoragePath,ReservedFile) VALUES(@StoragePath,@ReservedFile)",
                DbHelperMySQL.Parameters(localStorage));
        }

        public DataTable Select(string where)
        {
            return DbHelperMySQL.GetDataTable(Table, where);
        }

        public int Update(LocalStorage localStorage, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_LocalStorage SET StoragePath=@StoragePath,ReservedFile=@ReservedFile WHERE ID=@ID",
                DbHelperMySQL.Parameters(localStorage));
        }
        #endregion  成员方法
    }
}
