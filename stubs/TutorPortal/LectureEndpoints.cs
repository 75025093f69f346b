// Server replacement for the app's REST server: lectures (monthly, course and free lists, a lecture's
// videos and files, video views).
namespace TutorPortal;

public static class LectureEndpoints
{
    public static void Map(RouteGroupBuilder api, PortalState s)
    {
        api.MapGet("Student_Lecture/GetLectureMonth", (int? StageID, string StudentID) => PortalServer.Reply(s, () =>
            List(s, StudentID, StageID, l => l.MonthID > 0).OrderBy(l => l.MonthID).ThenBy(l => l.LectureID).Select(l => LectureRow(s, s.User(StudentID), l)).ToList()));

        api.MapGet("Student_Lecture/GetLectureCourse", (int? StageID, string StudentID) => PortalServer.Reply(s, () =>
            List(s, StudentID, StageID, l => l.CourseID > 0).OrderBy(l => l.CourseID).ThenBy(l => l.LectureID).Select(l => LectureRow(s, s.User(StudentID), l)).ToList()));

        // The lecture's videos; each carries the lecture exam's state for the student.
        api.MapGet("Student_Lecture/GetLectureVideo", (int LectureID, string StudentID) => PortalServer.Reply(s, () =>
        {
            var a = s.User(StudentID);
            var l = FindLecture(s, LectureID);
            if (!s.IsOpen(a, l)) throw new PortalError("لم يتم الاشتراك فى هذه المحاضرة");
            return l.Videos.Select(v => VideoRow(s, a, l, v)).ToList();
        }));

        api.MapGet("Student_Lecture/GetLectureFile", (int LectureID) => PortalServer.Reply(s, () =>
            FindLecture(s, LectureID).Files.Select(f => new
            {
                LectureFileID = f.FileID, LectureID, LectureFileName = f.Name, LectureFileLink = s.Link(f.Link), LectureFileVisible = "true"
            }).ToList()));

        // Videos of the stage's free lectures.
        api.MapGet("Student_Lecture/GetLectureFree", (int? StageID, string StudentID) => PortalServer.Reply(s, () =>
            List(s, StudentID, StageID, l => l.Free).OrderBy(l => l.LectureID).SelectMany(l => l.Videos.Select(v => VideoRow(s, s.User(StudentID), l, v))).ToList()));

        api.MapPost("Student_Lecture/LectureVideoView", (string StudentID, int VideoID) => PortalServer.Reply(s, () =>
        {
            var a = s.User(StudentID);
            if (!s.Data.Lectures.Any(l => l.Videos.Any(v => v.VideoID == VideoID))) throw new PortalError("هذا الفيديو غير موجود", 404);
            s.VideoViews.Add((a.Id, VideoID, s.Now()));
            return "تم";
        }));
    }

    static IEnumerable<Lecture> List(PortalState s, string studentId, int? stageId, Func<Lecture, bool> which)
    {
        var stage = s.StageOf(studentId, stageId);
        return s.Data.Lectures.Where(l => l.StageID == stage && which(l));
    }

    public static Lecture FindLecture(PortalState s, int id) =>
        s.Data.Lectures.FirstOrDefault(l => l.LectureID == id) ?? throw new PortalError("هذه المحاضرة غير موجودة", 404);

    static int Views(PortalState s, Account a, IEnumerable<Video> videos) =>
        s.VideoViews.Count(w => w.AccountId == a.Id && videos.Any(v => v.VideoID == w.VideoID));

    static object LectureRow(PortalState s, Account a, Lecture l) => new
    {
        l.LectureID, l.StageID, l.MonthID, l.CourseID,
        LectureMonthNumberID = l.MonthID > 0 ? s.Data.Lectures.Count(x => x.StageID == l.StageID && x.MonthID == l.MonthID && x.LectureID <= l.LectureID) : 0,
        LectureCourseNumberID = l.CourseID > 0 ? s.Data.Lectures.Count(x => x.StageID == l.StageID && x.CourseID == l.CourseID && x.LectureID <= l.LectureID) : 0,
        LectureTerm = l.Term, LectureName = l.Name, LectureOnline = "true", LectureCenter = PortalState.TF(l.Center), LectureImage = s.Link(l.Image) ?? "",
        LectureView = Views(s, a, l.Videos).ToString(), LectureVisible = "true", LectureFree = PortalState.TF(l.Free),
        CourseName = s.CourseName(l.CourseID) ?? "", CoursePay = s.PaidFor(a, l) ? "مدفوع" : "غير مدفوع",
        CourseOpen = s.IsOpen(a, l) ? "مفتوح" : "مغلق", VideoCount = l.Videos.Count
    };

    /// <summary>A video row; LectureExam "true" when the lecture has an exam, ExamAnswer "true" once the student answered it.</summary>
    static object VideoRow(PortalState s, Account a, Lecture l, Video v)
    {
        var t = s.FindAttempt(a.Id, "lecture", l.LectureID);
        return new
        {
            LectureVideoID = v.VideoID, l.LectureID, LectureVideoName = v.Name, LectureVideoLink = s.Link(v.Link), LectureVideoVisible = "true",
            LectureVideoServer = PortalState.TF(v.Server), LectureLinkType = v.Server ? "server" : "link",
            VideoView = Views(s, a, [v]).ToString(), LectureName = l.Name, LectureImage = s.Link(l.Image) ?? "",
            LectureExam = PortalState.TF(l.ExamQuestions.Count > 0), ExamAnswer = PortalState.TF(t?.Submitted == true),
            ExamMark = PortalState.FullMark(l.ExamQuestions), StudentMark = PortalState.Score(t, l.ExamQuestions)
        };
    }
}
