/*
 * Supplies the marker type that init-only properties and records need on older frameworks.
 */
namespace System.Runtime.CompilerServices;

internal static class IsExternalInit
{
}
