// Stand-in for the FFImageLoading.Svg.Forms library: SvgCachedImage, an Image whose Source is an
// SVG file.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Image
    {
    }
}
