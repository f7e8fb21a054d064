using System;
using System.Collections.Generic;
using DynamicData;
using DynamicData.Kernel;
using LanguageExt;

namespace Elvera.Common.Collections
{
    public static class DynamicDataExtensions
    {
        public static Option<T> ToOption<T>(this Optional<T> optional) =>
            optional.HasValue ? Option<T>.Some(optional.Value) : Option<T>.None;

        /// <summary>
        /// Transforms each item and keys the results by keySelector instead of the source's key.
        /// </summary>
        public static IObservable<IChangeSet<TDestination, TDestinationKey>> Transform<TSource, TSourceKey, TDestination, TDestinationKey>(
            this IObservable<IChangeSet<TSource, TSourceKey>> source,
            Func<TSource, TDestination> transformFactory,
            Func<TDestination, TDestinationKey> keySelector)
            where TSourceKey : notnull
            where TDestinationKey : notnull =>
            source.Transform(transformFactory).ChangeKey(keySelector);
    }
}
