/*
 * Gives Prism an Android hook for type registrations; it registers none.
 */
using Prism;
using Prism.Ioc;

namespace TurnUp.Droid
{
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
