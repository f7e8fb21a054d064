using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.AldaTor.UETSdk
{
    /// <summary>
    /// Managed wrapper.
    /// </summary>
    public sealed class UETSdk
    {
        /// <summary>
        /// Holds the native instance; zero means there is nothing to use or free.
        /// </summary>
        private IntPtr _uetSdk = IntPtr.Zero;

        /// <summary>
        /// Initializes the UET SDK instance
        /// </summary>
        /// <param name="registryKey">The registry key used to store tag settings.</param>
        /// <param name="productId">The product id which uniquely identifies the product for the purpose of app integration.</param>
        /// <param name="tagId">Tag ID to uniquely identify the advertiser when sending the analytics data</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="tagId"/> is not within the expected 32-bit integer range</exception>
        /// <exception cref="COMException">Internal exception from the native runtime.</exception>
        public UETSdk(string registryKey, string productId, long tagId)
        {
            // tagId is accepted as long but the native call takes a 32-bit int, so out-of-range
            // values are rejected here rather than overflowing in Convert.ToInt32.
            if (tagId > int.MaxValue || tagId < int.MinValue)
            {
                throw new ArgumentOutOfRangeException("tagId", "The value must be within the 32-bit signed integer range");
            }

            // A failing HRESULT from the native init becomes a COMException and the constructor
            // throws, leaving no usable instance; a zero or positive code returns normally.
            Marshal.ThrowExceptionForHR(NativeMethods.UETSdkInit(registryKey, productId, Convert.ToInt32(tagId), out this._uetSdk));
        }

        ~UETSdk()
        {
            // Exchange takes the handle and leaves zero in one step, so UETSdkFree runs at most
            // once for this handle even if two paths clear it.
            IntPtr uetsdk = Interlocked.Exchange(ref this._uetSdk, IntPtr.Zero);

            if (uetsdk != IntPtr.Zero)
            {
                NativeMethods.UETSdkFree(uetsdk);
            }
        }

        /// <summary>
        /// Report an web conversion goal or offline conversion.
        /// </summary>
        /// <param name="action">Conversion action being tracked.</param>
        /// <param name="label">Some information being tracked together with the conversion. such as item name of the item being purchased through the app</param>
        /// <param name="category">The category under which to track this particular goal.</param>
        /// <param name="revenue">The precise value of the event that triggers the creation of the goal.</param>
        /// <param name="currencyCode">Indicates the type of the currency symbol in ISO 4217 that follows the revenue.</param>
        /// <exception cref="InvalidOperationException">The <see cref="UETSdk" /> is not initialized successfully.</exception>
        /// <exception cref="COMException">Internal exception from the native runtime.</exception>
        public void TrackGoal(string action, string label, string category, double revenue, string currencyCode)
        {
            // A zero handle means the native instance was never set or has already been freed, so
            // the call stops before reaching the runtime.
            if (this._uetSdk == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }

            Marshal.ThrowExceptionForHR(NativeMethods.TrackGoal(this._uetSdk, action, label, category, revenue, currencyCode));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Retrieve the click ID.
        /// </summary>
        /// <returns>The click ID string from the native runtime.</returns>
        /// <exception cref="InvalidOperationException">The <see cref="UETSdk" /> is not initialized successfully.</exception>
        public string GetClickId()
        {
            if (this._uetSdk == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }

            // No HRESULT comes back here, so a native failure is not turned into an exception; the
            // returned string is whatever the runtime hands back.
            return NativeMethods.GetClickId(this._uetSdk);
        }

        /// <summary>
        /// All entry points marshal strings as UTF-16 and share one native library.
        /// </summary>
        private static class NativeMethods
        {
            [DllImport("Microsoft.BingAds.UETSdk.Interop.dll", CharSet = CharSet.Unicode)]
            public static extern int UETSdkInit([MarshalAs(UnmanagedType.LPWStr)] string registryKey, [MarshalAs(UnmanagedType.LPWStr)] string productId, int tagId, out IntPtr uetSdk);

            [DllImport("Microsoft.BingAds.UETSdk.Interop.dll", CharSet = CharSet.Unicode)]
            public static extern int TrackGoal(IntPtr uetSdk, [MarshalAs(UnmanagedType.LPWStr)] string action, [MarshalAs(UnmanagedType.LPWStr)] string label, [MarshalAs(UnmanagedType.LPWStr)] string category, double revenue, [MarshalAs(UnmanagedType.LPWStr)] string currency);

            [DllImport("Microsoft.BingAds.UETSdk.Interop.dll", CharSet = CharSet.Unicode)]
            public static extern string GetClickId(IntPtr uetSdk);

            [DllImport("Microsoft.BingAds.UETSdk.Interop.dll", CharSet = CharSet.Unicode)]
            public static extern int UETSdkFree(IntPtr uetSdk);
        }
    }
}
