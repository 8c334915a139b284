using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Manager;
using ZALLAFEN.Intranet.App.BL.Services;

namespace ZALLAFEN.Intranet.App.ViewModels
{
    /// <summary>
    /// The side menu: a header with the user's name, mail, code and picture, the options whose
    /// groups open and close, and the unread notifications and avisos counters.
    /// </summary>
    public class MenuViewModel : INotifyPropertyChanged
    {
        private readonly List<MenuOptionViewModel> options;
        private readonly ServiceFactory ServiceFactory = new ServiceFactory();

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; }
        public string Mail { get; }
        public string Code { get; }
        public Color Color { get; }
        public bool HasPicture { get; }
        public bool NotHasPicture => !HasPicture;

        public ImageSource Picture => new UriImageSource { Uri = new Uri(string.Format("{0}?email={1}", Constants.UrlPicture, Mail)) };

        /// <summary>
        /// The options on screen: groups and top-level entries, and the entries of open groups.
        /// </summary>
        public IEnumerable<MenuOptionViewModel> MenuOptions => options.Where(option => option.Visible).ToList();

        int NumNotificacions_;
        public int NumNotificacions
        {
            get { return NumNotificacions_; }
            set { NumNotificacions_ = value; OnPropertyChanged(nameof(NumNotificacions)); }
        }

        int NumAvisos_;
        public int NumAvisos
        {
            get { return NumAvisos_; }
            set { NumAvisos_ = value; OnPropertyChanged(nameof(NumAvisos)); }
        }

        /// <summary>
        /// Tapping the header opens the user's personal data.
        /// </summary>
        public ICommand OnTappedCommand { get; }

        public MenuViewModel(string name, string mail, string code, Color color, bool hasPicture, IEnumerable<MenuOptionViewModel> options)
        {
            Name = name;
            Mail = mail;
            Code = code;
            Color = color;
            HasPicture = hasPicture;
            this.options = options.ToList();
            OnTappedCommand = new Command(() => ServiceFactory.NavigationService.NavigateToMainPage(Constants.DadesPersonals));
            LoadCounters();
        }

        /// <summary>
        /// Opens a closed group and closes an open one: its entries show or hide and its arrow turns.
        /// </summary>
        public void ShowOrHideMenuOptions(string groupName)
        {
            var group = options.FirstOrDefault(option => option.IsGroup && option.Name == groupName);
            if (group == null)
                return;

            group.RotationArrow = group.RotationArrow == 0 ? 180 : 0;
            foreach (var option in options.Where(option => option.Group == groupName))
            {
                option.Visible = group.RotationArrow != 0;
            }
            OnPropertyChanged(nameof(MenuOptions));
        }

        /// <summary>
        /// Asks the service for the unread counts; a failure leaves the counters as they are.
        /// </summary>
        private async void LoadCounters()
        {
            var managerFactory = new ManagerFactory();
            try
            {
                NumNotificacions = await managerFactory.NotificationsManager.Count();
                NumAvisos = await managerFactory.AvisosManager.Count();
            }
            catch (Exception)
            {
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
