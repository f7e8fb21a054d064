using System;
using Elvera.Logging;

namespace Elvera.AddIn.Utils.DpiUtils
{
    /// <summary>Runs an action with the calling thread switched to a DPI awareness context.</summary>
    public interface IDpiHelper
    {
        T InvokeInThreadDpiAwareness<T>(DPI_AWARENESS_CONTEXT awareness, Func<T> action, string actionName, ILoggerEx log = null);
    }
}
