// Stands in for the phone: the platform services that Xamarin.Forms asks a native backend for
// (main thread, timers, animation ticks, named font sizes, system styles, opening a URI).
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    sealed class PhonePlatform : IPlatformServices
    {
        readonly PhoneHost host;
        public PhonePlatform(PhoneHost host) { this.host = host; }

        UiThread Ui => host.Ui;
        public bool IsInvokeRequired => !Ui.IsCurrent;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always light here, while the Android backend reports dark when the system is set to dark
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Ui.Enqueue(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Ui.Enqueue(() =>
            {
                if (timer == null) return;
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else { timer.Dispose(); timer = null; }
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public Ticker CreateTicker() => new PhoneTicker(Ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        /// <summary>
        /// Nothing here depends on targetElementType or useOldSizes, whereas the Android backend
        /// switches to another table of sizes when useOldSizes is set.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small or NamedSize.Caption => 12,
            NamedSize.Medium or NamedSize.Subtitle => 16,
            NamedSize.Large or NamedSize.Title => 20,
            NamedSize.Header => 24,
            _ => 14,
        };

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        // UriImageSource's static constructor asks for it (its image cache).
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore(Path.Combine(host.Options.DataDir, "store"));

        /// <summary>
        /// Nothing is opened here and a line is printed instead, while the Android backend hands
        /// the URI to another app; Substring(4) and Substring(7) drop the "tel:" and "mailto:"
        /// prefixes.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            var scheme = uri.Scheme.ToLowerInvariant();
            if (scheme == "tel") host.Print("[dial] " + Uri.UnescapeDataString(uri.AbsoluteUri.Substring(4)));
            else if (scheme == "mailto") host.Print("[mail] " + Uri.UnescapeDataString(uri.AbsoluteUri.Substring(7)));
            else host.Print("[open url] " + uri.OriginalString);
        }

        public void QuitApplication() => host.Quit("the app quit");

        /// <summary>A rough size from the text, so that layout code gets numbers (no pixels are drawn).</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? "";
            double w = Math.Min(double.IsInfinity(widthConstraint) ? 360 : widthConstraint, Math.Max(40, text.Length * 8));
            var size = new Size(w, 40);
            return new SizeRequest(size, size);
        }
    }

    /// <summary>Drives Xamarin.Forms animations; time runs fast so an animation ends at once.</summary>
    sealed class PhoneTicker : Ticker
    {
        readonly UiThread ui;
        Timer timer;
        public PhoneTicker(UiThread ui) { this.ui = ui; }

        protected override void EnableTimer()
        {
            // Each 16 ms tick reports 1000 ms elapsed, so an animation of up to a second ends on
            // its first tick, where a phone reports the time that really passed.
            timer ??= new Timer(_ => ui.Enqueue(() => SendSignals(1000)), null, 1, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    sealed class PhoneDeviceInfo : DeviceInfo
    {
        readonly bool tablet;
        public PhoneDeviceInfo(bool tablet)
        {
            this.tablet = tablet;
            CurrentOrientation = tablet ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => tablet ? new Size(2048, 1536) : new Size(1080, 1920);
        public override Size ScaledScreenSize => tablet ? new Size(1024, 768) : new Size(360, 640);
        public override double ScalingFactor => tablet ? 2 : 3;
    }

    sealed class PhoneResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey,
                Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                dictionary[key] = new Style(typeof(Label));
            return dictionary;
        }
    }

    /// <summary>The app's private storage that Xamarin.Forms asks for, as a folder.</summary>
    sealed class FolderStore : IIsolatedStorageFile
    {
        readonly string root;
        public FolderStore(string root) { this.root = root; }
        string P(string path) => Path.Combine(root, path.TrimStart('/', '\\'));
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(P(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(P(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(P(path), mode, access, share));
    }
}
