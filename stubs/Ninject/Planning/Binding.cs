// Stand-in for Ninject's binding (Ninject is not served): what one Bind<T>() registered.
using System;
using System.Collections.Generic;
using Ninject.Activation;
using Ninject.Parameters;

namespace Ninject.Planning.Bindings
{
    public class Binding
    {
        public Binding(Type service)
        {
            Service = service;
        }

        public Type Service { get; }

        /// <summary>The name given with Named(...); null when the binding has none.</summary>
        public string Name { get; internal set; }

        /// <summary>The type whose constructor is called, when the binding is not to a method or constant.</summary>
        public Type Implementation { get; internal set; }

        internal Func<IContext, object> Method { get; set; }

        internal bool IsConstant { get; set; }

        internal BindingScope Scope { get; set; }

        internal List<ConstructorArgument> Parameters { get; } = new List<ConstructorArgument>();
    }

    internal enum BindingScope
    {
        Transient,
        Singleton,
        /// <summary>One instance for each top-level Get and everything it builds.</summary>
        Call
    }
}
