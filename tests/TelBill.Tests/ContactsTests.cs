/*
 * Tests the contacts directory and list managers against the shared test database. Directories
 * form a tree through ParentContactsDirectoryID, and GetContactsDirectorys walks upward from one
 * directory ID, joining the names with '@'. The import reads such '@' paths and creates the
 * missing directories. Manager calls return 0 on success, and each test deletes what it created,
 * so the next test in this sequential collection starts from empty tables.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;
using Xunit;

namespace TelBill.Tests
{
    /// <summary>
    /// Shares the one DatabaseFixture, which builds the database once per run, with the other
    /// database test classes.
    /// </summary>
    [Collection("Database")]
    public class ContactsTests
    {
        private readonly ContactsDirectoryManager directories = new ContactsDirectoryManager();
        private readonly ContactsListManager contacts = new ContactsListManager();

        [Fact]
        public void A_directory_gives_the_path_of_its_parents()
        {
            string s;
            // Add_GetID returns the new row's ID, which the child needs as its parent ID; IDs
            // grow, so the child's ID is larger.
            int company = directories.Add_GetID(new ContactsDirectory { ContactsDirectoryName = "总公司" }, out s);
            int sales = directories.Add_GetID(new ContactsDirectory { ContactsDirectoryName = "销售部", ParentContactsDirectoryID = company }, out s);
            Assert.True(sales > company && company > 0);
            // Plain Add returns a status (0 for success), not the ID, so the ID is read back by
            // name below.
            Assert.Equal(0, directories.Add(new ContactsDirectory { ContactsDirectoryName = "华南区", ParentContactsDirectoryID = sales }, out s));

            List<ContactsDirectory> tree = directories.GetModelList(directories.GetDataTable("ContactsDirectoryName IN ('总公司','销售部','华南区')"));
            int south = tree.Single(d => d.ContactsDirectoryName == "华南区").ContactsDirectoryID;
            Assert.Equal("总公司@销售部@华南区", directories.GetContactsDirectorys(tree, south));

            // Renaming the middle directory changes its child's path, because the path is built
            // from the current names rather than stored.
            Assert.Equal(0, directories.Update(new ContactsDirectory { ContactsDirectoryID = sales, ContactsDirectoryName = "市场部", ParentContactsDirectoryID = company }, out s));
            tree = directories.GetModelList(directories.GetDataTable(""));
            Assert.Equal("总公司@市场部@华南区", directories.GetContactsDirectorys(tree, south));

            Assert.Equal(0, directories.Delete("ContactsDirectoryID IN (" + company + "," + sales + "," + south + ")", out s));
            Assert.Equal(0, directories.GetDataTable("ContactsDirectoryID=" + company).Rows.Count);
        }

        [Fact]
        public void Contacts_are_added_regrouped_pinned_and_paged()
        {
            string s;
            Assert.Equal(0, contacts.Add(new ContactsList { ContactName = "王五", OfficePhone = "8001", ReservedFile = "A" }, out s));
            Assert.Equal(0, contacts.Add(new ContactsList { ContactName = "赵六", OfficePhone = "8002", ReservedFile = "A" }, out s));
            ContactsList wang = contacts.GetModel("ContactName='王五'");
            ContactsList zhao = contacts.GetModel("ContactName='赵六'");
            wang.MobilePhone = "13800138000";
            Assert.Equal(0, contacts.Update(wang, out s));
            Assert.Equal("13800138000", contacts.GetModel("ContactsListID=" + wang.ContactsListID).MobilePhone);

            // This overload moves every contact whose ReservedFile is "A" to "B", so both rows
            // match afterwards.
            Assert.Equal(0, contacts.Update("A", "B", out s));
            Assert.Equal(2, contacts.SelectCount("ReservedFile='B'"));
            Assert.Equal(0, contacts.Update_ReservedFile("C", zhao.ContactsListID.ToString(), out s));
            // Both IDs go in one comma-separated string, and each listed contact gets OrderByTop
            // 1.
            Assert.Equal(0, contacts.Update_OrderByTop(1, wang.ContactsListID + "," + zhao.ContactsListID, out s));
            DataTable dt = contacts.GetDataTable("ContactName,ReservedFile,OrderByTop", "OrderByTop=1", "ReservedFile DESC");
            // Sorted by ReservedFile descending, 赵六 ("C") comes before 王五 ("B").
            Assert.Equal(new[] { "C", "B" }, dt.Rows.Cast<DataRow>().Select(r => r["ReservedFile"].ToString()));
            Assert.Equal(2, contacts.GetDataTable("ContactName", "").Rows.Count);
            // The arguments are page number, then page size: page 2 of size 1 is the second row,
            // 赵六.
            Assert.Equal("赵六", contacts.PageSelect(2, 1, "").Rows[0]["ContactName"]);

            // An empty filter deletes every contact, after which GetModel finds nothing and
            // returns null.
            Assert.Equal(0, contacts.Delete("", out s));
            Assert.Null(contacts.GetModel(""));
        }

        [Fact]
        public void An_import_with_chinese_headers_creates_the_directories_and_the_pinyin_initials()
        {
            var dt = new DataTable();
            // The headers are the Chinese names the import maps to fields; both 移动电话1 and 移动电话 are
            // present, and the value of 移动电话 is the one expected in MobilePhone.
            foreach (string column in new[] { "目录名称", "联系人姓名", "单位名称", "公司名称", "部门名称", "职务名称", "移动电话1", "移动电话", "电子邮箱", "排队权重" })
            {
                dt.Columns.Add(column);
            }
            dt.Rows.Add("集团@财务部", "张三", "单位", "公司", "财务部", "部长", "139", "13800000001", "zs@example.com", "5");
            dt.Rows.Add("集团@财务部", "李四", "单位", "", "", "", "", "", "", "");
            dt.Rows.Add("集团@人事部", "王小明", "", "", "", "", "", "", "", "");
            Dictionary<DataRow, Dictionary<string, string>> rowResult;

            // 0 means the whole import succeeded; rowResult is expected to hold one entry per row.
            Assert.Equal(0, contacts.InsertModel(dt, "admin", out rowResult));
            Assert.Equal(3, rowResult.Count);

            List<ContactsDirectory> tree = directories.GetModelList(directories.GetDataTable(""));
            // The three paths share the root 集团, which is created once, so there are three
            // directories rather than four.
            Assert.Equal(new[] { "人事部", "财务部", "集团" }, tree.Select(d => d.ContactsDirectoryName).OrderBy(n => n));
            ContactsList zhang = contacts.GetModel("ContactName='张三'");
            Assert.Equal("集团@财务部", directories.GetContactsDirectorys(tree, zhang.ContactsDirectoryID));
            // Pinyin fields hold the uppercase initials: 张三 gives ZS, 财务部 gives CWB and 部长 gives
            // BZ.
            Assert.Equal("ZS", zhang.ContactPinYin);
            Assert.Equal("CWB", zhang.DepartmentPinYin);
            Assert.Equal("BZ", zhang.JobTitlePinYin);
            Assert.Equal("公司", zhang.CompanyName);
            Assert.Equal("13800000001", zhang.MobilePhone);
            // The 排队权重 column is stored in ReservedFile.
            Assert.Equal("5", zhang.ReservedFile);
            Assert.Equal("admin", zhang.UserName);
            Assert.Equal(zhang.ContactsDirectoryID, contacts.GetModel("ContactName='李四'").ContactsDirectoryID);
            Assert.Equal("WXM", contacts.GetModel("ContactName='王小明'").ContactPinYin);

            // a queue weight given to the import wins over the column; stored paths are reused, a new one is created, a blank one makes none
            dt.Rows.Add("", "钱七", "", "", "", "", "", "", "", "");
            dt.Rows.Add("集团@行政部", "赵六", "", "", "", "", "", "", "", "");
            // The table still holds the first three rows, so five contacts are imported, each with
            // ReservedFile "9" from the extra argument.
            Assert.Equal(0, contacts.InsertModel(dt, "admin", out rowResult, "9"));
            Assert.Equal(5, contacts.SelectCount("ReservedFile='9'"));
            tree = directories.GetModelList(directories.GetDataTable(""));
            // Only 行政部 is new, because existing paths are matched; the tree grows from three
            // directories to four.
            Assert.Equal(4, tree.Count);
            Assert.Equal(0, contacts.GetModel("ContactName='钱七'").ContactsDirectoryID);
            // 张三 now exists twice, with "5" and with "9", so the filter picks the new row, which
            // lands in the same directory.
            Assert.Equal(zhang.ContactsDirectoryID, contacts.GetModel("ContactName='张三' AND ReservedFile='9'").ContactsDirectoryID);
            Assert.Equal("集团@行政部", directories.GetContactsDirectorys(tree, contacts.GetModel("ContactName='赵六'").ContactsDirectoryID));

            string s;
            // Both tables are emptied, so later tests that read all directories start clean.
            contacts.Delete("", out s);
            directories.Delete("", out s);
        }
    }
}
