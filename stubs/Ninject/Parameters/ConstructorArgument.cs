// Stand-in for Ninject's ConstructorArgument (Ninject is not served): the value for the constructor
// parameter of this name, used in place of resolving it. Given to Get<T>(...), it applies to the
// class that Get builds, not to the classes built for that class's own parameters.
using System;
using Ninject.Activation;

namespace Ninject.Parameters
{
    public class ConstructorArgument : IParameter
    {
        private readonly Func<IContext, object> value;

        public ConstructorArgument(string name, object value)
            : this(name, _ => value)
        {
        }

        public ConstructorArgument(string name, Func<IContext, object> value)
        {
            Name = name;
            this.value = value;
        }

        public string Name { get; }

        public object GetValue(IContext context) => value(context);
    }
}
