// Stand-in for Ninject's activation cache (Ninject is not served). Singletons are kept under the
// kernel as their scope; the call-scoped instances of one top-level Get are kept under the instance
// that Get returned, weakly, so that they go with it unless Clear(instance) releases them first.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Ninject.Planning.Bindings;

namespace Ninject.Activation.Caching
{
    internal class Cache : ICache
    {
        private readonly object owner;
        private readonly Dictionary<Binding, object> singletons = new Dictionary<Binding, object>();
        private readonly ConditionalWeakTable<object, List<object>> callScopes = new ConditionalWeakTable<object, List<object>>();

        public Cache(object owner)
        {
            this.owner = owner;
        }

        public object GetOrAddSingleton(Binding binding, Func<object> create)
        {
            lock (binding)
            {
                lock (singletons)
                    if (singletons.TryGetValue(binding, out var instance))
                        return instance;
                var created = create();
                lock (singletons)
                    singletons[binding] = created;
                return created;
            }
        }

        public void RememberCallScope(object scope, IEnumerable<object> instances)
        {
            lock (callScopes)
                callScopes.GetOrCreateValue(scope).AddRange(instances);
        }

        public void Clear(object scope)
        {
            var released = new List<object>();
            if (ReferenceEquals(scope, owner))
            {
                lock (singletons)
                {
                    released.AddRange(singletons.Values);
                    singletons.Clear();
                }
            }
            else
            {
                lock (callScopes)
                    if (callScopes.TryGetValue(scope, out var instances))
                    {
                        released.AddRange(instances);
                        callScopes.Remove(scope);
                    }
            }

            foreach (var instance in released)
                (instance as IDisposable)?.Dispose();
        }
    }
}
