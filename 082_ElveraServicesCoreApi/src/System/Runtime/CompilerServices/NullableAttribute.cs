/*
 * Defines an attribute holding nullability flags as a byte array, usable once per class, event,
 * parameter, property, return value, generic parameter or field.
 */
namespace System.Runtime.CompilerServices
{
	using System;
	using System.Runtime.CompilerServices;

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	internal sealed class NullableAttribute : Attribute
	{
		public readonly byte[] NullableFlags;

		public NullableAttribute(byte b)
		{
		    // A single flag is wrapped in a one-element array.
		    this.NullableFlags = new byte[] { b };
		}

		public NullableAttribute(byte[] b)
		{
		    // The given array reference is stored as is.
		    this.NullableFlags = b;
		}
	}
}
