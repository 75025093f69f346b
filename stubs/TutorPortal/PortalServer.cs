// Server replacement for the app's REST server and chat hub: builds the web app (loopback only) that
// serves /api/..., /files/... and the SignalR hub /ChatHub from one PortalState.
using System.Net;
using Microsoft.AspNetCore.StaticFiles;

namespace TutorPortal;

public static class PortalServer
{
    /// <summary>
    /// Builds the server (not started) on a loopback url such as http://127.0.0.1:5080 (port 0 picks a
    /// free port; after StartAsync, app.Urls holds the real one). seedPath defaults to seed.json beside the assembly.
    /// </summary>
    public static WebApplication Create(string url = "http://127.0.0.1:5080", string seedPath = null)
    {
        var host = new Uri(url).Host;
        if (host != "localhost" && !(IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip)))
            throw new ArgumentException("The server replacement listens on a loopback address only: " + url);

        var state = new PortalState(seedPath);
        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        // The client's models spell their properties as in C# (user_Id, ChatStudentID...): keep the names as written.
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        builder.Services.AddSingleton(state);
        builder.Services.AddSignalR();

        var app = builder.Build();
        app.Lifetime.ApplicationStarted.Register(() => state.BaseUrl = app.Urls.First());
        app.UseWebSockets();
        app.MapHub<ChatHub>("/ChatHub");
        app.MapGet("/files/{name}", (string name) => ServeFile(state, name));

        var api = app.MapGroup("/api");
        AccountEndpoints.Map(api, state);
        ExamEndpoints.Map(api, state);
        LectureEndpoints.Map(api, state);
        BankEndpoints.Map(api, state);
        NoteBookEndpoints.Map(api, state);
        ReportEndpoints.Map(api, state);
        ChatEndpoints.Map(api, state);
        return app;
    }

    /// <summary>The state of a server made by Create.</summary>
    public static PortalState State(WebApplication app) => app.Services.GetRequiredService<PortalState>();

    /// <summary>Runs f under the state's lock: an object goes back as JSON, a string as text, a PortalError as its text with its status.</summary>
    public static IResult Reply(PortalState s, Func<object> f)
    {
        try
        {
            object result;
            lock (s) result = f();
            return result is string text ? Results.Text(text, "text/plain; charset=utf-8") : Results.Ok(result);
        }
        catch (PortalError e)
        {
            return Results.Text(e.Message, "text/plain; charset=utf-8", statusCode: e.Status);
        }
    }

    static IResult ServeFile(PortalState s, string name)
    {
        lock (s)
            if (s.Files.TryGetValue(name, out var f)) return Results.Bytes(f.Data, f.ContentType);
        var path = Path.Combine(s.FilesFolder, Path.GetFileName(name));
        if (!File.Exists(path)) return Results.Text("الملف غير موجود", "text/plain; charset=utf-8", statusCode: 404);
        return Results.File(path, new FileExtensionContentTypeProvider().TryGetContentType(path, out var type) ? type : "application/octet-stream");
    }
}
