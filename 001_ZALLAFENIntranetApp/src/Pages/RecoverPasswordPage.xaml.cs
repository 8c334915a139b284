using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.ViewModel.RecoverPassword;
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.BL;
using Plugin.Messaging;
using ZALLAFEN.Intranet.App.BL.Analytics;
using ZALLAFEN.Intranet.App.Models.Analytics.Pages;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class RecoverPasswordPage : ContentPage
    {

        RecoverPasswordViewModel RecoverPasswordViewModel
        {
            get { return (RecoverPasswordViewModel)BindingContext; }
        }

        string[] AppDomains { get; set; }

        public RecoverPasswordPage():
            this(false)
        {
           
        }

        public RecoverPasswordPage(bool isEditable)
        {
            InitializeComponent();

            RecoverPasswordViewModel model = new RecoverPasswordViewModel("ZALLAFEN", isEditable);
            // Not awaited: the domain list loads asynchronously, so filling the picker may finish
            // after the constructor has returned and BindingContext is set.
            InitFormValues(model);
			DominiPicker.SelectedIndexChanged += (sender, args) => {
				Picker picker = sender as Picker;
				if (picker.SelectedIndex != -1)
				{
					var selectedDomain = picker.Items[picker.SelectedIndex];
					var viewModel = RecoverPasswordViewModel;
					// BindingContext stays null until the end of the constructor, so selections
					// made before then are ignored.
					if (viewModel != null)
					{
						viewModel.OnDomainSelectedCommand.Execute(selectedDomain);
					}
				}
			};
            BindingContext = model;
        }

        async Task InitFormValues(RecoverPasswordViewModel model)
        {
            var domains = await model.ListDominios();
            AppDomains = domains;
            foreach(var domain in AppDomains)
            {
                DominiPicker.Items.Add(domain);
            }

            // Selecting the first entry raises SelectedIndexChanged, which passes that domain to
            // the view model as the default choice.
            DominiPicker.SelectedIndex = 0;

        }

        protected override bool OnBackButtonPressed()
        {
            RecoverPasswordViewModel.OnBackCommand.Execute(null);
            // Returning true stops the platform's default back navigation, leaving it to
            // OnBackCommand.
            return true;

        }

        protected override void OnAppearing()
        {
            var viewModel = RecoverPasswordViewModel;
            if (viewModel != null)
            {   
                viewModel.OnTrackPageCommand.Execute(null);
            }

        }

    }

}
