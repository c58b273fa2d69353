/*
 * Plain data holder for one row of the per-area daily statistics. It groups a call count, a
 * duration and a charge by area, call direction, PBX brand and model, and record date.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 区域日统计:d_Areadayrecord
    /// </summary>
    [Serializable]
    public class Areadayrecord
    {
        public Areadayrecord()
        { }
        #region Model
        public int AreaDayRecordID { get; set; }
        /// <summary>
        /// CallCount, CallDuration and CallCharge form one group. CallDurationFormat gives the same
        /// length as text, for example 3725 seconds is 01:02:05.
        /// </summary>
        public int CallCount { get; set; }
        /// <summary>
        /// 通话时长(秒)
        /// </summary>
        public int CallDuration { get; set; }
        public decimal CallCharge { get; set; }
        /// <summary>
        /// An int state kept per row. The model does not define what its values mean.
        /// </summary>
        public int UploadState { get; set; }
        /// <summary>
        /// 呼叫方向(来电/去电/内线 文字)
        /// </summary>
        public string CallDirection { get; set; }
        public string SubfieldID { get; set; }
        public string PBXBrand { get; set; }
        public string PBXModel { get; set; }
        /// <summary>
        /// hh:mm:ss
        /// </summary>
        public string CallDurationFormat { get; set; }
        public string AreaName { get; set; }
        public string Area { get; set; }
        /// <summary>
        /// Stored as a full DateTime. A model whose date is never set keeps DateTime.MinValue.
        /// </summary>
        public DateTime RecordDate { get; set; }
        #endregion Model
    }
}
