// Stand-in for Ninject's component container (Ninject is not served).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject.Components
{
    internal class ComponentContainer : IComponentContainer
    {
        private readonly List<object> components = new List<object>();

        public void Add(object component)
        {
            lock (components)
                components.Add(component);
        }

        public List<T> GetAll<T>()
        {
            lock (components)
                return components.OfType<T>().ToList();
        }

        public T Get<T>()
        {
            var found = GetAll<T>();
            if (found.Count == 0)
                throw new InvalidOperationException($"No component of type {typeof(T).Name} is registered.");
            return found[0];
        }

        public void RemoveAll<T>()
        {
            lock (components)
                components.RemoveAll(c => c is T);
        }
    }
}
