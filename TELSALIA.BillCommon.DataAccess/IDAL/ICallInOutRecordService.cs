using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 来去电统计
    /// </summary>
    public interface ICallInOutRecordService
    {
        #region  成员方法
        int Add(CallInOutRecord model, out string strReturn);
        #endregion  成员方法
    }
}
