using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Avisos
{
    /// <summary>
    /// The user's notices, filtered by Search on every read of Avisos; deleting, reading all or
    /// deleting all reloads the list and the menu's unread count.
    /// </summary>
    public class AvisosListViewModel : ContentPageViewModel
    {
        private List<AvisosItemViewModel> Avisos_ = new List<AvisosItemViewModel>();
        public ObservableCollection<AvisosItemViewModel> Avisos =>
            new ObservableCollection<AvisosItemViewModel>(Avisos_.Where(avis => Normalize(avis.Title).Contains(Normalize(Search))));

        private string Search_ = string.Empty;
        public string Search
        {
            get { return Search_; }
            set
            {
                if (Search_ != value)
                {
                    Search_ = value;
                    NotifyPropertyChanged(nameof(Search));
                    NotifyPropertyChanged(nameof(Avisos));
                }
            }
        }

        public Command SelectedCommand { get; set; }
        public Command ReloadCommand { get; set; }
        public Command DeleteCommand { get; set; }
        public Command ReadAllCommand { get; set; }
        public Command DeleteAllCommand { get; set; }
        public Command OnTrackPageCommand => AppearingCommand;

        public AvisosListViewModel()
        {
            SelectedCommand = new Command(OnSelected);
            ReloadCommand = new Command(async () => await Run(Load, Messages.ERROR_RECUPERAR_DADES));
            DeleteCommand = new Command(OnDelete);
            ReadAllCommand = new Command(async () => await Run(async () => { await ManagerFactory.AvisosManager.ReadAllAvisos(); await Load(); }, Messages.ERROR_LLEGIR_AVISOS));
            DeleteAllCommand = new Command(OnDeleteAll);
            ReloadCommand.Execute(null);
        }

        private static string Normalize(string text) => (text ?? string.Empty).ToLower().RemoveAccents();

        /// <summary>
        /// A notice still waiting to be accepted is one of the pending ids kept at start.
        /// </summary>
        private bool IsPending(AvisosItemViewModel avis) =>
            !avis.Accepted && (ServiceFactory.InternalStorageService.PendingAvisos ?? new Guid[0]).Contains(avis.Id);

        private async Task Load()
        {
            var avisos = await ManagerFactory.AvisosManager.GetList();
            Avisos_ = avisos.Select(avis => new AvisosItemViewModel { Id = avis.Id, Title = avis.Title, Data = TextUtility.DateToString(avis.Data), Read = avis.Read, Accepted = avis.Accepted }).ToList();
            NotifyPropertyChanged(nameof(Avisos));
            ServiceFactory.AvisService.UpdateAvisCount(await ManagerFactory.AvisosManager.Count());
        }

        private void OnSelected(object obj)
        {
            var avis = (AvisosItemViewModel)obj;
            ServiceFactory.NavigationService.NavigateToPage(Constants.DetallAvis, Constants.Avisos, new AvisDetailOptions { Id = avis.Id, Read = avis.Read });
        }

        private async void OnDelete(object obj)
        {
            var avis = (AvisosItemViewModel)obj;
            if (IsPending(avis))
            {
                await Notify(Messages.ACCEPTAR_AVIS_ABANS_ESBORRAR);
                return;
            }
            await Run(async () =>
            {
                if (await ManagerFactory.AvisosManager.DeleteAvis(avis.Id)) await Load();
                else await Notify(Messages.ERROR_ESBORRAR_AVISOS);
            }, Messages.ERROR_ESBORRAR_AVISOS);
        }

        private async void OnDeleteAll()
        {
            if (Avisos_.Any(IsPending))
            {
                await Notify(Messages.ACCEPTAR_AVIS_ABANS_ESBORRAR);
                return;
            }
            await Run(async () => { await ManagerFactory.AvisosManager.DeleteAllAvisos(); await Load(); }, Messages.ERROR_ESBORRAR_AVISOS);
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.AvisosLlista);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage(Constants.Noticies);
        }
    }
}
