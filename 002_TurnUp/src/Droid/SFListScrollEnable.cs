using AndroidX.Core.View;
using Syncfusion.ListView.XForms;
using TurnUp.Controls;
using Xamarin.Forms;

[assembly: Dependency(typeof(TurnUp.Droid.SFListScrollEnable))]
namespace TurnUp.Droid
{
    /// <summary>
    /// Lets a list scroll inside another scrolling view by enabling nested scrolling on its native view.
    /// </summary>
    public class SFListScrollEnable : ISFListScrollEnable
    {
        public void SetNestedScrollingEnabled(SfListView ListView)
        {
            var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(ListView);
            if (renderer?.View != null)
                ViewCompat.SetNestedScrollingEnabled(renderer.View, true);
        }
    }
}
