// Server replacement for the app's REST server and chat hub: everything the server knows, kept in
// memory and started from seed.json. Endpoints and the hub lock this object while they use it.
using System.Text.Json;

namespace TutorPortal;

/// <summary>What a payment opens: a month's or a course's exams and lectures, a bank unit, a notebook.</summary>
public enum PaymentKind { Month, Course, Unit, NoteBook }

/// <summary>A refusal: its text goes back as the reply body with a non-2xx status.</summary>
public class PortalError(string message, int status = 400) : Exception(message)
{
    public int Status { get; } = status;
}

/// <summary>An exam sitting ("exam": ItemID = ExamID; "lecture": ItemID = LectureID). Choices: question id → chosen value (0 = none).</summary>
public class Attempt
{
    public int AttemptID { get; set; }
    public string AccountId { get; set; }
    public string Kind { get; set; }
    public int ItemID { get; set; }
    public DateTime Start { get; set; }
    public bool Submitted { get; set; }
    public string AnswerSaved { get; set; }
    public Dictionary<int, int> Choices { get; } = new();
}

public class BankAnswer
{
    public int BankQuestionAnswerID { get; set; }
    public string AccountId { get; set; }
    public int QuestionID { get; set; }
    public int Choice { get; set; }
}

public record Payment(string AccountId, PaymentKind Kind, int ItemID, DateTime Date);
public record StudentPayment(int StudentID, int Month, int ReportNoteBookID, double Price, DateTime Date);
public record StoredFile(byte[] Data, string ContentType);

public class PortalState
{
    public Seed Data { get; }
    public string FilesFolder { get; }
    /// <summary>This server's own address (set when it starts); links in the seed that start with "/" are made absolute with it.</summary>
    public string BaseUrl { get; set; } = "http://127.0.0.1:5080";
    /// <summary>The server's clock; tests may move it.</summary>
    public Func<DateTime> Now { get; set; } = () => DateTime.Now;

    public List<Payment> Payments { get; } = new();
    /// <summary>Report payments of a child: a month's fee (ReportNoteBookID 0) or a stage notebook.</summary>
    public List<StudentPayment> StudentPayments { get; } = new();
    public List<Attempt> Attempts { get; } = new();
    public List<BankAnswer> BankAnswers { get; } = new();
    public List<(string AccountId, int VideoID, DateTime Date)> VideoViews { get; } = new();
    public Dictionary<string, HashSet<int>> SeenNotifications { get; } = new();
    public Dictionary<string, int> StageChatRead { get; } = new();
    public Dictionary<string, StoredFile> Files { get; } = new();
    int lastId = 1000;

