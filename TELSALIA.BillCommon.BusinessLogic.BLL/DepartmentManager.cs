/*
 * Department data. Add_GetID inserts a department and returns the new ID from the data layer.
 * GetModelList turns the DataTable for a condition into Department objects, one for each row, in
 * table order.
 */
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 部门(d_Department)
    /// </summary>
    public class DepartmentManager
    {
        private readonly IDepartmentService dal = (IDepartmentService)FactoryClass.CreateDataAccess("DepartmentService");
        public DepartmentManager()
        { }

        #region  Method
        /// <summary>
        /// 增加一条数据，返回新ID
        /// </summary>
        public int Add_GetID(Department model, out string strReturn)
        {
            return dal.Add_GetID(model, out strReturn);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Department> GetModelList(string strWhere)
        {
            DataTable dt = dal.GetDataTable(strWhere);
            // An empty table yields an empty list, not null.
            List<Department> modelList = new List<Department>();
            foreach (DataRow row in dt.Rows)
            {
                Department model = new Department();
                // Every numeric column is parsed from its text form. A DBNull or non-numeric value
                // in any of them throws FormatException, and the whole list is lost.
                model.DepartmentID = int.Parse(row["DepartmentID"].ToString());
                model.DepartmentName = row["DepartmentName"].ToString();
                // ParentDepartmentID must hold an integer, so a top-level department needs a
                // numeric value here rather than DBNull.
                model.ParentDepartmentID = int.Parse(row["ParentDepartmentID"].ToString());
                // ToString and decimal.Parse both use the current culture, so a decimal column
                // keeps its value through this text round trip.
                model.MonthChargeLimit = decimal.Parse(row["MonthChargeLimit"].ToString());
                model.LimitPercent = decimal.Parse(row["LimitPercent"].ToString());
                model.MonthBalance = decimal.Parse(row["MonthBalance"].ToString());
                model.MonthChargeUse = decimal.Parse(row["MonthChargeUse"].ToString());
                model.OperationWarning = int.Parse(row["OperationWarning"].ToString());
                model.PercentWarning = int.Parse(row["PercentWarning"].ToString());
                modelList.Add(model);
            }
            return modelList;
        }
        #endregion  Method
    }
}
