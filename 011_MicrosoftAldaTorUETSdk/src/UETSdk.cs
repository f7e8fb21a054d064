/*
 * Wraps one handle created by an unmanaged library: the constructor obtains it through the init
 * call, TrackGoal passes it to the native goal call with the caller's strings, and the finalizer
 * hands it to the free call. Non-negative (success) HRESULTs are ignored, while failing ones are
 * raised as exceptions by Marshal.ThrowExceptionForHR.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace Microsoft.AldaTor.UETSdk
{
    public sealed class UETSdk
    {
        /// <summary>
        /// Zero means no native object is held.
        /// </summary>
        private IntPtr _uetSdk = IntPtr.Zero;

        public UETSdk(string registryKey, string productId, long tagId)
        {
            // A failing HRESULT makes the constructor throw; the finalizer still runs later and
            // skips freeing if the handle stayed zero.
            Marshal.ThrowExceptionForHR(NativeMethods.UETSdkInit(registryKey, productId, tagId, out _uetSdk));
        }

        ~UETSdk()
        {
            // Takes the handle and zeroes the field in one atomic step, so this value is freed at
            // most once.
            var value = Interlocked.Exchange(ref _uetSdk, IntPtr.Zero);

            if (value != IntPtr.Zero)
            {
                NativeMethods.UETSdkFree(value);
            }
        }

        public void TrackGoal(string action, string label, string category, double revenue, string currencyCode)
        {   
            if (_uetSdk == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }
            
            Marshal.ThrowExceptionForHR(NativeMethods.TrackGoal(_uetSdk, action, label, category, revenue, currencyCode));
            // Keeps this object reachable until the native call returns, so the finalizer cannot
            // free the handle mid-call.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Strings cross as null-terminated UTF-16 (LPWStr).
        /// </summary>
        static class NativeMethods
        {
            [DllImport(@"Microsoft.BingAds.UETSdk.Interop.dll", SetLastError = false, EntryPoint = "UETSdkInit", CharSet = CharSet.Unicode)]
            public static extern int UETSdkInit([MarshalAs(UnmanagedType.LPWStr)] string registryKey, [MarshalAs(UnmanagedType.LPWStr)] string productId, Int64 tagId, out IntPtr/*UETSdk*/ uetSdk);

            [DllImport(@"Microsoft.BingAds.UETSdk.Interop.dll", SetLastError = false, EntryPoint = "TrackGoal", CharSet = CharSet.Unicode)]
            public static extern int TrackGoal(IntPtr/*UETSdk*/ uetSdk, [MarshalAs(UnmanagedType.LPWStr)] string action, [MarshalAs(UnmanagedType.LPWStr)] string label, [MarshalAs(UnmanagedType.LPWStr)] string category, double revenue, [MarshalAs(UnmanagedType.LPWStr)] string currency);
            
            [DllImport(@"Microsoft.BingAds.UETSdk.Interop.dll", SetLastError = false, EntryPoint = "UETSdkFree", CharSet = CharSet.Unicode)]
            public static extern int UETSdkFree(IntPtr/*UETSdk*/ uetSdk);
        }
    }
}
