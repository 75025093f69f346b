using Octane.Xamarin.Forms.VideoPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FVedios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VedioMonth : ContentPage
    {
        public VedioMonth()
        {
            InitializeComponent();

            // Each page instance creates its own view model, which the XAML bindings resolve
            // against.
            BindingContext = new VedioMonthViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

    }
}
