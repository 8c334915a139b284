/*
 * Reloads the view model through LoadCommand with the picker's date at construction, on refresh
 * taps, on date picks and on toggles.
 */
using System;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models;
using Plugin.Settings;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages
{
	public partial class MarcadesPage : BaseFilteredContentPage<MarcadesViewModel>
	{
		/// <summary>
		/// Falls back to the current time if reading the picker throws.
		/// </summary>
		DateTime DesdeDate
		{
			get
			{
				try
				{
					return DesdePicker.Date;
				}
				catch
				{
					return DateTime.Now;
				}
			}
		}

		public MarcadesPage() : base(new MarcadesViewModel())
		{
			InitializeComponent();

			this.ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
		  {
			  ViewModel.LoadCommand.Execute(DesdeDate);

		  }, ToolbarItemOrder.Default, 0));

			ViewModel.LoadCommand.Execute(DesdeDate);

			DesdePicker.DateSelected += (sender, args) =>
			  {
				  ViewModel.LoadCommand.Execute(DesdeDate);
			  };
		}

		/// <summary>
		/// The toggle's new value is ignored; only the date is passed.
		/// </summary>
		void Handle_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e)
		{
			ViewModel.LoadCommand.Execute(DesdeDate);
		}
	}
}
