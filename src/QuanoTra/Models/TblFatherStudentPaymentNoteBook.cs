using System;

namespace QuanoTra.Models
{
    /// <summary>
    /// A child's month and notebook payment. PaymentMonth and PaymentNotebook hold the server's
    /// paid/unpaid text; FatherStudentPaymentNoteBookDateuser is filled by the app.
    /// </summary>
    public class TblFatherStudentPaymentNoteBook
    {
        public string PaymentMonth { get; set; }
        public DateTime? FatherStudentPaymentMonthDate { get; set; }
        public double FatherStudentPaymentMonthPrice { get; set; }
        public string PaymentNotebook { get; set; }
        public DateTime? FatherStudentPaymentNoteBookDate { get; set; }
        public string FatherStudentPaymentNoteBookDateuser { get; set; }
        public string FatherStudentPaymentNoteBookNote { get; set; }
        public double FatherStudentPaymentNoteBookPrice { get; set; }
        public string FatherStudentStageNoteBookName { get; set; }
        public double FatherStudentStageNoteBookPrice { get; set; }
    }
}
