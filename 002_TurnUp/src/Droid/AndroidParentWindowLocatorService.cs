using Plugin.CurrentActivity;
using TurnUp.Services.Interfaces;

namespace TurnUp.Droid
{
   internal class AndroidParentWindowLocatorService : IParentWindowLocatorService
   {
        /// <summary>
        /// Returns the activity CrossCurrentActivity tracks, which can be null if none has been
        /// set.
        /// </summary>
        public object GetCurrentParentWindow()
        {
            // use nuget https://www.nuget.org/packages/Xam.Plugin.CurrentActivity/ Context
            // instance will be current activity
            return CrossCurrentActivity.Current.Activity;
        }
   }
}
