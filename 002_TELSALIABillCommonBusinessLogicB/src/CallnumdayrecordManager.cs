namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 来去电统计查询;读取 CallInOutRecordManager 写入的 d_CallInOutRecord 表
    /// </summary>
    public class CallnumdayrecordManager
    {
        public CallnumdayrecordManager()
        { }
    }
}
