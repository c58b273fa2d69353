/*
 * Reads and writes print header and footer settings through the data layer and maps result rows
 * into Printsetting objects. Writes pass the out message by ref after setting it to empty. Records
 * are checked for existence by all eight header and footer values together, not by a key, and
 * GetModel takes no argument at all.
 */
using System.Data;
using System.Collections.Generic;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.DataAccess.DALFactory;
namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
	/// <summary>
	/// d_PrintSetting
	/// </summary>
	public class PrintsettingManager
	{
		/// <summary>
		/// Created by the factory from "PrintsettingService"; the `as` cast leaves it null if the
		/// type does not match.
		/// </summary>
		private readonly IPrintsettingService dal = FactoryClass.CreateDataAccess("PrintsettingService") as IPrintsettingService;
		public PrintsettingManager()
		{}
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string HeaderContent,string HeaderFontfamily,int HeaderFontsize,int HeaderFontstyle,string FooterContent,string FooterFontfamily,int FooterFontsize,int FooterFontstyle)
		{
			// A record is identified by the content, font family, size and style of both header
			// and footer, all eight at once.
			return dal.Exists(HeaderContent,HeaderFontfamily,HeaderFontsize,HeaderFontstyle,FooterContent,FooterFontfamily,FooterFontsize,FooterFontstyle);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(Printsetting model,out string strReturn)
		{
		    strReturn = string.Empty;
            // The out value must be assigned before the ref call, so it is set to empty first.
            return dal.Add(model,ref strReturn);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(Printsetting model,out string strReturn)
		{
		    strReturn = string.Empty;
            return dal.Update(model, ref strReturn);
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
        public int Delete(string condition,out string strReturn)
		{
            strReturn = string.Empty;
            return dal.Delete(condition,ref strReturn);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public Printsetting GetModel()
		{
            // Takes no key, so which record is returned is decided by the data layer.
            return dal.GetModel();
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
		public List<Printsetting> GetModelList(string strWhere)
		{
			DataTable dt = dal.GetDataTable(strWhere);
			return DataTableToList(dt);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<Printsetting> DataTableToList(DataTable dt)
		{
			// Returns an empty list for zero rows; a null table throws.
			List<Printsetting> modelList = new List<Printsetting>();
			int rowsCount = dt.Rows.Count;
			if (rowsCount > 0)
			{
				Printsetting model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new Printsetting();
					model.HeaderContent= dt.Rows[n]["HeaderContent"].ToString();
					model.HeaderFontfamily= dt.Rows[n]["HeaderFontfamily"].ToString();
					// The size and style columns are parsed only when not empty, so a DBNull value
					// leaves them at 0.
					if(dt.Rows[n]["HeaderFontsize"].ToString()!="")
					{
						model.HeaderFontsize=int.Parse(dt.Rows[n]["HeaderFontsize"].ToString());
					}
					if(dt.Rows[n]["HeaderFontstyle"].ToString()!="")
					{
						model.HeaderFontstyle=int.Parse(dt.Rows[n]["HeaderFontstyle"].ToString());
					}
					model.FooterContent= dt.Rows[n]["FooterContent"].ToString();
					model.FooterFontfamily= dt.Rows[n]["FooterFontfamily"].ToString();
					if(dt.Rows[n]["FooterFontsize"].ToString()!="")
					{
						model.FooterFontsize=int.Parse(dt.Rows[n]["FooterFontsize"].ToString());
					}
					if(dt.Rows[n]["FooterFontstyle"].ToString()!="")
					{
						model.FooterFontstyle=int.Parse(dt.Rows[n]["FooterFontstyle"].ToString());
					}
					modelList.Add(model);
				}
			}
			return modelList;
		}
    }
}
