/*
 * Contract for showing an accessibility announcement with a sound-replay hotkey, and for closing
 * the current one.
 */
using System.Windows.Input;
using Elvera.Env.Audio.Playback;

namespace Elvera.Desktop.Main.Controllers.TouchTypist;

public interface IAccessibilityAnnouncementNotification
{
    void Announce(string message, AudioResource audioToPlay, Key keyToPlaySound, ModifierKeys modifiersToPlaySound);

    void CloseIfOpened();
}
