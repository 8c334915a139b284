/*
 * Drives a searchable list of the user's requests, with the source chosen by a derived class
 * through GetTramits. The constructor starts the load at once. LoadTramits sorts the results
 * newest first into a private list, and the bound Tramits property rebuilds a filtered copy of it
 * on every read, so a search needs only a change notice for Tramits and not a new load. A tap
 * opens the form page when the request's state still allows editing and its type has a form, and
 * the type's detail page otherwise. This list's page name is always passed as the way back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// A list of the user's requests, filtered by Search. A request still being written opens its
    /// form to edit it; any other opens its detail.
    /// </summary>
    public abstract class TramitsListViewModel : SearchListViewModel
    {
        /// <summary>
        /// Starts empty so Tramits can be read before the first load completes.
        /// </summary>
        private List<TramitsItemViewModel> Tramits_ = new List<TramitsItemViewModel>();
        private readonly string PageName;
        private readonly Constant.App.Page TrackedPage;

        public Command ReloadCommand { get; set; }
        public Command SelectedCommand { get; set; }
        public Command OnTrackPageCommand { get; set; }

        /// <summary>
        /// pageName is the navigation option of the list, handed to the pages it opens so they come
        /// back to it.
        /// </summary>
        protected TramitsListViewModel(string pageName, Constant.App.Page trackedPage) : base(nameof(Tramits))
        {
            PageName = pageName;
            TrackedPage = trackedPage;
            ReloadCommand = new Command(async () => await LoadTramits());
            SelectedCommand = new Command(OnSelected);
            OnTrackPageCommand = new Command(OnAppearing);
            ReloadCommand.Execute(null);
        }

        /// <summary>
        /// Returns a new collection on each read, holding only the items whose Title passes
        /// Matches. Example: with three loaded requests of which one title matches, the page gets a
        /// one-item collection.
        /// </summary>
        public ObservableCollection<TramitsItemViewModel> Tramits =>
            new ObservableCollection<TramitsItemViewModel>(Tramits_.Where(tramit => Matches(tramit.Title)));

        protected abstract Task<List<TramitEntrySummary>> GetTramits();

        private async Task LoadTramits()
        {
            await Run(async () =>
            {
                try
                {
                    // A null result from the derived class is treated as no requests.
                    var tramits = await GetTramits() ?? new List<TramitEntrySummary>();
                    // Sorted by DataCreacio descending, so the newest request comes first.
                    Tramits_ = tramits.OrderByDescending(tramit => tramit.DataCreacio).Select(tramit => new TramitsItemViewModel(tramit)).ToList();
                }
                catch (Exception)
                {
                    // A failed load empties the list; Run tells the user.
                    Tramits_ = new List<TramitsItemViewModel>();
                    // Rethrown so the failure still reaches Run after the list has been cleared.
                    throw;
                }
            });
            // Raised after Run returns, so the page rereads Tramits from whichever private list is
            // now in place.
            NotifyPropertyChanged(nameof(Tramits));
        }

        private void OnSelected(object obj)
        {
            var tramit = (TramitsItemViewModel)obj;
            // The item's numbers are cast to the enums; a value with no matching case falls to the
            // default branches below.
            var tipus = (TipusTramit)tramit.TipusTramit;
            // Null here means either a state that cannot be edited or a type without a form, and
            // both fall back to the detail page.
            string option = TramitsUtility.IsEditable((EstatTramit)tramit.Estat) ? FormPage(tipus) : null;
            ServiceFactory.NavigationService.NavigateToPage(option ?? DetailPage(tipus), PageName, tramit.Id);
        }

        /// <summary>
        /// Null for the types that have no form of their own.
        /// </summary>
        private static string FormPage(TipusTramit tipus)
        {
            switch (tipus)
            {
                case TipusTramit.Certificat: return Constants.NouEditaTramitCertificatDocumentacio;
                case TipusTramit.PassiEmpleatOFamiliar: return Constants.NouEditaTramitPassiEmpleatOFamiliar;
                case TipusTramit.PeticioUlleres: return Constants.NouEditaTramitPeticioUlleres;
                case TipusTramit.EnviamentJustificants: return Constants.NouEditaTramitEnviamentJustificants;
                case TipusTramit.PermisMatrimonial: return Constants.NouEditaTramitPermisMatrimonial;
                case TipusTramit.AvancamentNomina: return Constants.NouEditaTramitAvancamentNomina;
                case TipusTramit.Conciliacio: return Constants.NouEditaTramitConciliacio;
                default: return null;
            }
        }

        /// <summary>
        /// The types without a detail page of their own open the generic one.
        /// </summary>
        private static string DetailPage(TipusTramit tipus)
        {
            switch (tipus)
            {
                case TipusTramit.Certificat: return Constants.DetallTramitCertificat;
                case TipusTramit.PassiEmpleatOFamiliar: return Constants.DetallTramitPassi;
                case TipusTramit.PeticioUlleres: return Constants.DetallTramitUlleres;
                case TipusTramit.EnviamentJustificants: return Constants.DetallTramitJustificant;
                case TipusTramit.PermisMatrimonial: return Constants.DetallTramitPermisMatrimonial;
                case TipusTramit.AvancamentNomina: return Constants.DetallTramitAvancamentNomina;
                case TipusTramit.Conciliacio: return Constants.DetallTramitConciliacio;
                default: return Constants.DetallTramit;
            }
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(TrackedPage);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage(Constants.Tramits);
        }
    }
}
