// Server replacement for the app's REST server: exams (monthly, course, free lists; sitting, answers,
// review) and the lecture exams, which are sat and graded the same way.
namespace TutorPortal;

public record ExamAnswerIn(int ExamAnswerID, int ExamQuestionID, int ExamAnswerDetailChoice, string AnswerSaved);
public record LectureAnswerIn(int LectureExamAnswerID, int LectureExamQuestionID, int LectureExamAnswerDetailChoice, string AnswerSaved);

public static class ExamEndpoints
{
    public static void Map(RouteGroupBuilder api, PortalState s)
    {
        api.MapGet("Student_Exam/GetExamMonth", (int? StageID, string StudentID) => PortalServer.Reply(s, () =>
            List(s, StudentID, StageID, e => e.MonthID > 0).OrderBy(e => e.MonthID).ThenBy(e => e.ExamID).Select(e => ExamRow(s, s.User(StudentID), e)).ToList()));

        api.MapGet("Student_Exam/GetExamCourse", (int? StageID, string StudentID) => PortalServer.Reply(s, () =>
            List(s, StudentID, StageID, e => e.CourseID > 0).OrderBy(e => e.CourseID).ThenBy(e => e.ExamID).Select(e => ExamRow(s, s.User(StudentID), e)).ToList()));

        api.MapGet("Student_Exam/GetExamFree", (int? StageID, string StudentID) => PortalServer.Reply(s, () =>
            List(s, StudentID, StageID, e => e.Free).OrderBy(e => e.ExamID).Select(e => ExamRow(s, s.User(StudentID), e)).ToList()));

        // Fetching the questions makes (or resumes) the student's attempt; ExamMinutes is the time left.
        api.MapGet("Student_Exam/GetExamQuestion", (string StudentID, int ExamID) => PortalServer.Reply(s, () =>
        {
            var a = s.User(StudentID);
            var e = FindExam(s, ExamID);
            var now = s.Now();
            if (!e.Visible || now < e.Start) throw new PortalError("هذا الإمتحان غير متاح الآن");
            if (!s.IsOpen(a, e)) throw new PortalError("عفوا انت غير مشترك فى هذا الإمتحان");
            if (s.FindAttempt(a.Id, "exam", e.ExamID) == null && now > e.End) throw new PortalError("تم إنتهاء موعد الإمتحان");
            var t = s.Sit(a.Id, "exam", e.ExamID);
            return e.Questions.Select(q => Sitting(q, "Exam", t, e.ExamID, e.Minutes, s.MinutesLeft(t, e.Minutes))).ToList();
        }));

        api.MapPost("Student_Exam/StudentAnswer", (List<ExamAnswerIn> rows) => PortalServer.Reply(s, () =>
        {
            s.Submit("exam", rows.Select(r => (r.ExamAnswerID, r.ExamQuestionID, r.ExamAnswerDetailChoice, r.AnswerSaved)), t => FindExam(s, t.ItemID).Questions);
            return "تم حفظ الإجابات";
        }));

        api.MapGet("Student_Exam/ExamStudentAnswer", (string StudentID, int ExamID) => PortalServer.Reply(s, () =>
        {
            var e = FindExam(s, ExamID);
            var t = Answered(s, StudentID, "exam", ExamID);
            if (s.Now() < e.AnswerDate) throw new PortalError("سيتم فتح الاجابات قريبا من قبل السنتر");
            return e.Questions.Select(q => Review(s, q, "Exam", t, s.Link(e.Video))).ToList();
        }));

        api.MapGet("Student_Lecture/GetExamQuestion", (string StudentID, int LectureID) => PortalServer.Reply(s, () =>
        {
            var a = s.User(StudentID);
            var l = LectureEndpoints.FindLecture(s, LectureID);
            if (!s.IsOpen(a, l)) throw new PortalError("لم يتم الاشتراك فى هذه المحاضرة");
            if (l.ExamQuestions.Count == 0) throw new PortalError("لا يوجد إمتحان لهذه المحاضره", 404);
            var t = s.Sit(a.Id, "lecture", l.LectureID);
            return l.ExamQuestions.Select(q => Sitting(q, "LectureExam", t, l.LectureID, l.ExamMinutes, s.MinutesLeft(t, l.ExamMinutes))).ToList();
        }));

        api.MapPost("Student_Lecture/StudentAnswer", (List<LectureAnswerIn> rows) => PortalServer.Reply(s, () =>
        {
            s.Submit("lecture", rows.Select(r => (r.LectureExamAnswerID, r.LectureExamQuestionID, r.LectureExamAnswerDetailChoice, r.AnswerSaved)),
                t => LectureEndpoints.FindLecture(s, t.ItemID).ExamQuestions);
            return "تم حفظ الإجابات";
        }));

        api.MapGet("Student_Lecture/ExamStudentAnswer", (string StudentID, int LectureID) => PortalServer.Reply(s, () =>
        {
            var l = LectureEndpoints.FindLecture(s, LectureID);
            var t = Answered(s, StudentID, "lecture", LectureID);
            return l.ExamQuestions.Select(q => Review(s, q, "LectureExam", t, s.Link(l.ExamVideo))).ToList();
        }));
    }

