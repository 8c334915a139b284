/*
 * Shows a list of guards for a chosen day, area and team, fetching the area and team choices from
 * the view model and turning the current picker state into a GuardiaFilter. Any picker change
 * rebuilds the filter and runs the view model's FilterChangedCommand. The IsLoading flag is shared
 * between loading and filtering: while the pickers are being refilled it blocks filtering, and a
 * single filter pass runs once both lists are in place. The Refresh toolbar item repeats that
 * whole load.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.Model;
using Plugin.Connectivity;

namespace ZALLAFEN.Intranet.App.Pages
{
	public partial class GuardiesListPage : BaseContentPage<GuardiesListViewModel>
    {
        private string Area
        {
            get
            {
                if (AreaPicker.SelectedIndex >= 0) return AreaPicker.Items[AreaPicker.SelectedIndex];

                return null;
            }
        }

        private string Equipo
        {
            get
            {
                if (EquipoPicker.SelectedIndex >= 0) return EquipoPicker.Items[EquipoPicker.SelectedIndex];

                return null;
            }
        }

        private System.DateTime Date
        {
            get
            {
                return DiaPicker.Date;
            }
        }

        /// <summary>
        /// Index 0 of each picker is the "all" entry added when the picker is filled, so index 0
        /// and -1 both count as no choice. For example, Area at index 2 with Equipo at 0 gives an
        /// area-only filter, and both at 0 give Totes = true. A new filter is built on every read.
        /// </summary>
        private GuardiaFilter Filter
        {
            get
            {
                if (AreaPicker.SelectedIndex == 0 && EquipoPicker.SelectedIndex == 0 ||
                    AreaPicker.SelectedIndex == -1 && EquipoPicker.SelectedIndex == -1 ||
                    string.IsNullOrEmpty(Area) && string.IsNullOrEmpty(Equipo))
                {
                    return new GuardiaFilter { Totes = true, Area = string.Empty, Equipo = string.Empty, Date = this.Date };
                }

                // Nomes s'ha seleccionat una area
                if (!string.IsNullOrEmpty(Area) && (string.IsNullOrEmpty(Equipo) || Equipo.Equals("0") || EquipoPicker.SelectedIndex == 0 || EquipoPicker.SelectedIndex == -1))
                {
                    return new GuardiaFilter { Totes = false, Area = this.Area, Equipo = string.Empty, Date = this.Date };
                }
                else if((string.IsNullOrEmpty(Area) || Area.Equals("0") || AreaPicker.SelectedIndex == 0 || AreaPicker.SelectedIndex == -1) && !string.IsNullOrEmpty(Equipo))
                {
                    return new GuardiaFilter { Totes = false, Area = string.Empty, Equipo = this.Equipo, Date = this.Date };
                }

                return new GuardiaFilter { Totes = false, Area = this.Area, Equipo = this.Equipo, Date = this.Date };
            }
        }

        private bool IsLoading { get; set; }

        private ServiceFactory ServiceFactory { get; set; }

        public GuardiesListPage() : base(new GuardiesListViewModel())
		{
            ServiceFactory = new ServiceFactory();

            InitializeComponent();

            // Item taps go straight to the view model's selection command rather than being
            // handled by the page.
            GuardiesListView.ItemClickCommand = ViewModel.OnItemSelectedCommand;

            LoadAreesAndEquips();

            // Each of these handlers goes through LoadGuardies, so events raised while the pickers
            // are being refilled are ignored until IsLoading is cleared.
            DiaPicker.DateSelected += (sender, args) => LoadGuardies();
            AreaPicker.SelectedIndexChanged += (sender, args) => LoadGuardies();
            EquipoPicker.SelectedIndexChanged += (sender, args) => LoadGuardies();
           
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                LoadAreesAndEquips();
            }, ToolbarItemOrder.Default, 0));
        }

        private void LoadGuardies()
        {
            // The IsLoading check stops the Clear, Add and SelectedIndex calls in
            // LoadAreesAndEquips from sending one filter request per picker change.
            if (ViewModel != null && !IsLoading && Filter != null)
            {
                ViewModel.FilterChangedCommand.Execute(Filter);
            }
        }

        /// <summary>
        /// This runs as async void from the constructor and the toolbar, so its exceptions are
        /// handled here and reported with a dialog.
        /// </summary>
        private async void LoadAreesAndEquips()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                ViewModel.IsBusy = true;

                try
                {
                    this.IsLoading = true;

                    // Areas are fetched first and teams afterwards, one after the other. If the
                    // area list is null or empty, the area picker keeps its earlier items.
                    var arees = await ViewModel.GetArees();

                    var equips = await ViewModel.GetEquipos();

                    if (arees != null && arees.Count() > 0)
                    {
                        UpdateAreaPicker(arees);

                        AreaPicker.SelectedIndex = 0;
                    }

                    if (equips != null && equips.Count() > 0)
                    {
                        UpdateEquipoPicker(equips);

                        EquipoPicker.SelectedIndex = 0;
                    }
                    else
                    {
                        // With no teams, a placeholder sits at index 0, and Filter reads that
                        // index as "all teams".
                        EquipoPicker.Items.Clear();
                        EquipoPicker.Items.Add("No hi ha equips disponibles");
                        EquipoPicker.SelectedIndex = 0;
                    }

                    this.IsLoading = false;

                    this.LoadGuardies();
                }
                catch (System.Exception)
                {
                    // IsLoading has to be cleared here as well, otherwise every later picker
                    // change would be ignored.
                    this.IsLoading = false;
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                // IsBusy is cleared after both the success and the failure path. When offline it
                // is never set, and the pickers are left as they were.
                ViewModel.IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        private void UpdateAreaPicker(IEnumerable<string> arees)
        {
            if (AreaPicker.Items != null)
            {
                AreaPicker.Items.Clear();
            }

            // The sentinel has to come before the sorted names, because Filter gives index 0 its
            // meaning.
            AreaPicker.Items.Add("Totes");

            foreach (var area in arees.OrderBy(a => a))
            {
                this.AreaPicker.Items.Add(area.ToString());
            }
        }

        private void UpdateEquipoPicker(IEnumerable<string> equipos)
        {
            if (EquipoPicker.Items != null)
            {
                EquipoPicker.Items.Clear();
            }

            EquipoPicker.Items.Add("Tots");

            foreach (var equipo in equipos.OrderBy(a => a))
            {
                // Null or empty team names are skipped. Area names are not filtered this way.
                if (!string.IsNullOrEmpty(equipo))
                {
                    this.EquipoPicker.Items.Add(equipo.ToString());
                }
            }
        }
    }
}
