/*
 * Exposes an Office window's handles and an observable bool that reports scrolling or moving;
 * disposable.
 */
using Elvera.Batteries;
using System;

namespace Elvera.AddIn.Interfaces {
    public interface IScrollOrPositionChangingOfficeWindow : IDisposable {
        IntPtr Hwnd { get; }

        IntPtr TextAreaHwnd { get; }
        IntPtr VScrollHwnd { get; }
        IObservableProperty<bool> ScrollOrPositionChanging { get; }
    }
}
