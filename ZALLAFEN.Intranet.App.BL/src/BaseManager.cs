/*
 * Base class for the web-service managers. Its Get, GetList, GetSingle, GetFile and Post helpers
 * send the stored access token with each request. When a reply is 401, TokenRefreshed asks
 * AccountManager.Refresh for new tokens and the same request is sent once more; it reads Token
 * again, so the retry carries whatever token is then in storage. Replies are deserialised with
 * Json.NET, and unknown JSON members are ignored. ServiceFactory and AccountManager are created on
 * first use and then reused by the same instance, and both work with the Url given at
 * construction.
 */
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL
{
    public class BaseManager
    {
        /// <summary>
        /// Base address for every request, also handed to the AccountManager that performs token
        /// refreshes.
        /// </summary>
        protected string Url;

        private ServiceFactory ServiceFactory_;
        protected ServiceFactory ServiceFactory
        {
            get 
            {
                if (ServiceFactory_ == null)
                {
                    ServiceFactory_ = new ServiceFactory();
                }
                return ServiceFactory_; 
            }
        }

        private AccountManager AccountManager_;
        protected AccountManager AccountManager
        {
            get
            {
                if (AccountManager_ == null)
                {
                    // The refresh manager is built from the same Url, so tokens are renewed on the
                    // same server that rejected the call.
                    AccountManager_ = new AccountManager(Url);
                }
                return AccountManager_;
            }
        }

        protected BaseManager(string url)
        {
            Url = url;
        }

        /// <summary>
        /// The value is read from storage on every access and is never cached.
        /// </summary>
        private string RefreshToken
        {
            get
            {
                return ServiceFactory.InternalStorageService.RefreshToken;
            }
        }

        private string Token
        {
            get
            {
                return ServiceFactory.InternalStorageService.AccessToken;
            }
        }

        /// <summary>
        /// Returns true only for a 401 whose refresh produced an access token, and false for any
        /// other status. If the refresh fails it throws ExceptionUnauthorized, so the caller never
        /// retries with the old token.
        /// </summary>
        private async Task<bool> TokenRefreshed(HttpResponseMessage response)
        {
            if ((int)response.StatusCode == 401)
            {
                var model = await AccountManager.Refresh(RefreshToken);

                if (model == null || string.IsNullOrEmpty(model.access_token))
                {
                    throw new ExceptionUnauthorized();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the request and deserialises the reply into object, which is then discarded. This
        /// still raises on error statuses and on a failed refresh.
        /// </summary>
        protected async Task Get(string requestUri)
        {
            await Get<object>(requestUri);
        }

        protected async Task<List<T>> GetList<T>(string requestUri)
        {
            return await Get<List<T>>(requestUri);
        }

        protected async Task<T> GetSingle<T>(string requestUri)
        {
            return await Get<T>(requestUri);
        }

        /// <summary>
        /// Returns null when there is no reply or when the status is 410. The 410 check runs before
        /// the refresh, so a 410 never causes a retry.
        /// </summary>
        protected async Task<byte[]> GetFile(string requestUri)
        {
            var response = await DependencyService.Get<ISimpleHttpClient>().DownloadFileStream(Url, requestUri, Token);

            if (response == null || (int)response.StatusCode == 410)
            {
                return null;
            }

            if (await TokenRefreshed(response))
            {
                response = await DependencyService.Get<ISimpleHttpClient>().DownloadFileStream(Url, requestUri, Token);
            }

            // Any other error status, or a second 401, throws, so an error body is never returned
            // as file bytes.
            if (response != null)
            {
                response.EnsureSuccessStatusCode();
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    //We create an instance of memory stream and use the provided stream.
                    MemoryStream ms = new MemoryStream();
                    // The whole body is copied into memory before the bytes are returned.
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }

            return null;
        }

        /// <summary>
        /// Sends no token and does no refresh. It uses a fresh HttpClient and deserialises the body
        /// without looking at the status code.
        /// </summary>
        protected async Task<T> GetAnonymous<T>(string requestUri)
        {
            HttpClient client = new HttpClient();
            var response = await client.GetAsync(Url + "/" + requestUri);

            if (response == null)
            {
                return default(T);
            }

            if (response != null)
            {
                string body = response.Content.ReadAsStringAsync().Result;
                return DeserializeObject<T>(body);
            }

            return default(T);
        }

        /// <summary>
        /// A null reply gives default(T), so GetList returns null rather than an empty list.
        /// </summary>
        protected async Task<T> Get<T>(string requestUri)
        {         
            var response = await DependencyService.Get<ISimpleHttpClient>().SendRequest(Url, requestUri, Token);
           
            if (response == null)
            {
                return default(T);
            }

            // Only one retry is made; a second 401, like any other error status, throws instead of
            // being deserialised as if it were the reply body.
            if (await TokenRefreshed(response))
            {
                response = await DependencyService.Get<ISimpleHttpClient>().SendRequest(Url, requestUri, Token);
            }

            if (response != null)
            {
                response.EnsureSuccessStatusCode();
                string body = response.Content.ReadAsStringAsync().Result;
                return DeserializeObject<T>(body);
            }

            return default(T);
        }
        
        /// <summary>
        /// The whole array is serialised as one JSON array. The body is serialised again for the
        /// retry.
        /// </summary>
        protected async Task<R> Post<T,R>(string requestUri, string parameterName, T[] obj)
        {
            var response = await DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, SerializeObject(obj), Token);

            if (response == null)
            {
                return default(R);
            }

            if (await TokenRefreshed(response))
            {
                response = await DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, SerializeObject(obj), Token);
            }

            if (response != null)
            {
                response.EnsureSuccessStatusCode();
                string body = response.Content.ReadAsStringAsync().Result;
                return DeserializeObject<R>(body);
            }

            return default(R);            
        }

        /// <summary>
        /// Same flow as the array overload, with one object serialised as the body.
        /// </summary>
        protected async Task<R> Post<T, R>(string requestUri, string parameterName, T obj)
        {
            var response = await DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, SerializeObject(obj), Token);

            if (response == null)
            {
                return default(R);
            }

            if (await TokenRefreshed(response))
            {
                response = await DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, SerializeObject(obj), Token);
            }

            if (response != null)
            {
                response.EnsureSuccessStatusCode();
                string body = response.Content.ReadAsStringAsync().Result;
                return DeserializeObject<R>(body);
            }

            return default(R);
        }
             
        /// <summary>
        /// The caller awaits it and catches its exceptions; the response is thrown away.
        /// </summary>
        protected async Task Post<T>(string requestUri, string parameterName, T[] obj)
        {
            // The status is never checked. Only a failed refresh, through ExceptionUnauthorized,
            // or a transport exception reaches the caller.
            var response = await DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, SerializeObject(obj), Token);

            if (response == null)
            {
                return;
            }

            if (await TokenRefreshed(response))
            {
                response = await DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, SerializeObject(obj), Token);
            }
        }

        protected async Task Post<T>(string requestUri, string parameterName, T obj)
        {
            // Same flow as the array overload, with one object as the body and no status check.
            var response = await DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, SerializeObject(obj), Token);

            if (response == null)
            {
                return;
            }

            if (await TokenRefreshed(response))
            {
                response = await DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, SerializeObject(obj), Token);
            }
        }

        /// <summary>
        /// Uses the default Json.NET settings.
        /// </summary>
        private string SerializeObject<T>(T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        protected T DeserializeObject <T>(string json)
        {
            // JSON properties with no matching member are skipped, so one JSON body can be read as
            // different types. Login relies on this when it reads a failed reply twice.
            return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings()
            {
                MissingMemberHandling = MissingMemberHandling.Ignore
            });
        }
    }


}
