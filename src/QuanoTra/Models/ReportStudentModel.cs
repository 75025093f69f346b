/*
 * Report shapes for one student: a student record holding per-lecture attendance groups, exam
 * results with chart points, question-bank totals and month entries. Constructors create every
 * contained list up front, so a new object can be filled with Add and no null checks; null comes
 * back only if a caller later assigns it to those properties.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QuanoTra.Models
{
    public class ReportStudentModel
    {
        public ReportStudentModel()
        {
            StudentLectureViewList = new List<ReportStudentLectureView>();
        }
        public string StudentID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Built on each read from the two name parts with one space between them; a null part
        /// counts as empty, so FirstName "A" with a null LastName gives "A " and two nulls give a
        /// single space.
        /// </summary>
        public string FullName
        {
            get
            {
                return FirstName + " " + LastName;
            }
        }
        public string PhoneNumber { get; set; }
        public string FatherPhoneNumber { get; set; }
        public string ImageUrl { get; set; }
        public string StudentActive { get; set; }
        public string StudentOnline { get; set; }
        public string StudentCenter { get; set; }
        public int StageID { get; set; }
        public int MonthID { get; set; }
        public List<ReportStudentLectureView> StudentLectureViewList { get; set; }

    }
    public class ReportStudentLectureView
    {
        public ReportStudentLectureView()
        {
            // ObservableCollection raises change notifications on adds and removes, which bound
            // views can follow; the outer StudentLectureViewList is a plain List and raises none.
            LectureViewList = new ObservableCollection<StudentLectureView>();
        }
        public int LectureId { get; set; }
        public string LectureName { get; set; }
        public string LectureCenter { get; set; }
        public string Coming { get; set; }
        public int LectureTotal { get; set; }
        public int LectureView { get; set; }
        public ObservableCollection<StudentLectureView> LectureViewList { get; set; }
    }
    public class StudentLectureView
    {
        public string LectureName { get; set; }
        public string Coming { get; set; }
    }

    public class ReportStudentExam
    {
        public ReportStudentExam()
        {
            ExamList = new List<StudentExam>();
            ExamChartList = new List<ExamChart>();
        }
        public int ExamID { get; set; }
        public string ExamName { get; set; }
        public string ExamCenter { get; set; }
        public int ExamMark { get; set; }
        public int Mark { get; set; }
        public int ExamMarkTotal { get; set; }
        public int MarkTotal { get; set; }

        public List<StudentExam> ExamList { get; set; }
        public List<ExamChart> ExamChartList { get; set; }
    }
    public class StudentExam
    {
        public int ExamID { get; set; }
        public string ExamName { get; set; }
        public int ExamMark { get; set; }
        public int Mark { get; set; }

    }
    public class ExamChart
    {
        public string x { get; set; }
        public int y { get; set; }
    }
    /// <summary>
    /// Question-bank tallies kept as plain integers; nothing here ties Total to the sum of Mark,
    /// Wrong and NotAnswer.
    /// </summary>
    public class BankQuestion
    {
        public int Total { get; set; }
        public int Mark { get; set; }
        public int Wrong { get; set; }
        public int NotAnswer { get; set; }
    }
    public class MonthName
    {
        public int MonthID { get; set; }
        public string Month { get; set; }
    }


}
