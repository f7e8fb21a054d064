// Stand-in for the Windows host API: the desktop's windows, WinEvent hooks and keyboard hooks, held
// in memory. A test or example opens windows, raises events and presses keys as other applications
// and the user do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using static PInvoke.User32;

namespace PInvoke.StandIn
{
    /// <summary>
    /// The windows of the desktop, top-level or children of another, in the order they were
    /// opened, the WinEvent hooks set on it and the low-level keyboard hooks, newest first.
    /// </summary>
    public static class WindowManager
    {
        private static readonly object sync = new object();
        private static readonly List<Window> windows = new List<Window>();
        private static readonly List<Hook> hooks = new List<Hook>();
        private static readonly List<(IntPtr Handle, WindowsHookDelegate Proc, SynchronizationContext Context)> keyboardHooks =
            new List<(IntPtr, WindowsHookDelegate, SynchronizationContext)>();
        private static readonly object keyboard = new object();
        private static int[] heldKeys = new int[0];
        private static int nextKeyboardHook;
        private static bool reachedWindow;
        private static int lastHandle = 0x10000;

        public static IntPtr Foreground { get; internal set; }

        public static IntPtr CreateWindow(string className, string title = "", IntPtr parent = default)
        {
            lock (sync)
            {
                var window = new Window((IntPtr)(lastHandle += 4), className, title, parent);
                windows.Add(window);
                return window.Handle;
            }
        }

        /// <summary>Closes the window and its children.</summary>
        public static void DestroyWindow(IntPtr hwnd)
        {
            lock (sync)
            {
                foreach (var child in windows.Where(w => w.Parent == hwnd).ToList())
                {
                    DestroyWindow(child.Handle);
                }

                windows.RemoveAll(w => w.Handle == hwnd);
            }
        }

        /// <summary>The messages a window received, oldest first.</summary>
        public static IReadOnlyList<(WindowMessage Message, IntPtr WParam, IntPtr LParam)> ReceivedMessages(IntPtr hwnd)
        {
            var messages = Find(hwnd)?.Messages ?? new List<(WindowMessage, IntPtr, IntPtr)>();
            lock (messages)
            {
                return messages.ToList();
            }
        }

        internal static Window Find(IntPtr hwnd)
        {
            lock (sync)
            {
                return windows.FirstOrDefault(w => w.Handle == hwnd);
            }
        }

        internal static List<Window> ChildrenOf(IntPtr parent)
        {
            lock (sync)
            {
                return windows.Where(w => w.Parent == parent).ToList();
            }
        }

        internal static IntPtr AddHook(WindowsEventHookType eventMin, WindowsEventHookType eventMax, WinEventProc proc)
        {
            lock (sync)
            {
                var hook = new Hook((IntPtr)(lastHandle += 4), eventMin, eventMax, proc, SynchronizationContext.Current);
                hooks.Add(hook);
                return hook.Handle;
            }
        }

        internal static bool RemoveHook(IntPtr handle)
        {
            lock (sync)
            {
                return hooks.RemoveAll(h => h.Handle == handle) + keyboardHooks.RemoveAll(h => h.Handle == handle) > 0;
            }
        }

        internal static IntPtr AddKeyboardHook(WindowsHookDelegate proc)
        {
            lock (sync)
            {
                var handle = (IntPtr)(lastHandle += 4);
                keyboardHooks.Insert(0, (handle, proc, SynchronizationContext.Current));
                return handle;
            }
        }

        /// <summary>
        /// Presses the key (a virtual-key code) while the held keys (e.g. 0x11, Ctrl) are down, as
        /// the user does: its key-down, then its key-up, goes to the keyboard hooks, each called on
        /// the thread that set it (through its synchronization context, waiting for its answer) and
        /// passing the key on with CallNextHookEx. True when the key-down reached the focused
        /// window, false when a hook kept it.
        /// </summary>
        public static bool PressKey(int vk, params int[] held)
        {
            lock (keyboard)
            {
                heldKeys = held;
                try
                {
                    var alt = held.Contains(0x12);
                    var reached = Deliver(vk, alt ? WindowMessage.WM_SYSKEYDOWN : WindowMessage.WM_KEYDOWN);
                    Deliver(vk, alt ? WindowMessage.WM_SYSKEYUP : WindowMessage.WM_KEYUP);
                    return reached;
                }
                finally
                {
                    heldKeys = new int[0];
                }
            }
        }

