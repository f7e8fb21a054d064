using System.Collections.Generic;
using System.Windows.Input;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.Main.Controllers.TouchTypist.Providers;
using Elvera.Desktop.Main.Properties;
using Elvera.Env.Keyboard;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    /// <summary>
    /// The touch typist's spoken and shown messages, naming the keys of the user's shortcuts.
    /// </summary>
    public class AccessibilityMessageCreator : IAccessibilityMessageCreator, IAccessibilityOnboardingMessageCreator
    {
        private readonly IKeyboardShortcutProvider _keyboardShortcutProvider;

        public AccessibilityMessageCreator(IKeyboardShortcutProvider keyboardShortcutProvider)
        {
            _keyboardShortcutProvider = keyboardShortcutProvider;
        }

        public IEnumerable<AccessibilityTextSegment> CreatePressHotkeyToApplyHeaderMessage()
        {
            // The format's {0} is the hotkey, shown bold between the plain text around it.
            var parts = Resources.TouchTypistTwoStageReview_Header_PressHotkeyToApply.Split(new[] { "{0}" }, 2, System.StringSplitOptions.None);
            yield return new AccessibilityTextSegment(parts[0], false);
            yield return new AccessibilityTextSegment(_keyboardShortcutProvider.TouchTypistApplyShortcut.ToGestureString(), true);
            if (parts.Length > 1)
            {
                yield return new AccessibilityTextSegment(parts[1], false);
            }
        }

        public string CreateSuggestionsAvailableMessage(uint remainingMessages, Key playSoundKey, ModifierKeys playSoundModifier) =>
            string.Format(Resources.TouchTypistAccessibility_SuggestionsAvailable,
                _keyboardShortcutProvider.TouchTypistApplyShortcut.ToGestureString(),
                new KeyboardKey(playSoundKey, playSoundModifier).ToGestureString()) + Remaining(remainingMessages);

        public string CreateHotkeyAppliedMessage(uint remainingMessages, uint numberOfSuggestions, Key playSoundKey, ModifierKeys playSoundModifier) =>
            string.Format(Resources.TouchTypistAccessibility_HotkeyApplied, numberOfSuggestions,
                new KeyboardKey(playSoundKey, playSoundModifier).ToGestureString()) + Remaining(remainingMessages);

        private static string Remaining(uint remainingMessages) =>
            remainingMessages > 0 ? " " + string.Format(Resources.TouchTypistAccessibility_RemainingMessages, remainingMessages) : "";
    }
}
