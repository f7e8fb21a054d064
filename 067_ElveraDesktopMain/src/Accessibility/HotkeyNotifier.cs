using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Env.Keyboard;

namespace Elvera.Desktop.Core.Accessibility
{
    /// <summary>
    /// The added hotkeys and their handlers; each key press the keyboard hook reports calls the
    /// handlers added for that key.
    /// </summary>
    public class HotkeyNotifier : IHotkeyNotifier
    {
        private readonly Dictionary<KeyboardKey, List<Action>> _handlers = new Dictionary<KeyboardKey, List<Action>>();

        public void AddHotkey(KeyboardKey hotkey, Action handler)
        {
            lock (_handlers)
            {
                if (!_handlers.TryGetValue(hotkey, out var handlers))
                {
                    _handlers[hotkey] = handlers = new List<Action>();
                }

                handlers.Add(handler);
            }
        }

        public void RemoveHotkey(KeyboardKey hotkey, Action handler)
        {
            lock (_handlers)
            {
                if (_handlers.TryGetValue(hotkey, out var handlers) && handlers.Remove(handler) && handlers.Count == 0)
                {
                    _handlers.Remove(hotkey);
                }
            }
        }

        /// <summary>
        /// True when a handler took the key, so the key is not passed on to the focused app.
        /// </summary>
        public bool OnKeyPressed(KeyboardKey key)
        {
            Action[] handlers;
            lock (_handlers)
            {
                handlers = _handlers.TryGetValue(key, out var added) ? added.ToArray() : new Action[0];
            }

            foreach (var handler in handlers)
            {
                handler();
            }

            return handlers.Length > 0;
        }
    }
}
