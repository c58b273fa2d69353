/*
 * Serializable holder for the software's main settings, which here carry only the login name.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 软件主设置:d_SoftMainSet
    /// </summary>
    [Serializable]
    public class Softset
    {
        public Softset()
        { }
        #region Model
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName { get; set; }
        #endregion Model
    }
}
