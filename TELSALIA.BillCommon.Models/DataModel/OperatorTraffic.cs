using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 坐席话务量:d_OperatorTraffic
    /// </summary>
    [Serializable]
    public class OperatorTraffic
    {
        public OperatorTraffic()
        { }
        #region Model
        public int ID { get; set; }
        /// <summary>
        /// 接听总数
        /// </summary>
        public int AnswerCount { get; set; }
        /// <summary>
        /// 呼出总数
        /// </summary>
        public int CallOutCount { get; set; }
        /// <summary>
        /// 统计日期
        /// </summary>
        public string ReservedFile { get; set; }
        #endregion Model
    }
}
