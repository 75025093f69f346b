// Server replacement for the app's REST server and chat hub: the data model that seed.json fills and
// PortalState keeps in memory (the tables the real server would hold).
namespace TutorPortal;

public class Seed
{
    public Teacher Teacher { get; set; } = new();
    public List<Stage> Stages { get; set; } = new();
    public List<Subject> Subjects { get; set; } = new();
    public List<Course> Courses { get; set; } = new();
    public List<Account> Accounts { get; set; } = new();
    public List<Student> Students { get; set; } = new();
    public List<Unit> Units { get; set; } = new();
    public List<Lesson> Lessons { get; set; } = new();
    public List<Question> BankQuestions { get; set; } = new();
    public List<Exam> Exams { get; set; } = new();
    public List<Lecture> Lectures { get; set; } = new();
    public List<NoteBook> NoteBooks { get; set; } = new();
    public List<Notification> Notifications { get; set; } = new();
    public List<Coming> Attendance { get; set; } = new();
    public List<ReportExam> ReportExams { get; set; } = new();
    public List<ReportNoteBook> ReportNoteBooks { get; set; } = new();
    public List<PrivateMessage> PrivateChat { get; set; } = new();
    public List<StageMessage> StageChat { get; set; } = new();
}

/// <summary>The teacher; DefaultSettings are the profile settings of accounts that name none.</summary>
public class Teacher
{
    public string Id { get; set; }
    public string FullName { get; set; }
    public string ImageUrl { get; set; }
    public string MinAppVersion { get; set; }
    public string UpdateAppStore { get; set; }
    public string UpdateAppGallery { get; set; }
    public string UpdateGooglePlay { get; set; }
    public Dictionary<string, string> DefaultSettings { get; set; } = new();
}

public class Stage
{
    public int StageID { get; set; }
    public string StageName { get; set; }
    public double StagePrice { get; set; }
    public bool ChatStage { get; set; }
}

public class Subject
{
    public int SubjectID { get; set; }
    public string Name { get; set; }
}

public class Course
{
    public int CourseID { get; set; }
    public int StageID { get; set; }
    public string Name { get; set; }
}

/// <summary>A parent's (or student's) login. Settings override Teacher.DefaultSettings.</summary>
public class Account
{
    public string Id { get; set; }
    public string Phone { get; set; }
    public string Password { get; set; }
    public string UserName { get; set; }
    public string FullName { get; set; }
    public int StageID { get; set; }
    public bool Center { get; set; }
    public string ImageUrl { get; set; }
    public string MobileType { get; set; }
    public Dictionary<string, string> Settings { get; set; } = new();
}

/// <summary>A child, linked to its parent's account by the parent's phone.</summary>
public class Student
{
    public int StudentID { get; set; }
    public string Name { get; set; }
    public int StageID { get; set; }
    public string FatherPhone { get; set; }
    public List<Group> Groups { get; set; } = new();
}

public class Group
{
    public int GroupID { get; set; }
    public string Name { get; set; }
    public int SubjectID { get; set; }
}

public class Unit
{
    public int UnitID { get; set; }
    public int StageID { get; set; }
    public string Name { get; set; }
    public string Term { get; set; }
    public double Price { get; set; }
    public bool Free { get; set; }
}

public class Lesson
{
    public int LessonID { get; set; }
    public int UnitID { get; set; }
    public string Name { get; set; }
}

/// <summary>A question with four choices; the choices carry the values 1..4 and Right is the right one's value.</summary>
public class Question
{
    public int QuestionID { get; set; }
    public int UnitID { get; set; }
    public int LessonID { get; set; }
    public string Text { get; set; }
    public List<string> Choices { get; set; } = new();
    public int Right { get; set; }
    public double Mark { get; set; } = 1;
    public string Comment { get; set; }
    public string CommentDetail { get; set; }
    public bool CommentServer { get; set; }
}

