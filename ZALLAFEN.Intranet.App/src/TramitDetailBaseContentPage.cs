using ZALLAFEN.Intranet.App.BL.ViewModel;

namespace ZALLAFEN.Intranet.App
{
    /// <summary>
    /// The read-only page of a request; its view model loads the request when it is built.
    /// </summary>
    public class TramitDetailBaseContentPage<T> : BaseContentPage<T> where T : BaseTramitDetailViewModel
    {
        public TramitDetailBaseContentPage(T viewModel) : base(viewModel)
        {
        }
    }
}
