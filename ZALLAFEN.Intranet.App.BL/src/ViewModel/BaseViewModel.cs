/*
 * Base for the app's view models: it builds the service and manager factories that subclasses use
 * through protected properties, and it offers helpers for analytics, alerts and session tokens.
 * Execute is the gate for remote work. It checks connectivity, runs the given action, and turns an
 * ExceptionUnauthorized into a sign-out; any other exception reaches the caller. RemoveSession and
 * RecoverSession work as a pair that move the access and refresh tokens into and out of recovery
 * slots in internal storage.
 */
using ZALLAFEN.Intranet.App.BL.Constant.App;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Manager;
using ZALLAFEN.Intranet.App.BL.Services;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class BaseViewModel
    {
        #region "Properties"

        protected const string Gray = "#aab2bd";
        protected const string Red = "#ff0000";

        protected ServiceFactory ServiceFactory { get; set; }
        protected ManagerFactory ManagerFactory { get; set; }
        protected bool IsConnected => ServiceFactory.ConnectivityService.IsConnected;
        protected string Version => ServiceFactory.AppService.Version;
        /// <summary>
        /// Prefixes the service version with a v, so a Version of 1.4 becomes v1.4.
        /// </summary>
        public string AppVersion => $"v{Version}";

        #endregion

        /// <summary>
        /// Each view model creates its own factory objects here, so subclasses can use them from
        /// their own constructors onward.
        /// </summary>
        public BaseViewModel()
        {
            ServiceFactory = new ServiceFactory();
            ManagerFactory = new ManagerFactory();
        }

        protected void TrackPage(Page page)
        {
            ServiceFactory.GoogleAnalyticsService.TrackPage(page);
        }

        protected void TrackEvent(Constant.GoogleAnalyticsEvent gaEvent, Constant.GoogleAnalyticsEventCategory gaEventCategory)
        {
            // The service takes the category before the event, which is the reverse of this
            // method's parameter order.
            ServiceFactory.GoogleAnalyticsService.TrackEvent(gaEventCategory, gaEvent);
        }

        /// <summary>
        /// Whitespace-only input counts as empty too: both null and three spaces give an empty
        /// string.
        /// </summary>
        protected string EmptyStringIfNull(string @string)
        {
            if (string.IsNullOrWhiteSpace(@string)) return string.Empty;
            return @string;
        }

        protected async Task Notify(string message)
        {
            await ServiceFactory.DialogService.DisplayAlert("Notificació", message);
        }

        protected async Task NotifyAndInvoke(string message, Action action)
        {
            await ServiceFactory.DialogService.ShowMessage("Notificació", message, "Acceptar", action);
        }

        protected async Task NotifyNoConnection()
        {
            await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
        }

        protected async Task Execute(Func<Task> action)
        {
            await ExecuteIfConected(action);
        }

        /// <summary>
        /// Checks CrossConnectivity directly rather than the IsConnected property; when offline,
        /// the action never runs and only the alert is shown.
        /// </summary>
        protected async Task ExecuteIfConected(Func<Task> action)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await ExecuteIfAuthorized(action);
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        /// <summary>
        /// Only ExceptionUnauthorized is swallowed here, after signing out; every other exception
        /// propagates to the awaiting caller.
        /// </summary>
        private async Task ExecuteIfAuthorized(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }
        }

        /// <summary>
        /// The tokens are copied into the recovery slots before being cleared. Calling this twice
        /// in a row leaves the recovery slots null, because the second call copies the
        /// already-cleared tokens.
        /// </summary>
        protected void RemoveSession()
        {
            ServiceFactory.InternalStorageService.RecoverAccessToken = ServiceFactory.InternalStorageService.AccessToken;
            ServiceFactory.InternalStorageService.RecoverRefreshToken = ServiceFactory.InternalStorageService.RefreshToken;

            ServiceFactory.InternalStorageService.AccessToken = null;
            ServiceFactory.InternalStorageService.RefreshToken = null;
        }

        /// <summary>
        /// Undoes RemoveSession and then empties the recovery slots, so a second call in a row sets
        /// both tokens to null.
        /// </summary>
        protected void RecoverSession()
        {
            ServiceFactory.InternalStorageService.AccessToken = ServiceFactory.InternalStorageService.RecoverAccessToken;
            ServiceFactory.InternalStorageService.RefreshToken = ServiceFactory.InternalStorageService.RecoverRefreshToken;

            ServiceFactory.InternalStorageService.RecoverAccessToken = null;
            ServiceFactory.InternalStorageService.RecoverRefreshToken = null;
        }
    }
}
