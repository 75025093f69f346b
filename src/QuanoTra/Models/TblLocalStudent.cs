/*
 * Stores a student locally, with its own Key LocalStudentID separate from StudentID. Phones and
 * the visibility value are plain strings.
 */
using QuanoTra.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuanoTra.Models
{
   public class TblLocalStudent 
    {
        [Key]
        public int LocalStudentID { get; set; }
        public int StudentID { get; set; }
        public string StudentName { get; set; }
        public string StudentFatherPhone1 { get; set; }
        public string StudentFatherPhone2 { get; set; }
        public string StudentVisible { get; set; }
    }
}
