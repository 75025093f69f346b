/*
 * Shows one notebook unit by loading its XAML layout and binding it to a view model for that
 * unit's ID.
 */
using MyCoffeeApp.Models;
using MyCoffeeApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FNoteBook
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoteBookPage : ContentPage
    {
        public NoteBookPage(int UnitID)
        {
            InitializeComponent();
            // Each page gets its own view model built from the given ID, so data bindings declared
            // in the XAML read from it.
            this.BindingContext = new NoteBookUnitViewModel(UnitID);
        }

    }

}
