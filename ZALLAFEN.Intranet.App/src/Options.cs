/*
 * Builds the app's menu for the running device: Items picks a phone or tablet list from
 * Device.Idiom, and each list is built by a MenuPagesDictionary seeded with the options to hide,
 * then filled one entry at a time in display order. Calls add top-level entries, group headers,
 * and sub-options under a named group. The finished dictionary maps each menu view model to a page
 * type. The phone and tablet lists are the same except for the Relator page, and two small helpers
 * create a bare menu view model and test whether an option is in a hide list.
 */
using ZALLAFEN.Intranet.App.Models.Menu;
using ZALLAFEN.Intranet.App.ViewModels;
using ZALLAFEN.Intranet.App.Pages;
using ZALLAFEN.Intranet.App.Pages.Phone;
using ZALLAFEN.Intranet.App.Pages.SeguimentPractiques;
using ZALLAFEN.Intranet.App.Pages.Tablet;
using ZALLAFEN.Intranet.App.Pages.Teempo;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;

namespace ZALLAFEN.Intranet.App
{
    public partial class Options
    {
        /// <summary>
        /// Returns a newly built dictionary on each call. The hideOptions sequence is passed
        /// unchanged to the builder for the chosen idiom.
        /// </summary>
        public static Dictionary<MenuOptionViewModel, Type> Items(IEnumerable<MenuOption> hideOptions)
        {
            // Only Phone and Tablet get their own branch.
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return ItemsPhone(hideOptions);

                case TargetIdiom.Tablet:
                    return ItemsTablet(hideOptions);

                // Any other idiom, such as Desktop, gets the phone menu.
                default:
                    return ItemsPhone(hideOptions);
            }
        }

        #region Private methods.

