using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 区域日统计
    /// </summary>
    public interface IAreadayrecordService
    {
        #region  成员方法
        int Add(Areadayrecord model, out string strReturn);
        #endregion  成员方法
    }
}
