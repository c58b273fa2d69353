/*
 * Read side of the incoming/outgoing call statistics, using the same ICallInOutRecordService that
 * CallInOutRecordManager writes through. One method returns a per-employee summary table and the
 * other returns the raw records as objects. The two take their conditions in different forms, so
 * each caller must match its method.
 */
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 来去电统计查询;读取 CallInOutRecordManager 写入的 d_CallInOutRecord 表
    /// </summary>
    public class CallnumdayrecordManager
    {
        private readonly ICallInOutRecordService dal = (ICallInOutRecordService)FactoryClass.CreateDataAccess("CallInOutRecordService");
        public CallnumdayrecordManager()
        { }

        #region  Method
        /// <summary>
        /// 来去电号码话务统计，按员工汇总：ROWNUM(文本),EmployeeID,EmployeeName,DepartmentName,CallOutCount,CallOutDuration(秒),CallOutCharge,
        /// CallInMissedCount,CallInPickedUpCount,CallInPickedUpDuration(秒)
        /// </summary>
        /// <param name="whereClause">条件，带 where 关键字，如 " where 1=1 and RecordDate>=…"</param>
        public DataTable GetDataTableComeAndGoBLL(string whereClause)
        {
            // whereClause must begin with the where keyword itself, unlike strWhere in
            // DataTableToInOutList.
            return dal.GetDataTableComeAndGo(whereClause);
        }

        /// <summary>
        /// 来去电统计记录列表
        /// </summary>
        /// <param name="strWhere">条件(不带 where)</param>
        public List<CallInOutRecord> DataTableToInOutList(string strWhere)
        {
            return dal.GetModelList(strWhere);
        }
        #endregion  Method
    }
}
