using System.Globalization;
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
            var keyName = new KeyConverter().ConvertToString(null, CultureInfo.CurrentCulture, key.Key);
            return key.Modifiers == ModifierKeys.None
                ? keyName
                : new ModifierKeysConverter().ConvertToString(null, CultureInfo.CurrentCulture, key.Modifiers) + "+" + keyName;
        }
    }
}
