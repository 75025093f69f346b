// Server replacement for the app's REST server: accounts (register, log in, profile, children, phone,
// password, sign-out, picture) and notifications.
namespace TutorPortal;

public record RegisterBody(string PhoneNumber, string Password, string AppVersion, string MobileType);
public record LoginBody(string PhoneNumber, string Password);
public record UserBody(string PhoneNumber, string FatherPhoneNumber, string Password, string NewPassword);

public static class AccountEndpoints
{
    public static void Map(RouteGroupBuilder api, PortalState s)
    {
        api.MapPost("FatherStudent/FatherStudentRegister", (RegisterBody b) => PortalServer.Reply(s, () =>
        {
            if (string.IsNullOrWhiteSpace(b.PhoneNumber)) throw new PortalError("رقم الهاتف مطلوب");
            if (string.IsNullOrEmpty(b.Password) || b.Password.Length < 6) throw new PortalError("كلمة المرور يجب ألا تقل عن 6 أحرف");
            if (s.Data.Accounts.Any(a => a.Phone == b.PhoneNumber)) throw new PortalError("هذا الرقم مسجل من قبل");
            var child = s.Data.Students.FirstOrDefault(c => c.FatherPhone == b.PhoneNumber);
            s.Data.Accounts.Add(new Account
            {
                Id = Guid.NewGuid().ToString("N"), Phone = b.PhoneNumber, Password = b.Password, UserName = b.PhoneNumber,
                FullName = child != null ? "ولى أمر " + child.Name : b.PhoneNumber,
                StageID = child?.StageID ?? s.Data.Stages.First().StageID, MobileType = b.MobileType
            });
            return "تم التسجيل بنجاح";
        }));

        api.MapPost("FatherStudent/FatherStudentLogin", (LoginBody b) => PortalServer.Reply(s, () =>
        {
            var a = s.Data.Accounts.FirstOrDefault(x => x.Phone == b.PhoneNumber) ?? throw new PortalError("رقم الهاتف غير مسجل");
            if (a.Password != b.Password) throw new PortalError("كلمة المرور غير صحيحة");
            return new
            {
                access_Token = Guid.NewGuid().ToString("N"), user_Id = a.Id, first_Name = a.FullName.Split(' ')[0], full_Name = a.FullName,
                student_Type = "father", user_Name = a.UserName, expiration_Time = 0, teacherID = s.Data.Teacher.Id, logged = 1
            };
        }));

        // The app reads Message: "هذا الحساب غير موجود", "تأكد من تحديث التطبيق", "تأكد من نوع التليفون", else normal.
        api.MapGet("FatherStudent/Get/{id?}", (string id, string MobileType, string AppVersion) => PortalServer.Reply(s, () =>
        {
            var a = s.Data.Accounts.FirstOrDefault(x => x.Id == id);
            if (a == null) return new Dictionary<string, object> { ["Message"] = "هذا الحساب غير موجود" };
            var t = s.Data.Teacher;
            var message = "";
            if (Version.TryParse(t.MinAppVersion, out var min) && Version.TryParse(AppVersion, out var app) && app < min)
                message = "تأكد من تحديث التطبيق";
            else if (s.Setting(a, "SignOut") == "onedevice" && !string.IsNullOrEmpty(MobileType))
            {
                if (string.IsNullOrEmpty(a.MobileType)) a.MobileType = MobileType;
                else if (a.MobileType != MobileType) message = "تأكد من نوع التليفون";
            }
            var user = new Dictionary<string, object>
            {
                ["Id"] = a.Id, ["UserName"] = a.UserName, ["FullName"] = a.FullName, ["PhoneNumber"] = a.Phone, ["FatherPhoneNumber"] = a.Phone,
                ["ImageUrl"] = s.Link(a.ImageUrl) ?? "", ["StageID"] = a.StageID, ["TeacherID"] = t.Id, ["Message"] = message,
                ["UpdateAppStore"] = s.Link(t.UpdateAppStore), ["UpdateAppGallery"] = s.Link(t.UpdateAppGallery), ["UpdateGooglePlay"] = s.Link(t.UpdateGooglePlay),
                ["StudentCenter"] = PortalState.TF(a.Center)
            };
            foreach (var key in t.DefaultSettings.Keys.Union(a.Settings.Keys)) user[key] = s.Setting(a, key);
            return user;
        }));

        // One row per child and group; a child in two groups gives two rows with the same name.
        api.MapGet("FatherStudent/FatherStudentGetData", (string Phone) => PortalServer.Reply(s, () =>
            s.Data.Students.Where(c => !string.IsNullOrEmpty(Phone) && c.FatherPhone == Phone).SelectMany(c => c.Groups.Select(g => new
            {
                FatherStudentGroupID = g.GroupID, StudentGroupID = g.GroupID, c.StudentID, c.StageID, FatherSubjectID = g.SubjectID,
                FatherStudentName = c.Name, FatherStudentStageName = s.Data.Stages.First(x => x.StageID == c.StageID).StageName,
                FatherStudentGroupName = g.Name, FatherStudentGroupVisible = "true", FatherStudentGroupArchive = "false"
            })).ToList()));

        api.MapPost("FatherStudent/PostEdit/{id?}", (string id, UserBody b) => PortalServer.Reply(s, () =>
        {
            var a = s.User(id);
            var phone = string.IsNullOrWhiteSpace(b.PhoneNumber) ? b.FatherPhoneNumber : b.PhoneNumber;
            if (string.IsNullOrWhiteSpace(phone)) throw new PortalError("رقم الهاتف مطلوب");
            if (s.Data.Accounts.Any(x => x != a && x.Phone == phone)) throw new PortalError("هذا الرقم مسجل من قبل");
            foreach (var c in s.Data.Students.Where(c => c.FatherPhone == a.Phone)) c.FatherPhone = phone;
            if (a.UserName == a.Phone) a.UserName = phone;
            a.Phone = phone;
            return "تم الحفظ بنجاح";
        }));

        api.MapPost("FatherStudent/PostChangePassword/{id?}", (string id, UserBody b) => PortalServer.Reply(s, () =>
        {
            var a = s.User(id);
            if (a.Password != b.Password) throw new PortalError("كلمة المرور القديمة غير صحيحة");
            if (string.IsNullOrEmpty(b.NewPassword) || b.NewPassword.Length < 6) throw new PortalError("كلمة المرور الجديدة يجب ألا تقل عن 6 أحرف");
            a.Password = b.NewPassword;
            return "تم تغيير كلمة المرور بنجاح";
        }));

        // Ends the account's binding to its device (see "onedevice" above).
        api.MapPost("LoginFather/SignOut", (string StudentID) => PortalServer.Reply(s, () =>
        {
            s.User(StudentID).MobileType = null;
            return "تم تسجيل الخروج";
        }));

        api.MapPost("Student_Profile/PostImage/{id?}", async (string id, HttpRequest req) =>
        {
            var file = req.HasFormContentType ? (await req.ReadFormAsync()).Files.GetFile("file") : null;
            byte[] data = null;
            if (file != null) { using var m = new MemoryStream(); await file.CopyToAsync(m); data = m.ToArray(); }
            return PortalServer.Reply(s, () =>
            {
                var a = s.User(id);
                if (data == null) throw new PortalError("لم يتم اختيار صورة");
                a.ImageUrl = s.StoreFile(file.FileName, data, file.ContentType);
                return a.ImageUrl;
            });
        });

        // Unseen notifications; each row carries the unseen count (the app shows the last row's).
        api.MapGet("StudentNotification/GetStudentNotification/{id?}", (string id, int? StageID) => PortalServer.Reply(s, () =>
        {
            var seen = Seen(s, s.User(id).Id);
            var rows = Notifications(s, s.StageOf(id, StageID)).Where(n => !seen.Contains(n.NotificationID)).ToList();
            return rows.Select(n => Row(n, rows.Count)).ToList();
        }));

        // Every notification of the account's stage, newest first; from now on they count as seen.
        api.MapGet("StudentNotification/SeeAll/{id?}", (string id) => PortalServer.Reply(s, () =>
        {
            var rows = Notifications(s, s.StageOf(id, 0)).OrderByDescending(n => n.Date).ToList();
            var seen = Seen(s, id);
            var unseen = rows.Count(n => !seen.Contains(n.NotificationID));
            seen.UnionWith(rows.Select(n => n.NotificationID));
            return rows.Select(n => Row(n, unseen)).ToList();
        }));
    }

    static HashSet<int> Seen(PortalState s, string id) =>
        s.SeenNotifications.TryGetValue(id, out var seen) ? seen : s.SeenNotifications[id] = new HashSet<int>();

    static IEnumerable<Notification> Notifications(PortalState s, int stageId) =>
        s.Data.Notifications.Where(n => n.StageID == 0 || n.StageID == stageId).OrderBy(n => n.Date);

    static object Row(Notification n, int count) => new
    {
        n.NotificationID, NotifyCount = count.ToString(), NotifyID = n.NotificationID.ToString(), NotifyTitle = n.Title,
        NotifyMessage = n.Message, NotifyDate = n.Date.ToString("yyyy/MM/dd")
    };
}
