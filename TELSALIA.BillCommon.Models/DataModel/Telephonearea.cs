using System;

namespace TELSALIA.BillCommon.Models.DataModel
{
    /// <summary>
    /// 固话区号:d_TelephoneArea
    /// </summary>
    [Serializable]
    public class Telephonearea
    {
        public Telephonearea()
        { }
        #region Model
        public int TelephoneAreaID { get; set; }
        public string AreaCode { get; set; }
        public string Area { get; set; }
        public string AreaName { get; set; }
        #endregion Model
    }
}
