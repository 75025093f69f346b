/*
 * Builds a tabbed page from compiled XAML and opens it on the Tab1 tab.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamTabbedPage1 : TabbedPage
    {
        public ExamTabbedPage1()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which assigns Tab1 from the XAML.
            CurrentPage = Tab1;
        }
    }
}
