/*
 * Defines lecture-related data shapes: TblLecture, TblLectureVideo and TblLectureFile as
 * key-annotated records, and Month and Cources as bindable objects derived from BaseViewModel. A
 * TblLectureVideo points at its TblLecture through LectureID, while TblLectureFile carries
 * LectureID only as a plain int. Month groups an ObservableCollection of TblLecture with a count
 * and course text. [NotMapped] members hold values that the mapping neither saves nor loads.
 */
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.ObjectModel;
using MyCoffeeApp.ViewModels;

namespace QuanoTra.Models
{
    /// <summary>
    /// StageID, MonthID, CourseID and the two number IDs are plain ints without navigation
    /// properties or [ForeignKey], unlike TblLectureVideo.
    /// </summary>
    public class TblLecture 
    {
        [Key]
        public int LectureID { get; set; }

        public int StageID { get; set; }
        public int MonthID { get; set; }
        public int LectureMonthNumberID { get; set; }
        public int CourseID { get; set; }
        public int LectureCourseNumberID { get; set; }
        public string LectureTerm { get; set; }
        public string LectureName { get; set; }
        public string LectureOnline { get; set; }
        public string LectureCenter { get; set; }
        public string LectureImage { get; set; }
        public string LectureView { get; set; }
        public string LectureVisible { get; set; }
        public string LectureFree { get; set; }
        /// <summary>
        /// CourseName through VideoCount are excluded from mapping; VideoCount stays 0 when nothing
        /// sets it.
        /// </summary>
        [NotMapped]
        public string CourseName { get; set; }
        [NotMapped]
        public string CoursePay { get; set; }
        [NotMapped] 
        public string CourseOpen { get; set; }
        [NotMapped]
        public int VideoCount { get; set; }
       
    }
}
namespace QuanoTra.Models
{
public class Month:BaseViewModel
{
    private int _LectureCount;
    public int LectureCount 
    { get => _LectureCount;
    set
        {
            // Only the return depends on the check, so an unchanged count, such as 3 then 3,
            // raises nothing, while 3 then 4 notifies.
            if (_LectureCount == value) return; 
                _LectureCount = value;
            OnPropertyChanged(nameof(LectureCount));
        }
    }
    private string _Lecturemonth;
    public string  Lecturemonth 
    { get => _Lecturemonth;
        set
        {
            // String == in C# compares values ordinally, matching the string.Equals checks in
            // TblExamAnswer, and two nulls count as equal.
            if (_Lecturemonth == value) return; 
                _Lecturemonth = value;
            OnPropertyChanged(nameof(Lecturemonth));
        }
    }
    private string _StudentPay;
    public string StudentPay 
    { get => _StudentPay;
        set
        {
            if (_StudentPay == value) return; 
            _StudentPay = value;
            OnPropertyChanged(nameof(StudentPay));
        }
    }
    private string _CourseName;
    public string CourseName 
    { get => _CourseName;
        set
        {
            if (_CourseName == value) return; 
            _CourseName = value;
            OnPropertyChanged(nameof(CourseName));
        }
    }
    private ObservableCollection<TblLecture> _Lecture;
    public ObservableCollection<TblLecture> Lecture 
        {get => _Lecture;
        set {
            // Compared by reference, so assigning a new collection notifies even if it holds the
            // same lectures. Adding or removing items in the existing collection bypasses this
            // setter and relies on the collection's own change events.
            if (_Lecture == value) return;
            _Lecture = value;
            OnPropertyChanged(nameof(Lecture));


            }
        }
}
/// <summary>
/// Pairs a course ID with its name as a bindable item; reassigning an equal ID or name raises
/// nothing.
/// </summary>
public class Cources : BaseViewModel
{
    private int _CourseID;
    public int CourseID 
        { get => _CourseID;
        set
            {
            if (_CourseID == value) return;
            _CourseID = value;
            OnPropertyChanged(nameof(CourseID));
            
            }
        }
    private string _CourseName;
    public string CourseName 
    { get => _CourseName;
        set
        {
            if (_CourseName == value) return;
            _CourseName = value;
            OnPropertyChanged(nameof(CourseName));

        }
    }
}
}
namespace QuanoTra.Models
{
    public class TblLectureVideo
    {
        [Key]
        public int LectureVideoID { get; set; }
        public int LectureID { get; set; }
        /// <summary>
        /// Ties this navigation property to the LectureID int above, so both must refer to the same
        /// lecture row.
        /// </summary>
        [ForeignKey("LectureID")]
        public TblLecture TblLecture { get; set; }

        public string LectureVideoName { get; set; }
        public string  LectureVideoLink { get; set; }
        public string LectureVideoVisible { get; set; }
        public string LectureVideoServer { get; set; }
        [NotMapped]
        public string VideoView { get; set; }
        [NotMapped]
        public string LectureName { get; set; }
        [NotMapped]
        public string LectureImage{ get; set; }
        [NotMapped]
        public string LectureExam { get; set; }
        [NotMapped]
        public string ExamAnswer { get; set; }
        /// <summary>
        /// ExamMark and StudentMark are unmapped doubles; an unset instance holds 0 for both.
        /// </summary>
        [NotMapped]
        public double ExamMark { get; set; }
        [NotMapped]
        public double StudentMark { get; set; }
        public string LectureLinkType { get; set; }



    }
}
namespace QuanoTra.Models
{
/// <summary>
/// Links to its lecture only through the LectureID int, with no navigation property or
/// [ForeignKey].
/// </summary>
public class TblLectureFile
{
    [Key]
    public int LectureFileID { get; set; }
    public int LectureID { get; set; }
    public string LectureFileName { get; set; }
    public string LectureFileLink { get; set; }
    public string LectureFileVisible { get; set; }
}
}
