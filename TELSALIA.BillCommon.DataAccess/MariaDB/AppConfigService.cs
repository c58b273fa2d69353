/*
 * Reads one configuration value by key from d_AppConfig through a parameterised query and returns
 * it as text.
 */
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_AppConfig(系统配置，键值对)
    /// </summary>
    public class AppConfigService : IAppConfigService
    {
        #region  成员方法
        public string GetModel(string key)
        {
            object value = DbHelperMySQL.GetSingle("SELECT ConfigValue FROM d_AppConfig WHERE ConfigKey=@key", new MySqlParameter("@key", key));
            // A null result stays null; any other value is converted with ToString.
            return value == null ? null : value.ToString();
        }
        #endregion  成员方法
    }
}
