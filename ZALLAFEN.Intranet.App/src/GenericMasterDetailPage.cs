/*
 * Builds a master-detail shell whose menu lists the keys of a dictionary that maps menu options to
 * page types, and whose detail is a NavigationPage wrapping the chosen page. Pages are created by
 * reflection on first use and cached by option name, so later selections reuse the same instance.
 * Pages must be set before the menu is built and the default option selected, since both read
 * Options. Selecting a group option toggles menu entries instead of navigating.
 */
using ZALLAFEN.Intranet.App.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    public class GenericMasterDetailPage : MasterDetailPage
    {
        public EventHandler<SelectedItemChangedEventArgs> MenuItemSelectedEventHandler { get; internal set; }

        /// <summary>
        /// This cast relies on Detail always being a NavigationPage, which every assignment in this
        /// class ensures.
        /// </summary>
        NavigationPage NavigationDetail { get { return (NavigationPage)base.Detail; } }

        public Dictionary<MenuOptionViewModel, Type> Pages { get; set; }

        public IEnumerable<MenuOptionViewModel> Options
        {
            get
            {
                return Pages.Select((KeyValuePair<MenuOptionViewModel, Type> option) => option.Key);
            }
        }

        public MenuPage Menu
        {
            get
            {
                return (MenuPage)base.Master;
            }
        }

        /// <summary>
        /// The cache is keyed by option Name and is created in SelectDefaultOption, so NavigateTo
        /// and Remove need the constructor to have run.
        /// </summary>
        Dictionary<string, Page> PageCache { get; set; }

        public Page CurrentPage
        {
            get
            {
                return NavigationDetail.Navigation.NavigationStack.LastOrDefault();
            }
        }

        public GenericMasterDetailPage(Dictionary<MenuOptionViewModel, Type> options, string selectedOptionName)
        {
            this.Pages = options;
            this.Master = new MenuPage(Options);

            // If no option has this name, selectedOption is null and SelectDefaultOption throws on
            // option.Name.
            var selectedOption = Options.Where(option => option.Name == selectedOptionName).FirstOrDefault();
            SelectDefaultOption(selectedOption);

            this.MenuItemSelectedEventHandler = (object sender, SelectedItemChangedEventArgs e) =>
            {

                MenuOptionViewModel selectedOptionAsMenuOptionViewModel = e.SelectedItem as MenuOptionViewModel;
                if (selectedOptionAsMenuOptionViewModel != null)
                {
                    if (selectedOptionAsMenuOptionViewModel.IsGroup)
                    {
                        Menu.MenuViewModel.ShowOrHideMenuOptions(selectedOptionAsMenuOptionViewModel.Name);
                    }
                    else
                    {
                        this.NavigateTo(selectedOptionAsMenuOptionViewModel.Name);
                    }
                }
            };
            Menu.Items.ItemSelected += MenuItemSelectedEventHandler;
        }

        void SelectDefaultOption(MenuOptionViewModel option)
        {
            this.PageCache = new Dictionary<string, Page>();

            this.PageCache[option.Name] = CreatePage(option.Name);
            this.Detail = new NavigationPage(PageCache[option.Name]);
        }

        public void NavigateTo(string option)
        {
            if (option == null) return;
            if (!PageCache.ContainsKey(option))
            {
                PageCache[option] = CreatePage(option);
            }

            this.Detail = new NavigationPage(PageCache[option]);
            // Clearing the selection lets the same item raise ItemSelected again, and setting
            // IsPresented to false hides the menu.
            Menu.Items.SelectedItem = null;
            this.IsPresented = false;
        }

        public void Remove(string option)
        {
            if (PageCache.ContainsKey(option))
            {
                PageCache.Remove(option);
                // The cached page is replaced with a new instance, so the next NavigateTo shows a
                // fresh page.
                PageCache[option] = CreatePage(option);
            }
        }

        public void NavigateTo(Page page)
        {
            this.Detail = new NavigationPage(page);
            Menu.Items.SelectedItem = null;
            this.IsPresented = false;
        }

        public void PushAsync(Page page)
        {
            NavigationDetail.PushAsync(page, false);
        }

        public void PopAsync()
        {
            NavigationDetail.PopAsync(false);
        }

        Page CreatePage(string key)
        {
            // Pages is keyed by view model, so the name is mapped back to its option first; an
            // unknown name gives null and the Pages lookup throws.
            var option = Options.Where(o => o.Name == key).FirstOrDefault();

            var page = (Page)Activator.CreateInstance(Pages[option]);
            page.Title = key == "Seguiment pràctiques" ? "Cursos".ToUpper() : key.ToUpper();

            return page;
        }
    }
}
