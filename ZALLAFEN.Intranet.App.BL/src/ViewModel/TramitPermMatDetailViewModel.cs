/*
 * Shows one submitted request as a read-only detail. LoadTramit, called by the base detail view
 * model with the constructor's id, loads the entry through
 * TramitsManager.GetTramitPermisMatrimonial. It copies the shared status and reason fields plus a
 * single date description into bindable properties. The Data setter notifies only on an actual
 * change.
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
    public class TramitPermMatDetailViewModel : BaseTramitDetailViewModel
    {
        string Data_ { get; set; }
        public string Data
        {
            get
            {
                return Data_;
            }

            set
            {
                // Skipping equal values keeps a reload from raising PropertyChanged when the date
                // text is unchanged.
                if (Data_ != value)
                {
                    Data_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        #region Constructors
        public TramitPermMatDetailViewModel(Guid id, String fromPage) : base(id, fromPage)
        {
        }
        #endregion

        #region Handlers
        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.TramitDetall);
        }

        /// <summary>
        /// Empty overrides: leaving or rotating the page does nothing on this screen.
        /// </summary>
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
            TramitEntryPermisMatrimonial tram = await TramitsManager.GetTramitPermisMatrimonial(id);

            Usuari = ServiceFactory.InternalStorageService.Name;
            TipusTramit = tram.TipusTramit;
            EstatTramit = tram.EstatTramit;
            HasEstatTramit = true;
            HasMotiuAprovacioDenegacio = !String.IsNullOrWhiteSpace(tram.MotiuAprovacioDenegacio);
            MotiuAprovacioDenegacio = tram.MotiuAprovacioDenegacio;
            MotiuSolicitud = tram.MotiuSolicitud;
            // Data holds the entry's ready-made date description text rather than a parsed date,
            // so it is shown as given.
            Data = tram.DescriptionData;

            // A null document list becomes an empty collection through ?. and ??, so Attachments
            // is never null.
            IEnumerable<AttachmentViewModel> attachments = tram.DocumentsAdjunts?.Select((TramitEntryDocument adjunt) => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(attachments ?? new List<AttachmentViewModel>());

            IEnumerable<AttachmentViewModel> attachmentsAprovador = tram.DocumentsAdjuntsAprovador?.Select((TramitEntryDocument adjunt) => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(attachmentsAprovador ?? new List<AttachmentViewModel>());
        }
    }
}
