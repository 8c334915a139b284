/*
 * Lists the payslips and tax-withholding certificates of a year chosen on the page and downloads
 * the one tapped. GetAnys gives the page the years to choose from and signs the user out when the
 * call is unauthorized. YearSelectedCommand then fills Nomines. NominaSelectedCommand records an
 * event, checks storage permission, fetches the content, saves it under a fixed name and opens it.
 * Each item's icon and kind come from its Nomina when the item is built.
 */
namespace ZALLAFEN.Intranet.App.ViewModels
{
    using System;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using ZALLAFEN.Intranet.App.BL.Constant;
    using ZALLAFEN.Intranet.App.BL.Constant.App;
    using ZALLAFEN.Intranet.App.BL.ViewModel;
    using ZALLAFEN.Intranet.App.BL.Exceptions;
    using ZALLAFEN.Intranet.App.BL.Service.Permissions;
    using ZALLAFEN.Intranet.App.Models;
    using Xamarin.Forms;

    /// <summary>
    /// One payslip or tax-withholding certificate of the chosen year.
    /// </summary>
    public class NominaItemViewModel
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public int Any { get; set; }
        public int? Mes { get; set; }
        public bool IsIrpf { get; set; }

        public NominaItemViewModel(Nomina nomina)
        {
            Title = nomina.Titol;
            Any = nomina.Any;
            Mes = nomina.Mes;
            IsIrpf = nomina.IsIrpf;
            // The icon follows the same IsIrpf flag that later chooses which file to download.
            Icon = nomina.IsIrpf ? "ic_irpf.png" : "ic_nomines.png";
        }
    }

    /// <summary>
    /// Lists the payslips of the year picked on the page and downloads, saves and opens the one
    /// tapped.
    /// </summary>
    public class NominesViewModel : BindableViewModel
    {
        private ObservableCollection<NominaItemViewModel> Nomines_;
        public ObservableCollection<NominaItemViewModel> Nomines
        {
            get { return this.Nomines_; }
            set
            {
                if (this.Nomines_ != value)
                {
                    this.Nomines_ = value;
                    this.NotifyPropertyChanged("Nomines");
                }
            }
        }

        public Command YearSelectedCommand { get; set; }

        public Command NominaSelectedCommand { get; set; }

        public Command OnTrackPageCommand { get; set; }

        public Command OnBackCommand { get; set; }

        public NominesViewModel()
        {
            // The parameter must be a boxed int year, or the cast throws before the load starts.
            this.YearSelectedCommand = new Command(async (obj) => await this.LoadNomines((int)obj));
            this.NominaSelectedCommand = new Command(async (obj) => await this.DownloadNomina((NominaItemViewModel)obj));
            this.OnTrackPageCommand = new Command(() => this.TrackPage(BL.Constant.App.Page.NominesCerca));
            this.OnBackCommand = new Command(() => ServiceFactory.NavigationService.NavigateToMainPage("Notícies"));
        }

        /// <summary>
        /// Not wrapped in Run, so only ExceptionUnauthorized is caught here and the caller must
        /// handle a null result.
        /// </summary>
        public async Task<IEnumerable<int>> GetAnys()
        {
            // Stays null when the call is unauthorized; other failures reach the page.
            IEnumerable<int> anys = null;
            try
            {
                anys = await ManagerFactory.DadesManager.GetAnys();
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }

            return anys;
        }

        private async Task LoadNomines(int any)
        {
            await this.Run(async () =>
            {
                var nomines = await ManagerFactory.DadesManager.GetNomines(any);
                // A null list from the manager gives an empty collection.
                this.Nomines = new ObservableCollection<NominaItemViewModel>((nomines ?? new List<Nomina>()).Select(nomina => new NominaItemViewModel(nomina)));
            });
        }

        /// <summary>
        /// IRPF rows download the year's withholding certificate; the others the month's payslip.
        /// </summary>
        private async Task DownloadNomina(NominaItemViewModel nomina)
        {
            await this.Run(async () =>
            {
                // The event is recorded before the permission check, so a refused download is
                // counted too.
                this.TrackEvent(GoogleAnalyticsEvent.DescarregarNomina, GoogleAnalyticsEventCategory.Nomines);
                if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                {
                    // Each kind uses one fixed name, so downloads of the same kind share one file
                    // name.
                    var name = nomina.IsIrpf ? FileName.IRPF : FileName.Nomina;
                    // A payslip item with no month sends month 0.
                    var content = nomina.IsIrpf
                        ? await ManagerFactory.DadesManager.GetIRPF(nomina.Any)
                        : await ManagerFactory.DadesManager.GetNomina(nomina.Mes ?? 0, nomina.Any);
                    // Save comes before Show so that the file exists when it is opened.
                    ServiceFactory.FileService.Save(name, content);
                    ServiceFactory.FileService.Show(name);
                }
                else
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", Messages.ERROR_ACCES_FITXERS);
                }
            });
        }
    }
}
