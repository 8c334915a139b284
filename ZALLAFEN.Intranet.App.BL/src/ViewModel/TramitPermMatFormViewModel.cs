/*
 * View model for the form that shows a marriage-leave request. The constructors pass the title and
 * the PermisMatrimonial type to the base class, and one of them also passes an existing request's
 * id. LoadTramit fetches the request from TramitsManager. It then fills the status, reasons, leave
 * date and both attachment collections that the view binds to.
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
	public class TramitPermMatFormViewModel : TramitsBaseFormViewModel
	{
		#region » Properties

		/// <summary>
		/// DateTime comparison with != means that assigning an identical date raises no change
		/// notification.
		/// </summary>
		public DateTime Data
		{
			get
			{
				return Data_;
			}

			set
			{
				if (Data_ != value)
				{
					Data_ = value;

					NotifyPropertyChanged("Data");
				}
			}
		}

		private DateTime Data_ { get; set; }

		#endregion

		#region » Constructor

		public TramitPermMatFormViewModel(Guid id, string fromPage)
			: base(id, fromPage, "Permís matrimonial", Models.Tramits.TipusTramit.PermisMatrimonial)
		{ }

		public TramitPermMatFormViewModel(String fromPage)
			: base(fromPage, "Permís matrimonial", Models.Tramits.TipusTramit.PermisMatrimonial)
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
			var tramit = await TramitsManager.GetTramitPermisMatrimonial(id);

			// The user name is read from internal storage rather than from the request record.
			Usuari = ServiceFactory.InternalStorageService.Name;

			TipusTramit = tramit.TipusTramit;
			EstatTramit = tramit.EstatTramit;
			HasEstatTramit = true;

			// True only when the approval or denial reason has visible text; null, "" and "   "
			// all give false.
			HasMotiuAprovacioDenegacio = !String.IsNullOrWhiteSpace(tramit.MotiuAprovacioDenegacio);
			MotiuAprovacioDenegacio = tramit.MotiuAprovacioDenegacio;

			MotiuSolicitud = tramit.MotiuSolicitud;
			// A request without a date shows the current local date and time instead of DateTime's
			// default value.
			Data = tramit.Data ?? DateTime.Now;
			
			// A null document list yields null here, and an empty collection is built on the next
			// line.
			var adjunts = tramit.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));

			Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(adjunts ?? new System.Collections.Generic.List<AttachmentViewModel>());

			var adjuntsAprovador = tramit.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));

			AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(adjuntsAprovador ?? new System.Collections.Generic.List<AttachmentViewModel>());
		}

		#endregion
	}
}
