// Stand-in for Ninject's request (Ninject is not served): the service asked for, the name it must be
// bound under, and, when a constructor parameter asks, that parameter as its target.
using System;
using Ninject.Parameters;

namespace Ninject.Activation
{
    public class Request
    {
        internal Request(Type service, string name, Target target, IParameter[] parameters)
        {
            Service = service;
            Name = name;
            Target = target;
            Parameters = parameters ?? new IParameter[0];
        }

        public Type Service { get; }

        /// <summary>The constructor parameter being injected; null for a direct Get.</summary>
        public Target Target { get; }

        internal string Name { get; }

        internal IParameter[] Parameters { get; }
    }
}
