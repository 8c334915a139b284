/*
 * Signs a user in and renews their tokens through a token endpoint on the web service, using the
 * platform HTTP client registered with the DependencyService. Login blocks until the reply
 * arrives, and Refresh is awaited. Each method keeps a reply only if it holds both an access token
 * and a refresh token, and then saves the tokens to internal storage. BaseManager reads those
 * tokens for its later calls and calls Refresh when a call is rejected.
 */
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL
{
    public class AccountManager : BaseManager
    {
        /// <summary>
        /// Relative path of the token endpoint, sent to the HTTP client together with Url by both
        /// Login and Refresh.
        /// </summary>
        private string requestUri = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "OAuth/Token");

        public AccountManager(string url)
            : base(url)
        {

        }

        public AuthenticationResult Login(string domain, string user, string password, string version, string idDevice)
        {
            AuthenticationResult model = null;
            string jsonResult = null;

            PostRequestBody body = new PostRequestBody();

            // The user name is trimmed of spaces only at its ends and joined to the domain with a
            // backslash, so domain "D" and user " x " give "D\x". A null user throws here, before
            // the try block, so that error reaches the caller.
            body.Add("username", string.Format("{0}\\{1}", domain, user.Trim(' ')));
            body.Add("password", password);
            body.Add("grant_type", "password");
            body.Add("client_id", "test");
            body.Add("client_secret", "test");
            body.Add("version", version);
            body.Add("idDevice", idDevice);

            try
            {
                var task = DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, body);
                // Wait blocks the calling thread, and any failure of the post surfaces as an
                // AggregateException, which the general catch at the end swallows.
                task.Wait();

                // No reply counts as a connection failure; an error reply is read below for the
                // service's error_description.
                if (task == null || task.Result == null)
                {
                    // This exception is not one of the rethrown kinds, so the general catch below
                    // swallows it and the caller gets null.
                    throw new ExceptionConnectionFailed("Error al connectar al servidor.");
                }

                if (task != null)
                {
                    jsonResult = task.Result.Content.ReadAsStringAsync().Result;
                    model = DeserializeObject<AuthenticationResult>(jsonResult);
                }

                // An error reply still deserialises into AuthenticationResult, because unknown
                // members are ignored, but its tokens are empty, so it is read a second time as an
                // error model.
                if (model == null || string.IsNullOrEmpty(model.access_token) || string.IsNullOrEmpty(model.refresh_token))
                {
                    if (jsonResult != null)
                    {
                        var errorModel = DeserializeObject<Models.Login.AuthenticationError>(jsonResult);
                        if (errorModel != null && !string.IsNullOrEmpty(errorModel.error_description))
                        {
                            throw new ExceptionLoginFailed(errorModel.error_description);
                        }
                    }

                    // A failed reply that gives no error_description is reported only as a null
                    // result.
                    return null;
                }

                ServiceFactory.InternalStorageService.Name = model.name;
                ServiceFactory.InternalStorageService.Code = model.code;
                ServiceFactory.InternalStorageService.Mail = model.mail;

                try
                {
                    // Boolean.Parse accepts only "true" or "false" in any case, so any other value
                    // or null is ignored and HasPicture keeps its previous value.
                    ServiceFactory.InternalStorageService.HasPicture = Boolean.Parse(model.has_picture);
                }
                catch (Exception) { }

                // The tokens are stored last, and BaseManager reads them on every request.
                ServiceFactory.InternalStorageService.AccessToken = model.access_token;
                ServiceFactory.InternalStorageService.RefreshToken = model.refresh_token;

            }
            catch (ExceptionLoginFailed ex)
            {
                // Only a failed login reaches the caller as an exception. Any other failure leaves
                // the method returning whatever model was set by then.
                throw ex;
            }
            catch (Exception) { }

            return model;
        }

        /// <summary>
        /// Exchanges the refresh token for a new pair of tokens. Any failure, including an
        /// exception, yields null, and BaseManager.TokenRefreshed turns that null into
        /// ExceptionUnauthorized.
        /// </summary>
        public async Task<AuthenticationResult> Refresh(string refresh_token)
        {
            AuthenticationResult model = null;

            PostRequestBody body = new PostRequestBody();

            body.Add("grant_type", "refresh_token");
            body.Add("refresh_token", refresh_token);
            body.Add("client_id", "test");
            body.Add("client_secret", "test");

            try
            {
                var result = await DependencyService.Get<ISimpleHttpClient>().SendPostRequest(Url, requestUri, body);

                if (result != null)
                {
                    var jsonResult = result.Content.ReadAsStringAsync().Result;
                    model = DeserializeObject<AuthenticationResult>(jsonResult);
                }

                if (model == null || string.IsNullOrEmpty(model.access_token) || string.IsNullOrEmpty(model.refresh_token))
                {
                    return null;
                }

                ServiceFactory.InternalStorageService.AccessToken = model.access_token;
                ServiceFactory.InternalStorageService.RefreshToken = model.refresh_token;

            }
            catch (Exception) { }

            return model;
        }
    }
}
