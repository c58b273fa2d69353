// Stand-in for the SMS platform's balance service that the hang-up SMS dashboard
// (ExhibitionController.HangUpSmsLoad) posts to at the MsgURL setting; the real platform can't be
// had here. It listens on 127.0.0.1, keeps its accounts (name,password,balance) in its own data
// file (accounts.txt), and answers a form POST of apName/apPassword with XML holding
// response/balance/value for a known account, or a response without a balance otherwise.
// Usage: mono SmsPlatform.exe [port (8090)] [accounts file (accounts.txt beside the program)]
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Web;

namespace SmsPlatform
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            string accountsFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.txt");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("SMS platform stand-in on http://127.0.0.1:" + port + "/ (accounts: " + accountsFile + ")");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, accountsFile);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        /// <summary>
        /// 余额查询:按表单中的 apName/apPassword 查账户，返回 XML
        /// </summary>
        private static void Answer(HttpListenerContext context, string accountsFile)
        {
            if (context.Request.HttpMethod != "POST")
            {
                context.Response.StatusCode = 405;
                return;
            }
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            NameValueCollection form = HttpUtility.ParseQueryString(body, Encoding.UTF8);
            string balance = FindBalance(accountsFile, form["apName"], form["apPassword"]);
            string xml = balance == null
                ? "<?xml version=\"1.0\" encoding=\"utf-8\"?><response><result>1</result><message>unknown account or wrong password</message></response>"
                : "<?xml version=\"1.0\" encoding=\"utf-8\"?><response><result>0</result><balance><value>" + SecurityElement.Escape(balance) + "</value></balance></response>";
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 从账户文件中取余额;账户不存在或密码不符时返回 null。文件每次重读，改动即时生效
        /// </summary>
        private static string FindBalance(string accountsFile, string name, string password)
        {
            foreach (string line in File.ReadAllLines(accountsFile, Encoding.UTF8))
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                string[] fields = line.Split(',');
                if (fields.Length == 3 && fields[0].Trim() == name && fields[1].Trim() == password)
                {
                    return fields[2].Trim();
                }
            }
            return null;
        }
    }
}
