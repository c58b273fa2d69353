/*
 * Plain data holder for one employee or extension. It combines identity fields, monthly and
 * single-call charge limits with warning flags, and room check-in/check-out fields. It also holds
 * voicemail and recording settings, payment fields, and strings whose comments say they hold
 * 'true' or 'false' as text.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 员工(分机):d_Employee
    /// </summary>
    [Serializable]
    public class Employee
    {
        public Employee()
        { }
        #region Model
        public int EmployeeID { get; set; }
        /// <summary>
        /// A decimal percent, used with MonthChargeLimit, MonthChargeUse and MonthBalance.
        /// </summary>
        public decimal MonthLimitPercent { get; set; }
        public decimal SingleChargeLimit { get; set; }
        public decimal MonthBalance { get; set; }
        /// <summary>
        /// These hour limits are typed as DateTime, not as numbers.
        /// </summary>
        public DateTime SingleCallOutHour { get; set; }
        public DateTime SingleCallInHour { get; set; }
        public int MonthPercentWarning { get; set; }
        public int MonthLimitWarning { get; set; }
        public int SingleLimitWarning { get; set; }
        public int CallOutHourWarning { get; set; }
        public int CallInHourWarning { get; set; }
        public int DepartmentID { get; set; }
        public decimal MonthChargeUse { get; set; }
        public string ExtensionNum { get; set; }
        public string EmployeeNumber { get; set; }
        public string EmployeeName { get; set; }
        public int Sex { get; set; }
        public string Email { get; set; }
        public string CarryPassword { get; set; }
        public decimal MonthChargeLimit { get; set; }
        /// <summary>
        /// Int flags, not bool, so they are compared with numbers.
        /// </summary>
        public int ISHandleCDR { get; set; }
        public int ISDowngrade { get; set; }
        public string ExtensionGrade { get; set; }
        /// <summary>
        /// 线路
        /// </summary>
        public string ExtensionAisle { get; set; }
        public string RoomState { get; set; }
        /// <summary>
        /// Non-nullable DateTime fields, so an unset check-in, check-out or wake date reads as
        /// DateTime.MinValue, not null.
        /// </summary>
        public DateTime CheckInDate { get; set; }
        public decimal Charge { get; set; }
        public DateTime CheckOutDate { get; set; }
        public DateTime WakeDate { get; set; }
        /// <summary>
        /// 保留字段(PBX名称)
        /// </summary>
        public string ReservedFile { get; set; }
        /// <summary>
        /// PaymentMode is an int code, and MonthlyRent is the decimal amount beside it.
        /// </summary>
        public int PaymentMode { get; set; }
        public decimal MonthlyRent { get; set; }
        /// <summary>
        /// Int limits per traffic group, alongside the DateTime-typed SingleCallOutHour and
        /// SingleCallInHour.
        /// </summary>
        public int LOCALHour { get; set; }
        public int INTERNALHour { get; set; }
        public int INTERNATIONALHour { get; set; }
        public decimal BalanceWarning { get; set; }
        public string VoicemailPassWord { get; set; }
        public string EmployeePassWord { get; set; }
        public string LanguageType { get; set; }
        /// <summary>
        /// 分机类型:办公/客房
        /// </summary>
        public string ExtensionType { get; set; }
        /// <summary>
        /// 'true'/'false'
        /// </summary>
        public string TeamNumber { get; set; }
        public string CallNumber { get; set; }
        /// <summary>
        /// 'true'/'false'
        /// </summary>
        public string IsRecording { get; set; }
        /// <summary>
        /// 0 查询全部录音
        /// </summary>
        public int QueryType { get; set; }
        /// <summary>
        /// 10 自动录音,11 手动
        /// </summary>
        public int RecordingType { get; set; }
        /// <summary>
        /// Text here, while ContactsList keeps a similar grouping value in ReservedFile.
        /// </summary>
        public string QueueWeight { get; set; }
        /// <summary>
        /// A decimal charge, separate from Charge.
        /// </summary>
        public decimal MessageCharge { get; set; }
        #endregion Model
    }
}
