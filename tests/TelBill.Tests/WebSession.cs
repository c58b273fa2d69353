using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace TelBill.Tests
{
    /// <summary>
    /// One visitor of the web program that tools/test.sh starts (address in TELBILL_WEB_URL, default
    /// http://127.0.0.1:8081/): keeps its cookies, so its session lasts across requests.
    /// </summary>
    public sealed class WebSession : IDisposable
    {
        public static readonly Uri BaseUrl = new Uri(Environment.GetEnvironmentVariable("TELBILL_WEB_URL") ?? "http://127.0.0.1:8081/");

        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = BaseUrl,
            Timeout = TimeSpan.FromMinutes(2)
        };

        /// <summary>GETs a path such as "UpdatePassWord/IndexEN"; returns the body (fails on an error status).</summary>
        public string Get(string path)
        {
            return Read(client.GetAsync(path).Result);
        }

        /// <summary>POSTs a form given as name, value, name, value...; returns the body (fails on an error status).</summary>
        public string Post(string path, params string[] nameValues)
        {
            var fields = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                fields.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
            }
            return Read(client.PostAsync(path, new FormUrlEncodedContent(fields)).Result);
        }

        /// <summary>Signs in on the sign-in page; returns the page that follows.</summary>
        public string SignIn(string userName, string password)
        {
            return Post("Login/SignIn", "UserName", userName, "PassWord", password);
        }

        private static string Read(HttpResponseMessage response)
        {
            string body = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException((int)response.StatusCode + " " + response.RequestMessage.RequestUri + "\n" + body);
            }
            return body;
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
