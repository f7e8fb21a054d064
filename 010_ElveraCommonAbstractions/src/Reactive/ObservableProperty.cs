using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Elvera.Common.Reactive
{
    /// <summary>
    /// A settable IObservableProperty. With distinctUntilChanged off, subscribers also see a value
    /// set again.
    /// </summary>
    public class ObservableProperty<T> : IObservableProperty<T>
    {
        private readonly BehaviorSubject<T> _subject;
        private readonly IObservable<T> _observable;

        public ObservableProperty(T initialValue = default, bool distinctUntilChanged = true)
        {
            _subject = new BehaviorSubject<T>(initialValue);
            _observable = distinctUntilChanged ? _subject.DistinctUntilChanged() : _subject;
        }

        public T Value => _subject.Value;

        public IObservable<T> ObserveChanges => _observable.Skip(1);

        public IObservable<T> ObserveEach => _subject;

        public void Set(T value) => _subject.OnNext(value);

        public IDisposable Subscribe(IObserver<T> observer) => _observable.Subscribe(observer);

        public virtual void Dispose() => _subject.Dispose();
    }
}
