using Rg.Plugins.Popup.Services;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FPopup
{
    /// <summary>
    /// A success message that nobody closes, so it closes itself 4 seconds after it appears.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccesPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SuccesPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            HidePopup();
        }

        async void HidePopup()
        {
            await Task.Delay(4000);
            // Only this popup is closed, so one pushed after it stays.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
