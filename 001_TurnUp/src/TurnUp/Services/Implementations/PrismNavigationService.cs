/*
 * Declares an internal class whose only member is an empty parameterless constructor.
 */
using TurnUp.Services.Interfaces;
using Prism.Navigation;
using TurnUp.ViewModels;

namespace TurnUp.Services.Implementations
{
    internal class PrismNavigationService
    {
        public PrismNavigationService()
        {
        }
    }
}
