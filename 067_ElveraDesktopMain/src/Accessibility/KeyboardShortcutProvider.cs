using System.Windows.Input;
using Elvera.Env.Keyboard;

namespace Elvera.Desktop.Core.Accessibility
{
    public class KeyboardShortcutProvider : IKeyboardShortcutProvider
    {
        public KeyboardKey TouchTypistApplyShortcut { get; } = new KeyboardKey(Key.Tab, ModifierKeys.None);
    }
}
