/*
 * Backs the personal data screen. On creation and on reload it fetches the user's record from
 * DadesManager, fills one bindable string per field plus the family list, and then opens one PDF
 * document chosen by the TipusDadesViewModel passed in. Five document loaders share one pattern:
 * run through Execute, set IsBusy, check the storage permission, fetch the bytes, save them under
 * a fixed file name and show that file. Each bindable property raises its change notification only
 * when the new value differs, so reloading identical data notifies nothing. Failures inside a load
 * become a generic alert instead of propagating.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Constant.App;
using ZALLAFEN.Intranet.App.BL.Service.Permissions;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Utils;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class DadesViewModel : ContentPageViewModel
    {
        #region "Properties"

        string Nom_;
        /// <summary>
        /// Holds the display name that InitAsync builds as the two surnames, a comma, then the
        /// given name.
        /// </summary>
        public string Nom
        {
            get { return Nom_; }
            set
            {
                if (Nom_ != value)
                {
                    Nom_ = value;
                    NotifyPropertyChanged("Nom");
                }
            }
        }

        string Nacionalitat_;
        public string Nacionalitat
        {
            get { return Nacionalitat_; }
            set
            {
                if (Nacionalitat_ != value)
                {
                    Nacionalitat_ = value;
                    NotifyPropertyChanged("Nacionalitat");
                }
            }
        }

        string Provincia_;
        public string Provincia
        {
            get { return Provincia_; }
            set
            {
                if (Provincia_ != value)
                {
                    Provincia_ = value;
                    NotifyPropertyChanged("Provincia");
                }
            }
        }

        string DNI_;
        public string DNI
        {
            get { return DNI_; }
            set
            {
                if (DNI_ != value)
                {
                    DNI_ = value;
                    NotifyPropertyChanged("DNI");
                }
            }
        }

        string LlocNaixement_;
        public string LlocNaixement
        {
            get { return LlocNaixement_; }
            set
            {
                if (LlocNaixement_ != value)
                {
                    LlocNaixement_ = value;
                    NotifyPropertyChanged("LlocNaixement");
                }
            }
        }

        /// <summary>
        /// Kept as the string the manager returns; no date parsing happens in this class.
        /// </summary>
        string DataNaixement_;
        public string DataNaixement
        {
            get { return DataNaixement_; }
            set
            {
                if (DataNaixement_ != value)
                {
                    DataNaixement_ = value;
                    NotifyPropertyChanged("DataNaixement");
                }
            }
        }

        string EstatCivil_;
        public string EstatCivil
        {
            get { return EstatCivil_; }
            set
            {
                if (EstatCivil_ != value)
                {
                    EstatCivil_ = value;
                    NotifyPropertyChanged("EstatCivil");
                }
            }
        }

        string Email_;
        public string Email
        {
            get { return Email_; }
            set
            {
                if (Email_ != value)
                {
                    Email_ = value;
                    NotifyPropertyChanged("Email");
                }
            }
        }

        string Domicili_;
        public string Domicili
        {
            get { return Domicili_; }
            set
            {
                if (Domicili_ != value)
                {
                    Domicili_ = value;
                    NotifyPropertyChanged("Domicili");
                }
            }
        }

        string DomiciliCorrespondencia_;
        public string DomiciliCorrespondencia
        {
            get { return DomiciliCorrespondencia_; }
            set
            {
                if (DomiciliCorrespondencia_ != value)
                {
                    DomiciliCorrespondencia_ = value;
                    NotifyPropertyChanged("DomiciliCorrespondencia");
                }
            }
        }

        string BancClasse_;
        public string BancClasse
        {
            get { return BancClasse_; }
            set
            {
                if (BancClasse_ != value)
                {
                    BancClasse_ = value;
                    NotifyPropertyChanged("BancClasse");
                }
            }
        }

        string BancViaPagament_;
        public string BancViaPagament
        {
            get { return BancViaPagament_; }
            set
            {
                if (BancViaPagament_ != value)
                {
                    BancViaPagament_ = value;
                    NotifyPropertyChanged("BancViaPagament");
                }
            }
        }

        string BancNom_;
        public string BancNom
        {
            get { return BancNom_; }
            set
            {
                if (BancNom_ != value)
                {
                    BancNom_ = value;
                    NotifyPropertyChanged("BancNom");
                }
            }
        }

        string BancIban_;
        public string BancIban
        {
            get { return BancIban_; }
            set
            {
                if (BancIban_ != value)
                {
                    BancIban_ = value;
                    NotifyPropertyChanged("BancIban");
                }
            }
        }

        /// <summary>
        /// Unlike the other backing fields, this one is protected. It is replaced as a whole on
        /// each load rather than cleared, so its setter tells bindings about a new collection.
        /// </summary>
        protected RangeEnabledObservableCollection<Familiar> Familiars_;
        public RangeEnabledObservableCollection<Familiar> Familiars
        {
            get { return Familiars_; }
            set
            {
                if (Familiars_ != value)
                {
                    Familiars_ = value;
                    NotifyPropertyChanged("Familiars");
                }
            }
        }

        /// <summary>
        /// ReloadCommand repeats the whole load, including the automatic document opening chosen by
        /// Tipus.
        /// </summary>
        public Command ReloadCommand { get; set; }
        public Command OnLoadFormacioCommand { get; set; }
        public Command OnLoadConfirmacioIRPFCommand { get; set; }
        public Command OnLoadCertificatDesplacamentCommand { get; set; }
        public Command OnLoadResultatsCOVID19Command { get; set; }
        public Command OnLoadAlbaraUniformitatCommand { get; set; }

        /// <summary>
        /// Set once in the constructor. It decides which document, if any, InitAsync opens after
        /// the data load.
        /// </summary>
        private TipusDadesViewModel Tipus;

        #endregion

        public DadesViewModel(TipusDadesViewModel tipus)
        {
            Tipus = tipus;

            ReloadCommand = new Command(Init);
            OnLoadFormacioCommand = new Command(OnLoadFormacio);
            OnLoadConfirmacioIRPFCommand = new Command(OnLoadConfirmacioIRPF);
            OnLoadCertificatDesplacamentCommand = new Command(OnLoadCertificatDesplacament);
            OnLoadResultatsCOVID19Command = new Command(OnLoadResultatsCOVID19);
            OnLoadAlbaraUniformitatCommand = new Command(OnLoadAlbaraUniformitat);

            // After the commands: InitAsync runs the document's command once GetMyInfo answers,
            // which may be before the constructor goes on.
            Init();
        }

        /// <summary>
        /// Async void adapters: Command takes a synchronous delegate, so these start the
        /// Task-returning loaders and ignore the command parameter.
        /// </summary>
        private async void OnLoadConfirmacioIRPF(object obj)
        {
            await LoadConfirmacioIRPF();
        }

        private async void OnLoadCertificatDesplacament(object obj)
        {
            await LoadCertificatDesplacament();
        }

        private async void OnLoadResultatsCOVID19(object obj)
        {
            await LoadResultatsCOVID19();
        }

        private async void OnLoadAlbaraUniformitat(object obj)
        {
            await LoadAlbaraUniformitat();
        }

        private async void OnLoadFormacio(object obj)
        {
            await LoadFormacio();
        }

        /// <summary>
        /// Also bound to ReloadCommand, so a reload runs exactly the same sequence as construction.
        /// </summary>
        private async void Init()
        {
            await InitAsync();
        }

        /// <summary>
        /// Execute drops the call with an alert when offline. Inside it, the storage permission is
        /// checked before any download, so a denied permission never fetches the document.
        /// </summary>
        private async Task LoadFormacio()
        {
            await Execute(async () =>
            {
                // Set inside the action, so when offline IsBusy is never raised.
                IsBusy = true;

                try
                {
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {
                        var document = await ManagerFactory.DadesManager.GetFormacio();
                        // The same fixed name is passed to Save and to Show, and every load of
                        // this document reuses that name.
                        ServiceFactory.FileService.Save("FORMACIO.pdf", document);
                        ServiceFactory.FileService.Show("FORMACIO.pdf");
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (Exception e)
                {
                    // This catch takes every exception, ExceptionUnauthorized included. A rejected
                    // session therefore shows this alert instead of reaching the sign-out in
                    // BaseViewModel.
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                // Reached after success, permission denial or failure alike, because the catch
                // above handles every exception.
                IsBusy = false;
            });
        }

        /// <summary>
        /// Same steps as LoadFormacio, with a different manager call and file name.
        /// </summary>
        private async Task LoadConfirmacioIRPF()
        {
            await Execute(async () =>
            {
                IsBusy = true;

                try
                {
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {
                        var document = await ManagerFactory.DadesManager.GetConfirmacioIRPF();
                        ServiceFactory.FileService.Save("CONFIRMACIO DADES IRPF.pdf", document);
                        ServiceFactory.FileService.Show("CONFIRMACIO DADES IRPF.pdf");
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (Exception e)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                IsBusy = false;
            });
        }

        /// <summary>
        /// Same steps as LoadFormacio, with a different manager call and file name.
        /// </summary>
        private async Task LoadCertificatDesplacament()
        {
            await Execute(async () =>
            {
                IsBusy = true;

                try
                {
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {
                        var document = await ManagerFactory.DadesManager.GetCertificatDesplacament();
                        ServiceFactory.FileService.Save("CERTIFICAT DESPLACAMENT.pdf", document);
                        ServiceFactory.FileService.Show("CERTIFICAT DESPLACAMENT.pdf");
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (Exception e)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                IsBusy = false;
            });
        }

        private async Task LoadResultatsCOVID19()
        {
            await Execute(async () =>
            {
                IsBusy = true;

                try
                {
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {
                        var document = await ManagerFactory.DadesManager.GetResultatsCOVID19();

                        // Unlike the first three loaders, this one treats a null document as
                        // results not yet available and says so instead of saving.
                        if(document == null)
                        {
                            await ServiceFactory.DialogService.DisplayAlert("Notificació", "El teus resultats de l'estudi de la COVID-19 encara no estan disponibles.");
                        }
                        else
                        {
                            // Save and Show must receive the identical string, spelled as it is
                            // written here.
                            ServiceFactory.FileService.Save("RESULTATS CODIV-19.pdf", document);
                            ServiceFactory.FileService.Show("RESULTATS CODIV-19.pdf");
                        }
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (Exception e)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                IsBusy = false;
            });
        }

        private async Task LoadAlbaraUniformitat()
        {
            await Execute(async () =>
            {
                IsBusy = true;

                try
                {
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {
                        var document = await ManagerFactory.DadesManager.GetAlbaraUniformitat();

                        // A null document means there is nothing to show; only the message text
                        // differs from the COVID-19 loader.
                        if (document == null)
                        {
                            await ServiceFactory.DialogService.DisplayAlert("Notificació", "Sense dades.");
                        }
                        else
                        {
                            ServiceFactory.FileService.Save("ALBARA UNIFORMITAT.pdf", document);
                            ServiceFactory.FileService.Show("ALBARA UNIFORMITAT.pdf");
                        }
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (Exception e)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                IsBusy = false;
            });
        }

        /// <summary>
        /// Runs through Execute, so when offline it only shows the connection alert and every field
        /// keeps its earlier value.
        /// </summary>
        private async Task InitAsync()
        {
            await Execute(async () =>
            {
                IsBusy = true;

                try
                {
                    // A null myInfo leaves every text field and the family list empty instead of
                    // keeping values from an earlier load.
                    MyInfo myInfo = await ManagerFactory.DadesManager.GetMyInfo();

                    // Example: surnames A and B with given name C give "A B, C".
                    Nom = myInfo != null ? $"{myInfo.PersonalsPrimerCognom} {myInfo.PersonalsSegonCognom}, {myInfo.PersonalsNom}" : string.Empty;
                    Nacionalitat = myInfo != null ? myInfo.PersonalsNacionalitat : string.Empty;
                    Provincia = myInfo != null ? myInfo.PersonalsProvincia : string.Empty;
                    DNI = myInfo != null ? myInfo.PersonalsDNI : string.Empty;
                    DataNaixement = myInfo != null ? myInfo.PersonalsDataNaixement : string.Empty;
                    LlocNaixement = myInfo != null ? myInfo.PersonalsLlocNaixement : string.Empty;
                    EstatCivil = myInfo != null ? myInfo.PersonalsEstatCivil : string.Empty;
                    Email = myInfo != null ? myInfo.ContacteCorreuElectronic : string.Empty;
                    Domicili = myInfo != null ? myInfo.DomiciliDomicili : string.Empty;
                    DomiciliCorrespondencia = myInfo != null ? myInfo.CorrespondenciaDomiciliCorrespondencia : string.Empty;
                    BancClasse = myInfo != null ? myInfo.BancariesClasseDades : string.Empty;
                    BancViaPagament = myInfo != null ? myInfo.BancariesViaPagament : string.Empty;
                    BancNom = myInfo != null ? myInfo.BancariesNomBanc : string.Empty;
                    BancIban = myInfo != null ? myInfo.BancariesIBAN : string.Empty;

                    var familiars = new RangeEnabledObservableCollection<Familiar>();
                    // A null myInfo or a null Familiars array both fall back to an empty array,
                    // giving an empty list.
                    foreach (var familiar in myInfo?.Familiars ?? new Familiar[0])
                    {
                        // Uppercases the relationship text on the fetched object itself before
                        // adding it.
                        familiar.Parentiu = familiar.Parentiu.ToUpper();

                        familiars.Add(familiar);
                    }

                    // The list is filled before this single assignment, so bindings see one change
                    // for the whole list rather than one per added member.
                    Familiars = familiars;

                    // After the data is set, Tipus picks one document to open. The command runs
                    // that document's loader, which repeats the connectivity and permission
                    // checks.
                    if (Tipus == TipusDadesViewModel.Formacio)
                    {
                        OnLoadFormacioCommand.Execute(null);
                        // Returning skips the IsBusy = false below. The loader just started has
                        // already set IsBusy, and it clears IsBusy at the end of its own body.
                        return;
                    }
                    else if (Tipus == TipusDadesViewModel.IRPF)
                    {
                        OnLoadConfirmacioIRPFCommand.Execute(null);
                        return;
                    }
                    else if (Tipus == TipusDadesViewModel.CertificatDesplacament)
                    {
                        OnLoadCertificatDesplacamentCommand.Execute(null);
                        return;
                    }
                    else if (Tipus == TipusDadesViewModel.ResultatsCOVID19)
                    {
                        OnLoadResultatsCOVID19Command.Execute(null);
                        return;
                    }
                    else if (Tipus == TipusDadesViewModel.AlbaraUniformitat)
                    {
                        OnLoadAlbaraUniformitatCommand.Execute(null);
                        return;
                    }
                }
                catch (Exception e)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                // Reached when Tipus matches none of the five values, or after the error alert.
                IsBusy = false;
            });
        }

        /// <summary>
        /// Only analytics runs on appearing; the data load is started by the constructor, not here.
        /// </summary>
        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.Dades);
        }

        protected override void OnDisappearing(object obj)
        {

        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        /// <summary>
        /// Back always goes to the main page, with Notícies passed as the argument.
        /// </summary>
        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }
    }
}
