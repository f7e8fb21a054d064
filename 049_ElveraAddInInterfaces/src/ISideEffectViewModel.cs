/*
 * Dismissable notice: WPF visibility, a Close command, a closed flag and a do-not-display flag.
 */
using ReactiveUI;
using System.Windows;

namespace Elvera.AddIn.Interfaces {
    public interface ISideEffectViewModel : IViewModel, System.IDisposable {
        Visibility Visibility { get; }

        bool HasClosed { get; set; }

        ReactiveCommand<object, System.Reactive.Unit> Close { get; }

        bool DontDisplayNotification { get; set; }
    }
}
