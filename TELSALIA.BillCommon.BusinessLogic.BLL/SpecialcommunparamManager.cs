/*
 * Passes communication parameter records between callers and the data layer and maps rows into
 * Specialcommunparam objects. No state is kept, and writes report through an out string set to
 * empty and then passed by ref.
 */
using System.Data;
using System.Collections.Generic;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.DataAccess.DALFactory;
namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
	/// <summary>
	/// d_SpecialCommunParam
	/// </summary>
	public class SpecialcommunparamManager
	{
		/// <summary>
		/// Built by the factory from "SpecialcommunparamService"; the `as` cast leaves it null on a
		/// type mismatch.
		/// </summary>
		private readonly ISpecialcommunparamService dal = FactoryClass.CreateDataAccess("SpecialcommunparamService") as ISpecialcommunparamService;
		public SpecialcommunparamManager()
		{}
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int SpecialCommunParamID)
		{
			return dal.Exists(SpecialCommunParamID);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(Specialcommunparam model, out string strReturn)
		{
		    strReturn = string.Empty;
            // The out value must be assigned before being passed by ref.
            return dal.Add(model, ref strReturn);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(Specialcommunparam model, out string strReturn)
		{
            strReturn = string.Empty;
            return dal.Update(model,ref strReturn);
		}
			/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(string condition, out string strReturn)
		{
            strReturn = string.Empty;
            return dal.Delete(condition, ref strReturn);
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public Specialcommunparam GetModel(int SpecialCommunParamID)
		{

			// Reads one record by its integer key.
			return dal.GetModel(SpecialCommunParamID);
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
		public List<Specialcommunparam> GetModelList(string strWhere)
		{
			DataTable dt = dal.GetDataTable(strWhere);
			return DataTableToList(dt);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<Specialcommunparam> DataTableToList(DataTable dt)
		{
			// Returns an empty list for zero rows; a null table throws.
			List<Specialcommunparam> modelList = new List<Specialcommunparam>();
			int rowsCount = dt.Rows.Count;
			if (rowsCount > 0)
			{
				Specialcommunparam model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new Specialcommunparam();
					// The ID is parsed only when the cell is not empty. The string columns that
					// follow become "" when the value is DBNull.
					if(dt.Rows[n]["SpecialCommunParamID"].ToString()!="")
					{
						model.SpecialCommunParamID=int.Parse(dt.Rows[n]["SpecialCommunParamID"].ToString());
					}
					model.CommunName= dt.Rows[n]["CommunName"].ToString();
					model.CommunDll= dt.Rows[n]["CommunDll"].ToString();
					model.CommunParam= dt.Rows[n]["CommunParam"].ToString();
					model.Brand= dt.Rows[n]["Brand"].ToString();
					model.Mode= dt.Rows[n]["Mode"].ToString();
					modelList.Add(model);
				}
			}
			return modelList;
		}
    }
}
