/*
 * Declares department storage: a filtered DataTable query and an insert that returns the new
 * department ID.
 */
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 部门
    /// </summary>
    public interface IDepartmentService
    {
        #region  成员方法
        DataTable GetDataTable(string strWhere);
        /// <summary>
        /// 增加一条数据，返回新ID
        /// </summary>
        int Add_GetID(Department model, out string strReturn);
        #endregion  成员方法
    }
}
