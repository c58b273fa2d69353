/*
 * Declares the employee storage contract: existence checks by ID, employee number, carry password
 * and extension; single, list and sync inserts and updates; targeted updates of extension,
 * department, pinyin and PBX name; bulk import from a DataTable; and lookup, neighbour navigation
 * and paged queries. Every write reports through an out string next to its int result, except
 * DepartmentUpdate, which has no out string, and InsertModel, which returns a bool with an error
 * message and per-row results.
 */
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 员工
    /// </summary>
    public interface IEmployeeService
    {
        #region  成员方法
        bool Exists(int EmployeeID);
        bool ExistByNumber(string EmployeeNumber);
        bool ExistByPassword(string CarryPassword);
        bool ExistByExtensionNum(string ExtensionNum);
        /// <summary>
        /// 逗号分隔的分机中任一已存在
        /// </summary>
        bool ExistByExtensionList(string ExtensionList);
        int Add(Employee model, out string strReturn);
        /// <summary>
        /// Add_Sync, Update_Sync, Update_Aisle, Adds and Adds_BS each take a whole
        /// List&lt;Employee&gt; in one call rather than a single model.
        /// </summary>
        int Add_Sync(List<Employee> Models, out string strReturn);
        int UpdateOne(Employee model, out string strReturn);
        int Adds(List<Employee> ems, out string strReturn);
        int Adds_BS(List<Employee> models, out string strReturn);
        /// <summary>
        /// PBX名称保存在 ReservedFile
        /// </summary>
        int UpdatePBXNAME(string PBXNAME, string where, out string strReturn);
        int Add_GetEmployeeID(Employee model, out string strReturn);
        /// <summary>
        /// TeamNumber 非空时同时改写 TeamNumber
        /// </summary>
        int Update(Employee model, out string strReturn, string TeamNumber);
        int UpdatePinYin(string pinYin, string QueueWeight, int EmployeeID, out string strReturn);
        int Updates(Employee model, string strWhere, out string strReturn);
        int Update_Sync(List<Employee> Models, out string strReturn);
        int Update_Aisle(List<Employee> Models, out string strReturn);
        /// <summary>
        /// Three UpdateExtensionNum overloads pick their rows with a where string; this widest one
        /// also carries the service type, the auto flag and the queue weight.
        /// </summary>
        int UpdateExtensionNum(string ExtensionNum, int ISHandleCDR, string ExtensionGrade, string strWhere, out string strReturn, string strSType, bool isAuto, string QueueWeight);
        int UpdateExtensionNum(int ISHandleCDR, string ExtensionGrade, string strWhere, out string strReturn);
        int UpdateExtensionNum(string ExtensionNum, string strWhere, out string strReturn);
        int UpdateDepartmentID(int DepartmentID, string strWhere, out string strReturn);
        /// <summary>
        /// Unlike the other extension updates, this one takes neither a where string nor an
        /// employee ID.
        /// </summary>
        int UpdateExtensionNum_NEW(string ExtensionGrade, string ExtensionNum, string FTRZ, string FTTF, bool isManual, int ISHandleCDR, out string strReturn);
        int Update_NEWS(Employee model, out string strReturn);
        /// <summary>
        /// 导入员工;dicDepartment 为 部门ID → "上级@下级" 路径
        /// </summary>
        bool InsertModel(DataTable dtEmployee, out string ErrorMessage, out Dictionary<DataRow, Dictionary<string, string>> rowResult, Dictionary<int, string> dicDepartment);
        int Delete(string condition, out string strReturn);
        Employee GetModel(int EmployeeID);
        DataTable GetDataTable(string strWhere);
        /// <summary>
        /// 带部门名称
        /// </summary>
        DataTable GetDataTable_NEW(string strWhere);
        /// <summary>
        /// The table, key and order columns are passed in, so this signature does not tie the
        /// navigation to d_Employee.
        /// </summary>
        string GetPrevOrNextPrimaryKey(string table, string pkField, string currentId, string strWhere, string orderField, Enums.UpDownType type);
        object GetObject(string filedName, string condition, string orderField);
        int Update_Wineshop(Employee model, out string strReturn);
        DataTable PageSelect(int PageIndex, int PageSize, string Where);
        /// <summary>
        /// This second PageSelect overload adds a File string ahead of Where.
        /// </summary>
        DataTable PageSelect(int PageIndex, int PageSize, string File, string Where);
        int SelectCount(string Where);
        /// <summary>
        /// UPDATE d_Employee SET {Set} WHERE {Where},返回受影响的行数
        /// </summary>
        int DepartmentUpdate(string Set, string Where);
        #endregion  成员方法
    }
}
