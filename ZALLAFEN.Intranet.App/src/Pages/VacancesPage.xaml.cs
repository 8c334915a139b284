/*
 * Shows vacation data for a month and year chosen from two pickers, filled with capitalized
 * Catalan month names and the view model's years. A change in either picker copies both selections
 * into the view model's current month and year, then runs its load command. The refresh toolbar
 * item runs the same command without reading the pickers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;
using System.Globalization;

namespace ZALLAFEN.Intranet.App.Pages
{
	public partial class VacancesPage : BaseFilteredContentPage<VacancesViewModel>
	{
        IEnumerable<string> Years { get { return ViewModel.Years.Select(year => year.ToString()); } }

        IEnumerable<string> Months { get { return ViewModel.Months.Select(month => NameForMonth(month)); } }

        public VacancesPage()
            : base(new VacancesViewModel())
        {
            InitializeComponent();

            //afegim un toolbaritem per refrescar
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => ViewModel.LoadCommand.Execute(null), ToolbarItemOrder.Primary, 0));

            //primer esdeveniment
            MonthPicker.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                LoadVacances();
            };

            //segon esdeveniment
            YearPicker.SelectedIndexChanged += (object sender, EventArgs args) =>
            {
                LoadVacances();
            };

            //els elements dels pickers
            UpdateMonthPicker(Months);
            UpdateYearPicker(Years);

            MonthPicker.SelectedItem = NameForMonth(ViewModel.CurrentMonth);
            YearPicker.SelectedItem = ViewModel.CurrentYear.ToString();

        }

        void LoadVacances()
        {
            // The year text is parsed below, so nothing loads until a year is selected.
            if (YearPicker.SelectedItem != null)
            {
                // SelectedIndex is zero-based, so the first entry becomes month 1. This matches
                // the month number only if Months lists January onwards in order.
                ViewModel.CurrentMonth = MonthPicker.SelectedIndex + 1;
                ViewModel.CurrentYear = int.Parse((string)YearPicker.SelectedItem);
                ViewModel.LoadCommand.Execute(null);
            }
        }

        /// <summary>
        /// GetMonthName returns lowercase Catalan names such as "gener", which Capitalize turns
        /// into "Gener".
        /// </summary>
        string NameForMonth(int i) => Capitalize(new CultureInfo("ca-ES").DateTimeFormat.GetMonthName(i));

        private string Capitalize(string word)
        {
            // Uppercases the first character and lowercases the rest. First() throws on an empty
            // string.
            var first = Char.ToUpper(word.First());
            return first + word.Substring(1).ToLower();
        }

        void UpdateMonthPicker(IEnumerable<string> mesos)
        {
            if (MonthPicker.Items != null)
                MonthPicker.Items.Clear();
            //omplim el picker
            foreach (var mes in mesos)
                MonthPicker.Items.Add(mes);
        }

        void UpdateYearPicker(IEnumerable<string> anys)
        {
            if (YearPicker.Items != null)
                YearPicker.Items.Clear();
            //omplim el picker
            foreach (var any in anys)
                YearPicker.Items.Add(any);
        }
    }
}
