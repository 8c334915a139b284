/*
 * Builds the view model from an id and the originating page name, hands it to the generic base
 * page, and routes taps on both attachment lists to that view model's display command.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TramitPassiEmpDetailPage : TramitDetailBaseContentPage<TramitPassiEmpDetailViewModel>
	{
		public TramitPassiEmpDetailPage(System.Guid id, string fromPage) : base(new TramitPassiEmpDetailViewModel(id, fromPage))
		{
			// Creates the XAML-named repeater views, so it has to run before their click commands
			// are assigned below.
			InitializeComponent();

			// Both attachment lists open files through the same view-model command.
			AttachmentsRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
			AttachmentsAprovadorRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
		}

		protected void RepeaterClick(AttachmentViewModel obj)
		{
			ViewModel.DiplayAttachmentCommand.Execute(obj);
		}
	}
}
