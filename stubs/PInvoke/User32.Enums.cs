// Stand-in for the Windows host API: User32 as the PInvoke package declares it, which this machine
// lacks; the calls the desktop app makes, over the windows and keyboard of PInvoke.StandIn.
using System;

namespace PInvoke
{
    public static partial class User32
    {
        public enum WindowsEventHookType : uint
        {
            EVENT_SYSTEM_ALERT = 0x0002,
            EVENT_OBJECT_FOCUS = 0x8005,
        }

        [Flags]
        public enum WindowsEventHookFlags : uint
        {
            WINEVENT_OUTOFCONTEXT = 0x0000,
        }

        public enum WindowsHookType
        {
            WH_KEYBOARD_LL = 13,
        }

        public enum WindowMessage : uint
        {
            WM_GETOBJECT = 0x003D,
            WM_KEYDOWN = 0x0100,
            WM_KEYUP = 0x0101,
            WM_SYSKEYDOWN = 0x0104,
            WM_SYSKEYUP = 0x0105,
        }

        public enum WindowLongIndexFlags
        {
            GWL_EXSTYLE = -20,
            GWL_STYLE = -16,
        }

        [Flags]
        public enum WindowStyles : uint
        {
            WS_POPUP = 0x80000000,
        }

        [Flags]
        public enum WindowStylesEx : uint
        {
            WS_EX_TOOLWINDOW = 0x00000080,
            WS_EX_APPWINDOW = 0x00040000,
            WS_EX_NOACTIVATE = 0x08000000,
        }
    }
}