        internal static bool IsKeyDown(int vk) => Array.IndexOf(heldKeys, vk) >= 0;

        /// <summary>
        /// Calls the next hook of the key's chain; after the last one, the key reaches the window.
        /// </summary>
        internal static int CallNextKeyboardHook(int nCode, IntPtr wParam, IntPtr lParam)
        {
            (IntPtr Handle, WindowsHookDelegate Proc, SynchronizationContext Context) hook;
            lock (sync)
            {
                if (nextKeyboardHook >= keyboardHooks.Count)
                {
                    reachedWindow = true;
                    return 0;
                }

                hook = keyboardHooks[nextKeyboardHook++];
            }

            var result = 0;
            if (hook.Context != null)
            {
                hook.Context.Send(_ => result = hook.Proc(nCode, wParam, lParam), null);
            }
            else
            {
                result = hook.Proc(nCode, wParam, lParam);
            }

            return result;
        }

        /// <summary>
        /// A hook that answers nonzero keeps the key from the window, even when it passed it on.
        /// </summary>
        private static bool Deliver(int vk, WindowMessage message)
        {
            // lParam points to a KBDLLHOOKSTRUCT (six ints wide): the virtual-key code first, the rest zero here.
            var info = GCHandle.Alloc(new[] { vk, 0, 0, 0, 0, 0 }, GCHandleType.Pinned);
            try
            {
                lock (sync)
                {
                    nextKeyboardHook = 0;
                    reachedWindow = false;
                }

                var result = CallNextKeyboardHook(0, (IntPtr)(int)message, info.AddrOfPinnedObject());
                return reachedWindow && result == 0;
            }
            finally
            {
                info.Free();
            }
        }

        internal static void Raise(WindowsEventHookType @event, IntPtr hwnd, int idObject, int idChild)
        {
            List<Hook> listening;
            lock (sync)
            {
                listening = hooks.Where(h => @event >= h.EventMin && @event <= h.EventMax).ToList();
            }

            var thread = Thread.CurrentThread.ManagedThreadId;
            var time = unchecked((uint)Environment.TickCount);
            foreach (var hook in listening)
            {
                void Call()
                {
                    // A hook removed while its event waited in the queue is no longer called.
                    bool alive;
                    lock (sync)
                    {
                        alive = hooks.Contains(hook);
                    }

                    if (alive)
                    {
                        hook.Proc(hook.Handle, @event, hwnd, idObject, idChild, thread, time);
                    }
                }

                if (hook.Context != null)
                {
                    hook.Context.Post(_ => Call(), null);
                }
                else
                {
                    Call();
                }
            }
        }

        internal sealed class Window
        {
            internal Window(IntPtr handle, string className, string title, IntPtr parent)
            {
                Handle = handle;
                ClassName = className;
                Title = title;
                Parent = parent;
            }

            internal IntPtr Handle { get; }
            internal string ClassName { get; }
            internal string Title { get; }
            internal IntPtr Parent { get; }
            internal uint Style { get; set; }
            internal uint ExStyle { get; set; }
            internal List<(WindowMessage, IntPtr, IntPtr)> Messages { get; } = new List<(WindowMessage, IntPtr, IntPtr)>();

            internal IntPtr Receive(WindowMessage message, IntPtr wParam, IntPtr lParam)
            {
                lock (Messages)
                {
                    Messages.Add((message, wParam, lParam));
                }

                return IntPtr.Zero;
            }
        }

        private sealed class Hook
        {
            internal Hook(IntPtr handle, WindowsEventHookType eventMin, WindowsEventHookType eventMax, WinEventProc proc, SynchronizationContext context)
            {
                Handle = handle;
                EventMin = eventMin;
                EventMax = eventMax;
                Proc = proc;
                Context = context;
            }

            internal IntPtr Handle { get; }
            internal WindowsEventHookType EventMin { get; }
            internal WindowsEventHookType EventMax { get; }
            internal WinEventProc Proc { get; }
            internal SynchronizationContext Context { get; }
        }
    }
}
