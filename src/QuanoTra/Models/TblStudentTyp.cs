/*
 * Student type lookup with a Key TypID and text.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace QuanoTra.Models
{
  public  class TblStudentTyp
    {
        [Key]
        public int TypID { get; set; }
        public string Type { get; set; }
    }
}
