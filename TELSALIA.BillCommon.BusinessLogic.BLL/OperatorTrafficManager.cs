/*
 * Passes OperatorTraffic inserts, condition-based deletes and filtered table queries to the
 * traffic data service that the data-access factory creates. It adds no checks or mapping of its
 * own.
 */
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
     /// <summary>
    /// OperatorTraffic
    /// </summary>
    public class OperatorTrafficManager
    {
        /// <summary>
        /// The service is created once for each manager instance. The cast throws if the returned
        /// object does not implement IOperatorTrafficService.
        /// </summary>
        private readonly IOperatorTrafficService dal = (IOperatorTrafficService)FactoryClass.CreateDataAccess("OperatorTrafficService");
        public OperatorTrafficManager()
        { }

        #region  BasicMethod
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(TELSALIA.BillCommon.Models.DataModel.OperatorTraffic model, out string strReturn)
        {
            return dal.Add(model, out strReturn);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            return dal.Delete(condition, out  strReturn);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetDataTable(string condition)
        {
          return dal.GetDataTable(condition);
        }
       
        #endregion  BasicMethod
    }
}
