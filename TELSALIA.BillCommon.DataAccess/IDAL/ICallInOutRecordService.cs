/*
 * Contract for the incoming/outgoing call statistics. CallInOutRecordManager writes through it and
 * CallnumdayrecordManager reads through it.
 */
using System.Collections.Generic;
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
        /// <summary>
        /// 按员工汇总来去电，whereClause 带 where 关键字
        /// </summary>
        DataTable GetDataTableComeAndGo(string whereClause);
        /// <summary>
        /// Here strWhere has no where keyword, unlike whereClause in GetDataTableComeAndGo.
        /// </summary>
        List<CallInOutRecord> GetModelList(string strWhere);
        #endregion  成员方法
    }
}
