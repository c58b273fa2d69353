using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 话务日统计(d_Calldayrecord)
    /// </summary>
    public class CalldayrecordManager
    {
        private readonly ICalldayrecordService dal = (ICalldayrecordService)FactoryClass.CreateDataAccess("CalldayrecordService");
        public CalldayrecordManager()
        { }

        #region  Method
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Calldayrecord model, out string strReturn)
        {
            return dal.Add(model, out strReturn);
        }
        #endregion  Method
    }
}