/// <summary>MonthID &gt; 0: a monthly exam; CourseID &gt; 0: a course exam; Free: listed among the free exams.</summary>
public class Exam
{
    public int ExamID { get; set; }
    public int StageID { get; set; }
    public string Name { get; set; }
    public string Term { get; set; }
    public int MonthID { get; set; }
    public int CourseID { get; set; }
    public bool Free { get; set; }
    public bool Center { get; set; }
    public bool Visible { get; set; } = true;
    public int Minutes { get; set; }
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
    public DateTime AnswerDate { get; set; }
    public string Video { get; set; }
    public List<Question> Questions { get; set; } = new();
}

/// <summary>Like Exam for the lists; its exam (when ExamQuestions is not empty) is keyed by LectureID.</summary>
public class Lecture
{
    public int LectureID { get; set; }
    public int StageID { get; set; }
    public string Name { get; set; }
    public string Term { get; set; }
    public int MonthID { get; set; }
    public int CourseID { get; set; }
    public bool Free { get; set; }
    public bool Center { get; set; }
    public string Image { get; set; }
    public List<Video> Videos { get; set; } = new();
    public List<FileLink> Files { get; set; } = new();
    public int ExamMinutes { get; set; }
    public string ExamVideo { get; set; }
    public List<Question> ExamQuestions { get; set; } = new();
}

public class Video
{
    public int VideoID { get; set; }
    public string Name { get; set; }
    public string Link { get; set; }
    public bool Server { get; set; }
}

public class FileLink
{
    public int FileID { get; set; }
    public string Name { get; set; }
    public string Link { get; set; }
}

public class NoteBook
{
    public int NoteBookID { get; set; }
    public int StageID { get; set; }
    public int UnitID { get; set; }
    public string Name { get; set; }
    public double Price { get; set; }
    public bool Free { get; set; }
    public List<FileLink> Files { get; set; } = new();
}

/// <summary>StageID 0: for every stage.</summary>
public class Notification
{
    public int NotificationID { get; set; }
    public int StageID { get; set; }
    public string Title { get; set; }
    public string Message { get; set; }
    public DateTime Date { get; set; }
}

/// <summary>A child's attendance at one lesson of a group (Type "غياب" = absent) with its mark.</summary>
public class Coming
{
    public int ComingID { get; set; }
    public int StudentID { get; set; }
    public int SubjectID { get; set; }
    public DateTime Date { get; set; }
    public string Type { get; set; }
    public double Mark { get; set; }
    public double TotalMark { get; set; }
    public string Note { get; set; }
    public string MarkNote { get; set; }
    public string HomeWork { get; set; }
    public string HomeWorkNote { get; set; }
}

/// <summary>A child's mark in a centre exam.</summary>
public class ReportExam
{
    public int ID { get; set; }
    public int StudentID { get; set; }
    public int SubjectID { get; set; }
    public string Name { get; set; }
    public DateTime Date { get; set; }
    public double Mark { get; set; }
    public double StudentMark { get; set; }
    public string Note { get; set; }
}

/// <summary>A notebook a stage's children pay for in a month.</summary>
public class ReportNoteBook
{
    public int ID { get; set; }
    public int StageID { get; set; }
    public int SubjectID { get; set; }
    public int Month { get; set; }
    public string Name { get; set; }
    public double Price { get; set; }
}

public class PrivateMessage
{
    public int ChatStudentID { get; set; }
    public string AccountId { get; set; }
    public string Message { get; set; }
    public bool Teacher { get; set; }
    public string Type { get; set; } = "text";
    public string Url { get; set; }
    public DateTime Date { get; set; }
    public bool Read { get; set; }
}

/// <summary>FromID is the teacher's id or an account id.</summary>
public class StageMessage
{
    public int ChatStageID { get; set; }
    public int StageID { get; set; }
    public string FromID { get; set; }
    public string Message { get; set; }
    public string Type { get; set; } = "text";
    public string Url { get; set; }
    public DateTime Date { get; set; }
}
