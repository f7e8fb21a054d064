// Stand-in for Ninject's component container (Ninject is not served): the kernel's own parts, by
// interface (its cache, its missing-binding resolvers).
namespace Ninject.Components
{
    public interface IComponentContainer
    {
        T Get<T>();

        void RemoveAll<T>();
    }
}
