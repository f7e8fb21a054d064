namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// What closed the assistant.
    /// </summary>
    public enum Source
    {
        Undetermined,
        UserScrolling,
        InActivityCheck,
        Tooltip,
        RevNext,
        GwloMainIcon,
        Compat,
        Cheetah,
        Header,
        Hotkey,
        KebabMenu,
        KeyboardShortcut,
        Svg,
        WindowClosed
    }
}
