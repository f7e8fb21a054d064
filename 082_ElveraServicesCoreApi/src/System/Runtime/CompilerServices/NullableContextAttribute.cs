/*
 * Defines an attribute holding one byte flag, usable once per class, struct, interface, delegate
 * or method and not inherited by derived types.
 */
namespace System.Runtime.CompilerServices
{
	using System;
	using System.Runtime.CompilerServices;

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	internal sealed class NullableContextAttribute : Attribute
	{
		public readonly byte Flag;
		public NullableContextAttribute(byte b) => Flag = b;
	}
}
