/*
 * Xamarin.Forms page that creates its own list view model as binding context, then forwards a
 * toolbar refresh, the back button and each appearance to that model's commands.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class EnquestesPage : ContentPage
    {
        /// <summary>
        /// Typed view of BindingContext; a context of another type makes the getter throw.
        /// </summary>
        public EnquestesListViewModel EnquestesListViewModel
        {
            get { return (EnquestesListViewModel)BindingContext; }
            set { BindingContext = value; }
        }

        public EnquestesPage()
        {
            InitializeComponent();

            BindingContext = new EnquestesListViewModel();

            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => { EnquestesListViewModel.ReloadCommand.Execute(null); }));
        }

        protected override bool OnBackButtonPressed()
        {
            EnquestesListViewModel.OnBackCommand.Execute(null);
            // Returning true cancels default back navigation.
            return true;
        }

        protected override void OnAppearing()
        {
            if (EnquestesListViewModel != null)
            {
                EnquestesListViewModel.OnTrackPageCommand.Execute(null);
            }
        }
    }
}
