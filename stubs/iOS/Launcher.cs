// Stand-in for iOS's app launch: creates the app's delegate, calls FinishedLaunching, and sends the app to the background when the device quits.
using System;
using System.Linq;
using System.Reflection;
using DeviceStandIn;
using Foundation;
using UIKit;

namespace IosStandIn
{
    public static class IosLauncher
    {
        /// <summary>Starts the app as tapping its icon does: a fresh process, the delegate registered as delegateClassName created and FinishedLaunching called (no launch options).</summary>
        public static UIApplication Launch(Assembly head, string delegateClassName = "AppDelegate")
        {
            MainLoop.Restart();
            var delegateType = head.GetTypes().FirstOrDefault(t => typeof(UIApplicationDelegate).IsAssignableFrom(t) && t.GetCustomAttribute<RegisterAttribute>()?.Name == delegateClassName)
                ?? throw new InvalidOperationException("the app has no delegate registered as " + delegateClassName);
            var application = new UIApplication { Delegate = (UIApplicationDelegate)Activator.CreateInstance(delegateType) };
            application.Delegate.FinishedLaunching(application, null);
            return application;
        }

        /// <summary>Launches the app and runs the device on standard input and output until quit; then the app goes to the background.</summary>
        public static void Run(Assembly head, string delegateClassName)
        {
            var application = Launch(head, delegateClassName);
            Screen.Run(Console.In, Console.Out);
            application.Delegate.DidEnterBackground(application);
        }
    }
}
