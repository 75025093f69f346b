/*
 * Loads the view's compiled XAML layout, then starts its appearing routine directly from the
 * constructor.
 */
using Refit;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xamarinchatsr;
 

namespace QuanoTra.Views.FContent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View1 : ContentView
    {
        public View1()
        {


            InitializeComponent();
            // Runs after InitializeComponent so the XAML-created elements already exist when it
            // starts.
            OnAppearing();
        }
        protected async void OnAppearing()
        {

            Task.Run(async () =>
            {

            });
        }
    }
}
