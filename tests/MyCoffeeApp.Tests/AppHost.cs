using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using MonkeyCache.FileStore;
using MyCoffeeApp.Services;
using Phone;
using Rg.Plugins.Popup.Services;
using TutorPortal;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MyCoffeeApp.Tests
{
    /// <summary>
    /// One test's world: the server replacement on a free loopback port with its seed, the device
    /// stand-in's Forms set-up, empty preferences and cache, the app's server settings pointed at
    /// the server. Dispose stops the server.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        public WebApplication Server { get; }
        public PortalState State => PortalServer.State(Server);

        public AppHost()
        {
            DevicePlatform.Init();
            Server = PortalServer.Create("http://127.0.0.1:0");
            Server.StartAsync().GetAwaiter().GetResult();
            var url = Server.Urls.First();
            AppDetail.ApiUrl = url + "/api";
            AppDetail.ChatHubUrl = url + "/ChatHub";
            Preferences.FilePath = Path.Combine(Path.GetTempPath(), "MyCoffeeApp.Tests", Guid.NewGuid() + ".json");
            Barrel.ApplicationId = "MyCoffeeApp.Tests-" + Guid.NewGuid();
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            MainThread.Run(() => PopupNavigation.Instance.PopAllAsync(false));
            DevicePlatform.Alerts.Clear();
            MainThread.Errors.Clear();
        }

        /// <summary>Starts the app as the phone does and returns its first screen.</summary>
        public Screen Launch()
        {
            DevicePlatform.Launch(() => new App());
            return Screen.Render();
        }

        /// <summary>Runs f on the main thread and lets what it started settle.</summary>
        public T Ui<T>(Func<T> f)
        {
            var result = MainThread.Run(f);
            MainThread.RunUntilIdle();
            return result;
        }

        public void Ui(Action a) => Ui<object>(() => { a(); return null; });

        /// <summary>A signed-in user starting the app: home loads the profile and stores its settings.</summary>
        public Screen Home(string userId)
        {
            Preferences.Set("userId", userId);
            return Launch();
        }

        /// <summary>The binding context of the page on top of the navigation stack.</summary>
        public static T Top<T>() => (T)MainThread.Run(() => Application.Current.MainPage.Navigation.NavigationStack.Last().BindingContext);

        /// <summary>Types the values into the screen's entries, in order.</summary>
        public static void Fill(params string[] values)
        {
            var entries = Screen.Render().Tappables.Where(t => t.Kind == "entry").Select(t => t.Number).ToList();
            for (int i = 0; i < values.Length; i++) Finger.Type(entries[i].ToString(), values[i]);
        }

        public void Dispose()
        {
            // The network comes back while this test's server still answers: every view model that
            // is still subscribed reloads against it, not against the next test's.
            Connectivity.SetNetworkAccess(NetworkAccess.Internet);
            MainThread.RunUntilIdle();
            Server.StopAsync().GetAwaiter().GetResult();
            // Disposing closes the server's file watchers: the machine allows only a few (inotify).
            Server.DisposeAsync().AsTask().GetAwaiter().GetResult();
            Barrel.Current.EmptyAll();
        }
    }
}
