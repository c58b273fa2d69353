using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 系统配置
    /// </summary>
    public interface IAppConfigService
    {
        #region  成员方法
        /// <summary>
        /// 取配置值，没有该键时返回 null
        /// </summary>
        string GetModel(string key);
        #endregion  成员方法
    }
}
