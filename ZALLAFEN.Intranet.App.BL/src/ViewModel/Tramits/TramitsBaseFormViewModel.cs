/*
 * Shared form logic for creating or editing a procedure request, inherited by concrete form view
 * models. Constructing with an id edits an existing request; constructing without one starts a new
 * request of the given type. Both paths run Initialize, which records the page to return to and
 * builds the attachment list and commands. It adds a second, medical attachment list with its
 * commands only for the Conciliacio type. Attachment commands check permissions, pick a file or
 * take a photo, update the list and its visibility flags, then invoke an optional callback. Save
 * commands send the TramitRequest passed as the parameter, report the result and return through
 * NavigateBack.
 */
using System;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Service;
using Plugin.Connectivity;
using ZALLAFEN.Intranet.App.Utils;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Tramits
{
	public abstract class TramitsBaseFormViewModel : TramitBaseViewModel
	{        
		#region Members
		/// <summary>
		/// Page to return to; NavigateBack treats the exact string "Tràmits" specially.
		/// </summary>
		private string BackPage { get; set; }
		private TipusTramit Tipus { get; set; }
        /// <summary>
        /// Name supplied by the subclass, returned by GetNamePage and used as the target page by
        /// OnDisplayInfo.
        /// </summary>
        private string PageName { get; set; }
        #endregion

        #region Properties
        public Command DisplayInfoCommand { get; set; }
		public Command AddAttachmentCommand { get; set; }
		public Command AddPhotoCommand { get; set; }
		public Command RemoveAttachmentCommand { get; set; }
        public Command AddAttachmentMedicCommand { get; set; }
        public Command AddPhotoMedicCommand { get; set; }
        public Command RemoveAttachmentMedicCommand { get; set; }
        public Command SaveCommand { get; set; }
        public Command SaveSendCommand { get; set; }
		#endregion

		#region Constructors
        /// <summary>
        /// For an existing request identified by id; the base constructor receives only the id.
        /// </summary>
        public TramitsBaseFormViewModel(Guid id, string fromPage, string pageName, TipusTramit tipus) : base(id)
		{
            Initialize(fromPage, pageName, tipus);
		}

        /// <summary>
        /// For a new request; the base constructor receives the type instead of an id.
        /// </summary>
        public TramitsBaseFormViewModel(string fromPage, string pageName, TipusTramit tipus) : base(tipus)
		{
            Initialize(fromPage, pageName, tipus);
		}
        #endregion

        #region Public methods
        public string GetNamePage()
        {
            return PageName;
        }
        #endregion

        #region Private methods
        private void Initialize(string fromPage, string pageName, TipusTramit tipus)
		{
            PageName = pageName;
			Tipus = tipus;
			BackPage = fromPage;

            // Runs after the base constructor, so the form always starts with a fresh empty
            // attachment list.
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(new System.Collections.Generic.List<AttachmentViewModel>());

			DisplayInfoCommand = new Command(OnDisplayInfo);
            AddAttachmentCommand = new Command(OnAddAttachment);
			AddPhotoCommand = new Command(OnAddPhoto);
			RemoveAttachmentCommand = new Command(OnRemoveAttachment);

			SaveCommand = new Command(OnSave);
			SaveSendCommand = new Command(OnSaveSend);

            // Only Conciliacio forms get the medical list and its three commands; for other types
            // this class leaves them unset.
            if (tipus == Models.Tramits.TipusTramit.Conciliacio)
            {
                AttachmentsMedic = new RangeEnabledObservableCollection<AttachmentViewModel>(new System.Collections.Generic.List<AttachmentViewModel>());
                AddAttachmentMedicCommand = new Command(OnAddAttachmentMedic);
                AddPhotoMedicCommand = new Command(OnAddPhotoMedic);
                RemoveAttachmentMedicCommand = new Command(OnRemoveAttachmentMedic);
            }
        }
		#endregion

        #region Document and Photo   
        private async Task InitializeAttachDocumentAsync()
        {
            try
            {
                // Whether the file picker offers a drive sets the two opposite visibility flags;
                // any error is treated as having no drive.
                var hasDrive = await ServiceFactory.FilePickerService.HasDrive();
                ShowAttachDcouments = hasDrive;
                HideAttachDcouments = !hasDrive;
            }
            catch(Exception ex)
            {
                ShowAttachDcouments = false;
                HideAttachDcouments = true;
            }
        }
        #endregion document and photo 

        #region Overrides
        /// <summary>
        /// The drive check is awaited first, so the visibility flags are set before the base class
        /// loads the request.
        /// </summary>
        protected override async Task LoadTramit(Guid id)
        {
            await InitializeAttachDocumentAsync();
            await base.LoadTramit(id);
        }

        protected virtual async void OnDisplayInfo(object obj)
        {
            try
            {
                // The info page receives the form's Tipus together with the inherited TipusTramit
                // value; a navigation error becomes an alert.
                ServiceFactory.NavigationService.NavigateToPage("Informació sobre el tràmit", PageName, new TipusTramitWithDescription(Tipus, TipusTramit));
            }
            catch(Exception ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
            }
        }
		#endregion

		#region Commands
        #region Controls
        /// <summary>
        /// obj is an optional callback that must be an Action or null, and it runs only after a
        /// file was added. Any other type fails the cast after the file is already in the list, and
        /// the generic failure alert is shown.
        /// </summary>
        protected async void OnAddAttachment(object obj)
        {
			try
			{
                var hasPermission = await ServiceFactory.PermissionsService.CheckPermission(Service.Permissions.Permission.Storage);
				if (hasPermission)
				{
                    // A null result adds nothing and shows no message.
                    FileData fileData = await ServiceFactory.FilePickerService.PickFile();
					if (fileData != null)
					{
						Attachments.Add(new AttachmentViewModel(fileData));                        
                        CheckAttachments();                        
                        ((Action)obj)?.Invoke();
					}
					
				} else {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
				}
			}
            catch (ICloudNotEnabledException ex)
            {
                // The iCloud error is caught before the general handler so it gets its own
                // message.
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No hi ha iCloud o està deshabilitat.");
            }
            catch (Exception ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut adjuntar el document");
            }
        }

        protected async void OnAddPhoto(object obj)
        {
			try
			{
                // Both permissions are checked up front, and both must be granted before the
                // camera opens.
                var hasCameraPermission = await ServiceFactory.PermissionsService.CheckPermission(Service.Permissions.Permission.Camera);
                var hasFilePermission = await ServiceFactory.PermissionsService.CheckPermission(Service.Permissions.Permission.Storage);
                if (hasCameraPermission && hasFilePermission)
				{
                    FileData fileData = await ServiceFactory.CameraService.TakePicture(0.3f);
					if (fileData != null)
					{
						Attachments.Add(new AttachmentViewModel(fileData));
						CheckAttachments();
                        ((Action)obj)?.Invoke();
					}
				} else {
                    // With exactly one permission granted, the message names the missing one.
                    // Camera granted means storage (the gallery) is missing; storage granted means
                    // the camera is missing.
                    if (hasCameraPermission)
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "L'aplicació no té permisos per accedir a la galeria de fotos");                        
                    } else if (hasFilePermission) {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "L'aplicació no té permisos per accedir a la càmera");
                    } else {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "L'aplicació no té permisos suficients");
                    }
				}
			}
            catch (Exception ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut adjuntar la foto.");
            }
        }

        protected async void OnRemoveAttachment(object obj)
        {
            try
            {
                // A parameter that is not an AttachmentViewModel throws on the cast, and that
                // exception's message is shown under "Error".
                AttachmentViewModel attachment = (AttachmentViewModel) obj;
                Attachments.Remove(attachment);
                CheckAttachments();
            }
            catch (Exception ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Error", ex.Message);
            }
        }

        /// <summary>
        /// A missing medical list, as on forms other than Conciliacio, counts as empty, turning
        /// Show off and Hide on.
        /// </summary>
        protected void CheckAttachmentsMedic()
        {
            ShowAttachmentsMedic = AttachmentsMedic_ != null && AttachmentsMedic_.Count > 0;
            HideAttachmentsMedic = AttachmentsMedic_ == null || AttachmentsMedic_.Count == 0;
        }

        /// <summary>
        /// Same flow and callback rule as OnAddAttachment, but it adds to the medical list and
        /// refreshes the medical flags.
        /// </summary>
        protected async void OnAddAttachmentMedic(object obj)
        {
            try
            {
                var hasPermission = await ServiceFactory.PermissionsService.CheckPermission(Service.Permissions.Permission.Storage);
                if (hasPermission)
                {
                    FileData fileData = await ServiceFactory.FilePickerService.PickFile();
                    if (fileData != null)
                    {
                        AttachmentsMedic.Add(new AttachmentViewModel(fileData));
                        CheckAttachmentsMedic();
                        ((Action)obj)?.Invoke();
                    }

                } else {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                }
            }
            catch (ICloudNotEnabledException ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No hi ha iCloud o està deshabilitat.");
            }
            catch (Exception ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut adjuntar el document");
            }
        }

        /// <summary>
        /// Same permission rules as OnAddPhoto, adding the photo to the medical list.
        /// </summary>
        protected async void OnAddPhotoMedic(object obj)
        {
            try
            {
                var hasCameraPermission = await ServiceFactory.PermissionsService.CheckPermission(Service.Permissions.Permission.Camera);
                var hasFilePermission = await ServiceFactory.PermissionsService.CheckPermission(Service.Permissions.Permission.Storage);
                if (hasCameraPermission && hasFilePermission)
                {
                    FileData fileData = await ServiceFactory.CameraService.TakePicture(0.3f);
                    if (fileData != null)
                    {
                        AttachmentsMedic.Add(new AttachmentViewModel(fileData));
                        CheckAttachmentsMedic();
                        ((Action)obj)?.Invoke();
                    }
                } else {
                    if (hasCameraPermission)
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "L'aplicació no té permisos per accedir a la galeria de fotos");
                    } else if (hasFilePermission) {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "L'aplicació no té permisos per accedir a la càmera");
                    } else {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "L'aplicació no té permisos suficients");
                    }
                }
            }
            catch (Exception ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut adjuntar la foto.");
            }
        }

        protected async void OnRemoveAttachmentMedic(object obj)
        {
            try
            {
                AttachmentViewModel attachment = (AttachmentViewModel)obj;
                AttachmentsMedic.Remove(attachment);
                CheckAttachmentsMedic();
            }
            catch (Exception ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Error", ex.Message);
            }
        }
        #endregion Controls

        #region Menu
        /// <summary>
        /// obj must be the TramitRequest built by the view; a wrong type throws inside the try and
        /// shows the save-failure alert. This is the plain save, whereas OnSaveSend calls
        /// SaveSendTramit.
        /// </summary>
        protected async void OnSave(object obj)
		{
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    TramitRequest request = (TramitRequest)obj;
                    string idTramit = await ManagerFactory.TramitsManager.SaveTramit(request);

                    await OnSaveGiveFeedback(idTramit);
                }
                catch (ExceptionUnauthorized ex)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception ex)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut guardar la petició de tramit.");
                }
                // Reached after either catch, so the busy state ends even after a sign-out or an
                // error.
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

		protected async void OnSaveSend(object obj)
		{
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    TramitRequest request = (TramitRequest)obj;
                    // Same flow as OnSave; only the manager call differs.
                    string idTramit = await ManagerFactory.TramitsManager.SaveSendTramit(request);

                    await OnSaveGiveFeedback(idTramit);
                }
                catch (ExceptionUnauthorized ex)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception ex)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut guardar la petició de tramit.");
                }
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        /// <summary>
        /// The returned id is parsed as a Guid only to choose the message. A valid Guid shows "s'ha
        /// guardat correctament"; null or any non-Guid text throws and shows "s'ha fet
        /// correctament!". Both paths then go back, so a non-Guid reply is not reported as a
        /// failure.
        /// </summary>
        protected async Task OnSaveGiveFeedback(string idTramit)
        {
            try
            {
                Guid ignore = new Guid(idTramit);
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "La petició de tramit s'ha guardat correctament.");
                NavigateBack();
            }
            catch (Exception ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "La petició de tramit s'ha fet correctament!");
                NavigateBack();
            }
        }

        /// <summary>
        /// OnBack returns void, so the error alert is started through Task.Run without being
        /// awaited.
        /// </summary>
        protected override void OnBack(object obj)
		{
            try
            {
                NavigateBack();
            }
            catch (Exception ex)
            {
                Task.Run(async () =>
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                });
            }
		}
        #endregion Menu

        #region Common
        /// <summary>
        /// Returning to "Tràmits" first removes that name from the navigation service's cache, then
        /// goes through NavigateToMainPage. Any other BackPage uses plain NavigateToPage. The
        /// comparison is exact and case-sensitive.
        /// </summary>
        protected void NavigateBack()
        {
            if(BackPage == "Tràmits")
            {
                ServiceFactory.NavigationService.RemoveFromCache("Tràmits");
                ServiceFactory.NavigationService.NavigateToMainPage(BackPage);
            } else {
                ServiceFactory.NavigationService.NavigateToPage(BackPage);
            }
        }
        #endregion
		#endregion
	}
}
