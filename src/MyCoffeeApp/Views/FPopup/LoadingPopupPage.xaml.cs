/*
 * A popup page with no code of its own; all of its content comes from its build-time-compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace MyCoffeeApp.Views.FPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPopupPage : PopupPage
    {
        public LoadingPopupPage()
        {
            // Builds the XAML-declared content, so it must run before the page is displayed.
            InitializeComponent();
        }
    }
}
