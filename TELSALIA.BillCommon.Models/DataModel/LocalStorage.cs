/*
 * Plain data holder for one storage setting row. It holds a path and a reserved text field.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 本地存储设置:d_LocalStorage
    /// </summary>
    [Serializable]
    public class LocalStorage
    {
        public LocalStorage()
        { }
        #region Model
        public int ID { get; set; }
        /// <summary>
        /// 存储路径
        /// </summary>
        public string StoragePath { get; set; }
        /// <summary>
        /// Free text column with no meaning defined by this model.
        /// </summary>
        public string ReservedFile { get; set; }
        #endregion Model
    }
}
