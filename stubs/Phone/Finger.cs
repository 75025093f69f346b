// Device stand-in: the user's finger and the phone's keys. Each action runs on the main thread as the
// platform's touch handling would, lets the app settle, and returns the screen it then shows.
// Commands reads the typed commands (tap, type, pick, swipe, refresh, back, wait, net, file).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Phone
{
    /// <summary>A command that the screen cannot carry out (no such element, no such item).</summary>
    public sealed class FingerException : Exception
    {
        public FingerException(string message) : base(message) { }
    }

    public static class Finger
    {
        static VisualElement focused;

        static Screen Settle()
        {
            MainThread.RunUntilIdle();
            return Screen.Render();
        }

        /// <summary>Tappable N of the screen last shown, or the first on the current screen whose text
        /// is or contains <paramref name="which"/>.</summary>
        public static Tappable Find(string which, Func<Tappable, bool> filter = null)
        {
            var screen = int.TryParse(which, out _) ? Screen.Last ?? Screen.Render() : Screen.Render();
            var t = screen.Find(which, filter) ?? screen.Find(which);
            if (t != null && filter != null && !filter(t)) throw new FingerException($"[{t.Number}] is a {t.Kind}");
            return t ?? throw new FingerException("nothing on the screen matches: " + which);
        }

        public static Screen Tap(int number) => Tap(number.ToString());

        public static Screen Tap(string which)
        {
            var t = Find(which);
            MainThread.Run(t.Action ?? (() => throw new FingerException($"[{t.Number}] is not tapped; use pick or type")));
            return Settle();
        }

        public static Screen Type(string which, string text)
        {
            var t = Find(which, x => x.Kind == "entry");
            MainThread.Run(() =>
            {
                if (t.Element is EntryCell cell) { cell.Text = text; return; }
                var input = (InputView)t.Element;
                Focus(input);
                // The whole text is set in one assignment, so TextChanged fires once with the full
                // text, where a phone's keyboard changes it a character at a time.
                input.Text = text;
            });
            return Settle();
        }

        public static Screen Pick(string which, string item)
        {
            var t = Find(which, x => x.Kind == "picker");
            MainThread.Run(() =>
            {
                // The date is parsed and set at once, with no dialog; a phone's date picker opens
                // a dialog and changes Date only when the user confirms.
                if (t.Element is DatePicker date) { date.Date = DateTime.Parse(item); return; }
                var picker = (Picker)t.Element;
                var index = picker.Items.IndexOf(item);
                if (index < 0) index = picker.Items.ToList().FindIndex(i => i?.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0);
                if (index < 0) throw new FingerException($"the picker has no item \"{item}\"");
                Focus(picker);
                picker.SelectedIndex = index;
            });
            return Settle();
        }

        public static Screen Swipe(bool back = false)
        {
            var target = Screen.Render().Swipeables.FirstOrDefault() ?? throw new FingerException("nothing to swipe on this screen");
            MainThread.Run(() =>
            {
                if (target is CarouselView carousel)
                {
                    var count = carousel.ItemsSource?.Cast<object>().Count() ?? 0;
                    var next = carousel.Position + (back ? -1 : 1);
                    if (carousel.Loop && count > 0) next = (next + count) % count;
                    // Position jumps to the next item with no scroll animation. Past either end of
                    // a carousel that does not loop, nothing changes; with Loop, 3 items and
                    // Position 2, the next position is (3 + 3) % 3 = 0.
                    if (next >= 0 && next < count) carousel.Position = next;
                }
                else if (target is CarouselPage pages)
                {
                    var next = pages.Children.IndexOf(pages.CurrentPage) + (back ? -1 : 1);
                    if (next >= 0 && next < pages.Children.Count) pages.CurrentPage = pages.Children[next];
                }
            });
            return Settle();
        }

        public static Screen Refresh()
        {
            var t = Find("pull to refresh", x => x.Kind == "refresh");
            MainThread.Run(t.Action);
            return Settle();
        }

        /// <summary>The hardware back key: cancels an alert, else goes to the top popup (which closes
        /// unless it handles back), else to the page; when nothing handles it the app is closed.</summary>
        public static Screen Back()
        {
            MainThread.Run(() =>
            {
                var alert = DevicePlatform.Alerts.LastOrDefault();
                if (alert != null) { alert.Answer(alert.Cancel); return; }
                var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
                if (popup != null)
                {
                    if (!popup.SendBackButtonPressed()) Device.BeginInvokeOnMainThread(async () => await PopupNavigation.Instance.PopAsync());
                    return;
                }
                var app = Application.Current;
                var modal = app.MainPage.Navigation.ModalStack;
                if (modal.Count > 0)
                {
                    if (!modal[modal.Count - 1].SendBackButtonPressed()) app.MainPage.Navigation.PopModalAsync();
                    return;
                }
                if (!app.MainPage.SendBackButtonPressed())
                {
                    DevicePlatform.Quit = true;
                    app.SendSleep();
                    Console.WriteLine("[phone] back closed the app");
                }
            });
            return Settle();
        }

        /// <summary>Gives the element the focus (its Focused event), taking it from the one that had it.</summary>
        internal static void Focus(VisualElement element)
        {
            if (focused == element) return;
            focused?.SetValue(VisualElement.IsFocusedPropertyKey, false);
            focused = element;
            // Only IsFocused changes; no on-screen keyboard opens, as it would on a phone.
            element.SetValue(VisualElement.IsFocusedPropertyKey, true);
        }

        internal static void Select(SelectableItemsView view, object item)
        {
            if (view.SelectionMode == SelectionMode.Single) view.SelectedItem = item;
            else if (view.SelectedItems.Contains(item)) view.SelectedItems.Remove(item);
            else view.SelectedItems.Add(item);
        }
    }

    /// <summary>The typed commands, one a line; each returns the screen (or a message and the screen).</summary>
    public static class Commands
    {
        public const string Help =
            "commands: tap N|text · type N|placeholder text · pick N|title item · swipe [back] · refresh · back · " +
            "wait SECONDS · net off|on · file PATH · screen · quit";

        public static string Execute(string line)
        {
            var m = Regex.Match(line.Trim(), @"^(\S+)\s*(.*)$");
            var verb = m.Groups[1].Value.ToLowerInvariant();
            var rest = m.Groups[2].Value.Trim();
            try
            {
                switch (verb)
                {
                    case "tap": return Finger.Tap(rest).Text;
                    case "type": { var (which, text) = Split(rest, "entry"); return Finger.Type(which, text).Text; }
                    case "pick": { var (which, item) = Split(rest, "picker"); return Finger.Pick(which, item).Text; }
                    case "swipe": return Finger.Swipe(rest == "back").Text;
                    case "refresh": return Finger.Refresh().Text;
                    case "back": return Finger.Back().Text;
                    case "wait": MainThread.Wait(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); return Screen.Render().Text;
                    case "net":
                        MainThread.Run(() => Connectivity.SetNetworkAccess(rest == "off" ? NetworkAccess.None : NetworkAccess.Internet));
                        MainThread.RunUntilIdle();
                        return Screen.Render().Text;
                    case "file":
                        FilePicker.NextFile = System.IO.Path.GetFullPath(rest);
                        return "next picked file: " + FilePicker.NextFile;
                    case "screen": case "": MainThread.RunUntilIdle(); return Screen.Render().Text;
                    default: return Help;
                }
            }
            catch (Exception e) when (e is FingerException || e is FormatException)
            {
                return "! " + e.Message;
            }
            catch (Exception e)
            {
                lock (MainThread.Errors) MainThread.Errors.Add(e);
                MainThread.RunUntilIdle();
                return "[crash] " + e + "\n" + Screen.Render().Text;
            }
        }

        // "N rest", "\"words\" rest", or the longest leading words that name a tappable of this kind.
        static (string which, string rest) Split(string args, string kind)
        {
            var q = Regex.Match(args, "^\"([^\"]*)\"\\s*(.*)$");
            if (q.Success) return (q.Groups[1].Value, q.Groups[2].Value);
            var words = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && int.TryParse(words[0], out _)) return (words[0], string.Join(" ", words.Skip(1)));
            var screen = Screen.Render();
            for (int k = words.Length; k > 0; k--)
            {
                var which = string.Join(" ", words.Take(k));
                if (screen.Find(which, t => t.Kind == kind) != null) return (which, string.Join(" ", words.Skip(k)));
            }
            throw new FingerException($"no {kind} on the screen matches: {args}");
        }
    }
}
