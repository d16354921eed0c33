// Stand-in for FFImageLoading.Forms.CachedImage and FFImageLoading.Svg.Forms.SvgCachedImage: Images showing their Source.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>Which images load first.</summary>
    public enum LoadingPriority
    {
        Highest
    }

    /// <summary>An image loaded through the image service; Source is the Image's (a URL string becomes a UriImageSource).</summary>
    public class CachedImage : Image
    {
        public LoadingPriority LoadingPriority { get; set; }
    }
}

namespace FFImageLoading.Svg.Forms
{
    /// <summary>A cached image whose source may be an SVG.</summary>
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}
