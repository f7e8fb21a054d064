/*
 * Memberless marker attribute; tagging a type with it marks that type as embedded in this
 * assembly.
 */
namespace Microsoft.CodeAnalysis
{
    [Microsoft.CodeAnalysis.Embedded]
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
