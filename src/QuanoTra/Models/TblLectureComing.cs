/*
 * Plain record pairing a student and lecture video with a date and an integer visibility value.
 */
using System;

namespace QuanoTra.Models
{
   public class TblLectureComing
    {
        public int StudentID { get; set; }
        public int LectureVideoID { get; set; }
        public DateTime LectureComingDate { get; set; }
        public int LectureComingVisible { get; set; }

    }
}
