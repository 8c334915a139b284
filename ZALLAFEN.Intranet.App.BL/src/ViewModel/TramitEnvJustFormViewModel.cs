/*
 * View model for the form that shows a "justificant" submission request. Both constructors pass
 * the form title and the EnviamentJustificants request type to the base class; the one that takes
 * an id also passes that id on. The LoadTramit override fetches the request by id from
 * TramitsManager. It then copies the status, reasons, receipt type, phone and both attachment
 * lists into properties that the view binds to.
 */
#region Using Directives

using System;
using System.Linq;
using ZALLAFEN.Intranet.App.BL.ViewModel.Tramits;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;
using System.Threading.Tasks;
using Page = ZALLAFEN.Intranet.App.BL.Constant.App.Page;

#endregion Using Directives

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
	public class TramitEnvJustFormViewModel : TramitsBaseFormViewModel
	{
		#region » Properties

		/// <summary>
		/// Holds the receipt type's display name from TramitsUtility.GetName, not the enum value.
		/// The setter raises change notification only when the string actually differs.
		/// </summary>
		public string TipusJustificant
		{
			get
			{
				return TipusJustificant_;
			}

			set
			{
				if (TipusJustificant_ != value)
				{
					TipusJustificant_ = value;

					NotifyPropertyChanged("TipusJustificant");
				}
			}
		}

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

                    NotifyPropertyChanged("Telefon");
				}
			}
		}

		private string TipusJustificant_ { get; set; }

		private string Telefon_ { get; set; }

		#endregion

		#region » Constructor

		public TramitEnvJustFormViewModel(Guid id, string fromPage)
			: base(id, fromPage, "Enviament de justificants", Models.Tramits.TipusTramit.EnviamentJustificants)
		{ }

		/// <summary>
		/// Unlike the other constructor, this one passes no id to the base class.
		/// </summary>
		public TramitEnvJustFormViewModel(String fromPage)
			: base(fromPage, "Enviament de justificants", Models.Tramits.TipusTramit.EnviamentJustificants)
		{ }

		#endregion

		#region » Abstract

		protected override void OnAppearing(object obj)
		{
			TrackPage(Page.TramitNou);
		}

		protected override void OnDisappearing(object obj)
		{ }

		protected override void OnDeviceRotated(object obj)
		{ }

		#endregion Abstract

		#region » LoadTramit

		protected override async Task LoadTramit(Guid id)
		{
			var tramit = await TramitsManager.GetTramitEnviamentJustificants(id);

			// The user name comes from the device's internal storage, not from the fetched
			// request.
			Usuari = ServiceFactory.InternalStorageService.Name;

			TipusTramit = tramit.TipusTramit;
			EstatTramit = tramit.EstatTramit;
			HasEstatTramit = true;

			// An empty or whitespace-only reason gives false here, but the raw text is still
			// assigned below.
			HasMotiuAprovacioDenegacio = !String.IsNullOrWhiteSpace(tramit.MotiuAprovacioDenegacio);
			MotiuAprovacioDenegacio = tramit.MotiuAprovacioDenegacio;

			MotiuSolicitud = tramit.MotiuSolicitud;

			// A null receipt type becomes the enum's default value, so GetName always receives a
			// value.
			TipusJustificant = TramitsUtility.GetName(tramit.TipusJustificant.GetValueOrDefault());

			Telefon = tramit.Mobil;

			// A null document list leaves adjunts null, and the next line swaps in an empty list.
			// Select runs lazily, when the collection is built.
			var adjunts = tramit.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));

			Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(adjunts ?? new System.Collections.Generic.List<AttachmentViewModel>());

			// Handles the approver's documents the same way as the requester's, including the
			// empty fallback when the list is null.
			var adjuntsAprovador = tramit.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));

			AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(adjuntsAprovador ?? new System.Collections.Generic.List<AttachmentViewModel>());
		}

		#endregion
	}
}
