/*
 * Contract for showing error, message and confirmation dialogs, and for closing them all. Every
 * show method takes an after-hide callback and returns a task. The two-button ShowMessage also
 * yields a bool, and its callback takes a bool as well.
 */
using System;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IDialogService
    {
        void CloseAllDialogs();

        Task ShowError(string title,
                       string message,
                       string buttonText,
                       Action afterHideCallback);

        /// <summary>
        /// Overload that takes an Exception in place of a message string.
        /// </summary>
        Task ShowError(string title,
                       Exception error,
                       string buttonText,
                       Action afterHideCallback);

        Task DisplayAlert(string title, string message);

        Task ShowMessage(string title,
                         string message,
                         string buttonText,
                         Action afterHideCallback);

        Task<bool> ShowMessage(string title,
                               string message,
                               string buttonConfirmText,
                               string buttonCancelText,
                               Action<bool> afterHideCallback);
    }
}
