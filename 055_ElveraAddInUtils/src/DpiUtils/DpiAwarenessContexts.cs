using System;
using System.Collections.Generic;
using LanguageExt;

namespace Elvera.AddIn.Utils.DpiUtils
{
    /// <summary>
    /// Represents DPI awareness V2 mode.
    /// </summary>
    public struct DPI_AWARENESS_CONTEXT
    {
        /// <summary>
        /// default(DPI_AWARENESS_CONTEXT) holds zero, the same value as Empty and Invalid.
        /// </summary>
        private readonly IntPtr value;
        private DPI_AWARENESS_CONTEXT(IntPtr value) { this.value = value; }

        /// <summary>
        /// The implicit conversions in both directions let raw handles and this struct be used
        /// interchangeably.
        /// </summary>
        public static implicit operator DPI_AWARENESS_CONTEXT(IntPtr value)
        {
            return new DPI_AWARENESS_CONTEXT(value);
        }

        public static implicit operator IntPtr(DPI_AWARENESS_CONTEXT context)
        {
            return context.value;
        }

        /// <summary>
        /// == and != compare through AreDpiAwarenessContextsEqual, while Equals and GetHashCode
        /// compare the raw handle. Two contexts can therefore be == yet not Equals. Both operators
        /// take the IntPtr on the left only.
        /// </summary>
        public static bool operator ==(IntPtr context1, DPI_AWARENESS_CONTEXT context2)
        {
            return DPIHelperStatics.AreDpiAwarenessContextsEqual(context1, context2);
        }

        public static bool operator !=(IntPtr context1, DPI_AWARENESS_CONTEXT context2)
        {
            return !DPIHelperStatics.AreDpiAwarenessContextsEqual(context1, context2);
        }

        /// <summary>
        /// This uses raw handle equality, which stays consistent with GetHashCode for dictionary
        /// keys.
        /// </summary>
        public bool Equals(DPI_AWARENESS_CONTEXT other)
        {
            return value.Equals(other.value);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DPI_AWARENESS_CONTEXT))
            {
                return false;
            }
            var other = (DPI_AWARENESS_CONTEXT) obj;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            // A lambda inside a struct can't capture this, so a copy is used.
            var current = this;
            // The dictionary is rebuilt on every call. Empty and Invalid are left out: both are
            // zero, so only one of them could be a key.
            var names = new Dictionary<DPI_AWARENESS_CONTEXT, string>
                            {
                                { DpiAwarenessContexts.SystemAware, "DPI_AWARENESS_CONTEXT_SYSTEM_AWARE" },
                                { DpiAwarenessContexts.PerMonitorAware, "DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE" },
                                { DpiAwarenessContexts.PerMonitorAwareV2, "DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2" },
                                { DpiAwarenessContexts.Unaware, "DPI_AWARENESS_CONTEXT_UNAWARE" },
                                { DpiAwarenessContexts.UnawareGdiScaled, "DPI_AWARENESS_CONTEXT_UNAWARE_GDISCALED" }
                            };
            // Matching goes through ==, not a key lookup. A handle other than -1 to -5 that the
            // equality helper deems equal to a named context still gets that name. Zero and
            // anything unmatched give "INVALID".
            return ListExtensions.Find(names.Keys, c => (IntPtr)c == current)
                                 .Map(key => names[key])
                                 .IfNone("INVALID");
        }
    }

    /// <summary>
    /// Represents DPI awareness V2 modes.
    /// </summary>
    public struct DpiAwarenessContexts
    {
        /// <summary>
        /// Present on modern Windows 10. Not supported in earlier versions.
        /// https://docs.microsoft.com/en-us/windows/win32/hidpi/dpi-awareness-context
        /// </summary>
        /// <remarks>
        /// If the function is not supported by the operating system, the thread continues to run in its original context regardless of the value of the dpiContext parameter.
        ///  In addition, if dpiContext is not a valid context, the return value is NULL after setting the last error to ERROR_INVALID_PARAMETER.
        /// </remarks>
        public static readonly DPI_AWARENESS_CONTEXT Empty = IntPtr.Zero;

        /// <remarks>
        /// If the function is not supported by the operating system, the thread continues to run in its original context regardless of the value of the dpiContext parameter.
        ///  In addition, if dpiContext is not a valid context, the return value is NULL after setting the last error to ERROR_INVALID_PARAMETER.
        /// </remarks>
        public static readonly DPI_AWARENESS_CONTEXT Invalid = IntPtr.Zero;

        /// <summary>
        /// Present in all editions of Windows.
        /// </summary>
        public static readonly DPI_AWARENESS_CONTEXT Unaware = new IntPtr(-1);

        /// <summary>
        /// Present and performs as expected on all editions of Windows.
        /// </summary>
        public static readonly DPI_AWARENESS_CONTEXT SystemAware = new IntPtr(-2);

        /// <summary>
        /// Present and performs as expected in Windows 8.1 and 10.
        /// Present but backed by suboptimal implementation in Windows 7.
        /// Not supported in Vista or earlier.
        /// </summary>
        public static readonly DPI_AWARENESS_CONTEXT PerMonitorAware = new IntPtr(-3);

        /// <summary>
        /// Present on modern Windows 10, not present in earlier editions. May be mapped to first 
        /// monitor DPI state until latest patches are applied. Ensure that codebase handles this 
        /// DPI mode correctly.
        /// https://docs.microsoft.com/en-us/windows/win32/hidpi/dpi-awareness-context
        /// </summary>
        public static readonly DPI_AWARENESS_CONTEXT PerMonitorAwareV2 = new IntPtr(-4);

        /// <summary>
        /// Present on modern Windows 10, not present in earlier editions. May be mapped to Unaware
        /// value in specific scenarios until latest patches are applied. Ensure that codebase
        /// handles this DPI mode correctly.
        /// https://docs.microsoft.com/en-us/windows/win32/hidpi/dpi-awareness-context#dpi_awareness_context_unaware_gdiscaled 
        /// </summary>
        /// <remarks>
        /// causes IE Addon to crash
        /// </remarks>
        public static readonly DPI_AWARENESS_CONTEXT UnawareGdiScaled = new IntPtr(-5);
    }
}
