/*
 * Shows a relator's detail on tablets, using a RelatorDetailViewModel built from a Guid reference
 * and the originating page name; the toolbar refresh and the hardware back button both go to the
 * view model's commands.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel.Relator;
using System;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages.Tablet
{
    public partial class TabletRelatorDetailPage : ContentPage
    {
        #region Properties

        public RelatorDetailViewModel RelatorDetailViewModel
        {
            // A context of any other type throws InvalidCastException here.
            get { return (RelatorDetailViewModel)this.BindingContext; }
            set { this.BindingContext = value; }
        }

        #endregion Properties

        #region Constructor
        public TabletRelatorDetailPage(Guid referencia, string fromPage)
        {
            InitializeComponent();

            this.BindingContext = new RelatorDetailViewModel(referencia, fromPage);

            // Barra superior dreta
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                this.RelatorDetailViewModel.ReloadCommand.Execute(null);
            }));
        }

        #endregion Constructor

        protected override bool OnBackButtonPressed()
        {
            RelatorDetailViewModel.BackCommand.Execute(null);
            // Returning true cancels the default page pop, so only BackCommand decides the
            // navigation.
            return true;
        }
    }
}
