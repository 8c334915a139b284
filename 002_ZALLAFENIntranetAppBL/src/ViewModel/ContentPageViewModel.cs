using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// Base for the view models of the content pages: change notification, the busy flag and the
    /// page's appearing, disappearing, rotation and back hooks, reached through commands.
    /// </summary>
    public abstract class ContentPageViewModel : BaseViewModel, INotifyPropertyChanged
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
                }
            }
        }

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

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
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
}
