// Stand-in for Xamarin.iOS UIKit: the application and its delegate, and views with their layer.
using System;
using System.Reflection;
using CoreAnimation;
using Foundation;

namespace UIKit
{
    public class UIApplication
    {
        internal UIApplication() { }

        public UIApplicationDelegate Delegate { get; internal set; }

        /// <summary>The app's start: creates the delegate class registered under delegateClassName in the app and runs it on the device until quit.</summary>
        public static void Main(string[] args, string principalClassName, string delegateClassName)
        {
            IosStandIn.IosLauncher.Run(Assembly.GetEntryAssembly(), delegateClassName);
        }
    }

    /// <summary>What the app does as iOS launches it and sends it to the background.</summary>
    public class UIApplicationDelegate
    {
        public virtual bool FinishedLaunching(UIApplication application, NSDictionary launchOptions) => true;

        public virtual void DidEnterBackground(UIApplication application) { }
    }

    /// <summary>A native view: its layer, redrawn when marked.</summary>
    public class UIView
    {
        public CALayer Layer { get; } = new CALayer();

        public void SetNeedsDisplay() => Layer.SetNeedsDisplay();
    }
}
