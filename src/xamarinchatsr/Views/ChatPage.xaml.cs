/*
 * Chat screen that binds its list to a ChatViewModel and keeps the list scrolled to the newest
 * message. The view model is created before InitializeComponent, so the XAML bindings see it when
 * they load. The view model can ask for an animated scroll through MessagingCenter, and each time
 * the page appears it scrolls without animation.
 */
using FFImageLoading.Forms;
using System;
using System.Linq;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xamarinchatsr.Models;
using xamarinchatsr.ViewModel;

namespace xamarinchatsr.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage
    {
        /// <summary>
        /// Shared by the constructor, OnAppearing and the item-appearing handler.
        /// </summary>
        ChatViewModel _viewModel;
        Image playImage;
        bool finishedPlay;
      
        public ChatPage()
        {
            finishedPlay = true;
            BindingContext = _viewModel = new ChatViewModel();
            InitializeComponent();
            Subscribe();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
            ScrollToEnd(false);

        }
        private void Subscribe()
        {
            // Keyed by this page and the "ScrollToEnd" message, so any ChatViewModel sending it
            // triggers the scroll.
            MessagingCenter.Subscribe<ChatViewModel>(this, "ScrollToEnd", (sender) =>
            {
                ScrollToEnd(true);
            });
        }
        void ScrollToEnd(bool animated = true)
        {

            // An empty ItemsSource makes LastOrDefault yield null.
            var last = this.ChatList.ItemsSource.Cast<object>().LastOrDefault();

            this.ChatList.ScrollTo(last, ScrollToPosition.End, animated);

        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {

            // The tapped view's BindingContext must be a Chat, or the cast throws.
            var imageItem = (Chat)((BindableObject)sender).BindingContext;

            var allowFullscreen = imageItem.AllowFullscreen;
        }
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)

        {
        }
        private void Player_FinishedPlaying(object sender, EventArgs e)
        {
        }

        private void Button_Clicked(object sender, EventArgs e)
        {

        }

        private void ChatList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var appearingChat = (Chat)e.Item;
            // Count - 1 is the newest message and needs Messages to be non-empty.
            var lastItem = _viewModel.Messages[_viewModel.Messages.Count - 1];
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void ChatList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
