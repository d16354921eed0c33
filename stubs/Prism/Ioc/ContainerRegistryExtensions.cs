// Stands in for Prism's generic registration and resolution extension methods (Prism.Ioc).
using System;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public static class IContainerRegistryExtensions
    {
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry Register<T>(this IContainerRegistry registry)
            => registry.Register(typeof(T), typeof(T));

        /// <summary>Makes <typeparamref name="TPage"/> a navigation target named <paramref name="name"/> (default: the class name).</summary>
        public static void RegisterForNavigation<TPage>(this IContainerRegistry registry, string name = null) where TPage : Page
            => RegisterForNavigation(registry, typeof(TPage), null, name);

        /// <summary>Same, with the view model the page gets as its BindingContext.</summary>
        public static void RegisterForNavigation<TPage, TViewModel>(this IContainerRegistry registry, string name = null)
            where TPage : Page where TViewModel : class
            => RegisterForNavigation(registry, typeof(TPage), typeof(TViewModel), name);

        private static void RegisterForNavigation(IContainerRegistry registry, Type page, Type viewModel, string name)
        {
            registry.Register(typeof(object), page, string.IsNullOrEmpty(name) ? page.Name : name);
            if (viewModel != null)
            {
                if (!(registry is PrismContainer container))
                    throw new NotSupportedException("RegisterForNavigation with a view model needs Prism's own container.");
                container.ViewModels[page] = viewModel;
            }
        }
    }
}
