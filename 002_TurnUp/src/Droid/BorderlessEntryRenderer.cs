/*
 * Strips the native background underline and padding from Xamarin.Forms Entry controls on Android
 * and centres their text vertically.
 */
using Android.Content;
using TurnUp.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(BorderlessEntryRenderer))]
namespace TurnUp.Droid
{
    public class BorderlessEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// Passes the application context to the base renderer because this constructor receives no
        /// context.
        /// </summary>
        public BorderlessEntryRenderer()
            : base(global::Android.App.Application.Context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // Control is null until the native view exists, so styling is applied only once it has
            // been created.
            if (Control != null)
            {
                this.Control.SetBackground(null); //for xam.forms xam.android EntryLineColor
                this.Control.Gravity = Android.Views.GravityFlags.CenterVertical; // for vertical centre alignment
                Control.SetPadding(0, 0, 0, 0);
			}
        }
    }

}
