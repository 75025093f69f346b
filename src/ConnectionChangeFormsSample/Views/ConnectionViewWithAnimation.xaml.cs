/*
 * Code-behind for a XAML-compiled StackLayout view whose constructor only builds its contents from
 * markup.
 */
using Rg.Plugins.Popup.Pages;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ConnectionChangeFormsSample.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionViewWithAnimation : StackLayout
    {
        public ConnectionViewWithAnimation()
        {
            // Generated from the matching XAML, this call creates the view's children; without it
            // the layout stays empty.
            InitializeComponent();
        }
    }
}
