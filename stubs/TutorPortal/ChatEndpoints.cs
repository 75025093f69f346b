// Server replacement for the app's REST server: the private chat with the teacher, the stage's group
// chat (text, image and PDF messages) and the unread-message counts behind the home badges.
namespace TutorPortal;

public record ChatIn(string FromID, string ToID, string ChatMessage, string MessageType, string ChatUrl, int StageID);

public static class ChatEndpoints
{
    public static void Map(RouteGroupBuilder api, PortalState s)
    {
        api.MapGet("ChatStudent/GetStudentChat/{id?}", (string id) => PortalServer.Reply(s, () =>
            s.Data.PrivateChat.Where(m => m.AccountId == s.User(id).Id).OrderBy(m => m.ChatStudentID).Select(m => Private(s, m)).ToList()));

        // Returns the new message's id as ChatStudentID; the app then relays it through the hub.
        api.MapPost("ChatStudent/SaveMessage", (ChatIn c) => PortalServer.Reply(s, () =>
        {
            var a = s.User(c.FromID);
            if (string.IsNullOrWhiteSpace(c.ChatMessage)) throw new PortalError("لا يمكن ارسال رسالة فارغة");
            var m = new PrivateMessage { ChatStudentID = s.NextId(), AccountId = a.Id, Message = c.ChatMessage, Type = c.MessageType ?? "text", Url = c.ChatUrl, Date = s.Now(), Read = true };
            s.Data.PrivateChat.Add(m);
            return new { ChatStudentID = m.ChatStudentID.ToString() };
        }));

        api.MapPost("ChatStudent/Delete/{id}", (int id) => PortalServer.Reply(s, () =>
        {
            var m = s.Data.PrivateChat.FirstOrDefault(x => x.ChatStudentID == id) ?? throw new PortalError("هذه الرسالة غير موجودة", 404);
            if (m.Teacher) throw new PortalError("لا يمكن حذف رسائل المعلم");
            s.Data.PrivateChat.Remove(m);
            return "تم الحذف";
        }));

        api.MapPost("ChatStudent/Read/{id?}", (string id) => PortalServer.Reply(s, () =>
        {
            foreach (var m in s.Data.PrivateChat.Where(m => m.AccountId == s.User(id).Id)) m.Read = true;
            return "تم";
        }));

        api.MapGet("ChatStage/GetStageChat", (int? StageID, string StudentID) => PortalServer.Reply(s, () =>
        {
            var stage = s.StageOf(StudentID, StageID);
            return s.Data.StageChat.Where(m => m.StageID == stage).OrderBy(m => m.ChatStageID).Select(m => StageRow(s, m)).ToList();
        }));

        api.MapPost("ChatStage/SaveMessage", (ChatIn c) => PortalServer.Reply(s, () =>
        {
            var a = s.User(c.FromID);
            if (string.IsNullOrWhiteSpace(c.ChatMessage)) throw new PortalError("لا يمكن ارسال رسالة فارغة");
            return new { ChatStageID = AddStage(s, a, c.StageID, c.ChatMessage, c.MessageType ?? "text", c.ChatUrl).ChatStageID };
        }));

        // Stores the uploaded image or PDF as a message of the stage chat; returns its id and link.
        api.MapPost("ChatStage/SaveUrl", async (string StudentID, int? StageID, HttpRequest req) =>
        {
            var file = req.HasFormContentType ? (await req.ReadFormAsync()).Files.GetFile("file") : null;
            byte[] data = null;
            if (file != null) { using var ms = new MemoryStream(); await file.CopyToAsync(ms); data = ms.ToArray(); }
            return PortalServer.Reply(s, () =>
            {
                var a = s.User(StudentID);
                if (data == null) throw new PortalError("لم يتم ارسال الملف");
                var pdf = Path.GetExtension(file.FileName).Equals(".pdf", StringComparison.OrdinalIgnoreCase) || file.ContentType == "application/pdf";
                var m = AddStage(s, a, StageID ?? 0, "", pdf ? "pdf" : "image", s.StoreFile(file.FileName, data, file.ContentType));
                return new { m.ChatStageID, ChatUrl = m.Url };
            });
        });

        api.MapPost("ChatStage/Delete/{id}", (int id) => PortalServer.Reply(s, () =>
        {
            var m = s.Data.StageChat.FirstOrDefault(x => x.ChatStageID == id) ?? throw new PortalError("هذه الرسالة غير موجودة", 404);
            if (m.FromID == s.Data.Teacher.Id) throw new PortalError("لا يمكن حذف رسائل المعلم");
            s.Data.StageChat.Remove(m);
            return "تم الحذف";
        }));

        api.MapPost("ChatStage/Read", (int? StageID, string StudentID) => PortalServer.Reply(s, () =>
        {
            var stage = s.StageOf(StudentID, StageID);
            s.StageChatRead[StudentID + "/" + stage] = s.Data.StageChat.Where(m => m.StageID == stage).Select(m => m.ChatStageID).DefaultIfEmpty().Max();
            return "تم";
        }));

        // Unread teacher messages of the private chat.
        api.MapGet("StudentNotification/GetStudentChat/{id?}", (string id) => PortalServer.Reply(s, () =>
            s.Data.PrivateChat.Where(m => m.AccountId == s.User(id).Id && m.Teacher && !m.Read).Select(m => Private(s, m)).ToList()));

        // Unread messages of the stage chat written by others.
        api.MapGet("StudentNotification/GetStageChat", (string StudentID, int? StageID) => PortalServer.Reply(s, () =>
        {
            var stage = s.StageOf(StudentID, StageID);
            var read = s.StageChatRead.GetValueOrDefault(StudentID + "/" + stage);
            return s.Data.StageChat.Where(m => m.StageID == stage && m.ChatStageID > read && m.FromID != StudentID).Select(m => StageRow(s, m)).ToList();
        }));
    }

    static StageMessage AddStage(PortalState s, Account a, int stageId, string text, string type, string url)
    {
        var m = new StageMessage { ChatStageID = s.NextId(), StageID = stageId > 0 ? stageId : a.StageID, FromID = a.Id, Message = text, Type = type, Url = url, Date = s.Now() };
        s.Data.StageChat.Add(m);
        return m;
    }

    static object Private(PortalState s, PrivateMessage m) => new
    {
        m.ChatStudentID, ChatMessage = m.Message, TeacherMessage = m.Teacher, ChatDate = m.Date, ChatUrl = s.Link(m.Url) ?? "", MessageType = m.Type,
        FromID = m.Teacher ? s.Data.Teacher.Id : m.AccountId, ToID = m.Teacher ? m.AccountId : s.Data.Teacher.Id
    };

    static object StageRow(PortalState s, StageMessage m)
    {
        var (name, image) = s.Author(m.FromID);
        var url = s.Link(m.Url) ?? "";
        return new
        {
            m.ChatStageID, m.StageID, m.FromID, UserName = name, UserImage = image, ChatMessage = m.Message, MessageType = m.Type, ChatUrl = url,
            ChatImage = m.Type == "pdf" ? "pdf.png" : m.Type == "image" ? url : "", TeacherMessage = m.FromID == s.Data.Teacher.Id, ChatDate = m.Date,
            SettingChatStage = PortalState.TF(s.Data.Stages.FirstOrDefault(x => x.StageID == m.StageID)?.ChatStage == true),
            TblApplicationUser = new { FullName = name, ImageUrl = image }
        };
    }
}
