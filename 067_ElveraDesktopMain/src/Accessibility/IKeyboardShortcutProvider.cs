namespace Elvera.Desktop.Core.Accessibility
{
    /// <summary>
    /// TODO
    /// </summary>
    public interface IKeyboardShortcutProvider
    {
    }
}
