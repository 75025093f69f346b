/*
 * Xamarin.Forms page that creates a view model, uses it as the binding context, and passes each
 * appearance on to it.
 */
namespace QuanoTra.Views.FExames
{
    using System.Runtime.CompilerServices;
    using System.Web;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using FFImageLoading.Forms;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AllExamesPage : global::Xamarin.Forms.ContentPage
    {
        private global::QuanoTra.ViewModel.AllExameViewModel _viewModel;
        
        public AllExamesPage()
        {
            this.InitializeComponent();
            // One instance serves both the XAML bindings and the OnAppearing call, so both act on
            // the same state.
            this.BindingContext = _viewModel = new QuanoTra.ViewModel.AllExameViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.OnAppearing();
        }
    }
}
