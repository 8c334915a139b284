/*
 * Loads the data for the requests home page: the pending count and one row per request type the
 * manager describes. The constructor starts the load. Both values are set inside one Run, so a
 * failure in the count call leaves the rows unloaded. The two navigation commands pass this page's
 * name as the way back, and the bound AreTramitsPendents follows the count.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.Models.Tramits;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// The Tràmits home: the way to the history and to the pending requests, with their count, and
    /// one row per request type to start a new one.
    /// </summary>
    public class TramitsViewModel : ContentPageViewModel
    {
        private ObservableCollection<TramitsCellViewModel> Tramits_ = new ObservableCollection<TramitsCellViewModel>();
        public ObservableCollection<TramitsCellViewModel> Tramits
        {
            get { return Tramits_; }
            set
            {
                if (Tramits_ != value)
                {
                    Tramits_ = value;
                    NotifyPropertyChanged(nameof(Tramits));
                }
            }
        }

        private int TramitsPendents_;
        public int TramitsPendents
        {
            get { return TramitsPendents_; }
            set
            {
                if (TramitsPendents_ != value)
                {
                    TramitsPendents_ = value;
                    NotifyPropertyChanged(nameof(TramitsPendents));
                    // AreTramitsPendents has no field or setter of its own, so its notice is
                    // raised here whenever the count changes. Example: going from 0 to 3 turns it
                    // true.
                    NotifyPropertyChanged(nameof(AreTramitsPendents));
                }
            }
        }

        public bool AreTramitsPendents => TramitsPendents > 0;

        public Command ReloadCommand { get; set; }
        public Command OnTrackPageCommand { get; set; }
        public Command TramitsHistoricCommand { get; set; }
        public Command TramitsPendentsCommand { get; set; }

        public TramitsViewModel()
        {
            ReloadCommand = new Command(async () => await LoadTramits());
            OnTrackPageCommand = new Command(OnAppearing);
            TramitsHistoricCommand = new Command(() => ServiceFactory.NavigationService.NavigateToPage(Constants.TramitsHistoric, Constants.Tramits));
            TramitsPendentsCommand = new Command(() => ServiceFactory.NavigationService.NavigateToPage(Constants.TramitsPendents, Constants.Tramits));
            ReloadCommand.Execute(null);
        }

        private async Task LoadTramits()
        {
            await Run(async () =>
            {
                TramitsPendents = await ManagerFactory.TramitsManager.Count();
                var descripcions = await ManagerFactory.TramitsManager.GetDescripcions();
                // Each entry's Key is cast to TipusTramit and paired with its description text;
                // the rows keep the order the manager returns.
                Tramits = new ObservableCollection<TramitsCellViewModel>(descripcions.Select(descripcio => new TramitsCellViewModel((TipusTramit)descripcio.Key, descripcio.Value)));
            });
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.TramitsPrincipal);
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
