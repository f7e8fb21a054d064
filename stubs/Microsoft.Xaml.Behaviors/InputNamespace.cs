// Stand-in for Microsoft.Xaml.Behaviors (the package is not served): 087 imports the namespace
// Microsoft.Xaml.Behaviors.Input and uses none of its types. A namespace exists only through a type, so
// this internal, empty one holds it.
namespace Microsoft.Xaml.Behaviors.Input
{
    internal static class InputNamespace
    {
    }
}
