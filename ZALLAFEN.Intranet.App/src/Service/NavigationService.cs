/*
 * Keeps a history stack of navigation states (option name, origin page and parameters) beside the
 * app's master-detail main page, and turns option strings into page instances. NavigateToPage and
 * PushPage build the page through Page, record its state only if a page was built, and then either
 * replace the detail or push onto it. Back pops states and rebuilds the earlier page from what was
 * stored, which pushes that state again. On tablets, full-screen notice details switch the menu to
 * a popover and later back to default. Root swaps for login, configuration and password pages
 * replace Application.Current.MainPage and leave the history as it is.
 */
using System;
using System.Collections.Generic;
using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Pages;
using ZALLAFEN.Intranet.App.Pages.Phone;
using ZALLAFEN.Intranet.App.Pages.SeguimentPractiques;
using ZALLAFEN.Intranet.App.Pages.Tablet;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.NavigationService))]
namespace ZALLAFEN.Intranet.App.Service
{
    /// <summary>
    /// Registered through the Xamarin.Forms Dependency attribute above, so DependencyService can
    /// resolve this as the INavigationService implementation, and all callers share its history.
    /// </summary>
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// The top entry describes the page now shown. NavigateToMainPage replaces the whole stack,
        /// while NavigateToMasterDetailPage and the page methods push onto it.
        /// </summary>
        private Stack<NavigationState> NavigationStack = new Stack<NavigationState>();

        public GenericMasterDetailPage MainPage
        {
            get
            {
                // The cast only holds while the root page is a GenericMasterDetailPage. After
                // SignOut or any other root swap below sets a different page, reading this throws
                // InvalidCastException.
                return (GenericMasterDetailPage)Application.Current.MainPage;
            }
        }

