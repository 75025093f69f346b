// Stand-in for the Octane.Xamarin.Forms.VideoPlayer library: VideoPlayer, a view that holds the
// video's source (a URL or file, given as a string or an ImageSource) and whether it plays at
// once and shows its controls; and the event-argument types of its events.
namespace Octane.Xamarin.Forms.VideoPlayer
{
    using global::Xamarin.Forms;

    public class VideoPlayer : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(VideoPlayer));
        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), false);
        public static readonly BindableProperty DisplayControlsProperty =
            BindableProperty.Create(nameof(DisplayControls), typeof(bool), typeof(VideoPlayer), true);

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool DisplayControls
        {
            get => (bool)GetValue(DisplayControlsProperty);
            set => SetValue(DisplayControlsProperty, value);
        }
    }
}

namespace Octane.Xamarin.Forms.VideoPlayer.Events
{
    public class VideoPlayerEventArgs : System.EventArgs
    {
    }

    public class VideoPlayerStateChangedEventArgs : VideoPlayerEventArgs
    {
    }
}
