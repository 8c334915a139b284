using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALLAFEN.Intranet.App.Tests
{
    /// <summary>
    /// Each test gets the server stand-in on a free loopback port with a fresh copy of its data,
    /// and the real app on the phone stand-in, driven with the phone's commands.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly IntranetWS.Server Server;
        protected PhoneHost Phone;
        /// <summary>The test's own folder: the data copy, the phone's files and settings.</summary>
        protected readonly string Folder = Directory.CreateTempSubdirectory("app-test").FullName;

        protected AppTest()
        {
            var data = Path.Combine(Folder, "data.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data.json"), data);
            Server = new IntranetWS.Server(new[] { "--data", data, "--urls", "http://127.0.0.1:0" });
            Server.App.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("INTRANET_WS_URL", Server.App.Urls.First());
        }

        /// <summary>Starts (or restarts) the app; the saved settings stay between starts.</summary>
        protected string Start(params string[] args)
        {
            Phone = PhoneHost.Start(args.Concat(new[] { "--data", Folder, "--settings", Path.Combine(Folder, "settings.json") }).ToArray());
            return Phone.StartScreen;
        }

        protected string Run(string command) => Phone.Run(command);

        protected string Run(params string[] commands)
        {
            string screen = null;
            foreach (var command in commands)
                screen = Run(command);
            return screen;
        }

        protected string SignIn(string user, string password) =>
            Run("type usernameEntry " + user, "type passwordEntry " + password, "tap ENTRAR");

        /// <summary>Starts the app and signs in as the user with every option, past the notice
        /// that opens at start.</summary>
        protected string SignInAsJordi()
        {
            Start();
            SignIn("jmarti", "Primavera24");
            return Run("toggle HE LLEGIT I ACCEPTO", "answer OK");
        }

        /// <summary>A user of the server stand-in's live data.</summary>
        protected JsonObject User(string name) => Server.Data["Users"].AsArray().OfType<JsonObject>().First(u => (string)u["User"] == name);

        protected JsonObject Jordi => User("jmarti");

        public void Dispose()
        {
            Phone?.Dispose();
            Server.App.StopAsync().GetAwaiter().GetResult();
            Directory.Delete(Folder, true);
        }
    }
}
