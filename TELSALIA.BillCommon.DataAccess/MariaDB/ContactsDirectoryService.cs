/*
 * Inserts, updates, deletes and lists contact directories in d_ContactsDirectory. Each directory
 * row stores a name and the ID of its parent directory. Writes return 0, or -1 with a message,
 * except Add_GetID, which returns the new ID.
 */
using System.Data;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_ContactsDirectory
    /// </summary>
    public class ContactsDirectoryService : IContactsDirectoryService
    {
        private const string Table = "d_ContactsDirectory";

        #region  成员方法
        public int Add(ContactsDirectory model, out string strReturn)
        {
            // The ID is not inserted, so the database assigns it. Parameters are generated for
            // every model property, and only the two named ones are used.
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_ContactsDirectory(ContactsDirectoryName,ParentContactsDirectoryID) VALUES(@ContactsDirectoryName,@ParentContactsDirectoryID)",
                DbHelperMySQL.Parameters(model));
        }

        public int Add_GetID(ContactsDirectory model, out string strReturn)
        {
            // Returns the new auto-increment ID, or -1 with the error message in strReturn.
            return DbHelperMySQL.Insert_GetID(out strReturn,
                "INSERT INTO d_ContactsDirectory(ContactsDirectoryName,ParentContactsDirectoryID) VALUES(@ContactsDirectoryName,@ParentContactsDirectoryID)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(ContactsDirectory model, out string strReturn)
        {
            // Renames or moves the directory identified by ContactsDirectoryID.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_ContactsDirectory SET ContactsDirectoryName=@ContactsDirectoryName,ParentContactsDirectoryID=@ParentContactsDirectoryID WHERE ContactsDirectoryID=@ContactsDirectoryID",
                DbHelperMySQL.Parameters(model));
        }

        public DataTable GetDataTable(string condition)
        {
            return DbHelperMySQL.GetDataTable(Table, condition);
        }

        public int Delete(string condition, out string strReturn)
        {
            // A blank condition deletes every directory.
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }
        #endregion  成员方法
    }
}
