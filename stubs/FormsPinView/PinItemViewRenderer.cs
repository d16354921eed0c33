// Stand-in for FormsPinView.Droid.PinItemViewRenderer: the init the Android head calls before LoadApplication.
namespace FormsPinView.Droid
{
    public static class PinItemViewRenderer
    {
        public static void Init()
        {
        }
    }
}
