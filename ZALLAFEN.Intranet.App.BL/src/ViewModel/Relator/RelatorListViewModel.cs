/*
 * Backs the Relator list page: FilterChangedCommand reloads the notices whenever the page sends an
 * AvisosFilter, and AvisosActualsEnabled picks between the current notices and the historic
 * search. Each load replaces Relator with a fresh collection of RelatorItemViewModel cards and
 * updates NoAvisosActuals. GetLinies returns the line groups from RelatorManager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.Models.Relator;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Relator
{
    /// <summary>
    /// Relator notices: the current ones, or past ones between two dates on a group of lines.
    /// </summary>
    public class RelatorListViewModel : FilteredContentPageViewModel
    {
        private ObservableCollection<RelatorItemViewModel> Relator_ = new ObservableCollection<RelatorItemViewModel>();
        public ObservableCollection<RelatorItemViewModel> Relator
        {
            get { return Relator_; }
            set
            {
                if (Relator_ != value)
                {
                    Relator_ = value;
                    NotifyPropertyChanged(nameof(Relator));
                }
            }
        }

        private bool NoAvisosActuals_;
        public bool NoAvisosActuals
        {
            get { return NoAvisosActuals_; }
            set
            {
                if (NoAvisosActuals_ != value)
                {
                    NoAvisosActuals_ = value;
                    NotifyPropertyChanged(nameof(NoAvisosActuals));
                }
            }
        }

        /// <summary>
        /// The title names the mode now shown, upper-cased for display.
        /// </summary>
        public string AvisosActualsText => AvisosActualsEnabled ? "Avisos actuals".ToUpper() : "Històric d'avisos".ToUpper();

        public bool AvisosActualsDisabled => !AvisosActualsEnabled;

        private bool AvisosActualsEnabled_ = true;
        public bool AvisosActualsEnabled
        {
            get { return AvisosActualsEnabled_; }
            set
            {
                if (AvisosActualsEnabled_ != value)
                {
                    AvisosActualsEnabled_ = value;
                    // AvisosActualsDisabled and AvisosActualsText derive from this flag, so each
                    // change notifies all three.
                    NotifyPropertyChanged(nameof(AvisosActualsEnabled));
                    NotifyPropertyChanged(nameof(AvisosActualsDisabled));
                    NotifyPropertyChanged(nameof(AvisosActualsText));
                }
            }
        }

        public Command FilterChangedCommand { get; set; }

        public RelatorListViewModel()
        {
            FilterChangedCommand = new Command(FilterChanged);
        }

        /// <summary>
        /// Line groups, each with its line codes. Failures other than an expired session reach the
        /// page, which tells the user.
        /// </summary>
        public async Task<IDictionary<string, string[]>> GetLinies()
        {
            try
            {
                return await ManagerFactory.RelatorManager.GetLinies();
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
                // An expired session gives null after signing out, so callers must handle a null
                // dictionary.
                return null;
            }
        }

        private async void FilterChanged(object parameter)
        {
            // The command parameter must be an AvisosFilter; in current mode it is cast but not
            // used.
            var filter = (AvisosFilter)parameter;
            await Run(async () =>
            {
                // The mode is read when the command runs; setting AvisosActualsEnabled alone does
                // not reload, and the list changes with the next FilterChangedCommand.
                var avisos = AvisosActualsEnabled
                    ? await ManagerFactory.RelatorManager.GetAvisosActuals()
                    : await ManagerFactory.RelatorManager.GetAvisosHistorics(filter);
                // A null answer becomes an empty list, and replacing the collection through the
                // setter raises one change notice instead of one per item.
                Relator = new ObservableCollection<RelatorItemViewModel>((avisos ?? Enumerable.Empty<AvisSummary>()).Select(avis => new RelatorItemViewModel(avis)));
                // The empty message is only for current notices: an empty historic search leaves
                // NoAvisosActuals false.
                NoAvisosActuals = AvisosActualsEnabled && Relator.Count == 0;
            });
        }

        protected override void OnAppearing(object obj)
        {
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
