/*
 * Plain data holder for one mobile number prefix. It maps the prefix to an area, an area name and
 * a carrier.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 手机号段归属地:d_MobilArea
    /// </summary>
    [Serializable]
    public class Mobilarea
    {
        public Mobilarea()
        { }
        #region Model
        /// <summary>
        /// Numeric key. Lookups by number go through HeadCode, which holds the first 7 digits, so
        /// an 11-digit number is cut to its first 7 digits before matching.
        /// </summary>
        public int MobilAreaID { get; set; }
        /// <summary>
        /// 号段(手机号前7位)
        /// </summary>
        public string HeadCode { get; set; }
        /// <summary>
        /// Area code text, with AreaName as its display name.
        /// </summary>
        public string Area { get; set; }
        /// <summary>
        /// 地区名称
        /// </summary>
        public string AreaName { get; set; }
        /// <summary>
        /// 运营商
        /// </summary>
        public string ISP { get; set; }
        #endregion Model
    }
}
