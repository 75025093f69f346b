/*
 * Code-behind for a XAML page that, each time it appears, shifts the Logo 600 units left and
 * starts an animation on it without waiting for it.
 */
using MyCoffeeApp.Animations;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FQuestionbank
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Questionbankpage : ContentPage
    {
        public Questionbankpage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set before the animation is started, so the logo is already offset when it runs.
            Logo.TranslationX = -600;
            Task.Run(async () => { await ViewAnimations.FadeAnimY(Logo); });
        }
    }
}
