namespace ZALLAFEN.Intranet.App.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Plugin.Connectivity;
    using Xamarin.Forms;
    using ZALLAFEN.Intranet.App.BL.Constant;
    using ZALLAFEN.Intranet.App.BL.Exceptions;
    using ZALLAFEN.Intranet.App.BL.Model;
    using ZALLAFEN.Intranet.App.BL.ViewModel;

    /// <summary>
    /// News list, loaded a page at a time: the next page is asked for when the last row appears,
    /// until the service answers with an empty page.
    /// </summary>
    public class NewsViewModel : ContentPageViewModel
    {
        public ObservableCollection<NewsItemViewModel> News { get; } = new ObservableCollection<NewsItemViewModel>();

        private int Page_ { get; set; }
        private bool LastPage_ { get; set; }
        private bool Loading_ { get; set; }

        public Command ReloadCommand { get; set; }
        public Command LoadMoreCommand { get; set; }
        public Command RedirectToAvisCommand { get; set; }
        public Command OpenDocumentCommand { get; set; }
        public Command OnTrackPageCommand => AppearingCommand;

        public NewsViewModel()
        {
            ReloadCommand = new Command(Reload);
            LoadMoreCommand = new Command(LoadMore);
            RedirectToAvisCommand = new Command(RedirectToAvis);
            OpenDocumentCommand = new Command(OpenDocument);
            Reload();
        }

        private void Reload()
        {
            Page_ = 0;
            LastPage_ = false;
            News.Clear();
            LoadNextPage();
        }

        /// <summary>
        /// Every row that appears comes here; only the last one loads more.
        /// </summary>
        private void LoadMore(object item)
        {
            if (!Loading_ && !LastPage_ && News.Count > 0 && item == News[News.Count - 1])
            {
                LoadNextPage();
            }
        }

        private async void LoadNextPage()
        {
            await Run(async () =>
            {
                Loading_ = true;
                var news = await ManagerFactory.NewsManager.GetList(Page_ + 1);
                if (news == null || news.Count == 0)
                {
                    LastPage_ = true;
                }
                else
                {
                    Page_++;
                    foreach (var item in news) News.Add(new NewsItemViewModel(item));
                }
            });
            Loading_ = false;
        }

        /// <summary>
        /// Opens, full screen, the first notice that still waits to be accepted. The pending ids are
        /// kept so the notice pages know which ones must be accepted.
        /// </summary>
        private async void RedirectToAvis()
        {
            // Offline or on a failure nothing is shown here: the news load already tells the user.
            if (!CrossConnectivity.Current.IsConnected) return;
            try
            {
                var pending = await ManagerFactory.AvisosManager.GetPending();
                ServiceFactory.InternalStorageService.PendingAvisos = pending.ToArray();
                if (pending.Count > 0)
                {
                    ServiceFactory.NavigationService.PushPage(Constants.DetallAvis, null, new AvisDetailOptions { Id = pending[0], IsFullScreen = true });
                }
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }
            catch (Exception)
            {
            }
        }

        private async void OpenDocument(object obj)
        {
            var item = (NewsItemViewModel)obj;
            await Run(() => ShowDocument(item.DocumentName, () => ManagerFactory.DocumentsManager.GetDocument(item.Link)));
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(BL.Constant.App.Page.NoticiesLlista);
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
