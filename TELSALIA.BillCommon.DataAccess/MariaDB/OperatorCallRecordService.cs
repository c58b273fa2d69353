/*
 * Writes and reads operator call records in d_OperatorCallRecord, one row per call, holding
 * number, area, extension, staff fields, call date, start and end times and duration. Writes go
 * through DbHelperMySQL.Execute with fifteen named parameters built by
 * DbHelperMySQL.Parameters(model). Reads, paging and counting pass a caller condition string along
 * with the table name. There is no delete here.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_OperatorCallRecord
    /// </summary>
    public class OperatorCallRecordService : IOperatorCallRecordService
    {
        private const string Table = "d_OperatorCallRecord";

        #region  成员方法
        public int Add(OperatorCallRecord model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_OperatorCallRecord(CallNumber,Operating,Area,AreaName,CallMethod,CallID,ReservedFile,ExtensionNum,JobNum,TrueName,CallType,CallDate,StartTime,EndTime,CallDuration) VALUES(@CallNumber,@Operating,@Area,@AreaName,@CallMethod,@CallID,@ReservedFile,@ExtensionNum,@JobNum,@TrueName,@CallType,@CallDate,@StartTime,@EndTime,@CallDuration)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(OperatorCallRecord model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_OperatorCallRecord SET CallNumber=@CallNumber,Operating=@Operating,Area=@Area,AreaName=@AreaName,CallMethod=@CallMethod,CallID=@CallID,ReservedFile=@ReservedFile,ExtensionNum=@ExtensionNum,JobNum=@JobNum,TrueName=@TrueName,CallType=@CallType,CallDate=@CallDate,StartTime=@StartTime,EndTime=@EndTime,CallDuration=@CallDuration WHERE ID=@ID",
                DbHelperMySQL.Parameters(model));
        }

        public DataTable GetDataTable(string condition)
        {
            return DbHelperMySQL.GetDataTable(Table, condition);
        }

        /// <summary>
        /// PageSize is handed over before PageIndex, with ID as the key column argument.
        /// </summary>
        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            return DbHelperMySQL.PageSelect(Table, "ID", PageSize, PageIndex, Where);
        }

        public int SelectCount(string Where)
        {
            return DbHelperMySQL.SelectCount(Table, Where);
        }
        #endregion  成员方法
    }
}
