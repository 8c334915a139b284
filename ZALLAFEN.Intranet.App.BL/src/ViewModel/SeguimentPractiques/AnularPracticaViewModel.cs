/*
 * Screen model for cancelling a practice. The user types a reason into Motiu, and AnularCommand
 * runs Anular. Anular checks connectivity and rejects an empty reason. It then calls the practice
 * manager with the Id taken from the filter and reports the outcome through the dialog service.
 * IsBusy brackets the work, and an unauthorized error signs the user out instead of showing an
 * alert.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    public class AnularPracticaViewModel : ContentPageViewModel
    {
        /// <summary>
        /// Practice to cancel, taken from the filter's PractidaId in the constructor and not
        /// reassigned afterwards.
        /// </summary>
        private Guid Id { get; set; }
        private string Motiu_;
        public string Motiu
        {
            get { return Motiu_; }
            set
            {
                // Only a real change stores the value and notifies bindings, so assigning the same
                // text again raises no event.
                if (Motiu_ != value)
                {
                    Motiu_ = value;
                    NotifyPropertyChanged("Motiu");
                }
            }
        }

        public Command AnularCommand { get; set; }

        public AnularPracticaViewModel(SeguimentPractiquesFilter filter)
        {
            Id = filter.PractidaId;
            AnularCommand = new Command(Anular);
        }        

        /// <summary>
        /// async void so it can back a Command; nothing awaits it, so every branch reports its own
        /// outcome through the dialog service.
        /// </summary>
        private async void Anular()
        {
            // Offline, only an alert is shown and IsBusy is never set.
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    // A null or empty reason stops before the manager call; whitespace-only text
                    // passes this check and is sent.
                    if (!String.IsNullOrEmpty(Motiu))
                    {
                        bool result = await ManagerFactory.SeguimentPractiquesManager.AnularPractica(Id, Motiu);
                        if (result)
                        {
                            // Navigation runs inside the callback handed to ShowMessage, and uses
                            // Back(2) where OnBack uses a plain Back().
                            await ServiceFactory.DialogService.ShowMessage("Pràctica", "La pràctica s'ha anul·lat correctament", "Acceptar", () => {
                                ServiceFactory.NavigationService.Back(2);
                            });
                        }
                        else
                        {
                            await ServiceFactory.DialogService.DisplayAlert("Pràctica", "No s'ha pogut anul·lar la pràctica");
                        }
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Pràctica", "El motiu no pot estar buït");
                    }
                }
                catch (Exceptions.ExceptionUnauthorized ex)
                {
                    // After sign-out, execution still falls through to reset IsBusy.
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception ex)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Pràctica", "No s'ha pogut anul·lar la pràctica");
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

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.Back();
        }
    }
}
