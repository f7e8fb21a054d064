// Stand-in for Ninject's binding syntax (Ninject is not served): Bind<T>() returns this to say what
// the service resolves to (a type, itself, a method or a constant), its scope, name and arguments.
using System;
using Ninject.Activation;
using Ninject.Parameters;
using Ninject.Planning.Bindings;

namespace Ninject
{
    public class BindingBuilder<T>
    {
        internal BindingBuilder(Binding binding)
        {
            Binding = binding;
        }

        internal Binding Binding { get; }

        public BindingBuilder<T> To<TImplementation>() where TImplementation : T
        {
            Binding.Implementation = typeof(TImplementation);
            return this;
        }

        public BindingBuilder<T> ToSelf()
        {
            Binding.Implementation = typeof(T);
            return this;
        }

        public BindingBuilder<T> ToMethod(Func<IContext, T> method)
        {
            Binding.Method = context => method(context);
            return this;
        }

        public BindingBuilder<T> ToMethod<TImplementation>(Func<IContext, TImplementation> method) where TImplementation : T
        {
            Binding.Method = context => method(context);
            return this;
        }

        public BindingBuilder<T> ToConstant(T value)
        {
            Binding.Method = _ => value;
            Binding.IsConstant = true;
            return this;
        }

        public BindingBuilder<T> InSingletonScope()
        {
            Binding.Scope = BindingScope.Singleton;
            return this;
        }

        public BindingBuilder<T> Named(string name)
        {
            Binding.Name = name;
            return this;
        }

        public BindingBuilder<T> WithConstructorArgument(string name, Func<IContext, object> value)
        {
            Binding.Parameters.Add(new ConstructorArgument(name, value));
            return this;
        }
    }
}
