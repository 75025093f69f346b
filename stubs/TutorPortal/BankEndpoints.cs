// Server replacement for the app's REST server: the question bank (units, lessons, counts, new
// questions, answers, answered questions).
namespace TutorPortal;

public record BankAnswerIn(string StudentID, int QuestionID, int BankQuestionAnswerRight);

public static class BankEndpoints
{
    public static void Map(RouteGroupBuilder api, PortalState s)
    {
        api.MapGet("Student_BankQuestion/GetUnit", (int? StageID, string StudentID) => PortalServer.Reply(s, () =>
        {
            var a = s.User(StudentID);
            var stage = s.StageOf(StudentID, StageID);
            return s.Data.Units.Where(u => u.StageID == stage).OrderBy(u => u.UnitID).Select(u => new
            {
                u.UnitID, u.StageID, UnitName = u.Name, UnitTerm = u.Term, UnitVisible = "true", UnitPrice = u.Price,
                QuestionFree = u.Free ? "مجانى" : "", QuestionOpen = s.IsOpen(a, u) ? "مفتوح" : "مغلق",
                QuestionCount = s.BankQuestions(u.UnitID, 0).Count
            }).ToList();
        }));

        api.MapGet("Student_BankQuestion/GetLesson", (int UnitID) => PortalServer.Reply(s, () =>
            s.Data.Lessons.Where(l => l.UnitID == UnitID).OrderBy(l => l.LessonID)
                .Select(l => new { l.LessonID, l.UnitID, LessonName = l.Name, QuestionCount = s.BankQuestions(UnitID, l.LessonID).Count }).ToList()));

        api.MapGet("Student_BankQuestion/GetQuestionCount", (int UnitID, int LessonID, string StudentID) => PortalServer.Reply(s, () =>
        {
            var a = s.User(StudentID);
            var answers = s.BankQuestions(UnitID, LessonID).Select(q => (q, b: s.BankAnswerOf(a.Id, q.QuestionID))).ToList();
            return new[]
            {
                new
                {
                    CountNew = answers.Count(x => x.b == null), CountRight = answers.Count(x => x.b != null && x.b.Choice == x.q.Right),
                    CountWrong = answers.Count(x => x.b != null && x.b.Choice != x.q.Right)
                }
            };
        }));

        // The questions (LessonID 0 = the whole unit) that the student has not answered yet.
        api.MapGet("Student_BankQuestion/GetQuestionNew", (string StudentID, int UnitID, int LessonID) => PortalServer.Reply(s, () =>
        {
            var a = s.User(StudentID);
            Open(s, a, UnitID);
            return s.BankQuestions(UnitID, LessonID).Where(q => s.BankAnswerOf(a.Id, q.QuestionID) == null).Select(q =>
            {
                var row = Row(s, q);
                row["LessonID"] = q.LessonID; row["UnitID"] = q.UnitID; row["QuestionVisible"] = "true";
                row["StageID"] = s.Data.Units.First(u => u.UnitID == q.UnitID).StageID; row["UnitTerm"] = s.Data.Units.First(u => u.UnitID == q.UnitID).Term;
                return row;
            }).ToList();
        }));

        // BankQuestionAnswerRight is the chosen choice's value; it is right when it is the right choice's value.
        api.MapPost("Student_BankQuestion/StudentAnswer", (BankAnswerIn b) => PortalServer.Reply(s, () =>
        {
            var a = s.User(b.StudentID);
            var q = s.Data.BankQuestions.FirstOrDefault(x => x.QuestionID == b.QuestionID) ?? throw new PortalError("هذا السؤال غير موجود", 404);
            Open(s, a, q.UnitID);
            if (b.BankQuestionAnswerRight < 1 || b.BankQuestionAnswerRight > 4) throw new PortalError("يرجى اختيار الاجابه اولا");
            if (s.BankAnswerOf(a.Id, q.QuestionID) != null) throw new PortalError("تمت الإجابة على هذا السؤال من قبل");
            s.BankAnswers.Add(new BankAnswer { BankQuestionAnswerID = s.NextId(), AccountId = a.Id, QuestionID = q.QuestionID, Choice = b.BankQuestionAnswerRight });
            return b.BankQuestionAnswerRight == q.Right ? "الاجابة صحيحة" : "الاجابة خطأ";
        }));

        api.MapGet("Student_BankQuestion/ExamStudentAnswer", (string StudentID, int UnitID, int LessonID) => PortalServer.Reply(s, () =>
        {
            var a = s.User(StudentID);
            return s.BankQuestions(UnitID, LessonID).Select(q => (q, b: s.BankAnswerOf(a.Id, q.QuestionID))).Where(x => x.b != null).Select(x =>
            {
                var row = Row(s, x.q);
                row["BankQuestionAnswerID"] = x.b.BankQuestionAnswerID; row["StudentID"] = a.Id;
                row["BankQuestionAnswerRight"] = x.b.Choice; row["BankQuestionAnswerVisible"] = "true";
                row["LectureVideoServer"] = PortalState.TF(x.q.CommentServer);
                return row;
            }).ToList();
        }));
    }

    static void Open(PortalState s, Account a, int unitId)
    {
        var u = s.Data.Units.FirstOrDefault(x => x.UnitID == unitId) ?? throw new PortalError("هذه الوحدة غير موجودة", 404);
        if (!s.IsOpen(a, u)) throw new PortalError("عفوا , لم يتم الاشتراك");
    }

    static Dictionary<string, object> Row(PortalState s, Question q)
    {
        var (inUnit, inLesson) = s.Ordinal(q);
        var row = new Dictionary<string, object>
        {
            ["QuestionID"] = q.QuestionID, ["QuestionName"] = q.Text, ["QuestionChoiceRight"] = q.Right, ["QuestionComment"] = q.Comment ?? "",
            ["QuestionCommentDetail"] = s.Link(q.CommentDetail) ?? "", ["QuestionUnitCount"] = inUnit, ["QuestionLessonCount"] = inLesson
        };
        ExamEndpoints.AddChoices(row, q);
        return row;
    }
}
