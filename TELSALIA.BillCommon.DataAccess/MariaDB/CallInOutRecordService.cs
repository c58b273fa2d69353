using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_CallInOutRecord(来去电统计)
    /// </summary>
    public class CallInOutRecordService : ICallInOutRecordService
    {
        private static readonly string[] Columns = DbHelperMySQL.Columns(typeof(CallInOutRecord), "CallInOutRecordID");

        #region  成员方法
        public int Add(CallInOutRecord model, out string strReturn)
        {
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.InsertSql("d_CallInOutRecord", Columns), DbHelperMySQL.Parameters(model));
        }
        #endregion  成员方法
    }
}
