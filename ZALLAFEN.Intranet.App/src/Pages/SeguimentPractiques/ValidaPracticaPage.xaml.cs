/*
 * Shows a page for one practice, built from the filter's PractidaId, with a toolbar Refresh
 * button.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages.SeguimentPractiques
{
	public partial class ValidaPracticaPage : BaseContentPage<ValidaPracticaViewModel>
	{
		/// <summary>
		/// Only PractidaId is taken from the filter; its other values never reach the view model.
		/// </summary>
		public ValidaPracticaPage(SeguimentPractiquesFilter filter) : base(new ValidaPracticaViewModel(filter.PractidaId))
		{
			InitializeComponent();

			ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
			{
				// Refresh re-runs InitCommand with a null parameter.
				ViewModel.InitCommand.Execute(null);
			}));
		}
	}
}
