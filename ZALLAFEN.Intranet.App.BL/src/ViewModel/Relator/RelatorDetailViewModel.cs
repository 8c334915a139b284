using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Relator
{
    /// <summary>
    /// One phase of a Relator notice.
    /// </summary>
    public class FaseItemViewModel
    {
        public string FaseName { get; set; }
        public string Data { get; set; }
        public string FaseDescription { get; set; }
    }

    /// <summary>
    /// A Relator notice with all its phases, opened from the Relator list, a notification or a
    /// notice; back returns to where it was opened from.
    /// </summary>
    public class RelatorDetailViewModel : RelatorAvisViewModel
    {
        private Guid Referencia { get; }
        private string FromPage { get; }

        public string Title => Constants.DetallRelator;

        public List<FaseItemViewModel> Fases { get; private set; } = new List<FaseItemViewModel>();

        public Command ReloadCommand { get; }
        public Command BackCommand { get; }

        public RelatorDetailViewModel(Guid referencia, string fromPage)
        {
            Referencia = referencia;
            FromPage = fromPage;
            ReloadCommand = new Command(Load);
            BackCommand = new Command(OnBack);
            Load();
        }

        private async void Load()
        {
            await Run(async () =>
            {
                var avis = await ManagerFactory.RelatorManager.GetAvis(Referencia);
                var fases = (avis.FaseList ?? Enumerable.Empty<Models.Relator.FaseAvisEntry>()).ToList();
                SetLinia(avis.Linia, avis.DetallLinia);
                LiniaIcon = avis.LiniaIcon;
                Titol = avis.Titol;
                // The head shows the last phase, as a list card does; the phases follow.
                FaseName = fases.LastOrDefault()?.Nom;
                Data = fases.LastOrDefault()?.Data;
                FaseDescription = avis.Descripcio;
                Fases = fases.Select(fase => new FaseItemViewModel { FaseName = fase.Nom, Data = fase.Data, FaseDescription = fase.Descripcio }).ToList();
                NotifyPropertyChanged(null);
            });
        }

        /// <summary>
        /// The list is a menu page, so it is shown again from the menu's cache; a notification or a
        /// notice is gone back to through the navigation history.
        /// </summary>
        private void OnBack()
        {
            if (FromPage == Constants.RelatorList)
            {
                ServiceFactory.NavigationService.NavigateToMainPage(Constants.RelatorList);
            }
            else
            {
                ServiceFactory.NavigationService.Back();
            }
        }
    }
}
