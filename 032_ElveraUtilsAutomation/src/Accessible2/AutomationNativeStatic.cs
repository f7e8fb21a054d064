/*
 * Declares P/Invoke entry points in oleacc.dll and wraps them in public methods that return
 * objects instead of status codes. The AccessibleChildren wrapper allocates the result array
 * itself. The window lookup asks for the native object model through IDispatch and turns any
 * nonzero HRESULT into null.
 */
using System;
using System.Runtime.InteropServices;
using IAccessible2Lib;

namespace Elvera.Utils.Automation.Accessible2;

public static class AutomationNativeStatic
{
    [DllImport("oleacc.dll")]
    private static extern uint AccessibleObjectFromEvent(
        IntPtr hwnd,
        int dwObjectID,
        int dwChildID,
        out IAccessible ppacc,
        [MarshalAs(UnmanagedType.Struct)] out object pvarChild
    );

    [DllImport("oleacc.dll")]
    private static extern uint AccessibleChildren(
        IAccessible paccContainer,
        int iChildStart,
        int cChildren,
        [Out] object[] rgvarChildren,
        out int pcObtained);

    public static IAccessible AccessibleObjectFromEvent(System.IntPtr hwnd, int dwObjectID, int dwChildID, out object pvarChild)
    {
        IAccessible accessible;
        AccessibleObjectFromEvent(hwnd, dwObjectID, dwChildID, out accessible, out pvarChild);

        return accessible;
    }

    [DllImport("oleacc.dll")]
    private static extern int AccessibleObjectFromWindow(
        System.IntPtr hwnd,
        uint id,
        byte[] riid,
        [MarshalAs(UnmanagedType.IUnknown)]
        out Object ppvObject );

    public static object[] AccessibleChildren(IAccessible paccContainer, int iChildStart, int cChildren, out int pcObtained)
    {
        // The array is sized to the requested count, so slots past pcObtained stay null, and a
        // negative cChildren throws OverflowException here.
        object[] rgvarChildren = new object[ cChildren ];
        AccessibleChildren(paccContainer, iChildStart, cChildren, rgvarChildren, out pcObtained);
        return rgvarChildren;
    }

    public static object AccessibleObjectFromHWindow(System.IntPtr hWnd)
    {
        // The unchecked cast is needed because -16 does not fit in uint; the cast keeps the same
        // 32 bits.
        const uint OBJID_NATIVEOM = unchecked( ( uint ) -16 );

        // ToByteArray supplies the GUID's 16-byte layout in place of a REFIID pointer.
        int hr = AccessibleObjectFromWindow( hWnd, OBJID_NATIVEOM, AutomationIdentifiers.IID_IDispatch.ToByteArray(), out object accObj );

        // Check if call succeeded
        if (hr != 0)
        {
            return null;
        }

        return accObj;
    }
}
