// Server replacement for the app's REST server: notebooks (the stage's notebooks, units that have
// notebooks, a unit's notebooks, a notebook's files).
namespace TutorPortal;

public static class NoteBookEndpoints
{
    public static void Map(RouteGroupBuilder api, PortalState s)
    {
        // No student is named here, so StageID 0 gives the units of every stage.
        api.MapGet("Student_NoteBook/GetUnitNoteBook", (int? StageID) => PortalServer.Reply(s, () =>
            s.Data.Units.Where(u => (StageID is null or 0 || u.StageID == StageID) && s.Data.NoteBooks.Any(n => n.UnitID == u.UnitID))
                .OrderBy(u => u.UnitID)
                .Select(u => new { u.UnitID, u.StageID, UnitName = u.Name, UnitTerm = u.Term, UnitVisible = "true", UnitPrice = u.Price }).ToList()));

        api.MapGet("Student_NoteBook/GetNoteBookStage", (string StudentID, int? StageID) => PortalServer.Reply(s, () =>
        {
            var stage = s.StageOf(StudentID, StageID);
            return Rows(s, s.User(StudentID), s.Data.NoteBooks.Where(n => n.StageID == stage));
        }));

        api.MapGet("Student_NoteBook/GetNoteBookUnit", (string StudentID, int UnitID) => PortalServer.Reply(s, () =>
            Rows(s, s.User(StudentID), s.Data.NoteBooks.Where(n => n.UnitID == UnitID))));

        api.MapGet("Student_NoteBook/GetNoteBookDetail", (int NoteBookID) => PortalServer.Reply(s, () =>
            (s.Data.NoteBooks.FirstOrDefault(n => n.NoteBookID == NoteBookID) ?? throw new PortalError("هذه المذكرة غير موجودة", 404)).Files
                .Select(f => new
                {
                    NoteBookDetailID = f.FileID, NoteBookID, NoteBookDetailName = f.Name, NoteBookDetailLink = s.Link(f.Link), NoteBookDetailVisible = "true"
                }).ToList()));
    }

    static object Rows(PortalState s, Account a, IEnumerable<NoteBook> books) => books.OrderBy(n => n.NoteBookID).Select(n => new
    {
        n.NoteBookID, n.UnitID, NoteBookName = n.Name, NoteBookPrice = n.Price, NoteBookVisible = "true",
        NoteBookFree = n.Free ? "مجانى" : "", NoteBookOpen = s.IsOpen(a, n) ? "مفتوح" : "مغلق"
    }).ToList();
}
