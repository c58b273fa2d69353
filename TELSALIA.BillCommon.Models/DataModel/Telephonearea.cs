/*
 * Serializable record of one dialling area. It holds an ID, the area code kept as text so its
 * leading zero survives, Area, and the area's name.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 电话区号:d_TelephoneArea
    /// </summary>
    [Serializable]
    public class Telephonearea
    {
        public Telephonearea()
        { }
        #region Model
        public int TelephoneAreaID { get; set; }
        /// <summary>
        /// 区号(3-6位，以0开头)
        /// </summary>
        public string AreaCode { get; set; }
        public string Area { get; set; }
        /// <summary>
        /// 地区名称
        /// </summary>
        public string AreaName { get; set; }
        #endregion Model
    }
}
