/*
 * Holds nullable reference annotations as bytes, one per type position, under the
 * System.Runtime.CompilerServices name the C# language looks for.
 */
namespace System.Runtime.CompilerServices
{
    [Microsoft.CodeAnalysis.Embedded]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
                    AllowMultiple = false,
                    Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The single-byte form applies that one flag to every position.
        /// </summary>
        public NullableAttribute(byte a)
        {
            NullableFlags = new byte[] { a };
        }

        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }
    }
}
