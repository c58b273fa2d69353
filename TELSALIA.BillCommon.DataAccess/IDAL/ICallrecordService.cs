/*
 * Contract for individual call records. It covers add, update and delete by ID or condition,
 * lookups by ID or by extension and number, single-value and table queries in several forms,
 * paging, counting, and free-form updates and clears. Several methods take SQL fragments, or a
 * whole statement, built by the caller.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 通话记录
    /// </summary>
    public interface ICallrecordService
    {
        #region  成员方法
        bool Exists(int CallRecordID);
        int Add(CallRecord model, out string strReturn);
        int Update(CallRecord model, out string strReturn);
        /// <summary>
        /// 员工姓名、部门变更后改写该员工的通话记录
        /// </summary>
        int Update(Employee employee, string DepartmentName, out string strReturn);
        int Delete(string condition, out string strReturn);
        CallRecord GetModel(int CallRecordID);
        /// <summary>
        /// 分机(及对方号码，非空时)最近的一条通话记录
        /// </summary>
        CallRecord GetModel(string ExtensionNum, string CallNumber);
        object GetObject(string filedName, string condition);
        object GetObject(string filedName, string condition, string orderField);
        DataTable GetDataTable(string strWhere);
        /// <summary>
        /// SELECT {fields} ... WHERE {strWhere};GROUP BY 等由 strWhere 带入
        /// </summary>
        DataTable GetDataTable(string fields, string strWhere);
        DataTable GetDataTable(string Table, string ShowField, string where, string orderby);
        /// <summary>
        /// The maximum call time and charge come back as text, so callers convert them themselves.
        /// </summary>
        string GetMaxCallTime(string fields, string condition);
        string GetMaxCharge(string fields, string condition);
        /// <summary>
        /// 执行调用方给出的清除语句
        /// </summary>
        int TruncateTableData(string sql, out string strReturn);
        DataTable GetDataTable_OrkTape(string condition);
        int Update_OrkTape(OrkTape model, out string strReturn);
        /// <summary>
        /// PageSelect and SelectCount take the same Where text, so a page of rows and its total
        /// count can be drawn from one condition.
        /// </summary>
        DataTable PageSelect(int PageIndex, int PageSize, string Where);
        int SelectCount(string Where);
        /// <summary>
        /// UPDATE ... SET {Set} WHERE {Where},返回受影响的行数
        /// </summary>
        int UpdateContent(string Set, string Where);
        #endregion  成员方法
    }
}
