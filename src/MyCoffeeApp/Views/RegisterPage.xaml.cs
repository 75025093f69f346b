using ConnectionChangeFormsSample.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace MyCoffeeApp.Views
{
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// The constructor sets no BindingContext, so the XAML bindings need one assigned
        /// elsewhere.
        /// </summary>
        public RegisterPage()
        {
            // Named elements such as Logo are null until this has run.
            InitializeComponent();
        }
    }
}
