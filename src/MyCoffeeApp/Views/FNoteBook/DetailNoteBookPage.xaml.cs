/*
 * Builds the page from its compiled XAML, then binds it to a new DetailNoteBookViewModel created
 * for the notebook ID passed in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MyCoffeeApp.ViewModels;

namespace MyCoffeeApp.Views.FNoteBook
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailNoteBookPage : ContentPage
    {
        public DetailNoteBookPage(int NoteBookID)
        {
            InitializeComponent();
            BindingContext = new DetailNoteBookViewModel(NoteBookID);
        }
    }
}
