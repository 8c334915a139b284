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

        internal void Place(int group, int inGroup) { Group = group; InGroup = inGroup; }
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

        List<Node> nodes;          // the walk's output so far
        List<Action> shownRows;    // rows to announce once the walk is done
        Page page;                 // the page being walked

        /// <summary>Everything on the screen. With <paramref name="appear"/> the lists are told which
        /// rows appeared; the returned flag says whether any new row did.</summary>
        internal List<Node> Walk(bool appear, out bool newRows)
        {
            var all = nodes = new List<Node>();
            var shown = shownRows = new List<Action>();
            xNames.Clear();
            foreach (var p in VisiblePages())
            {
                if (p is TabbedPage tabbed)
                {
                    // The tab bar: a tap on a tab's title opens it.
                    var tabs = tabbed.Children.Select(c => new Node { Element = c, Page = p, Kind = "tab", Text = c.Title, InRow = true }).ToList();
                    Add(null, "tabline", null, null, "[tabs " + string.Join(" | ", tabs.Select(t => t.Text + (t.Element == tabbed.CurrentPage ? " (open)" : ""))) + "]");
                    nodes.AddRange(tabs);
                }
                if (p is NavigationPage || p is FlyoutPage || p is MultiPage<Page>) continue;
                page = p;
                var title = Empty(p.Title) ? p.GetType().Name : p.Title;
                Collect(p);
                Add(p, "page", null, title, "== " + title + (p.IsBusy ? " [busy]" : "") + " ==");
                var toolbar = new List<Node>();
                for (Element e = p; e != null; e = e.Parent)
                    foreach (var item in (e as Page)?.ToolbarItems ?? Enumerable.Empty<ToolbarItem>())
                        toolbar.Add(new Node { Element = item, Page = p, Kind = "toolbar", Name = NameOf(item), Text = item.Text, InRow = true,
                            Line = (item.Text ?? NameOf(item) ?? Source(item.IconImageSource)) + (item.IsEnabled ? "" : " (disabled)") });
                if (toolbar.Count > 0) Add(null, "toolbarline", null, null, "[toolbar " + string.Join(" | ", toolbar.Select(t => t.Line)) + "]");
                nodes.AddRange(toolbar);
                foreach (var child in ((IElementController)p).LogicalChildren.ToList()) Visit(child, null);
            }
            newRows = shown.Count > 0;
            if (appear) foreach (var show in shown) show();
            return all;
        }

        internal string Render(List<Node> nodes) =>
            string.Join("\n", nodes.Where(n => !n.InRow && n.Line != null).Select(n => n.Index >= 0 ? "  " + n.Line : n.Line));

        void Collect(Element e)
        {
            if (NameScope.GetNameScope(e) is NameScope scope && namesField?.GetValue(scope) is Dictionary<string, object> names)
                foreach (var kv in names) xNames.TryAdd(kv.Value, kv.Key);
        }

        internal string NameOf(Element e) =>
            !Empty(e.AutomationId) ? e.AutomationId : xNames.TryGetValue(e, out var name) ? name : Empty(e.StyleId) ? null : e.StyleId;

        static string Source(ImageSource source) => source switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            FontImageSource g => g.Glyph,
            null => null,
            _ => source.GetType().Name,
        };

        static bool Empty(string s) => string.IsNullOrEmpty(s);

        static string Quote(string s) => s == null ? "" : s.Replace("\r", "").Replace("\n", " / ");

        Node Add(Element e, string kind, string name, string text, string line, Node row = null)
        {
            var n = new Node { Element = e, Page = page, Kind = kind, Name = name, Text = text, Line = line, List = row?.List, Row = row, InRow = row != null };
            nodes.Add(n);
            return n;
        }

        void Visit(Element e, Node row)
        {
            if (e == null || e is VisualElement ve && !ve.IsVisible) return;
            Collect(e);
            var name = NameOf(e);
            Node Put(string kind, string text, string line) => Add(e, kind, name, text, line, row);
            string off = e is VisualElement v && !v.IsEnabled ? " (disabled)" : "";
            string Before() => nodes.LastOrDefault(n => n.Kind == "label")?.Text; // a nameless input answers to the text shown before it
            string Named(string what) => "[" + what + (name == null ? "" : " " + name) + ": ";
            switch (e)
            {
                case Label label:
                    var text = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(text)) Put("label", text, Quote(text));
                    return;
                case Button button:
                    Put("button", button.Text, "[button " + (Empty(button.Text) ? name ?? Source(button.ImageSource) : button.Text) + "]" + off);
                    return;
                case ImageButton imageButton:
                    Put("button", null, "[button " + (name ?? Source(imageButton.Source)) + "]" + off);
                    return;
                case InputView input when e is Entry || e is Editor || e is SearchBar:
                    var value = input.Text ?? "";
                    if (e is Entry entry && entry.IsPassword) value = new string('*', value.Length);
                    var hint = (e as Entry)?.Placeholder ?? (e as Editor)?.Placeholder ?? (e as SearchBar)?.Placeholder;
                    var label2 = name != null && !Empty(hint) ? name + " \"" + hint + "\"" : name ?? hint ?? "";
                    Put("entry", hint ?? (name == null ? Before() : null), "[" + (e is Editor ? "editor" : "entry") + " " + label2 + ": " + Quote(value) + "]" + (input.IsReadOnly ? " (read-only)" : "") + off);
                    return;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                    Put("picker", picker.Title, "[picker " + (name ?? picker.Title) + ": " + selected + " | " + string.Join(", ", picker.Items) + "]" + off);
                    return;
                case DatePicker date: Put("date", name == null ? Before() : null, Named("date") + date.Date.ToString("yyyy-MM-dd") + "]" + off); return;
                case TimePicker time: Put("time", null, Named("time") + time.Time.ToString(@"hh\:mm") + "]" + off); return;
                case Switch _: case CheckBox _:
                    bool on = (e as Switch)?.IsToggled ?? ((CheckBox)e).IsChecked;
                    Put("switch", Before(), Named(e is Switch ? "switch" : "check") + (on ? "on" : "off") + "]" + off);
                    return;
                case Image image:
                    var src = Source(image.Source);
                    if (src != null) Put("image", src, "[image " + src + "]");
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning) Put("busy", null, "[busy]");
                    return;
                case WebView web:
                    var ws = web.Source is UrlWebViewSource u ? u.Url : web.Source is HtmlWebViewSource h ? "html: " + Quote(h.Html) : "";
                    Put("web", ws, "[web " + ws + "]");
                    return;
                case TextCell cell: Put("label", cell.Text, Quote(string.Join(" | ", new[] { cell.Text, cell.Detail }.Where(t => !Empty(t))))); return;
                case SwitchCell cell: Put("switch", cell.Text, "[switch " + (name ?? cell.Text) + ": " + (cell.On ? "on" : "off") + "]"); return;
                case EntryCell cell: Put("entry", cell.Label, "[entry " + (name ?? cell.Label ?? cell.Placeholder) + ": " + Quote(cell.Text) + "]"); return;
                case ViewCell cell: Visit(cell.View, row); return;
                case ListView list: VisitList(list, name); return;
                case ItemsView items: VisitItems(items, name); return;
                case Layout layout when BindableLayout.GetItemsSource(layout) != null || e.GetType().GetProperty("ItemsSource") != null:
                    var repeater = Put("list", null, "[list" + (name == null ? "" : " " + name) + "]");
                    int i = 0;
                    foreach (var child in ((IElementController)layout).LogicalChildren.ToList())
                        if (!(child is VisualElement cv && !cv.IsVisible)) VisitRow(repeater, i++, child.BindingContext, child);
                    return;
            }
            foreach (var child in ((IElementController)e).LogicalChildren.ToList()) Visit(child, row);
        }

        /// <summary>A ListView's rows are the cells that the ListView itself makes from its templates, as a phone's list asks for them.</summary>
        void VisitList(ListView list, string name)
        {
            var head = Add(list, "list", name, null, "[list" + (name == null ? "" : " " + name) + "]" + (list.IsRefreshing ? " [refreshing]" : ""));
            if (list.Header is View header) Visit(header, null);
            else if (list.Header is string headerText) Add(null, "label", null, headerText, headerText);
            var items = list.TemplatedItems;
            int index = 0;
            // A cell's Appearing events go out once per item, the first time its row is walked
            // with appear set; a phone's ListView sends them only for rows that scroll into view,
            // and again whenever a row comes back.
            void Row(Cell cell, int g, int r) =>
                VisitRow(head, index++, cell.BindingContext, cell, () => { cell.SendAppearing(); list.SendCellAppearing(cell); }).Place(g, r);
            if (!list.IsGroupingEnabled)
                for (int r = 0; r < items.Count; r++) Row(items[r], 0, r);
            else
                for (int g = 0; g < items.Count; g++)
                {
                    var group = ((ITemplatedItemsList<Cell>)items).GetGroup(g);
                    if (group.HeaderContent is Cell headerCell)
                    {
                        var gh = VisitRow(new Node { Element = list }, -1, null, headerCell);
                        gh.Kind = "group";
                        gh.Line = "-- " + gh.Line.Substring(3) + " --";
                    }
                    for (int r = 0; r < group.Count; r++) Row(group[r], g, r);
                }
            if (list.Footer is View footer) Visit(footer, null);
        }

        /// <summary>A CollectionView's rows: a view from its item template for each item, kept while the item lives.</summary>
        void VisitItems(ItemsView view, string name)
        {
            var head = Add(view, "list", name, null, "[list" + (name == null ? "" : " " + name) + "]");
            // Every item gets a view here, unlike a CollectionView on a phone, which makes views
            // only for the rows in sight; the views are kept in itemViews per list and item for as
            // long as the list lives, so their state carries over from one walk to the next.
            var items = view.ItemsSource?.Cast<object>().Where(x => x != null).ToList() ?? new List<object>();
            if (items.Count == 0) Visit(view.EmptyView as View ?? (view.EmptyView is string empty ? new Label { Text = empty } : null), null);
            var cache = itemViews.GetOrCreateValue(view);
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (!cache.TryGetValue(item, out var itemView))
                {
                    var dt = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : view.ItemTemplate;
                    cache[item] = itemView = dt?.CreateContent() as View ?? new Label { Text = item.ToString() };
                    itemView.BindingContext = item;
                    itemView.Parent = view;
                }
                // A RemainingItemsThreshold of -1, the default, never fires; otherwise each of the
                // last threshold+1 rows fires it once when it first appears: with 10 items and a
                // threshold of 2, rows 7, 8 and 9 do. All rows are walked at once, so it fires as
                // soon as the list is first shown rather than after a scroll, as on a phone.
                bool last = view.RemainingItemsThreshold >= 0 && i >= items.Count - 1 - view.RemainingItemsThreshold;
                VisitRow(head, i, item, itemView, last ? view.SendRemainingItemsThresholdReached : (Action)(() => { }));
            }
        }

        Node VisitRow(Node list, int index, object item, Element content, Action show = null)
        {
            var row = Add(content, "row", null, null, null);
            row.List = list; row.Index = index; row.Item = item;
            var outer = nodes;
            nodes = new List<Node>();
            Visit(content, row);
            row.Line = "#" + index + " " + string.Join(" | ", nodes.Where(s => s.Line != null).Select(s => s.Line));
            row.Text = string.Join(" | ", nodes.Where(s => s.Text != null).Select(s => s.Text));
            outer.AddRange(nodes);
            nodes = outer;
            // The appeared set holds each item once per list, so only a row's first appearance is
            // announced; a row with a null item is never announced, and neither is a group header,
            // which gets no action.
            if (show != null && item != null && appeared.GetOrCreateValue(list.Element).Add(item)) shownRows.Add(show);
            return row;
        }
    }
}
