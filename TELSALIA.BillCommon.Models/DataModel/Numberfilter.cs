using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 号码过滤规则:d_NumberFilter
    /// </summary>
    [Serializable]
    public class Numberfilter
    {
        public Numberfilter()
        { }
        #region Model
        public int NumberFilterID { get; set; }
        /// <summary>
        /// 号码头
        /// </summary>
        public string HeadNum { get; set; }
        /// <summary>
        /// 号码长度
        /// </summary>
        public int NumLength { get; set; }
        /// <summary>
        /// 删除位数
        /// </summary>
        public int DelLength { get; set; }
        public string CallDirection { get; set; }
        /// <summary>
        /// 替换号码
        /// </summary>
        public string ChangeNum { get; set; }
        /// <summary>
        /// 中继号
        /// </summary>
        public string TrunkNum { get; set; }
        public int UsingPbxID { get; set; }
        #endregion Model
    }
}
