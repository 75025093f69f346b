/*
 * Code-behind for a page that loads its XAML, binds a new NotificationPageViewModel, and marks
 * that view model busy whenever the page appears.
 */
namespace MyCoffeeApp.Views {
	using global::ShoppingCarts.ViewModels;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationPage : global::Xamarin.Forms.ContentPage {
		private NotificationPageViewModel viewModel;

		public NotificationPage() {
			InitializeComponent();
			// Keeping the view model in a field lets OnAppearing reach it without casting
			// BindingContext.
			BindingContext = viewModel = new NotificationPageViewModel();
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			viewModel.IsBusy = true;
		}
	}
}
