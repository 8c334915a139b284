// Stands in for the phone: its screen. Walks the visible pages and prints what a phone would
// draw, as lines of text; list rows are made through the list's own item templates, and the list
// is told which rows appeared, as a phone's list does when it shows them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>One thing on the screen: a view, a toolbar item or a list row.</summary>
    public sealed class Node
    {
        public Element Element;
        public string Kind, Name, Text, Line;
        public Page Page;
        public Node List;          // the list this row or its content belongs to
        public int Index = -1;     // the row's number in its list
        public object Item;        // the row's item
        public int Group, InGroup; // a ListView row's place
        public bool InRow;         // printed as part of its row's line
        public Node Row;           // the row that holds it
    }

    public partial class PhoneHost
    {
        readonly ConditionalWeakTable<object, HashSet<object>> appeared = new ConditionalWeakTable<object, HashSet<object>>();
        readonly ConditionalWeakTable<object, Dictionary<object, View>> itemViews = new ConditionalWeakTable<object, Dictionary<object, View>>();
        readonly Dictionary<object, string> xNames = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
        static readonly FieldInfo namesField = typeof(NameScope).GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>The pages that are on the screen, outermost first (modal on top of the main page).</summary>
        internal List<Page> VisiblePages()
        {
            var pages = new List<Page>();
            var app = Application.Current;
            if (app?.MainPage == null) return pages;
            var modal = app.MainPage.Navigation.ModalStack;
            Add(modal.Count > 0 ? modal[modal.Count - 1] : app.MainPage);
            return pages;

            void Add(Page page)
            {
                if (page == null) return;
                pages.Add(page);
                switch (page)
                {
                    case NavigationPage nav: Add(nav.CurrentPage); break;
                    case FlyoutPage flyout:
                        if (flyout.IsPresented || ((IFlyoutPageController)flyout).ShouldShowSplitMode) Add(flyout.Flyout);
                        Add(flyout.Detail);
                        break;
                    case TabbedPage tabs: Add(tabs.CurrentPage); break;
                    case CarouselPage carousel: Add(carousel.CurrentPage); break;
                }
            }
        }

        /// <summary>Everything on the screen. With <paramref name="appear"/> the lists are told which
        /// rows appeared; the returned flag says whether any new row did.</summary>
        internal List<Node> Walk(bool appear, out bool newRows)
        {
            var nodes = new List<Node>();
            var shownRows = new List<Action>();
            xNames.Clear();
            foreach (var page in VisiblePages())
            {
                if (page is NavigationPage || page is FlyoutPage || page is MultiPage<Page>) continue;
                var title = string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title;
                Collect(page);
                nodes.Add(new Node { Element = page, Page = page, Kind = "page", Text = title, Line = "== " + title + (page.IsBusy ? " [busy]" : "") + " ==" });
                var toolbar = new List<Node>();
                for (Element p = page; p != null; p = p.Parent)
                    if (p is Page owner)
                        foreach (var item in owner.ToolbarItems)
                            toolbar.Add(new Node { Element = item, Page = page, Kind = "toolbar", Name = NameOf(item), Text = item.Text, InRow = true,
                                Line = (item.Text ?? NameOf(item) ?? Source(item.IconImageSource)) + (item.IsEnabled ? "" : " (disabled)") });
                if (toolbar.Count > 0)
                {
                    nodes.Add(new Node { Page = page, Kind = "toolbarline", Line = "[toolbar " + string.Join(" | ", toolbar.Select(t => t.Line)) + "]" });
                    nodes.AddRange(toolbar);
                }
                var content = (page as ContentPage)?.Content ?? (Element)(page as TemplatedPage);
                if (content != null && content != page) Visit(content, page, nodes, null, shownRows);
                else foreach (var child in ((IElementController)page).LogicalChildren) Visit(child, page, nodes, null, shownRows);
            }
            newRows = shownRows.Count > 0;
            if (appear) foreach (var show in shownRows) show();
            return nodes;
        }

        internal string Render(List<Node> nodes) =>
            string.Join("\n", nodes.Where(n => !n.InRow && n.Line != null).Select(n => n.Index >= 0 ? "  " + n.Line : n.Line));

        void Collect(Element e)
        {
            if (NameScope.GetNameScope(e) is NameScope scope && namesField?.GetValue(scope) is Dictionary<string, object> names)
                foreach (var kv in names) xNames.TryAdd(kv.Value, kv.Key);
        }

        internal string NameOf(Element e)
        {
            if (!string.IsNullOrEmpty(e.AutomationId)) return e.AutomationId;
            if (xNames.TryGetValue(e, out var name)) return name;
            return string.IsNullOrEmpty(e.StyleId) ? null : e.StyleId;
        }

        static string Source(ImageSource source) => source switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            FontImageSource g => g.Glyph,
            null => null,
            _ => source.GetType().Name,
        };

        static string Quote(string s) => s == null ? "" : s.Replace("\r", "").Replace("\n", " / ");

        void Visit(Element e, Page page, List<Node> nodes, Node row, List<Action> shownRows)
        {
            if (e == null || e is VisualElement ve && !ve.IsVisible) return;
            Collect(e);
            var name = NameOf(e);
            Node Add(string kind, string text, string line)
            {
                var n = new Node { Element = e, Page = page, Kind = kind, Name = name, Text = text, Line = line, List = row?.List, Row = row, InRow = row != null };
                nodes.Add(n);
                return n;
            }
            string off = e is VisualElement v && !v.IsEnabled ? " (disabled)" : "";
            switch (e)
            {
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(text)) Add("label", text, Quote(text));
                    return;
                case Button button:
                    Add("button", button.Text, "[button " + (button.Text ?? name ?? Source(button.ImageSource)) + "]" + off);
                    return;
                case ImageButton imageButton:
                    Add("button", null, "[button " + (name ?? Source(imageButton.Source)) + "]" + off);
                    return;
                case Entry _: case Editor _: case SearchBar _:
                    var input = (InputView)e;
                    var value = input.Text ?? "";
                    if (e is Entry entry && entry.IsPassword) value = new string('*', value.Length);
                    var placeholder = (e as Entry)?.Placeholder ?? (e as Editor)?.Placeholder ?? (e as SearchBar)?.Placeholder;
                    var label2 = name != null && !string.IsNullOrEmpty(placeholder) ? name + " \"" + placeholder + "\"" : name ?? placeholder ?? "";
                    Add("entry", input.Text, "[" + (e is Editor ? "editor" : "entry") + " " + label2 + ": " + Quote(value) + "]" + (input.IsReadOnly ? " (read-only)" : "") + off).Text = placeholder;
                    return;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    Add("picker", picker.Title, "[picker " + (name ?? picker.Title) + ": " + selected + " | " + string.Join(", ", picker.Items) + "]" + off);
                    return;
                case DatePicker date:
                    Add("date", null, "[date " + name + ": " + date.Date.ToString("yyyy-MM-dd") + "]" + off);
                    return;
                case TimePicker time:
                    Add("time", null, "[time " + name + ": " + time.Time.ToString(@"hh\:mm") + "]" + off);
                    return;
                case Switch sw:
                    Add("switch", null, "[switch " + name + ": " + (sw.IsToggled ? "on" : "off") + "]" + off);
                    return;
                case CheckBox check:
                    Add("switch", null, "[check " + name + ": " + (check.IsChecked ? "on" : "off") + "]" + off);
                    return;
                case Image image:
                    var src = Source(image.Source);
                    if (src != null) Add("image", src, "[image " + src + "]");
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning) Add("busy", null, "[busy]");
                    return;
                case WebView web:
                    var ws = web.Source is UrlWebViewSource u ? u.Url : web.Source is HtmlWebViewSource h ? "html: " + Quote(h.Html) : "";
                    Add("web", ws, "[web " + ws + "]");
                    return;
                case TextCell textCell:
                    Add("label", textCell.Text, Quote(string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(s => !string.IsNullOrEmpty(s)))));
                    return;
                case SwitchCell switchCell:
                    Add("switch", switchCell.Text, "[switch " + (name ?? switchCell.Text) + ": " + (switchCell.On ? "on" : "off") + "]");
                    return;
                case EntryCell entryCell:
                    Add("entry", entryCell.Label, "[entry " + (name ?? entryCell.Label ?? entryCell.Placeholder) + ": " + Quote(entryCell.Text) + "]");
                    return;
                case ViewCell viewCell:
                    Visit(viewCell.View, page, nodes, row, shownRows);
                    return;
                case ListView list:
                    VisitListView(list, name, page, nodes, shownRows);
                    return;
                case ItemsView items:
                    VisitItemsView(items, name, page, nodes, shownRows);
                    return;
                case Layout layout when BindableLayout.GetItemsSource(layout) != null || e.GetType().GetProperty("ItemsSource") != null:
                    var rep = Add("list", null, "[list" + (name == null ? "" : " " + name) + "]");
                    int i = 0;
                    foreach (var child in ((IElementController)layout).LogicalChildren)
                        if (!(child is VisualElement cv && !cv.IsVisible))
                            VisitRow(rep, i++, child.BindingContext, child, page, nodes, shownRows, null);
                    return;
            }
            foreach (var child in ((IElementController)e).LogicalChildren.ToList()) Visit(child, page, nodes, row, shownRows);
        }

        void VisitListView(ListView list, string name, Page page, List<Node> nodes, List<Action> shownRows)
        {
            var head = new Node { Element = list, Page = page, Kind = "list", Name = name, Line = "[list" + (name == null ? "" : " " + name) + "]" + (list.IsRefreshing ? " [refreshing]" : "") };
            nodes.Add(head);
            if (list.Header is View header) Visit(header, page, nodes, null, shownRows);
            else if (list.Header is string headerText) nodes.Add(new Node { Page = page, Kind = "label", Text = headerText, Line = headerText });
            var items = list.TemplatedItems;
            int index = 0;
            void Row(Cell cell, int group, int inGroup)
            {
                VisitRow(head, index++, cell.BindingContext, cell, page, nodes, shownRows, row => { row.Group = group; row.InGroup = inGroup; }, () =>
                {
                    cell.SendAppearing();
                    list.SendCellAppearing(cell);
                });
            }
            if (list.IsGroupingEnabled)
                for (int g = 0; g < items.Count; g++)
                {
                    var group = ((ITemplatedItemsList<Cell>)items).GetGroup(g);
                    if (group.HeaderContent is Cell headerCell)
                    {
                        var sub = new List<Node>();
                        Visit(headerCell, page, sub, new Node { List = head }, shownRows);
                        nodes.Add(new Node { Page = page, Kind = "group", Line = "-- " + string.Join(" | ", sub.Select(s => s.Line)) + " --" });
                        nodes.AddRange(sub);
                    }
                    for (int r = 0; r < group.Count; r++) Row(group[r], g, r);
                }
            else
                for (int r = 0; r < items.Count; r++) Row(items[r], 0, r);
            if (list.Footer is View footer) Visit(footer, page, nodes, null, shownRows);
        }

        void VisitItemsView(ItemsView view, string name, Page page, List<Node> nodes, List<Action> shownRows)
        {
            var head = new Node { Element = view, Page = page, Kind = "list", Name = name, Line = "[list" + (name == null ? "" : " " + name) + "]" };
            nodes.Add(head);
            var template = (view as StructuredItemsView)?.Header is View header ? header : null;
            if (template != null) Visit(template, page, nodes, null, shownRows);
            var cache = itemViews.GetOrCreateValue(view);
            var items = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0 && view.EmptyView is View empty) Visit(empty, page, nodes, null, shownRows);
            else if (items.Count == 0 && view.EmptyView is string emptyText) nodes.Add(new Node { Page = page, Kind = "label", Text = emptyText, Line = emptyText });
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (item == null) continue;
                if (!cache.TryGetValue(item, out var itemView))
                {
                    var dt = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : view.ItemTemplate;
                    itemView = dt?.CreateContent() as View ?? new Label { Text = item.ToString() };
                    itemView.BindingContext = item;
                    itemView.Parent = view;
                    cache[item] = itemView;
                }
                int at = i;
                VisitRow(head, i, item, itemView, page, nodes, shownRows, null, () =>
                {
                    if (view.RemainingItemsThreshold >= 0 && at >= items.Count - 1 - view.RemainingItemsThreshold)
                        view.SendRemainingItemsThresholdReached();
                });
            }
        }

        void VisitRow(Node list, int index, object item, Element content, Page page, List<Node> nodes, List<Action> shownRows, Action<Node> place, Action show = null)
        {
            var row = new Node { Element = content, Page = page, Kind = "row", List = list, Index = index, Item = item };
            place?.Invoke(row);
            nodes.Add(row);
            var sub = new List<Node>();
            Visit(content, page, sub, row, shownRows);
            row.Line = "#" + index + " " + string.Join(" | ", sub.Where(s => s.Line != null).Select(s => s.Line));
            row.Text = string.Join(" | ", sub.Where(s => s.Text != null).Select(s => s.Text));
            nodes.AddRange(sub);
            if (show != null && item != null && appeared.GetOrCreateValue(list.Element).Add(item)) shownRows.Add(show);
        }
    }
}
