/*
 * Forwards InvokeInThreadDpiAwareness with all its arguments to DPIHelperStatics and returns its
 * result, exposing the static helper through IDpiHelper.
 */
using System;
using Elvera.Logging;

namespace Elvera.AddIn.Utils.DpiUtils
{
    public class DpiHelper : IDpiHelper
    {
        public T InvokeInThreadDpiAwareness<T>(DPI_AWARENESS_CONTEXT awareness, Func<T> action, string actionName, ILoggerEx log = null)
        {
            return DPIHelperStatics.InvokeInThreadDpiAwareness(awareness, action, actionName, log);
        }
    }
}
