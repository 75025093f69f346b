using System.Windows.Input;
using Xamarin.Forms;
namespace xamarinchatsr.Controls
{
    /// <summary>
    /// A web view whose video can go full screen: the platform runs EnterFullScreenCommand when
    /// the page's video asks for full screen, and ExitFullScreenCommand when it leaves it.
    /// </summary>
    public class FullScreenEnabledWebView : WebView
    {
        public static readonly BindableProperty EnterFullScreenCommandProperty =
            BindableProperty.Create(nameof(EnterFullScreenCommand), typeof(ICommand), typeof(FullScreenEnabledWebView));

        public static readonly BindableProperty ExitFullScreenCommandProperty =
            BindableProperty.Create(nameof(ExitFullScreenCommand), typeof(ICommand), typeof(FullScreenEnabledWebView));

        public ICommand EnterFullScreenCommand
        {
            get => (ICommand)GetValue(EnterFullScreenCommandProperty);
            set => SetValue(EnterFullScreenCommandProperty, value);
        }

        public ICommand ExitFullScreenCommand
        {
            get => (ICommand)GetValue(ExitFullScreenCommandProperty);
            set => SetValue(ExitFullScreenCommandProperty, value);
        }
    }
}
