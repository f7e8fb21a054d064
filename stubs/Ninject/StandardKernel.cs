// Stand-in for Ninject's StandardKernel (Ninject is not served): a small working dependency-injection
// kernel. A service resolves through its one matching binding (by name where the request has one):
// a constant, a method, or a class built by the constructor with the most parameters that can all be
// resolved, each parameter from a ConstructorArgument of its name or else from the kernel. Scopes:
// transient, singleton (one per kernel, disposed with it) and call (see NamedScopeExtensions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Ninject.Activation;
using Ninject.Activation.Caching;
using Ninject.Components;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using Ninject.Planning.Bindings.Resolvers;

namespace Ninject
{
    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, List<Binding>> bindings = new Dictionary<Type, List<Binding>>();
        private readonly ComponentContainer components = new ComponentContainer();
        private readonly Cache cache;

        public StandardKernel()
        {
            cache = new Cache(this);
            components.Add(cache);
            components.Add(new SelfBindingResolver());
        }

        public IComponentContainer Components => components;

        public bool IsDisposed { get; private set; }

        public BindingBuilder<T> Bind<T>()
        {
            var binding = new Binding(typeof(T));
            lock (bindings)
            {
                if (!bindings.TryGetValue(typeof(T), out var list))
                    bindings[typeof(T)] = list = new List<Binding>();
                list.Add(binding);
            }
            return new BindingBuilder<T>(binding);
        }

        public T Get<T>(params IParameter[] parameters) => Get<T>(null, parameters);

        public T Get<T>(string name, params IParameter[] parameters)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(nameof(StandardKernel));

            var resolution = new Resolution();
            var instance = Resolve(new Request(typeof(T), name, null, parameters), resolution);
            if (instance != null && resolution.CallScoped.Count > 0)
                cache.RememberCallScope(instance, resolution.CallScoped.Values);
            return (T)instance;
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            cache.Clear(this);
        }

        private object Resolve(Request request, Resolution resolution)
        {
            var candidates = Candidates(request.Service, request.Name);
            if (candidates.Count == 0)
                throw new InvalidOperationException($"Error activating {request.Service.FullName}: no matching bindings are available"
                                                    + (request.Name == null ? "." : $" under the name \"{request.Name}\"."));
            if (candidates.Count > 1)
                throw new InvalidOperationException($"Error activating {request.Service.FullName}: more than one matching bindings are available.");

            var binding = candidates[0];
            if (binding.IsConstant)
                return binding.Method(new Context(this, request));

            switch (binding.Scope)
            {
                case BindingScope.Singleton:
                    return cache.GetOrAddSingleton(binding, () => Create(binding, request, resolution));
                case BindingScope.Call:
                    if (!resolution.CallScoped.TryGetValue(binding, out var instance))
                        resolution.CallScoped[binding] = instance = Create(binding, request, resolution);
                    return instance;
                default:
                    return Create(binding, request, resolution);
            }
        }

        /// <summary>The bindings that can serve a request: those of the service (with the name, if
        /// the request has one), else one from a missing-binding resolver.</summary>
        private List<Binding> Candidates(Type service, string name)
        {
            List<Binding> found;
            lock (bindings)
                found = bindings.TryGetValue(service, out var list)
                    ? list.Where(b => name == null || b.Name == name).ToList()
                    : new List<Binding>();
            if (found.Count > 0 || name != null)
                return found;

            return components.GetAll<IMissingBindingResolver>()
                .Select(resolver => resolver.Resolve(service))
                .Where(b => b != null)
                .Take(1)
                .ToList();
        }

        private object Create(Binding binding, Request request, Resolution resolution)
        {
            if (resolution.Chain.Contains(binding))
                throw new InvalidOperationException($"Error activating {request.Service.FullName}: cyclical dependency through "
                                                    + string.Join(" <- ", resolution.Chain.Select(b => b.Service.Name)) + ".");

            resolution.Chain.Push(binding);
            try
            {
                var context = new Context(this, request);
                return binding.Method != null ? binding.Method(context) : Construct(binding, request, context, resolution);
            }
            finally
            {
                resolution.Chain.Pop();
            }
        }

        private object Construct(Binding binding, Request request, Context context, Resolution resolution)
        {
            var type = binding.Implementation;
            var arguments = request.Parameters.Concat(binding.Parameters).ToList();

            var constructors = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).ToList();
            var constructor = constructors.FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p, arguments)));
            if (constructor == null)
            {
                var missing = constructors.SelectMany(c => c.GetParameters()).FirstOrDefault(p => !CanResolve(p, arguments));
                throw new InvalidOperationException($"Error activating {type.FullName}: no constructor whose parameters can all be resolved"
                                                    + (missing == null ? "." : $" (nothing for {missing.ParameterType.Name} {missing.Name})."));
            }

            var values = constructor.GetParameters()
                .Select(p =>
                {
                    var argument = arguments.FirstOrDefault(a => a.Name == p.Name);
                    return argument != null
                        ? argument.GetValue(context)
                        : Resolve(new Request(p.ParameterType, NameOf(p), new Target(constructor), null), resolution);
                })
                .ToArray();

            try
            {
                return constructor.Invoke(values);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private bool CanResolve(ParameterInfo parameter, List<IParameter> arguments)
        {
            return arguments.Any(a => a.Name == parameter.Name) || Candidates(parameter.ParameterType, NameOf(parameter)).Count > 0;
        }

        private static string NameOf(ParameterInfo parameter) => parameter.GetCustomAttribute<NamedAttribute>()?.Name;

        /// <summary>One top-level Get: its call-scoped instances and the bindings being built.</summary>
        private class Resolution
        {
            public readonly Dictionary<Binding, object> CallScoped = new Dictionary<Binding, object>();

            public readonly Stack<Binding> Chain = new Stack<Binding>();
        }
    }
}
