// Device stand-in: the phone itself. Starts the app on the device stand-in with its data folder
// and the server replacement on this machine, prints the screen, and reads typed commands.
// Usage: dotnet run --project stubs/Phone -- [--data DIR] [--port N]   (then commands on stdin)
using System;
using System.Linq;
using System.Text;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string Arg(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
            Console.OutputEncoding = Encoding.UTF8;
            DevicePlatform.Configure(Arg("--data") ?? "phone-data", int.Parse(Arg("--port") ?? "5080"));

            try { DevicePlatform.Launch(() => new MyCoffeeApp.App()); }
            catch (Exception e) { Console.WriteLine("[crash] the app failed to start: " + e); return 1; }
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
