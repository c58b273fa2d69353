/*
 * Passes LocalStorage inserts, updates and filtered selects straight to the ILocalStorageService
 * that the data-access factory creates. It adds no checks or mapping of its own.
 */
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using System.Data;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    public class LocalStorageManmager
    {
        /// <summary>
        /// The cast throws if the returned object does not implement ILocalStorageService.
        /// </summary>
        private readonly ILocalStorageService dal = (ILocalStorageService)FactoryClass.CreateDataAccess("LocalStorageService");

        public int ADD(TELSALIA.BillCommon.Models.DataModel.LocalStorage localStorage, out string strReturn)
        {
            strReturn = string.Empty;
            return dal.ADD(localStorage, out strReturn);
        }

        public DataTable Select(string where)
        {
            return dal.Select(where);
        }

        public int Update(TELSALIA.BillCommon.Models.DataModel.LocalStorage localStorage, out string strReturn)
        {
            return dal.Update(localStorage, out strReturn);
        }
    }
}
