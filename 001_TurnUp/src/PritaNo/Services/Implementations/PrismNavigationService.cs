using PritaNo.Services.Interfaces;
using Prism.Navigation;
using PritaNo.ViewModels;

namespace PritaNo.Services.Implementations
{
    /// <summary>
    /// Has no state and no members besides its parameterless constructor.
    /// </summary>
    internal class PrismNavigationService
    {
        public PrismNavigationService()
        {
        }
    }
}
