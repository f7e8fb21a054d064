/*
 * Empty sealed attribute, visible only inside this assembly, used purely as a marker.
 */
namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : global::System.Attribute
{
}
