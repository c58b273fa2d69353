/*
 * Plain data holder for one employee's daily call statistics. For each traffic category it keeps a
 * count, a duration and a charge: local, internal, HMT, international, IP, local voice, local
 * internet, 400/800, other, inside and a total. It also keeps 24 hourly call counts keyed by start
 * hour, the record year, month and date, and the employee, department, extension and PBX identity
 * fields.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 话务日统计(每个员工每天):d_Calldayrecord
    /// </summary>
    [Serializable]
    public class Calldayrecord
    {
        public Calldayrecord()
        { }
        #region Model
        public int CallDayRecordID { get; set; }
        /// <summary>
        /// Each category uses the same pattern of names: Count, Duration in seconds and a decimal
        /// Charge. Adding a category means adding all three.
        /// </summary>
        public int LocalCount { get; set; }
        /// <summary>
        /// 秒
        /// </summary>
        public int LocalDuration { get; set; }
        public decimal LocalCharge { get; set; }
        public int InternalCount { get; set; }
        public int InternalDuration { get; set; }
        public decimal InternalCharge { get; set; }
        public int HMTCount { get; set; }
        public int HMTDuration { get; set; }
        public decimal HMTCharge { get; set; }
        public int InternationalCount { get; set; }
        public int InternationalDuration { get; set; }
        public decimal InternationalCharge { get; set; }
        public int IPCount { get; set; }
        public int IPDuration { get; set; }
        public decimal IPCharge { get; set; }
        public int LocalVoiceCount { get; set; }
        public int LocalVoiceDuration { get; set; }
        public decimal LocalVoiceCharge { get; set; }
        public int LocalInternetCount { get; set; }
        public int LocalInternetDuration { get; set; }
        public decimal LocalInternetCharge { get; set; }
        /// <summary>
        /// 本地400/800
        /// </summary>
        public int Count400800 { get; set; }
        public int Duration400800 { get; set; }
        public decimal Charge400800 { get; set; }
        public int OtherCount { get; set; }
        public int OtherDuration { get; set; }
        public decimal OtherCharge { get; set; }
        public int InsideCount { get; set; }
        public int InsideDuration { get; set; }
        public decimal InsideCharge { get; set; }
        /// <summary>
        /// The total group sits beside the category groups. This model does not compute it, so it
        /// holds whatever the writer stored.
        /// </summary>
        public int TotalCount { get; set; }
        public int TotalDuration { get; set; }
        public decimal TotalCharge { get; set; }
        /// <summary>
        /// 按开始时间的小时计数:One 为0点,TwentyFour 为23点
        /// </summary>
        public int One { get; set; }
        public int Two { get; set; }
        public int Three { get; set; }
        public int Four { get; set; }
        public int Five { get; set; }
        public int Six { get; set; }
        public int Seven { get; set; }
        public int Eight { get; set; }
        public int Nine { get; set; }
        public int Ten { get; set; }
        public int Eleven { get; set; }
        public int Twelve { get; set; }
        public int Thirteen { get; set; }
        public int Fourteen { get; set; }
        public int Fifteen { get; set; }
        public int Sixteen { get; set; }
        public int Seventeen { get; set; }
        public int Eighteen { get; set; }
        public int Nineteen { get; set; }
        public int Twenty { get; set; }
        public int TwentyOne { get; set; }
        public int TwentyTwo { get; set; }
        public int TwentyThree { get; set; }
        public int TwentyFour { get; set; }
        /// <summary>
        /// Year and month are kept apart from RecordDate so queries can group by them without date
        /// functions.
        /// </summary>
        public int RecordYear { get; set; }
        public int RecordMonth { get; set; }
        public DateTime RecordDate { get; set; }
        /// <summary>
        /// 通话记录ID
        /// </summary>
        public int UploadState { get; set; }
        /// <summary>
        /// SubfieldID, PBXBrand and PBXModel identify which site and PBX the counts came from.
        /// </summary>
        public string SubfieldID { get; set; }
        public string PBXBrand { get; set; }
        public string PBXModel { get; set; }
        public int EmployeeID { get; set; }
        public int DepartmentID { get; set; }
        public string ExtensionNum { get; set; }
        public string EmployeeName { get; set; }
        public string DepartmentName { get; set; }
        /// <summary>
        /// Held beside the extension number and employee name, and separate from EmployeeID.
        /// </summary>
        public string CarryPassword { get; set; }
        /// <summary>
        /// 呼叫方向代码:0 来电,1 去电,2 内线
        /// </summary>
        public string CallDirection { get; set; }
        #endregion Model
    }
}
