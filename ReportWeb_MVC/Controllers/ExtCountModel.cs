/*
 * Plain data holder pairing an extension number string with an integer count, whose properties
 * read and write private fields without checks.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

using Newtonsoft.Json;

namespace ReportWeb_MVC.Controllers
{
    public class ExtCountModel
    {
        /// <summary>
        /// Stays null until set.
        /// </summary>
        private string _extensionNum;
        public string ExtensionNum { get { return _extensionNum; } set { _extensionNum = value; } }

        /// <summary>
        /// Stays zero until set.
        /// </summary>
        private int _extCount;
        /// <summary>
        /// 话机数量
        /// </summary>
        public int ExtCount { get { return _extCount; } set { _extCount = value; } }
    }
}
