/*
 * Gives callers one place to check, add, update, delete and query administrator records. Every
 * call goes straight to the IAdministratorSetService that the data-access factory creates. The
 * only logic of its own is in DataTableToList, which GetModelList uses to turn the query table
 * into AdministratorSet objects. Conditions and field names are passed on as strings, so what they
 * match is decided by the data layer.
 */
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// AdministratorSet
    /// </summary>
    public class AdministratorSetManager
    {
        /// <summary>
        /// The service is created once for each manager instance. The cast throws if the object the
        /// factory returns does not implement IAdministratorSetService.
        /// </summary>
        private readonly IAdministratorSetService dal = (IAdministratorSetService)FactoryClass.CreateDataAccess("AdministratorSetService");
        public AdministratorSetManager()
        { }

        #region  Method

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int AdministratorID)
        {
            return dal.Exists(AdministratorID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(TELSALIA.BillCommon.Models.DataModel.AdministratorSet model, out string strReturn)
        {
            strReturn = string.Empty;
            // The data layer sets strReturn itself, as it must for an out argument, and its int
            // result is returned unchanged; this manager reads neither.
            return dal.Add(model, out  strReturn);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(TELSALIA.BillCommon.Models.DataModel.AdministratorSet model, out string strReturn)
        {
            strReturn = string.Empty;
            return dal.Update(model, out  strReturn);
        }
        public int Update_New(TELSALIA.BillCommon.Models.DataModel.AdministratorSet model, out string strReturn)
        {
            strReturn = string.Empty;
            return dal.Update_New(model, out  strReturn);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            strReturn = string.Empty;
            // The condition string reaches the data layer unchanged, so which rows it removes is
            // decided there.
            return dal.Delete(condition, out  strReturn);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public TELSALIA.BillCommon.Models.DataModel.AdministratorSet GetModel(string userName)
        {

            return dal.GetModel(userName);
        }

        /// <summary>
        /// Both overloads pass the field name and condition through as they stand; the second also
        /// passes orderField.
        /// </summary>
        public object GetObject(string filedName, string condition)
        {
            return dal.GetObject(filedName, condition);
        }
        public object GetObject(string filedName, string condition, string orderField)
        {
            return dal.GetObject(filedName, condition, orderField);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetDataTable(string strWhere)
        {
            return dal.GetDataTable(strWhere);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<TELSALIA.BillCommon.Models.DataModel.AdministratorSet> GetModelList(string strWhere)
        {
            // This runs the same query as GetDataTable and then maps each row through
            // DataTableToList.
            DataTable dt = dal.GetDataTable(strWhere);
            return DataTableToList(dt);
        }

        #endregion  Method
        #region ExtensionMethod
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<TELSALIA.BillCommon.Models.DataModel.AdministratorSet> DataTableToList(DataTable dt)
        {
            // The table must not be null, because dt.Rows is read without a check. Rows map
            // one-to-one and in order, and a table with no rows gives an empty list.
            List<TELSALIA.BillCommon.Models.DataModel.AdministratorSet> modelList = new List<TELSALIA.BillCommon.Models.DataModel.AdministratorSet>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                TELSALIA.BillCommon.Models.DataModel.AdministratorSet model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new TELSALIA.BillCommon.Models.DataModel.AdministratorSet();
                    // A null cell reads as DBNull, whose ToString is empty, so an empty or null ID
                    // leaves AdministratorID at the model's default. Any other text must parse as
                    // an int, or int.Parse throws.
                    if (dt.Rows[n]["AdministratorID"].ToString() != "")
                    {
                        model.AdministratorID = int.Parse(dt.Rows[n]["AdministratorID"].ToString());
                    }
                    // The text columns are copied with ToString, so a null cell becomes an empty
                    // string. Every column named here must exist in the table, or the indexer
                    // throws.
                    model.UserName = dt.Rows[n]["UserName"].ToString();
                    model.AdministratorName = dt.Rows[n]["AdministratorName"].ToString();
                    model.ContactInformation = dt.Rows[n]["ContactInformation"].ToString();
                    model.PassWord = dt.Rows[n]["PassWord"].ToString();
                    model.QueryRight = dt.Rows[n]["QueryRight"].ToString();
                    model.Remark = dt.Rows[n]["Remark"].ToString();

                    modelList.Add(model);
                }
            }
            return modelList;
        }
        #endregion
    }
}
