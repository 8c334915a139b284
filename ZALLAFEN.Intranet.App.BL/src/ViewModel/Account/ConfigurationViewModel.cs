/*
 * Loads the saved recovery mail and mobile at construction and on reload. An unauthorized reply
 * signs the user out and any other error shows a notice. Saving trims both fields and requires at
 * least one of them. Each field is validated with its own feedback, and only a fully valid pair is
 * sent to the user service. The launcher flag fixed at construction decides where navigation goes.
 * As launcher, a save moves on to the news and back signs out. Within the menu, a save stays on
 * the page and back goes to the news.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Configuration
{
    /// <summary>
    /// The password recovery options (a personal mail and a mobile phone), loaded from the service,
    /// checked and saved. As launcher it is the step after the first login, before the menu.
    /// </summary>
    public class ConfigurationViewModel : AccountViewModel
    {
        private readonly bool launcher;

        /// <summary>Shown outside the menu: the back link shows.</summary>
        public bool IsOutside => launcher;

        /// <summary>Within the menu the user may change the password.</summary>
        public bool ShowNewPassword => !launcher;

        string Email_;
        public string Email { get { return Email_; } set { Set(ref Email_, value); } }

        string Mobile_;
        public string Mobile { get { return Mobile_; } set { Set(ref Mobile_, value); } }

        string FeedbackEmail_;
        public string FeedbackEmail { get { return FeedbackEmail_; } set { Set(ref FeedbackEmail_, value); } }

        string FeedbackMobile_;
        public string FeedbackMobile { get { return FeedbackMobile_; } set { Set(ref FeedbackMobile_, value); } }

        Color ColorEmail_ = FieldColor;
        public Color ColorEmail { get { return ColorEmail_; } set { Set(ref ColorEmail_, value); } }

        Color ColorMobile_ = FieldColor;
        public Color ColorMobile { get { return ColorMobile_; } set { Set(ref ColorMobile_, value); } }

        public Command ReloadCommand { get; }
        public Command OnBackCommand { get; }
        public Command OnTrackPageCommand { get; }
        public Command OnSaveCommand { get; }
        public Command OnChangePasswordCommand { get; }

        public ConfigurationViewModel(bool launcher)
        {
            this.launcher = launcher;
            // Reload and construction share Load. Load is async void, so the constructor doesn't
            // wait for it and the fields fill in when the reply arrives.
            ReloadCommand = new Command(Load);
            OnBackCommand = new Command(OnBack);
            // Page tracking runs only through this command, not at construction.
            OnTrackPageCommand = new Command(() => TrackPage(Constant.App.Page.Configuracio));
            OnSaveCommand = new Command(OnSave);
            OnChangePasswordCommand = new Command(() => ServiceFactory.NavigationService.NavigateToPage("Recuperació de contrasenya", Constants.Configuracio));
            Load();
        }

        private async void Load()
        {
            await ExecuteIfConected(async () =>
            {
                IsBusy = true;
                try
                {
                    // A null config leaves both fields null instead of throwing.
                    var config = await ManagerFactory.UserManager.GetConfig();
                    Email = config?.Email;
                    Mobile = config?.Mobile;
                }
                catch (ExceptionUnauthorized)
                {
                    // An unauthorized reply ends the session instead of showing the data error.
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await Notify(Messages.ERROR_RECUPERAR_DADES);
                }
                IsBusy = false;
            });
        }

        private async void OnSave()
        {
            // Null counts as empty, and trimming makes a field holding only spaces empty too. The
            // trimmed values are what gets validated and sent.
            var email = EmptyStringIfNull(Email).Trim();
            var mobile = EmptyStringIfNull(Mobile).Trim();
            bool valid;
            // When both fields are empty, each gets the same message and valid is false. The
            // second Check is called only to set the mobile feedback.
            if (email.Length == 0 && mobile.Length == 0)
            {
                valid = Check(false, Messages.CAL_INFORMAR_CORREU_O_MOVIL, ref FeedbackEmail_, ref ColorEmail_, nameof(FeedbackEmail), nameof(ColorEmail));
                Check(false, Messages.CAL_INFORMAR_CORREU_O_MOVIL, ref FeedbackMobile_, ref ColorMobile_, nameof(FeedbackMobile), nameof(ColorMobile));
            }
            else
            {
                valid = email.Length == 0
                    ? Check(true, null, ref FeedbackEmail_, ref ColorEmail_, nameof(FeedbackEmail), nameof(ColorEmail))
                    : Check(Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"), Messages.CORREU_NO_VALID, ref FeedbackEmail_, ref ColorEmail_, nameof(FeedbackEmail), nameof(ColorEmail))
                      && Check(!IsCorporate(email), Messages.CORREU_CORPORATIU, ref FeedbackEmail_, ref ColorEmail_, nameof(FeedbackEmail), nameof(ColorEmail));
                // &= keeps the mobile checked even when the mail failed. An empty mobile passes,
                // and a filled one must satisfy RegexUtility.IsPhoneNumber.
                valid &= Check(mobile.Length == 0 || RegexUtility.IsPhoneNumber(mobile), Messages.MOVIL_NO_VALID, ref FeedbackMobile_, ref ColorMobile_, nameof(FeedbackMobile), nameof(ColorMobile));
            }
            if (!valid)
                return;

            await ExecuteIfConected(async () =>
            {
                IsBusy = true;
                try
                {
                    // The trimmed values are sent, so an empty field goes as an empty string.
                    if (await ManagerFactory.UserManager.SaveConfig(email, mobile))
                    {
                        // Busy is cleared before the notice is awaited.
                        IsBusy = false;
                        await NotifyAndInvoke(Messages.OK_GUARDAR_CONFIGURACIO, () =>
                        {
                            // Only the launcher moves on after saving; within the menu the page
                            // stays open.
                            if (launcher)
                                ServiceFactory.NavigationService.NavigateToMasterDetailPage("Notícies");
                        });
                    }
                    else
                    {
                        await Notify(Messages.ERROR_GUARDAR_CONFIGURACIO);
                    }
                }
                catch (ExceptionUnauthorized)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await Notify(Messages.ERROR_GUARDAR_CONFIGURACIO);
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// A mail at the company's own domain (the user's mail) can't be used to recover the password.
        /// </summary>
        private bool IsCorporate(string email)
        {
            var mail = ServiceFactory.InternalStorageService.Mail ?? string.Empty;
            var at = mail.LastIndexOf('@');
            return at >= 0 && email.EndsWith(mail.Substring(at), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// After the first login, back leaves the session; within the menu it goes to the news.
        /// </summary>
        private void OnBack()
        {
            if (launcher)
                ServiceFactory.NavigationService.SignOut();
            else
                ServiceFactory.NavigationService.NavigateToMainPage(Constants.Noticies);
        }
    }
}
