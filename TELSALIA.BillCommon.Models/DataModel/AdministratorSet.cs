/*
 * Plain data holder for one operator account row. Its properties match the d_AdministratorSet
 * columns, and it has no logic of its own.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 管理员(操作员)账号:d_AdministratorSet
    /// </summary>
    [Serializable]
    public class AdministratorSet
    {
        public AdministratorSet()
        { }
        #region Model
        /// <summary>
        /// Numeric key. UserName is the login name, and AdministratorName is a separate display
        /// field.
        /// </summary>
        public int AdministratorID { get; set; }
        /// <summary>
        /// 登录名
        /// </summary>
        public string UserName { get; set; }
        public string AdministratorName { get; set; }
        public string ContactInformation { get; set; }
        /// <summary>
        /// Held as plain text in the model, so any comparison with it is a direct string
        /// comparison.
        /// </summary>
        public string PassWord { get; set; }
        /// <summary>
        /// 查询权限
        /// </summary>
        public string QueryRight { get; set; }
        public string Remark { get; set; }
        #endregion Model
    }
}
