/*
 * One State field drives the whole flow. OnRecoverPassword dispatches on it to SendPin, CheckPin
 * or SetPassword, and only a successful step moves it forward through SetState. SetState raises
 * change notices for every visibility, enablement and colour property derived from State. The
 * domain and user are typed in when the page is opened from the login page, and read from storage
 * when it is opened from the menu. A failed step leaves State as it was, so the same button
 * retries that step. After the password is set, OnBack returns the user to where they came from.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Contants;
using ZALLAFEN.Intranet.App.BL.Model;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.RecoverPassword
{
    /// <summary>
    /// Recovers the password in three steps, all on one button command: send a PIN to the user,
    /// check the PIN, set the new password.
    /// </summary>
    public class RecoverPasswordViewModel : AccountViewModel
    {
        /// <summary>
        /// Moves only forward: Initial, then Pin after a PIN is sent, then Password after the PIN
        /// is checked. It is a plain field, so every property that reads it must be notified by
        /// SetState.
        /// </summary>
        private RecoverPasswordState State = RecoverPasswordState.Initial;

        /// <summary>Opened from the login page, with the domain and user to be typed in.</summary>
        public bool IsOutside { get; }
        /// <summary>
        /// Once a PIN is sent, the domain and user are locked. The PIN check and the new password
        /// therefore go to the same account the PIN was sent for.
        /// </summary>
        public bool AreUserPassEditable => IsOutside && State == RecoverPasswordState.Initial;
        public bool AreUserPassNotEditable => !AreUserPassEditable;

        string Domain_;
        public string Domain { get { return Domain_; } set { Set(ref Domain_, value); } }

        string UserName_;
        public string UserName { get { return UserName_; } set { Set(ref UserName_, value); } }

        string Pin_;
        public string Pin { get { return Pin_; } set { Set(ref Pin_, value); } }

        string NewPassword_;
        public string NewPassword { get { return NewPassword_; } set { Set(ref NewPassword_, value); } }

        string RepeatPassword_;
        public string RepeatPassword { get { return RepeatPassword_; } set { Set(ref RepeatPassword_, value); } }

        string FeedbackPin_;
        public string FeedbackPin { get { return FeedbackPin_; } set { Set(ref FeedbackPin_, value); } }

        string FeedbackNewPassword_;
        public string FeedbackNewPassword { get { return FeedbackNewPassword_; } set { Set(ref FeedbackNewPassword_, value); } }

        string FeedbackRepeatPassword_;
        public string FeedbackRepeatPassword { get { return FeedbackRepeatPassword_; } set { Set(ref FeedbackRepeatPassword_, value); } }

        Color PinColor_ = FieldColor;
        public Color PinColor { get { return PinColor_; } set { Set(ref PinColor_, value); } }

        Color PasswordColor_ = FieldColor;
        public Color PasswordColor { get { return PasswordColor_; } set { Set(ref PasswordColor_, value); } }

        Color RepeatPasswordColor_ = FieldColor;
        public Color RepeatPasswordColor { get { return RepeatPasswordColor_; } set { Set(ref RepeatPasswordColor_, value); } }

        /// <summary>
        /// The send button is always shown and only its enablement changes.
        /// </summary>
        public bool ShowEnviarPin => true;
        public bool EnviarPinEnabled => State == RecoverPasswordState.Initial;
        /// <summary>
        /// Initial shows only the send button enabled. Pin shows the PIN field and enables verify.
        /// Password keeps the PIN read-only and shows the password fields and save.
        /// </summary>
        public bool ShowPin => State != RecoverPasswordState.Initial;
        public bool IsPinEditable => State == RecoverPasswordState.Pin;
        public bool IsPinNotEditable => !IsPinEditable;
        public bool ShowVerificarPin => ShowPin;
        public bool VerificarPinEnabled => IsPinEditable;
        public bool ShowNewPassword => State == RecoverPasswordState.Password;
        public bool ShowGuardarContrasenya => ShowNewPassword;
        /// <summary>
        /// Save is enabled whenever it is shown.
        /// </summary>
        public bool GuardarContrasenyaEnabled => ShowNewPassword;

        /// <summary>
        /// Colours are computed on each read from the enabled flags, so SetState notifies their
        /// names too.
        /// </summary>
        public Color ColorButtonEnviarPin => ButtonColor(EnviarPinEnabled);
        public Color ColorButtonTitleEnviarPin => ButtonTitleColor(EnviarPinEnabled);
        public Color ColorButtonVerificarPin => ButtonColor(VerificarPinEnabled);
        public Color ColorButtonTitleVerificarPin => ButtonTitleColor(VerificarPinEnabled);
        public Color ColorButtonGuardarContrasenya => ButtonColor(GuardarContrasenyaEnabled);
        public Color ColorButtonTitleGuardarContrasenya => ButtonTitleColor(GuardarContrasenyaEnabled);

        public Command OnDomainSelectedCommand { get; }
        public Command OnBackCommand { get; }
        public Command OnTrackPageCommand { get; }
        public Command OnRecoverPasswordCommand { get; }

        public RecoverPasswordViewModel(string domain, bool isEditable)
        {
            IsOutside = isEditable;
            // From the login page the domain comes from the caller and the user starts empty. From
            // the menu, both come from storage and stay read-only.
            Domain = isEditable ? domain : ServiceFactory.InternalStorageService.Domain;
            UserName = isEditable ? null : ServiceFactory.InternalStorageService.UserName;
            // A picked domain is ignored once the fields are locked. The parameter must be a
            // string or the cast throws.
            OnDomainSelectedCommand = new Command(obj => { if (AreUserPassEditable) Domain = (string)obj; });
            OnBackCommand = new Command(OnBack);
            OnTrackPageCommand = new Command(() => TrackPage(Constant.App.Page.CanviContrasenya));
            OnRecoverPasswordCommand = new Command(OnRecoverPassword);
        }

        /// <summary>
        /// Lists the domains for the picker. It isn't wrapped, so a failure reaches the caller.
        /// </summary>
        public async Task<string[]> ListDominios()
        {
            return await ManagerFactory.AppManager.GetAppDominios();
        }

        private async void OnRecoverPassword()
        {
            await ExecuteIfConected(async () =>
            {
                IsBusy = true;
                try
                {
                    switch (State)
                    {
                        case RecoverPasswordState.Initial:
                            await SendPin();
                            break;
                        case RecoverPasswordState.Pin:
                            await CheckPin();
                            break;
                        case RecoverPasswordState.Password:
                            await SetPassword();
                            break;
                    }
                }
                catch (Exception)
                {
                    // Every exception from any step shows the connection error. State is
                    // untouched, so the next tap retries the same step.
                    await Notify(Messages.ERROR_CONNEXIO);
                }
                IsBusy = false;
            });
        }

        private async Task SendPin()
        {
            TrackEvent(GoogleAnalyticsEvent.DemanarPin, GoogleAnalyticsEventCategory.App);
            // The user name is trimmed, with null becoming empty; the domain is sent as it is.
            var result = await ManagerFactory.PinManager.SendPin(Domain, EmptyStringIfNull(UserName).Trim());
            // A null result counts as failure. On success, State moves first and then any message
            // from the service is shown.
            if (result != null && result.Success)
            {
                SetState(RecoverPasswordState.Pin);
                if (!string.IsNullOrEmpty(result.Message))
                    await Notify(result.Message);
            }
            else
            {
                // The service's own message takes precedence over the generic one, and
                // result?.Message keeps a null result from throwing.
                await Notify(string.IsNullOrEmpty(result?.Message) ? Messages.ERROR_SEND_PIN : result.Message);
            }
        }

        private async Task CheckPin()
        {
            TrackEvent(GoogleAnalyticsEvent.ValidarPin, GoogleAnalyticsEventCategory.App);
            // The PIN is trimmed, with null becoming empty.
            bool valid = await ManagerFactory.PinManager.CheckPin(Domain, EmptyStringIfNull(UserName).Trim(), EmptyStringIfNull(Pin).Trim());
            // A wrong PIN puts the feedback on the PIN field and keeps State at Pin, so the user
            // can type it again.
            if (Check(valid, Messages.ERROR_RECOVER_PASSWORD, ref FeedbackPin_, ref PinColor_, nameof(FeedbackPin), nameof(PinColor)))
            {
                SetState(RecoverPasswordState.Password);
            }
        }

        private async Task SetPassword()
        {
            // Both checks run, because &= doesn't short-circuit.
            bool valid = Check(!string.IsNullOrEmpty(NewPassword), Messages.ERROR_EMPTY_PASSWORD, ref FeedbackNewPassword_, ref PasswordColor_, nameof(FeedbackNewPassword), nameof(PasswordColor));
            valid &= Check(NewPassword == RepeatPassword, Messages.ERROR_REPEAT_PASSWORD_NOT_MATCH, ref FeedbackRepeatPassword_, ref RepeatPasswordColor_, nameof(FeedbackRepeatPassword), nameof(RepeatPasswordColor));
            if (!valid)
                return;

            TrackEvent(GoogleAnalyticsEvent.CanviarContrasenya, GoogleAnalyticsEventCategory.App);
            // The PIN and the user name are sent here as typed, without trimming, together with
            // the device's notifications id.
            var result = await ManagerFactory.PinManager.SetPassword(Pin, Domain, EmptyStringIfNull(UserName), NewPassword, ServiceFactory.DeviceService.NotificationsId);
            if (result != null && result.Success)
            {
                // Busy is cleared before the notice is awaited, and OnBack runs only after the
                // user dismisses it.
                IsBusy = false;
                await NotifyAndInvoke(Messages.OK_SET_PASSWORD, () => OnBack());
            }
            else
            {
                await Notify(string.IsNullOrEmpty(result?.Message) ? Messages.ERROR_SET_PASSWORD : result.Message);
            }
        }

        /// <summary>
        /// The list must name every property that reads State, directly or through another
        /// property. A property left out would keep showing its old value after a step.
        /// </summary>
        private void SetState(RecoverPasswordState state)
        {
            State = state;
            foreach (var name in new[] { nameof(AreUserPassEditable), nameof(AreUserPassNotEditable), nameof(EnviarPinEnabled), nameof(ShowPin),
                nameof(IsPinEditable), nameof(IsPinNotEditable), nameof(ShowVerificarPin), nameof(VerificarPinEnabled), nameof(ShowNewPassword),
                nameof(ShowGuardarContrasenya), nameof(GuardarContrasenyaEnabled), nameof(ColorButtonEnviarPin), nameof(ColorButtonTitleEnviarPin),
                nameof(ColorButtonVerificarPin), nameof(ColorButtonTitleVerificarPin), nameof(ColorButtonGuardarContrasenya), nameof(ColorButtonTitleGuardarContrasenya) })
            {
                NotifyPropertyChanged(name);
            }
        }

        /// <summary>
        /// From the login page back goes to the login; within the menu, to the configuration.
        /// </summary>
        private void OnBack()
        {
            if (IsOutside)
                ServiceFactory.NavigationService.NavigateToLoginPage();
            else
                ServiceFactory.NavigationService.NavigateToMainPage(Constants.Configuracio);
        }

        /// <summary>
        /// Both colour helpers pick one of two hex strings from Colors according to the enabled
        /// flag.
        /// </summary>
        private static Color ButtonColor(bool enabled) => Color.FromHex(enabled ? Colors.ColorButtonEnabled : Colors.ColorButtonDisabled);

        private static Color ButtonTitleColor(bool enabled) => Color.FromHex(enabled ? Colors.ColorButtonTitleEnabled : Colors.ColorButtonTitleDisabled);
    }
}
