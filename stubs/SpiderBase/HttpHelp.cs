// Stand-in for the outside SpiderBase library's HTTP helper, which no package registry serves.
// Only the members that the program calls; the requests themselves go through HttpClient.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace SpiderBase
{
    public class HttpHelp
    {
        /// <summary>The client that sends the requests; null makes one from cookieContainer on first use.</summary>
        public HttpClient httpClient;
        public CookieContainer cookieContainer = new CookieContainer();
        /// <summary>Sent as the Content-Type header unless blank.</summary>
        public string ContentType;
        public string ContentTypeCharSet;
        public string Referer;
        public Dictionary<string, string> RequestHeaders = new Dictionary<string, string>();
        /// <summary>The status code of the last reply.</summary>
        public HttpStatusCode? statusCode;

        public Task<string> GetAsync(string url)
        {
            return SendAsync(HttpMethod.Get, url, null);
        }

        public Task<string> PostAsync(string url, string body)
        {
            return SendAsync(HttpMethod.Post, url, Encoding.UTF8.GetBytes(body ?? ""));
        }

        public Task<string> UploadBytesAsync(string url, byte[] bytes, string method)
        {
            return SendAsync(new HttpMethod(method), url, bytes);
        }

        /// <summary>
        /// Sends one request and returns the reply's body, also for an error status.
        /// </summary>
        async Task<string> SendAsync(HttpMethod method, string url, byte[] body)
        {
            if (httpClient == null)
            {
                httpClient = new HttpClient(new HttpClientHandler { CookieContainer = cookieContainer, UseCookies = true });
            }
            using (var request = new HttpRequestMessage(method, url))
            {
                if (!string.IsNullOrWhiteSpace(Referer))
                {
                    request.Headers.Referrer = new Uri(Referer);
                }
                foreach (var header in RequestHeaders)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    if (!string.IsNullOrWhiteSpace(ContentType))
                    {
                        string charset = string.IsNullOrWhiteSpace(ContentTypeCharSet) ? "" : "; charset=" + ContentTypeCharSet;
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", ContentType + charset);
                    }
                }
                using (var response = await httpClient.SendAsync(request))
                {
                    statusCode = response.StatusCode;
                    return await response.Content.ReadAsStringAsync();
                }
            }
        }
    }
}
