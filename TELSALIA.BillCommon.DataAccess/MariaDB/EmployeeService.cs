/*
 * Reads and writes employees and their extensions in d_Employee. Updates choose a column set
 * (every non-key column, shared settings, hotel room columns, or a fixed sync list) and build the
 * SET clause from it. Parameters always come from every model property, and the row is matched by
 * EmployeeID or by a caller condition. Inserts list only non-null properties so table defaults
 * fill the rest. Bulk inserts and updates run through ExecuteBatch in one transaction. InsertModel
 * imports rows from a DataTable one at a time, checking each row and collecting per-column errors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_Employee(员工、分机)
    /// </summary>
    public class EmployeeService : IEmployeeService
    {
        /// <summary>
        /// Table name shared by every query in this class.
        /// </summary>
        private const string Table = "d_Employee";
        /// <summary>
        /// Every property except the EmployeeID key. Used for full updates, and filtered by value
        /// for inserts.
        /// </summary>
        private static readonly string[] Columns = DbHelperMySQL.Columns(typeof(Employee), "EmployeeID");
        /// <summary>
        /// 批量修改(Updates)不改的列:员工本身的标识
        /// </summary>
        private static readonly string[] SettingColumns = DbHelperMySQL.Columns(typeof(Employee), "EmployeeID", "EmployeeNumber", "EmployeeName",
            "ExtensionNum", "DepartmentID", "Sex", "Email", "CarryPassword", "VoicemailPassWord", "EmployeePassWord");
        /// <summary>
        /// 酒店(客房)信息列
        /// </summary>
        private static readonly string[] WineshopColumns = { "EmployeeName", "RoomState", "CheckInDate", "CheckOutDate", "WakeDate", "Charge", "PaymentMode", "MonthlyRent", "LanguageType", "ExtensionGrade" };

        #region  是否存在
        public bool Exists(int EmployeeID)
        {
            // True when a row with this EmployeeID exists.
            return DbHelperMySQL.Exists(Table, "EmployeeID", EmployeeID);
        }

        public bool ExistByNumber(string EmployeeNumber)
        {
            // True when a row has this employee number.
            return DbHelperMySQL.Exists(Table, "EmployeeNumber", EmployeeNumber);
        }

        public bool ExistByPassword(string CarryPassword)
        {
            // True when any employee already has this charge password.
            return DbHelperMySQL.Exists(Table, "CarryPassword", CarryPassword);
        }

        public bool ExistByExtensionNum(string ExtensionNum)
        {
            // True when this extension number is already assigned.
            return DbHelperMySQL.Exists(Table, "ExtensionNum", ExtensionNum);
        }

        public bool ExistByExtensionList(string ExtensionList)
        {
            MySqlParameter[] parms;
            string inList = DbHelperMySQL.InList(ExtensionList, out parms);
            // True when any one of the comma-separated extensions exists. Example: "801,802" is
            // true if either one is present.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("SELECT COUNT(1) FROM d_Employee WHERE ExtensionNum IN (" + inList + ")", parms)) > 0;
        }
        #endregion

        #region  增加
        public int Add(Employee model, out string strReturn)
        {
            // Returns 0 on success, or -1 with the error message.
            return DbHelperMySQL.Execute(out strReturn, InsertSql(model), DbHelperMySQL.Parameters(model));
        }

        public int Add_GetEmployeeID(Employee model, out string strReturn)
        {
            // Returns the new EmployeeID, or -1 with the error message.
            return DbHelperMySQL.Insert_GetID(out strReturn, InsertSql(model), DbHelperMySQL.Parameters(model));
        }

        public int Add_Sync(List<Employee> Models, out string strReturn)
        {
            // Same as Adds, all in one transaction.
            return Adds(Models, out strReturn);
        }

        public int Adds_BS(List<Employee> models, out string strReturn)
        {
            // Same as Adds.
            return Adds(models, out strReturn);
        }

        /// <summary>
        /// 批量插入(一个事务)
        /// </summary>
        public int Adds(List<Employee> ems, out string strReturn)
        {
            // Each employee gets its own INSERT with its own non-null column list, and all of them
            // commit or roll back together. An empty list returns 0.
            return DbHelperMySQL.ExecuteBatch(out strReturn, ems.Select(m => (InsertSql(m), DbHelperMySQL.Parameters(m))));
        }

        /// <summary>
        /// 只插入有值的列，其余取表的默认值(分机类型“办公”、排队权重3等)
        /// </summary>
        private static string InsertSql(Employee model)
        {
            // Only null values are omitted. Value-type properties such as Sex or MonthlyRent are
            // never null, so they are always written, even as 0.
            return DbHelperMySQL.InsertSql(Table, Columns.Where(c => typeof(Employee).GetProperty(c).GetValue(model) != null).ToArray());
        }

        /// <summary>
        /// 导入员工:部门按“上级@下级”路径在 dicDepartment 中查找;每行的错误按列记入 rowResult
        /// </summary>
        public bool InsertModel(DataTable dtEmployee, out string ErrorMessage, out Dictionary<DataRow, Dictionary<string, string>> rowResult, Dictionary<int, string> dicDepartment)
        {
            ErrorMessage = "";
            rowResult = new Dictionary<DataRow, Dictionary<string, string>>();
            int n = 0;
            foreach (DataRow row in dtEmployee.Rows)
            {
                n++;
                Dictionary<string, string> errors = new Dictionary<string, string>();
                Employee model = new Employee();
                string path = row["部门名称"].ToString().Trim();
                // Matches the cell text against the department paths in the dictionary. With no
                // match, FirstOrDefault gives 0, which is treated as a missing department.
                model.DepartmentID = dicDepartment.Where(d => d.Value == path).Select(d => d.Key).FirstOrDefault();
                if (model.DepartmentID == 0)
                {
                    errors.Add("部门名称", "部门不存在");
                }
                model.ExtensionNum = Cell(row, "分机号码");
                // A blank name or employee number falls back to the extension number.
                model.EmployeeName = Cell(row, "员工姓名") ?? model.ExtensionNum;
                model.EmployeeNumber = Cell(row, "员工编号") ?? model.ExtensionNum;
                model.Email = Cell(row, "电子邮箱");
                model.CarryPassword = Cell(row, "话费密码");
                model.ExtensionType = Cell(row, "分机类型");
                // Only "女" gives 1; anything else, including a missing column, gives 0.
                model.Sex = Cell(row, "性别") == "女" ? 1 : 0;
                decimal monthlyRent = 0M;
                // A blank rent stays 0. Non-numeric text records an error, and the rent is also
                // left at 0.
                if (Cell(row, "月租") != null && !decimal.TryParse(Cell(row, "月租"), out monthlyRent))
                {
                    errors.Add("月租", "月租不是数字");
                }
                model.MonthlyRent = monthlyRent;
                if (string.IsNullOrEmpty(model.ExtensionNum))
                {
                    errors.Add("分机号码", "分机号码不能为空");
                }
                else if (ExistByExtensionNum(model.ExtensionNum))
                {
                    errors.Add("分机号码", "分机号码已存在");
                }
                string strReturn;
                // Insertion is attempted only for rows without errors. There is no surrounding
                // transaction, so rows that succeed stay stored even when other rows fail.
                if (errors.Count == 0 && Add(model, out strReturn) != 0)
                {
                    errors.Add("分机号码", strReturn);
                }
                if (errors.Count > 0)
                {
                    rowResult.Add(row, errors);
                    // n counts every row from 1. Example message: "第3行:部门不存在,分机号码不能为空;".
                    ErrorMessage += string.Format("第{0}行:{1};", n, string.Join(",", errors.Values));
                }
            }
            // True only when no row produced an error.
            return ErrorMessage == "";
        }

        /// <summary>
        /// 导入表中某列的值;没有该列或为空时返回 null
        /// </summary>
        private static string Cell(DataRow row, string column)
        {
            // A missing column and a blank cell both give null.
            string value = row.Table.Columns.Contains(column) ? row[column].ToString().Trim() : "";
            return value == "" ? null : value;
        }
        #endregion

        #region  更新
        public int UpdateOne(Employee model, out string strReturn)
        {
            // Rewrites every non-key column of the row with this EmployeeID.
            return UpdateById(Columns, model, out strReturn);
        }

        /// <summary>
        /// 更新除 TeamNumber 外的全部列;TeamNumber 参数非空时一并改写
        /// </summary>
        public int Update(Employee model, out string strReturn, string TeamNumber)
        {
            // TeamNumber is left unchanged unless a value is passed. A passed value is also
            // written onto the model itself before the update.
            string[] columns = Columns.Where(c => c != "TeamNumber").ToArray();
            if (!string.IsNullOrEmpty(TeamNumber))
            {
                model.TeamNumber = TeamNumber;
                columns = Columns;
            }
            return UpdateById(columns, model, out strReturn);
        }

        public int Update_NEWS(Employee model, out string strReturn)
        {
            // Same column set as UpdateOne.
            return UpdateById(Columns, model, out strReturn);
        }

        public int Update_Wineshop(Employee model, out string strReturn)
        {
            // Writes only the hotel room columns, for example room state, check-in and check-out
            // dates, and rent.
            return UpdateById(WineshopColumns, model, out strReturn);
        }

        public int Updates(Employee model, string strWhere, out string strReturn)
        {
            // Applies one model's settings to every matching employee. Identity columns are
            // excluded, and a blank condition changes all employees.
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.UpdateSql(Table, SettingColumns) + DbHelperMySQL.Where(strWhere), DbHelperMySQL.Parameters(model));
        }

        /// <summary>
        /// 目录同步:编号、姓名、分机、邮箱、部门
        /// </summary>
        public int Update_Sync(List<Employee> Models, out string strReturn)
        {
            // One UPDATE statement reused for every model, each matched by its EmployeeID, all in
            // one transaction.
            string sql = DbHelperMySQL.UpdateSql(Table, new[] { "EmployeeNumber", "EmployeeName", "ExtensionNum", "Email", "DepartmentID" }) + " WHERE EmployeeID=@EmployeeID";
            return DbHelperMySQL.ExecuteBatch(out strReturn, Models.Select(m => (sql, DbHelperMySQL.Parameters(m))));
        }

        public int Update_Aisle(List<Employee> Models, out string strReturn)
        {
            // Updates only ExtensionAisle for each listed employee, all in one transaction.
            return DbHelperMySQL.ExecuteBatch(out strReturn, Models.Select(m => ("UPDATE d_Employee SET ExtensionAisle=@ExtensionAisle WHERE EmployeeID=@EmployeeID", DbHelperMySQL.Parameters(m))));
        }

        public int UpdatePBXNAME(string PBXNAME, string where, out string strReturn)
        {
            // The PBX name is stored in the ReservedFile column of every matching employee.
            return DbHelperMySQL.Execute(out strReturn, "UPDATE d_Employee SET ReservedFile=@PBXNAME" + DbHelperMySQL.Where(where), new MySqlParameter("@PBXNAME", PBXNAME));
        }

        public int UpdatePinYin(string pinYin, string QueueWeight, int EmployeeID, out string strReturn)
        {
            // Sets the pinyin and queue weight of one employee; QueueWeight is passed as text.
            return DbHelperMySQL.Execute(out strReturn, "UPDATE d_Employee SET PinYin=@PinYin,QueueWeight=@QueueWeight WHERE EmployeeID=@EmployeeID",
                new MySqlParameter("@PinYin", pinYin), new MySqlParameter("@QueueWeight", QueueWeight), new MySqlParameter("@EmployeeID", EmployeeID));
        }

        /// <summary>
        /// 更新分机号、是否处理话单、分机等级;strSType 非空时按“查询全部录音”/自动录音设查询类型、录音类型，QueueWeight 非空时设排队权重
        /// </summary>
        public int UpdateExtensionNum(string ExtensionNum, int ISHandleCDR, string ExtensionGrade, string strWhere, out string strReturn, string strSType, bool isAuto, string QueueWeight)
        {
            // The recording and queue clauses are added only when their inputs are non-empty. All
            // six parameters are always sent, referenced or not. Example: strSType "查询全部录音" sets
            // QueryType 0 (otherwise 1), and isAuto sets RecordingType 10 (otherwise 11).
            string set = "ExtensionNum=@ExtensionNum,ISHandleCDR=@ISHandleCDR,ExtensionGrade=@ExtensionGrade"
                + (string.IsNullOrEmpty(strSType) ? "" : ",QueryType=@QueryType,RecordingType=@RecordingType")
                + (string.IsNullOrEmpty(QueueWeight) ? "" : ",QueueWeight=@QueueWeight");
            return DbHelperMySQL.Execute(out strReturn, "UPDATE d_Employee SET " + set + DbHelperMySQL.Where(strWhere),
                new MySqlParameter("@ExtensionNum", ExtensionNum), new MySqlParameter("@ISHandleCDR", ISHandleCDR), new MySqlParameter("@ExtensionGrade", ExtensionGrade),
                new MySqlParameter("@QueryType", strSType == "查询全部录音" ? 0 : 1), new MySqlParameter("@RecordingType", isAuto ? 10 : 11), new MySqlParameter("@QueueWeight", QueueWeight));
        }

        public int UpdateExtensionNum(int ISHandleCDR, string ExtensionGrade, string strWhere, out string strReturn)
        {
            // Changes only the CDR flag and grade of the matching employees.
            return DbHelperMySQL.Execute(out strReturn, "UPDATE d_Employee SET ISHandleCDR=@ISHandleCDR,ExtensionGrade=@ExtensionGrade" + DbHelperMySQL.Where(strWhere),
                new MySqlParameter("@ISHandleCDR", ISHandleCDR), new MySqlParameter("@ExtensionGrade", ExtensionGrade));
        }

        public int UpdateExtensionNum(string ExtensionNum, string strWhere, out string strReturn)
        {
            // A blank condition sets the same extension on every employee.
            return DbHelperMySQL.Execute(out strReturn, "UPDATE d_Employee SET ExtensionNum=@ExtensionNum" + DbHelperMySQL.Where(strWhere), new MySqlParameter("@ExtensionNum", ExtensionNum));
        }

        public int UpdateDepartmentID(int DepartmentID, string strWhere, out string strReturn)
        {
            // Moves every matching employee to the given department.
            return DbHelperMySQL.Execute(out strReturn, "UPDATE d_Employee SET DepartmentID=@DepartmentID" + DbHelperMySQL.Where(strWhere), new MySqlParameter("@DepartmentID", DepartmentID));
        }

        /// <summary>
        /// 只更新该分机的等级(前缀):手工时取 ExtensionGrade,否则按房态取入住(FTRZ)或退房(FTTF)的等级
        /// </summary>
        public int UpdateExtensionNum_NEW(string ExtensionGrade, string ExtensionNum, string FTRZ, string FTTF, bool isManual, int ISHandleCDR, out string strReturn)
        {
            // The grade is chosen in SQL for each row. Manual uses ExtensionGrade; otherwise a
            // room in state '入住' gets FTRZ and any other state gets FTTF. Every row with this
            // extension is updated.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_Employee SET ExtensionGrade=IF(@isManual,@ExtensionGrade,IF(RoomState='入住',@FTRZ,@FTTF)),ISHandleCDR=@ISHandleCDR WHERE ExtensionNum=@ExtensionNum",
                new MySqlParameter("@isManual", isManual), new MySqlParameter("@ExtensionGrade", ExtensionGrade), new MySqlParameter("@FTRZ", FTRZ),
                new MySqlParameter("@FTTF", FTTF), new MySqlParameter("@ISHandleCDR", ISHandleCDR), new MySqlParameter("@ExtensionNum", ExtensionNum));
        }

        public int DepartmentUpdate(string Set, string Where)
        {
            // Set is raw SQL. Returns the affected-row count, and errors propagate as exceptions.
            return DbHelperMySQL.ExecuteSql("UPDATE d_Employee SET " + Set + DbHelperMySQL.Where(Where));
        }

        private static int UpdateById(string[] columns, Employee model, out string strReturn)
        {
            // Shared by the single-row updates. The parameters include @EmployeeID because every
            // property is emitted.
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.UpdateSql(Table, columns) + " WHERE EmployeeID=@EmployeeID", DbHelperMySQL.Parameters(model));
        }
        #endregion

        #region  删除、查询
        public int Delete(string condition, out string strReturn)
        {
            // A blank condition deletes every employee.
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public Employee GetModel(int EmployeeID)
        {
            // Returns null when no employee has this ID.
            return DbHelperMySQL.GetModel<Employee>("SELECT * FROM d_Employee WHERE EmployeeID=@id", new MySqlParameter("@id", EmployeeID));
        }

        public DataTable GetDataTable(string strWhere)
        {
            // The condition takes no WHERE keyword; a blank condition returns every employee.
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }

        /// <summary>
        /// 带部门名称;条件作用于连接后的结果
        /// </summary>
        public DataTable GetDataTable_NEW(string strWhere)
        {
            // The condition applies to the derived table, so it can use DepartmentName or
            // ParentDepartmentID without an alias. The LEFT JOIN keeps employees whose department
            // is missing, with NULL department fields.
            return DbHelperMySQL.Query("SELECT * FROM (SELECT e.*,d.DepartmentName,d.ParentDepartmentID FROM d_Employee e LEFT JOIN d_Department d ON d.DepartmentID=e.DepartmentID) t"
                + DbHelperMySQL.Where(strWhere) + " ORDER BY EmployeeID");
        }

        public string GetPrevOrNextPrimaryKey(string table, string pkField, string currentId, string strWhere, string orderField, Enums.UpDownType type)
        {
            // The table and key come from the caller, so this works for any table.
            return DbHelperMySQL.GetPrevOrNextPrimaryKey(table, pkField, currentId, strWhere, orderField, type);
        }

        public object GetObject(string filedName, string condition, string orderField)
        {
            // Returns the first matching value; orderField is ignored when the field is an
            // aggregate such as MAX(...).
            return DbHelperMySQL.GetObject(Table, filedName, condition, orderField);
        }

        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // Pages are numbered from 1 and ordered by EmployeeID.
            return DbHelperMySQL.PageSelect(Table, "EmployeeID", PageSize, PageIndex, Where);
        }

        /// <summary>
        /// File 为显示的字段
        /// </summary>
        public DataTable PageSelect(int PageIndex, int PageSize, string File, string Where)
        {
            // Same paging as the overload above, but File selects the columns returned.
            return DbHelperMySQL.PageSelect(Table, "EmployeeID", PageSize, PageIndex, Where, File);
        }

        public int SelectCount(string Where)
        {
            // Counts matching employees; a blank condition counts all.
            return DbHelperMySQL.SelectCount(Table, Where);
        }
        #endregion
    }
}
