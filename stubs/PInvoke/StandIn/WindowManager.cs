// Stand-in for the Windows host API: the desktop's windows and WinEvent hooks, held in memory. A
// test or example opens windows and raises events as other applications do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static PInvoke.User32;

namespace PInvoke.StandIn
{
    /// <summary>
    /// The windows of the desktop, top-level or children of another, in the order they were
    /// opened, and the WinEvent hooks set on it.
    /// </summary>
    public static class WindowManager
    {
        private static readonly object sync = new object();
        private static readonly List<Window> windows = new List<Window>();
        private static readonly List<Hook> hooks = new List<Hook>();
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
                return hooks.RemoveAll(h => h.Handle == handle) > 0;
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
