using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuanoTra.ViewModel;
using MvvmHelpers;

namespace MyCoffeeApp.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamMonth : ContentPage
    {
        public ExamMonth()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = new FilesViewModel();
        }
    }
}
