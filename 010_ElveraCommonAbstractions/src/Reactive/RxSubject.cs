/*
 * Wraps a System.Reactive Subject exposing only OnNext and Subscribe, so subscribers see only
 * values pushed after they subscribe, and the stream cannot be completed or failed through it.
 */
using System;
using System.Reactive.Subjects;

namespace Elvera.Common.Abstractions.Reactive
{
    public class RxSubject<TData> : IObservable<TData>
    {
        private readonly Subject<TData> _subject;

        public RxSubject()
        {
            _subject = new Subject<TData>();
        }

        public void OnNext(TData data) => _subject.OnNext(data);
        public IDisposable Subscribe(IObserver<TData> observer) => _subject.Subscribe(observer);
    }
}
