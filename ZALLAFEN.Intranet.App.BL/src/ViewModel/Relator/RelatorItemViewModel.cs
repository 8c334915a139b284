/*
 * Builds one Relator list card from an AvisSummary: SetLinia derives the line flags, the other
 * fields are copied as they come, and Reference is kept for the detail page. Selecting the card
 * opens DetallRelator with that Reference, naming RelatorList as the other page.
 */
using System;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.Models.Relator;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Relator
{
    /// <summary>
    /// One notice of the Relator list; SelectedCommand opens its detail.
    /// </summary>
    public class RelatorItemViewModel : RelatorAvisViewModel
    {
        public Guid Reference { get; }

        public Command SelectedCommand { get; }

        public RelatorItemViewModel(AvisSummary avis)
        {
            Reference = avis.Reference;
            SetLinia(avis.Linia, avis.DetallLinia);
            LiniaIcon = avis.LiniaIcon;
            Data = avis.Data;
            Titol = avis.Titol;
            FaseName = avis.Fase;
            FaseDescription = avis.Descripcio;
            SelectedCommand = new Command(() => ServiceFactory.NavigationService.NavigateToPage(Constants.DetallRelator, Constants.RelatorList, Reference));
        }
    }
}
