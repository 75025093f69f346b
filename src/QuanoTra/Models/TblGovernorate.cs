/*
 * Holds one governorate's key and name, plus a list of further TblGovernorate records carried with
 * it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace QuanoTra.Models
{
    public class TblGovernorate
    {
        [Key]
        public int GovernorateID { get; set; }
        public string Governorate { get; set; }
        public IList<TblGovernorate> FillGovernorate { get; set; }
    }
}
