using System;
using static PInvoke.User32;

namespace Elvera.Env.WinEvents.Hooks
{
    /// <summary>
    /// One WinEvent: which event, the window and the object and child it concerns.
    /// </summary>
    public delegate void WinEventCallback(WindowsEventHookType eventId, IntPtr hwnd, int idObject, int idChild);
}
