/*
 * Serializable record of one special communication setup. It holds an ID and a name, the library
 * named by CommunDll, a parameter string, and the switch brand and model it is tied to.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 特殊通讯参数:d_SpecialCommunParam
    /// </summary>
    [Serializable]
    public class Specialcommunparam
    {
        public Specialcommunparam()
        { }
        #region Model
        public int SpecialCommunParamID { get; set; }
        public string CommunName { get; set; }
        /// <summary>
        /// 通讯动态库名
        /// </summary>
        public string CommunDll { get; set; }
        public string CommunParam { get; set; }
        /// <summary>
        /// 交换机品牌
        /// </summary>
        public string Brand { get; set; }
        /// <summary>
        /// 交换机型号
        /// </summary>
        public string Mode { get; set; }
        #endregion Model
    }
}
