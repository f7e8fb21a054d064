/*
 * Null-object side effect view model: it is always collapsed, always reports itself as closed and
 * not to be displayed, and its Close command does nothing but yield once.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Elvera.AddIn.Interfaces;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    class EmptySideEffectViewModel : ReactiveObject, ISideEffectViewModel
    {
        public ReactiveCommand<object, System.Reactive.Unit> Close => ReactiveCommand.CreateFromTask<object>(
            async _ =>
            {
                await Task.Yield();
            });

        public bool DontDisplayNotification
        {
            get => true;
            // Assignments are discarded, so the getter keeps returning true.
            set { }
        }

        public bool HasClosed
        {
            get => true;
            set { }
        }

        public Visibility Visibility => Visibility.Collapsed;
        public void Dispose()
        {
        }
    }
}
