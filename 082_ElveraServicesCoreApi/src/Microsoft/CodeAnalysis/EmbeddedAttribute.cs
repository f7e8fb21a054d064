/*
 * Declares an empty, sealed marker attribute that carries no data.
 */
namespace Microsoft.CodeAnalysis
{
	internal sealed class EmbeddedAttribute : System.Attribute
	{
	}
}
