/*
 * Plain data holder for one hot word pair: a word to match and the word to replace it with.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 热词设置:d_HotWordsSet
    /// </summary>
    [Serializable]
    public class HotWordsSet
    {
        public HotWordsSet()
        { }
        #region Model
        /// <summary>
        /// Key of the pair. Named in lower case, unlike the other models' ID properties.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 匹配词
        /// </summary>
        public string HWMatchingName { get; set; }
        /// <summary>
        /// 替换词
        /// </summary>
        public string HWReplaceName { get; set; }
        #endregion Model
    }
}
