using System.Data;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.IDAL
{
    /// <summary>
    /// 接口层 资费方案
    /// </summary>
    public interface IChargeschemeService
    {
        #region  成员方法
        /// <summary>
        /// 条件由调用方给出，带 WHERE 关键字(或为空串)
        /// </summary>
        DataTable GetDataTable(string strWhere);
        #endregion  成员方法
    }
}
