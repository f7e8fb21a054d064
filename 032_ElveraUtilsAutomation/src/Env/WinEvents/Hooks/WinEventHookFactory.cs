using System;
using Elvera.Common.Logging;
using Elvera.Utils.Disposable;
using Elvera.Utils.Hooks;
using Elvera.Utils.NativeWorkerThread;
using static PInvoke.User32;

namespace Elvera.Env.WinEvents.Hooks
{
    /// <summary>
    /// Sets each hook out of context from its hook thread, so that the thread's message queue
    /// brings the events to the callback there; the hook is removed from the same thread.
    /// </summary>
    public class WinEventHookFactory : IWinEventHookFactory
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<WinEventHookFactory>();
        private readonly IWorkerThreadFactory _workerThreadFactory;

        public WinEventHookFactory(IWorkerThreadFactory workerThreadFactory)
        {
            _workerThreadFactory = workerThreadFactory;
        }

        public IDisposable Create(WinEventCallback callback, WindowsEventHookType eventType, string hookName) =>
            Create(callback, GlobalHookContext.GetHookThread(_workerThreadFactory), eventType, eventType, hookName);

        public IDisposable Create(WinEventCallback callback, IMessageQueueWorkerThread hookThread,
            WindowsEventHookType eventMin, WindowsEventHookType eventMax, string hookName = null)
        {
            // The system calls this delegate until the hook is removed, so the hook keeps it alive.
            WinEventProc proc = (hook, eventId, hwnd, idObject, idChild, eventThread, eventTime) =>
                callback(eventId, hwnd, idObject, idChild);
            var handle = hookThread.ExecuteSync(() =>
                SetWinEventHook(eventMin, eventMax, IntPtr.Zero, proc, 0, 0, WindowsEventHookFlags.WINEVENT_OUTOFCONTEXT));
            if (handle == IntPtr.Zero)
            {
                throw new InvalidOperationException($"WinEvent hook {hookName} ({eventMin}-{eventMax}) could not be set");
            }

            _logger.Debug($"WinEvent hook {hookName} set ({eventMin}-{eventMax}) on {hookThread.Name}");
            return Disposable.Create(() => hookThread.ExecuteSync(() =>
            {
                UnhookWinEvent(handle);
                GC.KeepAlive(proc);
            }));
        }
    }
}
