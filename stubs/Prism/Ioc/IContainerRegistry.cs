// Stands in for Prism's Prism.Ioc container abstractions (IContainerRegistry, IContainerProvider, IContainerExtension).
using System;

namespace Prism.Ioc
{
    /// <summary>Registration side of the container, handed to RegisterTypes.</summary>
    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);
        IContainerRegistry Register(Type from, Type to, string name);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry RegisterInstance(Type type, object instance);
        bool IsRegistered(Type type);
    }

    /// <summary>Resolution side of the container.</summary>
    public interface IContainerProvider
    {
        object Resolve(Type type);
        object Resolve(Type type, string name);
    }

    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }
}
