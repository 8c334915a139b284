using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Service.Permissions;
using ZALLAFEN.Intranet.App.BL.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// Base for the view models bound to a view: change notification, the busy flag and the
    /// wrappers of the work they ask of the service.
    /// </summary>
    public abstract class BindableViewModel : BaseViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        bool IsBusy_;
        public bool IsBusy
        {
            get { return IsBusy_; }
            set
            {
                if (IsBusy_ != value)
                {
                    IsBusy_ = value;
                    NotifyPropertyChanged(nameof(IsBusy));
                    NotifyPropertyChanged(nameof(IsNotBusy));
                }
            }
        }
        public bool IsNotBusy => !IsBusy;

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                NotifyPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Runs work with the busy flag on, only when online (else the no-connection alert): an
        /// expired session signs out and any other failure shows error. Both alerts bear title.
        /// </summary>
        protected async Task Run(Func<Task> work, string error = Messages.ERROR_RECUPERAR_DADES, string title = "Notificació")
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    await work();
                }
                catch (ExceptionUnauthorized)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await ServiceFactory.DialogService.DisplayAlert(title, error);
                }
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert(title, Messages.ERROR_NO_INTERNET);
            }
        }

        /// <summary>
        /// Saves and shows a downloaded file, once storage may be used. A null answer means the
        /// file is gone (HTTP 410).
        /// </summary>
        protected async Task ShowDocument(string fileName, Func<Task<byte[]>> getDocument)
        {
            if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
            {
                var document = await getDocument();
                if (document == null)
                {
                    await Notify(Messages.ERROR_RECUPERAR_DADES);
                }
                else
                {
                    ServiceFactory.FileService.Save(fileName, document);
                    ServiceFactory.FileService.Show(fileName);
                }
            }
            else
            {
                await Notify(Messages.ERROR_ACCES_FITXERS);
            }
        }
    }

    /// <summary>
    /// Base for the view models of the content pages: the page's appearing, disappearing, rotation
    /// and back hooks, reached through commands.
    /// </summary>
    public abstract class ContentPageViewModel : BindableViewModel
    {
        public Command AppearingCommand { get; }
        public Command DisappearingCommand { get; }
        public Command DeviceRotatedCommand { get; }
        public Command BackCommand { get; }
        public Command OnBackCommand => BackCommand;

        protected ContentPageViewModel()
        {
            AppearingCommand = new Command(OnAppearing);
            DisappearingCommand = new Command(OnDisappearing);
            DeviceRotatedCommand = new Command(OnDeviceRotated);
            BackCommand = new Command(OnBack);
        }

        protected abstract void OnAppearing(object obj);
        protected abstract void OnDisappearing(object obj);
        protected abstract void OnDeviceRotated(object obj);
        protected abstract void OnBack(object obj);
    }

    /// <summary>
    /// A content page with a filter panel that the header's filter icon shows and hides.
    /// </summary>
    public abstract class FilteredContentPageViewModel : ContentPageViewModel
    {
        bool ShowFilter_;
        public bool ShowFilter
        {
            get { return ShowFilter_; }
            set
            {
                if (ShowFilter_ != value)
                {
                    ShowFilter_ = value;
                    NotifyPropertyChanged(nameof(ShowFilter));
                    NotifyPropertyChanged(nameof(ScaleIconFilter));
                }
            }
        }

        public string IconFilter => "ic_filter.png";

        /// <summary>
        /// The icon grows while the filter panel is open.
        /// </summary>
        public double ScaleIconFilter => ShowFilter ? 1.2 : 1;

        public Command ShowFilterCommand { get; }

        protected FilteredContentPageViewModel()
        {
            ShowFilterCommand = new Command(() => ShowFilter = !ShowFilter);
        }
    }

    /// <summary>
    /// A content page whose list, the property named listName, shows only the rows whose text
    /// holds Search, in lower case and without accents.
    /// </summary>
    public abstract class SearchListViewModel : ContentPageViewModel
    {
        private readonly string ListName;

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
                    NotifyPropertyChanged(ListName);
                }
            }
        }

        protected SearchListViewModel(string listName)
        {
            ListName = listName;
        }

        protected bool Matches(string text) => Normalize(text).Contains(Normalize(Search));

        private static string Normalize(string text) => (text ?? string.Empty).ToLower().RemoveAccents();
    }
}
