/*
 * Collects menu entries together with the page type each one opens, skipping any option found in
 * the hide list. Every public Add method goes through one private Add. That method builds the
 * entry with NewMenuOption, marks it as a group, a sub entry or a plain entry, and stores it with
 * its page type. The page type is null for entries that open no page. Sub entries start hidden and
 * keep the name of their group.
 */
using System;
using System.Collections.Generic;
using ZALLAFEN.Intranet.App.Models.Menu;
using ZALLAFEN.Intranet.App.ViewModels;

namespace ZALLAFEN.Intranet.App
{
    public partial class Options
    {
        /// <summary>
        /// Builds the menu in the order its entries are added, leaving out the options to hide.
        /// Groups and top-level entries start visible; sub options show when their group opens.
        /// </summary>
        private class MenuPagesDictionary
        {
            /// <summary>
            /// Stored as given, and checked through IsContained on every add.
            /// </summary>
            private readonly IEnumerable<MenuOption> hideOptions;

            /// <summary>
            /// A null value marks an entry that opens no page, such as a group or an option added
            /// without TPage.
            /// </summary>
            public Dictionary<MenuOptionViewModel, Type> Items { get; } = new Dictionary<MenuOptionViewModel, Type>();

            public MenuPagesDictionary(IEnumerable<MenuOption> hideOptions)
            {
                this.hideOptions = hideOptions;
            }

            public void AddOption<TPage>(MenuOption option, string name, string icon) => Add(option, name, icon, typeof(TPage), false, false, null);

            public void AddOption(MenuOption option, string name, string icon) => Add(option, name, icon, null, false, false, null);

            public void AddGroupOption(MenuOption option, string name, string icon) => Add(option, name, icon, null, true, false, null);

            public void AddSubOption<TPage>(MenuOption option, string name, string icon, string group) => Add(option, name, icon, typeof(TPage), false, true, group);

            public void AddSubOption(MenuOption option, string name, string icon, string group) => Add(option, name, icon, null, false, true, group);

            private void Add(MenuOption option, string name, string icon, Type page, bool isGroup, bool isSubMenu, string group)
            {
                // A hidden group does not hide its sub options; each sub option is checked against
                // the list on its own.
                if (IsContained(option, hideOptions))
                    return;

                var menuOption = NewMenuOption(name, icon);
                menuOption.IsGroup = isGroup;
                menuOption.IsSubMenu = isSubMenu;
                menuOption.Group = group;
                // For example, AddSubOption(option, name, icon, "G") gives IsSubMenu true, Visible
                // false and Group "G", while AddGroupOption gives IsGroup true and Visible true.
                menuOption.Visible = !isSubMenu;
                Items.Add(menuOption, page);
            }
        }
    }
}
