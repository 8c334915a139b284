using ZALLAFEN.Intranet.App.BL.ViewModel;
using System;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    public partial class DadesPage : BaseContentPage<DadesViewModel>
    {
        /// <summary>
        /// The parameterless constructor opens the page on personal details, presumably so XAML or
        /// navigation can create it without arguments.
        /// </summary>
        public DadesPage() : this(TipusDadesViewModel.Personals)
        {
        }

        public DadesPage(TipusDadesViewModel tipus) : base(new DadesViewModel(tipus))
        {
            InitializeComponent();
            // The last argument, 0, is the toolbar item priority.
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                // This passes a null parameter to ReloadCommand.
                this.ViewModel.ReloadCommand.Execute(null);
            }, ToolbarItemOrder.Default, 0));
        }

        protected void OnFormacioLoadButtonClicked(object sender, EventArgs args)
        {
            this.ViewModel.OnLoadFormacioCommand.Execute(null);
        }
    }
}
