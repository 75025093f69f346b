/*
 * Describes a chain of records: units point to a stage, lessons to a unit, and questions to a
 * lesson, each identified by a Key property. TblQuestionCount holds three tallies that TblQuestion
 * also carries as unmapped fields, so a single question object can hold them too. NotMapped
 * properties, such as a question's StageID, UnitTerm and UnitID, are left out of mapping and must
 * be filled by whoever builds the object.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuanoTra.Models
{
    public class TblUnits
    {
        [Key]
        public int UnitID { get; set; }
        public int StageID { get; set; }
        /// <summary>
        /// ForeignKey ties the TblStage navigation property to StageID, so the related stage is
        /// found through that number rather than through another key property.
        /// </summary>
        [ForeignKey("StageID")]
        public TblStage TblStage { get; set; }
        public string UnitName { get; set; }
        public string UnitTerm { get; set; }
        public string UnitVisible { get; set; }
        /// <summary>
        /// UnitPrice is a double while UnitPriceUser is a string; they are separate values, and
        /// nothing here converts one into the other.
        /// </summary>
        public double UnitPrice { get; set; }
        public string QuestionFree { get; set; }
        public string QuestionOpen { get; set; }
        public string UnitPriceUser{ get; set; }
        public int QuestionCount { get; set; }
    }

    public class TblLesson
    {
        [Key]
        public int LessonID { get; set; }
        public int UnitID { get; set; }
        public string LessonName { get; set; }
        public int QuestionCount { get; set; }
    }
    public class TblQuestionCount
    {
        public int CountNew { get; set; }
        public int CountRight { get; set; }
        public int CountWrong { get; set; }
    }
    public class TblQuestion 
    {
        [Key]
        public int QuestionID { get; set; }
        public int LessonID { get; set; }
        public string BankType { get; set; }
        public string QuestionName { get; set; }
        public string InsertImage { get; set; }
        public string QuestionImage { get; set; }
        /// <summary>
        /// Each of the six choices pairs an integer with display text, and QuestionChoiceRight is a
        /// separate integer; QuestionChoiceRightName and QuestionChoiceRight1 to 4 below are
        /// unmapped strings.
        /// </summary>
        public int QuestionChoice1 { get; set; }
        public string QuestionChoiceName1 { get; set; }
        public int QuestionChoice2 { get; set; }
        public string QuestionChoiceName2 { get; set; }
        public int QuestionChoice3 { get; set; }
        public string QuestionChoiceName3 { get; set; }
        public int QuestionChoice4 { get; set; }
        public string QuestionChoiceName4 { get; set; }
        public int QuestionChoice5 { get; set; }
        public string QuestionChoiceName5 { get; set; }
        public int QuestionChoice6 { get; set; }
        public string QuestionChoiceName6 { get; set; }
        public int QuestionChoiceRight { get; set; }
        public string QuestionVisible { get; set; }
        public string QuestionComment { get; set; }
        public string QuestionCommentDetail { get; set; }
        public int QuestionUnitCount { get; set; }
        public int QuestionLessonCount { get; set; }

        [NotMapped]
        public int StageID { get; set; }
        [NotMapped]
        public string UnitTerm { get; set; }
        [NotMapped]
        public int UnitID { get; set; }
        [NotMapped]
        public string QuestionChoiceRightName { get; set; }
        [NotMapped]
        public string QuestionChoiceRight1 { get; set; }
        [NotMapped]
        public string QuestionChoiceRight2 { get; set; }
        [NotMapped]
        public string QuestionChoiceRight3 { get; set; }
        [NotMapped]
        public string QuestionChoiceRight4 { get; set; }
        [NotMapped]
        public int CountNew { get; set; }
        [NotMapped]
        public int CountRight { get; set; }
        [NotMapped]
        public int CountWrong { get; set; }
        public string TypeChoice { get; set; }
        public int ChoiceNewID { get; set; }
    }
}
