/*
 * Checks the new password pair and does nothing more if either check fails. Otherwise it restores
 * the session that the login set aside and asks the user service to replace the stored old
 * password with the new one. On success it clears the stored old password, loads the menu options
 * to hide and stores the user and domain. After the user dismisses the message it opens the news,
 * or the configuration page when hasConfig is false. A refused change or any exception drops the
 * session again and shows the same error.
 */
using System;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Password.Change
{
    /// <summary>
    /// The password change the service asks for after a login: the new password twice, checked,
    /// then set with the old one; the login then goes on as usual.
    /// </summary>
    public class ChangePasswordViewModel : AccountViewModel
    {
        private readonly string domain;
        private readonly string username;
        /// <summary>
        /// Whether the user already has recovery options saved. Only the page opened after a
        /// successful change depends on it.
        /// </summary>
        private readonly bool hasConfig;

        string NewPassword_;
        public string NewPassword { get { return NewPassword_; } set { Set(ref NewPassword_, value); } }

        string RepeatPassword_;
        public string RepeatPassword { get { return RepeatPassword_; } set { Set(ref RepeatPassword_, value); } }

        string FeedbackNewPassword_;
        public string FeedbackNewPassword { get { return FeedbackNewPassword_; } set { Set(ref FeedbackNewPassword_, value); } }

        string FeedbackRepeatPassword_;
        public string FeedbackRepeatPassword { get { return FeedbackRepeatPassword_; } set { Set(ref FeedbackRepeatPassword_, value); } }

        /// <summary>
        /// Both colours start as the normal field colour. Check gets the backing fields by ref,
        /// together with the property names to notify.
        /// </summary>
        Color PasswordColor_ = FieldColor;
        public Color PasswordColor { get { return PasswordColor_; } set { Set(ref PasswordColor_, value); } }

        Color RepeatPasswordColor_ = FieldColor;
        public Color RepeatPasswordColor { get { return RepeatPasswordColor_; } set { Set(ref RepeatPasswordColor_, value); } }

        public Command OnChangePasswordCommand { get; }
        public Command OnBackCommand { get; }

        public ChangePasswordViewModel(string domain, string username, bool hasConfig)
        {
            this.domain = domain;
            this.username = username;
            this.hasConfig = hasConfig;
            OnChangePasswordCommand = new Command(OnChangePassword);
            // Going back returns to the login page without restoring or removing the session.
            OnBackCommand = new Command(() => ServiceFactory.NavigationService.NavigateToLoginPage());
            TrackPage(Constant.App.Page.CanviContrasenya);
        }

        private async void OnChangePassword()
        {
            // The second check uses &=, which doesn't short-circuit, so both fields get their
            // feedback in one tap even when the first check already failed.
            bool valid = Check(!string.IsNullOrEmpty(NewPassword), Messages.ERROR_EMPTY_PASSWORD, ref FeedbackNewPassword_, ref PasswordColor_, nameof(FeedbackNewPassword), nameof(PasswordColor));
            valid &= Check(NewPassword == RepeatPassword, Messages.ERROR_REPEAT_PASSWORD_NOT_MATCH, ref FeedbackRepeatPassword_, ref RepeatPasswordColor_, nameof(FeedbackRepeatPassword), nameof(RepeatPasswordColor));
            if (!valid)
                return;

            await ExecuteIfConected(async () =>
            {
                IsBusy = true;
                try
                {
                    // The login left its tokens aside until the password is changed.
                    RecoverSession();
                    // The old password is the one the login stored. A false reply takes the else
                    // branch and an exception takes the catch, and both remove the session.
                    if (await ManagerFactory.UserManager.SetPassword(ServiceFactory.InternalStorageService.OldPassword, NewPassword))
                    {
                        TrackEvent(GoogleAnalyticsEvent.CanviarContrasenya, GoogleAnalyticsEventCategory.App);
                        // The stored old password is cleared only after success, so after a
                        // failure it is still there for another attempt.
                        ServiceFactory.InternalStorageService.OldPassword = null;
                        ServiceFactory.InternalStorageService.HideMenuOptions = await ManagerFactory.AppManager.GetMenuOptions();
                        ServiceFactory.InternalStorageService.UserName = username;
                        ServiceFactory.InternalStorageService.Domain = domain;
                        // Busy is cleared before the notice is awaited, not only at the end of the
                        // block.
                        IsBusy = false;
                        await NotifyAndInvoke(Messages.OK_SET_PASSWORD, () =>
                        {
                            // With recovery options already saved the user goes straight to the
                            // news; otherwise to the configuration page to set them first.
                            if (hasConfig)
                                ServiceFactory.NavigationService.NavigateToMasterDetailPage("Notícies");
                            else
                                ServiceFactory.NavigationService.NavigateToConfigPage();
                        });
                    }
                    else
                    {
                        RemoveSession();
                        await Notify(Messages.ERROR_SET_PASSWORD);
                    }
                }
                catch (Exception)
                {
                    // Any exception is handled like a refused change.
                    RemoveSession();
                    await Notify(Messages.ERROR_SET_PASSWORD);
                }
                IsBusy = false;
            });
        }
    }
}
