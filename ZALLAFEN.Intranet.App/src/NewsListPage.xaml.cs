/*
 * Shows news items bound to a NewsViewModel the page creates itself, and forwards refresh, item
 * scrolling, taps and page appearance to its commands.
 */
using ZALLAFEN.Intranet.App.ViewModels;
using Xamarin.Forms;
using System;

namespace ZALLAFEN.Intranet.App
{
    public partial class NewsListPage : ContentPage
    {
        public NewsViewModel NewsViewModel
        {
            get { return BindingContext as NewsViewModel; }
        }

        public NewsListPage()
        {
            InitializeComponent();

			BindingContext = new NewsViewModel();

			ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                NewsViewModel.ReloadCommand.Execute(null);

            }));

            NewsListView.ItemAppearing += (sender, e) =>
			{
				// Each item scrolling into view goes to LoadMoreCommand, which gets that item to
				// decide whether to fetch more.
				NewsViewModel.LoadMoreCommand.Execute(e.Item);
			};
        }

		private async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
		{			
			// Climbs exactly six parents from the tapped view to its ViewCell, so changing the
			// cell's XAML nesting breaks this cast.
			var cell = ((sender as View).Parent.Parent.Parent.Parent.Parent.Parent as ViewCell);
			
			((NewsItemViewModel)cell.BindingContext).OnMoreInfoCommand.Execute(null);

			if (Device.RuntimePlatform == Device.iOS)
			{
				// On iOS the cell is resized after expanding and scrolled into view so the grown
				// content shows.
				cell.ForceUpdateSize();
				(cell.Parent as ListView).ScrollTo(cell.BindingContext, ScrollToPosition.MakeVisible, true);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
            if (NewsViewModel != null) {
                NewsViewModel.OnTrackPageCommand.Execute(null);
                NewsViewModel.RedirectToAvisCommand.Execute(null);
            }
		}      
    }
}
