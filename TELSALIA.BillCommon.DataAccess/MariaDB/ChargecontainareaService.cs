/*
 * Reads which telephone area codes belong to which charge scheme in d_Chargecontainarea.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_Chargecontainarea(资费方案包含的区号)
    /// </summary>
    public class ChargecontainareaService : IChargecontainareaService
    {
        #region  成员方法
        public DataTable GetDataTable(string strWhere)
        {
            // Returns only the scheme and area ID columns. The condition takes no WHERE keyword,
            // and a blank condition returns all rows.
            return DbHelperMySQL.Query("SELECT ChargeSchemeID,TelephoneAreaID FROM d_Chargecontainarea" + DbHelperMySQL.Where(strWhere));
        }
        #endregion  成员方法
    }
}
