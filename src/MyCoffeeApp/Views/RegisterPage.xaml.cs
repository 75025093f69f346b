/*
 * Code-behind for a registration page that loads its XAML layout and binds it to a new view model.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace MyCoffeeApp.Views
{
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model.
            BindingContext = new ViewModels.RegisterPageViewModel();
        }
    }
}
