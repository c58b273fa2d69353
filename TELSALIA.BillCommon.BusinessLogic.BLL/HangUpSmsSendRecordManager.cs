/*
 * Hang-up SMS send records. GetModelList fetches a DataTable for the condition and hands it to
 * DataTableToList, which turns each row into one HangUpSmsSendRecord. DataTableToList is public
 * and accepts any table that has these columns.
 */
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 挂机短信发送记录
    /// </summary>
    public class HangUpSmsSendRecordManager
    {
        private readonly IHangUpSmsSendRecordService dal = (IHangUpSmsSendRecordService)FactoryClass.CreateDataAccess("HangUpSmsSendRecordService");
        public HangUpSmsSendRecordManager()
        { }

        #region  Method
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<HangUpSmsSendRecord> GetModelList(string strWhere)
        {
            return DataTableToList(dal.GetDataTable(strWhere));
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<HangUpSmsSendRecord> DataTableToList(DataTable dt)
        {
            // A table missing any of the named columns makes the row indexer throw
            // ArgumentException. An empty table gives an empty list.
            List<HangUpSmsSendRecord> modelList = new List<HangUpSmsSendRecord>();
            foreach (DataRow row in dt.Rows)
            {
                HangUpSmsSendRecord model = new HangUpSmsSendRecord();
                // HangUpSmsSendRecordID, MsgCount and SendResult are parsed from text and throw
                // FormatException when they are DBNull or not integers.
                model.HangUpSmsSendRecordID = int.Parse(row["HangUpSmsSendRecordID"].ToString());
                model.ExtensionNum = row["ExtensionNum"].ToString();
                model.CallNumber = row["CallNumber"].ToString();
                model.CallDirection = row["CallDirection"].ToString();
                model.MsgContent = row["MsgContent"].ToString();
                model.MsgCount = int.Parse(row["MsgCount"].ToString());
                // 发送时间按当前区域格式写成文本(zh-CN: 2026/12/1 8:00:00)，调用方再转回日期
                model.SendDate = row["SendDate"].ToString();
                model.SendResult = int.Parse(row["SendResult"].ToString());
                modelList.Add(model);
            }
            return modelList;
        }
        #endregion  Method
    }
}
