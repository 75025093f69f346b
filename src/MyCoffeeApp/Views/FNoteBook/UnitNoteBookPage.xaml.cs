using ConnectionChangeFormsSample.Views;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FNoteBook
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnitNoteBookPage : ContentPage
    {
        public UnitNoteBookPage()
        {
            InitializeComponent();
            // Must be a NoteBookViewModel: the tap commands find it by ancestor type, and refresh,
            // both lists and their visibility flags bind to it.
            BindingContext = new NoteBookViewModel();
        }
    }
}
