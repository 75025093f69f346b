/*
 * Xamarin.Forms page that lists items from an AllVediosViewModel and animates the details grid
 * inside each expander when it is tapped. The constructor sets the list's item template and makes
 * a new view model the binding context, and OnAppearing forwards to that view model. A tap opens
 * or closes the expander's "DetailsView" grid with a fade and an X-axis flip, and any exception is
 * shown in an alert.
 */
using MyCoffeeApp.Models;
using QuanoTra.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MyCoffeeApp.Views.FVedios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VedioMonth : ContentPage
    {


        AllVediosViewModel _viewModel;
        object _olddetailsView;

        public object olddetailsView
        {
            get { return _olddetailsView; }
            set
            {
                // Returns early when the value is unchanged, so bindings get no redundant change
                // notification.
                if (Equals(_olddetailsView, value))
                    return;
                _olddetailsView = value;
                OnPropertyChanged("olddetailsView");
            }
        }


        public VedioMonth()
        {
            InitializeComponent();
            ItemsListView.ItemTemplate = new DataTemplate(LoadMonthTemplate);
            BindingContext = _viewModel = new AllVediosViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }


        #region Anmiations 

        //card view animation
        private async Task OpenAnimation(View view, uint length = 250)
        {
            try
            {
                // Starts edge-on at -90 degrees and transparent, so the grid appears to flip down
                // into view.
                view.RotationX = -90;
                view.IsVisible = true;
                view.Opacity = 0;
                // Not awaited, so the fade runs alongside the rotation and both take length
                // milliseconds.
                view.FadeTo(1, length);
                await view.RotateXTo(0, length);
            }
            catch (Exception ex)
            {
                await DisplayAlert("", ex.ToString(), "ok");
            }
        }

        private async Task CloseAnimation(View view, uint length = 250)
        {
            view.FadeTo(0, length);
            await view.RotateXTo(-90, length);
            // Hidden only after the rotation finishes, so the closing flip stays visible.
            view.IsVisible = false;
        }
        private async void MainExpander_Tapped(object sender, EventArgs e)
        {
            try
            {
                Expander expander = sender as Expander;

                // If the sender is not an Expander or has no grid named "DetailsView", a null
                // dereference follows and the catch below shows it as an alert.
                var detailsView = expander.FindByName<Grid>("DetailsView");
                if (expander.IsExpanded == true)
                {
                    await OpenAnimation(detailsView, 250);
                }
                else
                {
                    await CloseAnimation(detailsView, 250);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("", ex.ToString(), "ok");
            }
        }

        #endregion
    }

}
