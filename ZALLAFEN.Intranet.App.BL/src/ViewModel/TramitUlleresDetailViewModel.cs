/*
 * Loads one request of this kind by id through TramitsManager.GetTramitUlleres. LoadTramit copies
 * its common fields into the base view model and its phone, date and permit text into three
 * change-notifying properties, then builds requester and approver attachment collections. The date
 * and permit type arrive as ready-made description text, so nothing is formatted here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.BL.Constant.App;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitUlleresDetailViewModel : BaseTramitDetailViewModel
    {
        #region Propietats específiques de la pàgina

        private string TipusPermis_ { get; set; }

        /// <summary>
        /// Like the other setters here, it notifies only when the value actually changes.
        /// </summary>
        public string TipusPermis
        {
            get { return TipusPermis_; }
            set
            {
                if (TipusPermis_ != value)
                {
                    TipusPermis_ = value;
                    NotifyPropertyChanged("TipusPermis");
                }
            }
        }

        private string Telefon_ { get; set; }

        public string Telefon
        {
            get { return Telefon_; }
            set
            {
                if (Telefon_ != value)
                {
                    Telefon_ = value;
                    NotifyPropertyChanged("Telefon");
                }
            }
        }

        private string Data_ { get; set; }

        public string Data
        {
            get { return Data_; }
            set
            {
                if (Data_ != value)
                {
                    Data_ = value;
                    NotifyPropertyChanged("Data");
                }
            }
        }

        #endregion

        #region Constructors

        public TramitUlleresDetailViewModel(Guid id, string fromPage) : base(id, fromPage)
        {
        }

        #endregion

        #region Mètodes sobrecarregats
        
        protected override void OnAppearing(object obj)
        {
            // Logs a view under the same TramitDetall page as the other request types.
            TrackPage(Page.TramitDetall);
        }

        protected override void OnDisappearing(object obj)
        {


        }

        protected override void OnDeviceRotated(object obj)
        {
            
        }

        /// <summary>
        /// Awaits the request before setting any property. There are no null checks on its fields,
        /// so a null value is copied as is.
        /// </summary>
        protected override async Task LoadTramit(Guid id)
        {
            TramitEntryUlleres tramit = await TramitsManager.GetTramitUlleres(id);

            // The user name is taken from local storage, not from the request.
            Usuari = ServiceFactory.InternalStorageService.Name;
            TipusTramit = tramit.TipusTramit;
            EstatTramit = tramit.EstatTramit;
            HasEstatTramit = true;
            HasMotiuAprovacioDenegacio = !string.IsNullOrWhiteSpace(tramit.MotiuAprovacioDenegacio);
            MotiuAprovacioDenegacio = tramit.MotiuAprovacioDenegacio;
            MotiuSolicitud = tramit.MotiuSolicitud;
            Telefon = tramit.Mobil;
            Data = tramit.DescriptionData;
            TipusPermis = tramit.DescriptionTipusPermis;

            var arxius = tramit.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            // Missing attachment lists become empty collections, so neither the requester list nor
            // the approver list is ever null.
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(arxius ?? new List<AttachmentViewModel>());

            var arxiusAprovador = tramit.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(arxiusAprovador ?? new List<AttachmentViewModel>());
        }


        #endregion
    }
}
