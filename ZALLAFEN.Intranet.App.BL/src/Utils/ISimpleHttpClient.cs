/*
 * Contract for HTTP calls that return raw HttpResponseMessage results, so callers check status and
 * read bodies themselves. Each call takes a base url and a request URI. A token is required on the
 * second SendRequest, absent on the first and optional elsewhere.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ZALLAFEN.Intranet.App.BL.Utils
{
    public interface ISimpleHttpClient
    {
        Task<HttpResponseMessage> SendRequest(string url, string requestUri);

        Task<HttpResponseMessage> SendRequest(string url, string requestUri, string token);

        Task<HttpResponseMessage> DownloadFileStream(string url, string requestUri, string token = null);

        Task<HttpResponseMessage> SendPostRequest(string url, string requestUri, PostRequestBody body, string token = null);

        Task<HttpResponseMessage> SendPostRequest(string url, string requestUri, string body, string token = null);
    }
}
