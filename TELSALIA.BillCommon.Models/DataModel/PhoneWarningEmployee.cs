/*
 * Serializable record that links a row ID to an employee ID and carries that employee's extension
 * number with it.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 来电预警接收人:d_PhoneWarningEmployee
    /// </summary>
    [Serializable]
    public class PhoneWarningEmployee
    {
        public PhoneWarningEmployee()
        { }
        #region Model
        public int ID { get; set; }
        public int EmployeeID { get; set; }
        /// <summary>
        /// 分机号(取自员工，不在表中)
        /// </summary>
        public string ExtensionNum { get; set; }
        #endregion Model
    }
}
