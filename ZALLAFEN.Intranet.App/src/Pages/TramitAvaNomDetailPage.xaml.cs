/*
 * Shows one tramit's detail with a view model built from its id and source page, and forwards taps
 * on items in either attachment repeater to the view model's DiplayAttachmentCommand.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZALLAFEN.Intranet.App.BL.ViewModel;

namespace ZALLAFEN.Intranet.App.Pages {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class TramitAvaNomDetailPage : TramitDetailBaseContentPage<TramitAvaNomDetailViewModel> {
    public TramitAvaNomDetailPage(Guid id, string fromPage) : base(new TramitAvaNomDetailViewModel(id, fromPage)) {
      InitializeComponent();
      
      // This must follow InitializeComponent, which creates the named repeaters; both lists share
      // one handler.
      AttachmentsRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
      AttachmentsAprovadorRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
    }

    protected void RepeaterClick(AttachmentViewModel obj) {
      ViewModel.DiplayAttachmentCommand.Execute(obj);
    }
  }
}
