/*
 * Binds a new ChatGroubViewModel before the XAML loads and keeps the message list at its newest
 * entry. A "ScrollToEnd" message from any ChatGroubViewModel scrolls with animation. Each
 * appearance runs the view model's appearing step, then jumps to the end without animation.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xamarinchatsr.ViewModel;

namespace QuanoTra.Views.FChat
{
    /// <summary>
    /// The stage's group chat, bound to ChatGroubViewModel in the way ChatPage binds the private
    /// chat.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatGroubPage : ContentPage
    {
        ChatGroubViewModel _viewModel;

        public ChatGroubPage()
        {
            BindingContext = _viewModel = new ChatGroubViewModel();
            InitializeComponent();
            MessagingCenter.Subscribe<ChatGroubViewModel>(this, "ScrollToEnd", (sender) =>
            {
                ScrollToEnd(true);
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
            ScrollToEnd(false);
        }

        void ScrollToEnd(bool animated = true)
        {
            // Cast<object>() lets LINQ read the untyped ItemsSource; on an empty list, last is
            // null.
            var last = this.ChatList.ItemsSource.Cast<object>().LastOrDefault();

            this.ChatList.ScrollTo(last, ScrollToPosition.End, animated);
        }
    }
}
