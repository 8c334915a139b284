/*
 * Chooses the app's first page: with a stored access token it opens the master-detail page on the
 * menu section picked from the push origin, otherwise the login page. On resume it broadcasts an
 * "OnResume" message, on iOS only.
 */
[assembly: Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
namespace ZALLAFEN.Intranet.App {
    using ZALLAFEN.Intranet.App.BL.Services;
    using ZALLAFEN.Intranet.App.Models;
    using ZALLAFEN.Intranet.App.Pages;
    using ZALLAFEN.Intranet.App.Utils;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App {
        /// <summary>
        /// Goes through the origin constructor with NoPush, so the start section is "Notícies"; the
        /// factory is then created again, replacing the one set there.
        /// </summary>
        public App()
          : this(PushOrigin.NoPush) {
            this.ServiceFactory = new ServiceFactory();
        }

        public App(PushOrigin origin) {
            InitializeComponent();
            this.ServiceFactory = new ServiceFactory();
            // A null or empty token counts as logged out.
            if (!string.IsNullOrEmpty(Store.AccessToken)) {
                this.MainPage = new RaltarelMasterDetailPage(Options.Items(Store.HideMenuOptions), this.OptionKey(origin));
            }
            else {
                this.MainPage = new LoginPage();
            }
        }

        private ServiceFactory ServiceFactory { get; set; }

        private string OptionKey(PushOrigin origin)
        {
            // Any origin other than Notification or Avis, NoPush included, falls back to
            // "Notícies".
            switch (origin)
            {
                case PushOrigin.Notification:
                    return "Notificacions";
                case PushOrigin.Avis:
                    return Constants.Avisos;
                default:
                    return "Notícies";
            }
        }

        protected override void OnStart() {
            base.OnStart();
        }

        protected override void OnSleep() {
            base.OnSleep();
        }

        protected override void OnResume() {
            base.OnResume();

            if (Device.RuntimePlatform == Device.iOS) {
                // The message carries no data.
                MessagingCenter.Send<object>(this, "OnResume");
            }
        }
    }
}
