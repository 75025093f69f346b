using System.Threading.Tasks;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace MyCoffeeApp.Animations
{
    /// <summary>
    /// A popup's content fades in while it rises 100 units into place, and goes back down fading
    /// out.
    /// </summary>
    public class UserAnimation : IPopupAnimation
    {
        public void Preparing(View content, PopupPage page)
        {
            content.Opacity = 0;
            content.TranslationY = 100;
        }

        public void Disposing(View content, PopupPage page)
        {
            content.Opacity = 1;
            content.TranslationY = 0;
        }

        public Task Appearing(View content, PopupPage page)
        {
            return Task.WhenAll(content.FadeTo(1, 300), content.TranslateTo(0, 0, 300, Easing.SinOut));
        }

        public Task Disappearing(View content, PopupPage page)
        {
            return Task.WhenAll(content.FadeTo(0, 300), content.TranslateTo(0, 100, 300, Easing.SinIn));
        }
    }
}
