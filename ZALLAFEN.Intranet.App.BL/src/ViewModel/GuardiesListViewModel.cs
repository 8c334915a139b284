/*
 * Backs a list page of guard entries. When FilterChangedCommand runs with a GuardiaFilter,
 * LoadGuardies fetches matching entries from GuardiesManager, sorts them and publishes them as
 * GuardiesItemViewModel items in Guardies. OnItemSelectedCommand opens the detail page for a
 * chosen item, and GetArees and GetEquipos fetch string lists from the same manager. Each of the
 * three fetches checks connectivity first and follows one error policy: ExceptionUnauthorized
 * signs the user out, while any other exception or a missing connection shows an alert.
 * Construction only checks connectivity, so no data is loaded until the filter command runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Plugin.Connectivity;

using Xamarin.Forms;

using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class GuardiesListViewModel : ContentPageViewModel
    {
        #region Properties

        private ObservableCollection<GuardiesItemViewModel> Guardies_ { get; set; }
        public ObservableCollection<GuardiesItemViewModel> Guardies {
            // Until a collection is assigned, the getter returns a fresh empty one that is not
            // stored, so bindings get an empty list rather than null.
            get { return Guardies_ ?? new ObservableCollection<GuardiesItemViewModel>(); }
            set
            {
                // This is a reference comparison, so only a different instance raises the change
                // notification; LoadGuardies always assigns a new collection, so every load
                // notifies.
                if (Guardies_ != value)
                {
                    Guardies_ = value;
                    NotifyPropertyChanged(nameof(Guardies));
                }
            }
        }

        public Command FilterChangedCommand { get; set; }

        public Command OnItemSelectedCommand { get; set; }

        #endregion

        #region Constructors
        public GuardiesListViewModel() : base()
        {
            // Init only warns when offline, and its early return does not stop the constructor, so
            // both commands are still created.
            Init();

            FilterChangedCommand = new Command(FilterChanged);

            OnItemSelectedCommand = new Command(OnItemSelected);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the item selected event, navigates to the detail page with the id of the selected guard as parameter.
        /// </summary>
        /// <param name="obj">Guard item.</param>
        private void OnItemSelected(object obj)
        {
            var guardia = obj as GuardiesItemViewModel;

            // The selected item's Id is passed as the navigation parameter for the detail page.
            ServiceFactory.NavigationService.NavigateToPage("Detall de guàrdia", null, guardia.Id, null);
        }
        #endregion

        #region Methods

        private void Init()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                return;
            }
        }

        private async void FilterChanged(object parameter)
        {
            var filter = parameter as GuardiaFilter;

            // Command takes a synchronous delegate, so this async void wrapper starts the load; a
            // parameter that is not a GuardiaFilter arrives here as null.
            await this.LoadGuardies(filter);            
        }

        private async Task LoadGuardies(GuardiaFilter filter)
        {
            // IsBusy stays true across the network call and any awaited alert, and every handled
            // path falls through to the reset at the end.
            IsBusy = true;

            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    var guardies = await ManagerFactory.GuardiesManager.GetGuardies(filter.Totes, filter.Equipo, filter.Area, filter.Date);

                    // A null result is treated like an empty one, so the list is cleared instead
                    // of OrderBy failing on null.
                    if (guardies == null)
                    {
                        guardies = new List<GuardiaEntrySummary>();
                    }

                    // Entries are ordered by CognomsINom from A to Z before wrapping.
                    Guardies = new ObservableCollection<GuardiesItemViewModel>(guardies.OrderBy(guardia => guardia.CognomsINom).Select(guardia => new GuardiesItemViewModel
                    {
                        Id = guardia.Id,
                        CognomsINom = guardia.CognomsINom,
                        Correu = guardia.Correu,
                        Color = new ColorFactory().FromCode(guardia.Code),
                        Code = guardia.Code,
                        Departament = guardia.Departament,
                        Equipo = guardia.Equipo,
                        HasPicture = guardia.HasPicture,
                        InicioGuardia = guardia.InicioGuardia,
                        FinGuardia = guardia.FinGuardia
                    }));
                }
                catch (ExceptionUnauthorized)
                {
                    // On unauthorized, Guardies keeps its previous contents and no alert is shown.
                    // This catch must come before the general Exception catch, which would
                    // otherwise absorb it.
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    // Other failures clear the list before alerting, so results from an earlier
                    // filter are not left on screen.
                    Guardies = new ObservableCollection<GuardiesItemViewModel>();

                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
            }
            else 
            {
                Guardies = new ObservableCollection<GuardiesItemViewModel>();

                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }

            IsBusy = false;
        }

        public async Task<IEnumerable<string>> GetArees()
        {
            // Starts as an empty array, so every failure path, including sign-out, returns an
            // empty sequence rather than null.
            IEnumerable<string> arees = new string[] { };

            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    arees = await ManagerFactory.GuardiesManager.GetArees();
                }
                catch (ExceptionUnauthorized)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }

            return arees;
        }

        public async Task<IEnumerable<string>> GetEquipos()
        {
            // This follows the same pattern as GetArees: the empty default is returned when
            // offline, when unauthorized or on any other error.
            IEnumerable<string> equipos = new string[] { };

            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    equipos = await ManagerFactory.GuardiesManager.GetEquipos();
                }
                catch (ExceptionUnauthorized)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }

            return equipos;
        }

        protected override void OnAppearing(object obj)
        {
            // Records a page view each time the page appears.
            TrackPage(Constant.App.Page.GuardiesLlista);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            // Back leads to the main page, passing "Notícies" to NavigateToMainPage.
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }

        #endregion
    }
}
