/*
 * Code-behind for a contact page whose three button handlers each hand an external link or a chat
 * request to the platform, ignoring whether it succeeded.
 */
using System;

using Rg.Plugins.Popup.Services;


using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FMain
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeacherPage : ContentPage
    {
        public TeacherPage()
        {
            InitializeComponent();
        }
        private async void BtnFace_Clicked(object sender, EventArgs e)
        {
            // TryOpenAsync reports whether any app could open the link, but that result is
            // discarded.
            await Launcher.TryOpenAsync("https://m.facebook.com/SampleTeacherPage/");

        }

        private async void BtnYoutub_Clicked(object sender, EventArgs e)
        {
            await Launcher.TryOpenAsync("https://www.facebook.com/groups/sampleteachergroup");

        }

        private async void BtnTwiter_Clicked(object sender, EventArgs e)
        {
            try
            {

                // Opens a chat with a fixed number and empty prefilled text; any exception it
                // throws reaches the catch below.
                Xamarin.Forms.OpenWhatsApp.Chat.Open("+201000000000", "");
            }
            catch (Exception ex)
            {

                // Pushes an error popup with an empty message over this page; the caught
                // exception's details are not shown.
                await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(""));

            }
        }
    }
}
