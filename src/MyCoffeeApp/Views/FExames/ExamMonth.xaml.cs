/*
 * Shows a list of exams whose items expand to reveal a details grid with a fold-and-fade
 * animation. The page is bound to an AllExameViewModel, whose OnAppearing runs each time the page
 * appears. When an expander is tapped, its IsExpanded state decides whether the "DetailsView" grid
 * inside it is opened or closed.
 */
using MyCoffeeApp.Models;
using QuanoTra.ViewModel;

using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamMonth : ContentPage
    {

        private AllExameViewModel _viewModel;

        DetailsExameViewModel vw;

        private object _olddetailsView;
        public object olddetailsView
        {
            get
            {
                return _olddetailsView;
            }
            set
            {
                // Raises PropertyChanged only when the value differs by object.Equals, so
                // repeating the same value notifies nobody.
                if (object.Equals(_olddetailsView, value))
                {
                    return;
                }

                _olddetailsView = value;
                OnPropertyChanged(nameof(olddetailsView));
            }
        }


        public ExamMonth()
        {
            vw = new DetailsExameViewModel(0, "", "");
            InitializeComponent();
            ItemsListView.ItemTemplate = new DataTemplate(CreateExamMonthView);
            BindingContext = _viewModel = new AllExameViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();

        }

        async Task OpenAnimation(View view, uint length=250)
             {
            try
            {
                // The view starts folded back 90 degrees and transparent before it is made
                // visible, so the animation plays from that state.
                view.RotationX = -90;
                view.IsVisible = true;
                view.Opacity = 0;

                // Not awaited, so the fade runs alongside the rotation, both lasting length
                // milliseconds (250 by default).
                view.FadeTo(1, length);

                await view.RotateXTo(0, length);



            }
            catch (Exception ex)
            {
                await DisplayAlert("", ex?.ToString() ?? "", "ok");
            }


        }


        async Task CloseAnimation(View view,uint length=250)
        {
            view.FadeTo(0, length);

            await view.RotateXTo(-90, length);

            // The view is hidden only after the rotation finishes, so the fold is seen before the
            // view leaves the layout.
            view.IsVisible = false;
        }


        private async void MainExpander_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                Xamarin.CommunityToolkit.UI.Views.Expander expander = sender as Xamarin.CommunityToolkit.UI.Views.Expander;
                Grid detailsView = expander.FindByName<Grid>("DetailsView");

                if (expander.IsExpanded)
                {
                    await OpenAnimation(detailsView);
                }
                else
                {
                    await CloseAnimation(detailsView);
                }
            }
            catch (Exception ex)
            {
                // Any failure while finding the grid or animating it is shown as the exception's
                // full text in an alert.
                await DisplayAlert("", ex?.ToString() ?? "", "ok");
            }
        }
    }
}
