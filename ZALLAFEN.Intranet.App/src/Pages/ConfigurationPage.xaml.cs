/*
 * A Xamarin.Forms page that makes its own configuration view model its binding context and
 * forwards the refresh toolbar tap, hardware back button and appearing event to that model's
 * commands.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationPage : ContentPage
    {
        #region Properties

        public ConfigurationViewModel ConfigurationViewModel
        {
            // A direct cast, so a binding context of another type throws; the accessor returns
            // null only while no context is set.
            get { return (ConfigurationViewModel)this.BindingContext; }
        }

        #endregion

        #region Constructors
        public ConfigurationPage() : this(false)
        {
        }

        public ConfigurationPage(bool launcher)
        {
            InitializeComponent();

            this.BindingContext = new ConfigurationViewModel(launcher);
            // The lambda reads the property at tap time, so it uses whichever binding context is
            // current then.
            this.ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => ConfigurationViewModel.ReloadCommand.Execute(null)));
        }
        #endregion

        #region Methods

        protected override bool OnBackButtonPressed()
        {
            ConfigurationViewModel.OnBackCommand.Execute(null);
            // Returning true stops the default back navigation, leaving any navigation to the
            // command.
            return true;
        }

        #region Events

        protected override void OnAppearing()
        {
            if (ConfigurationViewModel != null)
            {
                ConfigurationViewModel.OnTrackPageCommand.Execute(null);
            }
        }

        #endregion

        #endregion
    }
}
