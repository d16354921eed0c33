// Stand-in for FFImageLoading.ImageService, FFImageLoading.Config.Configuration and the Android CachedImageRenderer init: the settings the head makes.
using System.Net.Http;

namespace FFImageLoading.Config
{
    public class Configuration
    {
        /// <summary>The client images are downloaded with.</summary>
        public HttpClient HttpClient { get; set; }
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        /// <summary>The configuration the head initialised the service with.</summary>
        internal Config.Configuration Config { get; private set; }

        public void Initialize(Config.Configuration configuration)
        {
            Config = configuration;
        }
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        /// <summary>Whether the head asked for the fast renderer.</summary>
        internal static bool? EnableFastRenderer { get; private set; }

        public static void Init(bool? enableFastRenderer)
        {
            EnableFastRenderer = enableFastRenderer;
        }
    }
}
