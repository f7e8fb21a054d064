/*
 * Defines an internal attribute that holds nullability flags as a byte array, built from either a
 * single byte or a supplied array.
 */
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// A helper attribute indicating how reference type variables are annotated.
    /// </summary>
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class | global::System.AttributeTargets.Event | global::System.AttributeTargets.Field
        | global::System.AttributeTargets.GenericParameter | global::System.AttributeTargets.Parameter | global::System.AttributeTargets.Property
        | global::System.AttributeTargets.ReturnValue,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte c)
        {
            // The single byte is wrapped in a one-element array, so both constructors expose flags
            // through the same field.
            NullableFlags = [c];
        }

        public NullableAttribute(byte[] c)
        {
            // The array reference is stored as passed, not copied, so later changes to it show
            // through NullableFlags.
            NullableFlags = c;
        }
    }
}
