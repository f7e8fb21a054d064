// Stand-in for Ninject's kernel interface (Ninject is not served): the members the add-in calls.
using System;
using Ninject.Components;
using Ninject.Parameters;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        IComponentContainer Components { get; }

        bool IsDisposed { get; }

        BindingBuilder<T> Bind<T>();

        T Get<T>(params IParameter[] parameters);

        T Get<T>(string name, params IParameter[] parameters);
    }
}
