// Stands in for the phone: the host that a phone's platform project would be. It sets up
// Xamarin.Forms with no native backend, starts the app, sends the pages their Appearing and
// Disappearing as a phone shows and hides them, keeps the open alerts, and answers each command
// with the screen. Use it from a console (Program.cs) or in-process from tests:
//   using var phone = PhoneHost.Start(new[] { "--data", dir });
//   var screen = phone.Run("type usernameEntry joan");
// Only one host runs in a process at a time (Xamarin.Forms keeps its state in statics).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZALLAFEN.Intranet.App;
using IntranetApp = ZALLAFEN.Intranet.App.App;

namespace Phone
{
    public sealed class PhoneOptions
    {
        public bool Tablet, Verbose;
        public string Push, Script;
        public string Version = Environment.GetEnvironmentVariable("PHONE_APP_VERSION") ?? "1.0.0";
        public string DataDir = Environment.GetEnvironmentVariable("PHONE_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "phone-stand-in");
        public string SettingsFile;
        public TimeSpan Quiet = TimeSpan.FromMilliseconds(60), Timeout = TimeSpan.FromSeconds(15);

        public static PhoneOptions Parse(string[] args)
        {
            var o = new PhoneOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException(args[i] + " needs a value");
                switch (args[i])
                {
                    case "--tablet": o.Tablet = true; break;
                    case "--verbose": case "-v": o.Verbose = true; break;
                    case "--push": o.Push = Next(); break;
                    case "--version": o.Version = Next(); break;
                    case "--data": o.DataDir = Next(); break;
                    case "--settings": o.SettingsFile = Next(); break;
                    case "--timeout": o.Timeout = TimeSpan.FromSeconds(double.Parse(Next(), System.Globalization.CultureInfo.InvariantCulture)); break;
                    default:
                        if (args[i].StartsWith("-")) throw new ArgumentException("unknown option " + args[i]);
                        o.Script = args[i];
                        break;
                }
            }
            // The settings file: --settings, else PHONE_SETTINGS_FILE, else in --data's folder, else the settings stand-in's own default.
            o.SettingsFile ??= Environment.GetEnvironmentVariable("PHONE_SETTINGS_FILE") ?? (args.Contains("--data") ? Path.Combine(o.DataDir, "settings.json") : null);
            return o;
        }
    }

    /// <summary>An alert or action sheet that the app has open, waiting for a button.</summary>
    public sealed class Dialog
    {
        public string Title, Message;
        public List<string> Buttons = new List<string>();
        internal Action<string> Answer;
        public override string ToString() =>
            "[alert" + (string.IsNullOrEmpty(Title) ? "" : " " + Title) + "]" + (string.IsNullOrEmpty(Message) ? "" : " " + Message)
            + " " + string.Join(" ", Buttons.Select(b => "[" + b + "]"));
    }

    public sealed partial class PhoneHost : IDisposable
    {
        static PhoneHost current;
        /// <summary>The running host; the platform services print through it.</summary>
        public static PhoneHost Current => current;

        public PhoneOptions Options { get; }
        public UiThread Ui { get; private set; }
        public Application App { get; private set; }
        /// <summary>The screen (and what was printed) right after the start.</summary>
        public string StartScreen { get; private set; }
        public bool Ended { get; private set; }
        /// <summary>The alerts open now, the newest last.</summary>
        public IReadOnlyList<Dialog> Dialogs { get { lock (dialogs) return dialogs.ToList(); } }

        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly StringBuilder log = new StringBuilder();
        List<Page> shown = new List<Page>();

        PhoneHost(PhoneOptions options) { Options = options; }

        /// <summary>Starts the app as a phone would launch it.</summary>
        public static PhoneHost Start(string[] args)
        {
            current?.Dispose();
            var host = new PhoneHost(PhoneOptions.Parse(args ?? Array.Empty<string>()));
            current = host;
            host.Boot();
            return host;
        }

