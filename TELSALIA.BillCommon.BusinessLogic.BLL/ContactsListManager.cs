/*
 * Imports contact rows from a DataTable into the contacts list and forwards the other contact-list
 * operations to the data service. InsertModel makes two passes over the same table. The first pass
 * loads every stored directory into a map from ID to '@'-joined path and creates any level of a
 * row's directory path that the map lacks. The second pass builds one ContactsList per row from
 * the recognised column names and adds it. GetContactsDirectoryID is the path-to-ID lookup both
 * passes use, so the directories must all exist before the second pass resolves them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;
using System.Data;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// ContactsList
    /// </summary>
    public class ContactsListManager
    {
        private readonly IContactsListService dal = (IContactsListService)FactoryClass.CreateDataAccess("ContactsListService");
        public ContactsListManager()
        { }
        #region  BasicMethod

        /// <summary>
        /// Returns 0 when every row is added, or when dt is null and nothing happens. It returns -1
        /// at the first row the data service rejects. rowResult gains one entry, with a null value,
        /// for each row added. This method does not remove directories or contacts that were added
        /// before a failure.
        /// </summary>
        public int InsertModel(DataTable dt, string UserName, out Dictionary<DataRow, Dictionary<string, string>> rowResult, string strC = "")
        {
            ContactsDirectoryManager directoryManager = new ContactsDirectoryManager();
            string strReturn = "";
            rowResult = new Dictionary<DataRow, Dictionary<string, string>>();
            Dictionary<int, string> dicContactsDirectory;
            ContactsList model;
            Encoding encGb2312;
            string gb2312Text;
            int ContactsDirectoryID;
            string[] levelNames;
            if (dt != null)
            {
                // The map starts with the stored directories, keyed by ID with the full '@' path
                // as value, and gains each directory created in this call.
                dicContactsDirectory = new Dictionary<int, string>();
                // The walk starts at parent ID 0, so only directories whose parent chain reaches 0
                // are mapped. Example: stored rows A (1, parent 0) and B (2, parent 1) give {1:
                // "A", 2: "A@B"}.
                GetdicContactsDirectory(directoryManager.GetDataTable(""), dicContactsDirectory, 0);
                if (dt.Columns.Contains("目录名称"))
                {
                    string parentPath = "";
                    string path = "";
                    foreach (DataRow dr in dt.Rows)
                    {
                        // parentPath is reset for each row because every path is resolved from the
                        // top level down.
                        parentPath = "";
                        path = dr["目录名称"].ToString().Trim();//目录 @分割
                        // A lookup result of 0 means not found, so a directory stored with ID 0
                        // could not be told apart. A blank cell names no directory and creates none.
                        ContactsDirectoryID = GetContactsDirectoryID(dicContactsDirectory, path);//联系人目录进行唯一性过滤
                        if (ContactsDirectoryID == 0 && path != "")//当目录不存在时
                        {
                            // Example: the cell is "A@B@C" and only A is stored, as 1. "A"
                            // resolves to 1. "A@B" is missing, so B is added with parent 1, and
                            // its new ID, say 7, is recorded under "A@B". "A@B@C" then creates C
                            // with parent 7. Levels are not trimmed one by one, so "A @B" gives a
                            // level named "A ".
                            levelNames = path.Split('@');//目录数组形式
                            for (int i = 0; i < levelNames.Length; i++)
                            {
                                string levelName = levelNames[i];//levelName 数组具体值
                                path = "";
                                //已存在的名称为空字符串时,path 取数组值
                                if (parentPath == "")
                                {
                                    path = levelName;
                                }
                                else
                                {
                                    path = parentPath + "@" + levelName;//否则为已存在的名称+"@"+当前数组的值
                                }
                                ContactsDirectoryID = GetContactsDirectoryID(dicContactsDirectory, path);
                                //当不存在时
                                if (ContactsDirectoryID == 0)
                                {
                                    ContactsDirectory newDirectory = new ContactsDirectory();

                                    newDirectory.ContactsDirectoryName = levelName;//*** 目录名称
                                    // parentPath is still the path of the previous level here, and is
                                    // "" at the top level, which resolves to parent 0.
                                    newDirectory.ParentContactsDirectoryID = GetContactsDirectoryID(dicContactsDirectory, parentPath);

                                    ContactsDirectoryID = directoryManager.Add_GetID(newDirectory, out strReturn);
                                    // If Add_GetID returns 0 or less, or an ID already in the map,
                                    // the path is not recorded. The next level then resolves its
                                    // parent to 0, and the second pass finds no ID for this row
                                    // either, giving 0.
                                    if (ContactsDirectoryID > 0 && !dicContactsDirectory.ContainsKey(ContactsDirectoryID))
                                    {
                                        dicContactsDirectory.Add(ContactsDirectoryID, path);
                                    }
                                }
                                // This is set whether the level was found or created, so the next
                                // level builds on it.
                                parentPath = path;
                            }
                        }
                    }
                }
                // The GB2312 encoding is fetched once here and reused for every pinyin conversion
                // in the loop.
                encGb2312 = Encoding.GetEncoding("GB2312");
                
                foreach (DataRow dr in dt.Rows)
                {
                    model = new ContactsList();
                    model.UserName = UserName;//* 操作员名
                    // The column check comes first because DataRow's indexer throws for a column
                    // the table lacks. The same guard protects each field below.
                    if (dt.Columns.Contains("目录名称"))
                    {
                        model.ContactsDirectoryID = GetContactsDirectoryID(dicContactsDirectory, dr["目录名称"].ToString().Trim());
                    }
                    else
                    {
                        model.ContactsDirectoryID = 0; //目录ID ***
                    }
                    // A null cell reads as DBNull, whose ToString is empty. The empty-string test
                    // is therefore what skips blank cells and leaves the field unset.
                    if (dt.Columns.Contains("联系人姓名") && dr["联系人姓名"] != null && dr["联系人姓名"].ToString() != "")
                    {
                        model.ContactName = dr["联系人姓名"].ToString();
                        // The name is converted from UTF-8 to GB2312 before NPinyin takes its
                        // initials. Only these initials then pass through StrReplace; the
                        // department and job-title initials do not.
                        gb2312Text = NPinyin.Pinyin.ConvertEncoding(model.ContactName, Encoding.UTF8, encGb2312);
                        model.ContactPinYin = NPinyin.Pinyin.GetInitials(gb2312Text, encGb2312);
                        model.ContactPinYin = NPinyin.Pinyin.StrReplace(model.ContactPinYin);
                    }
                    if (dt.Columns.Contains("单位名称") && dr["单位名称"] != null && dr["单位名称"].ToString() != "")
                    {
                        model.CompanyName = dr["单位名称"].ToString();
                    }
                    // This column is checked after "单位名称", so when both cells are filled,
                    // CompanyName keeps the "公司名称" value.
                    if (dt.Columns.Contains("公司名称") && dr["公司名称"] != null && dr["公司名称"].ToString() != "")
                    {
                        model.CompanyName = dr["公司名称"].ToString();
                    }
                    if (dt.Columns.Contains("部门名称") && dr["部门名称"] != null && dr["部门名称"].ToString() != "")
                    {
                        model.DepartmentName = dr["部门名称"].ToString();
                        // The 长-to-Z replacement is applied here and to the job title, but not to
                        // the contact name.
                        gb2312Text = NPinyin.Pinyin.ConvertEncoding(model.DepartmentName.Replace("长", "Z"), Encoding.UTF8, encGb2312);
                        model.DepartmentPinYin = NPinyin.Pinyin.GetInitials(gb2312Text, encGb2312);
                    }
                    if (dt.Columns.Contains("科室名称") && dr["科室名称"] != null && dr["科室名称"].ToString() != "")
                    {
                        model.OfficesName = dr["科室名称"].ToString();
                    }
                    if (dt.Columns.Contains("职务名称") && dr["职务名称"] != null && dr["职务名称"].ToString() != "")
                    {
                        model.JobTitle = dr["职务名称"].ToString();
                        gb2312Text = NPinyin.Pinyin.ConvertEncoding(model.JobTitle.Replace("长", "Z"), Encoding.UTF8, encGb2312);
                        model.JobTitlePinYin = NPinyin.Pinyin.GetInitials(gb2312Text, encGb2312);
                    }
                    if (dt.Columns.Contains("办公电话") && dr["办公电话"] != null && dr["办公电话"].ToString() != "")
                    {
                        model.OfficePhone = dr["办公电话"].ToString();
                    }
                    if (dt.Columns.Contains("住宅电话1") && dr["住宅电话1"] != null && dr["住宅电话1"].ToString() != "")
                    {
                        model.HomePhoneOne = dr["住宅电话1"].ToString();
                    }
                    if (dt.Columns.Contains("住宅电话2") && dr["住宅电话2"] != null && dr["住宅电话2"].ToString() != "")
                    {
                        model.HomePhoneTwo = dr["住宅电话2"].ToString();
                    }
                    if (dt.Columns.Contains("移动电话1") && dr["移动电话1"] != null && dr["移动电话1"].ToString() != "")
                    {
                        model.MobilePhone = dr["移动电话1"].ToString();
                    }
                    // This is checked after "移动电话1", so a filled "移动电话" cell replaces that value
                    // in MobilePhone.
                    if (dt.Columns.Contains("移动电话") && dr["移动电话"] != null && dr["移动电话"].ToString() != "")
                    {
                        model.MobilePhone = dr["移动电话"].ToString();
                    }
                    if (dt.Columns.Contains("移动电话2") && dr["移动电话2"] != null && dr["移动电话2"].ToString() != "")
                    {
                        model.MobilePhoneTwo = dr["移动电话2"].ToString();
                    }
                    if (dt.Columns.Contains("移动电话3") && dr["移动电话3"] != null && dr["移动电话3"].ToString() != "")
                    {
                        model.MobilePhoneThree = dr["移动电话3"].ToString();
                    }
                    if (dt.Columns.Contains("移动电话4") && dr["移动电话4"] != null && dr["移动电话4"].ToString() != "")
                    {
                        model.MobilePhoneFour = dr["移动电话4"].ToString();
                    }
                    if (dt.Columns.Contains("传真1") && dr["传真1"] != null && dr["传真1"].ToString() != "")
                    {
                        model.PortraitureOne = dr["传真1"].ToString();
                    }
                    if (dt.Columns.Contains("传真2") && dr["传真2"] != null && dr["传真2"].ToString() != "")
                    {
                        model.PortraitureTwo = dr["传真2"].ToString();
                    }
                    if (dt.Columns.Contains("个人邮箱") && dr["个人邮箱"] != null && dr["个人邮箱"].ToString() != "")
                    {
                        model.Mail = dr["个人邮箱"].ToString();
                    }
                    // Likewise, a filled "电子邮箱" cell replaces "个人邮箱" in Mail.
                    if (dt.Columns.Contains("电子邮箱") && dr["电子邮箱"] != null && dr["电子邮箱"].ToString() != "")
                    {
                        model.Mail = dr["电子邮箱"].ToString();
                    }
                    if (dt.Columns.Contains("手机邮箱") && dr["手机邮箱"] != null && dr["手机邮箱"].ToString() != "")
                    {
                        model.MobileEmail = dr["手机邮箱"].ToString();
                    }
                    if (dt.Columns.Contains("单位邮箱") && dr["单位邮箱"] != null && dr["单位邮箱"].ToString() != "")
                    {
                        model.WorkEmail = dr["单位邮箱"].ToString();
                    }
                    if (dt.Columns.Contains("地址") && dr["地址"] != null && dr["地址"].ToString() != "")
                    {
                        model.Address = dr["地址"].ToString();
                    }
                    if (dt.Columns.Contains("备注") && dr["备注"] != null && dr["备注"].ToString() != "")
                    {
                        model.Remarks = dr["备注"].ToString();
                    }
                    // A non-empty strC is written to every row, and the "排队权重" column is then not
                    // read at all.
                    if (strC.Length > 0)
                    {
                        model.ReservedFile = strC;
                    }
                    else if (dt.Columns.Contains("排队权重") && dr["排队权重"] != null && dr["排队权重"].ToString() != "")
                    {
                        model.ReservedFile = dr["排队权重"].ToString();
                    }

                    // Any non-zero result counts as failure. The method returns at once, before
                    // this row enters rowResult and before any later row is read.
                    if (dal.Add(model, out strReturn) != 0)
                        return -1;
                    rowResult.Add(dr, null);
                }
            }
            return 0;
        }
        /// <summary>
        /// Depth-first walk. For each directory under the given parent, it records the parent's
        /// path plus "@" plus the directory's own name, then recurses into that directory's
        /// children, so each parent is mapped before its children. A row whose IDs do not parse as
        /// int is skipped along with its subtree. An ID that is already mapped keeps its first
        /// path, but its children are still walked.
        /// </summary>
        private void GetdicContactsDirectory(DataTable directories, Dictionary<int, string> dicContactsDirectory, int ContactsDirectoryID)
        {
            // DataTable.Select filters with the parent ID written into the expression as a number.
            foreach (DataRow row in directories.Select(string.Format("ParentContactsDirectoryID={0}", ContactsDirectoryID)))
            {
                int CurrentContactsDirectoryID = 0;
                int ParentContactsDirectoryID = 0;
                if (int.TryParse(row["ContactsDirectoryID"].ToString(), out CurrentContactsDirectoryID) && int.TryParse(row["ParentContactsDirectoryID"].ToString(), out ParentContactsDirectoryID))
                {
                    if (!dicContactsDirectory.ContainsKey(CurrentContactsDirectoryID))
                    {
                        string path = "";
                        if (dicContactsDirectory.ContainsKey(ParentContactsDirectoryID))
                        {
                            path = dicContactsDirectory[ParentContactsDirectoryID] + "@" + row["ContactsDirectoryName"].ToString();
                        }
                        else
                        {
                            // This branch is reached when the parent is not in the map, as at the
                            // first level, so the path is just the directory's name.
                            path = row["ContactsDirectoryName"].ToString();
                        }
                        dicContactsDirectory.Add(CurrentContactsDirectoryID, path);
                    }
                    GetdicContactsDirectory(directories, dicContactsDirectory, CurrentContactsDirectoryID);
                }
            }
        }
        //获取目录ID,通过目录名称path
        private int GetContactsDirectoryID(Dictionary<int, string> dicContactsDirectory, string names)
        {
            // Linear scan comparing whole paths by exact, case-sensitive string equality. If two
            // directories share a path, whichever key is met first wins. Returns 0 when nothing
            // matches.
            foreach (int ContactsDirectoryID in dicContactsDirectory.Keys)
            {
                if (dicContactsDirectory[ContactsDirectoryID] == names)
                {
                    return ContactsDirectoryID;
                }
            }
            return 0;
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(TELSALIA.BillCommon.Models.DataModel.ContactsList model, out string strReturn)
        {
            return dal.Add(model, out  strReturn);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(TELSALIA.BillCommon.Models.DataModel.ContactsList model, out string strReturn)
        {
            return dal.Update(model, out  strReturn);
        }
        /// <summary>
        /// Passes an old and a new ReservedFile value to the data layer, which decides which rows
        /// change.
        /// </summary>
        public int Update(string OldReservedFile, string NewReservedFile, out string strReturn)
        {
            return dal.Update(OldReservedFile, NewReservedFile, out  strReturn);
        }
        public int Update_ReservedFile(string ReservedFile, string ids, out string strReturn)
        {
            return dal.Update_ReservedFile(ReservedFile, ids, out  strReturn);
        }
        public int Update_OrderByTop(int OrderByTop, string ids, out string strReturn)
        {
            return dal.Update_OrderByTop(OrderByTop, ids, out  strReturn);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            return dal.Delete(condition, out strReturn);
        }
       

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public TELSALIA.BillCommon.Models.DataModel.ContactsList GetModel(string strWhere)
        {
            return dal.GetModel(strWhere);
        }
        /// <summary>
        /// 根据条件获得数据列表(where为空时返回全部数据列表)
        /// </summary>
        public DataTable GetDataTable(string Fields, string condition)
        {
            return dal.GetDataTable(Fields, condition);
        }

        public DataTable GetDataTable(string Fields, string condition, string orderby)
        {
            return dal.GetDataTable(Fields, condition, orderby);
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // PageIndex, PageSize and Where go to the data layer unchanged. SelectCount takes the
            // same kind of Where string, so a caller can work out the page count from it.
            return dal.PageSelect(PageIndex, PageSize, Where);
        }
        public int SelectCount(string Where)
        {
            return dal.SelectCount(Where);
        }
        #endregion  BasicMethod
    }
}
