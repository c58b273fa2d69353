using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 挂机短信发送记录:d_HangUpSmsSendRecord
    /// </summary>
    [Serializable]
    public class HangUpSmsSendRecord
    {
        public HangUpSmsSendRecord()
        { }
        #region Model
        public int HangUpSmsSendRecordID { get; set; }
        /// <summary>
        /// 分机号
        /// </summary>
        public string ExtensionNum { get; set; }
        /// <summary>
        /// 接收短信的号码
        /// </summary>
        public string CallNumber { get; set; }
        /// <summary>
        /// 呼叫方向:来电/去电/未接
        /// </summary>
        public string CallDirection { get; set; }
        public string MsgContent { get; set; }
        /// <summary>
        /// 短信条数
        /// </summary>
        public int MsgCount { get; set; }
        /// <summary>
        /// 发送时间
        /// </summary>
        public string SendDate { get; set; }
        /// <summary>
        /// 发送结果:0 成功
        /// </summary>
        public int SendResult { get; set; }
        #endregion Model
    }
}
