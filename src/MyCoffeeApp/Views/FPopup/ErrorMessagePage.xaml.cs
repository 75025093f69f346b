/*
 * Shows a popup whose animation is chosen from the message text, then closes it after four
 * seconds.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorMessagePage : Rg.Plugins.Popup.Pages.PopupPage
    {
        string globalmessage = "";
        public ErrorMessagePage(string Message)
        {
            InitializeComponent();
            globalmessage = Message;
            lblmessage.Text = Message;
          // Only exact matches of these two strings pick a specific animation; any other message
          // falls back to error.json.
          if (Message == "تعذر الاتصال بالانترنت")
          {
              AnimationView.Animation = "noconnection.json";

          }
        else  if (Message == "تم الحفظ بنجاح")
          {
              AnimationView.Animation = "successful.json";

          }
          else
          {

           AnimationView.Animation = "error.json";

           }


        }
    

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Not awaited, so OnAppearing returns while the delay runs.
            HidePopup();

        }

        async void HidePopup()
        {
            await Task.Delay(4000);
            // Closes nothing if this popup was already removed during the delay; otherwise
            // PopAllAsync clears every open popup.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.PopAllAsync();
        }
    }
}
