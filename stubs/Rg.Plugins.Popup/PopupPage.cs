// Stand-in for the Rg.Plugins.Popup library: the page that PopupNavigation shows above the app's
// pages, with the animation hooks that the app's popups override.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]
[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Animations")]

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty IsAnimationEnabledProperty =
            BindableProperty.Create(nameof(IsAnimationEnabled), typeof(bool), typeof(PopupPage), true);
        /// <summary>
        /// No default animation is given here, so a popup that sets no Animation appears and closes
        /// at once; in the library the default is a ScaleAnimation.
        /// </summary>
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage));
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);
        // Android only (TalkBack focus); kept so the XAML that sets it loads.
        public static readonly BindableProperty AndroidTalkbackAccessibilityWorkaroundProperty =
            BindableProperty.Create(nameof(AndroidTalkbackAccessibilityWorkaround), typeof(bool), typeof(PopupPage), false);

        public bool IsAnimationEnabled
        {
            get => (bool)GetValue(IsAnimationEnabledProperty);
            set => SetValue(IsAnimationEnabledProperty, value);
        }

        // A popup does not handle the back key itself: the platform then closes it.
        protected override bool OnBackButtonPressed() => false;

        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public bool AndroidTalkbackAccessibilityWorkaround
        {
            get => (bool)GetValue(AndroidTalkbackAccessibilityWorkaroundProperty);
            set => SetValue(AndroidTalkbackAccessibilityWorkaroundProperty, value);
        }

        protected virtual void OnAppearingAnimationBegin() { }

        protected virtual Task OnAppearingAnimationEndAsync() => Task.CompletedTask;

        protected virtual Task OnDisappearingAnimationBeginAsync() => Task.CompletedTask;

        // True closes the popup.
        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        // A tap outside the popup's content (the device stand-in's finger).
        public async Task SendBackgroundClick()
        {
            if (OnBackgroundClicked())
                await PopupNavigation.Instance.RemovePageAsync(this);
        }

        bool Animated(bool animate) => animate && IsAnimationEnabled && Animation != null && Content != null;

        internal async Task AppearAsync(bool animate)
        {
            bool animated = Animated(animate);
            if (animated)
                Animation.Preparing(Content, this);
            OnAppearingAnimationBegin();
            SendAppearing();
            if (animated)
                await Animation.Appearing(Content, this);
            await OnAppearingAnimationEndAsync();
        }

        internal async Task DisappearAsync(bool animate)
        {
            bool animated = Animated(animate);
            await OnDisappearingAnimationBeginAsync();
            if (animated)
                await Animation.Disappearing(Content, this);
            SendDisappearing();
            if (animated)
                Animation.Disposing(Content, this);
        }
    }
}
