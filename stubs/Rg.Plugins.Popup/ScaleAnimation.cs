// Stand-in for Rg.Plugins.Popup.Animations.ScaleAnimation: the popup's scale-in/scale-out settings as the XAML sets them.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>Where the popup comes from and goes to.</summary>
    public enum MoveAnimationOptions
    {
        Center
    }

    public class ScaleAnimation
    {
        public uint DurationIn { get; set; }

        public uint DurationOut { get; set; }

        public Easing EasingIn { get; set; }

        public Easing EasingOut { get; set; }

        public bool HasBackgroundAnimation { get; set; }

        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }

        public double ScaleIn { get; set; }

        public double ScaleOut { get; set; }
    }
}
