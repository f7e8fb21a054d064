using System;
using System.Runtime.InteropServices;
using Elvera.Logging;

namespace Elvera.AddIn.Utils.DpiUtils
{
    /// <summary>
    /// Thread DPI awareness (user32, Windows 10 1607 and later): which context the OS supports,
    /// comparing contexts, and running an action in a context.
    /// </summary>
    public static class DPIHelperStatics
    {
        /// <summary>Windows 10 1607, the first build with SetThreadDpiAwarenessContext.</summary>
        private static readonly Version ThreadDpiAwarenessVersion = new Version(10, 0, 14393);

        /// <summary>Windows 10 1703, the first build with per-monitor awareness V2.</summary>
        private static readonly Version PerMonitorV2Version = new Version(10, 0, 15063);

        [DllImport("user32.dll", EntryPoint = "AreDpiAwarenessContextsEqual")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool AreDpiAwarenessContextsEqualNative(IntPtr dpiContextA, IntPtr dpiContextB);

        [DllImport("user32.dll")]
        private static extern IntPtr SetThreadDpiAwarenessContext(IntPtr dpiContext);

        /// <summary>
        /// The context that windows shown over Office should run in on this OS: per-monitor V2
        /// where it exists, else per-monitor; false before Windows 10 1607.
        /// </summary>
        public static bool GetSupportedAwarenessContext(Version osVersion, out DPI_AWARENESS_CONTEXT context)
        {
            context = DpiAwarenessContexts.Invalid;
            if (osVersion == null || osVersion < ThreadDpiAwarenessVersion)
            {
                return false;
            }

            context = osVersion >= PerMonitorV2Version ? DpiAwarenessContexts.PerMonitorAwareV2 : DpiAwarenessContexts.PerMonitorAware;
            return true;
        }

        /// <summary>Compares two contexts as the OS does; where the OS can't, by their handles.</summary>
        public static bool AreDpiAwarenessContextsEqual(IntPtr context1, IntPtr context2)
        {
            try
            {
                return AreDpiAwarenessContextsEqualNative(context1, context2);
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
                return context1 == context2;
            }
        }

        /// <summary>
        /// Runs the action with the thread in the awareness context, then puts the thread's
        /// previous context back. Where the context can't be set, the action runs as it is.
        /// </summary>
        public static T InvokeInThreadDpiAwareness<T>(DPI_AWARENESS_CONTEXT awareness, Func<T> action, string actionName, ILoggerEx log = null)
        {
            IntPtr previous;
            try
            {
                previous = SetThreadDpiAwarenessContext(awareness);
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
                previous = IntPtr.Zero;
            }

            if (previous == IntPtr.Zero)
            {
                log?.Warn($"{actionName}: couldn't set the thread's DPI awareness to {awareness}");
                return action();
            }

            try
            {
                log?.Debug($"{actionName}: runs with the thread's DPI awareness {awareness}");
                return action();
            }
            finally
            {
                SetThreadDpiAwarenessContext(previous);
            }
        }
    }
}
