/*
 * Declares a single query for the area codes a tariff scheme contains, returning matching rows as
 * a DataTable.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 资费方案包含的区号
    /// </summary>
    public interface IChargecontainareaService
    {
        #region  成员方法
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
