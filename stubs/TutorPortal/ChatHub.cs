// Server replacement for the app's SignalR chat hub (/ChatHub). JoinChat(userName) puts the connection
// in its account's private-chat group and its stage's group. SendAll relays a saved private message as
// RecieveAll with 4 arguments to the private chat's group; StageSendAll relays a stage message as
// RecieveAll with 8 arguments to the stage's group. Both chat screens join with the same user name, so
// each connection is in both groups: it takes the form its RecieveAll handler has, and the client's
// SignalR library drops an invocation whose argument count does not fit that handler.
using Microsoft.AspNetCore.SignalR;

namespace TutorPortal;

public class ChatHub(PortalState s) : Hub
{
    string AccountId => Context.Items.TryGetValue("account", out var id) ? (string)id : null;

    public async Task JoinChat(string userName)
    {
        Account a;
        lock (s) a = s.FindUser(userName);
        if (a == null) return;
        Context.Items["account"] = a.Id;
        Context.Items["stage"] = a.StageID;
        await Groups.AddToGroupAsync(Context.ConnectionId, "private-" + a.Id);
        await Groups.AddToGroupAsync(Context.ConnectionId, "stage-" + a.StageID);
    }

    public async Task LeaveChat(string userName)
    {
        if (AccountId == null) return;
        await Groups.RemoveFromGroupAsync(Context.ConnectionId, "private-" + AccountId);
        await Groups.RemoveFromGroupAsync(Context.ConnectionId, "stage-" + Context.Items["stage"]);
        Context.Items.Remove("account");
    }

    public Task SendAll(int id, string message, DateTime date, bool teacherMessage)
    {
        string owner;
        lock (s) owner = s.Data.PrivateChat.FirstOrDefault(m => m.ChatStudentID == id)?.AccountId ?? AccountId;
        return To("private-" + owner).SendAsync("RecieveAll", id, message, date, teacherMessage);
    }

    public Task StageSendAll(int id, string userName, string userImage, string message, string messageType, string chatUrl, DateTime date, bool teacherMessage)
    {
        int? stage;
        lock (s) stage = s.Data.StageChat.FirstOrDefault(m => m.ChatStageID == id)?.StageID ?? (Context.Items.TryGetValue("stage", out var own) ? (int)own : null);
        return To("stage-" + stage)
            .SendAsync("RecieveAll", id, userName, userImage, message, messageType, chatUrl, date, teacherMessage);
    }

    /// <summary>The group's other members and the caller (also when the caller is in no group: a user name the server does not know).</summary>
    IClientProxy To(string group) => new Both(Clients.GroupExcept(group, Context.ConnectionId), Clients.Caller);

    sealed class Both(IClientProxy a, IClientProxy b) : IClientProxy
    {
        public Task SendCoreAsync(string method, object[] args, CancellationToken ct = default) =>
            Task.WhenAll(a.SendCoreAsync(method, args, ct), b.SendCoreAsync(method, args, ct));
    }
}
