/*
 * Write side of the incoming/outgoing call statistics. Add hands a CallInOutRecord to the
 * data-access object that FactoryClass creates, and returns its int result with any message in
 * strReturn. CallnumdayrecordManager queries through the same service type.
 */
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 来去电统计(d_CallInOutRecord)
    /// </summary>
    public class CallInOutRecordManager
    {
        private readonly ICallInOutRecordService dal = (ICallInOutRecordService)FactoryClass.CreateDataAccess("CallInOutRecordService");
        public CallInOutRecordManager()
        { }

        #region  Method
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(CallInOutRecord model, out string strReturn)
        {
            return dal.Add(model, out strReturn);
        }
        #endregion  Method
    }
}
