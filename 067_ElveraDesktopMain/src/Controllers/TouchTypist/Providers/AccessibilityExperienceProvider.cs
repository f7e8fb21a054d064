/*
 * Chooses, while a screen reader is enabled, whether a touch-typist event opens an announcement
 * window or only plays a sound. Suggestions becoming available and a hotkey being applied each
 * open a window while the settings counter is below four; after that only the matching sound
 * plays. MarkSuggestionsAvailable stores the suggestion count, and MarkHotkeyApplied announces
 * only when a count is stored. It then clears the count and increments the counter, so the counter
 * advances once for each available-then-applied pair.
 */
using System;
using System.Windows.Input;
using Elvera.Desktop.Attachment.Settings;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Env.Audio.Playback;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Providers;

public class AccessibilityExperienceProvider
{
    private readonly IAudioPlayer _audioPlayer;
    private readonly IAccessibilityStateProvider _accessibilityStateProvider;
    private readonly IAccessibilityAnnouncementNotification _notification;
    private readonly ITouchTypistSettingsProvider _settingsProvider;
    private readonly IKeyboardShortcutProvider _keyboardShortcutProvider;
    private readonly IAccessibilityOnboardingMessageCreator _messageCreator;
    /// <summary>
    /// Cap on announcement windows. The counter it is compared against is kept in the settings
    /// provider, not in this object.
    /// </summary>
    private const uint _maxAnnouncements = 4;
    /// <summary>
    /// None means no suggestions announcement is waiting for a matching apply.
    /// </summary>
    private Option<uint> _numberOfSuggestions;

    public AccessibilityExperienceProvider(IAudioPlayer audioPlayer,
                                           IAccessibilityStateProvider accessibilityStateProvider,
                                           IAccessibilityAnnouncementNotification notification,
                                           ITouchTypistSettingsProvider settingsProvider,
                                           IKeyboardShortcutProvider keyboardShortcutProvider,
                                           IAccessibilityOnboardingMessageCreator messageCreator)
    {
        _audioPlayer = audioPlayer;
        _accessibilityStateProvider = accessibilityStateProvider;
        _notification = notification;
        _settingsProvider = settingsProvider;
        _keyboardShortcutProvider = keyboardShortcutProvider;
        _messageCreator = messageCreator;

        _numberOfSuggestions = Option<uint>.None;
    }

    public void MarkHotkeyApplied()
    {
        if (!_accessibilityStateProvider.IsScreenReaderEnabled)
        {
            return;
        }

        // Once the counter reaches the cap, the window is replaced by the applied sound alone.
        if (_settingsProvider.TouchTypistAccessibilityAnnouncements >= _maxAnnouncements)
        {
            _audioPlayer.PlaySound(AudioResource.TouchTypistApplied);
            return;
        }

        var (key, modifier) = GetPlaySoundKey();
        BuildHotkeyAppliedAnnouncement((key, modifier))
            .Iter(announcement =>
            {
                _notification.Announce(announcement, AudioResource.TouchTypistApplied, key, modifier);

                // Clearing the count means a second apply without new suggestions yields None, so
                // Iter does nothing and the counter is not bumped again.
                _numberOfSuggestions = Option<uint>.None;
                _settingsProvider.TouchTypistAccessibilityAnnouncements++;
            });
    }

    public void MarkSuggestionsAvailable(uint numberOfSuggestions)
    {
        // Zero suggestions skip everything, including the sound.
        if (numberOfSuggestions == 0)
        {
            return;
        }

        if (!_accessibilityStateProvider.IsScreenReaderEnabled)
        {
            return;
        }

        if (_settingsProvider.TouchTypistAccessibilityAnnouncements >= _maxAnnouncements)
        {
            _audioPlayer.PlaySound(AudioResource.TouchTypistAvailable);
            return;
        }

        var (key, modifier) = GetPlaySoundKey();
        var announcement = BuildSuggestionsAvailableAnnouncement((key, modifier));
        _notification.Announce(announcement, AudioResource.TouchTypistAvailable, key, modifier);

        // Stored only after announcing, for the next MarkHotkeyApplied to pick up.
        _numberOfSuggestions = numberOfSuggestions;
    }

    private Option<string> BuildHotkeyAppliedAnnouncement((Key Key, ModifierKeys Modifier) playSoundKey)
    {
        return _numberOfSuggestions.Match(
            numberOfSuggestions =>
            {
                // Counts the announcements left after this one. For example, counter 1 gives 4 − 1
                // − 1 = 2. Callers return early when the counter is 4 or more, so the smallest
                // result is 0, at counter 3.
                var remainingMessages = _maxAnnouncements - _settingsProvider.TouchTypistAccessibilityAnnouncements - 1;
                return _messageCreator.CreateHotkeyAppliedMessage(remainingMessages, numberOfSuggestions, playSoundKey.Key, playSoundKey.Modifier);
            },
            () => Option<string>.None
        );
    }

    private string BuildSuggestionsAvailableAnnouncement((Key Key, ModifierKeys Modifier) playSoundKey)
    {
        // Same count as the applied case: counter 0 gives 3, and counter 3 gives 0.
        var remainingMessages = _maxAnnouncements - _settingsProvider.TouchTypistAccessibilityAnnouncements - 1;
        return _messageCreator.CreateSuggestionsAvailableMessage(remainingMessages, playSoundKey.Key, playSoundKey.Modifier);
    }

    private (Key Key, ModifierKeys Modifier) GetPlaySoundKey()
    {
        // In WPF, Key.Return and Key.Enter share one value. If applying is bare Enter, the replay
        // hotkey becomes Shift+Return so the two do not collide; otherwise it is plain Return.
        if (_keyboardShortcutProvider.TouchTypistApplyShortcut.Key.Equals(Key.Enter))
        {
            if (_keyboardShortcutProvider.TouchTypistApplyShortcut.Modifiers.Equals(ModifierKeys.None))
            {
                return (Key.Return, ModifierKeys.Shift);
            }
        }

        return (Key.Return, ModifierKeys.None);
    }
}
