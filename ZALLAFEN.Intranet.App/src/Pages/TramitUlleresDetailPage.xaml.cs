using ZALLAFEN.Intranet.App.BL.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TramitUlleresDetailPage : TramitDetailBaseContentPage<TramitUlleresDetailViewModel>
	{
		public TramitUlleresDetailPage(Guid id, string fromPage) : base(new TramitUlleresDetailViewModel(id, fromPage))
		{
			InitializeComponent();

			// Both lists route taps to the same handler, so employee and approver attachments open
			// through one view-model command.
			AttachmentsRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
			AttachmentsAprovadorRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
		}

		protected void RepeaterClick(BL.ViewModel.AttachmentViewModel obj)
		{
			ViewModel.DiplayAttachmentCommand.Execute(obj);
		}
	}
}
