using System;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.ViewModel.Notificacions;

namespace ZALLAFEN.Intranet.App.Pages
{
    /// <summary>
    /// The notifications list, twin of AvisosPage: search, open, delete one, read all and delete
    /// all.
    /// </summary>
    public partial class NotificacionsPage : ContentPage
    {
        public NotificacionsListViewModel NotificacionsListViewModel
        {
            get { return (NotificacionsListViewModel)BindingContext; }
            set { BindingContext = value; }
        }

        public NotificacionsPage()
        {
            InitializeComponent();
            BindingContext = new NotificacionsListViewModel();
            NotificacionsListView.ItemSelected += (sender, e) =>
            {
                // Clearing SelectedItem raises ItemSelected again with null, which is skipped.
                if (e.SelectedItem != null)
                {
                    NotificacionsListViewModel.SelectedCommand.Execute(e.SelectedItem);
                    ((ListView)sender).SelectedItem = null;
                }
            };
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => NotificacionsListViewModel.ReloadCommand.Execute(null), ToolbarItemOrder.Default, 0));
        }

        /// <summary>
        /// Swipe menu delete; CommandParameter is bound to the row's NotificacionsItemViewModel.
        /// </summary>
        public void OnDelete(object sender, EventArgs e)
        {
            NotificacionsListViewModel.DeleteCommand.Execute(((MenuItem)sender).CommandParameter);
        }

        protected override bool OnBackButtonPressed()
        {
            NotificacionsListViewModel.OnBackCommand.Execute(null);
            return true;
        }

        protected override void OnAppearing()
        {
            NotificacionsListViewModel.OnTrackPageCommand.Execute(null);
        }
    }
}
