// Stand-in for Ninject's activation cache (Ninject is not served): Clear(scope) releases the instances
// kept for a scope, disposing those that are IDisposable.
namespace Ninject.Activation.Caching
{
    public interface ICache
    {
        void Clear(object scope);
    }
}
