/*
 * Screen model where a practice is reviewed and then validated or rejected. The constructor stores
 * the Id and immediately runs InitCommand, which loads the practice through the practice manager
 * and fills the bound string properties; each setter notifies only when the value changes.
 * Comentaris is not loaded; it is typed by the user and sent with either decision. Validar and
 * Rebutjar share one shape: a connectivity check, IsBusy around the manager call, back navigation
 * on a true result, an alert on false or on error, and sign-out on an unauthorized error.
 */
using ZALLAFEN.Intranet.App.Models.SeguimentPractiques;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    public class ValidaPracticaViewModel : ContentPageViewModel
    {
        /// <summary>
        /// Practice under review; set only in the constructor and used by the load, validate and
        /// reject calls.
        /// </summary>
        private Guid Id { get; set; }

        private string HoraInici_;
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

        private string HoraFi_;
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

        private string Tasques_;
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

        private string Observacions_;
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

        /// <summary>
        /// User input only: Init never assigns it, so it stays null until the view binds text into
        /// it.
        /// </summary>
        private string Comentaris_;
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

        private string Alumne_;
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

        private string Instructor_;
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

        /// <summary>
        /// Date part of DataIniciReal as text, filled by Init.
        /// </summary>
        private string Data_;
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

        #region Command
        public Command ValidarCommand { get; set; }
        public Command RebutjarCommand { get; set; }
        public Command InitCommand { get; set; }
        #endregion

        public ValidaPracticaViewModel(Guid id)
        {
            Id = id;

            ValidarCommand = new Command(Validar);
            RebutjarCommand = new Command(Rebutjar);

            InitCommand = new Command(Init);
            // Executing here starts the load during construction. Init(object) is async void, so
            // the constructor returns before the data arrives, and the properties fill in later
            // through their notifications.
            InitCommand.Execute(null);
        }

        /// <summary>
        /// Command entry point; the command parameter is ignored and the stored Id is used.
        /// </summary>
        private async void Init(object obj)
        {
            await Init(Id);
        }

        private async Task Init(Guid id)
        {
            // Offline, only an alert is shown; the fields keep their current values.
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    PracticaEntry practica = await ManagerFactory.SeguimentPractiquesManager.GetPractica(id);

                    // Data and HoraInici both come from DataIniciReal, and HoraFi comes from
                    // DataFiReal. HH gives 24-hour hours, and the end date itself is not shown.
                    Data = practica.DataIniciReal.ToString("dd/MM/yyyy");
                    HoraInici = $"{practica.DataIniciReal:HH:mm}";
                    HoraFi = $"{practica.DataFiReal:HH:mm}";
                    Tasques = practica.Tasques;
                    Observacions = practica.Observacions;
                    Alumne = practica.NomAlumne;
                    Instructor = practica.NomInstructor;
                }
                catch (Exceptions.ExceptionUnauthorized ex)
                {
                    // An unauthorized error signs the user out without an alert.
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception ex)
                {
                    // Any other failure leaves the fields as they were (initially null) and shows
                    // a generic alert.
                    await ServiceFactory.DialogService.DisplayAlert("Pràctica", "No s'ha pogut recuperar les dades");
                }
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Pràctica", "Dispositiu sense connexió a internet");
            }
        }

        protected override void OnAppearing(object obj)
        {
        }

        /// <summary>
        /// Only the unauthorized exception is caught here; any other error from Back propagates.
        /// </summary>
        protected override void OnBack(object obj)
        {
            try
            {
                ServiceFactory.NavigationService.Back();
            }
            catch (Exceptions.ExceptionUnauthorized ex)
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

        /// <summary>
        /// Comentaris is sent as it is, so validating with no comment, even null, is allowed,
        /// unlike Rebutjar.
        /// </summary>
        private async void Validar(object obj)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    bool result = await ManagerFactory.SeguimentPractiquesManager.ValidarPractica(Id, Comentaris);
                    if (result)
                    {
                        // On success it returns straight to the previous page, with no
                        // confirmation message.
                        ServiceFactory.NavigationService.Back();
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Pràctica", "No s'ha pogut validar la pràctica");
                    }
                }
                catch (Exceptions.ExceptionUnauthorized ex)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception ex)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Pràctica", "No s'ha pogut validar la pràctica");
                }
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Pràctica", "Dispositiu sense connexió a internet");
            }
        }

        private async void Rebutjar(object obj)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Rejection needs a non-empty comment. The check comes before IsBusy is set, so an
                // empty comment never shows the busy state. Whitespace-only text passes.
                if (String.IsNullOrEmpty(Comentaris))
                {
                    await ServiceFactory.DialogService.DisplayAlert("Pràctica", "El comentari no pot estar buït");
                }
                else
                {
                    IsBusy = true;
                    try
                    {
                        bool result = await ManagerFactory.SeguimentPractiquesManager.RebutjarPractica(Id, Comentaris);
                        if (result)
                        {
                            ServiceFactory.NavigationService.Back();
                        }
                        else
                        {
                            await ServiceFactory.DialogService.DisplayAlert("Pràctica", "No s'ha pogut rebutjar la pràctica");
                        }
                    }
                    catch (Exceptions.ExceptionUnauthorized ex)
                    {
                        ServiceFactory.NavigationService.SignOut();
                    }
                    catch (Exception ex)
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Pràctica", "No s'ha pogut rebutjar la pràctica");
                    }
                    IsBusy = false;
                }
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Pràctica", "Dispositiu sense connexió a internet");
            }
        }
    }
}
