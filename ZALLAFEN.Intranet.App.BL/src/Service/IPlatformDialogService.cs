/*
 * Contract that closes all dialogs and shows one-button alerts or confirm/cancel alerts. Both show
 * methods return Task<bool> and take a callback, which is an Action<bool> on the confirm one.
 */
using System;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IPlatformDialogService
    {
        void CloseAllDialogs();

        Task<bool> ShowAlert(string title,
                             string content,
                             string okButton,
                             Action callback);

        Task<bool> ShowAlertConfirm(string title,
                                    string content,
                                    string confirmButton,
                                    string cancelButton,
                                    Action<bool> callback);
    }
}
