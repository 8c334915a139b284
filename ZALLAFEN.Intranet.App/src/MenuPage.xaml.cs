/*
 * Builds a gradient side menu whose view model is filled from the current store's details and the
 * given options, with the first option preselected, and passes list taps to that view model's
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALLAFEN.Intranet.App.BL.Contants;
using ZALLAFEN.Intranet.App.Utils;
using ZALLAFEN.Intranet.App.ViewModels;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
	public partial class MenuPage : GradientContentPage
	{
        public ListView Items { get { return MenuList; } }
        /// <summary>
        /// The cast throws an InvalidCastException if the application's main page is not a
        /// GenericMasterDetailPage.
        /// </summary>
        public GenericMasterDetailPage MainPage { get { return (GenericMasterDetailPage)Application.Current.MainPage; } }
		/// <summary>
		/// This cast holds only while BindingContext is still the MenuViewModel set in the
		/// constructor.
		/// </summary>
		public MenuViewModel MenuViewModel { get { return (MenuViewModel)BindingContext; } }

        public MenuPage(IEnumerable<MenuOptionViewModel> options)
		{
			InitializeComponent();

            StartColor = Color.FromHex(Colors.LightGray);
            EndColor = Color.FromHex(Colors.DarkGray);

            BindingContext = new MenuViewModel(Store.Name,
                                               Store.Mail,
                                               Store.Code,
                                               new ColorFactory().FromCode(Store.Code),
				                               Store.HasPicture,
                                               options);

            // First() throws on an empty options sequence.
            MenuList.SelectedItem = options.First();
		}

        private void OnTapped(object sender, EventArgs e)
        {
			// The command is run with a null parameter.
			MenuViewModel.OnTappedCommand.Execute(null);
        }
	}
}
