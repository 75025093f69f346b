using Rg.Plugins.Popup.Services;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FPopup
{
    /// <summary>
    /// Tells the student whether the saved bank answer was right ("الاجابة صحيحة") or wrong, then
    /// closes itself.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultExam : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ResultExam(string Message)
        {
            InitializeComponent();
            lblmessage.Text = Message;
            AnimationView.Animation = Message == "الاجابة صحيحة" ? "successful.json" : "error.json";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            HidePopup();
        }

        async void HidePopup()
        {
            await Task.Delay(2000);
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.PopAllAsync();
        }
    }
}
