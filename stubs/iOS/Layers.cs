// Stand-in for Xamarin.iOS CoreGraphics and CoreAnimation: colours and the layer behind every view.
using System;

namespace CoreGraphics
{
    /// <summary>A colour in the device RGB space; components are clamped to 0..1 as Core Graphics does.</summary>
    public class CGColor
    {
        public CGColor(double red, double green, double blue) : this(red, green, blue, 1) { }

        public CGColor(double red, double green, double blue, double alpha)
        {
            Components = new[] { Clamp(red), Clamp(green), Clamp(blue), Clamp(alpha) };
        }

        /// <summary>Red, green, blue and alpha.</summary>
        public double[] Components { get; }

        static double Clamp(double value) => Math.Max(0, Math.Min(1, value));
    }
}

namespace CoreAnimation
{
    /// <summary>A view's layer: its border, corners and clipping, and whether it waits to be redrawn.</summary>
    public class CALayer
    {
        public bool MasksToBounds { get; set; }
        public double BorderWidth { get; set; }
        public CoreGraphics.CGColor BorderColor { get; set; }
        public double CornerRadius { get; set; }
        public bool NeedsDisplay { get; private set; }

        public void SetNeedsDisplay() => NeedsDisplay = true;
    }
}
