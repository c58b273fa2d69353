/*
 * Lists the area codes attached to charge schemes. It passes strWhere straight to the data-access
 * object and returns the DataTable unchanged. Column 0 holds ChargeSchemeID, so code that reads
 * columns by position depends on that order.
 */
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 资费方案包含的区号(d_Chargecontainarea)
    /// </summary>
    public class ChargecontainareaManager
    {
        private readonly IChargecontainareaService dal = (IChargecontainareaService)FactoryClass.CreateDataAccess("ChargecontainareaService");
        public ChargecontainareaManager()
        { }

        #region  Method
        /// <summary>
        /// 获得数据列表(第0列为 ChargeSchemeID)
        /// </summary>
        public DataTable GetDataTable(string strWhere)
        {
            return dal.GetDataTable(strWhere);
        }
        #endregion  Method
    }
}
