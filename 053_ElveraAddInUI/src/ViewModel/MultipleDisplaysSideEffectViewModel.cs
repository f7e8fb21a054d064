/*
 * Side effect view model for the MultipleDisplays type that adds an OpenDisplaySettings command on
 * top of the ordering, visibility and close behaviour it gets from SideEffectViewModel.
 */
using System;
using Elvera.AddIn.Interfaces;
using ReactiveUI;
using System.Threading.Tasks;

namespace Elvera.AddIn.UI.ViewModel
{
    class MultipleDisplaysSideEffectViewModel : SideEffectViewModel, IMultipleDisplaysSideEffectViewModel
    {
        public MultipleDisplaysSideEffectViewModel(
            IObservable<bool> visibilityObservable,
            BubbleNotificationOrder notificationOrder,
            Action<object, bool> onClose = null,
            Action<object> onOpenDisplaySettings = null,
            bool closeForever = true)
            : base(SideEffectType.MultipleDisplays, notificationOrder, visibilityObservable, onClose, closeForever)
        {
            // Runs the optional callback with the command argument; with a null callback the
            // command only yields.
            this.OpenDisplaySettings = ReactiveCommand.CreateFromTask<object>(
                async arg =>
                {
                    onOpenDisplaySettings?.Invoke(arg);
                    await Task.Yield();
                });
        }

        public ReactiveCommand<object, System.Reactive.Unit> OpenDisplaySettings { get; private set; }
    }
}
