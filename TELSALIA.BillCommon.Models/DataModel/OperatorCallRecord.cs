using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 坐席通话记录:d_OperatorCallRecord
    /// </summary>
    [Serializable]
    public class OperatorCallRecord
    {
        public OperatorCallRecord()
        { }
        #region Model
        public int ID { get; set; }
        /// <summary>
        /// 外呼号码
        /// </summary>
        public string CallNumber { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string Operating { get; set; }
        /// <summary>
        /// 归属地
        /// </summary>
        public string Area { get; set; }
        public string AreaName { get; set; }
        /// <summary>
        /// 外呼方式
        /// </summary>
        public string CallMethod { get; set; }
        public string CallID { get; set; }
        public string ReservedFile { get; set; }
        /// <summary>
        /// 坐席号码
        /// </summary>
        public string ExtensionNum { get; set; }
        /// <summary>
        /// 坐席工号
        /// </summary>
        public string JobNum { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string TrueName { get; set; }
        public string CallType { get; set; }
        /// <summary>
        /// 通话时间
        /// </summary>
        public DateTime CallDate { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        /// <summary>
        /// 通话时长(秒)
        /// </summary>
        public string CallDuration { get; set; }
        #endregion Model
    }
}
