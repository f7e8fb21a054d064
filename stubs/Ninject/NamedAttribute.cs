// Stand-in for Ninject's [Named] (Ninject is not served): a constructor parameter marked with it is
// resolved only from the binding given that name with Named(...).
using System;

namespace Ninject
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public class NamedAttribute : Attribute
    {
        public NamedAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
