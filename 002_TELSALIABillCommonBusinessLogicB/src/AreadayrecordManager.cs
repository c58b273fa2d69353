using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 区域日统计(d_Areadayrecord)
    /// </summary>
    public class AreadayrecordManager
    {
        private readonly IAreadayrecordService dal = (IAreadayrecordService)FactoryClass.CreateDataAccess("AreadayrecordService");
        public AreadayrecordManager()
        { }

        #region  Method
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Areadayrecord model, out string strReturn)
        {
            return dal.Add(model, out strReturn);
        }
        #endregion  Method
    }
}
