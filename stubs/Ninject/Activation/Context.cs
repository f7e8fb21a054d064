// Stand-in for Ninject's activation context (Ninject is not served).
namespace Ninject.Activation
{
    internal class Context : IContext
    {
        public Context(IKernel kernel, Request request)
        {
            Kernel = kernel;
            Request = request;
        }

        public IKernel Kernel { get; }

        public Request Request { get; }
    }
}
