/*
 * Replaces the base menu's selection handling with a handler that picks an action from the tapped
 * option's name. Some names navigate to in-app pages, some open fixed links in the external
 * browser, and some first fetch a URL from a manager and then open it. "Desconnectar" asks for
 * confirmation before signing out, and "Tancar" closes the app through a platform service. Group
 * entries expand or collapse, and any other name goes to the base page's navigation. Async work
 * goes through the dialog, navigation and browser services of one ServiceFactory per page.
 */
using ZALLAFEN.Intranet.App.BL.Manager;
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.Dependencies;
using ZALLAFEN.Intranet.App.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages
{
    public class RaltarelMasterDetailPage : GenericMasterDetailPage
    {
        /// <summary>
        /// Created once in the constructor and shared by the menu handler and TryCatch, so both use
        /// the same dialog, navigation and browser services.
        /// </summary>
        ServiceFactory ServiceFactory { get; set; }
        public RaltarelMasterDetailPage(Dictionary<MenuOptionViewModel, Type> options, string selectedOptionName) : base(options, selectedOptionName)
        {
            ServiceFactory = new ServiceFactory();
            // The base handler is detached first; without this both handlers would run on every
            // tap, and an option could navigate twice.
            Menu.Items.ItemSelected -= MenuItemSelectedEventHandler;
            // Setting SelectedItem to null at the end raises ItemSelected again with a null item,
            // and the null check below makes that second call do nothing.
            Menu.Items.ItemSelected += async (sender, e) =>
            {
                // Check which option we are clicking on
                var option = e.SelectedItem as ZALLAFEN.Intranet.App.ViewModels.MenuOptionViewModel;

                // If the option has not been tap, then we launch new page with its content
                if (option != null)
                {
                    // Names are compared exactly, so each string must match the menu entry
                    // character for character, including the apostrophe style. Named cases are
                    // tested before IsGroup, so a group with one of these names would take the
                    // named branch.
                    if (option.Name == "Desconnectar")
                    {
                        // The callback gets true only when the user confirms; declining leaves the
                        // session untouched.
                        await ServiceFactory.DialogService.ShowMessage("Desconnectar", "Estàs segur que vols sortir de la sessió?", "Sí", "No", async (close) =>
                        {
                            if (close)
                            {
                                try
                                {
                                    // Any failure while reporting the exit is swallowed, so
                                    // sign-out below still runs even when the server cannot be
                                    // reached.
                                    var registreDispositiuManager = new RegistreDispositiuManager("https://wapi.intranet.example:8443");
                                    await registreDispositiuManager.Exit();

                                }
                                catch (Exception)
                                {
                                    //Nothing to do
                                }
                                ServiceFactory.NavigationService.SignOut();
                            }
                        });
                    }
                    else if (option.Name == "Tancar")
                    {
                        // Get returns null when no platform implementation is registered, and the
                        // null check then turns this option into a no-op.
                        var service = DependencyService.Get<IAppService>();
                        if (service != null)
                        {
                            service.Exit();
                        }
                    }
                    else if (option.Name == "Formació")
                    {
                        ServiceFactory.NavigationService.NavigateToPage("Formació");
                    }
                    else if (option.Name == "Certificat desplaçament")
                    {
                        ServiceFactory.NavigationService.NavigateToPage("Certificat desplaçament");
                    }
                    else if (option.Name == "Resultats COVID-19")
                    {
                        ServiceFactory.NavigationService.NavigateToPage("Resultats COVID-19");
                    }
                    else if (option.Name == "Albarà uniformitat")
                    {
                        ServiceFactory.NavigationService.NavigateToPage("Albarà uniformitat");
                    }
                    else if (option.Name == "Confirmació dades IRPF")
                    {
                        ServiceFactory.NavigationService.NavigateToPage("Confirmació dades IRPF");
                    }
                    else if (option.Name == "Benestarum")
                    {
                        ServiceFactory.ExternalBrowserService.OpenLink("https://benestarum.org/");
                    }
                    else if (option.Name == "Espai ZALLAFEN")
                    {
                        ServiceFactory.ExternalBrowserService.OpenLink("http://espai.intranet.example");
                    }
                    else if (option.Name == "TiMnnova")
                    {
                        ServiceFactory.ExternalBrowserService.OpenLink("https://timnnova.intranet.example");
                    }
                    else if (option.Name == "Pla d'Accessos")
                    {
                        // TryCatch is async void and not awaited, so the menu selection is cleared
                        // before the URL arrives. Any failure while fetching or opening the URL
                        // becomes the alert text given here.
                        TryCatch(async () =>
                        {
                            string url = await new ManagerFactory().PlaAccessosManager.GetUrlAutenticada();
                            ServiceFactory.ExternalBrowserService.OpenLink(url);
                        }, "No es pot obrir el Pla d'Accessos");
                    }
                    else if (option.Name == "Signatura digital")
                    {
                        ServiceFactory.ExternalBrowserService.OpenLink("https://console.vidsigner.net");
                    }
                    else if (option.Name == "SAP Fiori")
                    {
                        ServiceFactory.ExternalBrowserService.OpenLink("https://sap.intranet.example:8001/sap/bc/ui5_ui5/ui2/ushell/shells/abap/FioriLaunchpad.html?sap-language=ES");
                    }
                    else if (option.Name == "Enquesta Absentisme")
                    {
                        ServiceFactory.ExternalBrowserService.OpenLink("https://es.surveymonkey.com/r/ZALLAFEN_Personal");
                    }
                    else if (option.Name == "ZALLAFEN FLEX")
                    {
                        ServiceFactory.ExternalBrowserService.OpenLink("https://www.ebenefits.es/zallafen");
                    }
                    else if (option.Name == "Joc Al Teu Costat")
                    {
                        TryCatch(async () =>
                        {
                            string url = await new ManagerFactory().JocAlTeuCostatManager.GetUrlAutenticada();
                            ServiceFactory.ExternalBrowserService.OpenLink(url);
                        }, "No es pot obrir el Joc Al Teu Costat");
                    }
                    else if (option.Name == "Correu corporatiu")
                    {
                        TryCatch(async () =>
                        {
                            // The mail URL comes from its own manager call instead of a fixed
                            // link, in the same way as the other authenticated options.
                            string url = await new ManagerFactory().CorreuCorporatiuManager.GetUrlCorreu();
                            ServiceFactory.ExternalBrowserService.OpenLink(url);
                        }, "No es pot obrir el correu corporatiu");
                    }
                    else if (option.Name == "Distribució d’hores")
                    {
                        ServiceFactory.NavigationService.NavigateToPage("Distribució d’hores");
                    }
                    else if (option.IsGroup)
                    {
                        // Toggles whether the options under this group are shown; it does not
                        // navigate.
                        Menu.MenuViewModel.ShowOrHideMenuOptions(option.Name);
                    }
                    else
                    {
                        // Any name not listed above goes to the base page's navigation, which
                        // resolves it against the options passed to the constructor.
                        NavigateTo(option.Name);
                    }
                    ((ListView)sender).SelectedItem = null; //Unselect master item
                }

            };
        }

        /// <summary>
        /// Runs the task and turns any exception into a "Notificació" alert carrying errorMessage,
        /// so callers need no handling of their own. Because it returns void, callers cannot await
        /// completion.
        /// </summary>
        private async void TryCatch(Func<System.Threading.Tasks.Task> func, string errorMessage)
        {
            try
            {
                await func();
            }
            catch
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", errorMessage);
            }
        }
    }
}
