// Stands in for the phone: its touch screen and buttons. Each command does what a finger (or the
// back key) would do to the views on the screen, through Xamarin.Forms' own entry points; what
// follows is up to the app.
//   type NAME TEXT | tap NAME|TEXT | pick NAME INDEX|TEXT | item LIST INDEX [TEXT] | menu [TEXT] | back
//   answer TEXT | date NAME yyyy-mm-dd (or HH:mm) | toggle NAME | file PATH | offline | online
//   position LAT LON | show | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Phone
{
    public partial class PhoneHost
    {
        sealed class CommandError : Exception { public CommandError(string m) : base(m) { } }

        /// <summary>The file that the next file pick or photo returns (the `file` command); null cancels.</summary>
        public string NextFile { get; set; }

        void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "show": break;
                    case "quit": Quit("quit"); break;
                    case "type": WithName(rest, "entry", TypeInto); break;
                    case "tap": Tap(Unquote(rest)); break;
                    case "pick": WithName(rest, "picker", Pick); break;
                    case "item": // item LIST INDEX [TEXT]: the row, or the view reading TEXT in it
                        var m = System.Text.RegularExpressions.Regex.Match(rest, @"^(.+?) (-?\d+)(?: (.+))?$");
                        if (!m.Success) { var (list, index) = Last(rest); Item(list, (int)Num(index)); break; }
                        Item(Unquote(m.Groups[1].Value), int.Parse(m.Groups[2].Value), m.Groups[3].Success ? Unquote(m.Groups[3].Value) : null);
                        break;
                    case "menu": Menu(Unquote(rest)); break;
                    case "back": Back(); break;
                    case "answer": Answer(Unquote(rest)); break;
                    case "date": { var (name, value) = Last(rest); Date(Find(name, "date", "time"), value); break; }
                    case "toggle": Toggle(Find(Unquote(rest), "switch")); break;
                    case "file": NextFile = rest.Length == 0 ? null : Unquote(rest); break;
                    case "offline": Plugin.Connectivity.CrossConnectivity.Current.IsConnected = false; break;
                    case "online": Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true; break;
                    case "position":
                        var (lat, lon) = Last(rest);
                        Plugin.Geolocator.CrossGeolocator.Current.Position = new Plugin.Geolocator.Abstractions.Position(Num(lat), Num(lon));
                        break;
                    default: throw new CommandError("unknown command '" + verb + "'");
                }
            }
            catch (CommandError e) { Print("! " + e.Message); }
            catch (Exception e) { Ui.Crash(e); }
        }

        static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

        static double Num(string s) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : throw new CommandError("'" + s + "' is not a number");

        static (string, string) Last(string rest)
        {
            int at = rest.LastIndexOf(' ');
            if (at < 0) throw new CommandError("expected a name and a value");
            return (Unquote(rest.Substring(0, at).Trim()), rest.Substring(at + 1));
        }

        /// <summary>Splits NAME VALUE where the name may hold spaces (the longest name on the screen wins).</summary>
        void WithName(string rest, string kind, Action<Node, string> act)
        {
            var words = rest.Split(' ');
            for (int k = words.Length - 1; k >= 1; k--)
            {
                var node = TryFind(Unquote(string.Join(" ", words.Take(k))), kind);
                if (node != null) { act(node, Unquote(string.Join(" ", words.Skip(k)))); return; }
            }
            if (words.Length == 1 && TryFind(rest, kind) is Node only) { act(only, ""); return; }
            throw new CommandError("no " + kind + " named '" + words[0] + "' on the screen");
        }

        List<Node> Nodes() => Walk(false, out _);

        static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>A node by x:Name/AutomationId, else by its text (placeholder, title, label).</summary>
        Node TryFind(string key, params string[] kinds)
        {
            var nodes = Nodes().Where(n => kinds.Contains(n.Kind)).ToList();
            return nodes.FirstOrDefault(n => n.Name == key) ?? nodes.FirstOrDefault(n => Same(n.Name, key))
                ?? nodes.FirstOrDefault(n => n.Text == key) ?? nodes.FirstOrDefault(n => Same(n.Text, key));
        }

        Node Find(string key, params string[] kinds) =>
            TryFind(key, kinds) ?? throw new CommandError("no " + kinds[0] + " named '" + key + "' on the screen");

        static void Enabled(VisualElement v, string what) { if (!v.IsEnabled) throw new CommandError("'" + what + "' is disabled"); }

        void TypeInto(Node node, string text)
        {
            switch (node.Element)
            {
                case InputView input:
                    Enabled(input, node.Name ?? node.Text);
                    if (input.IsReadOnly) throw new CommandError("'" + (node.Name ?? node.Text) + "' is read-only");
                    // Focus is set before the text and cleared after it, so the app's focus
                    // handlers run around the change. The text arrives in one piece, so
                    // TextChanged fires once rather than once per key as on a phone, and Completed
                    // is never sent.
                    input.SetValue(VisualElement.IsFocusedPropertyKey, true);
                    input.Text = text;
                    input.SetValue(VisualElement.IsFocusedPropertyKey, false);
                    break;
                case EntryCell cell: cell.Text = text; break;
            }
        }

        void Pick(Node node, string value)
        {
            var picker = (Picker)node.Element;
            Enabled(picker, node.Name ?? node.Text);
            // A number in range is taken as an index and anything else as a text matched without
            // case: with items "1" and "2", "pick P 1" selects index 1, which is the item "2".
            int index = int.TryParse(value, out var i) && i >= 0 && i < picker.Items.Count ? i
                : picker.Items.ToList().FindIndex(s => Same(s, value));
            if (index < 0) throw new CommandError("'" + value + "' is not among " + string.Join(", ", picker.Items));
            picker.SelectedIndex = index;
        }

        void Date(Node node, string value)
        {
            Enabled((VisualElement)node.Element, node.Name);
            if (node.Element is TimePicker time)
            {
                time.Time = TimeSpan.TryParseExact(value, @"hh\:mm", CultureInfo.InvariantCulture, out var t) ? t : throw new CommandError("expected HH:mm");
                return;
            }
            var picker = (DatePicker)node.Element;
            if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                throw new CommandError("expected yyyy-mm-dd");
            if (date < picker.MinimumDate.Date || date > picker.MaximumDate) throw new CommandError("the date picker does not offer " + value);
            picker.Date = date;
        }

        void Toggle(Node node)
        {
            switch (node.Element)
            {
                case Switch sw: Enabled(sw, node.Name); sw.IsToggled = !sw.IsToggled; break;
                case CheckBox check: Enabled(check, node.Name); check.IsChecked = !check.IsChecked; break;
                case SwitchCell cell: cell.On = !cell.On; break;
            }
        }

        void Tap(string key)
        {
            var nodes = Nodes().Where(n => n.Kind != "page" && n.Kind != "toolbarline" && n.Kind != "list").ToList();
            // Of two images of one name (an icon shown twice), the one that takes a tap.
            var node = nodes.FirstOrDefault(n => n.Kind == "image" && n.Text == key && n.Element is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                ?? nodes.FirstOrDefault(n => n.Name == key) ?? nodes.FirstOrDefault(n => n.Text == key)
                ?? nodes.FirstOrDefault(n => Same(n.Text, key) || Same(n.Name, key))
                ?? nodes.FirstOrDefault(n => n.Kind != "row" && n.Text != null && n.Text.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? throw new CommandError("nothing named or reading '" + key + "' on the screen");
            TapNode(node, key);
        }

        void TapNode(Node node, string key)
        {
            switch (node.Element)
            {
                case MenuItem menuItem:
                    if (!menuItem.IsEnabled) throw new CommandError("'" + key + "' is disabled");
                    ((IMenuItemController)menuItem).Activate();
                    return;
                case Page tab when tab.Parent is TabbedPage tabs: tabs.CurrentPage = tab; return;
                case Button button: Enabled(button, key); button.SendClicked(); return;
                case ImageButton imageButton: Enabled(imageButton, key); imageButton.SendClicked(); return;
                // Only Navigating is raised, with the key as the address; no page loads and
                // Navigated never follows, unlike a tapped link in a phone's web view.
                case WebView web: // a link of the page, by its address
                    ((IWebViewController)web).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, key)); return;
            }
            if (node.Kind == "row") { TapRow(node); return; }
            for (var e = node.Element; e != null && !(e is Page); e = e.Parent)
            {
                if (node.Row != null && e == node.Row.Element) { TapRow(node.Row); return; }
                if (e is Label label && label.FormattedText != null)
                    foreach (var span in label.FormattedText.Spans)
                        if (span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer spanTap)
                        {
                            spanTap.SendTapped(label);
                            return;
                        }
                if (e is View view && Tapped(view)) return;
                // Outside lists, a text beside a lone button (a grid line of text and button) is where the finger finds it;
                // an image laid over a button lets the touch through to it.
                if ((node.Row == null && e is Grid || node.Kind == "image" && e is AbsoluteLayout) && Buttons(e).ToList() is { Count: 1 } one) { Enabled(one[0], key); one[0].SendClicked(); return; }
            }
            if (node.Row != null) { TapRow(node.Row); return; }
            throw new CommandError("'" + key + "' does not respond to a tap");
        }

        static IEnumerable<Button> Buttons(Element e) => e is VisualElement v && !v.IsVisible ? Enumerable.Empty<Button>()
            : e is Button b ? new[] { b } : ((IElementController)e).LogicalChildren.SelectMany(Buttons);

        /// <summary>Fires the view's tap gestures; false when it has none.</summary>
        static bool Tapped(View view)
        {
            // Only single-tap recognizers count: one with NumberOfTapsRequired of 2 never fires
            // here, while two quick taps would fire it on a phone.
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().Where(t => t.NumberOfTapsRequired <= 1).ToList();
            if (taps.Count == 0) return false;
            if (!view.IsEnabled) throw new CommandError("that view is disabled");
            foreach (var tap in taps) tap.SendTapped(view);
            return true;
        }

        void TapRow(Node row)
        {
            switch (row.List.Element)
            {
                case ListView list:
                    Enabled(list, row.List.Name ?? "list");
                    list.NotifyRowTapped(row.Group, row.InGroup, row.Element as Cell);
                    return;
                case SelectableItemsView items when items.SelectionMode != SelectionMode.None:
                    if (items.SelectionMode == SelectionMode.Single) items.SelectedItem = row.Item;
                    else items.SelectedItems.Add(row.Item);
                    return;
            }
            if (row.Element is View view && Tapped(view)) return;
            var list2 = row.List.Element;
            if (list2?.GetType().GetProperty("ItemClickCommand")?.GetValue(list2) is ICommand command)
            {
                if (!command.CanExecute(row.Item)) throw new CommandError("that row can't be tapped now");
                command.Execute(row.Item);
                return;
            }
            throw new CommandError("the rows of that list do not respond to a tap");
        }

        void Item(string listKey, int index, string inRow = null)
        {
            var nodes = Nodes();
            var lists = nodes.Where(n => n.Kind == "list").ToList();
            var list = lists.FirstOrDefault(n => n.Name == listKey) ?? lists.FirstOrDefault(n => Same(n.Name, listKey))
                ?? (listKey == "list" ? lists.FirstOrDefault() : null)
                ?? throw new CommandError("no list named '" + listKey + "' on the screen" + (lists.Count > 0 ? " (lists: " + string.Join(", ", lists.Select(l => l.Name ?? "list")) + ")" : ""));
            var rows = nodes.Where(n => n.Kind == "row" && n.List == list).ToList();
            var row = rows.FirstOrDefault(r => r.Index == index) ?? throw new CommandError("list '" + listKey + "' has " + rows.Count + " rows");
            if (inRow == null) { TapRow(row); return; }
            TapNode(nodes.FirstOrDefault(n => n.Row == row && (Same(n.Text, inRow) || Same(n.Name, inRow))) ?? throw new CommandError("row " + index + " has no '" + inRow + "'"), inRow);
        }

        void Menu(string text)
        {
            var flyout = VisiblePages().OfType<FlyoutPage>().FirstOrDefault() ?? throw new CommandError("there is no side menu on this screen");
            if (!flyout.IsPresented && !((IFlyoutPageController)flyout).ShouldShowSplitMode)
            {
                flyout.IsPresented = true;
                SyncPages();
            }
            if (text.Length == 0) return;
            bool InMenu(Node n) { for (Element e = n.Page; e != null; e = e.Parent) if (e == flyout.Flyout) return true; return false; }
            var nodes = Nodes().Where(InMenu).ToList();
            var node = nodes.FirstOrDefault(n => n.Kind == "row" && Same(n.Text, text))
                ?? nodes.FirstOrDefault(n => Same(n.Text, text) || Same(n.Name, text))
                ?? nodes.FirstOrDefault(n => n.Kind == "row" && n.Text != null && n.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? throw new CommandError("the side menu has no '" + text + "'");
            TapNode(node, text);
        }

        void Back()
        {
            var open = Dialogs;
            if (open.Count > 0) { open[open.Count - 1].Answer(null); return; }
            // A phone's back key first closes an open side menu (the drawer), before the page hears it.
            var drawer = VisiblePages().OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented && !((IFlyoutPageController)f).ShouldShowSplitMode);
            if (drawer != null) { drawer.IsPresented = false; return; }
            var app = Application.Current ?? throw new CommandError("no app");
            var modal = app.MainPage.Navigation.ModalStack;
            var root = modal.Count > 0 ? modal[modal.Count - 1] : app.MainPage;
            if (root.SendBackButtonPressed()) return;
            if (modal.Count > 0) { _ = app.MainPage.Navigation.PopModalAsync(); return; }
            Print("[back] the app goes to the background");
        }

        void Answer(string text)
        {
            var open = Dialogs;
            if (open.Count == 0) throw new CommandError("no alert is open");
            var dialog = open[open.Count - 1];
            var button = dialog.Buttons.FirstOrDefault(b => b == text) ?? dialog.Buttons.FirstOrDefault(b => Same(b, text))
                ?? throw new CommandError("the alert has no '" + text + "' (" + string.Join(", ", dialog.Buttons) + ")");
            dialog.Answer(button);
        }
    }
}
