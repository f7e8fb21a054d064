using System;
using Elvera.Utils.NativeWorkerThread;
using static PInvoke.User32;

namespace Elvera.Env.WinEvents.Hooks
{
    /// <summary>
    /// Sets WinEvent hooks; disposing what Create returns removes the hook.
    /// </summary>
    public interface IWinEventHookFactory
    {
        /// <summary>
        /// Hooks the events from eventMin to eventMax; the callback runs on hookThread, whose
        /// message queue brings the events.
        /// </summary>
        IDisposable Create(WinEventCallback callback, IMessageQueueWorkerThread hookThread,
            WindowsEventHookType eventMin, WindowsEventHookType eventMax, string hookName = null);

        /// <summary>
        /// Hooks one event on the shared global hook thread.
        /// </summary>
        IDisposable Create(WinEventCallback callback, WindowsEventHookType eventType, string hookName);
    }
}
