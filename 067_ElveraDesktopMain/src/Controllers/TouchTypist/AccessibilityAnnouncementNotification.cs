/*
 * Shows an accessibility announcement window on the UI thread with a message and two hotkeys: one
 * replays a sound through the audio player, and Escape closes the window. Announce only queues the
 * work on the dispatcher and returns at once. The queued callback builds the view model and
 * window, stores the window in a field and shows it modally. CloseIfOpened closes the stored
 * window from outside and logs any exception as a warning instead of letting it escape.
 */
using System;
using System.Windows.Input;
using Elvera.Common.Logging;
using Elvera.Desktop.Main.UserInterface.TouchTypist;
using Elvera.Env.Audio.Playback;
using Elvera.UI.Classic.AccessibilityNotification;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Dispatching;

namespace Elvera.Desktop.Main.Controllers.TouchTypist;

public class AccessibilityAnnouncementNotification : IAccessibilityAnnouncementNotification
{
    private static readonly ILogger _logger = LoggingManager.GetLogger<AccessibilityAnnouncementNotification>();

    private readonly IDispatcher _uiThreadDispatcher;
    private readonly IAudioPlayer _soundPlayer;

    private AccessibilityAnnouncementNotificationWindow _notificationWindow;

    public AccessibilityAnnouncementNotification(IDispatcher uiThreadDispatcher, IAudioPlayer soundPlayer)
    {
        _uiThreadDispatcher = uiThreadDispatcher;
        _soundPlayer = soundPlayer;
    }

    public void Announce(string message, AudioResource audioToPlay, Key keyToPlaySound, ModifierKeys modifiersToPlaySound)
    {
        _uiThreadDispatcher.InvokeAsync(() =>
        {
            // Declared before the view model so the Escape command's lambda can capture it; it is
            // assigned below before the window is shown, so no key press can reach a null
            // reference.
            AccessibilityAnnouncementNotificationWindow window = null;
            var viewModel = new AccessibilityAnnouncementNotificationViewModel
            {
                Message = message,
                PlaySoundHotkey = new AccessibilityNotificationHotkey
                {
                    Key = keyToPlaySound,
                    Modifiers = modifiersToPlaySound,
                    Command = new ActionCommand(_ => _soundPlayer.PlaySound(audioToPlay)),
                },
                CloseHotkey = new AccessibilityNotificationHotkey
                {
                    Key = Key.Escape,
                    Modifiers = ModifierKeys.None,
                    Command = new ActionCommand(_ =>
                    {
                        // The close is queued on the window's own dispatcher rather than run
                        // directly inside the command handler.
                        window.Dispatcher.InvokeAsync(() => window.Close());
                    })
                }
            };

            window = new AccessibilityAnnouncementNotificationWindow(new SimpleActivationStrategy())
            {
                ShowActivated = true,
                DataContext = viewModel
            };

            // Only the most recent window is kept, so CloseIfOpened reaches just the last
            // announcement shown.
            _notificationWindow = window;

            // ShowDialog blocks this dispatched callback until the window closes; a second
            // Announce may run in its nested loop and replace _notificationWindow.
            window.ShowDialog();
        });
    }

    public void CloseIfOpened()
    {
        try
        {
            // Null until the first queued Announce callback runs. Close runs on the caller's
            // thread, not through the dispatcher, and any exception it raises is logged and
            // swallowed.
            _notificationWindow?.Close();
        }
        catch (Exception e)
        {
            _logger.Warn(e, "Failed to close accessibility announcement window");
        }
    }
}
