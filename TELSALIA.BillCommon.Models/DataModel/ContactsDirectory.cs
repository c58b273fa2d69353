/*
 * Plain data holder for one contact directory node. Its parent ID links the nodes into a tree.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 联系人目录:d_ContactsDirectory
    /// </summary>
    [Serializable]
    public class ContactsDirectory
    {
        public ContactsDirectory()
        { }
        #region Model
        public int ContactsDirectoryID { get; set; }
        public string ContactsDirectoryName { get; set; }
        /// <summary>
        /// 上级目录ID(根为0)
        /// </summary>
        public int ParentContactsDirectoryID { get; set; }
        #endregion Model
    }
}