        void Boot()
        {
            Directory.CreateDirectory(Options.DataDir);
            Ui = new UiThread { Idle = SyncPages, Crash = e => Print("[crash] " + (Options.Verbose ? e.ToString() : e.GetType().Name + ": " + e.Message)) };
            UiThread.WatchHttp();
            Device.PlatformServices = new PhonePlatform(this);
            Device.Info = new PhoneDeviceInfo(Options.Tablet);
            Device.SetIdiom(Options.Tablet ? TargetIdiom.Tablet : TargetIdiom.Phone);
            LoadAssemblies();
            ResetDependencies();
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
            RegisterServices();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, a) =>
                OpenDialog(a.Title, a.Message, new[] { a.Accept, a.Cancel }, b => a.SetResult(b == a.Accept && a.Accept != null)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (page, a) =>
                OpenDialog(a.Title, null, (a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Destruction, a.Cancel }), b => a.SetResult(b)));
            Ui.Invoke(() =>
            {
                try
                {
                    // As the phone's launcher does: App(), or App(PushOrigin) for --push.
                    App = Options.Push == null ? new IntranetApp() : new IntranetApp((PushOrigin)Enum.Parse(typeof(PushOrigin), Options.Push, true));
                    App.SendStart();
                    SyncPages();
                }
                catch (Exception e) { Ui.Crash(e); }
            });
            StartScreen = Screen();
        }

        /// <summary>Runs one command (see Touch.cs) and returns what was printed and the screen after it.</summary>
        public string Run(string command)
        {
            if (Ended) return TakeLog() + "[the app has ended]";
            Ui.Invoke(() => Execute(command));
            if (Ended) return TakeLog() + "[the app has ended]";
            return Screen();
        }

        /// <summary>Waits for the app to settle and returns what was printed meanwhile and the screen.</summary>
        public string Screen()
        {
            string text = null;
            for (int round = 0; round < 20; round++)
            {
                if (!Ui.WaitSettled(Options.Quiet, Options.Timeout, () => Dialogs.Count > 0))
                    Print("[still busy after " + Options.Timeout.TotalSeconds + " s]");
                bool more = false;
                text = Ui.Invoke(() =>
                {
                    SyncPages();
                    var screen = Render(Walk(true, out more));
                    foreach (var d in Dialogs) screen += "\n" + d;
                    return screen;
                });
                if (!more && Ui.Pending == 0) break; // else the walk woke the app (new rows, a lazy list's count): again
            }
            return TakeLog() + text;
        }

        /// <summary>A line that the device prints ([open url], [dial], [track]…); it comes before the next screen.</summary>
        public void Print(string line)
        {
            lock (log) log.Append(line).Append('\n');
        }

        string TakeLog()
        {
            lock (log) { var s = log.ToString(); log.Clear(); return s; }
        }

        internal void OpenDialog(string title, string message, IEnumerable<string> buttons, Action<string> answer)
        {
            var dialog = new Dialog { Title = title, Message = message, Buttons = buttons.Where(b => !string.IsNullOrEmpty(b)).ToList() };
            dialog.Answer = b => { lock (dialogs) dialogs.Remove(dialog); answer(b); };
            lock (dialogs) dialogs.Add(dialog);
        }

        /// <summary>Closes every open alert as if it were dismissed.</summary>
        internal void CloseDialogs()
        {
            foreach (var d in Dialogs) d.Answer(null);
        }

        /// <summary>Sends Disappearing to the pages that left the screen and Appearing to those that came.</summary>
        void SyncPages()
        {
            if (Application.Current == null || Ended) return;
            for (int n = 0; n < 10; n++)
            {
                var now = VisiblePages();
                if (now.SequenceEqual(shown)) return;
                var old = shown;
                shown = now;
                foreach (var p in Enumerable.Reverse(old)) if (!now.Contains(p)) p.SendDisappearing();
                foreach (var p in now)
                    if (!old.Contains(p))
                    {
                        p.IsPlatformEnabled = true; // a shown page runs its queued alerts
                        p.SendAppearing();
                        var screen = Device.Info.ScaledScreenSize; // and gets the screen's size
                        if (p.Bounds.Size != screen) p.Layout(new Rectangle(Point.Zero, screen));
                    }
            }
        }

        internal void Quit(string why)
        {
            Print("[" + why + "]");
            Ended = true;
        }

        /// <summary>Loads the app's assemblies beside this one, so that Xamarin.Forms finds every
        /// [assembly: Dependency] when it first scans them.</summary>
        static void LoadAssemblies()
        {
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                if (name.StartsWith("System.") || name.StartsWith("Microsoft.") || name.StartsWith("xunit")) continue;
                try { Assembly.Load(new AssemblyName(name)); } catch { }
            }
        }

        /// <summary>Drops the services made for an earlier host in this process, so this one gets new ones.</summary>
        static void ResetDependencies()
        {
            var field = typeof(DependencyService).GetField("DependencyImplementations", BindingFlags.NonPublic | BindingFlags.Static);
            if (!(field?.GetValue(null) is IDictionary all)) return;
            foreach (var data in all.Values.Cast<object>().Where(d => d != null))
            {
                var t = data.GetType();
                var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
                t.GetProperty("GlobalInstance", flags)?.SetValue(data, null);
                t.GetField("GlobalInstance", flags)?.SetValue(data, null);
            }
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, "Xamarin.SendAlert");
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet");
            Ended = true;
            Ui?.Dispose();
            if (current == this) current = null;
        }
    }
}
