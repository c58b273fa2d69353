/*
 * Business layer for the daily call statistics behind the reports. Add stores a daily record. Each
 * report method hands its filter strings to the matching ICalldayrecordService query, first
 * turning the raw "isShow" setting into a bool through IsShow. GetCallChargeRanking also turns its
 * group-by list into an employee-or-department switch, and IdleExtensionNum turns a month count
 * into a cut-off date. Filter strings pass through unchanged, so each must already have the form
 * (with or without a leading where or and) that the data layer expects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 话务日统计(d_Calldayrecord)
    /// </summary>
    public class CalldayrecordManager
    {
        /// <summary>
        /// FactoryClass creates this from the service name when the manager is constructed. A name
        /// with no matching MariaDB class makes construction throw. All report methods share this
        /// one data-access object for each manager instance.
        /// </summary>
        private readonly ICalldayrecordService dal = (ICalldayrecordService)FactoryClass.CreateDataAccess("CalldayrecordService");
        public CalldayrecordManager()
        { }

        #region  Method
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Calldayrecord model, out string strReturn)
        {
            // The result and strReturn come straight from the data layer; this method makes no
            // checks of its own.
            return dal.Add(model, out strReturn);
        }
        #endregion  Method

        #region 报表(StatisticsController)
        // isShow 是 Web.config appSettings 的 "isShow"，调用方原样传入(可能为 null)：
        // "true" 或 "1"(不分大小写)时，除有话务的员工(部门)外，也列出 departmentWhere 内没有话务的，各项为0；其他值只列有话务的。
        private static bool IsShow(string isShow)
        {
            // Trim accepts " 1 " or "True ", and the comparison ignores case, so "TRUE" counts as
            // true. "yes", "0", "2" and null all give false. An unset appSetting therefore lists
            // only employees or departments that had calls.
            return isShow != null && (isShow.Trim() == "1" || isShow.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 员工话务数量统计：ROWNUM(文本),EmployeeID,EmployeeName,ExtensionNum,DepartmentName,SubfieldID,SubfieldName,RecordDate,
        /// TotalCount(0，由调用方合计),LocalCount…InsideCount
        /// </summary>
        /// <param name="strWhere">日统计条件(不带 where)</param>
        /// <param name="isShow">"true"/"1"：也列出 departmentWhere 内没有话务的员工(各项为0)；其他或 null：只列有话务的</param>
        /// <param name="departmentWhere">员工的部门条件，如 " DepartmentID in (1,2)"；空为全部</param>
        public DataTable GetEmployeeCallCountDataTable(string strWhere, string isShow, string departmentWhere)
        {
            // Each report method below passes strWhere and departmentWhere through unchanged,
            // together with the derived flag. Only the query called differs, and with it the
            // columns of the table.
            return dal.GetEmployeeCallCountDataTable(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 员工话务时长统计：身份列同数量统计，再接 TotalDuration(0),TotalDurationF,LocalDuration,LocalDurationF…(秒；F 列为文本，由调用方填写)
        /// </summary>
        /// <param name="isShow">"true"/"1"：也列出没有话务的员工(各项为0)；其他或 null：只列有话务的</param>
        public DataTable GetEmployeeCallLongDataTable(string strWhere, string isShow, string departmentWhere)
        {
            return dal.GetEmployeeCallLongDataTable(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 员工话务费用统计：身份列同数量统计，再接 LocalCharge…InsideCharge,TotalCharge(0)
        /// </summary>
        /// <param name="isShow">"true"/"1"：也列出没有话务的员工(各项为0)；其他或 null：只列有话务的</param>
        public DataTable GetEmployeeCallChargeDataTable_New(string strWhere, string isShow, string departmentWhere)
        {
            return dal.GetEmployeeCallChargeDataTable_New(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 员工话务时段统计：ROWNUM,EmployeeID,EmployeeName,ExtensionNum,DepartmentName,SubfieldID,SubfieldName,One(0点)…TwentyFour(23点)
        /// </summary>
        /// <param name="isShow">"true"/"1"：也列出没有话务的员工(各项为0)；其他或 null：只列有话务的</param>
        public DataTable GetEmployeeCallTimeDataTable(string strWhere, string isShow, string departmentWhere)
        {
            return dal.GetEmployeeCallTimeDataTable(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 部门话务数量统计：ROWNUM,DepartmentID,DepartmentName,SubfieldID,SubfieldName,RecordDate,TotalCount(0),LocalCount…InsideCount
        /// </summary>
        /// <param name="isShow">"true"/"1"：也列出 departmentWhere 内没有话务的部门(各项为0)；其他或 null：只列有话务的</param>
        /// <param name="departmentWhere">部门条件，如 " DepartmentName='销售部'"；空为全部</param>
        public DataTable GetDepartmentCallCountDataTable(string strWhere, string isShow, string departmentWhere)
        {
            return dal.GetDepartmentCallCountDataTable(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 部门话务时长统计：部门身份列，再接 TotalDuration(0),TotalDurationF,LocalDuration,LocalDurationF…
        /// </summary>
        /// <param name="isShow">"true"/"1"：也列出没有话务的部门(各项为0)；其他或 null：只列有话务的</param>
        public DataTable GetDepartmentCallLongDataTable(string strWhere, string isShow, string departmentWhere)
        {
            return dal.GetDepartmentCallLongDataTable(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 部门话务费用统计：部门身份列，再接 TotalCharge(0),LocalCharge…InsideCharge
        /// </summary>
        /// <param name="isShow">"true"/"1"：也列出没有话务的部门(各项为0)；其他或 null：只列有话务的</param>
        public DataTable GetDepartmentCallChargeDataTable_New(string strWhere, string isShow, string departmentWhere)
        {
            return dal.GetDepartmentCallChargeDataTable_New(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 部门话务时段统计：部门身份列，再接 One…TwentyFour
        /// </summary>
        /// <param name="isShow">"true"/"1"：也列出没有话务的部门(各项为0)；其他或 null：只列有话务的</param>
        public DataTable GetDepartmentCallTimeDataTable(string strWhere, string isShow, string departmentWhere)
        {
            return dal.GetDepartmentCallTimeDataTable(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 话务排行(按费用从高到低)：ROWNUM,EmployeeName,ExtensionNum,DepartmentID,DepartmentName,SubfieldID,SubfieldName,TotalCharge,TotalCount,TotalDuration(秒)
        /// </summary>
        /// <param name="groupByFields">含 EmployeeName 时按员工排行，否则按部门排行(员工姓名、分机为空)</param>
        /// <param name="orderBy">排序，空为按费用从高到低</param>
        /// <param name="isShow">"true"/"1"：也列出没有话务的员工(部门)；其他或 null：只列有话务的</param>
        public DataTable GetCallChargeRanking(string strWhere, string groupByFields, string orderBy, string isShow, string departmentWhere)
        {
            // Contains is ordinal and case-sensitive, so "employeename" selects the department
            // ranking. A null groupByFields throws NullReferenceException here, before the data
            // layer is reached. Example: "EmployeeName,ExtensionNum" gives byEmployee true, and
            // "DepartmentName,SubfieldName" gives false. Only this yes/no reaches the data layer,
            // not the field list.
            return dal.GetCallChargeRanking(strWhere, groupByFields.Contains("EmployeeName"), orderBy, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 随身密码话务统计(按费用从高到低，只统计使用了随身密码的)：ROWNUM,EmployeeName,ExtensionNum,DepartmentName,CarryPassword,
        /// TotalCharge,TotalCount,TotalDuration,SubfieldID,SubfieldName
        /// </summary>
        /// <param name="groupByFields">分组列(再按 CarryPassword 分组)，如 "EmployeeName,ExtensionNum"</param>
        /// <param name="orderBy">排序，空为按费用从高到低</param>
        public DataTable GetCarryPasswordCallChargeRanking(string strWhere, string groupByFields, string orderBy)
        {
            // Unlike the ranking above, this query receives the group-by list as text, and it
            // takes no isShow or department filter.
            return dal.GetCarryPasswordCallChargeRanking(strWhere, groupByFields, orderBy);
        }

        /// <summary>
        /// 员工月度账单：身份列同数量统计，再接 LocalCharge…InsideCharge,MonthlyRent(0，调用方按员工填写),TotalCharge(0)
        /// </summary>
        /// <param name="isShow">"true"/"1"：也列出没有话务的员工(各项为0)；其他或 null：只列有话务的</param>
        public DataTable GetEmployeeCallChargeDataTable_Monthly(string strWhere, string isShow, string departmentWhere)
        {
            return dal.GetEmployeeCallChargeDataTable_Monthly(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 部门月度账单：部门身份列，再接 TotalCharge(0),LocalCharge…InsideCharge,MonthlyRent(0)
        /// </summary>
        /// <param name="isShow">"true"/"1"：也列出没有话务的部门(各项为0)；其他或 null：只列有话务的</param>
        public DataTable GetDepartmentCallChargeDataTable_Monthly(string strWhere, string isShow, string departmentWhere)
        {
            return dal.GetDepartmentCallChargeDataTable_Monthly(strWhere, IsShow(isShow), departmentWhere);
        }

        /// <summary>
        /// 闲置分机：RowNum,EmployeeName,ExtensionNum,DepartmentName，即近 type 个月没有话务的员工分机
        /// </summary>
        /// <param name="type">月数(1、3、6、12)；不是正整数时为从来没有话务的</param>
        /// <param name="authorityWhere">员工条件，以 and 开头，如 " and EmployeeID in (1,2)"</param>
        public DataTable IdleExtensionNum(string type, string authorityWhere)
        {
            // TryParse follows integer rules, so surrounding spaces and a sign are accepted. " 6"
            // counts as six months, and "-3" falls through to the never-had-calls case.
            int months;
            // A positive count moves the current local time back that many months, and AddMonths
            // clamps the day when the target month is shorter. The cast gives both branches the
            // type DateTime?. Example: "12" gives the same moment one year earlier, and "abc"
            // gives null.
            return dal.IdleExtensionNum(int.TryParse(type, out months) && months > 0 ? DateTime.Now.AddMonths(-months) : (DateTime?)null, authorityWhere);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Calldayrecord> GetModelList(string strWhere)
        {
            // Returns typed Calldayrecord objects instead of a report table; strWhere goes through
            // unchanged.
            return dal.GetModelList(strWhere);
        }
        #endregion
    }
}
