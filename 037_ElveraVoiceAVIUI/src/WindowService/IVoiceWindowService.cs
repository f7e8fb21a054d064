/*
 * Contract for a disposable window whose visibility can be toggled and observed.
 */
using System;

namespace Elvera.Voice.AVI.UI.WindowService
{
    public interface IVoiceWindowService : IDisposable
    {
        event EventHandler<bool> VisibilityChanged;
        void Toggle();
        bool IsVisible { get; }
    }
}
