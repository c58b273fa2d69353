/*
 * Handles admin sign-in. Index shows the form. SignIn looks the account up by user name through
 * AdministratorSetManager and compares its stored password with the posted one. On a match it puts
 * the whole AdministratorSet object in Session["adminInfo"] and redirects to Index; otherwise it
 * shows the form again with an error. MVC builds a new controller for each request, so the manager
 * field is created once per request.
 */
using System.Web.Mvc;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;

namespace ReportWeb_MVC.Controllers
{
    /// <summary>
    /// 登录:用管理员账号(AdministratorSet)登录,登录后的账号存入 Session["adminInfo"]
    /// </summary>
    public class LoginController : Controller
    {
        // GET: /Login/
        AdministratorSetManager administratorSetManager = new AdministratorSetManager();
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 核对用户名和密码:相符时存入 Session["adminInfo"] 并回到登录页,不符时提示错误,不存任何东西
        /// </summary>
        public ActionResult SignIn(string UserName, string PassWord)
        {
            AdministratorSet admin = administratorSetManager.GetModel(UserName);
            // An unknown user name (null account) and a wrong password take the same path, so both
            // produce the same message.
            if (admin != null && admin.PassWord == PassWord)
            {
                Session["adminInfo"] = admin;
                // Redirecting instead of rendering means a browser refresh reloads Index rather
                // than sending the sign-in request again.
                return RedirectToAction("Index");
            }
            ViewData["Error"] = "用户名或密码错误 / Wrong user name or password";
            // The view is rendered directly rather than redirected to, because ViewData does not
            // survive a redirect and the error would be lost.
            return View("Index");
        }
    }
}
