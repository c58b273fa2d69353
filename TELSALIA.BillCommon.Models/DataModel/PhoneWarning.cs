/*
 * Plain data holder for one call warning setting. It holds an on/off flag, an interval and a
 * count, popup and degrade settings, a warning type and a reserved text field.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 来电预警配置:d_PhoneWarning
    /// </summary>
    [Serializable]
    public class PhoneWarning
    {
        public PhoneWarning()
        { }
        #region Model
        /// <summary>
        /// Key of the setting row. Named in lower case.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public int IsStart { get; set; }
        /// <summary>
        /// 间隔
        /// </summary>
        public int Intervals { get; set; }
        /// <summary>
        /// 次数
        /// </summary>
        public int Times { get; set; }
        /// <summary>
        /// Int settings held beside IsStart and FJDegrade. The model does not define their values.
        /// </summary>
        public int JFPopup { get; set; }
        public int HWTPopup { get; set; }
        /// <summary>
        /// 分机降级
        /// </summary>
        public int FJDegrade { get; set; }
        /// <summary>
        /// An int code. Its values are not defined here.
        /// </summary>
        public int WarningType { get; set; }
        /// <summary>
        /// Free text column with no meaning defined by this model.
        /// </summary>
        public string ReservedFile { get; set; }
        #endregion Model
    }
}
