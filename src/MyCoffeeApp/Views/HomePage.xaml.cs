/*
 * A Xamarin.Forms home screen that builds item templates for a carousel and a student list, binds
 * itself to a HomePageViewModel, and turns button and tap events into pushes of other pages onto
 * the navigation stack of the application's main page. Both constructors run the same setup and
 * differ only in the value they store in GotoCartDetailPage. On appearing the page sets the view
 * model's IsBusy flag, and the hardware back button is intercepted so the default back navigation
 * is suppressed.
 */
using MyCoffeeApp.Views.QustionBank;
using QuanoTra.Views.FMain;
using ShoppingCarts.Model;
using ShoppingCarts.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MyCoffeeApp.Views.FNoteBook;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using MyCoffeeApp.Views.FExames;
using Rg.Plugins.Popup.Services;
using xamarinchatsr.Views.FPopup;
using MyCoffeeApp.Views.FVedios;

namespace MyCoffeeApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
       /// <summary>
       /// The same instance is assigned to BindingContext, so XAML bindings and code that reaches
       /// this field share one view model.
       /// </summary>
       public HomePageViewModel _ViewModel;
         /// <summary>
         /// False after the parameterless constructor and true after the bool overload.
         /// </summary>
         bool GotoCartDetailPage ;
        public HomePage()
        {
            InitializeComponent();
            CarouselImages.ItemTemplate = CreateCarouselItemTemplate();
            // The factory lambda runs for each realised item and passes this page to every card
            // through parentValues.
            StudentsView.ItemTemplate = new DataTemplate(() => new StudentCardTemplate { parentValues = new object[] { this } }.LoadDataTemplate());

            BindingContext = _ViewModel = new HomePageViewModel();
            GotoCartDetailPage = false;
        }

        public HomePage(bool CartImage)
        {
            InitializeComponent();
            CarouselImages.ItemTemplate = CreateCarouselItemTemplate();
            StudentsView.ItemTemplate = new DataTemplate(() => new StudentCardTemplate { parentValues = new object[] { this } }.LoadDataTemplate());

            BindingContext = _ViewModel = new HomePageViewModel();
          
            // The CartImage argument is not read, so passing false still sets this flag to true.
            GotoCartDetailPage = true;

        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // IsBusy is set on a thread-pool thread through Task.Run, and the await resumes only
            // after that assignment has completed.
            await Task.Run(() => {
                _ViewModel.IsBusy = true;
            });
        }

        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The pattern match returns early when the selection is null or not an Item, which
            // also covers the event raised when the selection is reset to null below.
            if (!(((ListView)sender).SelectedItem is Item item))
                return;

            await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());

            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new FreeExamsPage());
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new TeacherPage());
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new ProfilePage());
        }

        private async void Button_ClickedExam(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new MyCoffeeApp.Views.FExames.ExamTabbedPage1());
        }

        private async void Button_ClickedLecture(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new VedioTabbedPage());
        }

        private async void Button_ClickedReport(object sender, EventArgs e)
        {
            // The two zero arguments are passed to ReportPage unchanged.
            await Application.Current.MainPage.Navigation.PushAsync(new ReportPage(0, 0));
        }

        private async void Button_ClickedQuestionBank(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new AllQustionBankPage());
        }

        private async void Button_ClickedLicturFree(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new FreeVedioPage());
        }

        private async void Button_ClickedTeacher(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new TeacherPage());

        }

        private async void Button_ClickedExamFree(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new FreeExamsPage());


        }

        private async void Button_ClickedPdf(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushAsync(new UnitNoteBookPage());

        }
        protected override bool OnBackButtonPressed()
        {
            // The exit popup appears only when the main page is not a HomePage; otherwise the
            // press is swallowed and nothing happens.
            if (!(Application.Current.MainPage is HomePage))
            {
                // The push is not awaited, so true is returned before the popup has finished
                // showing.
                PopupNavigation.Instance.PushAsync(new ExitePopaupPage(1), true);
            }
            // Returning true marks the press as handled, so the platform never pops this page
            // itself.
            return true;
        }
    }
}
