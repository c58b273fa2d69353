/*
 * Passes number filter records between callers and the data layer and turns result tables into
 * typed objects. No state is kept beyond the data-layer reference. Writes report back through an
 * out string that starts empty and that the data layer may overwrite by ref. Previous and next
 * navigation and the MAX and MIN helpers run against table d_NumberFilter by its NumberFilterID
 * key.
 */
using System.Data;
using System.Collections.Generic;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.Models.CustomModel;
namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// d_NumberFilter
    /// </summary>
    public class NumberfilterManager
    {
        /// <summary>
        /// Built by the factory from the key "NumberfilterService". The `as` cast leaves the field
        /// null if the object does not implement INumberfilterService.
        /// </summary>
        private readonly INumberfilterService dal = FactoryClass.CreateDataAccess("NumberfilterService") as INumberfilterService;
        public NumberfilterManager()
        { }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int NumberFilterID)
        {
            return dal.Exists(NumberFilterID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Numberfilter model, out string strReturn)
        {
            strReturn = string.Empty;
            // An out parameter must be assigned before it can be passed by ref, so it is set to
            // empty first. The data layer may then write a message into it.
            return dal.Add(model, ref strReturn);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(Numberfilter model, out string strReturn)
        {
            strReturn = string.Empty;
            // Same out-to-ref pattern as Add.
            return dal.Update(model, ref strReturn);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            strReturn = string.Empty;
            // The condition string goes to the data layer unchanged and picks the rows to delete.
            return dal.Delete(condition, ref strReturn);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Numberfilter GetModel(int NumberFilterID)
        {

            return dal.GetModel(NumberFilterID);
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
        public List<Numberfilter> GetModelList(string strWhere)
        {
            DataTable dt = dal.GetDataTable(strWhere);
            return DataTableToList(dt);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Numberfilter> DataTableToList(DataTable dt)
        {
            // Returns an empty list for a table with no rows. A null table throws on dt.Rows.
            List<Numberfilter> modelList = new List<Numberfilter>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                Numberfilter model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new Numberfilter();
                    // Each integer column is parsed only when its text is not empty. A DBNull
                    // value gives "", so the property keeps its default of 0.
                    if (dt.Rows[n]["NumberFilterID"].ToString() != "")
                    {
                        model.NumberFilterID = int.Parse(dt.Rows[n]["NumberFilterID"].ToString());
                    }
                    model.HeadNum = dt.Rows[n]["HeadNum"].ToString();
                    if (dt.Rows[n]["NumLength"].ToString() != "")
                    {
                        model.NumLength = int.Parse(dt.Rows[n]["NumLength"].ToString());
                    }
                    if (dt.Rows[n]["DelLength"].ToString() != "")
                    {
                        model.DelLength = int.Parse(dt.Rows[n]["DelLength"].ToString());
                    }
                    // String columns are copied without a check, so a DBNull value becomes "".
                    model.CallDirection = dt.Rows[n]["CallDirection"].ToString();
                    model.ChangeNum = dt.Rows[n]["ChangeNum"].ToString();
                    model.TrunkNum = dt.Rows[n]["TrunkNum"].ToString();
                    if (dt.Rows[n]["UsingPbxID"].ToString() != "")
                    {
                        model.UsingPbxID = int.Parse(dt.Rows[n]["UsingPbxID"].ToString());
                    }
                    modelList.Add(model);
                }
            }
            return modelList;
        }
        /// <summary>
        /// 得到上一条数据的主键
        /// </summary>
        /// <param name="numberfilterID">当前编号</param>
        /// <param name="strWhere">查询条件</param>
        /// <returns></returns>
        public string GetPrevDataNumberFilterID(string numberfilterID,
            string strWhere, string orderField, Enums.UpDownType type)
        {
            // Looks up the key of the neighbouring d_NumberFilter row before numberfilterID,
            // always with Prev as the direction.
            return dal.GetPrevOrNextPrimaryKey("d_NumberFilter", "NumberFilterID", numberfilterID, strWhere, orderField, Enums.UpDownType.Prev);
        }

        /// <summary>
        /// 得到下一条数据的主键
        /// </summary>
        /// <param name="numberfilterID">当前编号</param>
        /// <param name="strWhere">查询条件</param>
        /// <returns></returns>
        public string GetNextDataNumberFilterID(string numberfilterID,
             string strWhere, string orderField, Enums.UpDownType type)
        {
            // Same lookup with Next as the direction.
            return dal.GetPrevOrNextPrimaryKey("d_NumberFilter", "NumberFilterID", numberfilterID, strWhere, orderField, Enums.UpDownType.Next);
        }
        /// <summary>
        /// Takes the MAX of NumberFilterID over the whole table with an empty condition, and
        /// returns an empty string when the data layer gives null.
        /// </summary>
        public string GetMaxId(string telephoneAreaId, string orderField)
        {
            object maxId = dal.GetObject("MAX(NumberFilterID)", "", orderField);
            if (maxId == null)
            {
                return string.Empty;
            }
            return maxId.ToString();
        }
        /// <summary>
        /// 获取表格指定字段在某范围的最小值
        /// </summary>
        /// <param name="telephoneAreaId">主键字段</param>
        /// <param name="orderField">字段</param>
        /// <returns></returns>
        public string GetMinId(string telephoneAreaId, string orderField)
        {
            // Takes the MIN of NumberFilterID over the whole table, and returns an empty string
            // when the result is null.
            object minId = dal.GetObject("MIN(NumberFilterID)", "", orderField);
            if (minId == null)
            {
                return string.Empty;
            }
            return minId.ToString();
        }
        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <param name="PageIndex">当前索引页</param>
        /// <param name="PageSize">每页数量</param>
        /// <returns></returns>
        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            return dal.PageSelect(PageIndex, PageSize, Where);
        }


        /// <summary>
        /// 查询记录总数
        /// </summary>
        /// <returns></returns>
        public int SelectCount(string Where)
        {
            return dal.SelectCount(Where);
        }
    }
}
