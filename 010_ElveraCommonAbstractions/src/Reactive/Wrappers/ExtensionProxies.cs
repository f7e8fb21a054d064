/*
 * Extension methods that forward to System.Reactive LINQ operators under X-suffixed names, letting
 * callers buffer, project and merge streams without importing System.Reactive.Linq themselves.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace Elvera.Common.Reactive.Wrappers
{
    public static class ExtensionProxies
    {
        /// <summary>
        /// Emits the items gathered in each timeSpan window as one list, emitting an empty list for
        /// a window with no items.
        /// </summary>
        public static IObservable<IList<TData>> BufferX<TData>(this IObservable<TData> source, TimeSpan timeSpan) =>
            source.Buffer(timeSpan);

        public static IObservable<TNew> SelectX<TOriginal,TNew>(this IObservable<TOriginal> source, Func<TOriginal, TNew> selector) =>
            source.Select(selector);

        public static IObservable<TData> MergeX<TData>(this IObservable<TData> source, IObservable<TData> other) =>
            source.Merge(other);
    }
}
