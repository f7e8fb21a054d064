/*
 * COM import of IAccessible2 that extends the local IAccessible and declares three read-only
 * properties: the parent, marshalled as IDispatch so callers cast it to IAccessible2; the child
 * count; and the attributes string, marshalled as a BSTR. Callers use accParent to walk upward,
 * accChildCount to decide whether to fetch children, and attributes for key/value parsing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IAccessible2Lib
{
    [ComImport]
    [Guid("E89F726E-C4F4-4C19-BB19-B647D7FA8478")]
    public interface IAccessible2: IAccessible
    {
        [DispId(-5000)]
        object accParent
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [DispId(-5001)]
        int accChildCount
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(1610809361)]
        string attributes
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
