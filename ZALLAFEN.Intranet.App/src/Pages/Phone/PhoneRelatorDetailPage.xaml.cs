/*
 * Shows a detail page whose binding context is a view model built from a Guid and a source-page
 * string; a toolbar refresh button runs the model's reload command, and the hardware back button
 * runs its back command.
 */
using System;
using ZALLAFEN.Intranet.App.BL.ViewModel.Relator;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages.Phone
{
    public partial class PhoneRelatorDetailPage : ContentPage
    {
        public PhoneRelatorDetailPage(Guid referencia, string fromPage)
        {
            InitializeComponent();
            BindingContext = new RelatorDetailViewModel(referencia, fromPage);

            ToolbarItems.Add(new ToolbarItem(
                "Refresh",
                "ic_refresh.png",
                () =>
                {
                    RelatorDetailViewModel.ReloadCommand.Execute(null);
                },
                ToolbarItemOrder.Default,
                0));
        }

        public RelatorDetailViewModel RelatorDetailViewModel
        {
            // The cast fails if BindingContext is set to another type.
            get { return (RelatorDetailViewModel)BindingContext; }
            set { BindingContext = value; }
        }

        protected override bool OnBackButtonPressed()
        {
            RelatorDetailViewModel.BackCommand.Execute(null);
            // Returning true stops the default page pop, so the back command alone decides
            // navigation.
            return true;
        }
    }
}
