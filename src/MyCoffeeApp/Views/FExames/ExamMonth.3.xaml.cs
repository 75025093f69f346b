using MyCoffeeApp.ViewModels.FExames;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamMonth : ContentPage
    {
        public ExamMonth()
        {
            // Builds the XAML-defined UI; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
