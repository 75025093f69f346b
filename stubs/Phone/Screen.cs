// Device stand-in: the phone's screen, read out as text. It shows what is on top (an alert, else
// the top popup, else the page), each visible element with its text, list items built from their
// templates as the platform's list renderers build them, and numbers every tappable element [N].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Phone
{
    /// <summary>Something on the screen that a finger can use.</summary>
    public sealed class Tappable
    {
        public int Number { get; internal set; }
        /// <summary>button, tap, item, tab, toolbar, menu, back, alert, entry, picker, switch, refresh.</summary>
        public string Kind { get; internal set; }
        public string Text { get; internal set; }
        public object Element { get; internal set; }
        internal Action Action;
        public override string ToString() => $"[{Number}] {Kind} {Text}";
    }

    public sealed class Screen
    {
        static readonly ConditionalWeakTable<Element, Dictionary<object, View>> ItemViews = new ConditionalWeakTable<Element, Dictionary<object, View>>();
        readonly StringBuilder sb = new StringBuilder();
        readonly List<Tappable> tappables = new List<Tappable>();
        int indent;

        public string Text { get; private set; }
        public IReadOnlyList<Tappable> Tappables => tappables;
        /// <summary>The carousels on the screen, for swipe.</summary>
        public IReadOnlyList<object> Swipeables => swipeables;
        readonly List<object> swipeables = new List<object>();

        /// <summary>The screen the user saw last (numbers in commands refer to it).</summary>
        public static Screen Last { get; private set; }

        public static Screen Render() => Last = MainThread.Run(() =>
        {
            var s = new Screen();
            try { s.Draw(); }
            catch (Exception ex) { lock (MainThread.Errors) MainThread.Errors.Add(ex); s.Line("⚠ " + ex.Message); }
            s.Text = s.sb.ToString().TrimEnd();
            return s;
        });

        public override string ToString() => Text;

        /// <summary>Tappable N, or the first whose text is (or else contains) the given text.</summary>
        public Tappable Find(string which, Func<Tappable, bool> filter = null)
        {
            var list = tappables.Where(filter ?? (t => true)).ToList();
            if (int.TryParse(which, out var n)) return list.FirstOrDefault(t => t.Number == n);
            return list.FirstOrDefault(t => string.Equals(t.Text, which, StringComparison.OrdinalIgnoreCase))
                ?? list.FirstOrDefault(t => t.Text?.IndexOf(which, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        void Line(string text)
        {
            if (!string.IsNullOrWhiteSpace(text)) sb.Append(' ', indent * 2).Append(text.Trim()).Append('\n');
        }

        string Add(string kind, string text, object element, Action action)
        {
            var t = new Tappable { Number = tappables.Count + 1, Kind = kind, Text = text, Element = element, Action = action };
            tappables.Add(t);
            return $"[{t.Number}] {text}";
        }

        // Draws the lines of body() under a tappable; one line is drawn as "[N] line".
        void Group(string kind, object element, Action action, Action body, string mark = "")
        {
            var tap = tappables.Count;
            var t = Add(kind, null, element, action);
            var start = sb.Length;
            indent++;
            body();
            indent--;
            var lines = sb.ToString(start, sb.Length - start).Split('\n', StringSplitOptions.RemoveEmptyEntries);
            tappables[tap].Text = Regex.Replace(string.Join(" ", lines.Select(l => l.Trim())), @"\[\d+\] ", "");
            sb.Length = start;
            if (lines.Length == 0) Line($"{t}{mark}▸ ({element.GetType().Name})");
            else if (lines.Length == 1) Line(t + mark + lines[0].Trim());
            else { Line(t + mark + "▸"); sb.Append(string.Join("\n", lines)).Append('\n'); }
        }

        void Draw()
        {
            // An alert is drawn alone, and so is the top popup below. The page and any lower
            // popups are left out, though a phone still shows them behind. Nothing behind them
            // gets a number, so nothing behind them can be tapped.
            var alert = DevicePlatform.Alerts.LastOrDefault();
            if (alert != null)
            {
                Line("┌── alert ──");
                Line(alert.Title);
                Line(alert.Message);
                Line(string.Join("   ", alert.Buttons.Select(b => Add("alert", b, alert, () => alert.Answer(b)))));
                Line("└──");
                return;
            }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                Line($"══ popup {popup.GetType().Name} ══ " + Add("outside", "░ outside", popup, () => popup.SendBackgroundClick()));
                Walk(popup);
                return;
            }
            var app = Application.Current;
            if (app?.MainPage == null) { Line("(no page)"); return; }
            var modal = app.MainPage.Navigation.ModalStack;
            DrawPage(modal.Count > 0 ? modal[modal.Count - 1] : app.MainPage);
        }

        void DrawPage(Page page)
        {
            switch (page)
            {
                case FlyoutPage f:
                    if (f.IsPresented) { Line(Add("menu", "✕ close menu", f, () => f.IsPresented = false)); DrawPage(f.Flyout); }
                    else { Line(Add("menu", "☰ menu", f, () => f.IsPresented = true)); DrawPage(f.Detail); }
                    return;
                case NavigationPage n:
                    var current = n.CurrentPage;
                    if (current != null && NavigationPage.GetHasNavigationBar(current))
                    {
                        var bar = new List<string>();
                        if (n.Navigation.NavigationStack.Count > 1 && NavigationPage.GetHasBackButton(current))
                            bar.Add(Add("back", "←", n, () => n.PopAsync()));
                        if (NavigationPage.GetTitleView(current) == null) bar.Add(current.Title);
                        bar.AddRange(Toolbar(current));
                        if (bar.Any(s => !string.IsNullOrEmpty(s))) Line("▔▔ " + string.Join("  ", bar.Where(s => !string.IsNullOrEmpty(s))));
                        if (NavigationPage.GetTitleView(current) is View title) Walk(title);
                    }
                    DrawPage(current);
                    return;
                case TabbedPage t:
                    Line("tabs: " + string.Join("  ", t.Children.Select(c => Add("tab", c.Title, c, () => t.CurrentPage = c) + (c == t.CurrentPage ? "*" : ""))));
                    DrawPage(t.CurrentPage);
                    return;
                case CarouselPage c:
                    swipeables.Add(c);
                    Line($"page {c.Children.IndexOf(c.CurrentPage) + 1}/{c.Children.Count} (swipe)");
                    DrawPage(c.CurrentPage);
                    return;
                case null:
                    return;
                default:
                    Line($"══ {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"")} ══");
                    Walk(page);
                    return;
            }
        }

        IEnumerable<string> Toolbar(Page page) =>
            page.ToolbarItems.Select(i => Add("toolbar", i.Text ?? Source(i.IconImageSource), i, () => ((IMenuItemController)i).Activate()));

        void Walk(Element e)
        {
            if (e is VisualElement v)
            {
                if (!v.IsVisible || v.Opacity <= 0) return;
                v.IsPlatformEnabled = true;
            }
            var tap = e is View view && !(e is Button) && !(e is ImageButton) && view.IsEnabled && !view.InputTransparent
                ? view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() : null;
            try
            {
                if (tap != null) Group("tap", e, () => tap.SendTapped((View)e), () => Draw(e));
                else Draw(e);
            }
            catch (Exception ex)
            {
                // A real phone's renderer would crash the app here; the screen shows the fault instead.
                lock (MainThread.Errors) MainThread.Errors.Add(ex);
                Line($"⚠ {e.GetType().Name}: {ex.Message}");
            }
        }

        void Draw(Element e)
        {
            switch (e)
            {
                case Label l:
                    var text = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                    Line(l.TextType == TextType.Html ? StripTags(text) : text);
                    return;
                case Button b:
                    // A disabled button gets no number, as on a phone, where it takes no taps.
                    Line(b.IsEnabled ? Add("button", b.Text ?? Source(b.ImageSource), b, b.SendClicked) : $"({b.Text}) disabled");
                    return;
                case ImageButton ib:
                    Line(ib.IsEnabled ? Add("button", "⧉" + Source(ib.Source), ib, ib.SendClicked) : $"(⧉{Source(ib.Source)}) disabled");
                    return;
                case InputView input:
                    var placeholder = (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder ?? (input as SearchBar)?.Placeholder;
                    var value = input is Entry en && en.IsPassword ? new string('•', input.Text?.Length ?? 0) : input.Text;
                    var field = $"✎ {placeholder}: \"{value}\"" + (input.IsReadOnly ? " (read only)" : "");
                    Line(input.IsEnabled && !input.IsReadOnly ? Add("entry", field, input, () => Finger.Focus(input)) : field);
                    return;
                case Image img:
                    Line($"<image {Source(img.Source)}>");
                    return;
                case WebView web:
                    Line($"<web {Source(web.Source)}>");
                    return;
                case Switch sw:
                    Line(Add("switch", "switch " + (sw.IsToggled ? "on" : "off"), sw, () => sw.IsToggled = !sw.IsToggled));
                    return;
                case CheckBox cb:
                    Line(Add("switch", cb.IsChecked ? "☑" : "☐", cb, () => cb.IsChecked = !cb.IsChecked));
                    return;
                case RadioButton rb:
                    Line(Add("switch", (rb.IsChecked ? "◉ " : "○ ") + rb.Content, rb, () => rb.IsChecked = true));
                    return;
                case Picker p:
                    var items = p.Items.ToList();
                    Line(Add("picker", $"▾ {p.Title}: {(p.SelectedIndex >= 0 && p.SelectedIndex < items.Count ? items[p.SelectedIndex] : "—")}", p,
                        () => DevicePlatform.Alerts.Add(new Alert(p.Title, null, items, null, i => { if (i != null) p.SelectedIndex = items.IndexOf(i); })))
                        + $"  ({string.Join(" | ", items)})");
                    return;
                case DatePicker dp:
                    // The date picker gets a number but no action, so its date cannot be changed
                    // from this screen. On a phone, a tap opens a date dialog.
                    Line(Add("picker", $"▾ {dp.Date:yyyy-MM-dd}", dp, null));
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning) Line("⟳ loading");
                    return;
                case ProgressBar pb:
                    Line($"progress {pb.Progress:P0}");
                    return;
                // A slider is only read out and gets no number, so its value cannot be dragged as
                // a finger could on a phone.
                case Slider sl:
                    Line($"slider {sl.Value}");
                    return;
                case IndicatorView iv:
                    Line(string.Concat(Enumerable.Range(0, iv.Count).Select(i => i == iv.Position ? "●" : "○")));
                    return;
                case RefreshView r:
                    Line(r.IsRefreshing ? "⟳ refreshing" : r.IsEnabled ? Add("refresh", "⟳ pull to refresh", r, () => r.IsRefreshing = true) : null);
                    Walk(r.Content);
                    return;
                case ListView lv:
                    DrawList(lv);
                    return;
                case ItemsView items2:
                    DrawItems(items2);
                    return;
                case TableView tv:
                    foreach (var section in tv.Root)
                    {
                        Line(section.Title);
                        foreach (var cell in section) DrawCell(cell, cell);
                    }
                    return;
            }
            var children = ((IElementController)e).LogicalChildren;
            if (children.Count == 0 && e is View && e.GetType().Assembly != typeof(View).Assembly)
            {
                var prop = new[] { "Source", "Animation", "Model" }.Select(n => e.GetType().GetProperty(n)).FirstOrDefault(pi => pi?.GetValue(e) != null);
                Line($"<{e.GetType().Name}{(prop == null ? "" : " " + Source(prop.GetValue(e)))}>");
            }
            foreach (var child in e is Grid ? children.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c)).ToList() : children.ToList()) Walk(child);
        }

        void DrawList(ListView lv)
        {
            DrawHeader(lv.HeaderElement);
            var templated = (ITemplatedItemsList<Cell>)lv.TemplatedItems;
            // Every row is drawn, with nothing left out for scrolling, while a phone's list
            // creates only the rows that fit on the screen. The items view below works the same
            // way.
            for (int i = 0; i < templated.Count; i++)
            {
                if (lv.IsGroupingEnabled)
                {
                    var group = templated.GetGroup(i);
                    if (group.HeaderContent != null) DrawCell(group.HeaderContent, null);
                    for (int j = 0; j < group.Count; j++) DrawRow(lv, group[j], i, j);
                }
                else DrawRow(lv, templated[i], 0, i);
            }
            DrawHeader(lv.FooterElement);
        }

        void DrawRow(ListView lv, Cell cell, int group, int index)
        {
            if (!cell.IsEnabled) { DrawCell(cell, null); return; }
            var mark = Equals(lv.SelectedItem, cell.BindingContext) && lv.SelectedItem != null ? "* " : "";
            Group("item", cell, () => { if (lv.IsGroupingEnabled) lv.NotifyRowTapped(group, index, cell); else lv.NotifyRowTapped(index, cell); }, () => DrawCell(cell, null), mark);
        }

        void DrawCell(Cell cell, Cell tappable)
        {
            // A ViewCell in a table is not wrapped as a row tap, so its Tapped event never fires
            // from this screen. On a phone, a tap on any table cell raises it. Tappable views
            // inside the cell are still listed.
            if (tappable != null && !(cell is ViewCell))
            {
                Group("item", cell, () => typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(cell, null), () => DrawCell(cell, null));
                return;
            }
            switch (cell)
            {
                case ViewCell vc: Walk(vc.View); break;
                case ImageCell ic: Line($"<image {Source(ic.ImageSource)}> {ic.Text} {ic.Detail}"); break;
                case TextCell tc: Line(tc.Text); Line(tc.Detail); break;
                case SwitchCell sc: Line(Add("switch", $"{sc.Text}: {(sc.On ? "on" : "off")}", sc, () => sc.On = !sc.On)); break;
                // An entry cell gets no action, unlike an Entry above, which the finger focuses.
                // On a phone, a tap would focus it for typing.
                case EntryCell ec: Line(Add("entry", $"✎ {ec.Label} {ec.Placeholder}: \"{ec.Text}\"", ec, null)); break;
            }
        }

        void DrawHeader(object header)
        {
            if (header is View v) Walk(v);
            else if (header != null && !(header is Element)) Line(header.ToString());
        }

        void DrawItems(ItemsView iv)
        {
            var items = iv.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var views = ItemViews.GetOrCreateValue(iv);
            var used = new HashSet<View>();
            View Build(object item, DataTemplate template, object key)
            {
                if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, iv);
                if (template == null) return null;
                key = key ?? item ?? "";
                if (!views.TryGetValue(key, out var view))
                {
                    var content = template.CreateContent();
                    view = content as View ?? (content as ViewCell)?.View;
                    if (view == null) return null;
                    view.BindingContext = item;
                    iv.AddLogicalChild(view);
                    views[key] = view;
                }
                used.Add(view);
                return view;
            }
            void Show(object item, DataTemplate template, object key = null, bool text = true)
            {
                var view = item is View v && template == null ? v : Build(item, template, key);
                if (view != null) Walk(view);
                else if (text && item != null && !(item is Element)) Line(item.ToString());
            }
            void Item(object item)
            {
                if (iv is SelectableItemsView s && s.SelectionMode != SelectionMode.None)
                {
                    var selected = s.SelectionMode == SelectionMode.Single ? Equals(s.SelectedItem, item) : s.SelectedItems.Contains(item);
                    Group("item", item, () => Finger.Select(s, item), () => Show(item, iv.ItemTemplate), selected ? "* " : "");
                }
                else { sb.Append(' ', indent * 2).Append("•\n"); indent++; Show(item, iv.ItemTemplate); indent--; }
            }

            var structured = iv as StructuredItemsView;
            if (structured?.Header != null) Show(structured.Header, structured.HeaderTemplate, "\0header");
            if (items.Count == 0)
                Show(iv.EmptyView, iv.EmptyViewTemplate, "\0empty");
            else if (iv is CarouselView carousel)
            {
                swipeables.Add(carousel);
                var position = Math.Max(0, Math.Min(carousel.Position, items.Count - 1));
                Line($"‹ {position + 1}/{items.Count} › (swipe)");
                Item(items[position]);
            }
            else if (iv is GroupableItemsView g && g.IsGrouped)
                foreach (var group in items)
                {
                    Show(group, g.GroupHeaderTemplate, Tuple.Create("\0group", group), false);
                    foreach (var item in (IEnumerable)group) Item(item);
                    Show(group, g.GroupFooterTemplate, Tuple.Create("\0footer", group), false);
                }
            else
                foreach (var item in items) Item(item);
            if (structured?.Footer != null) Show(structured.Footer, structured.FooterTemplate, "\0footer");

            foreach (var pair in views.Where(p => !used.Contains(p.Value)).ToList())
            {
                views.Remove(pair.Key);
                iv.RemoveLogicalChild(pair.Value);
            }
        }

        static string Source(object source)
        {
            switch (source)
            {
                case null: return "none";
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case FontImageSource fi: return "glyph " + fi.Glyph;
                case StreamImageSource _: return "stream";
                case UrlWebViewSource w: return w.Url;
                case HtmlWebViewSource h: var html = StripTags(h.Html) ?? ""; return "html: " + (html.Length > 300 ? html.Substring(0, 300) + "…" : html);
                case OxyPlot.PlotModel m: return string.Join(" | ", m.Series.OfType<OxyPlot.Series.PieSeries>().SelectMany(p => p.Slices).Select(x => $"{x.Label} {x.Value}"));
                default: return source.ToString();
            }
        }

        static string StripTags(string html) =>
            html == null ? null : Regex.Replace(Regex.Replace(Regex.Replace(html, @"<(style|script)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", " "), @"\s+", " ").Trim();
    }
}
