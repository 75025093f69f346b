using System;
using Xamarin.Forms;

namespace QuanoTra.Models
{
    /// <summary>
    /// One lecture attendance of a child. The *user fields and ComingTypecolor are filled by the
    /// app for display.
    /// </summary>
    public class TblFatherStudentComing
    {
        public int FatherStudentComingID { get; set; }
        public string FatherStudentComingType { get; set; }
        public DateTime FatherStudentComingTime { get; set; }
        public DateTime FatherStudentGroupComingCountDate { get; set; }
        public double FatherStudentComingMark { get; set; }
        public double FatherStudentComingTotalMark { get; set; }
        public string FatherStudentComingMarkNote { get; set; }
        public string FatherStudentComingNote { get; set; }
        public string FatherStudentComingHomeWork { get; set; }
        public string FatherStudentComingHomeWorkNote { get; set; }
        public string FatherStudentComingDateuser { get; set; }
        public string FatherStudentComingTimeuser { get; set; }
        public Color ComingTypecolor { get; set; }
    }
}
