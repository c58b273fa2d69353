/*
 * Serializable record of extra switch parameters: an ID, the brand and model they belong to, and
 * the parameters themselves as a single string.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 特殊交换机参数:d_SpecialPbxParam
    /// </summary>
    [Serializable]
    public class Specialpbxparam
    {
        public Specialpbxparam()
        { }
        #region Model
        public int SpecialPbxParamID { get; set; }
        /// <summary>
        /// 交换机品牌
        /// </summary>
        public string Brand { get; set; }
        /// <summary>
        /// 交换机型号
        /// </summary>
        public string Mode { get; set; }
        public string PbxParam { get; set; }
        #endregion Model
    }
}
