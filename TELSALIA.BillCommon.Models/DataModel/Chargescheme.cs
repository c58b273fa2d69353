/*
 * Plain data holder for one charge scheme rule. It ties an area, operator, call direction, head
 * code and target number to a traffic type. All codes are held as strings.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 资费方案:d_Chargescheme
    /// </summary>
    [Serializable]
    public class Chargescheme
    {
        public Chargescheme()
        { }
        #region Model
        public int ChargeSchemeID { get; set; }
        public string Area { get; set; }
        public int OperatorID { get; set; }
        public string CallDirection { get; set; }
        public string HeadCode { get; set; }
        public string TargetNum { get; set; }
        /// <summary>
        /// Held as text. The enum note in Enums says the database keeps the numeric value of
        /// TELEPHONETRAFFICTYPE_CHINESE for this type.
        /// </summary>
        public string TelephoneTrafficType { get; set; }
        public string Remark { get; set; }
        #endregion Model
    }
}
