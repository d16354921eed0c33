/*
 * Registers an iOS renderer for every Xamarin.Forms Frame that gives the native layer a clipped,
 * rounded, bordered look and redraws when the frame's background color changes. OnElementChanged
 * moves the property-change subscription from the old element to the new one.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using Xamarin.Forms.Internals;
using System.ComponentModel;
using TurnUp.iOS.ViewRenderer;
[assembly: ExportRenderer(typeof(Frame), typeof(CustomFrameRenderer))]
namespace TurnUp.iOS.ViewRenderer
{
    [Preserve(AllMembers = true)]
    public class CustomFrameRenderer : FrameRenderer
    {
        public CustomFrameRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            // Unsubscribing here stops a reused renderer from redrawing for a frame it no longer
            // shows.
            if (e.OldElement != null)
            {
                e.OldElement.PropertyChanged -= Element_PropertyChanged;
            }

            if (e.NewElement != null)
            {
                // Clipping to bounds lets the corner radius also trim the background and child
                // views.
                Layer.MasksToBounds = true;
                Layer.BorderWidth = 11;
                Layer.BorderColor = new CoreGraphics.CGColor(255, 255, 255);
                Layer.CornerRadius = 10;
                SetNeedsDisplay();
                e.NewElement.PropertyChanged += Element_PropertyChanged;
            }
        }

        private void Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a background color change triggers a redraw here; other properties are left to
            // the base renderer.
            if (e.PropertyName == "BackgroundColor") SetNeedsDisplay();
        }
    }
}
