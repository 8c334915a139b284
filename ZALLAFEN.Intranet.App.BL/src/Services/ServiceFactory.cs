/*
 * Exposes each app service as a property that looks up its interface in the Xamarin.Forms
 * DependencyService on every read. No instance is cached here. For classes registered through the
 * Dependency attribute, as DialogService, GeolocationService and PermissionsService are,
 * DependencyService.Get returns a shared global instance by default.
 */
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.BL.Service.Assets;
using ZALLAFEN.Intranet.App.BL.Service.GoogleAnalytics;
using ZALLAFEN.Intranet.App.BL.Service.Gps;
using ZALLAFEN.Intranet.App.BL.Service.Orientation;
using ZALLAFEN.Intranet.App.BL.Service.Permissions;
using ZALLAFEN.Intranet.App.Dependencies;

using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.Services
{
    public class ServiceFactory
    {
        public IAppService AppService
        {
            // Unlike ManagerFactory, which caches per factory, every read here does a fresh
            // lookup, so callers that use a service often can keep their own reference.
            get { return DependencyService.Get<IAppService>(); }
        }

        public IAssetsService AssetsService
        {
            get { return DependencyService.Get<IAssetsService>(); }
        }

        public IDialogService DialogService
        {
            // Resolves to DialogService through its assembly attribute, and that class's
            // constructor in turn resolves IPlatformDialogService.
            get { return DependencyService.Get<IDialogService>(); }
        }

        public INavigationService NavigationService
        {
            get { return DependencyService.Get<INavigationService>(); }
        }

        public IFileService FileService
        {
            get { return DependencyService.Get<IFileService>(); }
        }

        public IExternalBrowserService ExternalBrowserService
        {
            get { return DependencyService.Get<IExternalBrowserService>(); }
        }

        public IInternalStorageService InternalStorageService
        {
            get { return DependencyService.Get<IInternalStorageService>(); }
        }

        public IFilePickerService FilePickerService
        {
            get { return DependencyService.Get<IFilePickerService>(); }
        }

        public ICameraService CameraService
        {
            get { return DependencyService.Get<ICameraService>(); }
        }

        public IAvisService AvisService
        {
            get { return DependencyService.Get<IAvisService>(); }
        }

        public INotificationService NotificationService
        {
            get { return DependencyService.Get<INotificationService>(); }
        }

        public IMailService MailService
        {
            get { return DependencyService.Get<IMailService>(); }
        }

        public IPhoneService PhoneService
        {
            get { return DependencyService.Get<IPhoneService>(); }
        }

        public IConnectivityService ConnectivityService
        {
            get { return DependencyService.Get<IConnectivityService>(); }
        }

        public IDeviceService DeviceService
        {
            get { return DependencyService.Get<IDeviceService>(); }
        }

        public IGCService GCService
        {
            get { return DependencyService.Get<IGCService>(); }
        }

        public IGoogleAnalyticsService GoogleAnalyticsService
        {
            get { return DependencyService.Get<IGoogleAnalyticsService>(); }
        }

        public IMenuService MenuService
        {
            get { return DependencyService.Get<IMenuService>(); }
        }

        public IDeviceOrientationService DeviceOrientationService
        {
            get { return DependencyService.Get<IDeviceOrientationService>(); }
        }

        public IGeolocationService GeolocationService
        {
            // GeolocationService and PermissionsService are both registered through assembly
            // attributes in their own files.
            get { return DependencyService.Get<IGeolocationService>(); }
        }

        public IPermissionsService PermissionsService
        {
            // PermissionsService.CheckPermission catches exceptions from its permission calls and
            // returns false instead.
            get { return DependencyService.Get<IPermissionsService>(); }
        }
    }
}
