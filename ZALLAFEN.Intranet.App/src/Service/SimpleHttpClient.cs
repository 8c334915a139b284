/*
 * Every public method goes through Send, which builds one HttpRequestMessage, joins the base
 * address to the relative path, adds the bearer header when a token is given, and hands the
 * message to a single shared HttpClient. The overloads differ only in method and body: GETs have
 * no body, and posts carry either form-encoded pairs or a UTF-8 JSON string. The assembly
 * attribute registers the class with the Xamarin.Forms DependencyService.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.Service;

[assembly: Xamarin.Forms.Dependency(typeof(SimpleHttpClient))]
namespace ZALLAFEN.Intranet.App.Service
{
    /// <summary>
    /// Sends the managers' requests to the intranet service: GETs and file downloads with the
    /// bearer token, form posts and JSON posts. The environment variable INTRANET_WS_URL, when set,
    /// takes the place of the service address that the managers give.
    /// </summary>
    public class SimpleHttpClient : ISimpleHttpClient
    {
        /// <summary>
        /// Every call and instance uses this one client, so connections are reused. Headers are set
        /// on each message and never on the client, so concurrent requests never see each other's
        /// tokens.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        public Task<HttpResponseMessage> SendRequest(string url, string requestUri)
        {
            return SendRequest(url, requestUri, null);
        }

        public Task<HttpResponseMessage> SendRequest(string url, string requestUri, string token)
        {
            return Send(HttpMethod.Get, url, requestUri, null, token);
        }

        public Task<HttpResponseMessage> DownloadFileStream(string url, string requestUri, string token = null)
        {
            // This sends the same GET as SendRequest. SendAsync gets no completion option, so the
            // whole body is buffered before the task completes.
            return Send(HttpMethod.Get, url, requestUri, null, token);
        }

        public Task<HttpResponseMessage> SendPostRequest(string url, string requestUri, PostRequestBody body, string token = null)
        {
            return Send(HttpMethod.Post, url, requestUri, new FormUrlEncodedContent(body), token);
        }

        public Task<HttpResponseMessage> SendPostRequest(string url, string requestUri, string body, string token = null)
        {
            // A null body is sent as an empty string, because StringContent does not accept null.
            return Send(HttpMethod.Post, url, requestUri, new StringContent(body ?? string.Empty, Encoding.UTF8, "application/json"), token);
        }

        private static Task<HttpResponseMessage> Send(HttpMethod method, string url, string requestUri, HttpContent content, string token)
        {
            var baseUrl = System.Environment.GetEnvironmentVariable("INTRANET_WS_URL");
            var request = new HttpRequestMessage(method, (string.IsNullOrEmpty(baseUrl) ? url : baseUrl).TrimEnd('/') + "/" + requestUri)
            {
                Content = content
            };
            // A null or empty token sends the request with no Authorization header.
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            return Client.SendAsync(request);
        }
    }
}
