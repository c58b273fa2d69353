/*
 * Passes insert, update, delete and query calls for PhoneWarningEmployee records to their data
 * service. When it maps query rows into objects in DataTableToList, it matches each row's
 * EmployeeID against the employee list from EmployeeManager and copies that employee's
 * ExtensionNum onto the model.
 */
using System.Collections.Generic;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 操作来电预警功能表 PhoneWarningEmployee
    /// </summary>
    public class PhoneWarningEmployeeManager
    {
        /// <summary>
        /// The cast throws if the returned object does not implement IPhoneWarningEmployeeService.
        /// </summary>
        private readonly IPhoneWarningEmployeeService dal = (IPhoneWarningEmployeeService)FactoryClass.CreateDataAccess("PhoneWarningEmployeeService");
        public PhoneWarningEmployeeManager()
        { }
        #region  BasicMethod
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(TELSALIA.BillCommon.Models.DataModel.PhoneWarningEmployee model, out string strReturn)
        {
            strReturn = string.Empty;
            return dal.Add(model, out strReturn);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(TELSALIA.BillCommon.Models.DataModel.PhoneWarningEmployee model, out string strReturn)
        {
            strReturn = string.Empty;
            return dal.Update(model, out strReturn);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            strReturn = string.Empty;
            return dal.Delete(condition, out strReturn);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<TELSALIA.BillCommon.Models.DataModel.PhoneWarningEmployee> GetModelList(string strWhere)
        {
            // GetModelList and getDataTable run the same query; only GetModelList maps the rows
            // and fills ExtensionNum.
            DataTable dt = dal.GetDataTable(strWhere);
            return DataTableToList(dt);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable getDataTable(string strWhere)
        {
            return dal.GetDataTable(strWhere);
        }

        #endregion  BasicMethod
        #region  ExtensionMethod
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<TELSALIA.BillCommon.Models.DataModel.PhoneWarningEmployee> DataTableToList(DataTable dt)
        {
            
            List<TELSALIA.BillCommon.Models.DataModel.PhoneWarningEmployee> modelList = new List<TELSALIA.BillCommon.Models.DataModel.PhoneWarningEmployee>();
            // A null table, or one with no rows, gives an empty list.
            if (dt != null)
            {
                int rowsCount = dt.Rows.Count;
                if (rowsCount > 0)
                {
                    TELSALIA.BillCommon.Models.DataModel.PhoneWarningEmployee model;
                    for (int n = 0; n < rowsCount; n++)
                    {
                        model = new TELSALIA.BillCommon.Models.DataModel.PhoneWarningEmployee();
                        // ID and EmployeeID are parsed only from non-empty cells; DBNull reads as
                        // empty. Non-numeric text makes int.Parse throw.
                        if (dt.Rows[n]["ID"].ToString() != "")
                        {
                            model.ID = int.Parse(dt.Rows[n]["ID"].ToString());
                        }
                        if (dt.Rows[n]["EmployeeID"].ToString() != "")
                        {
                            model.EmployeeID = int.Parse(dt.Rows[n]["EmployeeID"].ToString());
                        }
                        // A new EmployeeManager loads the full employee list once for every row,
                        // and the first employee whose EmployeeID equals the model's is used. If
                        // the EmployeeID cell was empty, the model's default value is what gets
                        // matched.
                        Employee emp = new EmployeeManager().GetModelList("").Find(em => em.EmployeeID == model.EmployeeID);
                        // When no employee matches, ExtensionNum stays at the model's default.
                        if (emp != null)
                        {
                            model.ExtensionNum = emp.ExtensionNum;
                        }
                        modelList.Add(model);
                    }
                }
            }
            
            return modelList;
        }

        #endregion  ExtensionMethod
    }
}
