/*
 * Base view model for a tramit detail screen: it remembers which page opened it, loads the tramit
 * by id, and offers three commands that download an attachment and open it on the device. The
 * three handlers share one flow. Each checks connectivity, marks the view busy and checks storage
 * permission. It then fetches the bytes through its own TramitsManager call, saves them under the
 * attachment's file name and shows that file. An unauthorized error signs the user out, and any
 * other error is logged and reported.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Manager;
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.BL.Service.Permissions;
using ZALLAFEN.Intranet.App.Models.Tramits;
using System;
using System.Diagnostics;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.Utils;
using Plugin.Connectivity;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public abstract class BaseTramitDetailViewModel : TramitBaseViewModel
    {
        #region Propietats

        /// <summary>
        /// Page name given by the caller, used by OnBack to return to the screen that opened this
        /// detail.
        /// </summary>
        private string BackPage { get; set; }

        public Command DiplayAttachmentCommand { get; set; }

        public Command DiplayAttachmentMedicCommand { get; set; }

        public Command DiplayAttachmentAprovadorConciliacioCommand { get; set; }
        #endregion

        public BaseTramitDetailViewModel(Guid id, string fromPage)
            : base(id)
        {
            BackPage = fromPage;
            // Each command is created before LoadCommand runs below, so bindings find them already
            // set.
            DiplayAttachmentCommand = new Command(DisplayAttachment);
            DiplayAttachmentMedicCommand = new Command(DisplayAttachmentMedic);


            DiplayAttachmentAprovadorConciliacioCommand = new Command(DiplayAttachmentAprovadorConciliacio);


            // Starts loading right away with the same id passed to the base constructor. The
            // command is inherited, since this class does not declare it.
            LoadCommand.Execute(id);
        }

        /// <summary>
        /// Downloads a plain attachment by its Id. When offline it only shows an alert and never
        /// touches IsBusy.
        /// </summary>
        private async void DisplayAttachment(object obj)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {
                        // The command parameter must be an AttachmentViewModel; any other type
                        // throws here and ends in the generic catch below.
                        var attachment = (AttachmentViewModel)obj;
                        var doc = await TramitsManager.GetDocument(attachment.Id);
                        var fileName = attachment.FileName;

                        // Show gets the same name passed to Save, so the file has to be written
                        // first.
                        ServiceFactory.FileService.Save(fileName, doc);
                        ServiceFactory.FileService.Show(fileName);
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (ExceptionUnauthorized)
                {
                    // Sign-out replaces the error alert for authorization failures, and IsBusy is
                    // still cleared after it.
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                // Reached after success, refused permission and both catch paths, so the busy flag
                // is cleared in every case once set.
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Alert", "Dispositiu sense connexió a internet");
            }
        }

        /// <summary>
        /// Same flow as DisplayAttachment, but the bytes come from GetDocumentMedic.
        /// </summary>
        private async void DisplayAttachmentMedic(object obj)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {
                        var attachment = (AttachmentViewModel)obj;
                        var doc = await TramitsManager.GetDocumentMedic(attachment.Id);
                        var fileName = attachment.FileName;
                        ServiceFactory.FileService.Save(fileName, doc);
                        ServiceFactory.FileService.Show(fileName);
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (ExceptionUnauthorized)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Alert", "Dispositiu sense connexió a internet");
            }
        }

        /// <summary>
        /// Same flow again, except the fetch needs both the attachment Id and its IdAccio.
        /// </summary>
        private async void DiplayAttachmentAprovadorConciliacio(object obj)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {


                        var attachment = (AttachmentViewModel)obj;
                        var doc = await TramitsManager.GetDocumentAprovadorConciliacio(attachment.Id,attachment.IdAccio);
                        var fileName = attachment.FileName;
                        ServiceFactory.FileService.Save(fileName, doc);
                        ServiceFactory.FileService.Show(fileName);
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (ExceptionUnauthorized)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Alert", "Dispositiu sense connexió a internet");
            }
        }


        #region Metodes

        /// <summary>
        /// Navigates by the stored page name instead of popping the navigation stack.
        /// </summary>
        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToPage(BackPage, null, null, null);
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.TramitDetall);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }
        #endregion

    }
}
