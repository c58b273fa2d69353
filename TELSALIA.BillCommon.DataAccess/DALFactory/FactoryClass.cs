/*
 * Creates data-access objects by reflection. It appends the service name to the MariaDB namespace,
 * finds that type in this assembly, and returns a new instance from its parameterless constructor
 * on every call.
 */
using System;

namespace TELSALIA.BillCommon.DataAccess.DALFactory
{
    /// <summary>
    /// 数据访问对象工厂:按服务名创建 MariaDB 实现类的新实例
    /// </summary>
    public static class FactoryClass
    {
        private const string ImplementationNamespace = "TELSALIA.BillCommon.DataAccess.MariaDB.";

        /// <summary>
        /// 创建数据访问对象，如 CreateDataAccess("AdministratorSetService")
        /// </summary>
        public static object CreateDataAccess(string className)
        {
            // Passing true makes an unknown name throw TypeLoadException rather than return null.
            Type type = typeof(FactoryClass).Assembly.GetType(ImplementationNamespace + className, true);
            return Activator.CreateInstance(type);
        }
    }
}
