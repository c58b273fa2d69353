/*
 * Plain data holder for one call detail record. It holds the call length both as hh:mm:ss text and
 * as seconds. The direction, call type and traffic type are names, though their comments say the
 * table stores codes. It also carries employee, department, area, charge, recording and PBX source
 * fields.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 通话记录:d_CallRecord
    /// </summary>
    [Serializable]
    public class CallRecord
    {
        public CallRecord()
        { }
        #region Model
        /// <summary>
        /// Numeric key of the call row. Other models keep a CallRecordID of their own.
        /// </summary>
        public int CallRecordID { get; set; }
        /// <summary>
        /// 通话时长 hh:mm:ss
        /// </summary>
        public string CallDuration { get; set; }
        /// <summary>
        /// 通话时长(秒)
        /// </summary>
        public int Duration { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// A second decimal charge beside Charge. The model does not relate the two.
        /// </summary>
        public decimal Charge_1 { get; set; }
        public string TrunkNum { get; set; }
        /// <summary>
        /// 来电/去电/内线(库中代码 0/1/2)
        /// </summary>
        public string CallDirection { get; set; }
        /// <summary>
        /// The other party's number, with TrunkNum and ExtensionNum naming the local side.
        /// </summary>
        public string CallNumber { get; set; }
        /// <summary>
        /// 普通/转接/会议/未接(库中代码 0/1/2/3)
        /// </summary>
        public string CallType { get; set; }
        public string Area { get; set; }
        public string AreaName { get; set; }
        /// <summary>
        /// 话务类型名称(库中为代码)
        /// </summary>
        public string TelephoneTrafficType { get; set; }
        /// <summary>
        /// Charge for this call. Together with Duration (for example 125 seconds) it feeds the
        /// daily totals kept in Calldayrecord.
        /// </summary>
        public decimal Charge { get; set; }
        public string ExamineUser { get; set; }
        public string ExamineContent { get; set; }
        public int DepartmentID { get; set; }
        public string DepartmentName { get; set; }
        public int EmployeeID { get; set; }
        public string ExtensionNum { get; set; }
        public string EmployeeName { get; set; }
        /// <summary>
        /// CallDate is a DateTime, but StartTime and EndTime are plain strings, so time arithmetic
        /// needs parsing first.
        /// </summary>
        public DateTime CallDate { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        /// <summary>
        /// 录音ID
        /// </summary>
        public string RecordID { get; set; }
        /// <summary>
        /// 话费密码(列 CarryPassword)
        /// </summary>
        public string Password { get; set; }
        public int UploadState { get; set; }
        /// <summary>
        /// Held as text here and in the other statistics models, with SubfieldName as its display
        /// name.
        /// </summary>
        public string SubfieldID { get; set; }
        public string SubfieldName { get; set; }
        public string PBXBrand { get; set; }
        public string PBXModel { get; set; }
        public string ContactName { get; set; }
        /// <summary>
        /// NumberType is free text beside ContactName. The model does not constrain it.
        /// </summary>
        public string NumberType { get; set; }
        #endregion Model
    }
}
