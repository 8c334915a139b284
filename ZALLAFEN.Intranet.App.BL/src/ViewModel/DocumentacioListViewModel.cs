/*
 * Loads the shared documents through AvisosManager inside Run and keeps them as rows with the date
 * as text. A freshly filtered collection is served on each read of Documents. Loading runs at
 * construction and on reload. Tapping a row downloads the file by id through DocumentsManager and
 * hands it to ShowDocument with its file name. Back goes to the news.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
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
    public class DocumentacioListViewModel : SearchListViewModel
    {
        private List<DocumentacioItemViewModel> Documents_ = new List<DocumentacioItemViewModel>();
        /// <summary>
        /// Rows are filtered by file name, and each read builds a new collection.
        /// </summary>
        public ObservableCollection<DocumentacioItemViewModel> Documents =>
            new ObservableCollection<DocumentacioItemViewModel>(Documents_.Where(document => Matches(document.FileName)));

        public Command ReloadCommand { get; set; }
        public Command DisplayFitxerCommand { get; set; }

        public DocumentacioListViewModel() : base(nameof(Documents))
        {
            ReloadCommand = new Command(Load);
            DisplayFitxerCommand = new Command(DisplayFitxer);
            // Load is async void, so the constructor doesn't wait for the list.
            Load();
        }

        private async void Load()
        {
            await Run(async () =>
            {
                var documents = await ManagerFactory.AvisosManager.GetDocuments();
                Documents_ = documents.Select(document => new DocumentacioItemViewModel { Id = document.Id, FileName = document.FileName, Date = TextUtility.DateToString(document.Date) }).ToList();
                NotifyPropertyChanged(nameof(Documents));
            });
        }

        private async void DisplayFitxer(object obj)
        {
            var document = (DocumentacioItemViewModel)obj;
            // The download is passed as a function rather than run here, with the id in its string
            // form.
            await Run(() => ShowDocument(document.FileName, () => ManagerFactory.DocumentsManager.GetDocument(document.Id.ToString())));
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.Documentacio);
        }

        /// <summary>
        /// Leaving the page and rotating the device need no action.
        /// </summary>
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
