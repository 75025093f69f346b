/*
 * Code-behind for a free-video page. The constructor creates the view model, makes it the binding
 * context and watches its FullScreen change notifications. A bindable IsLoading flag starts true
 * and is cleared when the web view finishes navigating. Each full-screen toggle hides or shows
 * WATCHLIST and the navigation bar together.
 */
using QuanoTra.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FMain
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FreeVedioPage : ContentPage
    {
        public FreeVedioPage()
        {
            InitializeComponent();
            this.BindingContext = AllVediosFreeViewModel = new AllVediosFreeViewModel();
            // Entering and leaving full screen hide and show the list and the navigation bar.
            AllVediosFreeViewModel.PropertyChanged += (s, e) => { if (e.PropertyName == "FullScreen") ToggleFullScreen(s, e); };
         
        }
       
        private AllVediosFreeViewModel AllVediosFreeViewModel;
     

        /// <summary>
        /// Defaults to true with one-way binding, so the page reports loading until
        /// OnWebViewNavigated sets it to false.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create("IsLoading", typeof(bool), typeof(FreeVedioPage), true, BindingMode.OneWay, null, null);
        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set
            {
                // Returning early on an unchanged value avoids a redundant notification.
                // OnPropertyChanged with no argument reports the caller's name, IsLoading.
                if (IsLoading == value)
                    return;
                SetValue(IsLoadingProperty, value);
                OnPropertyChanged();
              

            }
        }

        private void OnWebViewNavigated(object sender, EventArgs eventArgs)
        {
            IsLoading = false;
        }

        private void VideoPlayer_PlayerStateChanged(object sender, Octane.Xamarin.Forms.VideoPlayer.Events.VideoPlayerStateChangedEventArgs e)
        {

        }

        private void ToggleFullScreen(object sender, EventArgs e)
        {
            // The new state comes from the current visibility of WATCHLIST, not from the view
            // model's FullScreen value, so each notification flips the layout once.
            if (WATCHLIST.IsVisible == true)
            {
                WATCHLIST.IsVisible = false;
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {

                WATCHLIST.IsVisible = true;
                NavigationPage.SetHasNavigationBar(this, true);
            }
        }

        private void VideoPlayer_Playing(object sender, Octane.Xamarin.Forms.VideoPlayer.Events.VideoPlayerEventArgs e)
        {
      
        }
    }
}
