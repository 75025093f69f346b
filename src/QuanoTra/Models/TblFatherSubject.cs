using System.Collections.Generic;

namespace QuanoTra.Models
{
    /// <summary>
    /// A subject of the report picker. The server answers with SubjectList; the app builds one
    /// entry per item from FatherSubjectName and FatherSubjectID.
    /// </summary>
    public class TblFatherSubject
    {
        public int FatherSubjectID { get; set; }
        public string FatherSubjectName { get; set; }
        public List<SubjectlistModel> SubjectList { get; set; }
    }
}
