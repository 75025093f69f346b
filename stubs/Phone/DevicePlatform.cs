// Device stand-in: the phone platform's part of Xamarin.Forms. It sets Forms going without a real
// platform (platform services on the main thread, device info, the animation ticker, the system
// resources), shows the app's alerts, and sends pages Appearing/Disappearing as they come and go.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MyCoffeeApp.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>An alert or action sheet the app opened, waiting for a tap on one of its buttons.</summary>
    public sealed class Alert
    {
        internal Alert(string title, string message, IEnumerable<string> buttons, string cancel, Action<string> answer)
        {
            Title = title; Message = message; Cancel = cancel; this.answer = answer;
            Buttons = buttons.Where(b => b != null).ToList();
        }

        readonly Action<string> answer;
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        public string Cancel { get; }

        public void Answer(string button)
        {
            DevicePlatform.Alerts.Remove(this);
            answer(button);
        }
    }

    public static class DevicePlatform
    {
        static readonly object Subscriber = new object();
        static bool initialized;
        static List<Page> shown = new List<Page>();
        static readonly ConditionalWeakTable<FlyoutPage, object> Drawers = new ConditionalWeakTable<FlyoutPage, object>();

        /// <summary>Open alerts, the top one last.</summary>
        public static readonly List<Alert> Alerts = new List<Alert>();

        /// <summary>Set when the app asked to quit or was closed with back.</summary>
        public static bool Quit { get; internal set; }

        public static void Init()
        {
            lock (Subscriber)
            {
                if (initialized) return;
                initialized = true;
                MainThread.Start();
                Device.PlatformServices = new Services();
                Device.Info = new Info();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlags(new string[0]);
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
                Ticker.SetDefault(new PhoneTicker());
                MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, a) =>
                    Alerts.Add(new Alert(a.Title, a.Message, new[] { a.Accept, a.Cancel }, a.Cancel, b => a.SetResult(b != null && b == a.Accept))));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, a) =>
                    Alerts.Add(new Alert(a.Title, null, (a.Buttons ?? new string[0]).Append(a.Destruction).Append(a.Cancel), a.Cancel, a.SetResult)));
                MainThread.AfterWork += Sync;
            }
        }

        /// <summary>The phone's settings: its data folder (the preferences file, so a second start
        /// finds the saved user, and the app's cache) and the server replacement's port on this machine.</summary>
        public static void Configure(string dataFolder, int port)
        {
            dataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(dataFolder);
            Xamarin.Essentials.Preferences.FilePath = Path.Combine(dataFolder, "preferences.json");
            // The cache's folder name; a full path puts the cache inside the data folder.
            MonkeyCache.FileStore.Barrel.ApplicationId = Path.Combine(dataFolder, "cache");
            AppDetail.ApiUrl = $"http://127.0.0.1:{port}/api";
            AppDetail.ChatHubUrl = $"http://127.0.0.1:{port}/ChatHub";
        }

        /// <summary>Starts the app as the phone does: creates it on the main thread, sends it OnStart,
        /// shows its main page, and lets the start settle.</summary>
        public static Application Launch(Func<Application> create)
        {
            Init();
            Quit = false;
            var app = MainThread.Run(() => { var a = create(); a.SendStart(); return a; });
            MainThread.RunUntilIdle();
            return app;
        }

        /// <summary>The pages on the screen: the top modal page (or the main page) with the pages it
        /// currently shows inside (flyout and detail, navigation's current page, the current tab),
        /// then the popups, the top one last.</summary>
        public static List<Page> VisiblePages()
        {
            var list = new List<Page>();
            var app = Application.Current;
            if (app?.MainPage == null) return list;
            var modal = app.MainPage.Navigation.ModalStack;
            AddChain(list, modal.Count > 0 ? modal[modal.Count - 1] : app.MainPage);
            list.AddRange(PopupNavigation.Instance.PopupStack);
            return list;
        }

        static void AddChain(List<Page> list, Page page)
        {
            if (page == null) return;
            list.Add(page);
            switch (page)
            {
                case FlyoutPage f: AddChain(list, f.Flyout); AddChain(list, f.Detail); break;
                case NavigationPage n: AddChain(list, n.CurrentPage); break;
                case TabbedPage t: AddChain(list, t.CurrentPage); break;
                case CarouselPage c: AddChain(list, c.CurrentPage); break;
            }
        }

        // What the renderers do when pages are attached to and detached from the window; the drawer
        // of a flyout page closes on back.
        static void Sync()
        {
            for (int round = 0; round < 5; round++)
            {
                var now = VisiblePages();
                if (now.SequenceEqual(shown)) return;
                var before = shown;
                shown = now;
                foreach (var page in Enumerable.Reverse(before))
                    if (!now.Contains(page)) page.SendDisappearing();
                foreach (var page in now)
                {
                    if (page is FlyoutPage flyout && Drawers.TryAdd(flyout, null))
                        flyout.BackButtonPressed += (s, e) => { if (flyout.IsPresented) { flyout.IsPresented = false; e.Handled = true; } };
                    if (page.Parent == null && page != Application.Current.MainPage) page.Parent = Application.Current;
                    page.IsPlatformEnabled = true;
                    if (!before.Contains(page)) page.SendAppearing();
                }
            }
        }

        // The app's private storage (Forms caches downloaded images in it): a folder of the machine's temp.
        sealed class Storage : IIsolatedStorageFile
        {
            static readonly string Root = Path.Combine(Path.GetTempPath(), "Phone", "storage");
            static string Full(string path) => Path.Combine(Root, path);
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }

        sealed class Services : IPlatformServices
        {
            public bool IsInvokeRequired => !MainThread.IsMainThread;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);
            public void StartTimer(TimeSpan interval, Func<bool> callback) => MainThread.StartTimer(interval, callback);
            public Ticker CreateTicker() => new PhoneTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            public Color GetNamedColor(string name) => Color.Default;
            public void OpenUriAction(Uri uri) => Console.WriteLine("[launcher] " + uri);
            public void QuitApplication() { Quit = true; Console.WriteLine("[phone] the app quit"); }
            public IIsolatedStorageFile GetUserStoreForApplication() => new Storage();

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var client = new HttpClient())
                    return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
            }

            // Android's sizes in device-independent units.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    default: return typeof(Entry).IsAssignableFrom(targetElementType) ? 18 : 14;
                }
            }

            // No native views: a size from the text the view shows.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Text ?? "";
                var width = Math.Min(text.Length * 8 + 16, double.IsInfinity(widthConstraint) ? 400 : widthConstraint);
                return new SizeRequest(new Size(width, 40));
            }
        }

        sealed class Info : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);
            public override Size ScaledScreenSize => new Size(411, 891);
            public override double ScalingFactor => 2.625;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        // Frames every 16 ms on the main thread while animations run.
        sealed class PhoneTicker : Ticker
        {
            bool on, running;

            protected override void EnableTimer()
            {
                on = true;
                if (running) return;
                running = true;
                MainThread.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (on) SendSignals();
                    return running = on;
                });
            }

            protected override void DisableTimer() => on = false;
        }
    }
}
