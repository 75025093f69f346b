using QuanoTra.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MyCoffeeApp.ViewModels
{
    /// <summary>
    /// The notebooks of one unit (NoteBookPage): NoteBookViewModel's notebook list, labels and
    /// gate, loaded from the unit's notebooks.
    /// </summary>
    public class NoteBookUnitViewModel : NoteBookViewModel
    {
        private readonly int GlobalUnitID;

        public NoteBookUnitViewModel(int UnitID)
        {
            GlobalUnitID = UnitID;
            IsUnitVisibl = false;
            IsNoteBookVisible = true;
        }

        protected override Task<List<TblNoteBook>> GetNoteBooks() => Services.ApiService.GetNoteBookUnit(GlobalUnitID);
    }
}
