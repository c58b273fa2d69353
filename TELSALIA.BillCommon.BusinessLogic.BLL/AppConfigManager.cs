/*
 * Reads single configuration values by key. The data-access object is created by name through
 * FactoryClass when the manager is constructed, and GetModel passes the key straight through and
 * returns the result unchanged.
 */
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 系统配置(d_AppConfig)
    /// </summary>
    public class AppConfigManager
    {
        private readonly IAppConfigService dal = (IAppConfigService)FactoryClass.CreateDataAccess("AppConfigService");
        public AppConfigManager()
        { }

        #region  Method
        /// <summary>
        /// 取配置值，没有该键时返回 null
        /// </summary>
        public string GetModel(string key)
        {
            return dal.GetModel(key);
        }
        #endregion  Method
    }
}
