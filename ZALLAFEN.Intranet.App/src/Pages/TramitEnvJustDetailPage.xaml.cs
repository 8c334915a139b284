/*
 * Shows a Xamarin.Forms detail page backed by a view model built from the given id and fromPage,
 * and sends taps in both attachment lists to that view model's display command.
 */
using System;

using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages
{
	public partial class TramitEnvJustDetailPage : TramitDetailBaseContentPage<BL.ViewModel.TramitEnvJustDetailViewModel>
	{
		public TramitEnvJustDetailPage (Guid id, string fromPage) : base(new BL.ViewModel.TramitEnvJustDetailViewModel(id, fromPage))
		{
            // This must run first, because it creates the named repeater views that the next two
            // lines assign commands to.
            InitializeComponent();
			AttachmentsRepeaterView.ItemClickCommand = new Command<BL.ViewModel.AttachmentViewModel>(RepeaterClick); 
			AttachmentsAprovadorRepeaterView.ItemClickCommand = new Command<BL.ViewModel.AttachmentViewModel>(RepeaterClick); 
        }

        protected void RepeaterClick(BL.ViewModel.AttachmentViewModel obj)
        {
            ViewModel.DiplayAttachmentCommand.Execute(obj);
        }
	}
}
