/*
 * Reads charge schemes from d_Chargescheme.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_Chargescheme(资费方案)
    /// </summary>
    public class ChargeschemeService : IChargeschemeService
    {
        #region  成员方法
        /// <summary>
        /// 条件带 WHERE 关键字(或为空串)，原样接在查询之后
        /// </summary>
        public DataTable GetDataTable(string strWhere)
        {
            // Unlike the other services, strWhere is appended raw. A bare condition without the
            // WHERE keyword would produce invalid SQL.
            return DbHelperMySQL.Query("SELECT * FROM d_Chargescheme " + strWhere);
        }
        #endregion  成员方法
    }
}
