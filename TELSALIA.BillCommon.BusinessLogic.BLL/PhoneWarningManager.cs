/*
 * Reads and writes the incoming-call warning settings. Insert, update, delete, query and
 * paged-select calls go to the PhoneWarning data service. DataTableToList turns query tables into
 * PhoneWarning objects, parsing the integer settings column by column and keeping ReservedFile as
 * text.
 */
using System.Collections.Generic;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using System.Data;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 来电预警配置表 PhoneWarning
    /// </summary>
    public class PhoneWarningManager
    {
        /// <summary>
        /// The service is created once for each manager instance. The cast throws if the returned
        /// object does not implement IPhoneWarningService.
        /// </summary>
        private readonly IPhoneWarningService dal = (IPhoneWarningService)FactoryClass.CreateDataAccess("PhoneWarningService");
        public PhoneWarningManager()
        { }
        #region  BasicMethod
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(TELSALIA.BillCommon.Models.DataModel.PhoneWarning model, out string strReturn)
        {
            strReturn = string.Empty;
            return dal.Add(model, out strReturn);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(TELSALIA.BillCommon.Models.DataModel.PhoneWarning model, out string strReturn)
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
        public List<TELSALIA.BillCommon.Models.DataModel.PhoneWarning> GetModelList(string strWhere)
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
        public List<TELSALIA.BillCommon.Models.DataModel.PhoneWarning> DataTableToList(DataTable dt)
        {
            List<TELSALIA.BillCommon.Models.DataModel.PhoneWarning> modelList = new List<TELSALIA.BillCommon.Models.DataModel.PhoneWarning>();
            // A null table, or one with no rows, gives an empty list.
            if (dt != null)
            {
                int rowsCount = dt.Rows.Count;
                if (rowsCount > 0)
                {
                    TELSALIA.BillCommon.Models.DataModel.PhoneWarning model;
                    for (int n = 0; n < rowsCount; n++)
                    {
                        model = new TELSALIA.BillCommon.Models.DataModel.PhoneWarning();
                        // Each of the eight integer columns is parsed only when its cell is
                        // non-empty. A blank or DBNull cell leaves that one field at the model's
                        // default while the others are still filled. Non-numeric text makes
                        // int.Parse throw, and no list is returned. Every column named here must
                        // exist in the table, since DataRow's indexer throws for an unknown name.
                        if (dt.Rows[n]["id"].ToString() != "")
                        {
                            model.id = int.Parse(dt.Rows[n]["id"].ToString());
                        }
                        if (dt.Rows[n]["IsStart"].ToString() != "")
                        {
                            model.IsStart = int.Parse(dt.Rows[n]["IsStart"].ToString());
                        }
                        if (dt.Rows[n]["Intervals"].ToString() != "")
                        {
                            model.Intervals = int.Parse(dt.Rows[n]["Intervals"].ToString());
                        }
                        if (dt.Rows[n]["Times"].ToString() != "")
                        {
                            model.Times = int.Parse(dt.Rows[n]["Times"].ToString());
                        }
                        if (dt.Rows[n]["JFPopup"].ToString() != "")
                        {
                            model.JFPopup = int.Parse(dt.Rows[n]["JFPopup"].ToString());
                        }
                        if (dt.Rows[n]["HWTPopup"].ToString() != "")
                        {
                            model.HWTPopup = int.Parse(dt.Rows[n]["HWTPopup"].ToString());
                        }
                        if (dt.Rows[n]["FJDegrade"].ToString() != "")
                        {
                            model.FJDegrade = int.Parse(dt.Rows[n]["FJDegrade"].ToString());
                        }
                        if (dt.Rows[n]["WarningType"].ToString() != "")
                        {
                            model.WarningType = int.Parse(dt.Rows[n]["WarningType"].ToString());
                        }
                        // ReservedFile is copied as text without parsing, so a null cell becomes
                        // an empty string.
                        model.ReservedFile = dt.Rows[n]["ReservedFile"].ToString();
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
            // PageIndex, PageSize and Where reach the data layer unchanged; how pages are numbered
            // is decided there.
            return dal.PageSelect(PageIndex, PageSize, Where);
        }
        /// <summary>
        /// Counts rows for the same kind of Where string, so a caller can work out the number of
        /// pages.
        /// </summary>
        public int SelectCount(string Where)
        {
            return dal.SelectCount(Where);
        }
        #endregion  ExtensionMethod
    }
}