        /// <summary>
        /// The entries added here match ItemsTablet except for the Relator sub-option, so a menu
        /// change usually has to be made in both methods.
        /// </summary>
        private static Dictionary<MenuOptionViewModel, Type> ItemsPhone(IEnumerable<MenuOption> hideOptions)
        {
            // The builder receives the hide list before any entry is added, and its Items property
            // is read only once all calls are done.
            MenuPagesDictionary builder = new MenuPagesDictionary(hideOptions);

            // Generic overloads attach a page type to the entry, while the non-generic calls, such
            // as the group headers and the browser-icon links, pass none.
            builder.AddOption<NewsListPage>(MenuOption.Noticies, "Notícies", "ic_noticies.png");

            // A group header has no page of its own. The sub-options that follow name it by its
            // label, repeated word for word as their last argument.
            builder.AddGroupOption(MenuOption.LesMevesDades, "Les meves dades", "ic_mevesdades.png");
            // Icons come either from Icons constants or from literal image file names, and the two
            // forms are mixed freely across entries.
            builder.AddSubOption(MenuOption.CertificatDesplacament, "Certificat desplaçament", Icons.CERTIFICAT_DESPLACAMENT, "Les meves dades");
            builder.AddSubOption(MenuOption.ResultatsCOVID19, "Resultats COVID-19", Icons.RESULTATS_COVID19, "Les meves dades");
            builder.AddSubOption<DadesPage>(MenuOption.Dades, "Dades personals", "ic_dadespersonals.png", "Les meves dades");
            builder.AddSubOption<NominesPage>(MenuOption.Nomines, "Nòmines i retencions", "ic_nomines.png", "Les meves dades");
            builder.AddSubOption(MenuOption.IRPF, "Confirmació dades IRPF", Icons.IRPF, "Les meves dades");
            builder.AddSubOption<TornsPage>(MenuOption.Torns, "Torns", "ic_torn.png", "Les meves dades");

            // Hores treballades and Distribució d’hores open different pages under separate
            // options.
            builder.AddSubOption<HoresTreballadesPage>(MenuOption.HoresTreballades, "Hores treballades", Icons.HORES_TREBALLADES, "Les meves dades");
            // This entry shares its icon with the one above and is keyed by its own option,
            // DistribucioHores.
            builder.AddSubOption<DistribucioHoresPage>(MenuOption.DistribucioHores, "Distribució d’hores", Icons.HORES_TREBALLADES, "Les meves dades");
            builder.AddSubOption(MenuOption.Formacio, "Formació", "ic_formacio_menu.png", "Les meves dades");
            // Marcades and Vacances take their labels from Constants rather than literals, so
            // those texts are edited there.
            builder.AddSubOption<MarcadesPage>(MenuOption.Marcades, Constants.Marcades, Icons.MARCADES, "Les meves dades");
            builder.AddSubOption<VacancesPage>(MenuOption.Vacances, Constants.Vacances, Icons.VACANCES, "Les meves dades");
            builder.AddSubOption(MenuOption.AlbaraUniformitat, "Albarà uniformitat", Icons.ALBARA_UNIFORMITAT, "Les meves dades");

            // The second group collects tools. Its sub-options repeat the label "Les meves eines"
            // exactly as given here.
            builder.AddGroupOption(MenuOption.LesMevesEines, "Les meves eines", "ic_eines.png");
            // Both Teempo-keyed sub-options, this one and the next, are registered under
            // MenuOption.Teempo. They differ only in label and page type.
            builder.AddSubOption<TeempoPage>(MenuOption.Teempo, "Temps", Icons.TEEMPO, "Les meves eines");
            builder.AddSubOption<TreballNoPresencialPage>(MenuOption.Teempo, "Seg. treball no presencial", Icons.TEEMPO, "Les meves eines");
            builder.AddSubOption<GuardiesListPage>(MenuOption.Guardies, "Guàrdies", "ic_guardies.png", "Les meves eines");
            // The phone list uses PhoneRelatorListPage here, and this is the only entry that
            // differs from the tablet list.
            builder.AddSubOption<PhoneRelatorListPage>(MenuOption.Relator, "Relator", "ic_relator.png", "Les meves eines");
            builder.AddSubOption<DocumentacioPage>(MenuOption.Documentacio, "Documentació", "ic_cliporange.png", "Les meves eines");
            builder.AddSubOption(MenuOption.PlaAccessos, "Pla d'Accessos", Icons.PLAACCES, "Les meves eines");
            builder.AddSubOption(MenuOption.SignaturaDigital, "Signatura digital", "ic_browser.png", "Les meves eines");
            builder.AddSubOption(MenuOption.SapFiori, "SAP Fiori", "ic_browser.png", "Les meves eines");
            builder.AddSubOption<CursosTabbedPage>(MenuOption.SeguimentPractiques, "Seguiment pràctiques", Icons.SEGUIMENT_PRACTIQUES, "Les meves eines");
            // The corporate mail entry is a top-level option added with AddOption, not a member of
            // the tools group above it.
            builder.AddOption(MenuOption.CorreuCorporatiu, "Correu corporatiu", Icons.CORREU);

            // From here on, every entry is top-level. Several use the generic browser icon and
            // carry no page type.
            builder.AddOption(MenuOption.RetribucioFlexible, "ZALLAFEN FLEX", "ic_browser.png");
            builder.AddOption<DirectoriListPage>(MenuOption.Directori, "Directori telefònic", "ic_directori.png");
            builder.AddOption<TramitsPage>(MenuOption.Tramits, "Tràmits", "ic_tramits.png");
            builder.AddOption<NotificacionsPage>(MenuOption.Notificacions, "Notificacions", "ic_notificacions.png");
            builder.AddOption<AvisosPage>(MenuOption.Avisos, Constants.Avisos, Icons.AVISOS);
            builder.AddOption<EnquestesPage>(MenuOption.Enquestes, "Participa", Icons.ENQUESTA);
            builder.AddOption(MenuOption.TiMnnova, "TiMnnova", "ic_browser.png");
            builder.AddOption(MenuOption.EnquestaAbsentisme, "Enquesta Absentisme", "ic_browser.png");
            builder.AddOption<ConfigurationPage>(MenuOption.Configuracio, "Configuració", "ic_config.png");
            // Desconnectar is added last with no page type.
            builder.AddOption(MenuOption.Sortir, "Desconnectar", "ic_sortir.png");

            // Holds every entry added above, subject to whatever the builder did with the hide
            // list given to its constructor.
            return builder.Items;
        }

