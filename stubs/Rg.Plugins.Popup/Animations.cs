// Stand-in for the Rg.Plugins.Popup library: popup animations. A popup's Animation prepares its
// content, animates it in and out, and restores it.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    public interface IPopupAnimation
    {
        void Preparing(View content, PopupPage page);
        void Disposing(View content, PopupPage page);
        Task Appearing(View content, PopupPage page);
        Task Disappearing(View content, PopupPage page);
    }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Interfaces.Animations;

    // Where the content comes from (in) or goes to (out); Center means it does not move.
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }

    public class ScaleAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.Linear;
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;

        static (double x, double y) Offset(MoveAnimationOptions position, PopupPage page)
        {
            double w = System.Math.Max(page.Width, 0), h = System.Math.Max(page.Height, 0);
            switch (position)
            {
                case MoveAnimationOptions.Left: return (-w, 0);
                case MoveAnimationOptions.Right: return (w, 0);
                case MoveAnimationOptions.Top: return (0, -h);
                case MoveAnimationOptions.Bottom: return (0, h);
                default: return (0, 0);
            }
        }

        public void Preparing(View content, PopupPage page)
        {
            var (x, y) = Offset(PositionIn, page);
            content.Scale = ScaleIn;
            content.TranslationX = x;
            content.TranslationY = y;
        }

        public Task Appearing(View content, PopupPage page)
        {
            return Task.WhenAll(content.ScaleTo(1, DurationIn, EasingIn), content.TranslateTo(0, 0, DurationIn, EasingIn));
        }

        // The way out takes as long as the way in.
        public Task Disappearing(View content, PopupPage page)
        {
            var (x, y) = Offset(PositionOut, page);
            // The way out always uses the default easing. The library's ScaleAnimation has its own
            // DurationOut and EasingOut settings for this.
            return Task.WhenAll(content.ScaleTo(ScaleOut, DurationIn), content.TranslateTo(x, y, DurationIn));
        }

        public void Disposing(View content, PopupPage page)
        {
            content.Scale = 1;
            content.TranslationX = 0;
            content.TranslationY = 0;
        }
    }
}
