namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// What opened the assistant.
    /// </summary>
    public enum AssistantShowSource
    {
        GButton,
        GButtonAlertCount,
        ActiveButtonLeftClick,
        AlertMainIcon,
        Keyboard,
        KeyboardAccessibility,
        ShortcutHotkey,
        UserTriggered,
        OtherReason
    }
}
