using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamCource : ContentPage
    {
        public ExamCource()
        {
            InitializeComponent();
        }
    }
}
