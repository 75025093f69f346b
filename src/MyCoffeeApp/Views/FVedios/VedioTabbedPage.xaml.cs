/*
 * Tabbed page built from its XAML markup that opens with Tab1 selected.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FVedios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VedioTabbedPage : TabbedPage
    {
        public VedioTabbedPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets the Tab1 field from the markup.
            CurrentPage = Tab1;
        }
    }
}
