using System;
using System.Collections.Generic;

namespace Elvera.Batteries
{
    /// <summary>
    /// Predicates for Where, Find and the like.
    /// </summary>
    public static class Pred
    {
        /// <summary>
        /// Tests the first element of a pair with pred.
        /// </summary>
        public static Func<(T1, T2), bool> IfFirst<T1, T2>(Func<T1, bool> pred)
        {
            return pair => pred(pair.Item1);
        }

        /// <summary>
        /// True for every value not equal to x.
        /// </summary>
        public static Func<T, bool> NotEq<T>(T x)
        {
            return y => !EqualityComparer<T>.Default.Equals(x, y);
        }
    }
}
