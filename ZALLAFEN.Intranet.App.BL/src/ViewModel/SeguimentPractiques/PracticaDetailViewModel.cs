/*
 * Loads one practice session by the id in the filter and exposes its fields as display strings for
 * a detail page that binds to these properties. The constructor stores the filter, wires the two
 * commands and runs InitCommand at once. Init(Guid) therefore fills the properties some time after
 * the constructor returns, and each setter raises its own change notification. The fetch happens
 * only while the device is connected; an unauthorized error signs the user out and any other error
 * shows an alert. Cancelling is not done here: AnularCommand only navigates to the cancel page and
 * passes the same filter on.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.Models.SeguimentPractiques;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    public class PracticaDetailViewModel : ContentPageViewModel
    {
        SeguimentPractiquesFilter Filter { get; set; }

        /// <summary>
        /// Id reads through Filter on every access, so it needs Filter to be set; the constructor
        /// assigns it before Init runs.
        /// </summary>
        Guid Id { get { return Filter.PractidaId; } }

        /// <summary>
        /// Each string property below uses the same pattern: the setter notifies only when the
        /// value differs, so a reload that assigns the same text raises nothing.
        /// </summary>
        string Instructor_;
        public string Instructor
        {
            get { return Instructor_; }
            set
            {
                if (Instructor_ != value)
                {
                    Instructor_ = value;
                    NotifyPropertyChanged("Instructor");
                }
            }
        }

        string TornInstructor_;
        public string TornInstructor
        {
            get { return TornInstructor_; }
            set
            {
                if (TornInstructor_ != value)
                {
                    TornInstructor_ = value;
                    NotifyPropertyChanged("TornInstructor");
                }
            }
        }

        string Curs_;
        public string Curs
        {
            get { return Curs_; }
            set
            {
                if (Curs_ != value)
                {
                    Curs_ = value;
                    NotifyPropertyChanged("Curs");
                }
            }
        }

        string Alumne_;
        public string Alumne
        {
            get { return Alumne_; }
            set
            {
                if (Alumne_ != value)
                {
                    Alumne_ = value;
                    NotifyPropertyChanged("Alumne");
                }
            }
        }

        string Data_;
        public string Data
        {
            get { return Data_; }
            set
            {
                if (Data_ != value)
                {
                    Data_ = value;
                    NotifyPropertyChanged("Data");
                }
            }
        }

        string HoraInici_;
        public string HoraInici
        {
            get { return HoraInici_; }
            set
            {
                if (HoraInici_ != value)
                {
                    HoraInici_ = value;
                    NotifyPropertyChanged("HoraInici");
                }
            }
        }

        string HoraFi_;
        public string HoraFi
        {
            get { return HoraFi_; }
            set
            {
                if (HoraFi_ != value)
                {
                    HoraFi_ = value;
                    NotifyPropertyChanged("HoraFi");
                }
            }
        }

        string Tasques_;
        public string Tasques
        {
            get { return Tasques_; }
            set
            {
                if (Tasques_ != value)
                {
                    Tasques_ = value;
                    NotifyPropertyChanged("Tasques");
                }
            }
        }

        string Observacions_;
        public string Observacions
        {
            get { return Observacions_; }
            set
            {
                if (Observacions_ != value)
                {
                    Observacions_ = value;
                    NotifyPropertyChanged("Observacions");
                }
            }
        }

        string Comentaris_;
        public string Comentaris
        {
            get { return Comentaris_; }
            set
            {
                if (Comentaris_ != value)
                {
                    Comentaris_ = value;
                    NotifyPropertyChanged("Comentaris");
                }
            }
        }

        string MotiuAnulacio_;
        public string MotiuAnulacio
        {
            get { return MotiuAnulacio_; }
            set
            {
                if (MotiuAnulacio_ != value)
                {
                    MotiuAnulacio_ = value;
                    NotifyPropertyChanged("MotiuAnulacio");
                }
            }
        }

        EstatPractica Estat_;
        public EstatPractica Estat
        {
            get { return Estat_; }
            set
            {
                if (Estat_ != value)
                {
                    Estat_ = value;
                    NotifyPropertyChanged("Estat");
                    // PermetAnular and EstaAnulada are computed from Estat and have no setters, so
                    // they are notified here; without this, bindings to them would keep stale
                    // values.
                    NotifyPropertyChanged("PermetAnular");
                    NotifyPropertyChanged("EstaAnulada");
                }
            }
        }

        public bool EstaAnulada { get { return Estat == EstatPractica.Anulada; } }
        /// <summary>
        /// Cancelling is offered only while the session is Pendent (not done yet); every other state
        /// hides it.
        /// </summary>
        public bool PermetAnular { get { return Estat == EstatPractica.Pendent; } }

        public Command AnularCommand { get; set; }

        public Command InitCommand { get; set; }

        public PracticaDetailViewModel(SeguimentPractiquesFilter filter)
        {
            Filter = filter;

            AnularCommand = new Command(ConfirmarAnular);
            InitCommand = new Command(Init);

            // Running the command from the constructor starts loading straight away, but
            // Init(object) is async void, so the constructor returns before any data arrives.
            InitCommand.Execute(null);
        }

        /// <summary>
        /// Adapts the Command's object-parameter callback to the Task-returning overload; the
        /// argument is ignored and the id comes from Filter.
        /// </summary>
        async void Init(object obj)
        {
            await Init(Id);
        }

        async Task Init(Guid id)
        {
            // When offline, nothing is fetched and IsBusy is never set, so the properties keep
            // their defaults (null strings and the default Estat).
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    var result = await ManagerFactory.SeguimentPractiquesManager.GetPractica(id);

                    Estat = result.Estat;
                    Curs = result.TipusCurs;
                    Instructor = result.NomInstructor;
                    TornInstructor = result.TornInstructor;
                    Alumne = result.NomAlumne;
                    // Data takes only the start's date, and both times use 24-hour HH:mm, so a
                    // start at 9:05 in the evening shows HoraInici as 21:05.
                    Data = result.DataIniciReal.ToString("dd/MM/yyyy");
                    HoraInici = string.Format("{0:HH:mm}", result.DataIniciReal);
                    HoraFi = string.Format("{0:HH:mm}", result.DataFiReal);
                    Tasques = result.Tasques;
                    Observacions = result.Observacions;
                    Comentaris = result.Comentaris;
                    // A null or empty reason is shown as "-" so the field is never blank; the list
                    // item applies the same rule.
                    MotiuAnulacio = string.IsNullOrEmpty(result.MotiuAnulacio) ? "-" : result.MotiuAnulacio;
                }
                catch (Exceptions.ExceptionUnauthorized)
                {
                    // Neither catch rethrows, so IsBusy is still reset below after a sign-out or
                    // an alert.
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Pràctica", "No s'ha pogut recuperar les dades");
                }
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Pràctica", "Dispositiu sense connexió a internet");
            }
        }

        /// <summary>
        /// Left empty, so the data is loaded only once, from the constructor, and is not reloaded
        /// each time the page appears.
        /// </summary>
        protected override void OnAppearing(object obj)
        {
        }

        /// <summary>
        /// Going back can raise ExceptionUnauthorized, which is handled the same way as in Init, by
        /// signing out.
        /// </summary>
        protected override void OnBack(object obj)
        {
            try
            {
                ServiceFactory.NavigationService.Back();
            }
            catch (Exceptions.ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnDisappearing(object obj)
        {
        }

        void ConfirmarAnular(object obj)
        {
            // Hands the same Filter to the cancel page, so that page receives this session's id
            // through it.
            ServiceFactory.NavigationService.NavigateToPage(Constants.AnularPractica, Constants.DetallPractica, Filter, null);
        }
    }
}
