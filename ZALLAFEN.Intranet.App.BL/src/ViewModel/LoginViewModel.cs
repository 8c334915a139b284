/*
 * Runs the login screen. The view binds Domain, UserName and Password and fires the commands set
 * up in the constructor. A login first asks AppManager.CheckVersion whether an update is needed.
 * If a URL comes back, stored tokens are cleared and the user is sent to that URL. Otherwise
 * AccountManager.Login authenticates, and the server's flags decide between the change-password,
 * news or config page, while IsBusy covers the whole attempt and caught exceptions become
 * notifications.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.Models.Menu;
using ZALLAFEN.Intranet.App.Utils;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class LoginViewModel : BaseViewModel, INotifyPropertyChanged
    {
        
        private bool IsBusy_ { get; set; }
        public bool IsBusy
        {
            get { return IsBusy_; }
            set
            {
                // Returning on an equal value means bindings are only told about real changes.
                if (IsBusy_ == value) { return; }
                IsBusy_ = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsBusy"));
            }
        }
        public string Domain { get; set; }
        private string UserName_ { get; set; }
        public string UserName
        {
            get { return EmptyStringIfNull(UserName_); }
            set
            {
                if (UserName_ == value) { return; }
                UserName_ = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UserName"));
            }
        }
        private string Password_ { get; set; }
        public string Password
        {
            // Reads strip leading and trailing space characters only, so "  abc " gives "abc" but
            // tabs stay; the setter stores and compares the raw text.
            get { return Clean(EmptyStringIfNull(Password_)); }
            set
            {
                if (Password_ == value) { return; }
                Password_ = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Password"));
            }
        }

        private string Clean(string password)
        {
            return password.TrimEnd(' ').TrimStart(' ');
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Command OnLoginCommand { get; set; }
        public Command OnRecoverPasswordCommand { get; set; }
        public Command OnDomainSelectedCommand { get; set; }
        public Command OnTrackPageCommand { get; set; }
        /// <summary>
        /// Each command is bound to a private handler below; OnLoginCommand uses the parameterless
        /// Command constructor.
        /// </summary>
        public LoginViewModel(string domain) : base()
        {
            Domain = domain;
            OnLoginCommand = new Command(OnLogin);
            OnRecoverPasswordCommand = new Command(OnRecoverPassword);
            OnDomainSelectedCommand = new Command(OnDominiSelected);
            OnTrackPageCommand = new Command(OnTrackPage);
        }
        public async Task<string[]> ListDominios()
        {
            return await ManagerFactory.AppManager.GetAppDominios();
        }

        private void OnTrackPage(object obj)
        {
            TrackPage(Constant.App.Page.Login);
        }

        /// <summary>
        /// Domain is a plain auto-property, so this raises no PropertyChanged; a non-string
        /// parameter makes the cast throw InvalidCastException.
        /// </summary>
        private void OnDominiSelected(object obj)
        {
            Domain = (string)obj;
        }

        private void OnRecoverPassword(object obj)
        {
            ServiceFactory.NavigationService.NavigateToRecoverPasswordPage();
        }

        /// <summary>
        /// async void so it fits the command's Action; nothing awaits it, which is why Login
        /// catches its own exceptions inside the lambda.
        /// </summary>
        private async void OnLogin()
        {
            await Login();
        }
        
        private async Task Login()
        {
            await this.ExecuteIfConected(async () =>
            {
                IsBusy = true;
                try
                {
                    // A non-empty result is taken as the update URL and stops the login.
                    string updateUrl = await ManagerFactory.AppManager.CheckVersion(Version);
                    if (!string.IsNullOrEmpty(updateUrl))
                    {
                        IsBusy = false;
                        // Tokens are cleared so no earlier session is kept while the app is out of
                        // date.
                        ServiceFactory.InternalStorageService.AccessToken = null;
                        ServiceFactory.InternalStorageService.RefreshToken = null;
                        await NotifyAndInvoke("Hi ha una nova versió de l'app.", () =>
                        {
                            ServiceFactory.ExternalBrowserService.OpenLink(updateUrl);
                        });
                    }
                    else
                    {
                        // Password is the trimmed value here, so one made only of spaces counts as
                        // empty.
                        if (!string.IsNullOrEmpty(Domain) && !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password))
                        {
                            // Task.Run moves the login call off the calling thread; a null result
                            // would throw on access_token and end in the generic connection
                            // message.
                            Models.AuthenticationResult authentication = await Task.Run(() => ManagerFactory.AccountManager.Login(Domain, UserName, Password, Version, ServiceFactory.DeviceService.NotificationsId));
                            if (!string.IsNullOrEmpty(authentication.access_token))
                            {
                                bool isChangePasswordRequired = false;
                                isChangePasswordRequired = await ManagerFactory.UserManager.IsChangePasswordRequired();
                                if (isChangePasswordRequired)
                                {
                                    // The session is dropped before navigating, but the typed
                                    // password is kept as OldPassword; IsBusy stays true until the
                                    // reset at the end.
                                    RemoveSession();
                                    ServiceFactory.InternalStorageService.OldPassword = Password;
                                    ServiceFactory.NavigationService.NavigateToChangePasswordPage(Domain, UserName, authentication.has_config);
                                }
                                else
                                {
                                    // Menu options and credentials are stored before navigating so
                                    // the next pages can read them.
                                    ServiceFactory.InternalStorageService.HideMenuOptions = await ManagerFactory.AppManager.GetMenuOptions();
                                    IsBusy = false;
                                    ServiceFactory.InternalStorageService.UserName = UserName;
                                    ServiceFactory.InternalStorageService.Domain = Domain;
                                    if (authentication.has_config)
                                    {
                                        ServiceFactory.NavigationService.NavigateToMasterDetailPage("Notícies");
                                    }
                                    else
                                    {
                                        ServiceFactory.NavigationService.NavigateToConfigPage();
                                    }
                                }
                            }
                            else
                            {
                                await Notify("Usuari o contrasenya incorrectes");
                            }

                        }
                        else
                            await Notify("Cal introduir un usuari i un contrasenya per accedir a l'aplicació");
                    }
                }
                catch (Exceptions.ExceptionLoginFailed ex)
                {
                    // Login-specific failures show the exception's own message; any other
                    // exception shows the generic cannot-connect text.
                    await Notify(ex.Message);
                }
                catch (Exception)
                {
                    await Notify("No s'ha pogut connectar al servidor");
                }
                // Runs after every branch and after caught exceptions, so the busy flag is cleared
                // once the attempt ends.
                IsBusy = false;
            });
        }
    }
}
