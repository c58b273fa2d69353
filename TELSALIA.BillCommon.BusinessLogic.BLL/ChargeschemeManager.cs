/*
 * Loads charge schemes as typed objects. The data layer returns a DataTable for the condition, and
 * each row is copied field by field into a new Chargescheme, keeping the table's row order.
 */
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 资费方案(d_Chargescheme)
    /// </summary>
    public class ChargeschemeManager
    {
        private readonly IChargeschemeService dal = (IChargeschemeService)FactoryClass.CreateDataAccess("ChargeschemeService");
        public ChargeschemeManager()
        { }

        #region  Method
        /// <summary>
        /// 获得数据列表;条件带 WHERE 关键字(或为空串)
        /// </summary>
        public List<Chargescheme> GetModelList(string strWhere)
        {
            DataTable dt = dal.GetDataTable(strWhere);
            // An empty table yields an empty list, not null.
            List<Chargescheme> modelList = new List<Chargescheme>();
            foreach (DataRow row in dt.Rows)
            {
                Chargescheme model = new Chargescheme();
                // The ID columns are parsed from their text form, so a DBNull or non-integer
                // ChargeSchemeID or OperatorID throws FormatException and no list is returned. A
                // DBNull text column comes through as an empty string.
                model.ChargeSchemeID = int.Parse(row["ChargeSchemeID"].ToString());
                model.OperatorID = int.Parse(row["OperatorID"].ToString());
                model.CallDirection = row["CallDirection"].ToString();
                model.HeadCode = row["HeadCode"].ToString();
                model.TargetNum = row["TargetNum"].ToString();
                model.TelephoneTrafficType = row["TelephoneTrafficType"].ToString();
                model.Remark = row["Remark"].ToString();
                modelList.Add(model);
            }
            return modelList;
        }
        #endregion  Method
    }
}
