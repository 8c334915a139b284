/*
 * Shows one submitted request for sending supporting documents as a read-only detail. The base
 * detail view model supplies the id, and LoadTramit fetches the entry through TramitsManager and
 * copies its fields into bindable properties. Status and reasons are shared properties from the
 * base class; this class adds the document type and phone. Each setter raises a change notice only
 * when the value actually differs.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Utils;
using ZALLAFEN.Intranet.App.BL.Constant;


namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitEnvJustDetailViewModel : BaseTramitDetailViewModel
    {
        string TipusJustificant_ { get; set; }
        public string TipusJustificant
        {
            get
            {
                return TipusJustificant_;
            }

            set
            {
                // Comparing first means reassigning the same text, as on a reload, raises no
                // PropertyChanged and causes no needless rebind.
                if (TipusJustificant_ != value)
                {
                    TipusJustificant_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        string Telefon_ { get; set; }
        public string Telefon
        {
            get
            {
                return Telefon_;
            }

            set
            {
                if (Telefon_ != value)
                {
                    Telefon_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        #region Constructors
        public TramitEnvJustDetailViewModel(Guid id, String fromPage) : base(id, fromPage)
        {
        }
        #endregion

        #region Handlers
        protected override void OnAppearing(object obj)
        {
            // Records a view under the same page key the other request detail screens use.
            TrackPage(Constant.App.Page.TramitDetall);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }
        #endregion


        protected override async Task LoadTramit(Guid id)
        {
            // Expects a non-null entry; a null result would throw at the first member access
            // below.
            TramitEntryEnviamentJustificants tram = await TramitsManager.GetTramitEnviamentJustificants(id);

            // The user name comes from local storage, not from the fetched entry.
            Usuari = ServiceFactory.InternalStorageService.Name;
            TipusTramit = tram.TipusTramit;
            EstatTramit = tram.EstatTramit;
            HasEstatTramit = true;
            // Whitespace-only reasons count as absent: "  " sets the flag false while that raw
            // text is still copied on the next line.
            HasMotiuAprovacioDenegacio = !String.IsNullOrWhiteSpace(tram.MotiuAprovacioDenegacio);
            MotiuAprovacioDenegacio = tram.MotiuAprovacioDenegacio;
            MotiuSolicitud = tram.MotiuSolicitud;
            Telefon = tram.Mobil;
            TipusJustificant = tram.DescriptionTipusJustificant;

            // When the list is null, ?. yields null and the ?? below substitutes an empty list, so
            // Attachments is never null; the lazy Select runs when the collection is built.
            IEnumerable<AttachmentViewModel> attachments = tram.DocumentsAdjunts?.Select((TramitEntryDocument adjunt) => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(attachments ?? new List<AttachmentViewModel>());

            // Documents added by the approver follow the same null-to-empty rule.
            IEnumerable<AttachmentViewModel> attachmentsAprovador = tram.DocumentsAdjuntsAprovador?.Select((TramitEntryDocument adjunt) => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(attachmentsAprovador ?? new List<AttachmentViewModel>());
        }
    }
}
