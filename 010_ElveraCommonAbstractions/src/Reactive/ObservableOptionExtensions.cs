using System;
using System.Reactive.Linq;
using LanguageExt;

namespace Elvera.Common.Reactive
{
    public static class ObservableOptionExtensions
    {
        /// <summary>
        /// The values that the selector gives Some for; None values are dropped.
        /// </summary>
        public static IObservable<TResult> Choose<T, TResult>(this IObservable<T> source, Func<T, Option<TResult>> selector) =>
            source.Select(selector).Where(option => option.IsSome).Select(option => option.IfNone(default(TResult)));
    }
}
