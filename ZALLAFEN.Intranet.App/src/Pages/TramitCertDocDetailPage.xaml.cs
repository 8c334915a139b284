/*
 * Detail page that hands a new view model, built from the id and fromPage arguments, to the base
 * page, and sends taps on either attachment list to that view model's display command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZALLAFEN.Intranet.App.BL.ViewModel;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TramitCertDocDetailPage : TramitDetailBaseContentPage<TramitCertDocDetailViewModel>
    {
        public TramitCertDocDetailPage(Guid id, string fromPage) : base(new TramitCertDocDetailViewModel(id, fromPage))
        {
            InitializeComponent();
            // Both repeaters use the same handler, so a tap in either list runs the same command.
            AttachmentsRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
            AttachmentsAprovadorRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
        }

        protected void RepeaterClick(AttachmentViewModel obj)
        {
            ViewModel.DiplayAttachmentCommand.Execute(obj);
        }
    }
}
