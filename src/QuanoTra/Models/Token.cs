/*
 * Session values held after sign-in: access token, user and teacher IDs, names, credentials, an
 * integer expiration time, chat settings and an integer logged state. The password is held as a
 * plain string.
 */
namespace QuanoTra.Models
{
    public class Token
    {
        public string access_Token { get; set; }
        public string user_Id { get; set; }
        public string first_Name { get; set; }
        public string full_Name { get; set; }
        public string student_Type { get; set; }
        public string user_Name { get; set; }
        public string password { get; set; }
        public int expiration_Time { get; set; }
        public string teacherID { get; set; }
        public string ChatStudentID { get; set; }
        public int ChatStageID { get; set; }
        public string ChatUrl { get; set; }
        public int logged { get; set; }

    }
}
