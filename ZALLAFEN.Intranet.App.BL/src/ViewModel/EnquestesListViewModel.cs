/*
 * Loads the surveys for the stored domain and user inside Run and wraps each one in an
 * EnquestesItemViewModel. A copy filtered by title is served on each read of Enquestes. Selecting
 * a survey opens its link in the external browser. Page tracking happens through OnAppearing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.ViewModels;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// The surveys open to the signed-in user, filtered by Search on every read of Enquestes;
    /// tapping one opens its link in the browser.
    /// </summary>
    public class EnquestesListViewModel : SearchListViewModel
    {
        private List<EnquestesItemViewModel> Enquestes_ = new List<EnquestesItemViewModel>();
        public ObservableCollection<EnquestesItemViewModel> Enquestes =>
            new ObservableCollection<EnquestesItemViewModel>(Enquestes_.Where(enquesta => Matches(enquesta.Title)));

        public Command ReloadCommand { get; set; }
        public Command SelectedCommand { get; set; }
        /// <summary>
        /// Reuses the appearing command, so tracking goes through OnAppearing.
        /// </summary>
        public Command OnTrackPageCommand => AppearingCommand;

        public EnquestesListViewModel() : base(nameof(Enquestes))
        {
            ReloadCommand = new Command(Load);
            // The parameter must be an EnquestesItemViewModel or the cast throws.
            SelectedCommand = new Command(obj => ServiceFactory.ExternalBrowserService.OpenLink(((EnquestesItemViewModel)obj).Link));
            Load();
        }

        private async void Load()
        {
            await Run(async () =>
            {
                var storage = ServiceFactory.InternalStorageService;
                // The domain and user are read from storage at every load, so a reload uses their
                // current values.
                var enquestes = await ManagerFactory.EnquestesManager.GetList(storage.Domain, storage.UserName);
                Enquestes_ = enquestes.Select(enquesta => new EnquestesItemViewModel(enquesta)).ToList();
                NotifyPropertyChanged(nameof(Enquestes));
            });
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.Enquestes);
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
