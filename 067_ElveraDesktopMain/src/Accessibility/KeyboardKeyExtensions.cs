using System.Collections.Generic;
using System.Windows.Input;
using Elvera.Env.Keyboard;

namespace Elvera.Desktop.Core.Accessibility
{
    public static class KeyboardKeyExtensions
    {
        /// <summary>
        /// The key as the user reads it, with its modifiers first, e.g. "Ctrl+Enter".
        /// </summary>
        public static string ToGestureString(this KeyboardKey key)
        {
            var parts = new List<string>();
            if (key.Modifiers.HasFlag(ModifierKeys.Control)) parts.Add("Ctrl");
            if (key.Modifiers.HasFlag(ModifierKeys.Alt)) parts.Add("Alt");
            if (key.Modifiers.HasFlag(ModifierKeys.Shift)) parts.Add("Shift");
            if (key.Modifiers.HasFlag(ModifierKeys.Windows)) parts.Add("Win");
            // Enter and Return are one key; its name is Enter.
            parts.Add(key.Key == Key.Enter ? "Enter" : key.Key.ToString());
            return string.Join("+", parts);
        }
    }
}
