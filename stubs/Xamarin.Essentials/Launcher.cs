// Stand-in for Xamarin.Essentials (device part): Launcher. The device has no other apps, so it
// shows what it is asked to open: it prints "[launcher] <uri>" and keeps it in LastOpened.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static string LastOpened { get; private set; }

        static void Open(string uri)
        {
            LastOpened = uri;
            Console.Out.WriteLine($"[launcher] {uri}");
        }

        public static Task OpenAsync(string uri)
        {
            Open(uri);
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(string uri)
        {
            Open(uri);
            return Task.FromResult(true);
        }

        public static Task<bool> TryOpenAsync(Uri uri) => TryOpenAsync(uri.OriginalString);
    }
}
