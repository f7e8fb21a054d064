// Stand-in for Ninject's missing-binding resolver (Ninject is not served): the kernel asks each one
// for a binding when a service has none. The kernel starts with one that binds a concrete class to
// itself; removing it from Components (as the add-in does) makes unbound services an error.
using System;
using Ninject.Planning.Bindings;

namespace Ninject.Planning.Bindings.Resolvers
{
    public interface IMissingBindingResolver
    {
        /// <summary>A binding for <paramref name="service"/>, or null.</summary>
        Binding Resolve(Type service);
    }
}
