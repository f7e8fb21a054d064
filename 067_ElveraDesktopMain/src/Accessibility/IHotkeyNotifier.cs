using System;
using Elvera.Env.Keyboard;

namespace Elvera.Desktop.Core.Accessibility
{
    /// <summary>
    /// Calls a handler when its key is pressed, whichever app has the focus, while it is added.
    /// </summary>
    public interface IHotkeyNotifier
    {
        void AddHotkey(KeyboardKey hotkey, Action handler);

        /// <summary>
        /// Removes the handler added for the key; one equal to it (same target and method) counts.
        /// </summary>
        void RemoveHotkey(KeyboardKey hotkey, Action handler);
    }
}
