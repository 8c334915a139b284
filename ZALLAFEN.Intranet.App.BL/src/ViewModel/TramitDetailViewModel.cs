/*
 * Adds nothing to its base and only passes the request id and the source page name to
 * BaseTramitDetailViewModel.
 */
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.Utils;
using System;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitDetailViewModel : BaseTramitDetailViewModel
    {
        public TramitDetailViewModel(Guid id, string fromPage) : base(id, fromPage)
        {
        }
    }
}
