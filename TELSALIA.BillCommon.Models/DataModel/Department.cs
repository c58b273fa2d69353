/*
 * Plain data holder for one department. ParentDepartmentID links departments into a tree whose top
 * level has parent 0. Each department also carries monthly charge limit, use, balance and warning
 * fields.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 部门:d_Department
    /// </summary>
    [Serializable]
    public class Department
    {
        public Department()
        { }
        #region Model
        public int DepartmentID { get; set; }
        public string DepartmentName { get; set; }
        /// <summary>
        /// 上级部门ID,根为0
        /// </summary>
        public int ParentDepartmentID { get; set; }
        /// <summary>
        /// MonthChargeLimit, LimitPercent, MonthBalance and MonthChargeUse are decimals. The model
        /// does not keep them consistent with each other.
        /// </summary>
        public decimal MonthChargeLimit { get; set; }
        public decimal LimitPercent { get; set; }
        public decimal MonthBalance { get; set; }
        public decimal MonthChargeUse { get; set; }
        /// <summary>
        /// Int flags or levels for the limit and percent warnings.
        /// </summary>
        public int OperationWarning { get; set; }
        public int PercentWarning { get; set; }
        #endregion Model
    }
}
