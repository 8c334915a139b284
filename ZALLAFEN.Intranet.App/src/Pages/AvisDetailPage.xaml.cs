/*
 * Hosts a Xamarin.Forms page whose view model is built from the given options, and routes document
 * taps, the toggle and the toolbar refresh to that view model's commands.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages
{
	public partial class AvisDetailPage : BaseContentPage<AvisDetailViewModel>
	{
		public AvisDetailPage (AvisDetailOptions options) : base(new AvisDetailViewModel (options))
		{
			InitializeComponent ();
			// Full-screen options hide the navigation bar.
			NavigationPage.SetHasNavigationBar(this, !options.IsFullScreen);
			DocumentsRepeaterView.ItemClickCommand = new Command<AvisDeatailDocViewModel> (RepeaterClick);
			this.ToolbarItems.Add (new ToolbarItem ("Refresh", "ic_refresh.png", () => ViewModel.ReloadCommand.Execute (null)));

		}

		protected void RepeaterClick(AvisDeatailDocViewModel obj)
		{
			// The tapped document item is the command parameter.
			ViewModel.DisplayFitxerCommand.Execute (obj);	
		}
		void Handle_Toggled(object sender, ToggledEventArgs e)
		{
			ViewModel.AcceptCommand.Execute (null);
		}
	}
}
