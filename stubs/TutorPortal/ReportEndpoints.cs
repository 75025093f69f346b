// Server replacement for the app's REST server: the parent's report for a child (subjects, attendance
// and lesson marks, centre exam marks, month fee and notebook payments). Month 0 and SubjectID 0 mean all.
namespace TutorPortal;

public static class ReportEndpoints
{
    public static void Map(RouteGroupBuilder api, PortalState s)
    {
        api.MapGet("FatherStudent/FatherStudentGetSubject", () => PortalServer.Reply(s, () => new
        {
            SubjectList = s.Data.Subjects.Select(x => new { Text = x.Name, Value = x.SubjectID.ToString() }).ToList()
        }));

        api.MapGet("FatherStudent/FatherStudentGetComing", (int StudentID, int SubjectID, int Month) => PortalServer.Reply(s, () =>
            s.Data.Attendance.Where(c => c.StudentID == StudentID && Pick(SubjectID, c.SubjectID) && Pick(Month, c.Date.Month)).OrderBy(c => c.Date)
                .Select(c => new
                {
                    FatherStudentComingID = c.ComingID, FatherStudentComingType = c.Type, FatherStudentComingTime = c.Date,
                    FatherStudentGroupComingCountDate = c.Date, FatherStudentComingMark = c.Mark, FatherStudentComingTotalMark = c.TotalMark,
                    FatherStudentComingNote = c.Note ?? "", FatherStudentComingMarkNote = c.MarkNote ?? "",
                    FatherStudentComingHomeWork = c.HomeWork ?? "", FatherStudentComingHomeWorkNote = c.HomeWorkNote ?? ""
                }).ToList()));

        api.MapGet("FatherStudent/FatherStudentExamGet", (int StudentID, int SubjectID, int Month) => PortalServer.Reply(s, () =>
            s.Data.ReportExams.Where(e => e.StudentID == StudentID && Pick(SubjectID, e.SubjectID) && Pick(Month, e.Date.Month)).OrderBy(e => e.Date)
                .Select(e => new
                {
                    FatherStudentStageExamName = e.Name, FatherStudentStageExamStudentDate = e.Date, FatherStudentStageExamStudentMark = e.StudentMark,
                    FatherStudentStageExamMark = e.Mark, FatherStudentStageExamStudentNote = e.Note ?? ""
                }).ToList()));

        // One row per stage notebook of the month(s); each row also tells whether that month's fee is paid.
        api.MapGet("FatherStudent/FatherStudentPaymentNoteBookGet", (int StudentID, int SubjectID, int Month, int? StageID) => PortalServer.Reply(s, () =>
        {
            var child = s.Data.Students.FirstOrDefault(c => c.StudentID == StudentID);
            if (child == null) return new List<object>();
            var stage = StageID > 0 ? StageID.Value : child.StageID;
            return s.Data.ReportNoteBooks.Where(n => n.StageID == stage && Pick(SubjectID, n.SubjectID) && Pick(Month, n.Month))
                .OrderBy(n => n.Month).ThenBy(n => n.ID).Select(n =>
                {
                    var fee = s.StudentPayments.LastOrDefault(p => p.StudentID == StudentID && p.Month == n.Month && p.ReportNoteBookID == 0);
                    var book = s.StudentPayments.LastOrDefault(p => p.StudentID == StudentID && p.ReportNoteBookID == n.ID);
                    return (object)new
                    {
                        PaymentMonth = fee != null ? "تم دفع الشهر" : "لم يتم دفع الشهر", FatherStudentPaymentMonthDate = fee?.Date,
                        FatherStudentPaymentMonthPrice = fee?.Price ?? 0,
                        PaymentNotebook = book != null ? "تم دفع المذكرة" : "لم يتم دفع المذكرة", FatherStudentPaymentNoteBookDate = book?.Date,
                        FatherStudentPaymentNoteBookPrice = book?.Price ?? 0, FatherStudentPaymentNoteBookNote = "",
                        FatherStudentStageNoteBookName = n.Name, FatherStudentStageNoteBookPrice = n.Price
                    };
                }).ToList();
        }));
    }

    static bool Pick(int wanted, int value) => wanted == 0 || wanted == value;
}
