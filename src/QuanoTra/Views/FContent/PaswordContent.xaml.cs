/*
 * Builds a password view that fades in its old-password field when created and opens an exit
 * popup, passing 0, when the login button is clicked.
 */
using MyCoffeeApp.Animations;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using xamarinchatsr.Views.FPopup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FContent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaswordContent : ContentView
    {
        public PaswordContent()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so the oldPassword control exists.
            OnAppearing();

        }

        protected async void OnAppearing()
        {
            // Not awaited, so the constructor returns before the fade ends.
            Task.Run(async () =>
            {

                await ViewAnimations.FadeAnimY(oldPassword);
            });

        }



        private void LoginButton_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PushAsync(new ExitePopaupPage(0));
        }
    }
}
