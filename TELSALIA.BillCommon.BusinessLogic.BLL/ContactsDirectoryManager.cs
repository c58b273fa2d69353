/*
 * Passes insert, update, delete and table queries for contact directories to their data service.
 * It also adds two in-memory helpers that work over directory lists. GetModelList turns a
 * directory table into ContactsDirectory objects. GetContactsDirectorys walks such a list upward
 * from one directory through its parents and builds an '@'-joined path that runs from the top
 * level down to that directory. ContactsListManager matches import cells against paths of this
 * same form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using System.Data;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// ContactsDirectory
    /// </summary>
    public class ContactsDirectoryManager
    {
        /// <summary>
        /// The service is created once for each manager instance. The cast throws if the returned
        /// object does not implement IContactsDirectoryService.
        /// </summary>
        private readonly IContactsDirectoryService dal = (IContactsDirectoryService)FactoryClass.CreateDataAccess("ContactsDirectoryService");
        public ContactsDirectoryManager()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(TELSALIA.BillCommon.Models.DataModel.ContactsDirectory model, out string strReturn)
        {
            return dal.Add(model, out  strReturn);
        }
        /// <summary>
        /// ContactsListManager.InsertModel reads this result as the new directory's ID and records
        /// it only when it is above 0.
        /// </summary>
        public int Add_GetID(TELSALIA.BillCommon.Models.DataModel.ContactsDirectory model, out string strReturn)
        {
            return dal.Add_GetID(model, out  strReturn);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(TELSALIA.BillCommon.Models.DataModel.ContactsDirectory model, out string strReturn)
        {
            return dal.Update(model, out  strReturn);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetDataTable(string condition)
        {
            return dal.GetDataTable(condition);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {

            return dal.Delete(condition, out  strReturn);
        }
        #endregion  BasicMethod
        #region  ExtensionMethod

        public List<TELSALIA.BillCommon.Models.DataModel.ContactsDirectory> GetModelList(DataTable dt)
        {
            List<TELSALIA.BillCommon.Models.DataModel.ContactsDirectory> modelList = new List<TELSALIA.BillCommon.Models.DataModel.ContactsDirectory>();
            // A null table gives an empty list instead of throwing.
            if (dt != null)
            {
                int rowsCount = dt.Rows.Count;
                if (rowsCount > 0)
                {
                    TELSALIA.BillCommon.Models.DataModel.ContactsDirectory model;
                    for (int n = 0; n < rowsCount; n++)
                    {
                        model = new TELSALIA.BillCommon.Models.DataModel.ContactsDirectory();
                        if (dt.Rows[n]["ContactsDirectoryID"].ToString() != "")
                        {
                            model.ContactsDirectoryID = int.Parse(dt.Rows[n]["ContactsDirectoryID"].ToString());
                        }
                        model.ContactsDirectoryName = dt.Rows[n]["ContactsDirectoryName"].ToString();
                        // An empty or DBNull parent leaves ParentContactsDirectoryID at the
                        // model's default. The path walk below then looks that value up like any
                        // other ID.
                        if (dt.Rows[n]["ParentContactsDirectoryID"] != null && dt.Rows[n]["ParentContactsDirectoryID"].ToString() != "")
                        {
                            model.ParentContactsDirectoryID = int.Parse(dt.Rows[n]["ParentContactsDirectoryID"].ToString());
                        }
                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }

        //根据ContactsDirectoryID获取它的所有父级信息
        public string GetContactsDirectorys(List<TELSALIA.BillCommon.Models.DataModel.ContactsDirectory> ContactsDirectorys, int ContactsDirectoryID)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Example: with A (ID 1, parent 0) and B (ID 2, parent 1), ID 2 fills sb with
                // "@B@A". The leading '@' is cut, the names are appended in reverse as "@A@B", and
                // the final cut gives "A@B". An ID that is not in the list leaves sb empty and
                // gives "".
                TELSALIA.BillCommon.Models.DataModel.ContactsDirectory directory = ContactsDirectorys.Find(d => d.ContactsDirectoryID == ContactsDirectoryID);
                if (directory != null)
                {
                    sb.AppendFormat("@{0}", directory.ContactsDirectoryName);
                    GetContactsDirectory(ContactsDirectorys, directory.ParentContactsDirectoryID, sb);
                }
                StringBuilder path = new StringBuilder();
                if (sb.Length > 0)
                {
                    sb.Remove(0, 1);
                    string[] names = sb.ToString().Split('@');
                    for (int i = names.Length - 1; i >= 0; i--)
                    {
                        path.AppendFormat("@{0}", names[i]);
                    }
                    if (path.Length > 0)
                    {
                        path.Remove(0, 1);
                    }
                }
                return path.ToString();
            }
            catch (Exception)
            {
                // Any exception during the walk, such as a null list, yields an empty path, the
                // same result as an unknown ID.
                return "";
            }
        }         

        private void GetContactsDirectory(List<TELSALIA.BillCommon.Models.DataModel.ContactsDirectory> ContactsDirectorys, int ParentContactsDirectoryID, StringBuilder sbContactsDirectoryName)
        {
            TELSALIA.BillCommon.Models.DataModel.ContactsDirectory directory = ContactsDirectorys.Find(d => d.ContactsDirectoryID == ParentContactsDirectoryID);
            if (directory != null)
            {
                sbContactsDirectoryName.AppendFormat("@{0}", directory.ContactsDirectoryName);
                GetContactsDirectory(ContactsDirectorys, directory.ParentContactsDirectoryID, sbContactsDirectoryName);
            }
        }
        #endregion ExtensionMethod
    }
}
