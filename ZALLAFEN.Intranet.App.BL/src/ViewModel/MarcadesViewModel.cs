/*
 * Loads DateTime values from MarcadesManager, either for today and yesterday or for one chosen
 * day, and groups them by calendar day into MarcadesItemViewModel items that the page binds to.
 * AvuiAhirEnabled chooses the mode, and its setter also notifies the two properties derived from
 * it. Each group's title, colour, width and left padding depend on whether its date is today or
 * yesterday. Its times are sorted and given alternating circle colours.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.ViewModel.Marcades;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class MarcadesViewModel : FilteredContentPageViewModel
    {
        private ObservableCollection<MarcadesItemViewModel> Marcades_;
        public ObservableCollection<MarcadesItemViewModel> Marcades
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

        public bool ShowMessage_ { get; set; }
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

        private bool NoMarcades_ { get; set; }
        public bool NoMarcades
        {
            get { return NoMarcades_; }
            set
            {
                if (NoMarcades_ != value)
                {
                    NoMarcades_ = value;
                    NotifyPropertyChanged("NoMarcades");
                }
            }
        }

        /// <summary>
        /// Label for the current mode; it changes only through AvuiAhirEnabled, which raises its
        /// change notification.
        /// </summary>
        public string AvuiAhirText
        {
            get
            {
                if (AvuiAhirEnabled)
                {
                    return "Avui i ahir".ToUpper();
                }
                else
                {
                    return "Selecció de dia".ToUpper();
                }
            }
        }

        /// <summary>
        /// This has no storage of its own; its change notification comes from the AvuiAhirEnabled
        /// setter.
        /// </summary>
        public bool AvuiAhirDisabled
        {
            get { return !AvuiAhirEnabled; }
        }

        private bool AvuiAhirEnabled_ { get; set; }
        public bool AvuiAhirEnabled
        {
            get { return AvuiAhirEnabled_;  }
            set
            {
                if (AvuiAhirEnabled_ != value)
                {
                    AvuiAhirEnabled_ = value;
                    NotifyPropertyChanged("AvuiAhirEnabled");
                    NotifyPropertyChanged("AvuiAhirDisabled");
                    NotifyPropertyChanged("AvuiAhirText");
                }
            }
        }

        public Command LoadCommand { get; set; }

        public MarcadesViewModel()
        {
            // The page starts in today-and-yesterday mode, with NoMarcades true and ShowMessage
            // false.
            AvuiAhirEnabled = true;
            NoMarcades = true;
            ShowMessage = false;
            LoadCommand = new Command(Load);
        }

        private async void Load(object obj)
        {
            await Execute(async () =>
            {
                // The command parameter must be a boxed DateTime even in today-and-yesterday mode,
                // because this cast runs before the mode is checked.
                DateTime date = (DateTime)obj;

                IsBusy = true;
                try
                {
                    IEnumerable<DateTime> list = new List<DateTime>();
                    if (AvuiAhirEnabled)
                    {
                        list = await ManagerFactory.MarcadesManager.GetMarcadesToday();
                    }
                    else
                    {
                        list = await ManagerFactory.MarcadesManager.GetMarcadesDay(date);
                    }

                    // Grouping on m.Date drops the time part. For example, 08:00 and 17:30 on one
                    // day form one group, and 09:00 the day before forms another; groups follow
                    // the order in which their days first appear.
                    var groups = list.GroupBy(m => m.Date);

                    // Padding is 14 minus the width. Today and yesterday get width 4 and left
                    // padding 10, and other days get 0 and 14, so the total stays 14. Hores is
                    // sorted ascending, and its index feeds the alternating circle colour.
                    Marcades = new ObservableCollection<MarcadesItemViewModel>(groups.Select(g => 
                        new MarcadesItemViewModel()
                        {
                            Dia = AvuiAhirEnabled ? Title(g.First()).ToUpper() : g.First().ToString("dd/MM/yyy").ToUpper(),
                            Data = g.First(),
                            Color = GetColor(g.First()),
                            Hores = g.OrderBy(m => m).Select((s, i) => new HistoricHoraViewModel() { Hora = s.ToString("HH:mm:ss"), Color = GetColorCircle(i) }),
                            Width = GetWidth(g.First()),
                            Padding = new Thickness(14 - GetWidth(g.First()), 0, 0, 0)
                        }));

                    // Set even when the manager returns no values, so the page shows its message
                    // for an empty result as well.
                    ShowMessage = true;

                }
                catch (ExceptionUnauthorized exp)
                {
                    // Rethrown so that it leaves this lambda through Execute instead of being
                    // turned into the data notification below.
                    throw exp;
                }
                catch (Exception exp)
                {
                    ShowMessage = false;
                    await Notify("No s'ha pogut recuperar les dades");
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// The index is zero-based: the 1st, 3rd, 5th times get #ccd1d9, and the 2nd, 4th get the
        /// inherited Gray.
        /// </summary>
        private Color GetColorCircle(int i)
        {
            if (i%2 != 0) return Color.FromHex(Gray);
            return Color.FromHex("#ccd1d9");
        }

        internal static int GetWidth(DateTime dateTime)
        {
            if (IsAvui(dateTime)) return 4;
            if (IsAhir(dateTime)) return 4;
            return 0;
        }

        internal static Color GetColor(DateTime dateTime)
        {
            if (IsAvui(dateTime)) return Color.FromHex("#00a9e0");
            if (IsAhir(dateTime)) return Color.FromHex("#ffce54");
            return Color.Transparent;
        }

        internal static string Title(DateTime dateTime)
        {
            if (IsAvui(dateTime)) return "Avui";
            if (IsAhir(dateTime)) return "Ahir";
            // The "yyy" specifier prints at least three year digits, so a year like 2024 still
            // shows all four.
            return dateTime.ToString("dd/MM/yyy");
        }
        private static bool IsAvui(DateTime dateTime)
        {
            // Compares against the device's current local date at the moment of the call, so
            // labels reflect the time the list was built.
            return dateTime.Date == DateTime.Now.Date;
        }
        private static bool IsAhir(DateTime dateTime)
        {
            // Subtracting a day from the date handles month and year boundaries; for example, 1
            // January gives 31 December of the previous year.
            return dateTime.Date == DateTime.Now.Date.AddDays(-1);
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.Marcades);
        }

        protected override void OnDisappearing(object obj)
        {

        }

        protected override void OnDeviceRotated(object obj)
        {

        }

        protected override void OnBack(object obj)
        {
            // Back always returns to the main page with the "Notícies" argument.
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }
    }
}
