using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Plugin.Connectivity;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Service.Permissions;
using ZALLAFEN.Intranet.App.BL.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// One row of the documents list, with its date as text.
    /// </summary>
    public class DocumentacioItemViewModel
    {
        public Guid Id { get; set; }
        public string FileName { get; set; }
        public string Date { get; set; }
    }

    /// <summary>
    /// The shared documents, filtered by Search on every read of Documents; tapping one downloads
    /// and shows it.
    /// </summary>
    public class DocumentacioListViewModel : ContentPageViewModel
    {
        private List<DocumentacioItemViewModel> Documents_ = new List<DocumentacioItemViewModel>();
        public ObservableCollection<DocumentacioItemViewModel> Documents =>
            new ObservableCollection<DocumentacioItemViewModel>(Documents_.Where(document => Normalize(document.FileName).Contains(Normalize(Search))));

        private string Search_ = string.Empty;
        public string Search
        {
            get { return Search_; }
            set
            {
                if (Search_ != value)
                {
                    Search_ = value;
                    NotifyPropertyChanged(nameof(Search));
                    NotifyPropertyChanged(nameof(Documents));
                }
            }
        }

        public Command ReloadCommand { get; set; }
        public Command DisplayFitxerCommand { get; set; }

        public DocumentacioListViewModel()
        {
            ReloadCommand = new Command(Load);
            DisplayFitxerCommand = new Command(DisplayFitxer);
            Load();
        }

        private static string Normalize(string text) => (text ?? string.Empty).ToLower().RemoveAccents();

        private async void Load()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    var documents = await ManagerFactory.AvisosManager.GetDocuments();
                    Documents_ = documents.Select(document => new DocumentacioItemViewModel { Id = document.Id, FileName = document.FileName, Date = TextUtility.DateToString(document.Date) }).ToList();
                    NotifyPropertyChanged(nameof(Documents));
                }
                catch (ExceptionUnauthorized)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await Notify(Messages.ERROR_RECUPERAR_DADES);
                }
                IsBusy = false;
            }
            else
            {
                await NotifyNoConnection();
            }
        }

        private async void DisplayFitxer(object obj)
        {
            var document = (DocumentacioItemViewModel)obj;
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {
                        // A null answer means the document is gone (HTTP 410).
                        var fitxer = await ManagerFactory.DocumentsManager.GetDocument(document.Id.ToString());
                        if (fitxer == null)
                        {
                            await Notify(Messages.ERROR_RECUPERAR_DADES);
                        }
                        else
                        {
                            ServiceFactory.FileService.Save(document.FileName, fitxer);
                            ServiceFactory.FileService.Show(document.FileName);
                        }
                    }
                    else
                    {
                        await Notify(Messages.ERROR_ACCES_FITXERS);
                    }
                }
                catch (ExceptionUnauthorized)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await Notify(Messages.ERROR_RECUPERAR_DADES);
                }
                IsBusy = false;
            }
            else
            {
                await NotifyNoConnection();
            }
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.Documentacio);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage(Constants.Noticies);
        }
    }
}
