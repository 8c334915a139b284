/*
 * Forwards dialog requests to the platform's IPlatformDialogService, which it resolves once from
 * the Xamarin.Forms DependencyService when it is constructed; the assembly attribute registers
 * this class with that same DependencyService. Every display method wraps the platform call in
 * Task.Run and awaits it, while CloseAllDialogs calls straight through.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.BL.Service.DialogService))]
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public class DialogService : IDialogService
    {
        private readonly IPlatformDialogService _platformDialogService;

        public DialogService()
        {
            // The lookup happens only here, so a platform implementation registered after this
            // object is built is not picked up.
            _platformDialogService = DependencyService.Get<IPlatformDialogService>();
        }

        public void CloseAllDialogs()
        {
            _platformDialogService.CloseAllDialogs();
        }

        public async Task ShowError(string title, string message, string buttonText, Action afterHideCallback)
        {
            await Task.Run(() => _platformDialogService.ShowAlert(title, message, buttonText, afterHideCallback));
        }

        public async Task ShowError(string title, Exception error, string buttonText, Action afterHideCallback)
        {
            // Only the exception's Message reaches the dialog; its type and stack trace are
            // dropped.
            await Task.Run(() => _platformDialogService.ShowAlert(title, error.Message, buttonText, afterHideCallback));
        }

        public async Task DisplayAlert(string title, string message)
        {
            // Uses a fixed "OK" button and a null callback, so nothing runs after the alert
            // closes.
            await Task.Run(() => _platformDialogService.ShowAlert(title, message, "OK", null));
        }

        public async Task ShowMessage(string title, string message, string buttonText, Action afterHideCallback)
        {
            await Task.Run(() => _platformDialogService.ShowAlert(title, message, buttonText, afterHideCallback));
        }

        public async Task<bool> ShowMessage(string title, string message, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            // Returns ShowAlertConfirm's bool once the Task.Run completes. afterHideCallback is
            // passed through for the platform to use.
            return await Task.Run(() => _platformDialogService.ShowAlertConfirm(title, message, buttonConfirmText, buttonCancelText, afterHideCallback));
        }
    }
}
