/*
 * Keeps a shared in-memory map from telephone area code to area record on top of the data layer,
 * for fast lookup of an incoming number's area. GetTelphoneDic clears and rebuilds the whole map
 * from the database. Add, Update and Delete each call it again after the data layer returns 0, so
 * the map follows the table. GetModelByCallNum matches the longest cached prefix of a number that
 * starts with 0. The other members pass straight to the data layer.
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
    /// d_TelephoneArea
    /// </summary>
    public class TelephoneareaManager
    {
        /// <summary>
        /// Created by the factory from "TelephoneareaService"; the `as` cast leaves it null if the
        /// type does not match.
        /// </summary>
        private readonly ITelephoneareaService dal = FactoryClass.CreateDataAccess("TelephoneareaService") as ITelephoneareaService;
        public TelephoneareaManager()
        { }
        /// <summary>
        /// Static, so all instances share one map. The key is AreaCode, and every access locks on
        /// the map itself.
        /// </summary>
        public static Dictionary<string, Telephonearea> telphoneDic = new Dictionary<string, Telephonearea>();
        /// <summary>
        /// 获取初始化所有数据 
        /// </summary>
        public void GetTelphoneDic()
        {
            // Clear runs under the lock, so a reader on another thread waits for the reload.
            lock (telphoneDic)
            {
                // Clearing first makes a repeated reload possible; otherwise Add would throw on
                // codes that are already present.
                telphoneDic.Clear();
                List<Telephonearea> list = GetModelList("");
                if (list == null)
                {
                    return;
                }
                foreach (Telephonearea tel in list)
                {
                    // A separate copy is stored, so the map does not share objects with the list.
                    Telephonearea cached = new Telephonearea();
                    cached.TelephoneAreaID = tel.TelephoneAreaID;
                    cached.AreaCode = tel.AreaCode;
                    cached.Area = tel.Area;
                    cached.AreaName = tel.AreaName;
                    // A duplicate AreaCode throws ArgumentException. Nothing here catches it, so
                    // it passes to the caller and leaves the map filled only up to that row, and
                    // the lock is released.
                    telphoneDic.Add(tel.AreaCode, cached);
                }
            }
        }
        /// <summary>
        /// 增加电话区域
        /// </summary>
        private void AddTelphoneDic(Telephonearea model)
        {
            lock (telphoneDic)
            {
                // Add throws if the code is already cached.
                telphoneDic.Add(model.AreaCode, model);
            }
        }
        /// <summary>
        /// 删除电话区域
        /// </summary>
        private void RemoveTelphoneDic(string[] areaCodes)
        {
            lock (telphoneDic)
            {
                for (int i = 0; i < areaCodes.Length; i++)
                {
                    string areaCode = areaCodes[i];
                        // A code that is not cached is ignored, because Remove returns false.
                        telphoneDic.Remove(areaCode);
                }
            }
        }
        /// <summary>
        /// 通过呼入号码获取model信息
        /// </summary>        
        public Telephonearea GetModelByCallNum(string callNum)
        {
            lock (telphoneDic)
            {
                // An empty number returns null before Substring could throw on it.
                if (callNum == string.Empty)
                {
                    return null;
                }
                // Only numbers that start with 0 are looked up; any other number returns null.
                if (callNum.Substring(0, 1) != "0")
                {
                    return null;
                }
                // Numbers shorter than six characters, or a lookup while the map is empty, fall
                // through to null even if a shorter prefix would match.
                if (telphoneDic.Count > 0 && callNum.Length >= 6)
                {
                    // Tries prefixes from six down to three characters, so the longest cached code
                    // wins. Example: "01012345678" checks "010123", "01012" and "0101", then
                    // returns the entry for "010" if only that one is cached.
                    if (telphoneDic.ContainsKey(callNum.Substring(0, 6)))
                    {
                        return telphoneDic[callNum.Substring(0, 6)];
                    }
                    else if (telphoneDic.ContainsKey(callNum.Substring(0, 5)))
                    {
                        return telphoneDic[callNum.Substring(0, 5)];
                    }
                    else if (telphoneDic.ContainsKey(callNum.Substring(0, 4)))
                    {
                        return telphoneDic[callNum.Substring(0, 4)];
                    }
                    else if (telphoneDic.ContainsKey(callNum.Substring(0, 3)))
                    {
                        return telphoneDic[callNum.Substring(0, 3)];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 通过地区号取得信息（添加号码时使用）
        /// </summary>
        public Telephonearea GetModelByAreaCode(string areaCode)
        {
            lock (telphoneDic)
            {
                // The area code must match a key exactly; no prefix matching is done.
                if (telphoneDic.Count > 0 && telphoneDic.ContainsKey(areaCode))
                {
                    return telphoneDic[areaCode];
                }
            }
            // Returns a new empty object instead of null when nothing matches, so callers get
            // default field values.
            return new Telephonearea();
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int TelephoneAreaID)
        {
            return dal.Exists(TelephoneAreaID);
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string areaCode)
        {
            return dal.Exists(areaCode);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Telephonearea model, out string strReturn)
        {
            strReturn = string.Empty;
            // The out value is passed on as out, so the data layer must assign it.
            int result = dal.Add(model, out strReturn);
            if (result == 0)
            {
                // On success the whole map is rebuilt from the database and not just patched, so
                // it also picks up changes made elsewhere.
                GetTelphoneDic();
            }
            return result;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(Telephonearea model, out string strReturn)
        {
            strReturn = string.Empty;
            int result = dal.Update(model, out strReturn);
            if (result == 0)
            {
                // Reloads the whole map after a successful update, which also handles a changed
                // AreaCode.
                GetTelphoneDic();
            }
            return result;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            strReturn = string.Empty;
            int result = dal.Delete(condition, out strReturn);
            if (result == 0)
            {
                // Reloads after a successful delete, so the removed codes drop out of the map.
                GetTelphoneDic();
            }
            return result;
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
        /// 得到一个对象实体
        /// </summary>
        public Telephonearea GetModel(int TelephoneAreaID)
        {

            return dal.GetModel(TelephoneAreaID);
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
        public List<Telephonearea> GetModelList(string strWhere)
        {
            DataTable dt = dal.GetDataTable(strWhere);
            return DataTableToList(dt);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Telephonearea> DataTableToList(DataTable dt)
        {
            List<Telephonearea> modelList = new List<Telephonearea>();
            // Unlike the other managers, a null table gives an empty list instead of an exception.
            if (dt == null)
            {
                return modelList;
            }
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                Telephonearea model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new Telephonearea();
                    // An empty ID cell leaves TelephoneAreaID at 0; the string columns become ""
                    // for DBNull.
                    if (dt.Rows[n]["TelephoneAreaID"].ToString() != "")
                    {
                        model.TelephoneAreaID = int.Parse(dt.Rows[n]["TelephoneAreaID"].ToString());
                    }
                    model.AreaCode = dt.Rows[n]["AreaCode"].ToString();
                    model.Area = dt.Rows[n]["Area"].ToString();
                    model.AreaName = dt.Rows[n]["AreaName"].ToString();
                    modelList.Add(model);
                }
            }
            return modelList;
        }
        /// <summary>
        /// 得到上一条数据的主键
        /// </summary>
        /// <param name="telephoneAreaID">当前编号</param>
        /// <param name="strWhere">查询条件</param>
        /// <returns></returns>
        public string GetPrevDataMobilAreaID(string telephoneAreaID,
            string strWhere, string orderField, Enums.UpDownType type)
        {
            // Looks up the neighbouring key in d_TelephoneArea by TelephoneAreaID, always with
            // Prev as the direction.
            return dal.GetPrevOrNextPrimaryKey("d_TelephoneArea", "TelephoneAreaID", telephoneAreaID, strWhere, orderField, Enums.UpDownType.Prev);
        }
        /// <summary>
        /// 得到下一条数据的主键
        /// </summary>
        /// <param name="telephoneAreaID">当前编号</param>
        /// <param name="strWhere">查询条件</param>
        /// <returns></returns>
        public string GetNextDataMobilAreaID(string telephoneAreaID,
             string strWhere, string orderField, Enums.UpDownType type)
        {
            // Same lookup with Next as the direction.
            return dal.GetPrevOrNextPrimaryKey("d_TelephoneArea", "TelephoneAreaID", telephoneAreaID, strWhere, orderField, Enums.UpDownType.Next);
        }
        /// <summary>
        /// 获取表格指定字段在某范围的最大值
        /// </summary>
        /// <param name="telephoneAreaId">主键字段</param>
        /// <param name="orderField">字段</param>
        /// <returns></returns>
        public string GetMaxId(string telephoneAreaId, string orderField)
        {
            // Takes the MAX over the whole table with no condition, and returns an empty string
            // when the result is null.
            object maxId = dal.GetObject("MAX(telephoneAreaId)", "", orderField);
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
            // Takes the MIN the same way, and returns an empty string when the result is null.
            object minId = dal.GetObject("MIN(telephoneAreaId)", "", orderField);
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
