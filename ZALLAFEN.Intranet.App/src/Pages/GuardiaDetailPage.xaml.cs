/*
 * Shows one Guardia item, chosen by the id that builds its view model, and adds a toolbar Refresh
 * button that runs that view model's reload command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZALLAFEN.Intranet.App.Utils;
using ZALLAFEN.Intranet.App.BL.ViewModel;

namespace ZALLAFEN.Intranet.App.Pages
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class GuardiaDetailPage : BaseContentPage<GuardiaDetailViewModel>
	{
        public GuardiaDetailPage (Guid id) : base(new GuardiaDetailViewModel(id))
		{
			InitializeComponent ();

            this.ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => {
                // Execute receives null, so the reload command gets no parameter.
                this.ViewModel.ReloadCommand.Execute(null);
            }));
		}
	}
}
