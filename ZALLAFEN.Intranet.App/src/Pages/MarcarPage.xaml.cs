/*
 * Runs a clock-in/clock-out screen. Each appearance, Refresh tap or iOS "OnResume" message calls
 * Initialize, which reloads the view model, fills the work-type and reason pickers and preselects
 * the work type of the Colectiu the view model returns. The button handler sends the chosen
 * reason, work type and checkbox to MarcarEntradaSortida. The work-type picker has a prompt at
 * index 0, so its indices run one above the TipusTreball list. The reason picker maps one to one
 * onto Motius.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models.Teempo;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class MarcarPage : BaseContentPage<MarcarViewModel>
    {
        /// <summary>
        /// Kept in picker order, because the click handler looks up Ids by picker index.
        /// </summary>
        private List<Motiu> Motius { get; set; }
        private List<TipusTreball> TipusTreball { get; set; }
        /// <summary>
        /// Result of the last GetColectiu call; its TipoTrabajoId decides the default work-type
        /// selection.
        /// </summary>
        private Colectiu Colectiu { get; set; }

        private BL.Services.ServiceFactory ServiceFactory { get; set; }

        public MarcarPage() : base(new MarcarViewModel())
        {
            ServiceFactory = new BL.Services.ServiceFactory();
            this.InitializeComponent();

            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", Initialize));

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the page also reloads whenever any sender publishes "OnResume".
                MessagingCenter.Subscribe<object>(this, "OnResume", (o) =>
                {
                    Initialize();
                });
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Initialize();
        }

        private async void Initialize()
        {
            // Offline, the pickers keep their previous contents and only an alert is shown.
            if (CrossConnectivity.Current.IsConnected)
            {
                // IsBusy is cleared after the try/catch, so a failed load still releases the busy
                // state.
                ViewModel.IsBusy = true;

                try
                {
                    await ViewModel.OnLoad();

                    IEnumerable<TipusTreball> tipusTreball = await ViewModel.GetTipusTreball();
                    TipusTreball = tipusTreball.ToList();
                    UpdateTipusTreballPicker();
                    // Must follow the picker rebuild, because UpdateColectiu sets SelectedIndex on
                    // the new items.
                    if (TipusTreballPicker.Items.Count() > 0) await UpdateColectiu();

                    IEnumerable<Motiu> motius = await ViewModel.GetMotius();
                    Motius = motius.ToList();
                    // Runs after the work-type update, so ViewModel.IsEnabled ends up showing
                    // whether reasons exist and overrides the value set for work types.
                    UpdateMotiusPicker();
                    if (MotiuPicker.Items.Count() > 0)
                    {
                        MotiuPicker.SelectedIndex = 0;
                    }
                }
                catch (Exception e)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                ViewModel.IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        /// <summary>
        /// Single throws when zero or several work types match the Id, and the catch then falls
        /// back to the prompt. Example: a match at list index 2 selects picker index 3.
        /// </summary>
        private async Task UpdateColectiu()
        {
            Colectiu = await ViewModel.GetColectiu();

            if (Colectiu != null && Colectiu.TipoTrabajoId != null)
            {
                try
                {
                    TipusTreball treball = TipusTreball.Single(tt => tt.Id == Colectiu.TipoTrabajoId);
                    TipusTreballPicker.SelectedIndex = TipusTreball.IndexOf(treball) + 1;
                }
                catch
                {
                    TipusTreballPicker.SelectedIndex = 0;
                }
            }
            else
            {
                TipusTreballPicker.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Adds the prompt first, then one entry per work type in list order. With no work types it
        /// shows a single message item and disables both the picker and ViewModel.IsEnabled.
        /// </summary>
        private void UpdateTipusTreballPicker()
        {
            if (TipusTreballPicker.Items != null)
            {
                TipusTreballPicker.Items.Clear();
            }
            if (TipusTreball.Count() > 0)
            {
                TipusTreballPicker.Items.Add("Seleccioni un tipus de treball...");
                foreach (TipusTreball t in TipusTreball)
                {
                    TipusTreballPicker.Items.Add(t.Descripcio.ToString());
                }

                TipusTreballPicker.IsEnabled = true;
                ViewModel.IsEnabled = true;
            }
            else
            {
                TipusTreballPicker.Items.Add(BL.Constant.Messages.NO_TIPUS_TREBALL_SELECCIONAR);
                TipusTreballPicker.IsEnabled = false;
                ViewModel.IsEnabled = false;
            }
        }

        /// <summary>
        /// Adds no prompt, so the picker index equals the Motius index. With no reasons it shows a
        /// message and disables input.
        /// </summary>
        private void UpdateMotiusPicker()
        {
            if (MotiuPicker.Items != null)
            {
                MotiuPicker.Items.Clear();
            }
            if (Motius.Count() > 0)
            {
                foreach (Motiu m in Motius)
                {
                    MotiuPicker.Items.Add(m.Descripcio.ToString());
                }

                MotiuPicker.IsEnabled = true;
                ViewModel.IsEnabled = true;
            }
            else
            {
                MotiuPicker.Items.Add(BL.Constant.Messages.NO_MOTIUS_SELECCIONAR);
                MotiuPicker.IsEnabled = false;
                ViewModel.IsEnabled = false;
            }
        }

        protected async void OnEntradaSortidaButtonClicked(object sender, EventArgs args)
        {
            // A picker left on the prompt (index 0) or with nothing selected (-1) blocks the mark
            // unless EsDins is true.
            if (TipusTreballPicker.SelectedIndex - 1 < 0 && !ViewModel.EsDins)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Ha de seleccionar un tipus de treball abans de poder fer un marcatge.");
            }
            else
            {
                // Picker index 0 is the prompt, so subtract one to reach the TipusTreball list;
                // when nothing is chosen (only allowed while EsDins is true) the first work type
                // is sent, or 0 when there is none, since clocking out does not read it.
                int indexTipusTreball = TipusTreballPicker.SelectedIndex - 1 < 0 ? 0 : TipusTreballPicker.SelectedIndex - 1;
                // Example: work-type picker at index 3 sends TipusTreball[2].Id, while reason
                // picker index 1 sends Motius[1].Id directly.
                await ViewModel.MarcarEntradaSortida(Motius[MotiuPicker.SelectedIndex].Id, TipusTreball.Count > 0 ? TipusTreball[indexTipusTreball].Id : 0, checkBox.IsChecked);

                // When EsDins reads false after marking, the work-type picker is reset to the
                // Colectiu default, with the same connectivity and busy handling as Initialize.
                if (!ViewModel.EsDins)
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        ViewModel.IsBusy = true;

                        try
                        {
                            await UpdateColectiu();
                        }
                        catch (Exception e)
                        {
                            await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                        }

                        ViewModel.IsBusy = false;
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
                    }
                }
            }
        }
    }
}
