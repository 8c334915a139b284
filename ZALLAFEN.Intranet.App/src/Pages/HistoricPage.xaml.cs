/*
 * Shows the view model's history list starting from the date picked in DesdePicker. The
 * constructor loads it once, then the refresh toolbar item, each date selection and Handle_Toggled
 * all rerun LoadCommand with the current date.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoricPage : BaseFilteredContentPage<HistoricListViewModel>
    {
        DateTime DesdeDate
        {
            get
            {
                // Falls back to the current time if reading the picker throws, so a load still
                // gets a date.
                try
                {
                    return DesdePicker.Date;
                }
                catch
                {
                    return DateTime.Now;
                }
            }
        }

        public HistoricPage() : base(new HistoricListViewModel())
        {
            InitializeComponent();

            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                ViewModel.LoadCommand.Execute(DesdeDate);
            }, order: ToolbarItemOrder.Default));

            // Runs after InitializeComponent, because DesdeDate reads the picker that call sets
            // up.
            ViewModel.LoadCommand.Execute(DesdeDate);

            DesdePicker.DateSelected += (sender, args) =>
            {
                ViewModel.LoadCommand.Execute(DesdeDate);
            };
        }

        void Handle_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            ViewModel.LoadCommand.Execute(DesdeDate);
        }

    }
}
