/*
 * Loads clock punches either for today and yesterday or for one picked day, depending on
 * AvuiAhirEnabled. The punches are grouped by the calendar day of DiaReal, newest day first, and
 * within a day sorted by time and coloured by type. Each day's title, colour and width come from
 * the MarcadesViewModel helpers for that date. ShowMessage reflects whether a successful load
 * found nothing, and the mode also sets the button text.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel.Marcades;
using ZALLAFEN.Intranet.App.Models.Teempo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// The clock-in history of the Temps tab: today and yesterday, or a chosen day, grouped per
    /// working day, each punch coloured as an entry or an exit.
    /// </summary>
    public class HistoricListViewModel : FilteredContentPageViewModel
    {
        private ObservableCollection<HistoricItemViewModel> Marcades_;
        /// <summary>
        /// The setter notifies only when a different instance is assigned; each load assigns a new
        /// one.
        /// </summary>
        public ObservableCollection<HistoricItemViewModel> Marcades
        {
            get { return Marcades_; }
            set
            {
                if (Marcades_ != value)
                {
                    Marcades_ = value;
                    NotifyPropertyChanged("Marcades");
                }
            }
        }

        private bool ShowMessage_ { get; set; }
        /// <summary>
        /// Shows "No hi ha dades per mostrar" when a load brings no punches.
        /// </summary>
        public bool ShowMessage
        {
            get { return ShowMessage_; }
            set
            {
                if (ShowMessage_ != value)
                {
                    ShowMessage_ = value;
                    NotifyPropertyChanged("ShowMessage");
                }
            }
        }

        public string AvuiAhirText
        {
            // The button text names the current mode in upper case.
            get { return AvuiAhirEnabled ? "Avui i ahir".ToUpper() : "Selecció de dia".ToUpper(); }
        }

        public bool AvuiAhirDisabled
        {
            get { return !AvuiAhirEnabled; }
        }

        private bool AvuiAhirEnabled_ { get; set; }
        public bool AvuiAhirEnabled
        {
            get { return AvuiAhirEnabled_; }
            set
            {
                if (AvuiAhirEnabled_ != value)
                {
                    AvuiAhirEnabled_ = value;
                    // The text and the disabled flag are derived from this value, so they are
                    // notified as well.
                    NotifyPropertyChanged("AvuiAhirEnabled");
                    NotifyPropertyChanged("AvuiAhirDisabled");
                    NotifyPropertyChanged("AvuiAhirText");
                }
            }
        }

        public Command LoadCommand { get; set; }

        public HistoricListViewModel()
        {
            // Starts in today-and-yesterday mode.
            AvuiAhirEnabled = true;
            LoadCommand = new Command(Load);
        }

        /// <summary>
        /// The parameter is the boxed DateTime of the day picker, used only in day mode.
        /// </summary>
        private async void Load(object obj)
        {
            await Run(async () =>
            {
                // The parameter is unboxed before the mode is checked, so it must be a DateTime
                // even in today-and-yesterday mode, or the cast throws.
                DateTime date = (DateTime)obj;
                try
                {
                    IEnumerable<Marcatge> list = AvuiAhirEnabled
                        ? await ManagerFactory.TeempoManager.GetMarcadesToday()
                        : await ManagerFactory.TeempoManager.GetMarcadesDay(date);

                    // A null list is treated as empty. For example, punches at 08:00 and 14:00
                    // today and 07:55 yesterday give two groups: today first with 08:00 then
                    // 14:00, then yesterday.
                    Marcades = new ObservableCollection<HistoricItemViewModel>((list ?? new List<Marcatge>())
                        .GroupBy(m => m.DiaReal.Date)
                        .OrderByDescending(g => g.Key)
                        .Select(g => new HistoricItemViewModel()
                        {
                            Dia = MarcadesViewModel.Title(g.Key).ToUpper(),
                            Data = g.Key,
                            Color = MarcadesViewModel.GetColor(g.Key),
                            Hores = g.OrderBy(m => m.Temps).Select(m => new HistoricHoraViewModel() { Hora = Hora(m), Color = GetColorCircle(m.TipusMarcatge) }).ToList(),
                            Width = MarcadesViewModel.GetWidth(g.Key),
                            Padding = new Thickness(14 - MarcadesViewModel.GetWidth(g.Key), 0, 0, 0)
                        }));

                    // True only when a load succeeds and finds no punches.
                    ShowMessage = Marcades.Count == 0;
                }
                catch (Exception)
                {
                    // A failed load hides the message; Run tells the user.
                    ShowMessage = false;
                    // Rethrowing lets Run handle the failure after the message is hidden.
                    throw;
                }
            });
        }

        /// <summary>
        /// For example "Entrada 08:00:00", or "Sortida 14:00:00 (Dinar)" with the exit reason.
        /// </summary>
        private string Hora(Marcatge marcatge)
        {
            // The punch type is written by its enum name, and the time as hours, minutes and
            // seconds.
            string hora = $"{marcatge.TipusMarcatge} {marcatge.Temps:HH:mm:ss}";
            return string.IsNullOrEmpty(marcatge.Motiu) ? hora : $"{hora} ({marcatge.Motiu})";
        }

        private Color GetColorCircle(TipusMarcatge tipus)
        {
            // Any type other than Entrada gets the second colour.
            return tipus == TipusMarcatge.Entrada ? Color.FromHex("#a0d468") : Color.FromHex("#fd5c62");
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.TempsLlista);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            // Back returns to the news.
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }
    }
}
