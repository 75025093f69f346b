/*
 * Notebook record tied to a unit, with a double price and several string flags. NoteBookPriceUser
 * is text, not a number.
 */
namespace QuanoTra.Models
{
   public class TblNoteBook
    {
        public int NoteBookID { get; set; }
        public int UnitID { get; set; }
       public string NoteBookName { get; set; }
        public double NoteBookPrice { get; set; }

        public string NoteBookVisible { get; set; }
        public string NoteBookFree { get; set; }
        public string NoteBookOpen { get; set; }
        public string NoteBookPriceUser { get; set; }
    }
}
