/*
 * Declares the IAccessibleText COM interface with one method, attributes, which returns a BSTR of
 * attributes at an offset along with the start and end offsets it covers.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Runtime.CompilerServices;

namespace IAccessible2Lib {
	[ComImport, Guid("24FD2FFB-3AAD-4a08-8335-A3AD89C0FB4B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IAccessibleText
	{
		[DispId(0x60010001)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string attributes([In] int offset, out int startOffset, out int endOffset);
	}
}
