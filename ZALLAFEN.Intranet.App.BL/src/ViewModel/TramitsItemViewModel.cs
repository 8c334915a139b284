using System;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.Models;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// One request in the pending or history list: its name, creation date and a state circle
    /// coloured as in the request's detail.
    /// </summary>
    public class TramitsItemViewModel
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string DataCreacio { get; set; }
        public int Estat { get; set; }
        public int TipusTramit { get; set; }
        public Color EstatColor => Color.FromHex(TramitConciliacioDetailViewModel.GetEstatColor(Estat));
        public string EstatIcon => TramitConciliacioDetailViewModel.GetEstatIcon(Estat);

        public TramitsItemViewModel(TramitEntrySummary tramit)
        {
            Id = new Guid(tramit.Id);
            Title = tramit.NomTramit;
            DataCreacio = tramit.DataCreacio.ToString("dd/MM/yyyy");
            Estat = tramit.Estat;
            TipusTramit = tramit.TipusTramit;
        }
    }
}
