/*
 * Drives one notification's visibility through a shared BubbleNotificationOrder. The input
 * visibility stream, combined with HasClosed, either pushes this type on top of the order or
 * removes it from the order. The order's top item then sets Visibility, so only the view model
 * whose type is on top shows. Close either marks it closed for good or just removes it from the
 * order, and Dispose ends both subscriptions.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Elvera.AddIn.Interfaces;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    class SideEffectViewModel : ReactiveObject, ISideEffectViewModel
    {
        private readonly SideEffectType sideEffectType;
        private readonly CompositeDisposable compositeDisposable;
        private Visibility visibility = Visibility.Collapsed;
        private bool hasClosed;
        private bool isNotDisplayNotification;

        public SideEffectViewModel(
            SideEffectType sideEffectType,
            BubbleNotificationOrder notificationOrder,
            IObservable<bool> visibilityObservable,
            Action<object, bool> onClose = null,
            bool closeForever = true)
        {
            this.sideEffectType = sideEffectType;

            var disposable = new CompositeDisposable();

            // This subscription must come first: the order stream does not replay, so a ShowOnTop
            // sent synchronously by the subscription below would otherwise be missed.
            disposable.Add(
                notificationOrder.CurrentlyVisibleNotification
                    .Subscribe(x =>
                    {
                        // Example: if the order's top is MultipleDisplays, only the view model of
                        // that type becomes Visible; a null top, meaning an empty order, collapses
                        // all of them.
                        this.Visibility = x == this.sideEffectType
                            ? Visibility.Visible
                            : Visibility.Collapsed;
                    }));

            // Shows only while the input is true and HasClosed is false. For example, with the
            // input true, a Close with closeForever sets HasClosed, the pair becomes (true, true),
            // and Hide is sent.
            disposable.Add(
                visibilityObservable.CombineLatest(
                    this.WhenAny(x => x.HasClosed, x => x.Value),
                    (visible, hasClosed) => visible && !hasClosed)
                        .Subscribe(show =>
                        {
                            if (show)
                            {
                                // Each show clears the flag, so onClose later receives false
                                // unless the flag is set again while the notification is shown.
                                DontDisplayNotification = false;
                                notificationOrder.ShowOnTop(this.sideEffectType);
                            }
                            else
                            {
                                notificationOrder.Hide(this.sideEffectType);
                            }
                        }));

            this.compositeDisposable = disposable;

            this.Close = ReactiveCommand.CreateFromTask<object>(
                async arg =>
                {
                    if (closeForever)
                        this.HasClosed = true;
                    else
                        notificationOrder.Hide(this.sideEffectType);

                    onClose?.Invoke(arg, this.DontDisplayNotification);

                    await Task.Yield();
                });
        }

        public Visibility Visibility
        {
            get => this.visibility;
            set => this.RaiseAndSetIfChanged(ref this.visibility, value);
        }

        public bool HasClosed
        {
            get => this.hasClosed;
            set => this.RaiseAndSetIfChanged(ref this.hasClosed, value);
        }

        public bool DontDisplayNotification
        {
            get => this.isNotDisplayNotification;
            set => this.RaiseAndSetIfChanged(ref this.isNotDisplayNotification, value);
        }

        public ReactiveCommand<object, System.Reactive.Unit> Close { get; private set; }

        public void Dispose()
        {
            this.compositeDisposable.Dispose();
        }
    }
}
