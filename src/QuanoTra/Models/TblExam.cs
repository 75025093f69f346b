/*
 * Describes an exam's stage, term, month, course, timing and visibility settings, plus unmapped
 * fields for one student's status and marks on that exam. Key marks ExamID as the identifying
 * property, and NotMapped keeps the per-student fields out of mapping. TblExammonth groups exams
 * under a month label along with a count, a pay status and a course name.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuanoTra.Models
{
    public class TblExam
    {
        [Key]
        public int ExamID { get; set; }
        public int StageID { get; set; }
        public string ExamTerm { get; set; }
        public string ExamName { get; set; }
        public int ExamTime { get; set; }
        public string ExamCenter { get; set; }
        public string ExamFree { get; set; }
        public int MonthID { get; set; }
        public int CourseID { get; set; }
        /// <summary>
        /// Start and end are each held twice, once as a string and once as a DateTime, and both
        /// forms are mapped; nothing here keeps the two in step.
        /// </summary>
        public string ExamStart { get; set; }
        public DateTime ExamStartDate { get; set; }
        public string ExamEnd { get; set; }
        public DateTime ExamEndDate { get; set; }
        public string ExamShow { get; set; }
        public string ExamAnswerShow { get; set; }
        public string ExamVideo { get; set; }
        public string ExamVisible { get; set; }

        [NotMapped]
        public string ModelExamCenterText { get; set; }
        [NotMapped]
        public string ModelStudentPay { get; set; }
        [NotMapped]
        public string ModelStudentAnswer { get; set; }
        [NotMapped]
        public string ModelStudentExamShow { get; set; }
        [NotMapped]
        public string ModelMessage { get; set; }
        [NotMapped]
        public string ModelExamTime { get; set; }
        [NotMapped]
        public string ExamPay { get; set; }
        [NotMapped]
        public string SettingExamShow { get; set; }
        [NotMapped]
        public int ExamQuestionCount { get; set; }
        [NotMapped]
        public double ExamMark { get; set; }
        [NotMapped]
        public double StudentMark { get; set; }
        [NotMapped]
        public DateTime ExamAnswerDate { get; set; }
        [NotMapped]
        public string ExamAnswerFinish { get; set; }
        [NotMapped]
        public string ExamAnswerFinishDetail { get; set; }

        [NotMapped]
        public string CourseName{ get; set; }

        /// <summary>
        /// ExamCount and Exammonth carry no NotMapped attribute, so they belong to the mapped shape
        /// even though they repeat TblExammonth's grouping fields.
        /// </summary>
        public int ExamCount { get; set; }
        public string Exammonth { get; set; }
    }

    public class TblExammonth
    {
        public int ExamCount { get; set; }
        public string Exammonth { get; set; }
        public string StudentPay { get; set; }
        public string CourseName {get;set;}
        /// <summary>
        /// No constructor creates Exams, so it stays null until assigned; as an
        /// ObservableCollection it notifies bound views when items are added or removed.
        /// </summary>
        public ObservableCollection<TblExam> Exams { get; set; }
    }

}
