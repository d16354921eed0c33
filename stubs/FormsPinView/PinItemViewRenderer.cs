// Stand-in for FormsPinView.Droid.PinItemViewRenderer: the init the Android head calls before LoadApplication.
namespace FormsPinView.Droid
{
    public static class PinItemViewRenderer
    {
        /// <summary>True once the head has initialised the pin view renderer.</summary>
        internal static bool Initialized { get; private set; }

        public static void Init()
        {
            Initialized = true;
        }
    }
}
