/*
 * Bit flags for hook kinds; each member owns one bit, so several combine with bitwise OR.
 */
using System;

namespace Elvera.Utils.Hooks
{
    [Flags]
    public enum HookFeatures
    {
        None = 0,
        WindowsEvent = 1 << 0,
        UiAutomationEvent = 1 << 1,
        Focus = 1 << 2,
        Input = 1 << 3,
        Mouse = 1 << 4,
        Keyboard = 1 << 5,
    }
}
