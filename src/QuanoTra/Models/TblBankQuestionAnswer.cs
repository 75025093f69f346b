/*
 * Records a student's answer to a bank question, and carries the question's text, images, choices
 * and counts in the same object. Data-annotation attributes steer mapping: Key marks the
 * identifying property, and each NotMapped property is left out, so those values live only in
 * memory and must be filled by whoever builds the object. TblBankAnswer is a plain carrier for the
 * stored answer fields, without the question extras or LectureVideoServer.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuanoTra.Models
{
    public class TblBankQuestionAnswer
    {
        [Key]
        public int BankQuestionAnswerID { get; set; }
        public string StudentID { get; set; }
        public int QuestionID { get; set; }
        public int BankQuestionAnswerRight { get; set; }
        public string BankQuestionAnswerVisible { get; set; }
        public string LectureVideoServer { get; set; }

        [NotMapped]
        public string QuestionName { get; set; }
        [NotMapped]
        public string InsertImage { get; set; }
        [NotMapped]
        public string QuestionImage { get; set; }
        /// <summary>
        /// Each of the six choices pairs an integer with a name, and QuestionChoiceRight is a
        /// separate integer.
        /// </summary>
        [NotMapped]
        public int QuestionChoice1 { get; set; }
        [NotMapped]
        public string QuestionChoiceName1 { get; set; }
        [NotMapped]
        public int QuestionChoice2 { get; set; }
        [NotMapped]
        public string QuestionChoiceName2 { get; set; }
        [NotMapped]
        public int QuestionChoice3 { get; set; }
        [NotMapped]
        public string QuestionChoiceName3 { get; set; }
        [NotMapped]
        public int QuestionChoice4 { get; set; }
        [NotMapped]
        public string QuestionChoiceName4 { get; set; }
        [NotMapped]
        public int QuestionChoice5 { get; set; }
        [NotMapped]
        public string QuestionChoiceName5 { get; set; }
        [NotMapped]
        public int QuestionChoice6 { get; set; }
        [NotMapped]
        public string QuestionChoiceName6 { get; set; }
        [NotMapped]
        public int QuestionChoiceRight { get; set; }
        [NotMapped]
        public string Message { get; set; }
        /// <summary>
        /// QuestionComment has no NotMapped attribute, so unlike QuestionCommentDetail it belongs
        /// to the mapped shape.
        /// </summary>
        public string QuestionComment { get; set; }
        [NotMapped]
        public string QuestionCommentDetail { get; set; }
        [NotMapped]
        public int QuestionUnitCount { get; set; }
        [NotMapped]
        public int QuestionLessonCount { get; set; }
    }
    public class TblBankAnswer
    {
        public string StudentID { get; set; }
        public int QuestionID { get; set; }
        public int BankQuestionAnswerID { get; set; }
        public int BankQuestionAnswerRight { get; set; }
        public string BankQuestionAnswerVisible { get; set; }
    }
}
