/*
 * COM import that declares a single QueryService method; AccessibleExtensions casts to it and
 * passes a service ID and an interface ID to get an IAccessible2.
 */
using System;
using System.Runtime.InteropServices;

namespace Elvera.Utils.Automation.Accessible2.Interfaces
{
    [ComImport]
    [Guid("6d5140c1-7436-11ce-8034-00aa006009fa")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComServiceProvider
    {
        void QueryService(ref Guid guidService,
            ref Guid riid,
            [MarshalAs(UnmanagedType.IUnknown)]
            out object ppvObject);
    }
}
