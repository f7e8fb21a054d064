/*
 * Minimal COM import of the MSAA IAccessible interface that declares only accLocation, which gives
 * the screen left, top, width and height of the object or of a child chosen by varChild.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IAccessible2Lib
{
    [ComImport]
    [Guid("618736E0-3C3D-11CF-810C-00AA00389B71")]
    public interface IAccessible
    {
        [DispId(-5015)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void accLocation(
            out int pxLeft,
            out int pyTop,
            out int pcxWidth,
            out int pcyHeight,
            [Optional]
            [In]
            [MarshalAs(UnmanagedType.Struct)]
            object varChild);
    }
}
