/*
 * Creates one AllCourceVediosViewModel per page, makes it the binding context and hands each
 * appearance of the page to it.
 */
using QuanoTra.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FVedios
{
    /// <summary>
    /// The courses tab of VedioTabbedPage: lectures grouped by course.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VedioCource : ContentPage
    {
        AllCourceVediosViewModel _viewModel;

        public VedioCource()
        {
            InitializeComponent();
            BindingContext = _viewModel = new AllCourceVediosViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so the view model's own OnAppearing step repeats each
            // time the tab is shown.
            _viewModel.OnAppearing();
        }
    }
}
