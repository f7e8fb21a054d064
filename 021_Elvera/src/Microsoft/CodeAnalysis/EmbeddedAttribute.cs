/*
 * Empty marker attribute, internal to this assembly; it holds no data.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
