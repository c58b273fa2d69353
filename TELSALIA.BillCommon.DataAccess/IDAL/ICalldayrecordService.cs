using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 话务日统计
    /// </summary>
    public interface ICalldayrecordService
    {
        #region  成员方法
        int Add(Calldayrecord model, out string strReturn);
        #endregion  成员方法
    }
}
