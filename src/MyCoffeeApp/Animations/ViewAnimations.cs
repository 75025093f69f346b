using System.Threading.Tasks;
using Xamarin.Forms;

namespace MyCoffeeApp.Animations
{
    public static class ViewAnimations
    {
        /// <summary>
        /// Fades the view in while it slides up into place from wherever it was moved to.
        /// </summary>
        public static async Task FadeAnimY(View view)
        {
            view.Opacity = 0;
            view.TranslationY = 50;
            await Task.WhenAll(view.FadeTo(1, 500), view.TranslateTo(0, 0, 500, Easing.SinOut));
        }
    }
}
