/*
 * Shows a web view pointed at the given URL and keeps a bindable IsLoading flag that starts true
 * and turns false when navigation completes. Each time the web view gains focus, the page's
 * navigation bar is toggled.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FVedios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VedioShowPage : ContentPage
    {
        /// <summary>
        /// Defaults to true, so the page counts as loading until the first Navigated event.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create("IsLoading",typeof(bool),typeof(VedioShowPage),true,BindingMode.TwoWay
            );
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty);}
            set 
            { 
                // Unchanged values return early, so no redundant property notification is raised.
                if (IsLoading == value)
                {
                    return;
                }
                SetValue(IsLoadingProperty, value);
                OnPropertyChanged();
            }
        }

        public VedioShowPage(string url)
        {
            InitializeComponent();
            WbView.Source = url;

        }

        void OnWebViewNavigated(object sender, EventArgs eventArgs)
        {
            IsLoading = false;

        }
        
        private void WbView_Focused(object sender, FocusEventArgs e)
        {
            if (NavigationPage.GetHasNavigationBar(this))
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
            // Dropping focus lets the next tap raise Focused again and toggle the bar back.
            WbView.Unfocus();
        }
    }
}
