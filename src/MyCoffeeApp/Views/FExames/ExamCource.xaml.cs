using MyCoffeeApp.APIClient;
using Shared.Models;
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
            // Read once when the page is built; currentUser must already be set.
            NivelUser = App.Settings.currentUser.nivel;
        }
    }
}
