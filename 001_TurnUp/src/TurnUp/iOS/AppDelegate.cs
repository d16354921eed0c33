/*
 * FinishedLaunching first initializes Xamarin.Forms, then the Firebase push plugin with the launch
 * options, and only then loads the shared App. Forms.Init has to run before App is constructed.
 */
using Foundation;
using Plugin.FirebasePushNotification;
using UIKit;

namespace TurnUp.iOS
{
    [Register("AppDelegate")]
    public partial class AppDelegate : global::Xamarin.Forms.Platform.iOS.FormsApplicationDelegate
    {
        public override bool FinishedLaunching(UIApplication app, NSDictionary options)
        {
            global::Xamarin.Forms.Forms.Init();
            FirebasePushNotificationManager.Initialize(options, true);
            LoadApplication(new App());

            return base.FinishedLaunching(app, options);
        }
    }
}
