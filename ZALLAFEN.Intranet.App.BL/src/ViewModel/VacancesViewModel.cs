/*
 * Shows one month's holiday dates and working-day adjustment dates as text, together with the
 * year's totals of days taken and not taken. CurrentMonth and CurrentYear start at today's month
 * and year and are read when LoadCommand runs. The constructor does not run it, so nothing loads
 * until the command is executed. The six manager calls run one after another inside a single Run.
 * Each setter raises its change notice on every assignment, even when the value is equal.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// The holidays and working-day adjustments of the chosen month, with the days taken and
    /// still to take in the chosen year.
    /// </summary>
    public class VacancesViewModel : FilteredContentPageViewModel
    {
        /// <summary>
        /// Last year, this year and next year.
        /// </summary>
        public IEnumerable<int> Years { get { return Enumerable.Range(DateTime.Now.Year - 1, 3); } }

        /// <summary>
        /// January to December in order; the page maps picker index i to month i + 1.
        /// </summary>
        public IEnumerable<int> Months { get { return Enumerable.Range(1, 12); } }

        /// <summary>
        /// Plain properties with no change notice; a new value takes effect only on the next load.
        /// </summary>
        public int CurrentMonth { get; set; }
        public int CurrentYear { get; set; }

        private IEnumerable<string> Vacances_;
        public IEnumerable<string> Vacances
        {
            get { return Vacances_; }
            set { Vacances_ = value; NotifyPropertyChanged("Vacances"); }
        }

        private IEnumerable<string> AjustosJornada_;
        public IEnumerable<string> AjustosJornada
        {
            get { return AjustosJornada_; }
            set { AjustosJornada_ = value; NotifyPropertyChanged("AjustosJornada"); }
        }

        private int VacancesDiesRealitzats_;
        public int VacancesDiesRealitzats
        {
            get { return VacancesDiesRealitzats_; }
            set { VacancesDiesRealitzats_ = value; NotifyPropertyChanged("VacancesDiesRealitzats"); }
        }

        private int VacancesDiesNoRealitzats_;
        public int VacancesDiesNoRealitzats
        {
            get { return VacancesDiesNoRealitzats_; }
            set { VacancesDiesNoRealitzats_ = value; NotifyPropertyChanged("VacancesDiesNoRealitzats"); }
        }

        private int AjustosJornadaDiesRealitzats_;
        public int AjustosJornadaDiesRealitzats
        {
            get { return AjustosJornadaDiesRealitzats_; }
            set { AjustosJornadaDiesRealitzats_ = value; NotifyPropertyChanged("AjustosJornadaDiesRealitzats"); }
        }

        private int AjustosJornadaDiesNoRealitzats_;
        public int AjustosJornadaDiesNoRealitzats
        {
            get { return AjustosJornadaDiesNoRealitzats_; }
            set { AjustosJornadaDiesNoRealitzats_ = value; NotifyPropertyChanged("AjustosJornadaDiesNoRealitzats"); }
        }

        public Command LoadCommand { get; set; }

        public VacancesViewModel()
        {
            CurrentMonth = DateTime.Now.Month;
            CurrentYear = DateTime.Now.Year;
            LoadCommand = new Command(Load);
        }

        /// <summary>
        /// Loads CurrentMonth of CurrentYear; the counts are those of the whole year.
        /// </summary>
        private async void Load(object obj)
        {
            await Run(async () =>
            {
                var manager = ManagerFactory.VacancesManager;
                // Null lists become empty, and dates are sorted ascending and formatted with a
                // two-digit day and month and a four-digit year. The slash in the format is
                // replaced by the current culture's date separator.
                Vacances = (await manager.ListVacances(CurrentYear, CurrentMonth) ?? new List<DateTime>()).OrderBy(d => d).Select(d => d.ToString("dd/MM/yyyy")).ToList();
                AjustosJornada = (await manager.ListAjustosJornada(CurrentYear, CurrentMonth) ?? new List<DateTime>()).OrderBy(d => d).Select(d => d.ToString("dd/MM/yyyy")).ToList();
                // The four counts take only the year, so they stay the same when only the month
                // changes.
                VacancesDiesRealitzats = await manager.GetVacancesDiesRealitzats(CurrentYear);
                VacancesDiesNoRealitzats = await manager.GetVacancesDiesNoRealitzats(CurrentYear);
                AjustosJornadaDiesRealitzats = await manager.GetAjustosJornadaDiesRealitzats(CurrentYear);
                AjustosJornadaDiesNoRealitzats = await manager.GetAjustosJornadaDiesNoRealitzats(CurrentYear);
            });
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.Vacances);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }
    }
}
