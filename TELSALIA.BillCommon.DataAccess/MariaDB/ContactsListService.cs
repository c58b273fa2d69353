/*
 * Stores contact entries in d_ContactsList. Single-row writes use hand-written column lists filled
 * from the model's same-named properties. The bulk updates take a comma-separated ID list and turn
 * it into @p0, @p1, ... parameters through DbHelperMySQL.InList. Reads and deletes take SQL
 * conditions without the WHERE keyword.
 */
using System.Data;
using System.Linq;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_ContactsList
    /// </summary>
    public class ContactsListService : IContactsListService
    {
        private const string Table = "d_ContactsList";

        #region  成员方法
        public int Add(ContactsList model, out string strReturn)
        {
            // The column list is written out by hand. A new ContactsList property has to be added
            // here and in Update to be stored.
            return DbHelperMySQL.Execute(out strReturn,
                "INSERT INTO d_ContactsList(ContactsDirectoryID,UserName,ContactName,ContactPinYin,CompanyName,DepartmentName,DepartmentPinYin,OfficesName,JobTitle,JobTitlePinYin,OfficePhone,HomePhoneOne,HomePhoneTwo,MobilePhone,MobilePhoneTwo,MobilePhoneThree,MobilePhoneFour,PortraitureOne,PortraitureTwo,Mail,MobileEmail,WorkEmail,Address,Remarks,ReservedFile,OrderByTop) VALUES(@ContactsDirectoryID,@UserName,@ContactName,@ContactPinYin,@CompanyName,@DepartmentName,@DepartmentPinYin,@OfficesName,@JobTitle,@JobTitlePinYin,@OfficePhone,@HomePhoneOne,@HomePhoneTwo,@MobilePhone,@MobilePhoneTwo,@MobilePhoneThree,@MobilePhoneFour,@PortraitureOne,@PortraitureTwo,@Mail,@MobileEmail,@WorkEmail,@Address,@Remarks,@ReservedFile,@OrderByTop)",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(ContactsList model, out string strReturn)
        {
            // Rewrites every listed column of the row matched by ContactsListID.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_ContactsList SET ContactsDirectoryID=@ContactsDirectoryID,UserName=@UserName,ContactName=@ContactName,ContactPinYin=@ContactPinYin,CompanyName=@CompanyName,DepartmentName=@DepartmentName,DepartmentPinYin=@DepartmentPinYin,OfficesName=@OfficesName,JobTitle=@JobTitle,JobTitlePinYin=@JobTitlePinYin,OfficePhone=@OfficePhone,HomePhoneOne=@HomePhoneOne,HomePhoneTwo=@HomePhoneTwo,MobilePhone=@MobilePhone,MobilePhoneTwo=@MobilePhoneTwo,MobilePhoneThree=@MobilePhoneThree,MobilePhoneFour=@MobilePhoneFour,PortraitureOne=@PortraitureOne,PortraitureTwo=@PortraitureTwo,Mail=@Mail,MobileEmail=@MobileEmail,WorkEmail=@WorkEmail,Address=@Address,Remarks=@Remarks,ReservedFile=@ReservedFile,OrderByTop=@OrderByTop WHERE ContactsListID=@ContactsListID",
                DbHelperMySQL.Parameters(model));
        }

        public int Update(string OldReservedFile, string NewReservedFile, out string strReturn)
        {
            // Moves every contact whose ReservedFile equals the old value to the new one, for
            // example when a group is renamed.
            return DbHelperMySQL.Execute(out strReturn, "UPDATE d_ContactsList SET ReservedFile=@new WHERE ReservedFile=@old",
                new MySqlParameter("@new", NewReservedFile), new MySqlParameter("@old", OldReservedFile));
        }

        public int Update_ReservedFile(string ReservedFile, string ids, out string strReturn)
        {
            MySqlParameter[] parms;
            // Example: ids "3, 5" gives "@p0,@p1" with the values "3" and "5". The @ReservedFile
            // parameter is appended after them.
            string inList = DbHelperMySQL.InList(ids, out parms);
            return DbHelperMySQL.Execute(out strReturn, "UPDATE d_ContactsList SET ReservedFile=@ReservedFile WHERE ContactsListID IN (" + inList + ")",
                parms.Append(new MySqlParameter("@ReservedFile", ReservedFile)).ToArray());
        }

        public int Update_OrderByTop(int OrderByTop, string ids, out string strReturn)
        {
            MySqlParameter[] parms;
            string inList = DbHelperMySQL.InList(ids, out parms);
            // Sets the same OrderByTop on every listed ID, using the same IN-list expansion as
            // Update_ReservedFile.
            return DbHelperMySQL.Execute(out strReturn, "UPDATE d_ContactsList SET OrderByTop=@OrderByTop WHERE ContactsListID IN (" + inList + ")",
                parms.Append(new MySqlParameter("@OrderByTop", OrderByTop)).ToArray());
        }

        public int Delete(string condition, out string strReturn)
        {
            // A blank condition deletes every contact.
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public ContactsList GetModel(string strWhere)
        {
            // There is no ORDER BY, so when several rows match, the database decides which one is
            // returned. Returns null when none match.
            return DbHelperMySQL.GetModel<ContactsList>("SELECT * FROM d_ContactsList" + DbHelperMySQL.Where(strWhere) + " LIMIT 1");
        }

        public DataTable GetDataTable(string Fields, string condition)
        {
            // Uses no ordering.
            return GetDataTable(Fields, condition, "");
        }

        public DataTable GetDataTable(string Fields, string condition, string orderby)
        {
            return DbHelperMySQL.GetDataTable("d_ContactsList", condition, Fields, orderby);
        }

        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // Pages are numbered from 1 and ordered by ContactsListID.
            return DbHelperMySQL.PageSelect(Table, "ContactsListID", PageSize, PageIndex, Where);
        }

        public int SelectCount(string Where)
        {
            return DbHelperMySQL.SelectCount(Table, Where);
        }
        #endregion  成员方法
    }
}
