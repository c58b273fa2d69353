/*
 * Records agent call entries and reads them back. Inserts, updates, filtered queries and paged
 * selects go to the call-record data service. GetOperatorCallRecords turns a query table into
 * OperatorCallRecord objects; numbers and dates are parsed there and the other columns are kept as
 * text.
 */
using System;
using System.Collections.Generic;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 坐席通话
    /// </summary>
    public class OperatorCallRecordManager
    {
        /// <summary>
        /// The cast throws if the returned object does not implement IOperatorCallRecordService.
        /// </summary>
        private readonly IOperatorCallRecordService dal = (IOperatorCallRecordService)FactoryClass.CreateDataAccess("OperatorCallRecordService");
        public OperatorCallRecordManager()
        { }

        #region  BasicMethod
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(OperatorCallRecord model, out string strReturn)
        {
            return dal.Add(model, out strReturn);
        }
        public int Update(OperatorCallRecord model, out string strReturn)
        {
            return dal.Update(model, out strReturn);
        }
        
        public List<OperatorCallRecord> GetOperatorCallRecords(string condition)
        {
            // The condition reaches the data layer unchanged. A null table from it gives an empty
            // list.
            DataTable dt = dal.GetDataTable(condition);
            List<OperatorCallRecord> records = new List<OperatorCallRecord>();
            if (dt != null)
            {
                OperatorCallRecord operatorCallRecord;
                foreach (DataRow dr in dt.Rows)
                {
                    operatorCallRecord = new OperatorCallRecord();
                    // ID and CallDate are parsed only when their cells are non-empty, and DBNull
                    // reads as empty, so blank cells leave the model's defaults. Text that does
                    // not parse makes int.Parse or DateTime.Parse throw.
                    if (dr["ID"].ToString() != "")
                    {
                        operatorCallRecord.ID = int.Parse(dr["ID"].ToString());
                    }
                    operatorCallRecord.CallNumber = dr["CallNumber"].ToString(); //** 外呼号码
                    operatorCallRecord.Operating = dr["Operating"].ToString(); //** 操作员
                    operatorCallRecord.Area = dr["Area"].ToString();//** 归属地
                    operatorCallRecord.AreaName = dr["AreaName"].ToString();//** 归属地
                    operatorCallRecord.CallMethod = dr["CallMethod"].ToString(); //** 外呼方式
                    operatorCallRecord.CallID = dr["CallID"].ToString(); //** callid
                    operatorCallRecord.ReservedFile = dr["ReservedFile"].ToString(); //**这是呼入呼出转坐席时保存的 呼入的pacode ，呼出的pbv
                    operatorCallRecord.ExtensionNum = dr["ExtensionNum"].ToString(); //** 控件坐席号码
                    operatorCallRecord.JobNum = dr["JobNum"].ToString(); //*** 坐席工号
                    operatorCallRecord.TrueName = dr["TrueName"].ToString(); //* 姓名
                    operatorCallRecord.CallType = dr["CallType"].ToString(); //* 时间区间18:00-08:00,08:00-12:30,12:30-18:00 外呼t+，大于18：00当天通话小于明天8：00，归类到明天
                 
                    if (dr["CallDate"].ToString() != "")
                    {
                        // DateTime.Parse uses the current culture, so the stored text must be in a
                        // form that culture accepts.
                        operatorCallRecord.CallDate = DateTime.Parse(dr["CallDate"].ToString()); //** 通话时间
                    }
                    // StartTime, EndTime and CallDuration stay as the table's text, with no
                    // parsing or checks.
                    operatorCallRecord.StartTime = dr["StartTime"].ToString(); //** 开始时间
                    operatorCallRecord.EndTime = dr["EndTime"].ToString(); //*** 结束时间
                    operatorCallRecord.CallDuration = dr["CallDuration"].ToString(); //** 通话时长s

                    records.Add(operatorCallRecord);
                }
            }
            return records;
        }

        /// <summary>
        /// Returns the raw table for the same condition, without the mapping done above.
        /// </summary>
        public DataTable GetDataTable(string condition)
        {
            return dal.GetDataTable(condition);
        }
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // The paging arguments pass through unchanged. SelectCount takes the same kind of
            // Where string, so a caller can size the pages from it.
            return dal.PageSelect(PageIndex, PageSize, Where);
        }
        public int SelectCount(string Where)
        {
            return dal.SelectCount(Where);
        }
        #endregion  BasicMethod
    }
}