    public PortalState(string seedPath = null)
    {
        seedPath ??= Path.Combine(AppContext.BaseDirectory, "seed.json");
        Data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip });
        FilesFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(seedPath)), "files");
    }

    public int NextId() => Interlocked.Increment(ref lastId);

    // ---- payments: only a test's own call records one (no endpoint does) ----

    /// <summary>Records that the account paid for a month, a course, a bank unit or a notebook.</summary>
    public void RecordPayment(string accountId, PaymentKind kind, int itemId)
    {
        lock (this) Payments.Add(new Payment(accountId, kind, itemId, Now()));
    }

    /// <summary>Records a child's month fee (reportNoteBookId 0) or a stage notebook (a ReportNoteBook's ID) for the parent's report.</summary>
    public void RecordStudentPayment(int studentId, int month, int reportNoteBookId = 0)
    {
        lock (this)
        {
            var student = Data.Students.First(s => s.StudentID == studentId);
            var price = reportNoteBookId == 0 ? Data.Stages.First(s => s.StageID == student.StageID).StagePrice
                                              : Data.ReportNoteBooks.First(n => n.ID == reportNoteBookId).Price;
            StudentPayments.Add(new StudentPayment(studentId, month, reportNoteBookId, price, Now()));
        }
    }

    public bool Paid(string accountId, PaymentKind kind, int itemId) =>
        itemId > 0 && Payments.Any(p => p.AccountId == accountId && p.Kind == kind && p.ItemID == itemId);

    // ---- lookups ----

    public Account User(string id) =>
        Data.Accounts.FirstOrDefault(a => a.Id == id) ?? throw new PortalError("هذا الحساب غير موجود", 404);

    public Account FindUser(string name) => string.IsNullOrEmpty(name) ? null :
        Data.Accounts.FirstOrDefault(a => string.Equals(a.UserName, name, StringComparison.OrdinalIgnoreCase))
        ?? Data.Accounts.FirstOrDefault(a => a.FullName == name || a.Phone == name);

    /// <summary>StageID 0 means the account's own stage.</summary>
    public int StageOf(string accountId, int? stageId) => stageId > 0 ? stageId.Value : User(accountId).StageID;

    public string Setting(Account a, string key) =>
        a.Settings.TryGetValue(key, out var v) || Data.Teacher.DefaultSettings.TryGetValue(key, out v) ? v : "";

    public string CourseName(int courseId) => Data.Courses.FirstOrDefault(c => c.CourseID == courseId)?.Name;

    public string Link(string link) => link != null && link.StartsWith('/') ? BaseUrl.TrimEnd('/') + link : link;

    public static string TF(bool b) => b ? "true" : "false";

    // ---- entitlement: free items are open, centre items for centre students, the rest once paid ----

    bool PaidMonthOrCourse(Account a, int monthId, int courseId) =>
        Paid(a.Id, PaymentKind.Month, monthId) || Paid(a.Id, PaymentKind.Course, courseId);

    public bool PaidFor(Account a, Exam e) => PaidMonthOrCourse(a, e.MonthID, e.CourseID);
    public bool PaidFor(Account a, Lecture l) => PaidMonthOrCourse(a, l.MonthID, l.CourseID);
    public bool IsOpen(Account a, Exam e) => e.Free || (e.Center && a.Center) || PaidFor(a, e);
    public bool IsOpen(Account a, Lecture l) => l.Free || (l.Center && a.Center) || PaidFor(a, l);
    public bool IsOpen(Account a, Unit u) => u.Free || Paid(a.Id, PaymentKind.Unit, u.UnitID);
    public bool IsOpen(Account a, NoteBook n) => n.Free || Paid(a.Id, PaymentKind.NoteBook, n.NoteBookID);

    // ---- exams and lecture exams ----

    public Attempt FindAttempt(string accountId, string kind, int itemId) =>
        Attempts.LastOrDefault(t => t.AccountId == accountId && t.Kind == kind && t.ItemID == itemId);

    /// <summary>The open attempt, made when the questions are first fetched; refused once answered.</summary>
    public Attempt Sit(string accountId, string kind, int itemId)
    {
        var t = FindAttempt(accountId, kind, itemId);
        if (t?.Submitted == true) throw new PortalError("تمت الإجابة على الإمتحان من قبل");
        if (t == null) Attempts.Add(t = new Attempt { AttemptID = NextId(), AccountId = accountId, Kind = kind, ItemID = itemId, Start = Now() });
        return t;
    }

    /// <summary>Whole minutes left of the sitting (0 when the time is up).</summary>
    public int MinutesLeft(Attempt t, int minutes)
    {
        var left = t.Start.AddMinutes(minutes) - Now();
        return left <= TimeSpan.Zero ? 0 : (int)Math.Ceiling(left.TotalMinutes);
    }

    /// <summary>Stores the posted choices of one attempt and closes it.</summary>
    public void Submit(string kind, IEnumerable<(int AttemptID, int QuestionID, int Choice, string Saved)> rows, Func<Attempt, List<Question>> questionsOf)
    {
        if (!rows.Any()) throw new PortalError("لا توجد إجابات للحفظ");
        var t = Attempts.FirstOrDefault(a => a.AttemptID == rows.First().AttemptID && a.Kind == kind)
            ?? throw new PortalError("هذا الإمتحان غير موجود", 404);
        if (t.Submitted) throw new PortalError("تم حفظ الإجابات من قبل");
        var ids = questionsOf(t).Select(q => q.QuestionID).ToHashSet();
        foreach (var r in rows.Where(r => r.AttemptID == t.AttemptID && ids.Contains(r.QuestionID))) t.Choices[r.QuestionID] = r.Choice;
        t.Submitted = true;
        t.AnswerSaved = rows.First().Saved;
    }

    public static double FullMark(List<Question> qs) => qs.Sum(q => q.Mark);

    public static double Score(Attempt t, List<Question> qs) =>
        t?.Submitted == true ? qs.Where(q => t.Choices.TryGetValue(q.QuestionID, out var c) && c == q.Right).Sum(q => q.Mark) : 0;

    // ---- question bank ----

    /// <summary>The unit's questions (LessonID 0 = the whole unit) in QuestionID order.</summary>
    public List<Question> BankQuestions(int unitId, int lessonId) =>
        Data.BankQuestions.Where(q => q.UnitID == unitId && (lessonId == 0 || q.LessonID == lessonId)).OrderBy(q => q.QuestionID).ToList();

    public BankAnswer BankAnswerOf(string accountId, int questionId) =>
        BankAnswers.FirstOrDefault(b => b.AccountId == accountId && b.QuestionID == questionId);

    /// <summary>A question's 1-based place in its unit and in its lesson.</summary>
    public (int InUnit, int InLesson) Ordinal(Question q) =>
        (BankQuestions(q.UnitID, 0).FindIndex(x => x.QuestionID == q.QuestionID) + 1,
         BankQuestions(q.UnitID, q.LessonID).FindIndex(x => x.QuestionID == q.QuestionID) + 1);

    // ---- chat ----

    public (string Name, string Image) Author(string fromId)
    {
        if (fromId == Data.Teacher.Id) return (Data.Teacher.FullName, Link(Data.Teacher.ImageUrl));
        var a = Data.Accounts.FirstOrDefault(x => x.Id == fromId);
        return (a?.FullName ?? "", Link(a?.ImageUrl) ?? "");
    }

    /// <summary>Stores an uploaded file and returns its link on this server.</summary>
    public string StoreFile(string fileName, byte[] data, string contentType)
    {
        var name = $"upload-{NextId()}-{Path.GetFileName(fileName ?? "file").Replace(' ', '_')}";
        Files[name] = new StoredFile(data, contentType ?? "application/octet-stream");
        return Link("/files/" + Uri.EscapeDataString(name));
    }
}
