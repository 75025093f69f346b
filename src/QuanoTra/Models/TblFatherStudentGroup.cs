using System;

namespace QuanoTra.Models
{
    /// <summary>
    /// One child of the parent in one group. FatherStudentGroupName2 is filled by the app when the
    /// same child comes back in a second group.
    /// </summary>
    public class TblFatherStudentGroup
    {
        public int FatherStudentGroupID { get; set; }
        public int StudentGroupID { get; set; }
        public int StudentID { get; set; }
        public int StageID { get; set; }
        public int FatherSubjectID { get; set; }
        public string FatherStudentName { get; set; }
        public string FatherStudentStageName { get; set; }
        public string FatherStudentGroupName { get; set; }
        public string FatherStudentGroupName2 { get; set; }
        public string FatherStudentGroupVisible { get; set; }
        public string FatherStudentGroupArchive { get; set; }
        public DateTime? FatherStudentGroupArchiveDate { get; set; }
        public string FatherStudentGroupArchiveNote { get; set; }
        public string Message { get; set; }
    }
}
