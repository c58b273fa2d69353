/*
 * Plain data holder for one recording row. It holds the file name, both parties, port and service
 * IDs, the start and expiry timestamps, and the duration.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 录音记录:d_OrkTape(录音系统 Oreka 的 orktape 表结构)
    /// </summary>
    [Serializable]
    public class OrkTape
    {
        public OrkTape()
        { }
        #region Model
        /// <summary>
        /// Port_id and Service_id at the end are plain ints, not object references.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// An int code. The model does not define its values.
        /// </summary>
        public int Direction { get; set; }
        /// <summary>
        /// A long, unlike the int durations in the call statistics models.
        /// </summary>
        public long Duration { get; set; }
        /// <summary>
        /// Non-nullable, so an unset expiry reads as DateTime.MinValue.
        /// </summary>
        public DateTime ExpiryTimestamp { get; set; }
        public string Filename { get; set; }
        public string LocalEntryPoint { get; set; }
        public string LocalParty { get; set; }
        public string PortName { get; set; }
        public string RemoteParty { get; set; }
        public DateTime Timestamp { get; set; }
        public int Port_id { get; set; }
        public int Service_id { get; set; }
        #endregion Model
    }
}
