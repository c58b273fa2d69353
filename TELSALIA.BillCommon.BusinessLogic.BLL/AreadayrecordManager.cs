/*
 * Business layer for the area daily statistics. Add forwards a record to the data-access object
 * and returns its result. GetDataTable fetches the per-area summary, then fills the
 * CallDurationFormat column of every row from that row's CallDuration seconds.
 */
using System;
using System.Data;
using TELSALIA.BillCommon.BusinessLogic.Common;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 区域日统计(d_Areadayrecord)
    /// </summary>
    public class AreadayrecordManager
    {
        private readonly IAreadayrecordService dal = (IAreadayrecordService)FactoryClass.CreateDataAccess("AreadayrecordService");
        public AreadayrecordManager()
        { }

        #region  Method
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Areadayrecord model, out string strReturn)
        {
            return dal.Add(model, out strReturn);
        }

        /// <summary>
        /// 区域话务统计：ROWNUM,AreaDayRecordID,Area,AreaName,CallCharge,CallCount,CallDuration(秒),CallDurationFormat(hh:mm:ss)，按地区汇总
        /// </summary>
        /// <param name="strWhere">条件(不带 where)，空为全部</param>
        public DataTable GetDataTable(string strWhere)
        {
            DataTable dt = dal.GetDataTable(strWhere);
            foreach (DataRow row in dt.Rows)
            {
                // Example: a CallDuration of 3725 gives "01:02:05". Convert.ToInt32 throws on a
                // DBNull duration, which stops the whole table from being returned.
                row["CallDurationFormat"] = CommMethod.ConvertTime(Convert.ToInt32(row["CallDuration"]));
            }
            return dt;
        }
        #endregion  Method
    }
}
