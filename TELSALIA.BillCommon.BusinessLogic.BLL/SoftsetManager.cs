/*
 * Wraps the main software settings data layer with the same pass-through pattern as the other
 * managers. Existence and single-record reads take no key, and the only mapped column is
 * LoginName.
 */
using System.Data;
using System.Collections.Generic;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.DataAccess.DALFactory;
namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
	/// <summary>
	/// d_SoftMainSet
	/// </summary>
	public class SoftsetManager
	{
		/// <summary>
		/// Created by the factory from "SoftsetService"; the cast gives null if the type does not
		/// match.
		/// </summary>
		private readonly ISoftsetService dal = FactoryClass.CreateDataAccess("SoftsetService") as ISoftsetService;
		public SoftsetManager()
		{}
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists()
		{
			// Takes no key, so the check is on the settings as a whole.
			return dal.Exists();
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(Softset model, out string strReturn)
		{
            strReturn = string.Empty;
            // The out value is assigned first because it is then passed by ref.
            return dal.Add(model,ref strReturn);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(Softset model, out string strReturn)
		{
            strReturn = string.Empty;
            return dal.Update(model, ref strReturn);
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(string condition, out string strReturn)
		{
            strReturn = string.Empty;
            return dal.Delete(condition,ref strReturn);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public Softset GetModel()
		{
            return dal.GetModel();
		}

        /// <summary>
        /// 表格某字段在某些条件下的数据
        /// </summary>
        public object GetObject(string filedName, string condition)
        {
            // Returns a single value for the given field name and condition, with no ordering
            // argument.
            return dal.GetObject(filedName, condition);
        }
        /// <summary>
        /// Returns the raw table for the given filter.
        /// </summary>
        public DataTable GetDataTable(string strWhere)
		{
		    return dal.GetDataTable(strWhere);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<Softset> GetModelList(string strWhere)
		{
			DataTable dt = dal.GetDataTable(strWhere);
			return DataTableToList(dt);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<Softset> DataTableToList(DataTable dt)
		{
			List<Softset> modelList = new List<Softset>();
			int rowsCount = dt.Rows.Count;
			if (rowsCount > 0)
			{
				Softset model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new Softset();
					// Only LoginName is copied, so any other column in the table is ignored.
					model.LoginName= dt.Rows[n]["LoginName"].ToString();
					modelList.Add(model);
				}
			}
			return modelList;
		}
    }
}
