/*
 * Contract for the area daily statistics. Add stores a record, and GetDataTable returns the
 * per-area summary that AreadayrecordManager then formats.
 */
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
        /// <summary>
        /// 按地区汇总(CallDurationFormat 为空，由调用方填写)
        /// </summary>
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