        /// <summary>
        /// Same call sequence as ItemsPhone, with TabletRelatorListPage swapped in for the Relator
        /// sub-option.
        /// </summary>
        private static Dictionary<MenuOptionViewModel, Type> ItemsTablet(IEnumerable<MenuOption> hideOptions)
        {
            MenuPagesDictionary builder = new MenuPagesDictionary(hideOptions);

            builder.AddOption<NewsListPage>(MenuOption.Noticies, "Notícies", "ic_noticies.png");

            builder.AddGroupOption(MenuOption.LesMevesDades, "Les meves dades", "ic_mevesdades.png");
            builder.AddSubOption(MenuOption.CertificatDesplacament, "Certificat desplaçament", Icons.CERTIFICAT_DESPLACAMENT, "Les meves dades");
            builder.AddSubOption(MenuOption.ResultatsCOVID19, "Resultats COVID-19", Icons.RESULTATS_COVID19, "Les meves dades");
            builder.AddSubOption<DadesPage>(MenuOption.Dades, "Dades personals", "ic_dadespersonals.png", "Les meves dades");
            builder.AddSubOption<NominesPage>(MenuOption.Nomines, "Nòmines i retencions", "ic_nomines.png", "Les meves dades");
            builder.AddSubOption(MenuOption.IRPF, "Confirmació dades IRPF", Icons.IRPF, "Les meves dades");
            builder.AddSubOption<TornsPage>(MenuOption.Torns, "Torns", "ic_torn.png", "Les meves dades");

            builder.AddSubOption<HoresTreballadesPage>(MenuOption.HoresTreballades, "Hores treballades", Icons.HORES_TREBALLADES, "Les meves dades");
            builder.AddSubOption<DistribucioHoresPage>(MenuOption.DistribucioHores, "Distribució d’hores", Icons.HORES_TREBALLADES, "Les meves dades");
            builder.AddSubOption(MenuOption.Formacio, "Formació", "ic_formacio_menu.png", "Les meves dades");
            builder.AddSubOption<MarcadesPage>(MenuOption.Marcades, Constants.Marcades, Icons.MARCADES, "Les meves dades");
            builder.AddSubOption<VacancesPage>(MenuOption.Vacances, Constants.Vacances, Icons.VACANCES, "Les meves dades");
            builder.AddSubOption(MenuOption.AlbaraUniformitat, "Albarà uniformitat", Icons.ALBARA_UNIFORMITAT, "Les meves dades");

            builder.AddGroupOption(MenuOption.LesMevesEines, "Les meves eines", "ic_eines.png");
            builder.AddSubOption<TeempoPage>(MenuOption.Teempo, "Temps", Icons.TEEMPO, "Les meves eines");
            builder.AddSubOption<TreballNoPresencialPage>(MenuOption.Teempo, "Seg. treball no presencial", Icons.TEEMPO, "Les meves eines");
            builder.AddSubOption<GuardiesListPage>(MenuOption.Guardies, "Guàrdies", "ic_guardies.png", "Les meves eines");
            // The tablet-specific Relator list page replaces the phone version used in ItemsPhone.
            builder.AddSubOption<TabletRelatorListPage>(MenuOption.Relator, "Relator", "ic_relator.png", "Les meves eines");
            builder.AddSubOption<DocumentacioPage>(MenuOption.Documentacio, "Documentació", "ic_cliporange.png", "Les meves eines");
            builder.AddSubOption(MenuOption.PlaAccessos, "Pla d'Accessos", Icons.PLAACCES, "Les meves eines");
            builder.AddSubOption(MenuOption.SignaturaDigital, "Signatura digital", "ic_browser.png", "Les meves eines");
            builder.AddSubOption(MenuOption.SapFiori, "SAP Fiori", "ic_browser.png", "Les meves eines");
            builder.AddSubOption<CursosTabbedPage>(MenuOption.SeguimentPractiques, "Seguiment pràctiques", Icons.SEGUIMENT_PRACTIQUES, "Les meves eines");
            builder.AddOption(MenuOption.CorreuCorporatiu, "Correu corporatiu", Icons.CORREU);

            builder.AddOption(MenuOption.RetribucioFlexible, "ZALLAFEN FLEX", "ic_browser.png");
            builder.AddOption<DirectoriListPage>(MenuOption.Directori, "Directori telefònic", "ic_directori.png");
            builder.AddOption<TramitsPage>(MenuOption.Tramits, "Tràmits", "ic_tramits.png");
            builder.AddOption<NotificacionsPage>(MenuOption.Notificacions, "Notificacions", "ic_notificacions.png");
            builder.AddOption<AvisosPage>(MenuOption.Avisos, Constants.Avisos, Icons.AVISOS);
            builder.AddOption<EnquestesPage>(MenuOption.Enquestes, "Participa", Icons.ENQUESTA);
            builder.AddOption(MenuOption.TiMnnova, "TiMnnova", "ic_browser.png");
            builder.AddOption(MenuOption.EnquestaAbsentisme, "Enquesta Absentisme", "ic_browser.png");
            builder.AddOption<ConfigurationPage>(MenuOption.Configuracio, "Configuració", "ic_config.png");
            builder.AddOption(MenuOption.Sortir, "Desconnectar", "ic_sortir.png");

            return builder.Items;
        }

        /// <summary>
        /// Sets only Name and Icon on a new view model. Any other properties stay at their
        /// defaults.
        /// </summary>
        private static MenuOptionViewModel NewMenuOption(string name, string icon)
        {
            return new MenuOptionViewModel { Name = name, Icon = icon };
        }

        /// <summary>
        /// Tests membership by enum equality, so duplicates in hideOptions make no difference. An
        /// empty sequence yields false.
        /// </summary>
        private static bool IsContained(MenuOption option, IEnumerable<MenuOption> hideOptions)
        {
            // Any stops at the first match. A null hideOptions makes Any throw
            // ArgumentNullException.
            return hideOptions.Any(o => o == option);
        }

        #endregion
    }
}