        private string CurrentOption
        {
            get
            {
                // Peek throws InvalidOperationException on an empty stack. The catch turns that
                // into null, so the iOS check in PushPage treats an empty history as not being on
                // a notice detail.
                try
                {
                    return NavigationStack.Peek().Option;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public void RemoveFromCache(string option)
        {
            MainPage.Remove(option);
        }

        public void NavigateToMainPage(string option)
        {
            // Starts a fresh history with this top-level option as its only entry. Because of
            // that, Back right after it finds fewer than two entries and does nothing.
            NavigationStack = new Stack<NavigationState>();
            PushNavigationState(option, null, null);
            DiscardPopOverIfTablet(option);
            MainPage.NavigateTo(option);
        }

        /// <summary>
        /// Replaces the detail content instead of pushing on top of it. An option that Page does
        /// not know gives null, and then nothing is recorded or shown. Any exception, such as a
        /// parameter of the wrong type, is swallowed, so the call just has no effect.
        /// </summary>
        public void NavigateToPage(string option, string fromPage = null, object parameter = null, string parameter2 = null)
        {
            try
            {
                Page page = this.Page(option, fromPage, parameter, parameter2);
                if (page != null)
                {
                    // The state is pushed only after the page was built, so a failed construction
                    // leaves the history untouched. If NavigateTo itself throws, the state pushed
                    // here stays on the stack.
                    PushNavigationState(option, fromPage, parameter, parameter2);
                    DiscardPopOverIfTablet(option);
                    MainPage.NavigateTo(page);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Parameter2 defaults to null, and PushPage never passes it, so only NavigateToPage can
        /// record one.
        /// </summary>
        private void PushNavigationState(string option, string fromPage, object parameter, string parameter2 = null)
        {
            NavigationState state = new NavigationState();
            state.Option = option;
            state.From = fromPage;
            state.Parameter = parameter;
            state.Parameter2 = parameter2;
            NavigationStack.Push(state);
        }

        /// <summary>
        /// Pushes the page onto the main page's navigation stack and then turns off the flyout
        /// swipe gesture. As in NavigateToPage, exceptions are swallowed and unknown options do
        /// nothing.
        /// </summary>
        public void PushPage(string option, string fromPage = null, object parameter = null)
        {
            try
            {
                // On iOS, a notice detail requested with no origin page while a notice detail is
                // already on top is ignored. For example, if the top option is "Detall de avís",
                // the option is "Detall de avís" and fromPage is null, the method returns before
                // anything is built or recorded.
                if ((Device.RuntimePlatform == Device.iOS) && option == "Detall de avís" && CurrentOption == "Detall de avís" && fromPage == null)
                {
                    return;
                }
                Page page = this.Page(option, fromPage, parameter);
                if (page != null)
                {
                    PushNavigationState(option, fromPage, parameter);
                    // Runs after the state is pushed and before PopAsyncIfRequired, which only
                    // pops when the menu is already a popover. Setting it here first means a
                    // full-screen notice detail opened from another notice detail replaces the
                    // previous one instead of stacking on it.
                    SetPageAsPopOverForDetallAvisInTablets(option, parameter);
                    PopAsyncIfRequired(option, fromPage, parameter);
                    MainPage.PushAsync(page);
                    ((FlyoutPage)MainPage).IsGestureEnabled = false;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Back always builds a new page instance from the stored option and parameters through
        /// NavigateToPage, even if the entry was first shown with PushPage. The page is not reused,
        /// and it replaces the detail.
        /// </summary>
        public void Back()
        {
            try
            {
                // Drops the current page's state. The next Pop takes the previous state, and
                // NavigateToPage pushes it again, so after Back the stack top is once more the
                // page shown. Back on an empty or single-entry history does nothing and leaves it
                // as it is.
                if (NavigationStack.Count < 2)
                {
                    return;
                }
                NavigationStack.Pop();
                NavigationState state = NavigationStack.Pop();
                if (state != null)
                {
                    NavigateToPage(state.Option, state.From, state.Parameter, state.Parameter2);
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Pops the given number of entries, then one more, and reopens that last one. On [A, B,
        /// C], a value of 1 pops C and B and reopens B, which ends as [A, B], the same as Back(). A
        /// value of 2 reopens A and ends as [A]. A value of 0 pops and reopens the current page. If
        /// the stack runs out, Pop throws, the catch absorbs it, and the stack stays partly emptied
        /// with no navigation.
        /// </summary>
        public void Back(int pages)
        {
            try
            {
                for (int i = 0; i < pages; i++)
                {
                    NavigationStack.Pop();
                }

                NavigationState state = NavigationStack.Pop();
                if (state != null)
                {
                    NavigateToPage(state.Option, state.From, state.Parameter, state.Parameter2);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Records the state without clearing the history, then replaces the root with a new
        /// master-detail page. That page is built from the menu items filtered by
        /// Store.HideMenuOptions and opens on the given option.
        /// </summary>
        public void NavigateToMasterDetailPage(string option)
        {
            PushNavigationState(option, null, null);
            Application.Current.MainPage = new RaltarelMasterDetailPage(Options.Items(Store.HideMenuOptions), option);
        }

        /// <summary>
        /// Maps an option name to a new page and casts the parameter to the type that page expects.
        /// A wrong type throws InvalidCastException. A null parameter where a Guid is unboxed
        /// throws NullReferenceException. The callers' catch blocks absorb both. An unrecognised
        /// option returns null.
        /// </summary>
        private Page Page(string option, string fromPage, object parameter, object parameter2 = null)
        {
            if (option == "Sol·licitud de certificats o documentació")
            {
                // Form options follow one pattern: a null parameter opens a blank form, and a Guid
                // opens the existing request with that id.
                if (parameter == null)
                {
                    return new TramitCertDocFormPage(fromPage);
                }
                else
                {
                    return new TramitCertDocFormPage((Guid)parameter, fromPage);
                }
            }
            else if (option == "Enviament de justificants")
            {
                if (parameter == null)
                {
                    return new TramitEnvJustFormPage(fromPage);
                }
                else
                {
                    return new TramitEnvJustFormPage((Guid)parameter, fromPage);
                }
            }
            else if (option == "Passi empleat o familiar")
            {
                if (parameter == null)
                {
                    return new TramitPassiEmpFormPage(fromPage);
                }
                else
                {
                    return new TramitPassiEmpFormPage((Guid)parameter, fromPage);
                }
            }
            else if (option == "Petició d'ulleres")
            {
                if (parameter == null)
                {
                    return new TramitUlleresFormPage(fromPage);
                }
                else
                {
                    return new TramitUlleresFormPage((Guid)parameter, fromPage);
                }
            }
            else if (option == "Permís matrimonial")
            {
                if (parameter == null)
                {
                    return new TramitPermMatFormPage(fromPage);
                }
                else
                {
                    return new TramitPermMatFormPage((Guid)parameter, fromPage);
                }
            }
            else if (option == "Avançament de nòmina")
            {
                if (parameter == null)
                {
                    return new TramitAvaNomFormPage(fromPage);
                }
                else
                {
                    return new TramitAvaNomFormPage((Guid)parameter, fromPage);
                }
            }
            else if (option == "Sol·licitud de tràmit de conciliació")
            {
                // A Guid parameter takes priority, then a string in parameter2, and otherwise a
                // blank form. Only NavigateToPage and Back forward parameter2, so PushPage can
                // reach only the Guid and blank cases.
                if (parameter == null)
                {
                    if (parameter2 == null)
                    {
                        return new TramitConciliacioFormPage(fromPage);
                    }
                    else
                    {
                        return new TramitConciliacioFormPage((string)parameter2, fromPage);
                    }
                }
                else
                {
                    return new TramitConciliacioFormPage((Guid)parameter, fromPage);
                }
            }

            else if (option == "Informació sobre el tràmit")
            {
                return new TramitInfoPage((TipusTramitWithDescription)parameter);
            }
            else if (option == "Detall de tràmit")
            {
                return new TramitDetailPage((Guid)parameter, fromPage);
            }
            else if (option == "Detall de tràmit: sol·licitud de certificats o documentació")
            {
                return new TramitCertDocDetailPage((Guid)parameter, fromPage);
            }
            else if (option == "Detall de tràmit: enviament de justificants")
            {
                return new TramitEnvJustDetailPage((Guid)parameter, fromPage);
            }
            else if (option == "Detall de tràmit: passi empleat o familiar")
            {
                return new TramitPassiEmpDetailPage((Guid)parameter, fromPage);
            }
            else if (option == "Detall de tràmit: petició d'ulleres")
            {
                return new TramitUlleresDetailPage((Guid)parameter, fromPage);
            }
            else if (option == "Detall de tràmit: permís matrimonial")
            {
                return new TramitPermMatDetailPage((Guid)parameter, fromPage);
            }
            else if (option == "Detall de tràmit: avançament de nòmina")
            {
                return new TramitAvaNomDetailPage((Guid)parameter, fromPage);
            }
            else if (option == "Detall de tràmit: conciliació")
            {
                return new TramitConciliacioDetailPage((Guid)parameter, fromPage);
            }
            else if (option == "Relator")
            {
                // Chooses the tablet or phone detail page by device idiom, and both take the same
                // Guid and origin.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    return new TabletRelatorDetailPage((Guid)parameter, fromPage);
                }
                return new PhoneRelatorDetailPage((Guid)parameter, fromPage);
            }
            else if (option == "Formació")
            {
                // These five options share DadesPage and differ only in the TipusDadesViewModel
                // value passed in.
                return new DadesPage(TipusDadesViewModel.Formacio);
            }
            else if (option == "Certificat desplaçament")
            {
                return new DadesPage(TipusDadesViewModel.CertificatDesplacament);
            }
            else if (option == "Resultats COVID-19")
            {
                return new DadesPage(TipusDadesViewModel.ResultatsCOVID19);
            }
            else if (option == "Albarà uniformitat")
            {
                return new DadesPage(TipusDadesViewModel.AlbaraUniformitat);
            }
            else if (option == "Confirmació dades IRPF")
            {
                return new DadesPage(TipusDadesViewModel.IRPF);
            }
            else if (option == "Tràmits històric")
            {
                return new TramitsHistoricPage();
            }
            else if (option == "Tràmits")
            {
                return new TramitsPendentsPage();
            }
            else if (option == "Detall de notificació")
            {
                return new NotificationDetailPage((NotificationDetailOptions)parameter);
            }
            else if (option == "Detall de avís")
            {
                return new AvisDetailPage((AvisDetailOptions)parameter);
            }
            else if (option == "Detall de guàrdia")
            {
                return new GuardiaDetailPage((Guid)parameter);
            }
            else if (option == "Recuperació de contrasenya")
            {
                return new RecoverPasswordPage() { };
            }
            else if (option == "Pràctiques")
            {
                // All practice-tracking pages, including those matched against Constants values
                // below, take a SeguimentPractiquesFilter parameter.
                return new PractiquesPage((SeguimentPractiquesFilter)parameter);
            }
            else if (option == Constants.DetallPractica)
            {
                return new PracticaDetailPage((SeguimentPractiquesFilter)parameter);
            }
            else if (option == Constants.EvaluaPractica)
            {
                return new EvaluaPracticaPage((SeguimentPractiquesFilter)parameter);
            }
            else if (option == Constants.NovaPractica)
            {
                return new NovaPracticaPage((SeguimentPractiquesFilter)parameter);
            }
            else if (option == Constants.ValidaPractica)
            {
                return new ValidaPracticaPage((SeguimentPractiquesFilter)parameter);
            }
            else if (option == Constants.AnularPractica)
            {
                return new AnularPracticaPage((SeguimentPractiquesFilter)parameter);
            }
            else if (option == "Distribució d’hores")
            {
                return new DistribucioHoresPage();
            }
            else { return null; }
        }
        /// <summary>
        /// Clears the tokens and the hidden-menu list before showing the login page. The history
        /// stack is not cleared here. The next NavigateToMainPage resets it, but
        /// NavigateToMasterDetailPage pushes onto whatever remains.
        /// </summary>
        public void SignOut()
        {
            Store.AccessToken = null;
            Store.RefreshToken = null;
            Store.HideMenuOptions = null;
            Application.Current.MainPage = new LoginPage();
        }

        /// <summary>
        /// This and the root swaps below neither record a state nor clear the history. Once they
        /// run, the MainPage getter's cast no longer holds until a master-detail page is the root
        /// again.
        /// </summary>
        public void NavigateToLoginPage()
        {
            Application.Current.MainPage = new LoginPage();
        }

        public void NavigateToConfigPage()
        {
            Application.Current.MainPage = new ConfigurationPage(true);
        }

        public void NavigateToRecoverPasswordPage()
        {
            Application.Current.MainPage = new RecoverPasswordPage(true) { };
        }

        public void NavigateToChangePasswordPage(string domain, string username, bool hasConfig)
        {
            Application.Current.MainPage = new ChangePasswordPage(domain, username, hasConfig);
        }

        /// <summary>
        /// Runs from NavigateToMainPage and NavigateToPage before the new content is shown. In this
        /// class it is the only place that sets the menu back to default after a popover.
        /// </summary>
        private void DiscardPopOverIfTablet(string option)
        {
            // Leaving for the notices list while a tablet shows a full-screen notice detail
            // restores the default layout and pops that detail, so it does not stay over the list.
            if (Device.Idiom == TargetIdiom.Tablet && MainPage.MasterBehavior == MasterBehavior.Popover && option == Constants.Avisos)
            {
                MainPage.MasterBehavior = MasterBehavior.Default;
                MainPage.PopAsync();
            }
        }

        /// <summary>
        /// The &amp;&amp; chain stops at the first false test, so the parameter is only cast to
        /// AvisDetailOptions for notice-detail options. A null parameter there throws on
        /// IsFullScreen, and PushPage's catch absorbs it.
        /// </summary>
        private void PopAsyncIfRequired(string option, string fromPage, object parameter)
        {
            // Only a full-screen notice detail opened from another notice detail, on a tablet with
            // the menu as a popover, pops the previous detail before the new one is pushed.
            if (option == "Detall de avís" && ((AvisDetailOptions)parameter).IsFullScreen && Device.Idiom == TargetIdiom.Tablet && MainPage.MasterBehavior == MasterBehavior.Popover && fromPage == "Detall de avís")
            {
                MainPage.PopAsync();
            }
        }

        /// <summary>
        /// For a full-screen notice detail on a tablet, the menu becomes a popover. It stays that
        /// way until a later navigation to Constants.Avisos passes through DiscardPopOverIfTablet.
        /// As in PopAsyncIfRequired, the cast is only reached for notice-detail options.
        /// </summary>
        private void SetPageAsPopOverForDetallAvisInTablets(string option, object parameter)
        {
            if (option == "Detall de avís" && ((AvisDetailOptions)parameter).IsFullScreen && Device.Idiom == TargetIdiom.Tablet)
            {
                MainPage.MasterBehavior = MasterBehavior.Popover;
            }
        }
    }
}
