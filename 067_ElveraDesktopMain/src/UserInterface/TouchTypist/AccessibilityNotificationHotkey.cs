/*
 * Immutable record pairing a key and modifier combination with the command it should invoke.
 */
using System.Windows.Input;

namespace Elvera.Desktop.Main.UserInterface.TouchTypist
{
    public record AccessibilityNotificationHotkey
    {
        public Key Key { get; init; }

        public ModifierKeys Modifiers { get; init; }

        public ICommand Command { get; init; }
    }
}
