/*
 * Runs once when the application starts. It registers areas, then the route table, whose Default
 * route sends an empty URL to Login/Index. Last, it installs the PDF font resolver so that PDF
 * export has a font to use.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace ReportWeb_MVC
{
    /// <summary>
    /// 网页程序的启动:注册默认路由 {controller}/{action}/{id},首页为登录页
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        #region 路由
        /// <summary>
        /// 注册路由
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Keeps requests for .axd handler resources out of MVC routing so their handlers still
            // serve them.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Login", action = "Index", id = UrlParameter.Optional });
        }
        #endregion

        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            RegisterRoutes(RouteTable.Routes);
            Models.PdfFontResolver.Register();
        }
    }
}
