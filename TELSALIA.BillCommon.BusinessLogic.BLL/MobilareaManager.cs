/*
 * Keeps a shared, two-level in-memory index of mobile number prefixes to area records on top of
 * the data layer, so looking up a caller's area does not need a database round trip. GetMobileDic
 * fills the index once from the database, and after that Add, Update and Delete change the
 * database first and then patch the index only when the data layer returns 0. GetModelByCallNum
 * reads the index while it has any buckets and otherwise asks the database directly. All other
 * members pass their arguments straight to the data layer.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.LogLib;
using TELSALIA.BillCommon.Models.CustomModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// d_MobilArea
    /// </summary>
    public class MobilareaManager
    {
        /// <summary>
        /// The factory builds the data layer from the key "MobilareaService", and the `as` cast
        /// gives null if the result does not implement IMobilareaService, so every later call would
        /// then throw NullReferenceException. The static mobileDic declared next is shared by all
        /// instances. Its outer key is the first four characters of a HeadCode, its inner key is
        /// the full HeadCode, and every access locks on the dictionary itself.
        /// </summary>
        private readonly IMobilareaService dal = FactoryClass.CreateDataAccess("MobilareaService") as IMobilareaService;
        /// <summary>
        /// 手机区域容器
        /// </summary>
        public static Dictionary<string, Dictionary<string, Mobilarea>> mobileDic = new Dictionary<string, Dictionary<string, Mobilarea>>();
        public MobilareaManager()
        { }

        /// <summary>
        /// 将MobilArea的数据添加到MobilAreaManager所用的容器中
        /// 这样查询手机区域将大大提高速度 
        /// </summary>
        public void GetMobileDic()
        {
            // Any exception inside the block, such as a duplicate key, a bucket that was not
            // preloaded or a HeadCode shorter than four characters, ends the load at that point
            // and is only logged. Entries added before the failure stay in the index.
            try
            {
                lock (mobileDic)
                {
                    //初始化Dic             
                    foreach (string head in dal.GetHeadCodeFourNum())
                    {
                        // Dictionary.Add throws if a bucket already exists, so a second call on an
                        // index that is already filled fails here and is caught below.
                        mobileDic.Add(head, new Dictionary<string, Mobilarea>());
                    }

                    // An empty condition loads every row of the table.
                    List<Mobilarea> list = GetModelList("");
                    if (list == null)
                    {
                        return;
                    }
                    foreach (Mobilarea model in list)
                    {
                        // A separate object is cached, so later changes to the list item do not
                        // reach the index.
                        Mobilarea cached = new Mobilarea();
                        cached.MobilAreaID = model.MobilAreaID;
                        cached.HeadCode = model.HeadCode;
                        if (model.AreaName != null)
                        {
                            // Removes every occurrence of the 市 character from the area name, not
                            // only a trailing one.
                            cached.AreaName = model.AreaName.Replace("市", "");
                        }
                        cached.Area = model.Area;
                        cached.ISP = model.ISP;
                        // The bucket must already exist from the preload loop; for example
                        // HeadCode "1381234" goes into bucket "1381". A HeadCode whose first four
                        // characters are not among the preloaded heads throws
                        // KeyNotFoundException.
                        mobileDic[model.HeadCode.Substring(0, 4)].Add(model.HeadCode, cached);
                    }
                }
            }
            catch (Exception)
            {
                LogWriter.Log.Error("手机信息库有重复");
            }
        }

        /// <summary>
        /// 将MobilArea的数据添加到MobilAreaManager所用的容器中
        /// 这样查询手机区域将大大提高速度 
        /// </summary>
        private void AddMobileDic(Mobilarea model)
        {
            // Errors, including a HeadCode that is already cached, are logged and not passed on to
            // the caller.
            try
            {
                lock (mobileDic)
                {
                    // Unlike the full load, this stores the caller's own object with AreaName
                    // unchanged, and it creates the bucket when it is missing.
                    if (mobileDic.ContainsKey(model.HeadCode.Substring(0, 4)))
                    {
                        mobileDic[model.HeadCode.Substring(0, 4)].Add(model.HeadCode, model);
                    }
                    else
                    {
                        mobileDic.Add(model.HeadCode.Substring(0, 4), new Dictionary<string, Mobilarea>());
                        mobileDic[model.HeadCode.Substring(0, 4)].Add(model.HeadCode, model);
                    }
                }
            }
            catch (Exception)
            {
                LogWriter.Log.Error("手机信息库有重复");
            }
        }
        /// <summary>
        /// 从手机区域容器中删除
        /// </summary>
        private void RemoveMobileDic(string[] headCodes)
        {
            // A missing bucket throws KeyNotFoundException, which skips the remaining codes in the
            // array. A HeadCode that is missing from an existing bucket is simply ignored, because
            // Remove returns false.
            try
            {
                lock (mobileDic)
                {
                    for (int i = 0; i < headCodes.Length; i++)
                    {
                        string key = headCodes[i];
                        mobileDic[key.Substring(0, 4)].Remove(key);
                    }
                }
            }
            catch (Exception)
            {
                LogWriter.Log.Error("手机信息库有重复");
            }
        }
        /// <summary>
        /// 通过呼入号码获取手机区域信息
        /// </summary>        
        public Mobilarea GetModelByCallNum(string callNum)
        {
            // Example: with the index loaded, callNum "13812345678" is looked up as bucket "1381"
            // and key "1381234", so only the first seven digits matter.
            Mobilarea area = null;
            // With an empty index the whole call number goes to the database as a headCode, so it
            // is compared as given and not cut to seven characters.
            if (mobileDic.Count == 0)
            {
                area = GetModel(callNum);
            }
            else
            {
                try
                {
                    lock (mobileDic)
                    {
                        // A number shorter than seven characters, or a prefix that is not cached,
                        // throws and ends in the catch below, which returns null.
                        area = mobileDic[callNum.Substring(0, 4)][callNum.Substring(0, 7)];
                    }
                }
                catch
                {
                    return null;
                }
            }
            return area;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int MobilAreaID)
        {
            return dal.Exists(MobilAreaID);
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string headCode)
        {
            return dal.Exists(headCode);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Mobilarea model, out string strReturn)
        {
            strReturn = string.Empty;
            int result = dal.Add(model, out strReturn);
            // Only a result of 0 counts as success. The index is changed only then, so a failed
            // insert leaves it untouched.
            if (result == 0)
            {
                AddMobileDic(model);
            }
            return result;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(Mobilarea model, out string strReturn)
        {
            strReturn = string.Empty;
            // The stored HeadCode is read before updating, so the entry under it can be evicted
            // when the update changes HeadCode.
            Mobilarea old = dal.GetModel(model.MobilAreaID);
            int result = dal.Update(model, out strReturn);
            if (result == 0)
            {
                // Removing first is needed even when HeadCode is unchanged, because AddMobileDic
                // would otherwise fail on the existing key. If the old row could not be read, the
                // new HeadCode is used as the key to evict.
                RemoveMobileDic(new string[] { old == null ? model.HeadCode : old.HeadCode });
                AddMobileDic(model);
            }
            return result;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            strReturn = string.Empty;
            // The matching HeadCodes are read before the delete, because once the rows are gone
            // the condition no longer finds them and their index entries could not be found.
            DataTable dt = this.GetDataTable(condition);
            if (dt == null)
            {
                // A null table becomes an empty one, so no index entries are removed.
                dt = new DataTable();
            }
            string[] codes = new string[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                codes[i] = dt.Rows[i]["HeadCode"].ToString();
            }
            int result = dal.Delete(condition, out strReturn);
            if (result == 0)
            {
                this.RemoveMobileDic(codes);
            }
            return result;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Mobilarea GetModel(int MobilAreaID)
        {

            return dal.GetModel(MobilAreaID);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Mobilarea GetModel(string headCode)
        {

            return dal.GetModel(headCode);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetDataTable(string strWhere)
        {
            return dal.GetDataTable(strWhere);
        }
        /// <summary>
        /// Linq模型
        /// </summary>
        public IEnumerable GetDataTableEnumerable(string strWhere)
        {
            DataTable table = dal.GetDataTable(strWhere);
            // AsEnumerable comes from System.Data.DataSetExtensions and yields the DataRow objects
            // of the table.
            return table.AsEnumerable();
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Mobilarea> GetModelList(string strWhere)
        {
            DataTable dt = dal.GetDataTable(strWhere);
            return DataTableToList(dt);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Mobilarea> DataTableToList(DataTable dt)
        {
            List<Mobilarea> modelList = new List<Mobilarea>();
            // Expects a non-null table; dt.Rows is read without a check.
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                Mobilarea model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new Mobilarea();
                    // A DBNull value turns into "" through ToString, so an empty ID leaves
                    // MobilAreaID at its default of 0 and is not parsed.
                    if (dt.Rows[n]["MobilAreaID"].ToString() != "")
                    {
                        model.MobilAreaID = int.Parse(dt.Rows[n]["MobilAreaID"].ToString());
                    }
                    model.HeadCode = dt.Rows[n]["HeadCode"].ToString();
                    model.Area = dt.Rows[n]["Area"].ToString();
                    model.AreaName = dt.Rows[n]["AreaName"].ToString();
                    // ISP is read only when the column is present, so tables without it still map,
                    // and ISP keeps its default.
                    if (dt.Columns.Contains("ISP"))
                    {
                        model.ISP = dt.Rows[n]["ISP"].ToString();
                    }
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 表格某字段在某些条件下的数据
        /// </summary>
        /// <param name="filedName">字段名</param>
        /// <param name="condition">排序条件</param>
        /// <returns></returns>
        public object GetObject(string filedName, string condition, string orderField)
        {
            return dal.GetObject(filedName, condition, orderField);
        }
        /// <summary>
        /// 得到上一条数据的主键
        /// </summary>
        /// <param name="mobilAreaID">当前编号</param>
        /// <param name="strWhere">查询条件</param>
        /// <returns></returns>
        public string GetPrevDataMobilAreaID(string mobilAreaID,
            string strWhere, string orderField, Enums.UpDownType type)
        {
            // Asks for the key of the d_MobilArea row before mobilAreaID in the given filter and
            // order, always with Prev as the direction.
            return dal.GetPrevOrNextPrimaryKey("d_MobilArea", "MobilAreaID", mobilAreaID, strWhere, orderField, Enums.UpDownType.Prev);
        }

        /// <summary>
        /// 得到下一条数据的主键
        /// </summary>
        /// <param name="mobilAreaID">当前编号</param>
        /// <param name="strWhere">查询条件</param>
        /// <returns></returns>
        public string GetNextDataMobilAreaID(string mobilAreaID,
             string strWhere, string orderField, Enums.UpDownType type)
        {
            // Same query as the method above, with Next as the direction.
            return dal.GetPrevOrNextPrimaryKey("d_MobilArea", "MobilAreaID", mobilAreaID, strWhere, orderField, Enums.UpDownType.Next);
        }
        /// <summary>
        /// 获取表格指定字段在某范围的最大值
        /// </summary>
        /// <param name="mobilAreaId">主键字段</param>
        /// <param name="orderField">字段</param>
        /// <returns></returns>
        public string GetMaxId(string mobilAreaId, string orderField)
        {
            // Runs MAX over the whole table with an empty condition. A null result becomes an
            // empty string instead of throwing on ToString.
            object maxId = dal.GetObject("MAX(mobilAreaId)", "", orderField);
            if (maxId == null)
            {
                return string.Empty;
            }
            return maxId.ToString();
        }
        /// <summary>
        /// 获取表格指定字段在某范围的最小值
        /// </summary>
        /// <param name="mobilAreaId">主键字段</param>
        /// <param name="orderField">字段</param>
        /// <returns></returns>
        public string GetMinId(string mobilAreaId, string orderField)
        {
            // Runs MIN the same way as GetMaxId, and a null result also becomes an empty string.
            object minId = dal.GetObject("MIN(mobilAreaId)", "", orderField);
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
