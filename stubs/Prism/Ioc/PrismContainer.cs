// Stands in for the DryIoc container behind Prism.DryIoc: registrations, given instances and greedy constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Prism.Ioc
{
    internal sealed class PrismContainer : IContainerRegistry, IContainerProvider
    {
        private sealed class Registration
        {
            public Type Implementation;
            public object Instance;
        }

        private const int MaxDepth = 32;
        private readonly Dictionary<string, Registration> _registrations = new Dictionary<string, Registration>();
        private readonly object _gate = new object();

        /// <summary>Page type → view model type, from RegisterForNavigation&lt;TPage, TViewModel&gt;.</summary>
        internal readonly Dictionary<Type, Type> ViewModels = new Dictionary<Type, Type>();

        public PrismContainer()
        {
            RegisterInstance(typeof(IContainerProvider), this);
            RegisterInstance(typeof(IContainerRegistry), this);
        }

        private static string Key(Type type, string name) => type.FullName + "|" + name;

        private IContainerRegistry Add(Type type, string name, Registration registration)
        {
            lock (_gate)
                _registrations[Key(type, name)] = registration;
            return this;
        }

        public IContainerRegistry Register(Type from, Type to) => Register(from, to, null);

        public IContainerRegistry Register(Type from, Type to, string name) =>
            Add(from, name, new Registration { Implementation = to });

        public IContainerRegistry RegisterInstance(Type type, object instance) =>
            Add(type, null, new Registration { Instance = instance });

        private Registration Find(Type type, string name)
        {
            lock (_gate)
                return _registrations.TryGetValue(Key(type, name), out var registration) ? registration : null;
        }

        /// <summary>The implementation type registered under a name (navigation targets), or null.</summary>
        internal Type RegisteredType(Type type, string name) => Find(type, name)?.Implementation;

        public object Resolve(Type type) => Resolve(type, null, null);

        /// <summary>Resolves <paramref name="type"/>; <paramref name="overrides"/> answer for their types first, at every depth.</summary>
        internal object Resolve(Type type, string name, IDictionary<Type, object> overrides) => Resolve(type, name, overrides, 0);

        private object Resolve(Type type, string name, IDictionary<Type, object> overrides, int depth)
        {
            // In this stub a dependency cycle is caught only once resolving passes 32 levels, and
            // it raises InvalidOperationException; DryIoc itself tracks the types being resolved
            // and reports a cycle with its ContainerException as soon as a type repeats.
            if (depth > MaxDepth)
                throw new InvalidOperationException($"Resolving {type.FullName} went deeper than {MaxDepth} levels (a dependency cycle?).");
            if (name == null && overrides != null && overrides.TryGetValue(type, out var given))
                return given;
            var registration = Find(type, name);
            if (registration == null)
            {
                if (name != null)
                    throw new InvalidOperationException($"Nothing is registered as {type.FullName} under the name '{name}'.");
                if (!IsConstructible(type))
                    throw new InvalidOperationException($"{type.FullName} is not registered and cannot be constructed.");
                return Create(type, overrides, depth);
            }
            return registration.Instance ?? Create(registration.Implementation, overrides, depth);
        }

        private static bool IsConstructible(Type type) =>
            type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string)
            && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructors().Length > 0;

        /// <summary>Constructor parameters are filled from the overrides and the registrations only.</summary>
        private bool CanResolve(Type type, IDictionary<Type, object> overrides) =>
            overrides != null && overrides.ContainsKey(type) || Find(type, null) != null;

        /// <summary>The greediest constructor: most parameters the container can give, then fewest parameters left to defaults.</summary>
        private ConstructorInfo PickConstructor(Type type, IDictionary<Type, object> overrides)
        {
            ConstructorInfo best = null;
            int bestResolved = -1, bestCount = 0;
            foreach (var constructor in type.GetConstructors())
            {
                var parameters = constructor.GetParameters();
                int resolved = 0;
                bool usable = true;
                foreach (var parameter in parameters)
                {
                    if (CanResolve(parameter.ParameterType, overrides))
                        resolved++;
                    else if (!parameter.HasDefaultValue)
                    {
                        usable = false;
                        break;
                    }
                }
                if (usable && (resolved > bestResolved || resolved == bestResolved && parameters.Length < bestCount))
                {
                    best = constructor;
                    bestResolved = resolved;
                    bestCount = parameters.Length;
                }
            }
            return best;
        }

        private object Create(Type type, IDictionary<Type, object> overrides, int depth)
        {
            var constructor = PickConstructor(type, overrides)
                ?? throw new InvalidOperationException($"No constructor of {type.FullName} has parameters the container can supply.");
            var arguments = constructor.GetParameters()
                .Select(p => CanResolve(p.ParameterType, overrides)
                    ? Resolve(p.ParameterType, null, overrides, depth + 1)
                    : p.DefaultValue)
                .ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
