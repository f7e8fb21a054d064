// Stand-in for Ninject.Extensions.NamedScope's InCallScope (Ninject is not served): one instance for
// each top-level Get and everything that Get builds; ICache.Clear(the instance Get returned) releases it.
using Ninject.Planning.Bindings;

namespace Ninject.Extensions.NamedScope
{
    public static class NamedScopeExtensions
    {
        public static BindingBuilder<T> InCallScope<T>(this BindingBuilder<T> builder)
        {
            builder.Binding.Scope = BindingScope.Call;
            return builder;
        }
    }
}
