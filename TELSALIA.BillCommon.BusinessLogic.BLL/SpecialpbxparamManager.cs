/*
 * Passes PBX parameter records between callers and the data layer and maps rows into
 * Specialpbxparam objects. No state is kept beyond the data-layer reference. Writes use an out
 * message set to empty and passed by ref.
 */
using System.Data;
using System.Collections.Generic;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.DataAccess.DALFactory;
namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
	/// <summary>
	/// d_SpecialPbxParam
	/// </summary>
	public class SpecialpbxparamManager
	{
		/// <summary>
		/// Built by the factory from "SpecialpbxparamService"; the cast gives null on a type
		/// mismatch.
		/// </summary>
		private readonly ISpecialpbxparamService dal = FactoryClass.CreateDataAccess("SpecialpbxparamService") as ISpecialpbxparamService;
		public SpecialpbxparamManager()
		{}
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int SpecialPbxParamID)
		{
			return dal.Exists(SpecialPbxParamID);
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(Specialpbxparam model, out string strReturn)
		{
            strReturn = string.Empty;
            // The out value must be assigned before the ref call.
            return dal.Add(model, ref strReturn);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(Specialpbxparam model, out string strReturn)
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
            return dal.Delete(condition, ref strReturn);
        }

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public Specialpbxparam GetModel(int SpecialPbxParamID)
		{

			// Reads one record by its integer key.
			return dal.GetModel(SpecialPbxParamID);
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
		public List<Specialpbxparam> GetModelList(string strWhere)
		{
			DataTable dt = dal.GetDataTable(strWhere);
			return DataTableToList(dt);
		}
        /// <summary>
        /// 表格某字段在某些条件下的数据
        /// </summary>
        public object GetObject(string filedName,string condition)
        {

            // Returns one field value for the condition, as the data layer chooses; there is no
            // ordering argument.
            return dal.GetObject(filedName, condition);
        }
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<Specialpbxparam> DataTableToList(DataTable dt)
		{
			// Returns an empty list for zero rows; a null table throws.
			List<Specialpbxparam> modelList = new List<Specialpbxparam>();
			int rowsCount = dt.Rows.Count;
			if (rowsCount > 0)
			{
				Specialpbxparam model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new Specialpbxparam();
					// The ID is parsed only when the cell is not empty; Brand, Mode and PbxParam
					// become "" for DBNull.
					if(dt.Rows[n]["SpecialPbxParamID"].ToString()!="")
					{
						model.SpecialPbxParamID=int.Parse(dt.Rows[n]["SpecialPbxParamID"].ToString());
					}
					model.Brand= dt.Rows[n]["Brand"].ToString();
					model.Mode= dt.Rows[n]["Mode"].ToString();
					model.PbxParam= dt.Rows[n]["PbxParam"].ToString();
					modelList.Add(model);
				}
			}
			return modelList;
		}
    }
}
