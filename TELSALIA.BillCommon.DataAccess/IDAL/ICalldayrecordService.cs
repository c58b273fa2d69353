/*
 * Contract for the daily call statistics and the report queries built on them. Report methods take
 * a ready filter string, the showAll flag that CalldayrecordManager derives from the isShow
 * setting, and a department filter. The ranking also takes a byEmployee switch, and the
 * idle-extension query takes a nullable cut-off date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 话务日统计
    /// </summary>
    public interface ICalldayrecordService
    {
        #region  成员方法
        int Add(Calldayrecord model, out string strReturn);
        #endregion  成员方法

        #region 报表(showAll：也列出没有话务的员工或部门)
        DataTable GetEmployeeCallCountDataTable(string strWhere, bool showAll, string departmentWhere);
        DataTable GetEmployeeCallLongDataTable(string strWhere, bool showAll, string departmentWhere);
        DataTable GetEmployeeCallChargeDataTable_New(string strWhere, bool showAll, string departmentWhere);
        DataTable GetEmployeeCallTimeDataTable(string strWhere, bool showAll, string departmentWhere);
        DataTable GetDepartmentCallCountDataTable(string strWhere, bool showAll, string departmentWhere);
        DataTable GetDepartmentCallLongDataTable(string strWhere, bool showAll, string departmentWhere);
        DataTable GetDepartmentCallChargeDataTable_New(string strWhere, bool showAll, string departmentWhere);
        DataTable GetDepartmentCallTimeDataTable(string strWhere, bool showAll, string departmentWhere);
        DataTable GetEmployeeCallChargeDataTable_Monthly(string strWhere, bool showAll, string departmentWhere);
        DataTable GetDepartmentCallChargeDataTable_Monthly(string strWhere, bool showAll, string departmentWhere);
        /// <summary>
        /// byEmployee replaces a group-by field list; CalldayrecordManager sets it when the
        /// caller's list contains EmployeeName.
        /// </summary>
        DataTable GetCallChargeRanking(string strWhere, bool byEmployee, string orderBy, bool showAll, string departmentWhere);
        /// <summary>
        /// Receives the group-by list as text and has no showAll or department filter, unlike
        /// GetCallChargeRanking.
        /// </summary>
        DataTable GetCarryPasswordCallChargeRanking(string strWhere, string groupByFields, string orderBy);
        /// <summary>
        /// 自 since 起(null 为从来)没有话务的员工分机
        /// </summary>
        DataTable IdleExtensionNum(DateTime? since, string authorityWhere);
        List<Calldayrecord> GetModelList(string strWhere);
        #endregion
    }
}
