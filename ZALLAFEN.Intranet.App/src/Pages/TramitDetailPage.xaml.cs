/*
 * Shows one tramit's detail through a view model built from the id and source page. The Refresh
 * toolbar item reloads it, and taps in either attachment list share one handler that passes the
 * item to the view model's display command.
 */
using System;

using Xamarin.Forms;

using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TramitDetailPage : BaseContentPage<TramitDetailViewModel>
    {
        public TramitDetailPage(Guid id, string fromPage)
            : base(new TramitDetailViewModel(id, fromPage))
        {
            InitializeComponent();

            // The lambda captures the constructor's id, so every refresh reloads the same tramit.
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => ViewModel.LoadCommand.Execute(id), ToolbarItemOrder.Default, 0));

            AttachmentsRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
            AttachmentsAprovadorRepeaterView.ItemClickCommand = new Command<AttachmentViewModel>(RepeaterClick);
        }

        protected void RepeaterClick(AttachmentViewModel obj)
        {
            ViewModel.DiplayAttachmentCommand.Execute(obj);
        }
    }
}
