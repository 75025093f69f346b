// Server replacement for the app's REST server and chat hub: starts PortalServer on a loopback address.
// Usage: dotnet run --project stubs/TutorPortal -- [--urls http://127.0.0.1:5080] [--seed path/to/seed.json]
namespace TutorPortal;

public static class Program
{
    public static void Main(string[] args)
    {
        string Arg(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
        var app = PortalServer.Create(Arg("--urls") ?? "http://127.0.0.1:5080", Arg("--seed"));
        app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("TutorPortal listening on " + string.Join(", ", app.Urls)));
        app.Run();
    }
}
