/*
 * Xamarin.Forms page that builds its own HistoricCursosViewModel and adds a toolbar Refresh button
 * that runs the view model's LoadCommand again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques;

namespace ZALLAFEN.Intranet.App.Pages.SeguimentPractiques
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistoricCursosPage : BaseContentPage<HistoricCursosViewModel>
	{
		public HistoricCursosPage ()
			: base(new HistoricCursosViewModel())
		{
			InitializeComponent ();

			// The toolbar item calls Execute with null, so LoadCommand gets no parameter on a
			// refresh.
			ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => ViewModel.LoadCommand.Execute(null)));    

		}

	}
}
