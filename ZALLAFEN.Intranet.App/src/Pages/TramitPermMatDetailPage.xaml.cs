/*
 * Builds a detail page whose view model is created from the given id and source page, and sends
 * taps on either attachment list through one handler to the view model's attachment display
 * command.
 */
using System;
using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.Utils;
namespace ZALLAFEN.Intranet.App.Pages
{
	public partial class TramitPermMatDetailPage : TramitDetailBaseContentPage<TramitPermMatDetailViewModel>
	{
		public TramitPermMatDetailPage (Guid id, string fromPage): base(new TramitPermMatDetailViewModel (id, fromPage))
		{
			InitializeComponent ();
			// Set after InitializeComponent, which creates both repeater views.
			AttachmentsRepeaterView.ItemClickCommand = new Command<AttachmentViewModel> (RepeaterClick);
            AttachmentsAprovadorRepeaterView.ItemClickCommand = new Command<AttachmentViewModel> (RepeaterClick);
        }

		protected void RepeaterClick(AttachmentViewModel obj)
		{
			// Passes the tapped attachment to the view model.
			ViewModel.DiplayAttachmentCommand.Execute (obj);
		}		
	}
}
