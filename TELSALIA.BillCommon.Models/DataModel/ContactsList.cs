/*
 * Plain data holder for one contact entry. It is filed under a ContactsDirectory by ID and owned
 * by an operator user name. It carries name, company, department and job fields, some with pinyin
 * initials beside them, plus several phone, fax and mail fields, an address, remarks, a grouping
 * field and a top-sort value.
 */
using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 联系人:d_ContactsList
    /// </summary>
    [Serializable]
    public class ContactsList
    {
        public ContactsList()
        { }
        #region Model
        /// <summary>
        /// Key of the contact row. ContactsDirectoryID holds the key of the directory it sits in.
        /// </summary>
        public int ContactsListID { get; set; }
        /// <summary>
        /// 目录ID
        /// </summary>
        public int ContactsDirectoryID { get; set; }
        /// <summary>
        /// 操作员名
        /// </summary>
        public string UserName { get; set; }
        public string ContactName { get; set; }
        /// <summary>
        /// 姓名拼音首字母
        /// </summary>
        public string ContactPinYin { get; set; }
        public string CompanyName { get; set; }
        public string DepartmentName { get; set; }
        /// <summary>
        /// Pairs with DepartmentName the way ContactPinYin pairs with ContactName. The model does
        /// not fill it from the name.
        /// </summary>
        public string DepartmentPinYin { get; set; }
        /// <summary>
        /// 科室名称
        /// </summary>
        public string OfficesName { get; set; }
        public string JobTitle { get; set; }
        /// <summary>
        /// Pinyin for JobTitle. Like the other pinyin fields, it must be set by the writer.
        /// </summary>
        public string JobTitlePinYin { get; set; }
        public string OfficePhone { get; set; }
        public string HomePhoneOne { get; set; }
        public string HomePhoneTwo { get; set; }
        /// <summary>
        /// Four mobile fields and two home phone fields are separate columns, so a search over
        /// every number must check each one.
        /// </summary>
        public string MobilePhone { get; set; }
        public string MobilePhoneTwo { get; set; }
        public string MobilePhoneThree { get; set; }
        public string MobilePhoneFour { get; set; }
        /// <summary>
        /// 传真1
        /// </summary>
        public string PortraitureOne { get; set; }
        /// <summary>
        /// 传真2
        /// </summary>
        public string PortraitureTwo { get; set; }
        /// <summary>
        /// Mail, MobileEmail and WorkEmail are separate address fields.
        /// </summary>
        public string Mail { get; set; }
        public string MobileEmail { get; set; }
        public string WorkEmail { get; set; }
        public string Address { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// 排队权重(分组)
        /// </summary>
        public string ReservedFile { get; set; }
        /// <summary>
        /// 置顶排序
        /// </summary>
        public int OrderByTop { get; set; }
        #endregion Model
    }
}
