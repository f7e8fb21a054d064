using System;
using System.Collections.Generic;

namespace Elvera
{
    public static class IterExtensions
    {
        /// <summary>
        /// Runs action on each item in order.
        /// </summary>
        public static void Iter<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}
