/*
 * Declares two internal attribute classes that only store their constructor arguments in public
 * readonly fields.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
        AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte b)
        {
            // The single byte is wrapped in a one-element array, so NullableFlags has the same
            // shape from both constructors.
            NullableFlags = new[] { b };
        }

        public NullableAttribute(byte[] b)
        {
            // The given array reference is stored as is, with no copy.
            NullableFlags = b;
        }
    }

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int b)
        {
            this.Version = b;
        }
    }
}
