// Stands in for Prism's Prism.Ioc container abstractions (IContainerRegistry, IContainerProvider).
using System;

namespace Prism.Ioc
{
    /// <summary>Registration side of the container, handed to RegisterTypes.</summary>
    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);
        IContainerRegistry Register(Type from, Type to, string name);
        IContainerRegistry RegisterInstance(Type type, object instance);
    }

    /// <summary>Resolution side of the container.</summary>
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }
}
