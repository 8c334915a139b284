/*
 * Represents one entry in the list of tramit types. Its command opens the matching request form by
 * mapping the tramit type to a page name under "Tràmits". Types without a case here do nothing.
 * Navigation failures are logged and shown as a generic alert.
 */
using System;

using Xamarin.Forms;
using ZALLAFEN.Intranet.App.Models.Tramits;
using System.Diagnostics;
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Exceptions;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitsCellViewModel : BaseViewModel
    {
        /// <summary>
        /// Text shown for the cell, taken from the description passed to the constructor.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Decides which form OnNouTramit opens.
        /// </summary>
        public TipusTramit TipusTramit { get; set; }

        public Command NouTramitCommand { get; set; }

        public TramitsCellViewModel(TipusTramit tipus, string description)
        {
            Title = description;
            TipusTramit = tipus;
            NouTramitCommand = new Command(OnNouTramit);
        }

        /// <summary>
        /// Public and async void so it can be bound as the command action. Exceptions thrown
        /// synchronously by NavigateToPage are caught below.
        /// </summary>
        public async void OnNouTramit()
        {
            try
            {
                // Each case passes only the page name and the "Tràmits" section, with no id or
                // subtype. The forms therefore open empty; the conciliation form, for instance,
                // gets no preselected subtype here.
                switch (TipusTramit)
                {
                    case TipusTramit.PassiEmpleatOFamiliar:
                        ServiceFactory.NavigationService.NavigateToPage("Passi empleat o familiar", "Tràmits", null, null);
                        break;

                    case TipusTramit.PeticioUlleres:
                        ServiceFactory.NavigationService.NavigateToPage("Petició d'ulleres", "Tràmits", null, null);
                        break;

                    case TipusTramit.PermisMatrimonial:
                        ServiceFactory.NavigationService.NavigateToPage("Permís matrimonial", "Tràmits", null, null);
                        break;

                    case TipusTramit.AvancamentNomina:
                        ServiceFactory.NavigationService.NavigateToPage("Avançament de nòmina", "Tràmits", null, null);
                        break;
                    case TipusTramit.Certificat:
                        ServiceFactory.NavigationService.NavigateToPage("Sol·licitud de certificats o documentació", "Tràmits", null, null);
                        break;
                    case TipusTramit.EnviamentJustificants:
                        ServiceFactory.NavigationService.NavigateToPage("Enviament de justificants", "Tràmits", null, null);
                        break;
                    case TipusTramit.Conciliacio:
                        ServiceFactory.NavigationService.NavigateToPage("Sol·licitud de tràmit de conciliació", "Tràmits", null, null);
                        break;
                    // Any other tramit type has no form mapped, so selecting it does nothing.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is only written to the debug output, and the user sees a generic
                // message instead of the error details.
                Debug.WriteLine(ex.Message);
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
               
            }
        }
    }
}
