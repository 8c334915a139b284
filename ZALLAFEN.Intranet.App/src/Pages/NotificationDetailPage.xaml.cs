/*
 * Shows a notification's details through a view model built from the given options, routing
 * refresh, hardware back and page appearance to its commands.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class NotificationDetailPage : ContentPage
    {
        public NotificationDetailViewModel NotificationDetailViewModel
        {
            // A null BindingContext yields null, but a context of another type makes this cast
            // throw.
            get { return (NotificationDetailViewModel) BindingContext; }
            set { BindingContext = value; }
        }

        public NotificationDetailPage(NotificationDetailOptions options)
        {
            InitializeComponent();

            BindingContext = new NotificationDetailViewModel(options);

            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                NotificationDetailViewModel.ReloadCommand.Execute(null);

            }, ToolbarItemOrder.Default, 0));

        }

        protected override bool OnBackButtonPressed()
        {
            NotificationDetailViewModel.BackCommand.Execute(null);
            // Returning true stops the default back navigation, so BackCommand must leave the page
            // itself.
            return true;
        }

        protected override void OnAppearing()
        {
            // The setter can assign null, so the tracking command is skipped then.
            if (NotificationDetailViewModel != null)
            {
                NotificationDetailViewModel.OnTrackPageCommand.Execute(null);
            }
        }
    }
}
