/*
 * Login page that fills a domain picker from the view model's domain list and passes each chosen
 * domain to the view model's domain command. The view model is built in the constructor and
 * reached afterwards through BindingContext. Each time the page appears, the view model's tracking
 * command runs.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App
{
	public partial class LoginPage : ContentPage
	{
        LoginViewModel LoginViewModel { get { return this.BindingContext.SafeCast<LoginViewModel>(); } }
        string[] AppDomains { get; set; }

		public LoginPage ()
		{
			InitializeComponent ();
            var viewModel = new LoginViewModel("ZALLAFEN");
            // This call is not awaited, so the constructor goes on to attach the handler and bind
            // while the domains load.
            InitFormValues(viewModel);

            DominiPicker.SelectedIndexChanged += delegate(object sender, EventArgs args)
            {
                var dominiPicker = sender as Picker;


                // An index of -1 means nothing is selected, so no domain is sent.
                if (dominiPicker.SelectedIndex != -1)
                {
                    string dominiSelected = dominiPicker.Items[dominiPicker.SelectedIndex];
                    if (LoginViewModel != null)
                    {
                        LoginViewModel.OnDomainSelectedCommand.Execute(dominiSelected);
                    }
                }
            };

            BindingContext = viewModel;
		}


        private async Task InitFormValues(LoginViewModel model)
        {
            this.AppDomains = await model.ListDominios();

            // Setting index 0 after the loop raises SelectedIndexChanged, so the first domain
            // reaches the view model through the handler.
            foreach (string domain in this.AppDomains)
            {
                DominiPicker.Items.Add(domain);
            }

            // El primer domini de la llista com a domini seleccionat
            DominiPicker.SelectedIndex = 0;
        }


        protected override void OnAppearing()
        {
            if (LoginViewModel != null)
            {
                LoginViewModel.OnTrackPageCommand.Execute(null);
            }
        }

	}
}
