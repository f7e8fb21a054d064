// Stand-in for Ninject's activation context (Ninject is not served): what a ToMethod(...) callback
// gets: the kernel, to resolve more services, and the request being served.
namespace Ninject.Activation
{
    public interface IContext
    {
        IKernel Kernel { get; }

        Request Request { get; }
    }
}
