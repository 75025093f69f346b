/*
 * Stage with a Key StageID and a price. The ForeignKey attribute ties the tblApplicationUser
 * navigation to the string TeacherID column.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace QuanoTra.Models
{
  public  class TblStage
    {
        [Key]
        public int StageID { get; set; }
        public string TeacherID { get; set; }
        [ForeignKey("TeacherID")]
        public TblApplicationUser tblApplicationUser { get; set; }
        public string StageName { get; set; }
        public int StagePrice { get; set; }
        public string StageVisible { get; set; }
    }
}
