namespace MyCoffeeApp.Views.FVedios
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VedioMonth : ContentPage
    {
    }
}
