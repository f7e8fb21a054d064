using System.Windows.Input;

namespace Elvera.Env.Keyboard
{
    /// <summary>
    /// A key with the modifiers held with it, e.g. Escape with none.
    /// </summary>
    public sealed record KeyboardKey(Key Key, ModifierKeys Modifiers);
}
