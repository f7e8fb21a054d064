using Elvera.Env.Keyboard;

namespace Elvera.Desktop.Core.Accessibility
{
    /// <summary>
    /// The keys the user's shortcuts are bound to.
    /// </summary>
    public interface IKeyboardShortcutProvider
    {
        /// <summary>
        /// Applies the touch typist's rewrite while its hint shows.
        /// </summary>
        KeyboardKey TouchTypistApplyShortcut { get; }
    }
}
