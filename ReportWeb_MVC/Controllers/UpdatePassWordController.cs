/*
 * Lets a logged-in administrator change their own password, with Chinese and English view and
 * action pairs. Each update action finds the session user's record by user name and old password,
 * sets the new password on the first match and saves it. It answers with a "code:message" string:
 * 0 saved, 1 failed, 2 wrong old password.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.BusinessLogic.Common;
using Newtonsoft.Json;
using GS.LogLib.Log4Net;
using Admin = TELSALIA.BillCommon.Models.DataModel.AdministratorSet;
using AdminManager = TELSALIA.BillCommon.BusinessLogic.BLL.AdministratorSetManager;

namespace ReportWeb_MVC.Controllers
{
    public class UpdatePassWordController : Controller
    {
        // GET: /UpdatePassWord/
        AdminManager adminManager = new AdminManager();
        public ActionResult Index()
        {
            return View();
        }

        public string UpdatePwd(string OldPwd, string NewPwd)
        {
            // Needs Session["adminInfo"] to hold an Admin, or reading UserName throws. Both filter
            // values go through EscapeSql before being quoted into the condition.
            List<Admin> listAdmin = adminManager.GetModelList(string.Format("UserName='{0}' AND PassWord='{1}'", EscapeSql(((Admin)System.Web.HttpContext.Current.Session["adminInfo"]).UserName), EscapeSql(OldPwd)));
            if (listAdmin != null && listAdmin.Count > 0)
            {
                Admin admin = listAdmin[0];
                admin.PassWord = NewPwd;
                string sql = "";
                // A zero return from Update is reported as success and any other value as failure.
                // The SQL text from the out parameter is not used.
                if (adminManager.Update(admin, out sql) == 0)
                {
                    return "0:保存成功";
                }
                else
                {
                    return "1:保存失败";
                }
            }
            else
            {
                return "2:旧密码不正确";
            }
        }
        public ActionResult IndexEN()
        {
            return View();
        }
        /// <summary>
        /// Same flow as UpdatePwd, with English messages under the same codes.
        /// </summary>
        public string UpdatePwdEN(string OldPwd, string NewPwd)
        {
            List<Admin> listAdmin = adminManager.GetModelList(string.Format("UserName='{0}' AND PassWord='{1}'", EscapeSql(((Admin)System.Web.HttpContext.Current.Session["adminInfo"]).UserName), EscapeSql(OldPwd)));
            if (listAdmin != null && listAdmin.Count > 0)
            {
                Admin admin = listAdmin[0];
                admin.PassWord = NewPwd;
                string sql = "";
                if (adminManager.Update(admin, out sql) == 0)
                {
                    return "0:Saved successfully";
                }
                else
                {
                    return "1:Save failed";
                }
            }
            else
            {
                return "2:Old password is incorrect";
            }
        }

        /// <summary>
        /// Doubles each single quote, so O'Brien becomes O''Brien inside the quoted literal. Null
        /// is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