    static IEnumerable<Exam> List(PortalState s, string studentId, int? stageId, Func<Exam, bool> which)
    {
        var stage = s.StageOf(studentId, stageId);
        return s.Data.Exams.Where(e => e.StageID == stage && which(e));
    }

    public static Exam FindExam(PortalState s, int id) =>
        s.Data.Exams.FirstOrDefault(e => e.ExamID == id) ?? throw new PortalError("هذا الإمتحان غير موجود", 404);

    static Attempt Answered(PortalState s, string studentId, string kind, int id) =>
        s.FindAttempt(s.User(studentId).Id, kind, id) is { Submitted: true } t ? t : throw new PortalError("لم يتم الاجابة على الإمتحان بعد");

    /// <summary>An exam row of the lists with the student's state (shown, answered, past its end, open, paid, answers released).</summary>
    static object ExamRow(PortalState s, Account a, Exam e)
    {
        var now = s.Now();
        var t = s.FindAttempt(a.Id, "exam", e.ExamID);
        var answered = t?.Submitted == true;
        var show = e.Visible && now >= e.Start ? "show" : "hide";
        return new
        {
            e.ExamID, e.StageID, ExamTerm = e.Term, ExamName = e.Name, ExamTime = e.Minutes, ExamCenter = PortalState.TF(e.Center),
            ExamFree = PortalState.TF(e.Free), e.MonthID, e.CourseID, CourseName = s.CourseName(e.CourseID) ?? "",
            ExamStart = e.Start.ToString("yyyy/MM/dd HH:mm"), ExamStartDate = e.Start, ExamEnd = e.End.ToString("yyyy/MM/dd HH:mm"), ExamEndDate = e.End,
            ExamShow = show, ExamVisible = PortalState.TF(e.Visible), ExamAnswerShow = now >= e.AnswerDate ? "yes" : "no", ExamAnswerDate = e.AnswerDate,
            ExamVideo = s.Link(e.Video) ?? "", ModelStudentExamShow = show,
            ModelStudentAnswer = answered ? "تمت الإجابة على الإمتحان" : "لم يتم الإجابة على الإمتحان",
            ModelExamTime = now > e.End ? "تم إنتهاء موعد الإمتحان" : "",
            ModelMessage = s.IsOpen(a, e) ? "مفتوح" : "مغلق",
            ExamPay = s.PaidFor(a, e) ? "مدفوع" : "غير مدفوع",
            ExamQuestionCount = e.Questions.Count, ExamMark = PortalState.FullMark(e.Questions), StudentMark = PortalState.Score(t, e.Questions)
        };
    }

    /// <summary>A question to answer (TblExamQuestion / TblLectureExamQuestion): choices valued 1..4, the right one not told.</summary>
    static Dictionary<string, object> Sitting(Question q, string p, Attempt t, int itemId, int minutes, int left)
    {
        var row = new Dictionary<string, object>
        {
            [p + "QuestionID"] = q.QuestionID, [p + "ID"] = itemId, [p + "QuestionVisible"] = "true", ["QuestionName"] = q.Text,
            ["QuestionChoiceRight"] = 0, [p + "Time"] = minutes, [p + "Minutes"] = left, [p + "StudentTime"] = t.Start, [p + "AnswerID"] = t.AttemptID
        };
        if (p == "LectureExam") row["QuestionID"] = q.QuestionID;
        AddChoices(row, q);
        return row;
    }

    /// <summary>A reviewed question (TblExamAnswer / TblLectureExamAnswer): the stored choice beside the right one.</summary>
    static Dictionary<string, object> Review(PortalState s, Question q, string p, Attempt t, string video)
    {
        var row = new Dictionary<string, object>
        {
            [p + "AnswerDetailID"] = t.AttemptID * 1000 + q.QuestionID, [p + "AnswerID"] = t.AttemptID, [p + "QuestionID"] = q.QuestionID,
            [p + "AnswerDetailChoice"] = t.Choices.GetValueOrDefault(q.QuestionID), [p + "AnswerDetailVisible"] = "true",
            ["QuestionName"] = q.Text, ["QuestionChoiceRight"] = q.Right, ["QuestionComment"] = q.Comment ?? "",
            ["QuestionCommentDetail"] = s.Link(q.CommentDetail) ?? "", ["LectureVideoServer"] = PortalState.TF(q.CommentServer),
            ["ExamVideo"] = video ?? "", ["AnswerSaved"] = t.AnswerSaved
        };
        AddChoices(row, q);
        return row;
    }

    public static void AddChoices(IDictionary<string, object> row, Question q)
    {
        for (var i = 1; i <= 4; i++)
        {
            row["QuestionChoice" + i] = i;
            row["QuestionChoiceName" + i] = i <= q.Choices.Count ? q.Choices[i - 1] : "";
        }
    }
}
