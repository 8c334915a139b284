/*
 * Filters an in-memory staff directory by search text for a bindable list, and exposes commands to
 * go back to the main page, record a page view and run a collection pass through ServiceFactory.
 * The items live in a private set. Setting Search raises change notices for both Search and
 * Directori, so a bound view re-reads Directori, and its getter builds a fresh filtered collection
 * on every read.
 */
namespace ZALLAFEN.Intranet.App.ViewModels
{
    using System.ComponentModel;
    using System.Text.RegularExpressions;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System;    
    using Xamarin.Forms;
    using BaseViewModel = ZALLAFEN.Intranet.App.BL.ViewModel.BaseViewModel;
    using ServiceFactory = ZALLAFEN.Intranet.App.BL.Services.ServiceFactory;
    using ZALLAFEN.Intranet.App.BL.Utils;
    using ZALLAFEN.Intranet.App.BL.Constant.App;
    
    public class DirectoriViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing set for Directori. Duplicates collapse according to DirectoriItemViewModel
        /// equality, and the set's enumeration order decides the displayed order, which may differ
        /// from the input order.
        /// </summary>
        private HashSet<DirectoriItemViewModel> Directori_;

        public event PropertyChangedEventHandler PropertyChanged;

        public Command LoadMoreCommand { get; set; }

        public Command OnTrackPageCommand { get; set; }

        public Command OnBackCommand { get; set; }
        
        public DirectoriViewModel(IEnumerable<DirectoriItemViewModel> directori)
        {
            this.Directori_ = new HashSet<DirectoriItemViewModel>(directori);
            // Must be non-null before Directori is read, because its getter calls ToLower on it.
            // An empty search matches every item, since Contains("") is true.
            this.Search_ = string.Empty;
            this.LoadMoreCommand = new Command(this.LoadMore);
            this.OnTrackPageCommand = new Command((obj) => this.OnTrackPage(obj));
            this.OnBackCommand = new Command((obj) => this.OnBack(obj));

        }

        private void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }

        private void OnTrackPage(object obj)
        {
            ServiceFactory.GoogleAnalyticsService.TrackPage(ZALLAFEN.Intranet.App.BL.Constant.App.Page.DirectoriLlista);
        }

        private void LoadMore(object item)
        {
            ServiceFactory.GCService.GC();            
        }

        private string Search_
        {
            get;
            set;
        }

        public string Search 
        {
            get 
            {
                return this.Search_;
            }

            set 
            {                
                if (this.Search_ != value)
                {                    
                    this.Search_ = value;
                    if (null != this.PropertyChanged)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Search"));
                        // Directori is computed from Search_, so it is announced here too; without
                        // this a bound list would not refresh as the user types.
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Directori"));
                    }
                }
            } 
        }

        public ObservableCollection<DirectoriItemViewModel> Directori
        {
            get
            {
                // Names and departments are matched against the lowercased, accent-stripped text.
                // Phone fields are matched against that text with all whitespace removed, so "93
                // 123 45" is searched as "9312345".
                var searchNormalized = this.Search_.ToLower().RemoveAccents();
                return new ObservableCollection<DirectoriItemViewModel>(this.Directori_.Where(usuari => 
                    usuari.CognomsINomNormalized.Contains(searchNormalized) ||
                    usuari.DepartamentNormalized.Contains(searchNormalized) ||
                    usuari.Telefon.Contains(Regex.Replace(searchNormalized, "\\s+", "")) ||
                    usuari.TelefonExtensio.Contains(Regex.Replace(searchNormalized, "\\s+", "")))) ?? new ObservableCollection<DirectoriItemViewModel>();
            }
            
            set
            {
                // AsEnumerable returns the same reference, so this compares references: any
                // collection other than the stored set itself replaces it and raises a notice.
                if (this.Directori_.AsEnumerable() != value)
                {
                    this.Directori_ = new HashSet<DirectoriItemViewModel>(value);
                    if (null != this.PropertyChanged)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Directori"));
                    }
                }
            }         
        }
    }
}
