// Device stand-in: the phone itself. Starts the app on the device stand-in with its data folder
// and the server replacement on this machine, prints the screen, and reads typed commands.
// Usage: dotnet run --project stubs/Phone -- [--data DIR] [--port N]   (then commands on stdin)
using System;
using System.IO;
using System.Linq;
using System.Text;
using MyCoffeeApp.Services;
using Xamarin.Essentials;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string Arg(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
            var data = Path.GetFullPath(Arg("--data") ?? "phone-data");
            var port = int.Parse(Arg("--port") ?? "5080");
            Console.OutputEncoding = Encoding.UTF8;
            Directory.CreateDirectory(data);
            Preferences.FilePath = Path.Combine(data, "preferences.json");
            AppDetail.ApiUrl = $"http://127.0.0.1:{port}/api";
            AppDetail.ChatHubUrl = $"http://127.0.0.1:{port}/ChatHub";

            DevicePlatform.Launch(() => new MyCoffeeApp.App());
            Console.WriteLine(Screen.Render().Text);
            string line;
            while (!DevicePlatform.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                Console.WriteLine(Commands.Execute(line));
            }
            return 0;
        }
    }
}
