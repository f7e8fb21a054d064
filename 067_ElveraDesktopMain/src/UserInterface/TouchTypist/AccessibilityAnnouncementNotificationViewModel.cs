/*
 * Holds the bindable state of the announcement window: the message text and three hotkeys. Each
 * setter goes through SetProperty from ViewModelBase. Hotkeys gathers the three hotkeys into one
 * collection for display.
 */
using System.Collections.ObjectModel;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.TouchTypist;

public class AccessibilityAnnouncementNotificationViewModel : ViewModelBase
{
    private string _message;
    private AccessibilityNotificationHotkey _playSoundHotkey;
    private AccessibilityNotificationHotkey _applyHotkey;
    private AccessibilityNotificationHotkey _closeHotkey;

    public string Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    public AccessibilityNotificationHotkey PlaySoundHotkey
    {
        get => _playSoundHotkey;
        set => SetProperty(ref _playSoundHotkey, value);
    }

    public AccessibilityNotificationHotkey ApplyHotkey
    {
        get => _applyHotkey;
        set => SetProperty(ref _applyHotkey, value);
    }

    public AccessibilityNotificationHotkey CloseHotkey
    {
        get => _closeHotkey;
        set => SetProperty(ref _closeHotkey, value);
    }

    /// <summary>
    /// A new collection is built on every read from the three current values, so an ApplyHotkey
    /// that was never set appears as a null entry.
    /// </summary>
    public ObservableCollection<AccessibilityNotificationHotkey> Hotkeys => new()
    {
        PlaySoundHotkey,
        ApplyHotkey,
        CloseHotkey
    };
}
