// Stand-in for the FFImageLoading.Forms library: CachedImage, an Image with the loading options
// that the app's XAML sets (off a phone there is no bitmap to optimise, retry or downsample).
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// Only stores these options as a plain Image; nothing in it reads them, whereas the library
    /// uses them to cache, retry and downsample what it loads.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty BitmapOptimizationsProperty =
            BindableProperty.Create(nameof(BitmapOptimizations), typeof(bool), typeof(CachedImage), false);
        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);
        public static readonly BindableProperty RetryCountProperty =
            BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage), 3);
        public static readonly BindableProperty RetryDelayProperty =
            BindableProperty.Create(nameof(RetryDelay), typeof(int), typeof(CachedImage), 250);

        public bool BitmapOptimizations
        {
            get => (bool)GetValue(BitmapOptimizationsProperty);
            set => SetValue(BitmapOptimizationsProperty, value);
        }

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }

        public int RetryCount
        {
            get => (int)GetValue(RetryCountProperty);
            set => SetValue(RetryCountProperty, value);
        }

        public int RetryDelay
        {
            get => (int)GetValue(RetryDelayProperty);
            set => SetValue(RetryDelayProperty, value);
        }
    }
}
