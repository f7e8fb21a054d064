/*
 * Standalone side effect view model that sets its own Visibility from an input stream and
 * HasClosed, with no shared ordering, so several can be visible at once. Close hides it either
 * permanently through HasClosed or only until the combined stream emits again.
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
    class SimpleSideEffectViewModel : ReactiveObject, ISideEffectViewModel
    {
        private readonly CompositeDisposable compositeDisposable;
        private Visibility visibility = Visibility.Collapsed;
        private bool hasClosed;

        public SimpleSideEffectViewModel(
            IObservable<bool> visibilityObservable,
            Action<object> onClose = null,
            bool closeForever = true)
        {
            var disposable = new CompositeDisposable();

            // Example: input true with HasClosed false gives Visible, and input false gives
            // Collapsed.
            disposable.Add(
                visibilityObservable.CombineLatest(
                    this.WhenAny(x => x.HasClosed, x => x.Value),
                    (visible, hasClosed) => visible && !hasClosed)
                        .Subscribe(show =>
                        {
                            this.Visibility = show
                                ? Visibility.Visible
                                : Visibility.Collapsed;
                        }));

            this.compositeDisposable = disposable;

            this.Close = ReactiveCommand.CreateFromTask<object>(
                async arg =>
                {
                    if (closeForever)
                        this.HasClosed = true;
                    else
                        this.Visibility = Visibility.Hidden;

                    onClose?.Invoke(arg);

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

        public ReactiveCommand<object, System.Reactive.Unit> Close { get; private set; }

        /// <summary>
        /// Plain auto-property with no change notification; this class only stores it, and onClose
        /// is not given its value.
        /// </summary>
        public bool DontDisplayNotification { get; set; }

        public void Dispose()
        {
            this.compositeDisposable.Dispose();
        }
    }
}
