// Stand-in for Ninject's parameter (Ninject is not served): a value handed to Get<T>(...) or
// WithConstructorArgument(...) for the constructor parameter of that name.
using Ninject.Activation;

namespace Ninject.Parameters
{
    public interface IParameter
    {
        string Name { get; }

        object GetValue(IContext context);
    }
}
