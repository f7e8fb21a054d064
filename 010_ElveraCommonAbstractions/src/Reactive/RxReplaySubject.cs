/*
 * Wraps a System.Reactive ReplaySubject behind plain IObservable and IObserver, forwarding every
 * call to it, so a new subscriber first receives earlier values replayed and then live ones.
 */
using System;
using System.Reactive.Subjects;

namespace Elvera.Common.Abstractions.Reactive
{
    public class RxReplaySubject<TData> : IObservable<TData>, IObserver<TData>
    {
        private readonly ReplaySubject<TData> _subject;

        /// <summary>
        /// The buffer caps how many of the most recent values are replayed to each new subscriber;
        /// the parameterless constructor keeps and replays all of them.
        /// </summary>
        public RxReplaySubject(int buffer)
        {
            _subject = new ReplaySubject<TData>(buffer);
        }

        public RxReplaySubject()
        {
            _subject = new ReplaySubject<TData>();
        }

        public void OnNext(TData data) => _subject.OnNext(data);
        public void OnError(Exception error) => _subject.OnError(error);
        public void OnCompleted() => _subject.OnCompleted();

        public IDisposable Subscribe(IObserver<TData> observer) => _subject.Subscribe(observer);
    }
}
