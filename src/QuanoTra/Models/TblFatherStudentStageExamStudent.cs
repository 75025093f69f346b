using System;

namespace QuanoTra.Models
{
    /// <summary>
    /// A child's mark in one exam of the stage, out of FatherStudentStageExamMark.
    /// </summary>
    public class TblFatherStudentStageExamStudent
    {
        public string FatherStudentStageExamName { get; set; }
        public DateTime FatherStudentStageExamStudentDate { get; set; }
        public double FatherStudentStageExamStudentMark { get; set; }
        public double FatherStudentStageExamMark { get; set; }
        public string FatherStudentStageExamStudentNote { get; set; }
    }
}
