using UIKit;

namespace TurnUp.iOS
{
    public class Application
    {
        // The process start on the device: iOS creates AppDelegate and calls FinishedLaunching.
        static void Main(string[] args)
        {
            UIApplication.Main(args, null, "AppDelegate");
        }
    }
}
