using FFImageLoading;
using MvvmHelpers;
using MvvmHelpers.Commands;
using MyCoffeeApp.Controls;
using MyCoffeeApp.Models;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModel;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace MyCoffeeApp.Views.FExames
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ExamMonth : ContentPage
    {
        public ExamMonth()
        {
            InitializeComponent();
            // Every page binding this shared model sees the same data.
            this.BindingContext = SQLController.vm;

            TableSection ts = new TableSection();

            ts.Add(new TableRow3());

            // customTlb is only set by InitializeComponent, so this must run after it.
            customTlb.Root.Add(ts);
        }
    }
}
