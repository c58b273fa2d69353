/*
 * Plain data holder for incoming and outgoing call statistics per employee and department. It
 * keeps outgoing calls as a count, a duration and a charge. It splits incoming calls into missed
 * and answered, and adds the PBX source and upload state.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 来去电统计(每个非内线通话一行):d_CallInOutRecord
    /// </summary>
    [Serializable]
    public class CallInOutRecord
    {
        public CallInOutRecord()
        { }
        #region Model
        public int CallInOutRecordID { get; set; }
        /// <summary>
        /// Held as text here, while CallRecord.CallRecordID is an int, so a join between the two
        /// needs a conversion.
        /// </summary>
        public string CallRecordID { get; set; }
        public int EmployeeID { get; set; }
        public int DepartmentID { get; set; }
        public string EmployeeName { get; set; }
        public string DepartmentName { get; set; }
        /// <summary>
        /// The outgoing group is CallOutCount, CallOutDuration in seconds and CallOutCharge.
        /// Incoming calls have no charge field.
        /// </summary>
        public int CallOutCount { get; set; }
        /// <summary>
        /// 去电时长(秒)
        /// </summary>
        public int CallOutDuration { get; set; }
        public decimal CallOutCharge { get; set; }
        /// <summary>
        /// 来电未接数量
        /// </summary>
        public int CallInMissedCount { get; set; }
        /// <summary>
        /// The answered count pairs with CallInPickedUpDuration. The missed calls are counted only,
        /// with no duration.
        /// </summary>
        public int CallInPickedUpCount { get; set; }
        /// <summary>
        /// 来电已接时长(秒)
        /// </summary>
        public int CallInPickedUpDuration { get; set; }
        public DateTime RecordDate { get; set; }
        public int UploadState { get; set; }
        public string SubfieldID { get; set; }
        public string PBXBrand { get; set; }
        public string PBXModel { get; set; }
        #endregion Model
    }
}
