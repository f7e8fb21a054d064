/*
 * Contract for building announcement texts, given the number of announcements left and the
 * replay-sound key combination.
 */
using System.Windows.Input;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Providers;

public interface IAccessibilityOnboardingMessageCreator
{
    string CreateSuggestionsAvailableMessage(uint remainingMessages, Key playSoundKey, ModifierKeys playSoundModifier);

    string CreateHotkeyAppliedMessage(uint remainingMessages, uint numberOfSuggestions, Key playSoundKey, ModifierKeys playSoundModifier);
}
