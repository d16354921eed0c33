// Stands in for Prism's PrismApplicationBase and IPlatformInitializer (Prism): the Forms Application that builds the container and navigates.
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism
{
    /// <summary>Registrations a platform head adds to the container.</summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        private readonly PrismContainer _container = new PrismContainer();

        /// <summary>Builds the container, registers the navigation service and the types, then calls OnInitialized.</summary>
        protected PrismApplicationBase(IPlatformInitializer initializer = null)
        {
            NavigationService = new PageNavigationService(_container, this);
            _container.RegisterInstance(typeof(INavigationService), NavigationService);
            initializer?.RegisterTypes(_container);
            RegisterTypes(_container);
            OnInitialized();
        }

        /// <summary>The application's navigation service; it navigates from the page in view.</summary>
        protected INavigationService NavigationService { get; set; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
