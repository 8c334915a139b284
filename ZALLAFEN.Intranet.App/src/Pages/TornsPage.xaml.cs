/*
 * Lets the user pick a line and then one of its dates, fetching both lists through the view model,
 * and hands the chosen pair to the view model's load-torns command. Lines load at construction and
 * again from the Refresh toolbar item, and OnSelectedIndexChanged fetches dates for whichever line
 * is selected. Each fetch checks connectivity first and shows a Catalan alert when offline or when
 * the fetch throws. IsBusy is raised at the start of a load and cleared by the last step of the
 * chain.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.Model;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TornsPage : ContentPage
    {
        /// <summary>
        /// Null until LoadLines binds a view model; the cast throws if some other object is the
        /// binding context.
        /// </summary>
        public TornsViewModel TornsViewModel => (TornsViewModel)BindingContext;

        public GenericMasterDetailPage MainPage => (GenericMasterDetailPage)Application.Current.MainPage;

        public string Line
        {
            get
            {
                // With no selection SelectedIndex is -1, so this returns null, which makes
                // OnSelectedIndexChanged skip the date fetch.
                if (LinePicker.SelectedIndex >= 0)
                {
                    return LinePicker.Items[LinePicker.SelectedIndex];
                }

                return null;
            }
        }

        public string Date
        {
            get
            {
                if (DatesPicker.SelectedIndex >= 0)
                {
                    return DatesPicker.Items[DatesPicker.SelectedIndex];
                }

                return null;
            }
        }

        private ServiceFactory ServiceFactory { get; set; }
  
        public TornsPage()
        {
            ServiceFactory = new ServiceFactory();

            InitializeComponent();

            // LoadLines is async void, so the constructor returns before the lines arrive, but the
            // view model is bound synchronously before the first await.
            LoadLines();

            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                LoadLines();
            }));
        }

        public async void OnSelectedIndexChanged(object sender, EventArgs args)
        {
            if (Line != null)
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    TornsViewModel.IsBusy = true;

                    try
                    {
                        // Dates are fetched only for the selected line; an empty or null result
                        // leaves the previous dates in the picker.
                        var dates = await TornsViewModel.GetDates(Line);

                        if (dates != null && dates.Count() > 0)
                        {
                            UpdateDatesPicker(dates);

                            DatesPicker.SelectedIndex = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                    }

                    // Reached after both success and a caught failure; the offline branch never
                    // raised IsBusy, so it needs no reset.
                    TornsViewModel.IsBusy = false;
                }
                else
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
                }
            }
        }

        private async void LoadLines()
        {
            // A new view model is bound only when none is set, so Refresh keeps using the same
            // instance.
            if (TornsViewModel == null)
            {
                BindingContext = new TornsViewModel();
            }

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                TornsViewModel.IsBusy = true;

                try
                {
                    var lines = await TornsViewModel.GetLines();

                    if (lines != null && lines.Count() > 0)
                    {
                        UpdateLinePicker(lines);

                        LinePicker.SelectedIndex = 0;
                        // That load clears IsBusy once the dates are in.
                        return;
                    }
                }
                catch (Exception ex)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                // Reached when no lines came back or the fetch failed, so the earlier picker items
                // stay in place.
                TornsViewModel.IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        private void UpdateLinePicker(System.Collections.Generic.IEnumerable<string> lines)
        {
            if (LinePicker.Items != null)
            {
                LinePicker.Items.Clear();
            }

            // Uses the default string ordering, so lines appear alphabetically regardless of
            // server order.
            foreach (var line in lines.OrderBy(line => line))
            {
                LinePicker.Items.Add(line.ToString());
            }
        }

        private void UpdateDatesPicker(System.Collections.Generic.IEnumerable<string> dates)
        {
            if (DatesPicker.Items != null)
            {
                DatesPicker.Items.Clear();
            }

            // Each string is split on dots as day.month.year and sorted chronologically, so
            // "02.03" in a year comes before "01.04", unlike a text sort. A missing part or a
            // non-number throws here, which the caller's catch turns into the alert.
            foreach (var date in dates.OrderBy(raw => new DateTime(int.Parse(raw.Split('.')[2]), int.Parse(raw.Split('.')[1]), int.Parse(raw.Split('.')[0]))))
            {
                DatesPicker.Items.Add(date.ToString());
            }
        }

        protected void OnLoadButtonClicked(object sender, EventArgs args)
        {
            // Either value is null if its picker has no selection.
            this.TornsViewModel.OnLoadTornsCommand.Execute(new TornFilter()
            {
                Date = this.Date,
                Line = this.Line
            });
        }

        protected override void OnAppearing()
        {
            if (TornsViewModel != null)
            {
                TornsViewModel.OnTrackPageCommand.Execute(null);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            TornsViewModel.OnBackCommand.Execute(null);

            // Returning true marks the press as handled, so Xamarin.Forms skips its default back
            // navigation and OnBackCommand decides what happens.
            return true;
        }
    }
}
