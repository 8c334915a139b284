// Stands in for the phone: the services that a phone's platform project registers for the app
// (dialogs, app version and exit, device id, files, file picker and camera, analytics,
// connectivity, memory, orientation), and the device side of the plugin stand-ins.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Constant.Orientation;
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.BL.Service.GoogleAnalytics;
using ZALLAFEN.Intranet.App.BL.Service.Orientation;
using ZALLAFEN.Intranet.App.Dependencies;
using AppPage = ZALLAFEN.Intranet.App.BL.Constant.App.Page;

namespace Phone
{
    public partial class PhoneHost
    {
        /// <summary>Registers the platform services, before the app is made.</summary>
        void RegisterServices()
        {
            DependencyService.Register<IPlatformDialogService, PhoneDialogs>();
            DependencyService.Register<IAppService, PhoneApp>();
            DependencyService.Register<IDeviceService, PhoneDevice>();
            DependencyService.Register<IFileService, PhoneFiles>();
            DependencyService.Register<IFilePickerService, PhonePicker>();
            DependencyService.Register<ICameraService, PhonePicker>();
            DependencyService.Register<IGoogleAnalyticsService, PhoneAnalytics>();
            DependencyService.Register<IConnectivityService, PhoneConnectivity>();
            DependencyService.Register<IGCService, PhoneGC>();
            DependencyService.Register<IDeviceOrientationService, PhoneOrientation>();
            Plugin.Messaging.CrossMessaging.Report = Print;
            if (Options.SettingsFile != null) Plugin.Settings.CrossSettings.Current.FilePath = Options.SettingsFile;
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
            Plugin.Geolocator.CrossGeolocator.Current.Position = new Plugin.Geolocator.Abstractions.Position(41.39, 2.17);
        }
    }

    sealed class PhoneDialogs : IPlatformDialogService
    {
        public void CloseAllDialogs() => PhoneHost.Current.CloseDialogs();

        public Task<bool> ShowAlert(string title, string content, string okButton, Action callback) =>
            Show(title, content, new[] { okButton }, b => { if (b != null) callback?.Invoke(); return b != null; });

        public Task<bool> ShowAlertConfirm(string title, string content, string confirmButton, string cancelButton, Action<bool> callback) =>
            Show(title, content, new[] { confirmButton, cancelButton }, b =>
            {
                bool yes = b != null && b == confirmButton;
                if (b != null) callback?.Invoke(yes);
                return yes;
            });

        /// <summary>Keeps the alert open until the user answers it (or it is closed: null).</summary>
        static Task<bool> Show(string title, string content, string[] buttons, Func<string, bool> answered)
        {
            var result = new TaskCompletionSource<bool>();
            PhoneHost.Current.OpenDialog(title, content, buttons, b => result.TrySetResult(answered(b)));
            return result.Task;
        }
    }

    sealed class PhoneApp : IAppService
    {
        public string Version => PhoneHost.Current.Options.Version;
        public void Exit() => PhoneHost.Current.Quit("exit");
    }

    sealed class PhoneDevice : IDeviceService
    {
        public Platform Platform => Platform.Android;

        /// <summary>The device's id for notifications: made once and kept in the phone's data folder.</summary>
        public string NotificationsId
        {
            get
            {
                var file = Path.Combine(PhoneHost.Current.Options.DataDir, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    sealed class PhoneFiles : IFileService
    {
        static string PathOf(string filename)
        {
            var folder = Path.Combine(PhoneHost.Current.Options.DataDir, "files");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Path.GetFileName(filename));
        }

        public void Save(string filename, byte[] content)
        {
            File.WriteAllBytes(PathOf(filename), content ?? Array.Empty<byte>());
            PhoneHost.Current.Print("[saved file] " + PathOf(filename) + " (" + (content?.Length ?? 0) + " bytes)");
        }

        public void Show(string filename)
        {
            var path = PathOf(filename);
            PhoneHost.Current.Print(File.Exists(path) ? "[show file] " + path + " (" + new FileInfo(path).Length + " bytes)" : "[show file] " + path + " (missing)");
        }

        public bool Exists(string filename) => File.Exists(PathOf(filename));
    }

    /// <summary>The file picker and the camera: both hand over the file named by the `file` command.</summary>
    sealed class PhonePicker : IFilePickerService, ICameraService
    {
        public Task<bool> HasDrive() => Task.FromResult(true);
        public Task<FileData> PickFile() => Task.FromResult(Take("pick file"));
        public Task<FileData> TakePicture(float compression) => Task.FromResult(Take("photo"));

        /// <summary>
        /// No chooser is shown, as it would be on a phone: the pick or photo returns the file set
        /// by the last file command, only once because NextFile is cleared, and returns null when
        /// none was set or the file is missing.
        /// </summary>
        static FileData Take(string what)
        {
            var host = PhoneHost.Current;
            var path = host.NextFile;
            host.NextFile = null;
            if (path == null || !File.Exists(path))
            {
                host.Print("[" + what + "] " + (path == null ? "cancelled" : path + " not found"));
                return null;
            }
            host.Print("[" + what + "] " + path);
            return new FileData { FileName = Path.GetFileName(path), DataArray = File.ReadAllBytes(path) };
        }
    }

    /// <summary>Analytics: printed as [track] lines with --verbose only, so screens stay plain.</summary>
    sealed class PhoneAnalytics : IGoogleAnalyticsService
    {
        static void Track(string what)
        {
            if (PhoneHost.Current.Options.Verbose) PhoneHost.Current.Print("[track] " + what);
        }

        public void TrackPage(AppPage page) => Track("page " + page);
        public void TrackEvent(GoogleAnalyticsEventCategory eventCategory, GoogleAnalyticsEvent eventName) => Track("event " + eventCategory + " " + eventName);
        public void TrackException(string exceptionMessage, bool isFatalException) => Track("exception " + (isFatalException ? "(fatal) " : "") + exceptionMessage);
    }

    sealed class PhoneConnectivity : IConnectivityService
    {
        public bool IsConnected => Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
    }

    sealed class PhoneGC : IGCService
    {
        public void GC() => System.GC.Collect();
    }

    sealed class PhoneOrientation : IDeviceOrientationService
    {
        public DeviceOrientation GetOrientation() => PhoneHost.Current.Options.Tablet ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
    }
}
