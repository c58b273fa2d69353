/*
 * Stores and reads hot-word pairs, each made of a matching name and a replacement name. Inserts,
 * updates, condition-based deletes, queries and paged selects all go to the hot-words data
 * service. DataTableToList turns query tables into HotWordsSet objects.
 */
using System.Collections.Generic;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using System.Data;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// HotWordsSet
    /// </summary>
    public class HotWordsSetManager
    {
        /// <summary>
        /// The service is created once for each manager instance. The cast throws if the returned
        /// object does not implement IHotWordsSetService.
        /// </summary>
        private readonly IHotWordsSetService dal = (IHotWordsSetService)FactoryClass.CreateDataAccess("HotWordsSetService");
        public HotWordsSetManager()
        { }
        #region  BasicMethod
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(TELSALIA.BillCommon.Models.DataModel.HotWordsSet model, out string strReturn)
        {
            strReturn = string.Empty;
            return dal.Add(model, out strReturn);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(TELSALIA.BillCommon.Models.DataModel.HotWordsSet model, out string strReturn)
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
        public List<TELSALIA.BillCommon.Models.DataModel.HotWordsSet> GetModelList(string strWhere)
        {
            // GetModelList and getDataTable run the same query; only GetModelList maps the rows.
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
        public List<TELSALIA.BillCommon.Models.DataModel.HotWordsSet> DataTableToList(DataTable dt)
        {
            List<TELSALIA.BillCommon.Models.DataModel.HotWordsSet> modelList = new List<TELSALIA.BillCommon.Models.DataModel.HotWordsSet>();
            // A null table, or one with no rows, gives an empty list.
            if (dt != null)
            {
                int rowsCount = dt.Rows.Count;
                if (rowsCount > 0)
                {
                    TELSALIA.BillCommon.Models.DataModel.HotWordsSet model;
                    for (int n = 0; n < rowsCount; n++)
                    {
                        model = new TELSALIA.BillCommon.Models.DataModel.HotWordsSet();
                        // The id column is parsed only when its cell is non-empty; a DBNull cell
                        // reads as empty. Any other non-numeric text makes int.Parse throw, and no
                        // list is returned.
                        if (dt.Rows[n]["id"] != null && dt.Rows[n]["id"].ToString() != "")
                        {
                            model.id = int.Parse(dt.Rows[n]["id"].ToString());
                        }
                        // Both name columns are copied as text, so a null cell becomes an empty
                        // string.
                        model.HWMatchingName = dt.Rows[n]["HWMatchingName"].ToString();
                        model.HWReplaceName = dt.Rows[n]["HWReplaceName"].ToString();
                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // PageIndex, PageSize and Where reach the data layer unchanged. SelectCount below
            // takes the same kind of Where string, so a caller can size the pages from it.
            return dal.PageSelect(PageIndex, PageSize, Where);
        }
        public int SelectCount(string Where)
        {
            return dal.SelectCount(Where);
        }
        #endregion  ExtensionMethod
    }
}
