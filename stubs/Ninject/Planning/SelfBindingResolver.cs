// Stand-in for Ninject's self-binding (Ninject is not served): an unbound concrete class resolves to
// itself, built by its constructor.
using System;
using Ninject.Planning.Bindings;

namespace Ninject.Planning.Bindings.Resolvers
{
    internal class SelfBindingResolver : IMissingBindingResolver
    {
        public Binding Resolve(Type service)
        {
            var selfBindable = service.IsClass && !service.IsAbstract && !service.ContainsGenericParameters
                               && service != typeof(string) && !typeof(Delegate).IsAssignableFrom(service);
            return selfBindable ? new Binding(service) { Implementation = service } : null;
        }
    }
}
